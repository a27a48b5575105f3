/*
 * Builds SharpMap label layers that print one column of an existing vector layer's features,
 * styled from a LayerConfigure. A single factory is created on the first Instance call and reused
 * after that. Only the configure-based Create works; the connection-string overload always throws.
 */
using System;
using System.Drawing;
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
    public class LabelLayerFactory:ILayerFactory 
    {
        static LabelLayerFactory _factory;

        LabelLayerFactory()
        { 
        }

        /// <summary>
        /// Creates the shared factory on first use and returns the same object on every later call.
        /// </summary>
        public static LabelLayerFactory Instance()
        {
            if(_factory==null)
            {
                _factory=new LabelLayerFactory();
            }
            return _factory;
        }

        #region ILayerFactory 成员

        public ILayer Create(string layerName, string connectioninfo)
        {
            throw new System.Exception("TeldeNix.Gis.LabelLayerFactory doesn't implement this method.");
        }

        /// <summary>
        /// Needs a LayerConfigure with ParentLayer set and returns null otherwise. geos is always
        /// null, because the label layer reuses the parent's data source instead of its own
        /// geometry list. Int32.MinValue in Minvisible or Maxvisible means unset, so the layer
        /// keeps its default for that bound. Labels use a generic monospace font at conf.FontSize,
        /// with thorough collision detection switched on.
        /// </summary>
        public ILayer Create(string layerName, out object geos, object configure)
        {
            LayerConfigure conf = (LayerConfigure)configure;
            geos = null;
            if (conf == null || conf.ParentLayer == null)
            {
                return null;
            }
            LabelLayer layer = new LabelLayer(layerName);
            layer.DataSource = conf.ParentLayer.DataSource;
            layer.Enabled = true;
            layer.LabelColumn = conf.Column;
            layer.Style = new LabelStyle();
            layer.Style.ForeColor = conf.LabelColor;
            layer.Style.Font = new Font(FontFamily.GenericMonospace, conf.FontSize);
            if (conf.Maxvisible != Int32.MinValue)
            {
                layer.MaxVisible = conf.Maxvisible;
            }
            if (conf.Minvisible != Int32.MinValue)
            {
                layer.MinVisible = conf.Minvisible;
            }
            layer.Style.HorizontalAlignment = conf.HoriAE;
            layer.Style.VerticalAlignment= conf.VertAE;
            layer.LabelFilter = new LabelCollisionDetection.LabelFilterMethod(LabelCollisionDetection.ThoroughCollisionDetection);
            layer.Style.CollisionDetection = true;
            return layer;
        }

        #endregion
    }
}
