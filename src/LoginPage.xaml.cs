/*
 * Shows a login form prefilled from stored settings, saves what the user enters, and passes the
 * credentials to CProfile. When Reload succeeds it opens MainPage and removes itself from the
 * stack. The constructor also tries a login from saved settings, so a user with a stored password
 * skips the form.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using ZalmeLia.Resources;

namespace ZalmeLia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        public LoginPage()
        {
            InitializeComponent();

            UserName.Text = DependencyService.Get<ISharedTools>().GetParam("User", "");
            Server.Text = DependencyService.Get<ISharedTools>().GetParam("Server", "valsalio.zenronotracking.com");
            Password.Text = "";
            // This call is not awaited, and a failure here sets no status message.
            Login();
        }

        async void OnLogin(object sender, EventArgs e)
        {
            // Settings are saved first because Login reads the credentials back from settings, not
            // from the fields.
            DependencyService.Get<ISharedTools>().SetParam("User", UserName.Text);
            DependencyService.Get<ISharedTools>().SetParam("Password", Password.Text);
            DependencyService.Get<ISharedTools>().SetParam("Server", Server.Text);
            if (await Login() == false) 
                Status.Text = AppResources.LoginFailed;
        }
        async Task<bool> Login()
        {
            string User = DependencyService.Get<ISharedTools>().GetParam("User", "");
            string Password = DependencyService.Get<ISharedTools>().GetParam("Password", "null23!423");
            string Server = DependencyService.Get<ISharedTools>().GetParam("Server", "valsalio.zenronotracking.com");

            // The default is returned only when no password was ever saved, so Login then returns
            // false without contacting the server.
            if (Password == "null23!423")
                return false;

            CProfile.inst().SetCredentials(User, Password, Server);

            LoginArea.IsVisible = false;
            Loader.IsVisible = true;

            if (await CProfile.inst().Reload())
            {
                // MainPage is pushed before this page is removed, so the navigation stack is never
                // empty.
                await Navigation.PushAsync(new MainPage());
                Loader.IsVisible = false;
                LoginArea.IsVisible = true;
                Navigation.RemovePage(this);
                return true;
            }
            Loader.IsVisible = false;
            LoginArea.IsVisible = true;
            return false;
        }
    }
}
