/*
 * Covers logging in and out, the settings file, the main map's layers and refresh, tapping the
 * map, choosing the base map, and CGPSPoint.IsValid. Harness.Start and Harness.LogIn return the
 * settings file the app writes. Phone.Start relaunches the app on that file, which is how
 * automatic login and the forgotten password are checked. Map layers are read by index: 0 is the
 * base map, 1 the zones, 2 the trackers.
 */
using System.IO;
using System.Linq;
using System.Threading;
using FormsHost;
using Mapsui.Forms;
using Mapsui.Projection;
using Xamarin.Forms;
using Xunit;

namespace ZalmeLia.Tests
{
    public class LoginMapTests
    {
        const string LoginFailed = "label Password or account is invalid, please check and retry login.";

        [Fact]
        public void LoginSavesTheSettingsAndTheNextStartLogsInByItself()
        {
            // A successful login writes exactly the user, password and server lines, in that
            // order.
            string file = Harness.Start();
            Phone.Do("type UserName demo");
            Phone.Do("type Password demo");
            Phone.Do("type Server " + Harness.Server);
            Phone.Do("tap LOGIN");
            Harness.WaitFor("page MainPage");
            Assert.Equal(new[] { "User=demo", "Password=demo", "Server=" + Harness.Server }, File.ReadAllLines(file));

            // Starting again on the same file must reach MainPage without typing anything.
            Phone.Start(file);
            Harness.WaitFor("page MainPage");
        }

        [Fact]
        public void RefusedLoginsShowLoginFailedAndStay()
        {
            // Wrong password, empty password, and a free port with nothing listening must each
            // show the failure label and stay on LoginPage.
            foreach (var (password, server) in new[] { ("wrong", Harness.Server), ("", Harness.Server), ("demo", "127.0.0.1:" + Harness.FreePort()) })
            {
                Harness.Start();
                Phone.Do("type UserName demo");
                Phone.Do("type Password " + password);
                Phone.Do("type Server " + server);
                Phone.Do("tap LOGIN");
                Assert.StartsWith("page LoginPage", Harness.WaitFor(LoginFailed));
            }
        }

        /// <summary>Where the main map shows Truck 1, the first tracker.</summary>
        static Mapsui.Geometries.Point TruckOnMap()
        {
            var map = ((NavigationPage)Application.Current.MainPage).CurrentPage.Descendants().OfType<MapView>().First().Map;
            // An extent of ±1e300 covers every coordinate, so the layer returns all its features;
            // Truck 1 is taken as the first.
            return (Mapsui.Geometries.Point)map.Layers[2].GetFeaturesInView(Harness.Extent("map -1e300,-1e300,1e300,1e300"), 1).First().Geometry;
        }

        [Fact]
        public void MainMapShowsTheLayersAndFollowsTheTrackers()
        {
            Harness.LogIn();
            // Three zones, and then two tracker features, since Van 3 has no position.
            string screen = Harness.WaitFor("layer 1 : 3");
            Assert.Contains("layer 0 Base Layer (Bing maps): 0", screen);
            // Show all at the first tick fits both trackers with a position.
            var extent = Harness.Extent(Harness.WaitFor("layer 2 : 2"));
            foreach (CTracker tracker in CProfile.inst().Trackers.GetTrackers().Take(2))
                Assert.True(extent.Intersects(SphericalMercator.FromLonLat(tracker.CurPos.Lng, tracker.CurPos.Lat).GetBoundingBox()));

            var before = TruckOnMap();
            // Polls up to 300 × 100 ms, 30 s, because the tracking server releases each point only
            // when its time has come, so the truck moves while the app refreshes.
            for (int i = 0; i < 300 && TruckOnMap().Distance(before) == 0; i++)
                Thread.Sleep(100);
            Assert.NotEqual(0, TruckOnMap().Distance(before));
        }

        [Fact]
        public void TapNearATrackerOpensItsInfoAndCenterFitsAroundIt()
        {
            Harness.LogIn();
            var car = CProfile.inst().Trackers.GetTracker(2).CurPos;
            // Half a degree north of the car, about 55 km, must not count as a tap on it.
            Assert.StartsWith("page MainPage", Phone.Do($"tapmap {car.Lat + 0.5} {car.Lng}"));
            Assert.StartsWith("page ObjectInfo: Car 2", Phone.Do($"tapmap {car.Lat} {car.Lng}"));
            Phone.Do("back");
            Harness.WaitFor("page MainPage");
            // Center fits a view 1600 spherical mercator units wide around the car.
            var extent = Harness.Extent(Phone.Do("tap Center"));
            var position = SphericalMercator.FromLonLat(car.Lng, car.Lat);
            Assert.Equal(1600, extent.Width, 2.0);
            Assert.Equal(position.X, extent.Centroid.X, 1.0);
            Assert.Equal(position.Y, extent.Centroid.Y, 1.0);
        }

        [Fact]
        public void SettingsChooseTheBaseMapAmongTheBaseLayers()
        {
            string file = Harness.LogIn();
            Phone.Do("tap Menu");
            Assert.Contains("picker Map: Bing maps of Bing maps, Bing aerial, Yandex maps, Yandex sattelites, OSM, WMS", Phone.Do("tap Settings"));
            // The choice is saved as Map=OSM and shown again in the picker.
            Phone.Do("pick Map OSM");
            Phone.Do("tap ok.png");
            Harness.WaitFor("layer 0 Base Layer (OSM): 0");
            Assert.Contains("Map=OSM", File.ReadAllLines(file));
            Phone.Do("tap Menu");
            Assert.Contains("picker Map: OSM of", Phone.Do("tap Settings"));

            // Picking WMS ends with the Bing maps base layer and the picker back on Bing maps.
            Phone.Do("pick Map WMS");
            Phone.Do("tap ok.png");
            Harness.WaitFor("layer 0 Base Layer (Bing maps): 0");
            Phone.Do("tap Menu");
            Assert.Contains("picker Map: Bing maps of", Phone.Do("tap Settings"));
        }

        [Fact]
        public void LogOutLeavesOnlyTheLoginPageAndForgetsThePassword()
        {
            string file = Harness.LogIn();
            // Taken before logging out, so the left map's trackers layer can still be reached.
            var trackers = (Mapsui.Layers.Layer)((NavigationPage)Application.Current.MainPage).CurrentPage.FindByName<MapView>("MapControl").Map.Layers[2];
            Phone.Do("tap Menu");
            Assert.StartsWith("page LoginPage", Phone.Do("tap Log Out"));
            Assert.Single(Application.Current.MainPage.Navigation.NavigationStack);
            // The saved password no longer reads demo, so a restart must not log in.
            Assert.Contains("Password=null23!423", File.ReadAllLines(file));
            // The map that was left no longer refreshes its trackers.
            Phone.Main.Send(_ => trackers.DataSource = null, null);
            Thread.Sleep(2500);
            Assert.Null(trackers.DataSource);

            Phone.Start(file);
            Thread.Sleep(1000);
            Assert.StartsWith("page LoginPage", Phone.Do("show"));
        }

        [Fact]
        public void PositionIsValidWithATimeAndARealCoordinate()
        {
            // A zero time is invalid, and so is the point 0,0; a zero latitude alone is valid.
            Assert.False(new CGPSPoint { Time = 0, Lat = 55, Lng = 37 }.IsValid());
            Assert.False(new CGPSPoint { Time = 100, Lat = 0, Lng = 0 }.IsValid());
            Assert.True(new CGPSPoint { Time = 100, Lat = 0, Lng = 37 }.IsValid());
        }
    }
}
