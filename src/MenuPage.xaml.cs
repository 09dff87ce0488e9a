/*
 * A navigation menu page: each button handler opens its target page and then takes the menu itself
 * off the navigation stack, and logout replaces the whole app root with a new login screen.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZalmeLia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuPage : ContentPage
    {
        public MenuPage()
        {
            InitializeComponent();
        }

        void OnMapClick(object sender, EventArgs ea)
        {
            // Removing the menu without pushing anything shows whichever page sits below it on the
            // stack.
            Navigation.RemovePage(this);
        }

        void OnObjectsClick(object sender, EventArgs ea)
        {
            // The target is pushed first and the menu removed after, so Back from the new page
            // skips the menu.
            Navigation.PushAsync(new TrackersPage());
            Navigation.RemovePage(this);
        }

        void OnGeozonesClick(object sender, EventArgs ea)
        {
            Navigation.PushAsync(new ZonesPage());
            Navigation.RemovePage(this);
        }

        void OnSettingsClick(object sender, EventArgs ea)
        {
            Navigation.PushAsync(new SettingsPage());
            Navigation.RemovePage(this);
        }

        void OnAboutClick(object sender, EventArgs ea)
        {
            Navigation.PushAsync(new AboutPage());
            Navigation.RemovePage(this);
        }

        void OnLogoutClick(object sender, EventArgs ea)
        {
            // Overwrites the stored "Password" parameter with a fixed value through the platform
            // service.
            DependencyService.Get<ISharedTools>().SetParam("Password", "null23!423");
            // A new root NavigationPage discards the existing navigation stack.
            Application.Current.MainPage = new NavigationPage(new LoginPage());

        }
    }
}
