/*
 * Shows the profile's map layers in a picker, preselects the stored base layer, and on save stores
 * the chosen name as the "Map" parameter and closes the page.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZalmeLia
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SettingsPage : ContentPage
	{
		public SettingsPage ()
		{
			InitializeComponent ();
            Save.Clicked += onSave;

            var layers = CProfile.inst().MapLayers;

            Map.Items.Clear();
            foreach (CMapLayer l in layers)
                Map.Items.Add(l.Name);
            
            // The default is the first base layer, which covers a missing or stale stored name.
            for (int i=0; i < layers.Count; i++)
                if (layers[i].IsBase)
                {
                    Map.SelectedIndex = i;
                    break;
                }
            
            string curmap = DependencyService.Get<ISharedTools>().GetParam("Map", "");
            // A stored name wins only if it is a base layer; with no break, the last matching
            // duplicate is chosen.
            for (int i = 0; i < layers.Count; i++)
                   if(layers[i].Name==curmap && layers[i].IsBase)
                {
                    Map.SelectedIndex = i;
                }
        }
        void onSave(object sender, EventArgs e)
        {
            DependencyService.Get<ISharedTools>().SetParam("Map", (string)Map.SelectedItem);

            Navigation.RemovePage(this);
        }
	}

}
