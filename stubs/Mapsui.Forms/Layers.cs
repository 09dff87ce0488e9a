// Stand-in for the Mapsui 1.x map library: layers, data providers, styles and widgets.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BruTile;
using Mapsui.Geometries;
using Mapsui.Providers;
using Mapsui.Styles;

namespace Mapsui.Providers
{
    public interface IFeature
    {
        IGeometry Geometry { get; set; }
        ICollection<IStyle> Styles { get; }
    }

    public class Feature : IFeature
    {
        public IGeometry Geometry { get; set; }
        public ICollection<IStyle> Styles { get; } = new List<IStyle>();
    }

    public interface IProvider
    {
        IEnumerable<IFeature> GetFeaturesInView(BoundingBox box, double resolution);
    }

    public class MemoryProvider : IProvider
    {
        readonly List<IFeature> m_Features;

        public MemoryProvider(IEnumerable<IGeometry> geometries)
        {
            m_Features = geometries.Select(g => (IFeature)new Feature { Geometry = g }).ToList();
        }

        public MemoryProvider(IEnumerable<IFeature> features)
        {
            m_Features = features.ToList();
        }

        public IEnumerable<IFeature> GetFeaturesInView(BoundingBox box, double resolution)
        {
            return m_Features.Where(f => box.Intersects(f.Geometry.GetBoundingBox())).ToList();
        }
    }
}

namespace Mapsui.Layers
{
    public interface ILayer
    {
        string Name { get; set; }
        IStyle Style { get; set; }
        IEnumerable<IFeature> GetFeaturesInView(BoundingBox box, double resolution);
    }

    public class Layer : ILayer
    {
        public string Name { get; set; }
        public IStyle Style { get; set; }
        public IProvider DataSource { get; set; }

        public Layer(string name = null)
        {
            Name = name;
        }

        public virtual IEnumerable<IFeature> GetFeaturesInView(BoundingBox box, double resolution)
        {
            return DataSource?.GetFeaturesInView(box, resolution) ?? new List<IFeature>();
        }
    }

    public class TileLayer : Layer
    {
        public ITileSource TileSource { get; }

        public TileLayer(ITileSource tileSource)
        {
            TileSource = tileSource;
        }
    }

    /// <summary>Shows the features its provider gave at the last UpdateData.</summary>
    public class AnimatedPointLayer : Layer
    {
        readonly IProvider m_Provider;

        public AnimatedPointLayer(IProvider provider)
        {
            m_Provider = provider;
        }

        /// <summary>
        /// In this stub UpdateData swaps in the provider's current features at once, with no
        /// animation. Mapsui's AnimatedPointLayer instead moves the points smoothly to their new
        /// positions.
        /// </summary>
        public void UpdateData()
        {
            DataSource = new MemoryProvider(m_Provider.GetFeaturesInView(new BoundingBox(double.MinValue, double.MinValue, double.MaxValue, double.MaxValue), 1));
        }
    }
}

namespace Mapsui.Styles
{
    public interface IStyle
    {
    }

    public class Color
    {
        public static Color Red => new Color(255, 0, 0);

        public int R { get; }
        public int G { get; }
        public int B { get; }

        public Color(int r, int g, int b)
        {
            R = r;
            G = g;
            B = b;
        }
    }

    public class Pen
    {
        public Color Color { get; set; }
        public double Width { get; set; } = 1;
    }

    public class Offset
    {
        public double X { get; }
        public double Y { get; }

        public Offset(double x, double y)
        {
            X = x;
            Y = y;
        }
    }

    public class VectorStyle : IStyle
    {
        public Pen Line { get; set; } = new Pen();
    }

    public class SymbolStyle : VectorStyle
    {
        public int BitmapId { get; set; } = -1;
        public Offset SymbolOffset { get; set; }
        public double SymbolScale { get; set; } = 1;
    }

    /// <summary>Keeps the bitmaps that symbol styles name by their index.</summary>
    public class BitmapRegistry
    {
        public static BitmapRegistry Instance { get; } = new BitmapRegistry();

        readonly List<byte[]> m_Bitmaps = new List<byte[]>();

        public int Register(Stream stream)
        {
            var buffer = new MemoryStream();
            stream.CopyTo(buffer);
            lock (m_Bitmaps)
            {
                m_Bitmaps.Add(buffer.ToArray());
                return m_Bitmaps.Count - 1;
            }
        }
    }
}

namespace Mapsui.Widgets
{
    public enum Alignment { Left, Center, Right }
    public enum HorizontalAlignment { Left, Center, Right }
    public enum VerticalAlignment { Top, Center, Bottom }

    public interface IWidget
    {
    }

    public class Widget : IWidget
    {
        public HorizontalAlignment HorizontalAlignment { get; set; }
        public VerticalAlignment VerticalAlignment { get; set; }
        public float MarginX { get; set; }
        public float MarginY { get; set; }
    }
}

namespace Mapsui.Widgets.ScaleBar
{
    public class ScaleBarWidget : Mapsui.Widgets.Widget
    {
        public Mapsui.Widgets.Alignment TextAlignment { get; set; }

        /// <summary>
        /// The map argument is ignored in this stub, so nothing is drawn. Mapsui's ScaleBarWidget
        /// reads the map's viewport to size the bar.
        /// </summary>
        public ScaleBarWidget(Map map)
        {
        }
    }
}

namespace Mapsui.Widgets.Zoom
{
    public class ZoomInOutWidget : Mapsui.Widgets.Widget
    {
        public ZoomInOutWidget(Map map)
        {
        }
    }
}
