/*
 * Gives the map one icon feature for each tracker that is enabled, has a valid current position
 * and lies in the requested box. The trackers are read from the profile on every call, so the next
 * redraw shows the positions from the latest Update.
 */
using System.Collections.Generic;
using System.IO;
using Mapsui.Geometries;
using Mapsui.Projection;
using Mapsui.Providers;
using Mapsui.Styles;

namespace ZalmeLia
{
    /// <summary>
    /// A feature with the tracker's icon for each enabled tracker with a valid position.
    /// </summary>
    public class TrackerLayerProvider : IProvider
    {
        /// <summary>
        /// Maps an icon name to its registered bitmap ID, so each distinct icon is registered once
        /// for the life of this provider and not on every redraw.
        /// </summary>
        readonly Dictionary<string, int> m_BitmapIds = new Dictionary<string, int>();

        public IEnumerable<IFeature> GetFeaturesInView(BoundingBox box, double resolution)
        {
            var features = new List<IFeature>();
            foreach (CTracker tracker in CProfile.inst().Trackers.GetTrackers())
            {
                if (!tracker.Enabled || !tracker.CurPos.IsValid())
                    continue;
                // Longitude goes first because it becomes X in spherical Mercator metres.
                var feature = new Feature { Geometry = SphericalMercator.FromLonLat(tracker.CurPos.Lng, tracker.CurPos.Lat) };
                if (!box.Intersects(feature.Geometry.GetBoundingBox()))
                    continue;
                var icon = tracker.GetIconBuffer();
                if (!m_BitmapIds.ContainsKey(icon.url))
                    m_BitmapIds[icon.url] = BitmapRegistry.Instance.Register(new MemoryStream(icon.buffer));
                feature.Styles.Add(new SymbolStyle { BitmapId = m_BitmapIds[icon.url], SymbolScale = App.inst().GetStyleSize(1) });
                features.Add(feature);
            }
            return features;
        }
    }
}
