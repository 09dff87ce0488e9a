/*
 * Shows a map page with a tile base layer, a zone layer and a tracker layer, refreshed on a
 * two-second timer through OnTimer. OnAppearing rebuilds the layers, reads the SelectedTracker and
 * SelectedZone parameters through ISharedTools and sets m_strInit. The next timer tick turns
 * m_strInit into a fit-all or centring view, then updates both point layers. Tapping the map picks
 * the tracker nearest the tap on screen and opens its info page, and the buttons open the menu,
 * fit all enabled trackers, or centre on the selected one.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;

using Mapsui;
using Mapsui.Forms;
using Mapsui.Layers;
using Mapsui.Geometries;
using Mapsui.Utilities;
using Mapsui.UI;
using Mapsui.Widgets;
using Mapsui.Widgets.Zoom;
using Mapsui.Widgets.ScaleBar;
using Mapsui.Projection;
using Mapsui.Styles;
using BruTile;

using Point = Mapsui.Geometries.Point;

namespace ZalmeLia
{
    public partial class MainPage : ContentPage
    {
        private TrackerLayerProvider m_TrackerLayerProvider = new TrackerLayerProvider();
        private ZoneLayerProvider m_ZoneLayerProvider = new ZoneLayerProvider();

        private Map m_Map;
        private AnimatedPointLayer m_TrackersLayer;
        private AnimatedPointLayer m_ZonesLayer;
        private CTracker m_SelectedTracker;
        /// <summary>
        /// Pending first view, read and cleared by OnTimer: "showall", "select" or empty for none.
        /// </summary>
        private string m_strInit = "";
        private Timer m_Timer;

		public MainPage()
		{
            InitializeComponent();

            Menu.Clicked += OnMenuClick;
            ShowAllObjects.Clicked += OnShowAllObjectsClick;
            CenterOnSelected.Clicked += OnCenterOnSelectedClick;

            m_ZonesLayer = new AnimatedPointLayer(m_ZoneLayerProvider);
            // Removes the layer-wide style on both point layers.
            m_ZonesLayer.Style = null;
            m_TrackersLayer = new AnimatedPointLayer(m_TrackerLayerProvider);
            m_TrackersLayer.Style = null;
            // Called directly so that m_Map is set before OnAppearing, which dereferences it
            // without a check.
            MapLoaded(null, null);
        }

        ~MainPage()
        {
            if (m_Timer != null)
                m_Timer.Dispose();
            m_Timer = null;
        }

        public void MapLoaded(object sender, EventArgs x)
        {
            m_Map = MapControl.Map;
            MapControl.Map.Info += Map_Info;

            m_Map.Widgets.Add(new ScaleBarWidget(m_Map)
            {
                TextAlignment = Alignment.Center,
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Bottom
            });

            m_Map.Widgets.Add(new ZoomInOutWidget(m_Map) { MarginX = 20, MarginY = 40,
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Top });
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // An empty layer list means the page is appearing for the first time, so the timer is
            // created only once and the initial view is "show all"; later appearances rebuild the
            // layers and start again the timer that OnDisappearing stopped.
            bool bInit = m_Map.Layers.Count == 0;
            m_Map.Layers.Clear();

            ITileSource tileSource = LayerManager.GetBaseLayer();

			m_Map.Layers.Add(new TileLayer(tileSource) { Name = "Base Layer" });

            m_Map.Layers.Add(m_ZonesLayer);
            m_Map.Layers.Add(m_TrackersLayer);

			MapControl.RefreshGraphics();

            if (bInit)
            {
                // The timer is created with a 2000 ms interval and this page as its state; Start
                // with the same value starts the ticks.
                m_Timer = new Timer(OnTimer, 2000, this);
                m_Timer.Start(2000);
                m_strInit = "showall";
            }
            else
                m_Timer.Start(2000);

            int select = 0;
            if (int.TryParse(DependencyService.Get<ISharedTools>().GetParam("SelectedTracker", "0"), out select))
            {
                // Zero, a negative number or an unparsable value leaves the view choice made above
                // unchanged.
                if (select > 0)
                {
                    m_SelectedTracker = CProfile.inst().Trackers.GetTracker(select);
                    // This overrides the "showall" set on first appearance, so a requested tracker
                    // wins over fitting all of them.
                    m_strInit = "select";

                    // Resetting the parameter to "0" makes the request take effect once, not on
                    // every return to this page.
                    DependencyService.Get<ISharedTools>().SetParam("SelectedTracker", "0");
                }
            }
            int zone = 0;
            if (int.TryParse(DependencyService.Get<ISharedTools>().GetParam("SelectedZone", "0"), out zone))
            {
                if (zone > 0)
                {
                    // A box spanning every coordinate with resolution 1 asks the provider for all
                    // its zones, not only those on screen.
                    IEnumerable<CZoneFeature> restFeatures = m_ZoneLayerProvider.GetFeaturesInView(new BoundingBox(double.MinValue, double.MinValue,
                        double.MaxValue, double.MaxValue), 1);
                    foreach (CZoneFeature feature in restFeatures)
                    {
                        if (feature.m_Zone.ID == zone)
                        {
                            BoundingBox box = feature.Geometry.GetBoundingBox();
                            // A zone with zero area, such as a single point, is not navigated to;
                            // if several zones share the ID, the last one found sets the view.
                            if (box.GetArea() > 0)
                                m_Map.NavigateTo(box.Grow(box.Width / 10, box.Height / 10));
                        }
                    }
                    DependencyService.Get<ISharedTools>().SetParam("SelectedZone", "0");
                }
            }
        }

        private void Map_Info(object sender, MapInfoEventArgs e)
        {            
			if (e.NumTaps == 1)
			{
				// The comparison is done in screen pixels, so the 20-pixel tap radius is the same
				// at every zoom level.
				Point tap = m_Map.Viewport.WorldToScreen(e.MapInfo.WorldPosition);
                double close = 20;
				var trackers = CProfile.inst().Trackers.GetTrackers();
                for (int i = 0; i < trackers.Count; i++)
                {
					Point pos = SphericalMercator.FromLonLat(trackers[i].CurPos.Lng, trackers[i].CurPos.Lat);
					pos = m_Map.Viewport.WorldToScreen(pos);
					// For example, trackers 12 and 8 pixels from the tap: the first sets close to
					// 12, the second to 8 and wins.
					if (close > tap.Distance(pos))
                    {
						close = tap.Distance(pos);
						m_SelectedTracker = trackers[i];
                    }
                }

                // close drops below 20 only when some tracker fell inside the radius, so a tap far
                // from all trackers opens nothing.
                if (close < 20 && m_SelectedTracker!=null)
                {
                    Navigation.PushAsync(new ObjectInfo(m_SelectedTracker));
                }
            }
        }

        private void OnMenuClick(object sender, EventArgs ea)
        {
            Navigation.PushAsync(new MenuPage());
        }

        private void OnShowAllObjectsClick(object sender, EventArgs ea)
        {
            List<Point> points = new List<Point>();
			var trackers = CProfile.inst().Trackers.GetTrackers();
            for (int i = 0; i < trackers.Count; i++)
            {
                if (trackers[i].CurPos.IsValid() && trackers[i].Enabled)
                    points.Add(SphericalMercator.FromLonLat(trackers[i].CurPos.Lng, trackers[i].CurPos.Lat));
            }
            // The box covers only valid, enabled positions; one tracker gives zero area and the
            // view is not moved.
            BoundingBox box = new BoundingBox(points);
            if (box.GetArea() > 0)
                m_Map.NavigateTo(box.Grow(box.Width / 10, box.Height / 10));
        }

        private void OnCenterOnSelectedClick(object sender, EventArgs ea)
        {
            if (m_SelectedTracker != null)
                if (m_SelectedTracker.CurPos.IsValid() && m_SelectedTracker.Enabled)
                {
                    Point pos = SphericalMercator.FromLonLat(m_SelectedTracker.CurPos.Lng, m_SelectedTracker.CurPos.Lat);
                    // A square 1600 projected units across, centred on the tracker's Spherical
                    // Mercator position.
                    BoundingBox box = new BoundingBox(pos.X - 800,
                        pos.Y - 800,
                        pos.X + 800,
                        pos.Y + 800);
                    m_Map.NavigateTo(box);
                }
        }

        // A page under another or left stops its timer, which would otherwise keep it alive.
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            m_Timer.Start(System.Threading.Timeout.Infinite);
        }

        private void OnTimer(object me)
        {
            // Ticks that arrive before OnAppearing has added the layers do nothing.
            if (m_Map == null || m_Map.Layers.Count == 0)
                return;

            // The pending view runs on the first tick after the layers are added, and clearing it
            // stops it from running again.
            if (m_strInit == "select")
            {
                OnCenterOnSelectedClick(null, null);
                m_strInit = "";
            }
            if (m_strInit == "showall")
            {
                OnShowAllObjectsClick(null, null);
                m_strInit = "";
            }
            m_TrackersLayer.UpdateData();
            m_ZonesLayer.UpdateData();
                }
    }
}
