/*
 * Lets the user pick a day range for one tracker and opens its history as a map, an info page or a
 * report. Each button first loads that range into the tracker's Track. It pushes the next page
 * only when the server sent history, so a failed load leaves the user on this page.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZalmeLia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarPage : ContentPage
    {
        CTracker m_Tracker;

        public CalendarPage(CTracker tracker)
        {
            InitializeComponent();
            m_Tracker = tracker;
            Title = tracker.Name;
        }

        /// <summary>
        /// Loads the history from the local midnight of the first day to the one after the last day.
        /// </summary>
        Task<bool> LoadTrack()
        {
            // Choosing the same day in both pickers gives one whole local day, normally 86400
            // seconds.
            return m_Tracker.LoadTrack(CTime.GetTime(From.Date), CTime.GetTime(Till.Date.AddDays(1)));
        }

        async void OnMapClick(object sender, EventArgs e)
        {
            if (await LoadTrack())
                await Navigation.PushAsync(new HistoryMapPage(m_Tracker));
        }

        async void OnTrackInfoClick(object sender, EventArgs e)
        {
            if (await LoadTrack())
                await Navigation.PushAsync(new HistoryInfoPage(m_Tracker));
        }

        async void OnReportClick(object sender, EventArgs e)
        {
            if (await LoadTrack())
                await Navigation.PushAsync(new ReportPage(m_Tracker, From.Date, Till.Date.AddDays(1)));
        }
    }
}
