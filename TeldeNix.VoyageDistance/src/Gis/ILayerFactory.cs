using SharpMap.Layers;

namespace TeldeNix.VoyageDistance.Gis
{
    /// <summary>
    /// Creates the map layers; geos hands back the collection the layer draws from.
    /// </summary>
    public interface ILayerFactory
    {
        ILayer Create(string layerName, string connectioninfo);
        ILayer Create(string layerName, out object geos, object configure);
    }
}
