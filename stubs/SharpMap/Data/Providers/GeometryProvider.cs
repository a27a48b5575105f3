// Stand-in for SharpMap: a small working replacement written from this program's calls.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using SharpMap.Geometries;

namespace SharpMap.Data.Providers
{
    /// <summary>
    /// A data source over the very collection it is given: later changes to that collection
    /// show on the next render.
    /// </summary>
    public class GeometryProvider
    {
        private readonly Collection<Geometry> _geometries;

        public GeometryProvider(Collection<Geometry> geometries)
        {
            _geometries = geometries;
        }

        /// <summary>
        /// A copy of the geometries to draw or query, taken now.
        /// </summary>
        internal List<Geometry> Snapshot()
        {
            return _geometries == null ? new List<Geometry>() : new List<Geometry>(_geometries);
        }
    }
}
