/*
 * Drives the app with Phone.Do text commands after Harness.LogIn and checks the screen dumps they
 * return for the history calendar, the route map, the summary and the daily report. Those UI
 * checks compare against figures the app itself loaded for Truck 1, so they hold whatever history
 * the server returns. The last two tests build CTrack from hand-made points and pin exact numbers.
 * They cover how a track splits into moves and stops, and how GetStat divides time, length and
 * speed across a range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using FormsHost;
using Mapsui.Projection;
using Xunit;

namespace ZalmeLia.Tests
{
    public class HistoryTests
    {
        /// <summary>
        /// Formatted once as yyyy-MM-dd, the form the date pickers show; the calendar opens with
        /// From and Till both set to today.
        /// </summary>
        static readonly string Today = DateTime.Today.ToString("yyyy-MM-dd");

        /// <summary>Logs in and opens the calendar of Truck 1 from ObjectInfo.</summary>
        static string OpenCalendar()
        {
            Harness.LogIn();
            Phone.Do("tap Menu");
            Phone.Do("tap Objects");
            Phone.Do("tap Truck 1");
            return Phone.Do("tap calendar.png");
        }

        [Fact]
        public void CalendarRowsLoadTheDaysAndOpenTheirPages()
        {
            string screen = OpenCalendar();
            Assert.Contains($"date From: {Today}\ndate Till: {Today}\n", screen);
            // Each row must open its own page, and back must return to the calendar.
            foreach (var (row, page) in new[] { ("Map", "HistoryMapPage"), ("Information of target", "HistoryInfoPage"), ("Report", "ReportPage") })
            {
                Phone.Do("tap " + row);
                Harness.WaitFor("page " + page);
                Phone.Do("back");
                Harness.WaitFor("page CalendarPage");
            }

            // With a wrong password every request fails, because the tracking server checks the
            // account before any method. Report must then leave the app on CalendarPage, checked
            // after one second.
            CProfile.inst().SetCredentials("demo", "wrong", Harness.Server);
            Phone.Do("tap Report");
            Thread.Sleep(1000);
            Assert.StartsWith("page CalendarPage", Phone.Do("show"));
        }

        [Fact]
        public void RouteMapShowsTheMovesAndStopsAndFitsThem()
        {
            OpenCalendar();
            Phone.Do("pick From " + DateTime.Today.AddDays(-3).ToString("yyyy-MM-dd"));
            Phone.Do("tap Map");
            string screen = Harness.WaitFor("page HistoryMapPage");
            var track = CProfile.inst().Trackers.GetTracker(1).Track;
            // Layer 1 draws one feature per move and layer 2 one per stop; at least six of each
            // make the comparison cover a real history.
            int moves = track.m_Intervals.Count(i => i is CMoveInterval), stops = track.m_Intervals.Count(i => i is CParkInterval);
            Assert.True(moves >= 6 && stops >= 6);
            Assert.Contains($"layer 0 Base Layer (Bing maps): 0\nlayer 1 track: {moves}\nlayer 2 parkings: {stops}\n", screen);
            var extent = Harness.Extent(screen);
            // A point's bounding box has no area, so Intersects tests that every recorded point
            // lies inside the fitted view.
            foreach (CGPSPoint p in track.m_Intervals.SelectMany(i => i.m_Points))
                Assert.True(extent.Intersects(SphericalMercator.FromLonLat(p.Lng, p.Lat).GetBoundingBox()));
        }

        [Fact]
        public void SummaryShowsTheTrackerAndItsStat()
        {
            OpenCalendar();
            Phone.Do("pick From " + DateTime.Today.AddDays(-3).ToString("yyyy-MM-dd"));
            Phone.Do("tap Information of target");
            string screen = Harness.WaitFor("page HistoryInfoPage");
            // The labels are built from the loaded track's stat: km to two decimals, times as
            // TimeSpans, average speed to one decimal.
            CTrackStat stat = CProfile.inst().Trackers.GetTracker(1).Track.GetStat();
            Assert.True(stat.m_fLength > 20000);
            Assert.Contains("label Truck 1\nlabel City deliveries\nlabel Device ID\nlabel 356938035643809\nlabel Phone\nlabel +10000000001\n" +
                $"label Mileage\nlabel {stat.m_fLength / 1000:0.00} km\nlabel Moving\nlabel {TimeSpan.FromSeconds(stat.m_iMoveTime)}\n" +
                $"label Stopped\nlabel {TimeSpan.FromSeconds(stat.m_iParkTime)}\nlabel Average speed\nlabel {stat.m_fAvgSpeed:0.0} km/hr\n" +
                $"label Max. speed\nlabel {stat.m_MaxSpeed} km/hr\n", screen);
        }

        [Fact]
        public void ReportHasARowADayAndZerosForADayWithoutData()
        {
            OpenCalendar();
            DateTime from = DateTime.Today.AddDays(-5);
            Phone.Do("pick From " + from.ToString("yyyy-MM-dd"));
            Phone.Do("tap Report");
            string screen = Harness.WaitFor("page ReportPage");
            // Days 0 through 5 give six rows, from five days back to today inclusive.
            for (int day = 0; day <= 5; day++)
                Assert.Contains("label " + from.AddDays(day).ToShortDateString() + "\n", screen);
            // The first day has no points, so every figure is zero; two days back has driving, so
            // its row must not show 0.00 km.
            Assert.Contains($"label {from.ToShortDateString()}\nlabel 0.00 km\nlabel 00:00:00\nlabel 00:00:00\nlabel 0.0 km/hr\nlabel 0 km/hr\n", screen);
            Assert.DoesNotContain($"label {DateTime.Today.AddDays(-2).ToShortDateString()}\nlabel 0.00 km", screen);
        }

        static CGPSPoint Point(uint time, double lat, int speed)
        {
            return new CGPSPoint { Time = time, Lat = lat, Lng = 37, Speed = speed };
        }

        [Fact]
        public void MovesRunFromThePointTheyStartFromAndStopsGroupParkedPoints()
        {
            // Speeds 0,0,30,40,0,0,20 at one-minute steps, with longitude fixed so only latitude
            // adds length.
            var points = new List<CGPSPoint> { Point(0, 55, 0), Point(60, 55, 0), Point(120, 55.01, 30), Point(180, 55.02, 40), Point(240, 55.02, 0), Point(300, 55.02, 0), Point(360, 55.03, 20) };
            var track = new CTrack(points);
            Assert.Equal(new[] { typeof(CParkInterval), typeof(CMoveInterval), typeof(CParkInterval), typeof(CMoveInterval) }, track.m_Intervals.Select(i => i.GetType()));
            // Each move includes the last parked point it starts from (60, then 300), so a stop
            // and the next move share a point; a stop's position is its first point.
            Assert.Equal(points.GetRange(1, 3), track.m_Intervals[1].m_Points);
            Assert.Equal(points.GetRange(4, 2), track.m_Intervals[2].m_Points);
            Assert.Equal(points[4], ((CParkInterval)track.m_Intervals[2]).GetPos());
            Assert.Equal(points.GetRange(5, 2), track.m_Intervals[3].m_Points);
        }

        [Fact]
        public void StatSplitsTheStepsThatCrossTheRangesBoundary()
        {
            // 0.01 degree of latitude is 1112 m; the day boundary at 300 splits the parked step 0-600, the one at 3000 the moving step 1200-3600.
            var track = new CTrack(new List<CGPSPoint> { Point(0, 55, 0), Point(600, 55, 0), Point(1200, 55.01, 50), Point(3600, 55.03, 30), Point(4200, 55.03, 0) });
            // Length is 1112 + 2224 ≈ 3335.8 m. Moving time is 600–1200 plus 1200–3600, because
            // the move begins at the parked point 600. Parked time is 0–600 plus 3600–4200.
            // Average speed is length over moving time: 3335.8 m / 3000 s ≈ 4.0 km/h.
            CTrackStat all = track.GetStat();
            Assert.Equal(3335.8, all.m_fLength, 0.1);
            Assert.Equal(3000, all.m_iMoveTime);
            Assert.Equal(1200, all.m_iParkTime);
            Assert.Equal(4.0, all.m_fAvgSpeed, 0.01);
            Assert.Equal(50, all.m_MaxSpeed);

            // The range 300–3000 gets 300 parked seconds, the step 600–1200 and 1800 of the
            // 2400-second step, which makes 2400 moving seconds.
            CTrackStat first = track.GetStat(0, 300), second = track.GetStat(300, 3000), third = track.GetStat(3000, 6000);
            Assert.Equal(new[] { 0, 300 }, new[] { first.m_iMoveTime, first.m_iParkTime });
            Assert.Equal(new[] { 2400, 300 }, new[] { second.m_iMoveTime, second.m_iParkTime });
            Assert.Equal(new[] { 600, 600 }, new[] { third.m_iMoveTime, third.m_iParkTime });
            // A split step's length goes by time: 600 of 2400 s of the 2224 m step is 556 m. The
            // first range is only parked, so the second and third lengths sum to the whole.
            Assert.Equal(556.0, third.m_fLength, 0.1);
            Assert.Equal(all.m_fLength, second.m_fLength + third.m_fLength, 6);
            Assert.Equal(new[] { 50, 30 }, new[] { second.m_MaxSpeed, third.m_MaxSpeed });
            // From 3600 on the track is parked, and max speed must be 0 even though the point at
            // 3600 reported 30.
            Assert.Equal(0, track.GetStat(3600, 6000).m_MaxSpeed);
            Assert.Equal(0, track.GetStat(1200, 1200).m_iMoveTime);
        }
    }
}
