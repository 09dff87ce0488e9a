using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZalmeLia.Resources;

namespace ZalmeLia
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        static App m_Inst;

        public static App inst()
        {
            return m_Inst;
        }

        public App()
        {
            InitializeComponent();
            m_Inst = this;

            var culture = DependencyService.Get<ISharedTools>().GetCurrentCultureInfo();
            AppResources.Culture = culture;
            DependencyService.Get<ISharedTools>().SetLocale(culture);

            MainPage = new NavigationPage(new LoginPage());
        }

        public ResourceDictionary GetStyles()
        {
            return Resources;
        }

        /// <summary>
        /// Scales a size for the device: the styles' sizes are for a phone and grow by half on a tablet.
        /// </summary>
        public double GetStyleSize(double size)
        {
            return Device.Idiom == TargetIdiom.Tablet ? size * 1.5 : size;
        }
    }
}
