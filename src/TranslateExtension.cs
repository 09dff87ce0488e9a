using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZalmeLia.Resources;

namespace ZalmeLia
{
    /// <summary>
    /// Gives the AppResources string named by Text in the device's culture.
    /// </summary>
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return AppResources.ResourceManager.GetString(Text, DependencyService.Get<ISharedTools>().GetCurrentCultureInfo());
        }
    }
}
