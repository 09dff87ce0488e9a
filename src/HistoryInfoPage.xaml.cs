/*
 * Shows one tracker's details and a summary of its recorded track on a read-only page. Everything
 * is filled once in the constructor, after InitializeComponent has created the named controls.
 */
using System;
using System.IO;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ZalmeLia.Resources;

namespace ZalmeLia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HistoryInfoPage : ContentPage
    {
        public HistoryInfoPage(CTracker tracker)
        {
            InitializeComponent();

            // The stream lambda calls GetIconBuffer again whenever the image requests its stream.
            ObjectIcon.SetSource(ImageSource.FromStream(() => new MemoryStream(tracker.GetIconBuffer().buffer)), tracker.GetIconBuffer().url);
            Name.Text = tracker.Name;
            Comment.Text = tracker.Comment;

            ID.Text = tracker.IMEI.ToString();
            Phone.Text = tracker.Phone.ToString();

            CTrackStat stat = tracker.Track.GetStat();
            // Divides m_fLength by 1000 and rounds to two decimals, so 12345 shows "12.35".
            Distance.Text = (stat.m_fLength / 1000.0).ToString("0.00") + " " + AppResources.Km;
            // Seconds are scaled to ticks, so 3725 shows "01:02:05".
            Driving.Text = new TimeSpan(stat.m_iMoveTime * TimeSpan.TicksPerSecond).ToString();
            Parking.Text = new TimeSpan(stat.m_iParkTime * TimeSpan.TicksPerSecond).ToString();
            AvgSpeed.Text = stat.m_fAvgSpeed.ToString("0.0") + " " + AppResources.KmH;
            MaxSpeed.Text = stat.m_MaxSpeed.ToString() + " " + AppResources.KmH;
        }
    }
}
