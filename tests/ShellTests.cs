/*
 * Checks the side menu: each row opens its page, back from it goes straight to MainPage without
 * the menu, the Map row returns to the main map, and About shows its fixed texts.
 */
using FormsHost;
using Xunit;

namespace ZalmeLia.Tests
{
    public class ShellTests
    {
        [Fact]
        public void MenuRowsOpenTheirPagesAndBackSkipsTheMenu()
        {
            Harness.LogIn();
            foreach (var (row, page) in new[] { ("Objects", "TrackersPage"), ("Geozones", "ZonesPage"), ("Settings", "SettingsPage"), ("About", "AboutPage") })
            {
                Assert.StartsWith("page MenuPage: MENU", Phone.Do("tap Menu"));
                Assert.StartsWith("page " + page, Phone.Do("tap " + row));
                Phone.Do("back");
                Harness.WaitFor("page MainPage");
            }
            // The Map row must close the menu onto MainPage rather than open another page.
            Phone.Do("tap Menu");
            Phone.Do("tap Map");
            Harness.WaitFor("page MainPage");
        }

        [Fact]
        public void AboutShowsTheAboutStrings()
        {
            Harness.LogIn();
            Phone.Do("tap Menu");
            string screen = Phone.Do("tap About");
            Assert.StartsWith("page AboutPage: About", screen);
            Assert.Contains("label For all offers and technical support our email address is:", screen);
            Assert.Contains("label Welcome for mobile transport monitoring", screen);
        }
    }
}
