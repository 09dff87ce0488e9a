// Stand-in for the Mapsui 1.x map library: the geometry types its callers use, with real arithmetic.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Mapsui.Geometries
{
    public interface IGeometry
    {
        BoundingBox GetBoundingBox();
    }

    public class Point : IGeometry
    {
        public double X { get; set; }
        public double Y { get; set; }

        public Point(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double Distance(Point p)
        {
            return Math.Sqrt((X - p.X) * (X - p.X) + (Y - p.Y) * (Y - p.Y));
        }

        public BoundingBox GetBoundingBox()
        {
            return new BoundingBox(X, Y, X, Y);
        }
    }

    public class LineString : IGeometry
    {
        public List<Point> Vertices { get; }

        public LineString(IEnumerable<Point> points)
        {
            Vertices = points.ToList();
        }

        public BoundingBox GetBoundingBox()
        {
            return new BoundingBox(Vertices);
        }
    }

    /// <summary>A closed ring of vertices.</summary>
    public class Polygon : LineString
    {
        /// <summary>
        /// The points are kept as the only ring, with no holes, unlike Mapsui's Polygon, which
        /// holds an exterior ring and a list of interior rings.
        /// </summary>
        public Polygon(IEnumerable<Point> ring) : base(ring)
        {
        }
    }

    public class BoundingBox
    {
        public double MinX { get; }
        public double MinY { get; }
        public double MaxX { get; }
        public double MaxY { get; }

        public BoundingBox(double minX, double minY, double maxX, double maxY)
        {
            MinX = minX;
            MinY = minY;
            MaxX = maxX;
            MaxY = maxY;
        }

        /// <summary>The box around the points; no points give an empty box at the origin.</summary>
        public BoundingBox(IEnumerable<Point> points)
        {
            if (!points.Any())
                return;
            MinX = points.Min(p => p.X);
            MinY = points.Min(p => p.Y);
            MaxX = points.Max(p => p.X);
            MaxY = points.Max(p => p.Y);
        }

        public double Width => MaxX - MinX;
        public double Height => MaxY - MinY;
        public Point Centroid => new Point(MinX + Width / 2, MinY + Height / 2);

        public double GetArea()
        {
            return Width * Height;
        }

        public BoundingBox Grow(double dx, double dy)
        {
            return new BoundingBox(MinX - dx, MinY - dy, MaxX + dx, MaxY + dy);
        }

        public BoundingBox Join(BoundingBox box)
        {
            return new BoundingBox(Math.Min(MinX, box.MinX), Math.Min(MinY, box.MinY), Math.Max(MaxX, box.MaxX), Math.Max(MaxY, box.MaxY));
        }

        public bool Intersects(BoundingBox box)
        {
            return box.MinX <= MaxX && box.MaxX >= MinX && box.MinY <= MaxY && box.MaxY >= MinY;
        }

        public override string ToString()
        {
            return FormattableString.Invariant($"{MinX:0},{MinY:0},{MaxX:0},{MaxY:0}");
        }
    }
}

namespace Mapsui.Projection
{
    using Mapsui.Geometries;

    public static class SphericalMercator
    {
        const double Radius = 6378137;

        public static Point FromLonLat(double lon, double lat)
        {
            return new Point(Radius * lon * Math.PI / 180, Radius * Math.Log(Math.Tan(Math.PI / 4 + lat * Math.PI / 360)));
        }
    }
}
