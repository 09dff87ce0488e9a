/*
 * Checks the objects list, the geozones list and the object info page through Phone.Do screen
 * dumps, against the trackers the app loaded, and calls the geocoder directly. Hiding a row must
 * take its feature off its layer (2 for trackers, 1 for zones), and its map button must then do
 * nothing. A visible row's map button returns to the map and fits it. Harness.Refreshes tells
 * whether a page still updates, which must stop once it is left.
 */
using FormsHost;
using Mapsui.Projection;
using Xamarin.Forms;
using Xunit;

namespace ZalmeLia.Tests
{
    public class ListTests
    {
        [Fact]
        public void ObjectsListTheTrackersAndHideThemFromTheMap()
        {
            Harness.LogIn();
            Phone.Do("tap Menu");
            string screen = Phone.Do("tap Objects");
            // Kept so Refreshes can be asked about this page after it is left.
            var page = ((NavigationPage)Application.Current.MainPage).CurrentPage;
            var truck = CProfile.inst().Trackers.GetTracker(1);
            // The tracking server counts a tracker online when its latest point is under 600
            // seconds old.
            Assert.Contains("label Truck 1\nlabel City deliveries\nimage online.png\nimage map_orange.png\nimage key_on.png\nlabel ON\n", screen);
            Assert.Contains("label Car 2\nlabel Office car\nimage offline.png\nimage map_orange.png\nimage key_off.png\nlabel OFF\n", screen);
            // Van 3 has no ENGINE trend and has never reported.
            Assert.Contains("label Van 3\nlabel Not installed yet\nimage offline.png\nimage map_orange.png\nimage key_off.png\nlabel OFF\n", screen);
            Assert.Contains($"label {truck.CurPos.Speed} km/hr", screen);
            Assert.Contains("label " + CTime.GetTime(truck.CurPos.Time).ToLocalTime(), screen);

            // Unchecking Truck 1 makes its map button stay on TrackersPage, and back leaves one
            // tracker on layer 2 instead of two.
            Assert.Contains("image checkbox_off.png", Phone.Do("tap checkbox_on.png#1"));
            Assert.StartsWith("page TrackersPage", Phone.Do("tap map_orange.png#1"));
            Phone.Do("back");
            Harness.WaitFor("layer 2 : 1");
            // A page that was left no longer refreshes its rows.
            Assert.False(Harness.Refreshes(page));

            Phone.Do("tap Menu");
            Phone.Do("tap Objects");
            Phone.Do("tap checkbox_off.png");
            Assert.StartsWith("page ObjectInfo: Truck 1", Phone.Do("tap Truck 1"));
            Phone.Do("back");
            Harness.WaitFor("page TrackersPage");
            Phone.Do("tap map_orange.png#1");
            Harness.WaitFor("layer 2 : 2");
            // Once shown again, the map button fits the map around the truck's current position.
            var extent = Harness.WaitForCentred();
            Assert.True(extent.Intersects(SphericalMercator.FromLonLat(truck.CurPos.Lng, truck.CurPos.Lat).GetBoundingBox()));
        }

        [Fact]
        public void GeozonesHideZonesAndFitTheMapToThem()
        {
            Harness.LogIn();
            Phone.Do("tap Menu");
            string screen = Phone.Do("tap Geozones");
            Assert.Contains("image zone_polygon.png\nlabel Depot\nlabel Home base", screen);
            Assert.Contains("image zone_line.png\nlabel Boulevard", screen);
            Assert.Contains("image zone_point.png\nlabel Client", screen);

            // Hiding Depot leaves two of the three zones on layer 1.
            Assert.Contains("image checkbox_off.png\nimage zone_polygon.png", Phone.Do("tap checkbox_on.png#1"));
            Assert.StartsWith("page ZonesPage", Phone.Do("tap map_orange.png#1"));
            Phone.Do("back");
            var before = Harness.Extent(Harness.WaitFor("page MainPage"));
            Harness.WaitFor("layer 1 : 2");

            Phone.Do("tap Menu");
            Phone.Do("tap Geozones");
            // Client is a point zone, and its map button must leave the view exactly as it was.
            Phone.Do("tap map_orange.png#3");
            Assert.Equal(before.ToString(), Harness.Extent(Harness.WaitFor("page MainPage")).ToString());
            Phone.Do("tap Menu");
            Phone.Do("tap Geozones");
            Phone.Do("tap map_orange.png#2");
            var extent = Harness.Extent(Harness.WaitFor("page MainPage"));
            var start = SphericalMercator.FromLonLat(37.6175, 55.7520);
            var end = SphericalMercator.FromLonLat(37.5950, 55.7700);
            // The line zone runs between these two coordinates; the view is centred between them
            // and is 1.2 times as wide as the line.
            Assert.Equal((start.Y + end.Y) / 2, extent.Centroid.Y, 1.0);
            Assert.Equal((start.X - end.X) * 1.2, extent.Width, 2.0);
        }

        [Fact]
        public void ObjectInfoShowsTheLiveDataAndTheAddress()
        {
            Harness.LogIn();
            Phone.Do("tap Menu");
            Phone.Do("tap Objects");
            Phone.Do("tap Car 2");
            // Waits for the address label, which appears only after the reverse geocode answers.
            string screen = Harness.WaitFor("label Lesnaya Street 5, Moscow");
            var page = ((NavigationPage)Application.Current.MainPage).CurrentPage;
            var car = CProfile.inst().Trackers.GetTracker(2).CurPos;
            Assert.StartsWith("page ObjectInfo: Car 2", screen);
            Assert.Contains("label " + CTime.GetTime(car.Time).ToLocalTime() + "\nimage offline.png\nlabel Offline\n", screen);
            Assert.Contains("image key_off.png\nlabel OFF\n", screen);
            Assert.Contains("image parking.png\nlabel 0 km/hr\n", screen);
            Assert.Contains("label Device ID\nlabel 356938035643810\nlabel Phone\nlabel +10000000002\n", screen);
            Assert.Contains($"label Latitude\nlabel {car.Lat}\nlabel Longitude\nlabel {car.Lng}\nlabel Altitude\nlabel 140 m\nlabel ENGINE:\nlabel 0 \n", screen);

            Assert.StartsWith("page CalendarPage: Car 2", Phone.Do("tap calendar.png"));
            Phone.Do("back");
            Harness.WaitFor("page ObjectInfo");
            // The page keeps refreshing after a return from the calendar and stops once the map
            // button leaves it.
            Assert.True(Harness.Refreshes(page));
            Phone.Do("tap menu_map.png");
            Harness.WaitFor("page MainPage");
            Harness.WaitForCentred();
            Assert.False(Harness.Refreshes(page));
        }

        [Fact]
        public async System.Threading.Tasks.Task AddressIsEmptyWhereTheServerKnowsNone()
        {
            Harness.LogIn();
            // The tracking server answers an empty address when no place lies within 5000 m, and
            // the geocoder passes that on as an empty string.
            Assert.Equal("", await CGeocoder.inst().XMLReverseGeocode(new CGPSPoint { Lat = 10, Lng = 10 }));
        }
    }
}
