/*
 * Shows a tracker's recorded history on a Mapsui map: a base tile layer, red lines for movement
 * intervals and bitmap symbols for parking intervals, then zooms to fit them. The constructor
 * calls MapLoaded directly, which stores the map and adds the scale bar and zoom widgets.
 * OnAppearing builds the layers only once, because it returns early when layers already exist.
 * Both layer builders also append their projected geometries to m_Geometries, so they must run
 * before OnAppearing joins those geometries into the bounding box it navigates to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Mapsui;
using Mapsui.Geometries;
using Mapsui.Layers;
using Mapsui.Projection;
using Mapsui.Providers;
using Mapsui.Styles;
using Mapsui.Utilities;
using Mapsui.Widgets;
using BruTile;
using Mapsui.Forms;
using Mapsui.Widgets.Zoom;
using Mapsui.Widgets.ScaleBar;
using System.Reflection;

namespace ZalmeLia
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class HistoryMapPage : ContentPage
    {
        Map m_Map = null;
        CTracker m_Tracker = null;
        /// <summary>
        /// Geometries gathered by both layer builders in map coordinates; read only to compute the
        /// view bounds.
        /// </summary>
        List<IGeometry> m_Geometries = new List<IGeometry>();

        public HistoryMapPage(CTracker tracker)
        {
            InitializeComponent();

            m_Tracker = tracker;

            // Called here with null arguments so m_Map is set before OnAppearing, whose null check
            // would otherwise skip the whole layer setup.
            MapLoaded(null, null);
        }

        ~HistoryMapPage()
        {
        }

        public void MapLoaded(object sender, EventArgs x)
        {
            m_Map = MapControl.Map;

            m_Map.Widgets.Add(new ScaleBarWidget(m_Map) {
                TextAlignment = Alignment.Center,
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Bottom
            }
            );

            m_Map.Widgets.Add(new ZoomInOutWidget(m_Map) {
                MarginX = 20,
                MarginY = 40,
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Top
            }
            );

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (m_Map == null)
                return;

            // On a later appearance the layers, and the geometries already in m_Geometries, are
            // kept, so nothing is added twice.
            if (m_Map.Layers.Count > 0)
                return;

            m_Map.Layers.Clear();
              
            // Таки сделал base layer
              
		      var blayer = LayerManager.GetBaseLayer();

		      m_Map.Layers.Add( new TileLayer( blayer ) { Name = "Base Layer", }  );

            m_Map.Layers.Add(CreateTrackLayer(m_Tracker));

            m_Map.Layers.Add(CreateParkingsLayer(m_Tracker));

            MapControl.RefreshGraphics();

            // вычислить границы по trackу и паркингам

            if (m_Geometries.Count > 0)
            {
                var boundingBox = m_Geometries[0].GetBoundingBox();
                for (int i = 0; i < m_Geometries.Count; i++)
                {
                    boundingBox = boundingBox.Join(m_Geometries[i].GetBoundingBox());
                }

                var area = boundingBox.GetArea();
                // A single parking with no track gives a zero-size box, so the map is not moved.
                if (area > 0)
                {
                    // A margin of a tenth of each side keeps edge features visible: a 1000 by 500
                    // box is grown by 100 and 50 units.
                    m_Map.NavigateTo(boundingBox.Grow(boundingBox.Width / 10, boundingBox.Height / 10),
                        ScaleMethod.Fit);
                }
            }
        }

        public ILayer CreateTrackLayer(CTracker tracker)
        {
            var features = new List<LineString>();

            for (int i = 0; i < tracker.Track.m_Intervals.Count; i++) {

                // The exact type check skips any other interval type, including subclasses of
                // CMoveInterval.
                if (tracker.Track.m_Intervals[i].GetType() == typeof(CMoveInterval)) {

                    CMoveInterval inter = (CMoveInterval)tracker.Track.m_Intervals[i];

                    var listPoints = new List<Mapsui.Geometries.Point>();

                    for (int ii = 0; ii < inter.m_Points.Count; ii++)
                        listPoints.Add(SphericalMercator.FromLonLat(inter.m_Points[ii].Lng, inter.m_Points[ii].Lat));

                    features.Add(new LineString(listPoints));
                    // A separate LineString over the same points feeds the bounds calculation.
                    m_Geometries.Add( new LineString(listPoints));
                }
                
            }

            var lineLayer = new Layer("track")
            {
                DataSource = new MemoryProvider(features),

                Style = new VectorStyle
                {
                    Line = { Color = Mapsui.Styles.Color.Red, Width = 4 }
                }
            };
            
            return lineLayer;
        }

        public ILayer CreateParkingsLayer(CTracker tracker)
        {
            var features = new List<IFeature>();

            for (int i = 0; i < tracker.Track.m_Intervals.Count; i++) {

                if (tracker.Track.m_Intervals[i].GetType() == typeof(CParkInterval)) {

                    CParkInterval inter = (CParkInterval)tracker.Track.m_Intervals[i];

                    var feature = new Feature();

                    // Only the interval's single position is used, as a point feature.
                    feature.Geometry = SphericalMercator.FromLonLat(inter.GetPos().Lng, inter.GetPos().Lat);
                    features.Add(feature);
                    m_Geometries.Add(feature.Geometry);
                }
            }

            var parkingsLayer = new Layer("parkings")
            {
                DataSource = new MemoryProvider(features),

                Style = new SymbolStyle
                {
                    BitmapId = GetBitmapIdForEmbeddedResource(),
                    SymbolOffset = new Offset(10, 10), 
                    SymbolScale = App.inst().GetStyleSize(0.7)
                }
            };


            return parkingsLayer;    
        }

        private int GetBitmapIdForEmbeddedResource()
        {
            var assembly = GetType().Assembly;
            // получить картинку из ресурсов
            var image = assembly.GetManifestResourceStream("ZalmeLia.Images.parking.png");
            // The returned id is what the SymbolStyle's BitmapId refers to; each call registers
            // the stream again.
            return BitmapRegistry.Instance.Register(image);
        }



    }
}
