/*
 * Draws a planned voyage on the map on top of BaseVoyage, with route points and, for a selected
 * route point, its alternative (replacement) points. RPointArrayMap maps each route-point id to
 * its alternatives, and CurrPoint holds the route point whose alternatives are currently shown.
 * ShowReplaceRPoints is a toggle: clicking a route point shows its alternatives, clicking it again
 * hides them, and clicking a shown alternative raises ChangeRPoint with the old and new ids and
 * then hides them. Create must run before any other call, because it builds the alternative-point,
 * route and route-point layers and their geometry stores.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using SharpMap.Geometries;
using SharpMap.Layers;

namespace TeldeNix.VoyageDistance.Gis
{
    /// <summary>
    /// Raised with the route point whose alternatives were shown first and the chosen alternative's
    /// id second.
    /// </summary>
    public delegate void PlanVoyageChangeRPoint(string currId,string Id);

    /// <summary>
    /// 计划船舶航线操作类
    /// </summary>
    public class PlanVoyage : BaseVoyage
    {
        /// <summary>
        /// Geometry store of the alternative-point layer; it holds only the alternatives of
        /// CurrPoint.
        /// </summary>
        private Collection<Geometry> _replaceRPoints;
        private ILayer _replaceRPointLayer;
        /// <summary>
        /// 备选航路点标注图层
        /// </summary>
        protected ILayer _replaceRPointLabelLayer;

        private string _RPReplaceLayerName = "RPReplaceLayer";
        /// <summary>
        /// 备选航路点图层名称
        /// </summary>
        public string RPReplaceLayerName
        {
            get { return _RPReplaceLayerName; }
            set { _RPReplaceLayerName = value; }
        }

        private string _RPReplaceSymbolName = "Default";
        /// <summary>
        /// 备选点符号名称
        /// </summary>
        public string RPReplaceSymbolName
        {
            get { return _RPReplaceSymbolName; }
            set { _RPReplaceSymbolName = value; }
        }

        private float _RPReplaceSymbolScale = 1;
        /// <summary>
        /// 备选点符号比例
        /// </summary>
        public float RPReplaceSymbolScale
        {
            get { return _RPReplaceSymbolScale; }
            set { _RPReplaceSymbolScale = value; }
        }

        /// <summary>
        /// An empty string means no alternatives are shown; ShowReplaceRPoints and
        /// IsInReplaceRPoints test for it.
        /// </summary>
        private string _currPoint="";
        /// <summary>
        /// 当前显示备选点的航路点
        /// </summary>
        public string CurrPoint
        {
            get { return _currPoint; }
            set { _currPoint = value; }
        }

        /// <summary>
        /// The alternatives for each route point are kept in this map; ShowReplaceRPoints copies a
        /// list into _replaceRPoints when it is shown.
        /// </summary>
        private Dictionary<string, List<CustPoint>> _rPointArrayMap = new Dictionary<string, List<CustPoint>>();
        /// <summary>
        /// 备选航路点集合
        /// </summary>
        public Dictionary<string, List<CustPoint>> RPointArrayMap
        {
            get { return _rPointArrayMap; }
            set { _rPointArrayMap = value; }
        }

        private bool _replaceRPointWithLabel;
        /// <summary>
        /// 备选点是否显示标注
        /// </summary>
        public bool ReplaceRPointWithLabel
        {
            get { return _replaceRPointWithLabel; }
            set { _replaceRPointWithLabel = value; }
        }

        private string _replaceRPointLabelColumn = "Name";
        /// <summary>
        /// 备选点标注字段名称
        /// </summary>
        public string ReplaceRPointLabelColumn
        {
            get { return _replaceRPointLabelColumn; }
            set { _replaceRPointLabelColumn = value; }
        }

        private string _replaceRPointLabelLayerName="";
        /// <summary>
        /// 备选点标注图层名称
        /// </summary>
        public string ReplaceRPointLabelLayerName
        {
            get { return _replaceRPointLabelLayerName; }
            set { _replaceRPointLabelLayerName = value; }
        }

        /// <summary>
        /// 创建图层
        /// </summary>
        /// <param name="layers">图层集合</param>
        /// <param name="registLayers">已注册图层</param>
        public override void Create(SharpMap.Layers.LayerCollection layers, ref Dictionary<string, SharpMap.Layers.ILayer> registLayers)
        {
            // Defaults apply only to exactly empty names, the same rule OnlineVoyage uses.
            if (PortLayerName == "")
            {
                PortLayerName = "PlanVoyagePortsLayer";
            }
            if (PortsWithLabel == true && PortsLabelLayerName == "")
            {
                PortsLabelLayerName = "PlanVoyagePortsLabelLayer";
            }
            if (VoyageLayerName == "" )
            {
                VoyageLayerName = "PlanVoyageVoyageLayer";
            }
            //先创建备选点图层
            if (ReplaceRPointLabelLayerName == "")
            {
                ReplaceRPointLabelLayerName = "ReplaceRPointLabelLayer";
            }

            //先创建颜色小点
            object objgeos = null;
            // The alternative-point layer and its label layer are registered before base.Create,
            // and the route-point layer after it.
            _replaceRPointLayer = PointLayerFactory.Instance().Create(RPReplaceLayerName, out objgeos,
                    new LayerConfigure(GetSymbol(RPReplaceSymbolName), RPReplaceSymbolScale));
            _replaceRPoints = (Collection<Geometry>)objgeos;
            this.RegisterLayer(layers, ref registLayers, _replaceRPointLayer);

            if (ReplaceRPointWithLabel == true)
            {
                // The label layer reads ReplaceRPointLabelColumn from the point layer and reuses
                // the port label visibility range and the shared label styling.
                LayerConfigure config = new LayerConfigure(_replaceRPointLayer, ReplaceRPointLabelColumn
                , PortLabelMinVisible, PortLabelMaxVisible);
                config.HoriAE = HoriAE;
                config.VertAE = VertAE;
                config.LabelColor = LabelColor;
                config.LabelRenderingHint = LabelRenderingHint;
                config.LabelSmoothingMode = LabelSmoothingMode;
                _replaceRPointLabelLayer = LabelLayerFactory.Instance().Create(ReplaceRPointLabelLayerName, out objgeos,
                        config);
                this.RegisterLayer(layers, ref registLayers, _replaceRPointLabelLayer);
            }
            

            //创建航线图层
            base.Create(layers, ref registLayers);

            //创建航路点图层
            if (RPointLayerName == "")
            {
                RPointLayerName = "PlanVoyageRoutePointsLayer";
            }
            // The route-point layer is created after the base layers, and its store becomes
            // _voyageRPoints.
            _voyageRPointLayer = PointLayerFactory.Instance().Create(RPointLayerName, out objgeos,
                       new LayerConfigure( GetSymbol(RPointSymbolName), RPointSymbolScale));
            _voyageRPoints = (Collection<Geometry>)objgeos;
            this.RegisterLayer(layers, ref registLayers, _voyageRPointLayer);
            // The route-point labels use RPointLabelLayerName as given, because only
            // RPointLayerName gets a default here.
            if (RPointWithLabel == true)
            {
                LayerConfigure config = new LayerConfigure(_voyageRPointLayer, RPointLabelColumn
                , PortLabelMinVisible, PortLabelMaxVisible);
                config.HoriAE = HoriAE;
                config.VertAE = VertAE;
                config.LabelColor = LabelColor;
                config.LabelRenderingHint = LabelRenderingHint;
                config.LabelSmoothingMode = LabelSmoothingMode;
                _rPointLabelLayer = LabelLayerFactory.Instance().Create(RPointLabelLayerName, out objgeos,
                        config);
                this.RegisterLayer(layers, ref registLayers, _rPointLabelLayer);
            }
        }

        /// <summary>
        /// 移除船航线
        /// </summary>
        /// <param name="id">船id</param>
        public override void RemoveVoyageLine(string id)
        {
            // Apart from the base call, id is not used: all route points, shown alternatives and
            // the whole alternatives map are cleared.
            base.RemoveVoyageLine(id);
            _voyageRPoints.Clear();
            CurrPoint = "";
            _replaceRPoints.Clear();
            _rPointArrayMap.Clear();

        }

        /// <summary>
        /// 清除所有信息
        /// </summary>
        public override void Clear()
        {
            // Resets CurrPoint along with the collections, so a later ShowReplaceRPoints call
            // starts with nothing shown.
            base.Clear();
            _voyageRPoints.Clear();
            CurrPoint = "";
            _replaceRPoints.Clear();
            _rPointArrayMap.Clear();
        }

        /// <summary>
        /// 清除船航线
        /// </summary>
        /// <param name="id">船id</param>
        public override void Clear(string id)
        {
        }

        /// <summary>
        /// 清除航路点信息
        /// </summary>
        public override void ClearRoutePoint()
        {
            // Hides any shown alternatives once the base route points are cleared; the map is
            // kept.
            base.ClearRoutePoint();
            ClearReplaceRPoints();
        }
        /// <summary>
        /// Backing delegate for ChangeRPoint; the add and remove accessors only forward to it.
        /// </summary>
        private event PlanVoyageChangeRPoint _changeRPoint;
        /// <summary>
        /// 切换航路点时的处理事件
        /// </summary>
        public event PlanVoyageChangeRPoint ChangeRPoint
        {
            add{_changeRPoint+=value;}
            remove { _changeRPoint -= value; }
        }

        /// <summary>
        /// 显示备选航路点
        /// </summary>
        /// <param name="id">备选航路点id</param>
        /// <returns></returns>
        public CustPoint[] ShowReplaceRPoints(string id)
        {
            // Any visible alternatives are removed first, so each branch below starts from an
            // empty alternative layer.
            if( string.IsNullOrEmpty(CurrPoint) == false) _replaceRPoints.Clear();
            // Toggle off: with CurrPoint "P1", calling with "P1" hides its alternatives, resets
            // CurrPoint and returns null.
            if (CurrPoint == id)
            {
                CurrPoint = "";
                return null;
            }
            // With CurrPoint "P1" showing alternatives A and B, calling with "A" takes this
            // branch.
            if (IsInReplaceRPoints(id) == true)
            {
                // Handlers get ("P1", "A"); CurrPoint is reset after the call, so handlers still
                // see the old value.
                if (_changeRPoint != null) _changeRPoint(CurrPoint, id);
                CurrPoint = "";
                return null;
            }
            {
                // This throws KeyNotFoundException when id has no entry in RPointArrayMap, before
                // CurrPoint takes it. Callers can check with IsOtherRPoint first.
                CustPoint[] ps = RPointArrayMap[id].ToArray();
                // With CurrPoint "" and the map holding "P2" -> [C, D], C and D are shown and
                // returned, and "P2" becomes current.
                CurrPoint = id;
                foreach (var p in ps)
                {
                    _replaceRPoints.Add(p);
                }
                return ps;
            }
        }

        /// <summary>
        /// 判断是否是当前以外航路点
        /// </summary>
        /// <param name="id">航路点id</param>
        /// <returns></returns>
        public bool IsOtherRPoint(string id)
        {
            // True means ShowReplaceRPoints(id) would show a list rather than hide one or throw
            // for a missing key.
            if (RPointArrayMap.ContainsKey(id) && CurrPoint != id) return true;
            return false;
        }

        /// <summary>
        /// 判断是否为备选航路点
        /// </summary>
        /// <param name="id">备选航路点id</param>
        /// <returns></returns>
        public bool IsInReplaceRPoints(string id)
        {
            // Nothing is shown, so no id counts as an alternative.
            if (string.IsNullOrEmpty(CurrPoint) == true) return false;
            if (CurrPoint == id) return true;
            // CurrPoint must still be a key of RPointArrayMap; both have public setters, so
            // changing them separately can make this lookup throw.
            foreach (var point in RPointArrayMap[CurrPoint])
            {
                if (point.Id == id) return true;
            }
            return false;
        }

        /// <summary>
        /// 清除备选航路点
        /// </summary>
        public void ClearReplaceRPoints()
        {
            // With CurrPoint "P1", the call clears the layer and reaches the toggle-off branch;
            // with CurrPoint "", it reaches the same branch because "" equals "", so the map is
            // never read.
            ShowReplaceRPoints(CurrPoint);
        }
    }
}
