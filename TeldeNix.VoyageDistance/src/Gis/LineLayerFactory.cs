/*
 * Builds empty SharpMap vector layers for lines. Each layer is backed by a GeometryProvider over a
 * new geometry collection, and the same collection is handed back to the caller through geos. A
 * single factory is created on the first Instance call, and the connection-string overload always
 * throws.
 */
using System;
using System.Drawing;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using SharpMap.Data;
using SharpMap.Data.Providers;
using SharpMap.Geometries;
using SharpMap.Layers;
using SharpMap.Rendering;
using SharpMap.Styles;
using System.Drawing.Text;
using System.Drawing.Drawing2D;

namespace TeldeNix.VoyageDistance.Gis
{
    public class LineLayerFactory : ILayerFactory
    {
        static LineLayerFactory _factory;

        LineLayerFactory()
        {
        }

        public static LineLayerFactory Instance()
        {
            if (_factory == null)
            {
                _factory = new LineLayerFactory();
            }
            return _factory;
        }

        #region ILayerFactory 成员

        public ILayer Create(string layerName, string connectioninfo)
        {
            throw new System.Exception("TeldeNix.Gis.LineLayerFactory doesn't implement this method.");
        }

        /// <summary>
        /// A null configure falls back to a default LayerConfigure, whose blue pen becomes the line
        /// style. Only the pen is applied; symbol and visibility bounds are ignored, and a null Pen
        /// is assigned unchanged.
        /// </summary>
        public ILayer Create(string layerName, out object geos, object configure)
        {
            LayerConfigure conf = (LayerConfigure)configure;
            if (conf == null)
            {
                conf = new LayerConfigure();
            }
            geos = new Collection<Geometry>();
            VectorLayer layer = new VectorLayer(layerName);
            GeometryProvider provider = new GeometryProvider((Collection<Geometry>)geos);
            layer.DataSource = provider;
            layer.Style.Line = conf.Pen;
            return layer;
        }

        #endregion
    }
}
