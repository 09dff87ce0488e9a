/*
 * Shows a tracker's details page: the constructor fills the static fields and adds one grid row
 * per trend, keeping each row's value label keyed by trend ID. A timer then calls OnTimer every
 * second, which refreshes position, status icons, ignition, trend values and the geocoded address
 * on the UI thread. OnAppearing and OnDisappearing restart the timer with a period of 1000 or
 * Timeout.Infinite, and the Map button hands the tracker ID on before leaving the page.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZalmeLia {
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class ObjectInfo : ContentPage {

    // ----------------------------------------------------------------------------
    public ObjectInfo(CTracker tracker) {
      InitializeComponent();
      m_Tracker = tracker;
      Title = tracker.Name;

      Name.Text = tracker.Name;
      Comment.Text = tracker.Comment;
      ID.Text = tracker.IMEI.ToString();
      Phone.Text = tracker.Phone.ToString();

      List<CTrend> trends = m_Tracker.GetTrends();
      // Each trend adds a row: its name goes in column 0 and an empty value label in column 1,
      // filled later by OnTimer.
      for (int i = 0; i < trends.Count; i++) {
        InfoGrid.RowDefinitions.Add(new RowDefinition());

        InfoGrid.Children.Add(new Label {Text = trends[i].Name + ":"}, 0, InfoGrid.RowDefinitions.Count - 1);

        Label label = new Label {Text = ""};
        // Dictionary.Add throws if two trends share an ID.
        m_TrendItems.Add(trends[i].ID, label);
        InfoGrid.Children.Add(label, 1, InfoGrid.RowDefinitions.Count - 1);
      }
      m_Timer = new Timer(OnTimer, null, 1000, 1000);
      // Fills the fields at once instead of leaving them blank until the first tick, one second
      // later.
      OnTimer(null);
    } // end of ObjectInfo()

    // ----------------------------------------------------------------------------
    ~ObjectInfo() {
      // Disposes the timer when the page is collected.
      if (m_Timer != null)
        m_Timer.Dispose();
      m_Timer = null;
    }

    // ----------------------------------------------------------------------------
    protected override void OnAppearing() {
      base.OnAppearing();
      m_Timer.Start(1000);
    } // end of OnAppearing()

    // ----------------------------------------------------------------------------
    protected override void OnDisappearing() {
      base.OnDisappearing();
      m_Timer.Start(Timeout.Infinite);
    } // end of OnDisappearing()

    // ----------------------------------------------------------------------------
    void OnTimer(object me) {

      // The timer callback runs off the UI thread, so every control update is posted to the main
      // thread.
      Device.BeginInvokeOnMainThread(async () => {
        Time.Text = CTime.GetTime(m_Tracker.CurPos.Time).ToLocalTime().ToString();
        Alt.Text = m_Tracker.CurPos.Alt.ToString() + " " + ZalmeLia.Resources.AppResources.M;
        Speed.Text = m_Tracker.CurPos.Speed.ToString() + " " + ZalmeLia.Resources.AppResources.KmH;
        Lat.Text = m_Tracker.CurPos.Lat.ToString();
        Lng.Text = m_Tracker.CurPos.Lng.ToString();

        ObjectIcon.SetSource(ImageSource.FromStream(() => { return new MemoryStream(m_Tracker.GetIconBuffer().buffer); }), m_Tracker.GetIconBuffer().url);
        OnlineIcon.SetSource(m_Tracker.CurPos.Online ? "online.png" : "offline.png", m_Tracker.CurPos.Online.ToString());
        SpeedIcon.SetSource(m_Tracker.IsMoving() ? "speed.png" : "parking.png", m_Tracker.IsMoving().ToString());
        Online.Text = m_Tracker.CurPos.Online ? "Online" : "Offline";
        CTrend trend = m_Tracker.GetTrend("ENGINE");
        // If there is no ENGINE trend, ignition is shown as off. Otherwise any value above zero
        // counts as on.
        bool engine_state = trend != null && trend.Value.Value > 0;
        Ignition.Text = engine_state ? ZalmeLia.Resources.AppResources.On : ZalmeLia.Resources.AppResources.Off;
        IgnitionIcon.SetSource(engine_state ? "key_on.png" : "key_off.png", engine_state.ToString());

        List<CTrend> trends = m_Tracker.GetTrends();
        for (int i = 0; i < trends.Count; i++) {
          // The indexer throws KeyNotFoundException for a trend ID that was not present when the
          // constructor built the rows.
          m_TrendItems[trends[i].ID].Text = trends[i].Value.Value.ToString() + " " + trends[i].Units;
        }
        // address
        Address.Text = await CGeocoder.inst().XMLReverseGeocode(m_Tracker.CurPos);
      });
    } // end of OnTimer()

    // ----------------------------------------------------------------------------
    void OnHistoryClick(object obj, EventArgs ea) {
      Application.Current.MainPage.Navigation.PushAsync(new CalendarPage(m_Tracker));
    } // end of OnHistoryClick()

    // ----------------------------------------------------------------------------
    async void OnMapClick(object obj, EventArgs ea) {
      DependencyService.Get<ISharedTools>().SetParam("SelectedTracker", m_Tracker.ID.ToString());
      Navigation.RemovePage(this);
      // Removing this page first means PopAsync then leaves the page that was below it. It pops
      // only if more than the root page remains.
      if (Navigation.NavigationStack.Count() > 1) {
        await Navigation.PopAsync();
      }
    } // end of OnMapClick()

    // ----------------------------------------------------------------------------
    CTracker m_Tracker = null;
    Timer m_Timer = null;
    /// <summary>
    /// Maps each trend ID to the label that shows its current value.
    /// </summary>
    Dictionary<int, Label> m_TrendItems = new Dictionary<int, Label>();
  } // end of ObjectInfo
}
