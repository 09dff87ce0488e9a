/*
 * Builds a per-day statistics table. For each day from From until Till, it asks the tracker's
 * track for stats between that day and the next, both converted to universal time. It then appends
 * a grid row showing date, distance, moving time, parked time, average speed and top speed,
 * starting at row 1.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZalmeLia
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ReportPage : ContentPage
	{
		/// <summary>
		/// The loop runs only while iDate &lt; Till, so From &gt;= Till adds no rows, and a partial
		/// last day still gets a full day's row.
		/// </summary>
		public ReportPage (CTracker tracker, DateTime From, DateTime Till)
		{
			InitializeComponent ();
            DateTime iDate = new DateTime(From.Ticks);
            int iRow = 1;
            while (iDate < Till)
            {
                CTrackStat Stat = tracker.Track.GetStat(CTime.GetTime(iDate.ToUniversalTime()), CTime.GetTime(iDate.AddDays(1).ToUniversalTime()));
                InfoGrid.RowDefinitions.Add(new RowDefinition());
                // The six white boxes are added before the labels, so they sit beneath them as
                // cell backgrounds.
                for (int i = 0; i < 6; i++)
                    InfoGrid.Children.Add(new BoxView { BackgroundColor = Color.White, Margin = 2 }, i, iRow);
                InfoGrid.Children.Add(new Label { Text = iDate.ToShortDateString(), VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.CenterAndExpand }, 0, iRow);
                // Dividing m_fLength by 1000 gives the km figure, so 12345 shows as "12.35".
                InfoGrid.Children.Add(new Label { Text = (Stat.m_fLength / 1000.0).ToString("0.00") + " " + ZalmeLia.Resources.AppResources.Km, VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.CenterAndExpand }, 1, iRow);
                // Whole seconds become ticks, so 3725 shows as "01:02:05".
                InfoGrid.Children.Add(new Label { Text = new TimeSpan(Stat.m_iMoveTime * TimeSpan.TicksPerSecond).ToString(), VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.CenterAndExpand }, 2, iRow);
                InfoGrid.Children.Add(new Label { Text = new TimeSpan(Stat.m_iParkTime * TimeSpan.TicksPerSecond).ToString(), VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.CenterAndExpand }, 3, iRow);
                InfoGrid.Children.Add(new Label { Text = Stat.m_fAvgSpeed.ToString("0.0") + " " + ZalmeLia.Resources.AppResources.KmH, VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.CenterAndExpand }, 4, iRow);
                InfoGrid.Children.Add(new Label { Text = Stat.m_MaxSpeed + " " + ZalmeLia.Resources.AppResources.KmH, VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.CenterAndExpand }, 5, iRow);
                iDate = iDate.AddDays(1);
                iRow++;
            }
		}
	}
}
