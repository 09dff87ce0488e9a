/*
 * Shows one row per tracker from the current profile and refreshes every row's status widgets on a
 * one-second timer. Each RowInfo owns a tracker's widgets, and its Update rereads that tracker's
 * state into them. AddRow builds the layout around those widgets. One shared tap recognizer is
 * attached to each row's check box, detail block and map icon, and onClick tells the targets apart
 * by comparing the sender with the stored widget references. The timer callback runs off the UI
 * thread, so it posts the row refresh to the main thread.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZalmeLia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TrackersPage : ContentPage
    {
        private Timer m_Timer;
        /// <summary>
        /// Keyed by tracker ID, so two trackers with the same ID make Dictionary.Add throw while
        /// the page is being built.
        /// </summary>
        Dictionary<int, RowInfo> rows = new Dictionary<int, RowInfo>();
        /// <summary>
        /// A single recognizer instance is shared by all tappable widgets, so onClick must identify
        /// the tapped widget by reference.
        /// </summary>
        TapGestureRecognizer Tap = new TapGestureRecognizer();

        /// <summary>
        /// Holds the widgets whose content depends on tracker state, so Update can refresh them in
        /// place without rebuilding the row.
        /// </summary>
        class RowInfo
        {
            public CTracker Tracker;
            public ExtImage Icon;
            public Label Time;
            public ExtImage IgnitionImage;
            public Label Ignition;
            public ExtImage SpeedImage;
            public Label Speed;
            public ExtImage Online;
            public StackLayout RowBlock;
            public Image Map;
            public ExtImage CheckBox;

            public RowInfo(CTracker _tracker)
            {
                Tracker = _tracker;
                CheckBox = new ExtImage() { Source = _tracker.Enabled ? "checkbox_on.png" : "checkbox_off.png", Style = (Style)App.inst().GetStyles()["ImageLarge"] };
                Icon = new ExtImage() { HorizontalOptions = LayoutOptions.Start, Style = (Style)App.inst().GetStyles()["ImageLarge"] };
                SpeedImage = new ExtImage() { Style = (Style)App.inst().GetStyles()["ImageLittle"], VerticalOptions = LayoutOptions.Center };
                IgnitionImage = new ExtImage() { Style = (Style)App.inst().GetStyles()["ImageLittle"], VerticalOptions = LayoutOptions.Center };
                Online = new ExtImage() { Style = (Style)App.inst().GetStyles()["ImageLarge"] };
                Time = new Label() { Style = (Style)App.inst().GetStyles()["LabelLittle"], VerticalOptions = LayoutOptions.Center };
                Speed = new Label() { Style = (Style)App.inst().GetStyles()["LabelLittle"], VerticalOptions = LayoutOptions.Center };
                Ignition = new Label() { Style = (Style)App.inst().GetStyles()["LabelLittle"], VerticalOptions = LayoutOptions.Center };
                // Fills every widget once, so a new row shows current data before the first timer
                // tick.
                Update();
            }

            /// <summary>
            /// Only reads the tracker and sets widget sources and texts, so it can be called
            /// repeatedly. It must run on the UI thread, which is why OnTimer marshals it.
            /// </summary>
            public void Update()
            {
                //Icon
                Icon.SetSource(ImageSource.FromStream(() => new System.IO.MemoryStream(this.Tracker.GetIconBuffer().buffer)), this.Tracker.GetIconBuffer().url);
                //Time
                Time.Text = CTime.GetTime(Tracker.CurPos.Time).ToLocalTime().ToString();
                //Speed
                Speed.Text = Tracker.CurPos.Speed.ToString() + " " + ZalmeLia.Resources.AppResources.KmH;
                SpeedImage.SetSource(Tracker.IsMoving() ? ImageSource.FromFile("speed.png") : ImageSource.FromFile("parking.png"), Tracker.IsMoving().ToString());
                //Online
                Online.SetSource(Tracker.CurPos.Online ? ImageSource.FromFile("online.png") : ImageSource.FromFile("offline.png"), Tracker.CurPos.Online.ToString());
                //Ignition
                CTrend trend = Tracker.GetTrend("ENGINE");
                // If the tracker has no ENGINE trend, ignition shows Off. Any positive value shows
                // On, so 0 or a negative value shows Off.
                bool ignition = (trend != null && trend.Value.Value > 0);
                Ignition.Text = ignition ? ZalmeLia.Resources.AppResources.On : ZalmeLia.Resources.AppResources.Off;
                IgnitionImage.SetSource(ignition ? "key_on.png" : "key_off.png", ignition.ToString());
                //CheckBox
                CheckBox.SetSource(Tracker.Enabled ? "checkbox_on.png": "checkbox_off.png", Tracker.Enabled.ToString());

            }
        }
        public TrackersPage()
        {
            InitializeComponent();

            // Rows are created once from the list as it is now; trackers added to the profile
            // later do not appear on this page.
            var trackers = CProfile.inst().Trackers.GetTrackers();
            for (int i = 0; i < trackers.Count; i++)
                AddRow(trackers[i]);

            // The handler is subscribed after AddRow has attached the recognizer, which works
            // because every widget shares this same object.
            Tap.Tapped += onClick;
            m_Timer = new Timer(OnTimer, null, 1000, 1000);
            // Posts a refresh right away, not after the timer's first one-second delay.
            OnTimer(null);
        }
        ~TrackersPage()
        {
            m_Timer?.Dispose();
            m_Timer = null;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            m_Timer.Start(1000);
        }
        // A page under another or left stops its timer, which would otherwise keep it alive.
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            m_Timer.Start(Timeout.Infinite);
        }
        private void AddRow(CTracker tracker)
        {
            var row = new RowInfo(tracker);
            rows.Add(tracker.ID, row);

            // Each row is laid out horizontally: check box, then a vertical block with two lines.
            // The first line holds the icon, name and comment, then the online state and map icon
            // aligned to the end. The second line holds ignition, speed and time.
            var rowLayout = new StackLayout { Orientation = StackOrientation.Horizontal, BackgroundColor = Color.LightGray, HorizontalOptions = LayoutOptions.FillAndExpand, Padding = App.inst().GetStyleSize(7)};
            MainLayout.Children.Add(rowLayout);

            // The check box, the detail block and the map icon get the same recognizer; other
            // widgets are not tappable on their own.
            row.CheckBox.GestureRecognizers.Add(Tap);
            row.CheckBox.Margin = App.inst().GetStyleSize(10);
            rowLayout.Children.Add(row.CheckBox);
            row.RowBlock = new StackLayout { Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.FillAndExpand };
            row.RowBlock.GestureRecognizers.Add(Tap);
            rowLayout.Children.Add(row.RowBlock);

            StackLayout l1 = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand };
            row.RowBlock.Children.Add(l1);
            l1.Children.Add(row.Icon);
            StackLayout l3 = new StackLayout { Orientation = StackOrientation.Vertical };
            l3.Children.Add(new Label { Text = tracker.Name });
            l3.Children.Add(new Label { Text = tracker.Comment, Style = (Style)App.inst().GetStyles()["LabelLittle"] });
            l1.Children.Add(l3);
            l3 = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.EndAndExpand };

            l3.Children.Add(row.Online);
            row.Map = new Image { Source = ImageSource.FromFile("map_orange.png"), Style = (Style)App.inst().GetStyles()["ImageLarge"] };
            row.Map.GestureRecognizers.Add(Tap);
            l3.Children.Add(row.Map);
            l1.Children.Add(l3);
            StackLayout l2 = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand };
            row.RowBlock.Children.Add(l2);

            l2.Children.Add(row.IgnitionImage);
            l2.Children.Add(row.Ignition);
            l2.Children.Add(new Label { Text = " " });

            l2.Children.Add(row.SpeedImage);
            l2.Children.Add(row.Speed);
            l2.Children.Add(new Label { Text = " " });
            l2.Children.Add(new Image { Source = ImageSource.FromFile("time.png"), Style = (Style)App.inst().GetStyles()["ImageLittle"], VerticalOptions = LayoutOptions.Center });
            l2.Children.Add(row.Time);
        }
        void OnTimer(object me)
        {
            // The timer fires on a worker thread, and UI widgets must be changed on the main
            // thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                foreach (KeyValuePair<int, RowInfo> item in rows)
                    item.Value.Update();
            });
        }

        void onClick(object sender, EventArgs e)
        {
            foreach (KeyValuePair<int, RowInfo> item in rows)
            {
                // A detail-block tap opens the tracker's info page.
                if (item.Value.RowBlock == sender)
                {
                    Navigation.PushAsync(new ObjectInfo(item.Value.Tracker));
                    break;
                }
                else if (item.Value.Map == sender && item.Value.Tracker.Enabled)
                {
                    DependencyService.Get<ISharedTools>().SetParam("SelectedTracker", item.Value.Tracker.ID.ToString());
                    Navigation.RemovePage(this);
                    break;
                }
                else if (item.Value.CheckBox == sender)
                {
                    // Toggles the tracker's flag directly, then refreshes that row so the check
                    // box image follows the new state.
                    item.Value.Tracker.Enabled = !item.Value.Tracker.Enabled;
                    item.Value.Update();
                    break;
                }
            }
        }
    }
}
