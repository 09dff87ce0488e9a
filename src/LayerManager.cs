using BruTile;
using BruTile.Predefined;
using BruTile.Web;
using Xamarin.Forms;

namespace ZalmeLia
{
    public static class LayerManager
    {
        /// <summary>
        /// The tiles of the base layer saved as the Map setting, else of the profile's first base layer.
        /// </summary>
        public static ITileSource GetBaseLayer()
        {
            string name = DependencyService.Get<ISharedTools>().GetParam("Map", "");
            var layers = CProfile.inst().MapLayers;
            CMapLayer layer = layers.Find(l => l.IsBase && l.Name == name) ?? layers.Find(l => l.IsBase);
            return new HttpTileSource(new GlobalSphericalMercator(), layer.Url, name: layer.Name);
        }
    }
}
