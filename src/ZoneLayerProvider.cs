/*
 * Gives the map one feature for each enabled zone whose shape lies in the requested box. The zones
 * are read from the profile on every call. Their points are projected to spherical Mercator before
 * the zone's type style chooses the shape.
 */
using System.Collections.Generic;
using System.Linq;
using Mapsui.Geometries;
using Mapsui.Projection;
using Mapsui.Providers;
using Mapsui.Styles;

namespace ZalmeLia
{
    public class CZoneFeature : Feature
    {
        /// <summary>
        /// The zone the feature was drawn from, so code that gets the feature back can reach the
        /// zone's data.
        /// </summary>
        public CZone m_Zone;
    }

    /// <summary>
    /// A feature for each enabled zone, shaped by the zone's type: a point, a polyline or a polygon.
    /// </summary>
    public class ZoneLayerProvider : IProvider
    {
        public IEnumerable<CZoneFeature> GetFeaturesInView(BoundingBox box, double resolution)
        {
            var features = new List<CZoneFeature>();
            foreach (CZone zone in CProfile.inst().Zones.GetZones())
            {
                if (!zone.Enabled)
                    continue;
                List<Point> points = zone.Points.Select(p => SphericalMercator.FromLonLat(p.Lng, p.Lat)).ToList();
                IGeometry geometry;
                // A zone with no type style, or with any type other than these, is drawn as a
                // polygon.
                switch (zone.GetStyle("type", "polygon"))
                {
                    case "point":
                        // A point zone uses only its first point and needs at least one, or the
                        // index throws.
                        geometry = points[0];
                        break;
                    case "polyline":
                        geometry = new LineString(points);
                        break;
                    default:
                        geometry = new Polygon(points);
                        break;
                }
                if (!box.Intersects(geometry.GetBoundingBox()))
                    continue;
                var feature = new CZoneFeature { m_Zone = zone, Geometry = geometry };
                feature.Styles.Add(new VectorStyle());
                features.Add(feature);
            }
            return features;
        }

        IEnumerable<IFeature> IProvider.GetFeaturesInView(BoundingBox box, double resolution)
        {
            // The typed list can serve as the IFeature sequence because IEnumerable is covariant
            // and CZoneFeature is a Feature.
            return GetFeaturesInView(box, resolution);
        }
    }
}
