// Stand-in for the Mapsui 1.x map library: the map, its viewport and the Forms view, drawing nothing.
using System;
using System.Collections.Generic;
using Mapsui.Geometries;
using Mapsui.Layers;
using Mapsui.UI;
using Mapsui.Utilities;
using Mapsui.Widgets;

namespace Mapsui
{
    public class Map
    {
        public List<ILayer> Layers { get; } = new List<ILayer>();
        public List<IWidget> Widgets { get; } = new List<IWidget>();
        public Viewport Viewport { get; } = new Viewport();

        public event EventHandler<MapInfoEventArgs> Info;

        /// <summary>Shows the whole box, centred.</summary>
        public void NavigateTo(BoundingBox box, ScaleMethod scaleMethod = ScaleMethod.Fit)
        {
            Viewport.Resolution = Math.Max(box.Width / Viewport.Width, box.Height / Viewport.Height);
            Viewport.Center = box.Centroid;
        }

        /// <summary>Raised by the host when the user taps the map.</summary>
        public void OnInfo(MapInfoEventArgs e)
        {
            Info?.Invoke(this, e);
        }
    }

    /// <summary>A phone-sized screen in pixels looking at the world in spherical mercator metres.</summary>
    public class Viewport
    {
        public double Width { get; } = 360;
        public double Height { get; } = 640;
        public Point Center { get; set; } = new Point(0, 0);
        public double Resolution { get; set; } = 2 * 20037508.34 / 360;

        public BoundingBox Extent => new BoundingBox(Center.X - Width / 2 * Resolution, Center.Y - Height / 2 * Resolution,
            Center.X + Width / 2 * Resolution, Center.Y + Height / 2 * Resolution);

        public Point WorldToScreen(Point p)
        {
            return new Point(Width / 2 + (p.X - Center.X) / Resolution, Height / 2 - (p.Y - Center.Y) / Resolution);
        }
    }
}

namespace Mapsui.Utilities
{
    public enum ScaleMethod { Fit }
}

namespace Mapsui.UI
{
    using Mapsui.Geometries;

    public class MapInfo
    {
        public Point WorldPosition { get; set; }
    }

    public class MapInfoEventArgs : EventArgs
    {
        public int NumTaps { get; set; }
        public MapInfo MapInfo { get; set; }
    }
}

namespace Mapsui.Forms
{
    public class MapView : Xamarin.Forms.View
    {
        public Map Map { get; } = new Map();

        /// <summary>The stand-in draws nothing; the host prints the map instead.</summary>
        public void RefreshGraphics()
        {
        }
    }
}
