/*
 * Keeps a live-ship view on the map on top of BaseVoyage: one line layer of planned (reserve)
 * routes, plus each ship's position point and optional ring, stored in the base class's name
 * geometries through the Ship* wrapper properties. Create must run first, because it fills in
 * default layer and symbol names and obtains the reserve-route collection that every later add,
 * remove and clear call edits. AddReserveVoyageLine draws a planned route and moves the ship's
 * marker to its first point. Clear(id, portIds) removes one ship's lines, listed ports, marker and
 * ring together.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using SharpMap.Layers;
using SharpMap.Geometries;
using System.Drawing;

namespace TeldeNix.VoyageDistance.Gis
{
    /// <summary>
    /// 在线船舶航线操作类
    /// </summary>
    public class OnlineVoyage : BaseVoyage
    {
        #region 属性
        /// <summary>
        /// Geometry store of the reserve-route layer, handed back by LineLayerFactory in Create; it
        /// stays null until Create has run.
        /// </summary>
        private Collection<Geometry> _reserveVoyageLines;

        /// <summary>
        /// Ships, ShipLayer and ShipLabelLayer are renames over the base name fields, so ship
        /// markers share storage and layers with the base voyage-name drawing.
        /// </summary>
        private Collection<Geometry> Ships
        {
            get { return _voyageNames; }
            set { _voyageNames = value; }
        }

        private ILayer _reserverVoyageLayer;

        private ILayer ShipLayer
        {
            get { return _voyageNameLayer; }
            set { _voyageNameLayer = value; }
        }

        private ILayer ShipLabelLayer
        {
            get { return _voyageNameLabelLayer; }
            set { _voyageNameLabelLayer = value; }
        }

        private string _reserveVoyageLayerName = "ReserveCommonVoyageLayer";
        /// <summary>
        /// 预计航线图层名称
        /// </summary>
        public string ReserveVoyageLayerName
        {
            get { return _reserveVoyageLayerName; }
            set { _reserveVoyageLayerName = value; }
        }
        /// <summary>
        /// 船舶图层名称
        /// </summary>
        public string ShipLayerName
        {
            get { return VoyageNameLayerName; }
            set { VoyageNameLayerName = value; }
        }

        private string _reservePenName="Default";
        /// <summary>
        /// 预计航线画笔名称
        /// </summary>
        public string ReservePenName
        {
            get { return _reservePenName; }
            set 
            {
                _reservePenName = value; 
            }
        }

        /// <summary>
        /// 船舶图标名称
        /// </summary>
        public string ShipSymbolName
        {
            get { return VoyageNameSymbolName; }
            set { VoyageNameSymbolName = value; }
        }

        /// <summary>
        /// 船舶图标比例
        /// </summary>
        public float ShipSymbolScale
        {
            get { return VoyageNameSymbolScale; }
            set { VoyageNameSymbolScale = value; }
        }
        /// <summary>
        /// 船圈笔名称
        /// </summary>
        public string ShipCirclePenName
        {
            get { return VoyageNameCirclePenName; }
            set 
            {
                VoyageNameCirclePenName = value; 
            }
        }
        /// <summary>
        /// 是否绘制船舶位置圈
        /// </summary>
        public bool IsWithShipCircle
        {
            get { return IsWithVoyageNameCircle; }
            set { IsWithVoyageNameCircle = value; }
        }

        /// <summary>
        /// 船舶标注图层名称
        /// </summary>
        public string ShipLabelLayerName
        {
            get { return VoyageNameLabelLayerName; }
            set { VoyageNameLabelLayerName = value; }
        }

        /// <summary>
        /// 船舶是否显示标注
        /// </summary>
        public bool ShipWithLabel
        {
            get { return VoyageWithLabel; }
            set { VoyageWithLabel = value; }
        }
        /// <summary>
        /// 船舶标注字段名称
        /// </summary>
        public string ShipLabelColumn
        {
            get { return VoyageNameLabelColumn; }
            set { VoyageNameLabelColumn = value; }
        }

        /// <summary>
        /// 船舶标注颜色
        /// </summary>
        public Color ShipLabelColor
        {
            get { return VoyageNameLabelColor; }
            set { VoyageNameLabelColor = value; }
        }

        /// <summary>
        /// 船舶标注字体大小
        /// </summary>
        public int ShipLabelFontSize
        {
            get { return VoyageNameLabelFontSize; }
            set { VoyageNameLabelFontSize = value; }
        }
        #endregion

        /// <summary>
        /// 创建图层
        /// </summary>
        /// <param name="layers">图层集合</param>
        /// <param name="registLayers">已注册图层</param>
        public override void Create(LayerCollection layers, ref Dictionary<string, ILayer> registLayers)
        {
            // Each default is applied only when the name is exactly empty; a null name is kept,
            // since null == "" is false.
            if (PortLayerName == "")
            {
                PortLayerName = "CommonVoyagePortsLayer";
            }
            if (PortsWithLabel == true && PortsLabelLayerName == "")
            {
                PortsLabelLayerName = "CommonVoyagePortsLabelLayer";
            }
            if (VoyageLayerName == "")
            {
                VoyageLayerName = "PassedVoyageLayer";
            }
            if (ShipLayerName == "")
            {
                ShipLayerName = "ShipLayer";
            }
            if (ShipLabelLayerName == "")
            {
                ShipLabelLayerName = "ShipLabelLayer";
            }
            if (ShipSymbolName == "")
            {
                ShipSymbolName = "Default";
            }
            if (ShipCirclePenName == "")
            {
                ShipCirclePenName = "Default";
            }

            //创建预计航线
            object objgeos = null;
            // The factory's out value is kept as the collection that AddReserveVoyageLine,
            // RemoveVoyageLine and Clear edit for this layer.
            _reserverVoyageLayer = LineLayerFactory.Instance().Create(ReserveVoyageLayerName, out objgeos,
                new LayerConfigure(GetPen(ReservePenName)));
            _reserveVoyageLines = (Collection<Geometry>)objgeos;
            // The reserve layer is registered before base.Create registers the port, voyage and
            // name layers.
            this.RegisterLayer(layers, ref registLayers, _reserverVoyageLayer);

            //创建航线和船舶名称
            base.Create(layers, ref registLayers);
        }

        /// <summary>
        /// 移除船航线
        /// </summary>
        /// <param name="id">船id</param>
        public override void RemoveVoyageLine(string id)
        {
            // The base call drops the ship's ordinary route, and the next call removes its line
            // with the same id from the reserve routes.
            base.RemoveVoyageLine(id);
            RemoveVoyageLine(_reserveVoyageLines, id);
        }

        /// <summary>
        /// 清除所有信息
        /// </summary>
        public override void Clear()
        {
            // Clears reserve routes and ship markers as well as the base data; _reserveVoyageLines
            // must exist, so Create has to have run.
            base.Clear();
            _reserveVoyageLines.Clear();
            Ships.Clear();
        }

        /// <summary>
        /// 清除船航线
        /// </summary>
        /// <param name="id">船id</param>
        public override void Clear(string id)
        {
        }

        #region 操作
        /// <summary>
        /// 增加预计航线
        /// </summary>
        /// <param name="id">航线Id</param>
        /// <param name="points">点集合</param>
        /// <param name="name">船名</param>
        /// <returns>添加航线后的范围</returns>
        public BoundingBox AddReserveVoyageLine(string id, CustPoint[] points,string name)
        {
            // A null or empty point array returns null and leaves the ship marker where it was.
            if (points == null || points.Length < 1) return null;

            // The first route point becomes the ship's current position, so the marker sits at the
            // start of the planned route.
            MoveShip(id, new PointF((float)points[0].X, (float)points[0].Y),name);

            // The bounding box comes from AddVoyageLine and can be used to zoom to the new line.
            return this.AddVoyageLine(_reserveVoyageLines, id, points);
        }

        /// <summary>
        /// 增加预计航线
        /// </summary>
        /// <param name="id">航线Id</param>
        /// <param name="points">点集合</param>
        /// <param name="speed">航速</param>
        /// <param name="name">船名</param>
        /// <returns>添加航线后的范围</returns>
        public BoundingBox AddReserveVoyageLine(string id, PointF[] points,double speed,string name)
        {
            // Same flow for PointF input; points[0] is passed on unchanged, while the CustPoint
            // overload casts X and Y to float.
            if (points == null || points.Length < 1) return null;
            
            MoveShip(id, points[0],name);
            
            return this.AddVoyageLine(_reserveVoyageLines, id, points);
        }

        /// <summary>
        /// 移动船位置图标
        /// </summary>
        /// <param name="id">船id</param>
        /// <param name="point">x,y位置</param>
        /// <param name="name">船名</param>
        public void MoveShip(string id, PointF point,string name)
        {

            // The marker carries the ship id and name, which ShipLabelColumn can label.
            CustPoint shipPoint = new CustPoint(point.X, point.Y, id, name);

            // The ring's id is the ship id plus "_circle", which is the id that Clear(id, portIds)
            // removes.
            Circle shipCircle = new Circle(id+"_circle",shipPoint,20);

            // When Ships already reports the marker as contained, the old marker is removed and
            // then re-added at the new position; the old ring is removed only if rings are
            // enabled.
            if (Ships.Contains(shipPoint))
            {
                Ships.Remove(shipPoint);
                if(IsWithShipCircle)
                {
                    Ships.Remove(shipCircle);
                }
                
            }
            // With IsWithShipCircle set, each move adds both the point and its ring; otherwise
            // only the point.
            Ships.Add(shipPoint);
            if(IsWithShipCircle)
            {
                Ships.Add(shipCircle);
            }

        }

        /// <summary>
        /// 移除船位置圈
        /// </summary>
        /// <param name="id"></param>
        public void RemoveCircle(string id)
        {
            // Removes by a Circle built from the id alone, so the caller must pass the full ring
            // id, such as "A_circle" for ship "A".
            Ships.Remove(new Circle(id));
        }

        /// <summary>
        /// 清除船的航线
        /// </summary>
        /// <param name="id">船Id</param>
        /// <param name="portIds">要清除的港口Id</param>
        public void Clear(string id, Collection<string> portIds)
        {
            // Removes the ship's passed route and planned route under the same id.
            RemoveVoyageLine(_voyageLines, id);
            RemoveVoyageLine(_reserveVoyageLines, id);
            // portIds must not be null, because foreach over null throws.
            foreach (string portId in portIds)
            {
                RemovePort(_voyagePorts, portId);
            }

            // The ship marker is removed through RemovePort by id, since markers live in the Ships
            // collection.
            RemovePort(Ships, id);
            // For ship "A" this removes "A_circle", the ring MoveShip added.
            RemoveCircle(id + "_circle");
            
        }
        #endregion
    }
}
