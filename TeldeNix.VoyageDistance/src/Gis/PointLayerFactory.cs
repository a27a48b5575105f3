/*
 * Builds empty SharpMap vector layers for point symbols over a new geometry collection, which is
 * returned through geos. A single factory is created on first use, and only the configure-based
 * Create works.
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
    public class PointLayerFactory:ILayerFactory
    {
        static PointLayerFactory _factory;

        PointLayerFactory()
        {
        }

        public static PointLayerFactory Instance()
        {
            if (_factory == null)
            {
                _factory = new PointLayerFactory();
            }
            return _factory;
        }

        #region ILayerFactory 成员

        public ILayer Create(string layerName, string connectioninfo)
        {
            throw new System.Exception("TeldeNix.Gis.PointLayerFactory doesn't implement this method.");
        }

        /// <summary>
        /// Each setting is applied only when present: the symbol and its scale when Symbol is
        /// non-null, each visibility bound when it is not Int32.MinValue, and the line pen when Pen
        /// is non-null. With a null configure, the default LayerConfigure supplies a 5x5 symbol at
        /// scale 0.8 and a blue pen.
        /// </summary>
        public ILayer Create(string layerName,out object geos, object configure)
        {
             LayerConfigure conf=(LayerConfigure)configure;
             if(conf==null)
             {
                 conf=new LayerConfigure();
             }
             geos = new Collection<Geometry>();
             VectorLayer layer = new VectorLayer(layerName);
             GeometryProvider provider = new GeometryProvider((Collection<Geometry>)geos);
             layer.DataSource = provider;
             if (conf.Symbol != null)
             {
                 layer.Style.Symbol = conf.Symbol;
                 layer.Style.SymbolScale = conf.Scale;
             }
             if (conf.Minvisible != Int32.MinValue)
             {
                 layer.MinVisible = conf.Minvisible;
             }
             if (conf.Maxvisible != Int32.MinValue)
             {
                 layer.MaxVisible = conf.Maxvisible ;
             }
             if (conf.Pen != null)
             {
                 layer.Style.Line = conf.Pen;
             }
             return layer;
        }

        #endregion
    }
}
