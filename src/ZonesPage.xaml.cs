/*
 * Lists each zone from the current profile as a row with a check box, a type icon, its name and
 * comment, and a map icon. One shared tap recognizer serves every check box and map icon, and
 * onClick finds the tapped row by comparing widget references. A check-box tap toggles the zone's
 * enabled flag and swaps its image. A map tap on an enabled zone stores that zone's ID as a shared
 * parameter and removes the page. Rows are built once and never refreshed, so the check box
 * changes only through a tap.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZalmeLia
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ZonesPage : ContentPage
	{
        Dictionary<int, RowInfo> rows = new Dictionary<int, RowInfo>();
        TapGestureRecognizer Tap = new TapGestureRecognizer();

        class RowInfo
        {
            public CZone Zone;
            public StackLayout Row;
            public Image Map;
            public Image CheckBox;
            public RowInfo(CZone zone)
            {
                this.Zone = zone;
            }
        }

        public ZonesPage()
		{
			InitializeComponent();

            var zones = CProfile.inst().Zones.GetZones();
            for (int i = 0; i < zones.Count; i++)
                AddRow(zones[i]);

            Tap.Tapped += onClick;
        }
        private void AddRow(CZone zone)
        {
            var row = new RowInfo(zone);
            // Keyed by zone ID, so a duplicate ID throws from Dictionary.Add while the page is
            // built.
            rows.Add(zone.ID, row);

            StackLayout rowLayout;
            row.Row = rowLayout = new StackLayout { Orientation = StackOrientation.Horizontal, BackgroundColor = Color.LightGray, HorizontalOptions = LayoutOptions.FillAndExpand, Padding = 15 };
            row.CheckBox = new Image { Source = zone.Enabled ? "checkbox_on.png" : "checkbox_off.png", Style = (Style)App.inst().GetStyles()["ImageLarge"] };
            row.CheckBox.GestureRecognizers.Add(Tap);
            rowLayout.Children.Add(row.CheckBox);
            Image i;
            // The icon comes from the zone's "type" style, read with "polygon" as the fallback:
            // "polyline" and "point" get their own images, and any other value gets the polygon
            // image.
            switch (zone.GetStyle("type", "polygon"))
            {
                case "polyline":
                    i = new Image { Source = "zone_line.png" };
                    break;
                case "point":
                    i = new Image { Source = "zone_point.png" };
                    break;
                default:
                    i = new Image { Source = "zone_polygon.png" };
                    break;
            }
            i.HorizontalOptions = LayoutOptions.Start;
            i.Style = (Style)App.inst().GetStyles()["ImageLarge"];
            rowLayout.Children.Add(i);
            StackLayout l1 = new StackLayout { Orientation = StackOrientation.Vertical };
            l1.Children.Add(new Label { Text = zone.Name });
            l1.Children.Add(new Label { Text = zone.Comment, Style = (Style)App.inst().GetStyles()["LabelLittle"] });
            rowLayout.Children.Add(l1);

            row.Map = new Image { Source = ImageSource.FromFile("map_orange.png"), HorizontalOptions = LayoutOptions.EndAndExpand, Style = (Style)App.inst().GetStyles()["ImageLarge"] };
            row.Map.GestureRecognizers.Add(Tap);
            rowLayout.Children.Add(row.Map);

            MainLayout.Children.Add(rowLayout);
        }
        void onClick(object sender, EventArgs e)
        {
            foreach (KeyValuePair<int, RowInfo> item in rows)
            {
                // A map tap on a disabled zone falls through to the check-box test, fails it, and
                // is ignored.
                if (item.Value.Map == sender && item.Value.Zone.Enabled)
                {
                    DependencyService.Get<ISharedTools>().SetParam("SelectedZone", item.Value.Zone.ID.ToString());
                    Navigation.RemovePage(this);
                    break;
                }
                else if (item.Value.CheckBox == sender)
                {
                    item.Value.Zone.Enabled = !item.Value.Zone.Enabled;
                    // There is no Update method here, so the image has to be set by hand to match
                    // the toggled flag.
                    item.Value.CheckBox.Source = item.Value.Zone.Enabled ? "checkbox_on.png" : "checkbox_off.png";
                    break;
                }
            }
        }
    }
}
