/*
 * Draws a SharpMap world map inside a WinForms user control and adds overlay groups on top of it:
 * port locations, a planned voyage, a design voyage, live common voyages with ship positions,
 * Baltic voyages and a ruler line. Init must run first. It registers symbol bitmaps and pens into
 * BaseVoyage's static tables, registers shapefiles, builds the map, applies a colour scheme,
 * creates the overlay layers and loads ports; many later methods dereference the overlay objects
 * it creates. Public methods change overlay data and then call MapRefresh, which repaints only
 * while EnableRefresh is true, so batch operations switch it off and repaint once at the end.
 * Common voyages are tracked by generated ids in dictionaries of port ids, models and info
 * dialogs, and a five-second timer refreshes and redraws each registered model. Map queries are
 * routed by the clicked feature's ID to an info dialog, a route-point replacement view or the
 * QueriedObject event.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;

using SharpMap.Data;
using SharpMap.Geometries;
using SharpMap.Layers;
using SharpMap.Styles;

using TeldeNix.Utilities;
using TeldeNix.VoyageDistance.Configure.Port;
using TeldeNix.VoyageDistance.Configure.Systems;
using TeldeNix.VoyageDistance.Controls;
using TeldeNix.VoyageDistance.Utils;
using TeldeNix.VoyageDistance.Controls.Map;

using Point = SharpMap.Geometries.Point;

namespace TeldeNix.VoyageDistance.Gis
{
    /// <summary>
    /// Hosts three child controls: the map image, a load progress bar and a distance panel. The
    /// progress bar and distance panel are added first in InitializeComponent, so they sit in front
    /// of the map in z-order.
    /// </summary>
    public class MapControl : UserControl
    {
        #region member

        /// <summary>
        /// Set only at the end of a successful Init; it gates the resize-triggered redraw in
        /// mapImage_ClientSizeChanged so that no redraw happens before the map has been built.
        /// </summary>
        private bool _hasInit = false;
        public SharpMap.Forms.MapImage MapImage
        {
            get
            {
                return mapImage;
            }
        }
        /// <summary>
        /// When false, AnsyMapRefresh skips mapImage.Refresh. PortsInit, Clear and BalticVoyageAdd
        /// switch it off around several updates so that only one repaint happens when they finish.
        /// </summary>
        public bool EnableRefresh
        {
            get
            {
                return _enableRefresh;
            }
            set
            {
                _enableRefresh = value;
            }
        }
        /// <summary>
        /// Read only by ActiveVoyageTimer. When false, registering a voyage does not start the
        /// timer, but this setting alone does not stop a timer that is already running.
        /// </summary>
        public bool AutoRefreshVoyage
        {
            get
            {
                return _autoRefreshVoyage;
            }
            set
            {
                _autoRefreshVoyage = value;
            }
        }

        private bool _enableRefresh = true;
        private bool _autoRefreshVoyage = true;
        /// <summary>
        /// A WinForms timer raises Tick on the UI thread, so VoyageTimer_Tick can touch the map and
        /// the dialogs directly. Its interval is set in the constructor, and ActiveVoyageTimer
        /// starts and stops it.
        /// </summary>
        private System.Windows.Forms.Timer _voyageTimer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Keys into _symbolTable. The voyage objects are given these same names as their symbol
        /// names, so a key registered in RegisterSymbolsAndPen must match the name that overlay
        /// looks up.
        /// </summary>
        private static String SY_PVPORT = "PlanVoyagePort";
        private static String SY_PVROUTEPOINT = "PlanVoyageRoutePoint";
        private static String SY_SHIP = "Ship";
        private static String SY_RED = "RED";
        private static String SY_GREEN = "GREEN";
        private static String SY_YELLOW = "YELLOW";
        private static String SY_GRAY = "GRAY";
        private static String SY_EMPTY = "EMPTY";

        /// <summary>
        /// Filled in RegisterSymbolsAndPen and handed to BaseVoyage.SymbolTable, together with the
        /// pen table below, so that every overlay resolves symbol and pen names against them.
        /// </summary>
        private Dictionary<String, Bitmap> _symbolTable = new Dictionary<string, Bitmap>();
        private Dictionary<String, Pen> _penTable = new Dictionary<string, Pen>();
        /// <summary>
        /// Maps a layer name to a shapefile path. RegisterMapfiles rebuilds it with only the files
        /// that exist on disk, and ShapeFilesLoader.InitializeMap turns it into layers.
        /// </summary>
        private Dictionary<String, String> _mapfilesRegister; // case name list and path
        /// <summary>
        /// Maps a layer name to its layer. It is passed by ref to InitializeMap and to every
        /// overlay's Create; EnableLayer, AssignAutoQueryLayers and ChangeBackMapConf look layers
        /// up here by those names.
        /// </summary>
        private Dictionary<String, ILayer> _layersRegister;
        /// <summary>
        /// Holds the colour schemes "case1" to "case3" built in RegisterBackMapConf.
        /// ChangeBackMapConf selects one by name.
        /// </summary>
        private Dictionary<String, MapColorConfig> _backMapConfRegister = new Dictionary<string, MapColorConfig>();

        /// <summary>
        /// Maps a Baltic voyage name to the ids of the ports it added, so that BalticVoyageRemove
        /// can remove exactly those ports again.
        /// </summary>
        private Dictionary<string, Collection<string>> _balticVoyagePortIdMap = new Dictionary<string, Collection<string>>();
        /// <summary>
        /// Maps a generated trip id to the ids of its ports. CommonVoyageRemove checks this map
        /// first, and its keys are passed to the name generator in CommonVoyageAdd.
        /// </summary>
        private Dictionary<string, Collection<string>> _commonVoyagePortIdMap = new Dictionary<string, Collection<string>>();
        /// <summary>
        /// Maps a trip id to its model. The timer refreshes every entry, and mapImage_MapQueried
        /// treats a clicked ID found here as a ship of a common voyage.
        /// </summary>
        private Dictionary<string, VoyageInfoModel> _commonVoyageModelDic = new Dictionary<string, VoyageInfoModel>();
        /// <summary>
        /// Holds at most one open info dialog per trip id, so that clicking the same ship again
        /// reuses the existing dialog.
        /// </summary>
        private Dictionary<string, VoyageInfoDlg> _commonVoyageDlgDic = new Dictionary<string, VoyageInfoDlg>();

        /// <summary>
        /// The seven overlay objects are created in CreateCustomerLayers and stay null until Init
        /// reaches that step.
        /// </summary>
        private SimpleVoyage _portsLocation;
        private PlanVoyage _planVoyage;
        private OnlineVoyage _commonVoyage;
        private SimpleVoyage _balticVoyage;
        private SimpleVoyage _meassureLine;
        private SimpleVoyage _test;
        private SimpleVoyage _designvoyage;

        public event EventHandler ExistMeassure;
        public event SelectPointEventHandler SelectPoint;
        public event SelectPointEventHandler MapMouseDown;
        public event QueryObject QueriedObject;
        public event VoyageInfoChangeModel ChangeModel;

        /// <summary>
        /// A public delegate field, not an event. The constructor adds PortsRefresh to it, and
        /// OnPortsRefresh posts it to the UI thread.
        /// </summary>
        public PortRefreshDelegate PortRefresh;

        private System.ComponentModel.IContainer components = null;
        private SharpMap.Forms.MapImage mapImage;
        private System.Windows.Forms.ProgressBar loadProgressBar;
        private TeldeNix.VoyageDistance.Controls.Map.DistanceDisplay distanceDisplay;

        #endregion

        #region public
        /// <summary>
        /// Wires the map, the distance panel and the timer to their handlers. The timer is only
        /// configured here; ActiveVoyageTimer starts it once a common voyage is registered.
        /// </summary>
        public MapControl()
        {
            InitializeComponent();
            #region register event and handler

            mapImage.MouseClick += new MouseEventHandler(mapImage_MouseClick);
            mapImage.MouseMove += new SharpMap.Forms.MapImage.MouseEventHandler(mapImage_MouseMove);
            mapImage.MapQueried += new SharpMap.Forms.MapImage.MapQueryHandler(mapImage_MapQueried);
            mapImage.MapMeasured += new SharpMap.Forms.MapImage.MapMeasureHandler(mapImage_MapMeasured);
            mapImage.MouseDown += new SharpMap.Forms.MapImage.MouseEventHandler(mapImage_MouseDown);
            mapImage.MouseUp += new SharpMap.Forms.MapImage.MouseEventHandler(mapImage_MouseUp);
            mapImage.MouseDoubleClick += new SharpMap.Forms.MapImage.MouseEventHandler(mapImage_MouseDoubleClick);

            PortRefresh += new PortRefreshDelegate(PortsRefresh);
            distanceDisplay.ResetMeassure += new EventHandler(distanceDisplay_ResetMeassure);
            distanceDisplay.ExitMeassure += new EventHandler(distanceDisplay_ExitMeassure);
            #endregion

            #region timer init
            // 5000 ms between model refreshes of common voyages.
            _voyageTimer.Interval = 5000;
            _voyageTimer.Tick += VoyageTimer_Tick;
            #endregion
        }

        /// <summary>
        /// Closing the distance panel discards the measured line and turns measuring off, then
        /// passes the same sender and arguments on through ExistMeassure.
        /// </summary>
        void distanceDisplay_ExitMeassure(object sender, EventArgs e)
        {
            ClearMeasure();
            distanceDisplay.Visible = false;
            if (ExistMeassure != null)
            {
                ExistMeassure(sender, e);
            }
        }

        /// <summary>
        /// ClearMeasure sets Measuring to false, so reset has to switch it back on for the user to
        /// keep measuring.
        /// </summary>
        void distanceDisplay_ResetMeassure(object sender, EventArgs e)
        {
            ClearMeasure();
            mapImage.Measuring = true;
        }

        /// <summary>
        /// A right click while measuring draws the measure points that have not been drawn yet.
        /// _meassureLine gets one port per click, so its port count is the index at which drawing
        /// resumes. First click: count is 0 and one measure point exists, so no segment is drawn,
        /// count becomes 1 and a port is put at point 0. Second click with two points: count 1 adds
        /// the segment from point 0 to point 1, then a port at point 1. MapMouseDown fires for
        /// every button.
        /// </summary>
        void mapImage_MouseDown(Point WorldPos, MouseEventArgs ImagePos)
        {
            if (mapImage.Measuring 
                && ImagePos.Button == MouseButtons.Right)
            {
                int count = _meassureLine.GetPortsCount();
                for (; count < mapImage.MeasurePoints.Count; count++)
                {
                    if (count > 0)
                    {
                        Point p1 = mapImage.MeasurePoints[count - 1];
                        Point p2 = mapImage.MeasurePoints[count];
                        // Each segment is drawn as the point list CircleLineUtil.getPoints returns
                        // for its two ends, with an empty name.
                        _meassureLine.AddVoyageLine("", CircleLineUtil.getPoints((float)(p1.X), (float)(p1.Y), (float)(p2.X), (float)(p2.Y)).ToArray());
                    }
                }
                Point pt = mapImage.MeasurePoints[count - 1];
                _meassureLine.AddPort(pt.X, pt.Y, "");
                MapRefresh();
            }
            else if (ImagePos.Button == MouseButtons.Right
                && this.mapImage.ActiveTool == SharpMap.Forms.MapImage.Tools.SelectPoint
                && SelectPoint != null)
            {
                // Outside measuring, a right click reports the world position only when the
                // SelectPoint tool is active and a handler is attached.
                SelectPoint(WorldPos);
            }
            if (MapMouseDown != null)
            {
                MapMouseDown(WorldPos);
            }
        }
        /// <summary>
        /// A double click discards any measurement and turns measuring off through ClearMeasure.
        /// </summary>
        void mapImage_MouseDoubleClick(Point WorldPos, MouseEventArgs ImagePos)
        {
            ClearMeasure();
        }
        void mapImage_MouseUp(Point WorldPos, MouseEventArgs e)
        {
        }
        /// <summary>
        /// The map reports the measured length, and the distance panel displays it.
        /// </summary>
        void mapImage_MapMeasured(MouseEventArgs e, double segmentLength)
        {
            distanceDisplay.Distance = segmentLength;
        }
        /// <summary>
        /// Only the first row of the query result is used, and only when the result has an ID
        /// column. The ID is tested first against common voyage models, then against plan-voyage
        /// route points, and anything else is reported through QueriedObject.
        /// </summary>
        void mapImage_MapQueried(System.Drawing.Point location, FeatureDataTable data)
        {
            if (data.Columns.Contains("ID") && data.Count >= 1)
            {
                String id = data[0]["ID"].ToString();
                if (_commonVoyageModelDic.ContainsKey(id)) // common voyage
                {
                    VoyageInfoDlg dlg;
                    // Reuses the dialog that is already open for this voyage. A new dialog gets
                    // the voyage's model and is registered, which also subscribes its RenderVoyage
                    // event.
                    if (_commonVoyageDlgDic.ContainsKey(id)) // info dlg is already displayed
                    {
                        dlg = _commonVoyageDlgDic[id];
                    }
                    else  // new info dlg
                    {
                        dlg = new VoyageInfoDlg();
                        dlg.Model = _commonVoyageModelDic[id];
                        RegisterVoyageInfoDlg(id, dlg);
                    }
                    // A ChangeModel handler can veto showing the dialog by returning false. With
                    // no handler attached, the dialog is always shown.
                    if (ChangeModel != null) // raise event to get new model
                    {
                        if (!ChangeModel(dlg.Model)) // if model not valid, return
                        {
                            return;
                        }
                    }
                    // The click position is clamped so that the dialog fits inside the map's
                    // client area, then converted to screen coordinates because the dialog is a
                    // separate window.
                    dlg.Location = this.PointToScreen(ClipLocation(location, mapImage.ClientSize, dlg.Size));
                    dlg.Show();
                }
                else if (_planVoyage.IsInReplaceRPoints(id) || _planVoyage.IsOtherRPoint(id))
                {
                    CustPoint[] results = _planVoyage.ShowReplaceRPoints(id);
                    if (results != null)
                    {
                        BoundingBox bbox = GetBoundingBox(results);
                        if (bbox != null)
                        {
                            ShowVoyageAll(bbox);
                            return;
                        }
                    }
                    MapRefresh();
                }
                else
                {
                    if (QueriedObject != null)
                    {
                        // The location is converted to screen coordinates before it is passed on.
                        QueriedObject(this.PointToScreen(location), id);
                    }
                }
            }
        }

        /// <summary>
        /// Clamps the left and top edges first, then the right and bottom edges. Example: client
        /// 420x218, dialog 200x100, location (300,150): 300+200 &gt; 420 gives X = 220, and 150+100
        /// &gt; 218 gives Y = 118. A dialog larger than the client area ends up at a negative
        /// coordinate, because the right and bottom checks run last.
        /// </summary>
        private System.Drawing.Point ClipLocation(System.Drawing.Point loc, Size client, Size sz)
        {
            System.Drawing.Point ret = new System.Drawing.Point(loc.X, loc.Y);
            if (ret.X < 0)
            {
                ret.X = 0;
            }
            if (ret.Y < 0)
            {
                ret.Y = 0;
            } 
            if (ret.X + sz.Width > client.Width)
            {
                ret.X = client.Width - sz.Width;
            }
            if (ret.Y + sz.Height > client.Height)
            {
                ret.Y = client.Height - sz.Height;
            }
            return ret;
        }

        /// <summary>
        /// 获取历史航路的包围框
        /// 历史航路中有跨格林威治的线, 绘制时转换成两条
        /// 这里需要自动识别是否有跨格林威治的线
        /// </summary>
        /// <param name="points"></param>
        /// <returns></returns>
        private BoundingBox GetBoundingBox(CustPoint[] points)
        {
            // Inserts a ±180 pair between any two consecutive points that PointOnLeftSide places
            // on different sides, cuts the result into runs with BaseVoyage.AutoLineSegment, and
            // joins the boxes of those runs. Null or empty input returns null.
            List<CustPoint> list = new List<CustPoint>();
            if (points == null || points.Length < 1)
            {
                return null;
            }
            CustPoint[] p1p2 = null;
            list.Add(points[0]);
            for (int i = 1; i < points.Length; ++i)
            {
                p1p2 = GetGreenwichPoint(points[i-1], points[i], mapImage.Map.Center, mapImage.Map.Zoom);
                if (p1p2 != null)
                {
                    list.Add(p1p2[0]);
                    list.Add(p1p2[1]);
                }
                list.Add(points[i]);
            }
            // AutoLineSegment advances st through its ref argument; a null result ends the loop
            // even if st has not reached the end.
            int st = 0;
            BoundingBox bbox = null;
            CustPoint[] arr = list.ToArray();
            while(st < arr.Length)
            {
                Collection<CustPoint> col = BaseVoyage.AutoLineSegment(arr, ref st);
                if (col == null)
                {
                    break;
                }
                CustLineString line = new CustLineString("");
                line.CustVertices = col;
                if(bbox == null)
                {
                    bbox = line.GetBoundingBox();
                }
                else
                {
                    bbox = bbox.Join(line.GetBoundingBox(), true);
                }
            }
            return bbox;
        }

        /// <summary>
        /// 点击事件中的物体与当前中心点的坐标差绝对值小于相差的1/2.则认为是同侧被点击
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <param name="cen"></param>
        /// <param name="zoom"></param>
        /// <returns></returns>
        private CustPoint[] GetGreenwichPoint(CustPoint start, CustPoint end, Point cen, double zoom)
        {
            // Returns two points only when the ends lie on different sides. Both points take the
            // plain average of the two latitudes. Example: start (170,10), end (-170,20) gives
            // (180,15), then (-180,15). When start.X is negative the order is swapped, so the
            // first point is always on the start's side of the map edge.
            bool onLeft1 = PointOnLeftSide(start, cen, zoom);
            bool onLeft2 = PointOnLeftSide(end, cen, zoom);
            if(onLeft1 ^ onLeft2)
            {
                CustPoint[] arr = new CustPoint[2];
                double d = (start.Y + end.Y) / 2;
                arr[0] = new CustPoint(180.0, d, "");
                arr[1] = new CustPoint(-180.0, d, "");
                if (start.X < 0)
                {
                    arr[0].X = -180.0;
                    arr[1].X = 180.0;
                }
                return arr;
            }
            return null;
        }

        /// <summary>
        /// start is the left edge of the view, which is the centre X minus half the zoom width,
        /// wrapped by 360 when it falls below -180. Example: centre 170, zoom 60 gives start 140; X
        /// 150 is left and X -170 is not. Example: centre -170, zoom 60 gives -200, wrapped to 160;
        /// X 170 is left and X -175 is not. Example: centre 0, zoom 360 gives -180, so every X is
        /// left.
        /// </summary>
        private bool PointOnLeftSide(CustPoint p, Point cen, double zoom)
        {
            double start = cen.X - zoom * 0.5;
            if (start < -180.0)
            {
                start += 360.0;
            }
            bool ret = false;
            if (Math.Sign(p.X) < 0)
            {
                if (start >= 0)
                {
                    ret = false;
                }
                else
                {
                    if (p.X < start)
                    {
                        ret = false;
                    }
                    else
                    {
                        ret = true;
                    }
                }
            }
            else
            {
                if (start <= 0)
                {
                    ret = true;
                }
                else
                {
                    if (p.X < start)
                    {
                        ret = false;
                    }
                    else
                    {
                        ret = true;
                    }
                }
            }
            return ret;
        }

        #region mouse event
        void mapImage_MouseMove(Point WorldPos, MouseEventArgs ImagePos)
        {
        }

        private void mapImage_MouseClick(object sender, MouseEventArgs e)
        {
        }
        #endregion

        /// <summary>
        /// On each tick every registered model is refreshed and redrawn, and its dialog is
        /// refreshed if visible. CommonVoyageReDraw calls MapRefresh, so each voyage causes its own
        /// repaint.
        /// </summary>
        private void VoyageTimer_Tick(object sender, EventArgs e)
        {
            foreach (KeyValuePair<string, VoyageInfoModel> item in _commonVoyageModelDic)
            {
                String key = item.Key;
                VoyageInfoModel model = item.Value;
                model.Refresh();
                CommonVoyageReDraw(key, model);

                if (_commonVoyageDlgDic.ContainsKey(key))
                {
                    VoyageInfoDlg dlg = _commonVoyageDlgDic[key];
                    if (dlg.Visible)
                    {
                        dlg.VoyageRefresh();
                    }
                }
            }
        }

        /// <summary>
        /// Init:
        /// Draw Map and load ports
        ///     init mapfiles
        ///     init back map conf
        ///     svae symbols in dictionary
        ///     init blank map from mapfiles
        ///     custom blank map
        ///     init customer layer
        /// </summary>
        /// <param name="casename"></param>
        /// <returns></returns>
        public bool Init(String casename)
        {
            // The map stays hidden while it is being built. The WinForms ProgressBar defaults
            // (Maximum 100, Step 10) are not changed in InitializeComponent, so the ten Step calls
            // in a full run reach Maximum on the last one, which hides the bar.
            mapImage.Visible = false;
            Step();
            RegisterSymbolsAndPen();
            Step();
            RegisterMapfiles();
            Step();
            RegisterBackMapConf();
            Step();
            // Builds the map from the registered shapefiles and fills _layersRegister through the
            // ref argument.
            mapImage.Map = ShapeFilesLoader.InitializeMap(_mapfilesRegister, ref _layersRegister);
            // The world, countries and rivers layers are required, while cities is optional. If a
            // required layer is missing, the user is asked whether to download the files and Init
            // returns false before any overlay is created.
            if (!(_layersRegister.ContainsKey(Properties.Resources.WorldLayer) && // world shape filesnot exist,tips and return false
                _layersRegister.ContainsKey(Properties.Resources.CountriesLayer) &&
                _layersRegister.ContainsKey(Properties.Resources.RiversLayer)))
            {
                MessageShowDlg dlg = MessageShowDlg.Instance();
                if (dlg.ShowTip(Constants.TIP_ShapeFileNotExist, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    WWWService.GoDownLoad();
                }
                return false;
            }
            Step();
            // SharpMap's Zoom is the width of the view in map units, so 360 shows the full range
            // of longitude and 1 is the closest view allowed.
            mapImage.Map.MaximumZoom = 360;
            mapImage.Map.MinimumZoom = 1;
            mapImage.ActiveTool = SharpMap.Forms.MapImage.Tools.None;
            Step();
            mapImage.LimitCenter = true;
            // An unknown case name leaves the colours from the shapefile loader unchanged.
            ChangeBackMapConf(casename);
            Step();
            ZoomToExtents();
            Step();
            // The overlays need the built map's layer list, and AssignAutoQueryLayers needs the
            // layers they create, so these two calls must stay in this order after the map is
            // built.
            CreateCustomerLayers();
            AssignAutoQueryLayers();
            Step();
            // 端口集合初始化
            PortConfigure.Instance();
            PortsInit();
            Step();
            mapImage.Visible = true;
            _hasInit = true;
            return true;
        }

        /// <summary>
        /// The first call, while the bar's Value is 0, shows the bar and the wait cursor; reaching
        /// Maximum hides both again.
        /// </summary>
        private void Step()
        {
            if (loadProgressBar.Value == 0)
            {
                loadProgressBar.Visible = true;
                this.UseWaitCursor = true;
            }
            loadProgressBar.PerformStep();
            if (loadProgressBar.Value == loadProgressBar.Maximum)
            {
                loadProgressBar.Visible = false;
                this.UseWaitCursor = false;
            }
        }

        /// <summary>
        /// tool change event
        /// </summary>
        public event EventHandler ToolChanged;
        /// <summary>
        /// The old tool is checked before the new one is assigned, so that leaving the Ruler tool
        /// erases its drawn line. ToolChanged is raised with null event arguments.
        /// </summary>
        public void ChangeTool(SharpMap.Forms.MapImage.Tools tool)
        {
            if (mapImage.ActiveTool == SharpMap.Forms.MapImage.Tools.Ruler)
            {
                _meassureLine.Clear();
                MapRefresh();
            }
            mapImage.ActiveTool = tool;

            if (ToolChanged != null)
            {
                ToolChanged(this, null);
            }
        }

        /// <summary>
        /// Zooms to the extents of the registered layers.
        /// </summary>
        private void ZoomToExtents()
        {
            // Centres on (0,0), clipped through ClipCenter, and zooms out to MaximumZoom, which is
            // 360 after Init. With no layers it does nothing.
            if (mapImage.Map.Layers.Count == 0)
                return;
            mapImage.Map.Center = mapImage.ClipCenter(new Point(0, 0));
            mapImage.Map.Zoom = mapImage.Map.MaximumZoom;
            MapRefresh();
        }

        private void ZoomToClient()
        {
        }

        /// <summary>
        /// Returns false and leaves submenu untouched when parent is null. Otherwise it creates the
        /// item through the ref argument, adds it to the parent and marks it checked.
        /// </summary>
        private Boolean AddSubMenu(ToolStripMenuItem parent, ref ToolStripMenuItem submenu, String name, Size size,
            String text, EventHandler clickEvent)
        {
            if (parent == null)
            {
                return false;
            }
            submenu = new ToolStripMenuItem();
            submenu.Name = name;
            submenu.Size = size;
            submenu.Text = text;
            submenu.Click += clickEvent;
            submenu.Checked = true;
            parent.DropDownItems.Add(submenu);
            return true;
        }
        #region Show or hide layers
        /// <summary>
        /// Unknown layer names are ignored, and the map repaints only when the Enabled state
        /// actually changes.
        /// </summary>
        private void EnableLayer(string name, bool show)
        {
            if (_layersRegister.ContainsKey(name))
            {
                if (_layersRegister[name].Enabled != show)
                {
                    _layersRegister[name].Enabled = show;
                    MapRefresh();
                }
            }
        }
        public void EnableGridLayer(bool show)
        {
            // The grid is drawn by the world layer, so hiding it hides that whole layer.
            EnableLayer(Properties.Resources.WorldLayer, show);
        }
        public void EnablePortsLayer(bool show)
        {
            // Ports and their labels live in two separate layers, and both are toggled together.
            EnableLayer(_portsLocation.PortLayerName, show);
            EnableLayer(_portsLocation.PortsLabelLayerName, show);
        }
        #endregion

        /// <summary>
        /// Register mapfiles
        /// </summary>
        /// <returns></returns>
        private Boolean RegisterMapfiles()
        {
            // Rebuilds the register on each call with only the shapefiles that exist; it returns
            // true even when none are found.
            _mapfilesRegister = new Dictionary<string, string>();
            if (System.IO.File.Exists(Properties.Resources.Countries))
            {
                _mapfilesRegister.Add(Properties.Resources.CountriesLayer, Properties.Resources.Countries);
            }
            if (System.IO.File.Exists(Properties.Resources.Rivers))
            {
                _mapfilesRegister.Add(Properties.Resources.RiversLayer, Properties.Resources.Rivers);
            }
            if (System.IO.File.Exists(Properties.Resources.Cities))
            {
                _mapfilesRegister.Add(Properties.Resources.CitiesLayer, Properties.Resources.Cities);
            }
            if (System.IO.File.Exists(Properties.Resources.World))
            {
                _mapfilesRegister.Add(Properties.Resources.WorldLayer, Properties.Resources.World);
            }
            return true;
        }
        /// <summary>
        /// save symbols as case name to register table
        /// </summary>
        private void RegisterSymbolsAndPen()
        {
            // "Default" is a fallback symbol name; the overlays below pick their symbols by the
            // SY_ names.
            _symbolTable["Default"] = Properties.Resources.red;
            _symbolTable[SY_PVPORT] = Properties.Resources.red;
            _symbolTable[SY_PVROUTEPOINT] = Properties.Resources.redblank;
            _symbolTable[SY_SHIP] = Properties.Resources.ship;
            _symbolTable[SY_RED] = Properties.Resources.red;
            _symbolTable[SY_GREEN] = Properties.Resources.green;
            _symbolTable[SY_YELLOW] = Properties.Resources.yellow;
            _symbolTable[SY_GRAY] = Properties.Resources.gray;
            _symbolTable[SY_EMPTY] = Properties.Resources.empty;
            // The symbol table and the pen table are assigned to BaseVoyage's static properties,
            // so every voyage object resolves its names against them.
            BaseVoyage.SymbolTable = _symbolTable;

            _penTable["Default"] = new Pen(Color.Purple, 2.0f);
            _penTable["MeassurePen"] = new Pen(Color.Cyan, 2.0F);
            _penTable["PassedPen"] = new Pen(Color.Red, 2.0f);
            _penTable["ReservePen"] = new Pen(Color.Red, 2.0f);
            // The reserve pen is red like the passed pen but dashed, so the unsailed part of a
            // common voyage looks different from the part already sailed.
            _penTable["ReservePen"].DashStyle = DashStyle.Dash;
            _penTable["ShipCirclePen"] = new Pen(Color.Red, 1.0f);
            _penTable["BalticVoyagePen"] = new Pen(Color.Blue, 1.0f);

            BaseVoyage.PenTable = _penTable;
        }
        private void RegisterBackMapConf()
        {
            // "case1" keeps whatever default values MapColorConfig has.
            MapColorConfig clrcfg = new MapColorConfig();
            _backMapConfRegister.Add("case1", clrcfg);

            clrcfg = new MapColorConfig();
            clrcfg.MapBackColor = Color.LightGray;
            clrcfg.CountryFill = new SolidBrush(Color.Gray);
            clrcfg.CountryOutline = Pens.LightBlue;
            clrcfg.RiverLine = new Pen(Color.LawnGreen, 0.1f);
            _backMapConfRegister.Add("case2", clrcfg);

            clrcfg = new MapColorConfig();
            clrcfg.MapBackColor = Color.FromArgb(177, 201, 224);
            clrcfg.CountryFill = new SolidBrush(Color.FromArgb(242, 239, 233));
            clrcfg.CountryOutline = new Pen(Color.FromArgb(214, 214, 214), 0.1f);
            clrcfg.RiverLine = new Pen(Color.FromArgb(176, 192, 218), 0.1f);
            _backMapConfRegister.Add("case3", clrcfg);
        }
        /// <summary>
        /// assign auto query layers
        /// </summary>
        private void AssignAutoQueryLayers()
        {
            // Registers the clickable overlays with a number per layer: 20 for ships, 10 for route
            // points and 5 for ports.
            AssignAutoQueryLayers(_commonVoyage.ShipLayerName, 20);
            AssignAutoQueryLayers(_planVoyage.RPReplaceLayerName, 10);
            AssignAutoQueryLayers(_planVoyage.RPointLayerName, 10);
            AssignAutoQueryLayers(_planVoyage.PortLayerName, 5);
            AssignAutoQueryLayers(_designvoyage.RPointLayerName, 10);
            AssignAutoQueryLayers(_designvoyage.PortLayerName, 5);
            AssignAutoQueryLayers(_portsLocation.PortLayerName, 5);
        }
        private void AssignAutoQueryLayers(String name, int ext)
        {
            // The indexer throws if the name was never registered. IndexOf returns -1 when the
            // layer is not in the map's layer list, and such a layer is skipped.
            int index = mapImage.Map.Layers.IndexOf(_layersRegister[name]);
            if (index != -1)
            {
                // AutoQueryLayerMap is a Dictionary<int,int>, so Add throws if that layer index
                // was already registered.
                mapImage.AutoQueryLayerMap.Add(index, ext);
            }
        }
        /// <summary>
        /// create customer layer: port, porttext, voyage, rpoint
        /// </summary>
        private void CreateCustomerLayers()
        {
            #region init portslocation(move to port show)
            // Each Create call adds the object's layers to the map and registers them under the
            // layer names set before it, so the names have to be set before Create is called.
            _portsLocation = new SimpleVoyage();
            _portsLocation.VoyageNameLayerName = "PointsLocationNullVNLN";
            _portsLocation.VoyageWithLabel = false;
            _portsLocation.PortLayerName = "PointsLoactionLayer";
            _portsLocation.PortsLabelLayerName = "PointsLoactionLabelLayer";
            _portsLocation.VoyageLayerName = "PointsLoactionNullLinesLayer";
            _portsLocation.RPointLayerName = "PointsLoactionRPointsLayer";
            _portsLocation.PenName = "Default";
            _portsLocation.PortsWithLabel = true;
            // Ports and their labels are visible at zoom widths from 0 to 200 and hidden when the
            // view is wider than that.
            _portsLocation.PortMinVisible = 0;
            _portsLocation.PortMaxVisible = 200;
            _portsLocation.PortLabelMinVisible = 0;
            _portsLocation.PortLabelMaxVisible = 200;
            _portsLocation.PortSymbolName = SY_GRAY;
            _portsLocation.LabelColor = Color.Black;
            _portsLocation.LabelRenderingHint = TextRenderingHint.SystemDefault;
            _portsLocation.HoriAE = LabelStyle.HorizontalAlignmentEnum.Center;
            _portsLocation.LabelSmoothingMode = SmoothingMode.None;
            _portsLocation.Create(mapImage.Map.Layers, ref _layersRegister);
            #endregion
            // planVoyage
            _planVoyage = new PlanVoyage();
            _planVoyage.VoyageNameLayerName = "PlanVoyageNullVNLN";
            _planVoyage.VoyageWithLabel = false;
            _planVoyage.RPointSymbolName = SY_PVROUTEPOINT;
            _planVoyage.RPReplaceSymbolName = SY_PVROUTEPOINT;
            _planVoyage.PortSymbolName = SY_RED;
            _planVoyage.LabelColor = Color.Red;
            _planVoyage.HoriAE = LabelStyle.HorizontalAlignmentEnum.Center;
            _planVoyage.VertAE = LabelStyle.VerticalAlignmentEnum.Top;
            // Replacement route points are drawn at the same scale as ordinary route points.
            _planVoyage.RPReplaceSymbolScale = _planVoyage.RPointSymbolScale;
            _planVoyage.PortsWithLabel = true;
            _planVoyage.RPointWithLabel = true;
            _planVoyage.ReplaceRPointWithLabel = true;
            _planVoyage.Create(mapImage.Map.Layers, ref _layersRegister);

            // Route-point changes from the plan voyage are passed on unchanged through
            // PlanVoyageChangeRPoint.
            _planVoyage.ChangeRPoint += PlanVoyage_ChangeRPoint;

            // designvoyage
            _designvoyage = new SimpleVoyage();
            _designvoyage.PortLayerName = "DesignLayer";
            _designvoyage.VoyageNameLayerName = "DesignVoyage";
            _designvoyage.VoyageWithLabel = false;
            _designvoyage.RPointSymbolName = SY_PVROUTEPOINT;
            _designvoyage.PortSymbolName = SY_RED;
            _designvoyage.LabelColor = Color.DarkRed;
            _designvoyage.HoriAE = LabelStyle.HorizontalAlignmentEnum.Center;
            _designvoyage.VertAE = LabelStyle.VerticalAlignmentEnum.Top;
            _designvoyage.PortsWithLabel = true;
            _designvoyage.Create(mapImage.Map.Layers, ref _layersRegister);

            // commonVoyage
            _commonVoyage = new OnlineVoyage();
            _commonVoyage.PenName = "PassedPen";
            _commonVoyage.ReservePenName = "ReservePen";
            _commonVoyage.ShipSymbolName = SY_SHIP;
            _commonVoyage.ShipCirclePenName = "ShipCirclePen";
            _commonVoyage.PortSymbolName = SY_RED;
            _commonVoyage.LabelColor = Color.Red;
            _commonVoyage.HoriAE = LabelStyle.HorizontalAlignmentEnum.Center;
            _commonVoyage.VertAE = LabelStyle.VerticalAlignmentEnum.Top;
            _commonVoyage.PortsWithLabel = true;
            _commonVoyage.ShipWithLabel = true;
            _commonVoyage.Create(mapImage.Map.Layers, ref _layersRegister);
            // This setting comes after Create, so Create runs with whatever default
            // IsWithShipCircle has.
            _commonVoyage.IsWithShipCircle = false;

            // balticvoyage
            _balticVoyage = new SimpleVoyage();
            _balticVoyage.PortLayerName = "BalticVoyagePointsLayer";
            _balticVoyage.PortsLabelLayerName = "BalticVoyagePointsLabelLayer";
            _balticVoyage.VoyageWithLabel = true;
            _balticVoyage.IsWithVoyageNameCircle = false;
            _balticVoyage.VoyageNameLayerName = "BalticVoyageVoyageNameLayerName";
            _balticVoyage.VoyageNameLabelLayerName = "BalticVoyageVoyageNameLabelLayerName";
            _balticVoyage.VoyageNameLabelColor = Color.Indigo;
            // The voyage name marker uses the EMPTY bitmap at scale 1.
            _balticVoyage.VoyageNameSymbolName = SY_EMPTY;
            _balticVoyage.VoyageNameSymbolScale = 1.0f;
            _balticVoyage.VoyageLayerName = "BalticVoyageLinesLayer";
            _balticVoyage.RPointLayerName = "BalticVoyageRPointsLayer";
            _balticVoyage.PenName = "BalticVoyagePen";
            _balticVoyage.PortsWithLabel = true;
            _balticVoyage.LabelColor = Color.Coral;
            _balticVoyage.HoriAE = LabelStyle.HorizontalAlignmentEnum.Center;
            _balticVoyage.VertAE = LabelStyle.VerticalAlignmentEnum.Top;
            _balticVoyage.Create(mapImage.Map.Layers, ref _layersRegister);

            // meassure line
            _meassureLine = new SimpleVoyage();
            _meassureLine.PortLayerName = "MeassurePointsLayer";
            _meassureLine.PortsLabelLayerName = "MeassurePointsLabelLayer";
            _meassureLine.VoyageLayerName = "MeassureLinesLayer";
            _meassureLine.RPointLayerName = "MeassureRPointsLayer";
            // Pen and layer names for the ruler; mapImage_MouseDown adds its points and
            // ClearMeasure empties it.
            _meassureLine.PenName = "MeassurePen";
            _meassureLine.PortsWithLabel = false;
            _meassureLine.Create(mapImage.Map.Layers, ref _layersRegister);

            // test
            _test = new SimpleVoyage();
            _test.PortLayerName = "TestPortsLayer";
            _test.PortsLabelLayerName = "TestPortsLabelLayer";
            _test.RPointLayerName = "TestRPointsLayer";
            _test.VoyageLayerName = "TestVoyageLayer";
            _test.PortsWithLabel = true;
            _test.Create(mapImage.Map.Layers, ref _layersRegister);
        }

        public event PlanVoyageChangeRPoint PlanVoyageChangeRPoint;
        private void PlanVoyage_ChangeRPoint(string oldId, string newId)
        {
            if (PlanVoyageChangeRPoint != null)
            {
                PlanVoyageChangeRPoint(oldId, newId);
            }
        }
        /// <summary>
        /// An unknown name does nothing. The world layer is filled with the map's background
        /// colour, so it blends into the background, and a repaint follows.
        /// </summary>
        public void ChangeBackMapConf(String name)
        {
            if (_backMapConfRegister.ContainsKey(name))
            {
                MapColorConfig clrcfg = _backMapConfRegister[name];
                if (_layersRegister.ContainsKey(Properties.Resources.CountriesLayer))
                {
                    VectorLayer layer = (VectorLayer)_layersRegister[Properties.Resources.CountriesLayer];
                    layer.Style.Fill = clrcfg.CountryFill;
                    layer.Style.Outline = clrcfg.CountryOutline;
                }
                mapImage.Map.BackColor = clrcfg.MapBackColor;
                if (_layersRegister.ContainsKey(Properties.Resources.WorldLayer))
                {
                    ((VectorLayer)_layersRegister[Properties.Resources.WorldLayer]).Style.Fill = new SolidBrush(clrcfg.MapBackColor);
                }
                if (_layersRegister.ContainsKey(Properties.Resources.RiversLayer))
                {
                    VectorLayer layer = (VectorLayer)_layersRegister[Properties.Resources.RiversLayer];
                    layer.Style.Line = clrcfg.RiverLine;
                }
                MapRefresh();
            }
        }

        /// <summary>
        /// Clear the measure visual output
        /// </summary>
        public void ClearMeasure()
        {
            // Resets the distance shown, erases the drawn ruler line and turns measuring off, then
            // repaints.
            distanceDisplay.Distance = 0;
            _meassureLine.Clear();
            mapImage.Measuring = false;
            MapRefresh();
        }

        #region port show
        /// <summary>
        /// Appends ports without clearing earlier ones or repainting.
        /// </summary>
        public void PortsInit(SharpMap.Geometries.CustPoint[] ports)
        {
            for (int i = 0; i < ports.Length; ++i)
            {
                _portsLocation.AddPort(new CustPoint(ports[i]));
            }
        }
        /// <summary>
        /// Suppresses the repaint at the end of PortsRefresh, because Init repaints once the map is
        /// shown.
        /// </summary>
        private void PortsInit()
        {
            EnableRefresh = false;
            PortsRefresh();
            EnableRefresh = true;
        }
        /// <summary>
        /// The control's BeginInvoke queues PortsRefresh on the UI thread, which draws the port
        /// layer, so the layer is never refilled while it is drawn.
        /// </summary>
        public void OnPortsRefresh()
        {
            if (PortRefresh != null)
            {
                this.BeginInvoke(PortRefresh);
            }
        }
        public void PortsRefresh()
        {
            // Clears the layer before asking for ports. If the configuration returns null, the
            // layer stays empty and no repaint happens.
            _portsLocation.Clear();
            PortConfigure portConf = PortConfigure.Instance();
            SystemConfigure sysConf = SystemConfigure.Instance();
            CustPoint[] ports = null;
            // In NORMAL mode an extra filter argument leaves out the ports only for manual use.
            if (sysConf.PlanVoyageMode == PLANVOYAGEMODE.NORMAL)
            {
                ports = portConf.GetPort(Port.PORTTYPE.PORT, "1", "0");
            }
            else
            {
                ports = portConf.GetPort(Port.PORTTYPE.PORT, "1");
            }
            if (ports == null)
            {
                return;
            }
            for (int i = 0; i < ports.Length; ++i)
            {
                _portsLocation.AddPort(new CustPoint(ports[i]));
            }
            MapRefresh();
        }
        #endregion

        #region planvoyage operation
        /// <summary>
        /// Adds one port and re-centres the map on it, clipped through ClipCenter.
        /// </summary>
        public void PlanVoyageAddPort(double x, double y, string id, string name)
        {
            _planVoyage.AddPort(new CustPoint(x, y, id, name));
            mapImage.Map.Center = mapImage.ClipCenter(new Point(x, y));
            MapRefresh();
        }
        public void PlanVoyageRemovePort(string id)
        {
            _planVoyage.RemovePort(id);
            MapRefresh();
        }
        /// <summary>
        /// Replaces the whole plan voyage and fits the view to the box returned for the line.
        /// </summary>
        public void PlanVoyageDraw(CustPoint[] points, CustPoint[] ports, CustPoint[] rps)
        {
            _planVoyage.Clear();
            BoundingBox bbox = _planVoyage.AddVoyageLine("PlanVoyage", points);
            _planVoyage.AddPort(ports);
            _planVoyage.AddRoutePoint(rps);
            ShowVoyageAll(bbox);
        }
        public void PlanVoyageDraw(CustPoint[] points, CustPoint[] ports, RPointArray[] rpas)
        {
            _planVoyage.Clear();
            BoundingBox bbox = _planVoyage.AddVoyageLine("PlanVoyage", points);
            _planVoyage.AddPort(ports);
            // For each route point, only the first array seen under its id is kept in
            // RPointArrayMap.
            foreach (RPointArray item in rpas)
            {
                _planVoyage.AddRoutePoint(item.RPoint);
                if (!_planVoyage.RPointArrayMap.ContainsKey(item.RPoint.Id))
                {
                    _planVoyage.RPointArrayMap.Add(item.RPoint.Id, item.Array);
                }
            }
            ShowVoyageAll(bbox);
        }
        /// <summary>
        /// Same steps as PlanVoyageDraw, but on the design overlay and with PointF line points.
        /// </summary>
        public void DesignVoyageDraw(PointF[] points, CustPoint[] ports, CustPoint[] rps)
        {
            _designvoyage.Clear();
            BoundingBox bbox = _designvoyage.AddVoyageLine("DesignVoyage", points);
            _designvoyage.AddPort(ports);
            _designvoyage.AddRoutePoint(rps);
            ShowVoyageAll(bbox);
        }
        public void DesignVoyageClear()
        {
            if (_designvoyage != null)
            {
                _designvoyage.Clear();
                MapRefresh();
            }
        }
        public void PlanVoyageClear()
        {
            if (_planVoyage != null)
            {
                _planVoyage.Clear();
                MapRefresh();
            }
        }
        /// <summary>
        /// Does the same as BalticVoyageClear.
        /// </summary>
        public void BalitcVoyageClear()
        {
            if (_balticVoyage != null)
            {
                _balticVoyage.Clear();
                _balticVoyagePortIdMap.Clear();
                MapRefresh();
            }
        }
        public void PlanVoyageRemoveVoyageLine()
        {
            _planVoyage.RemoveVoyageLine("PlanVoyage");
            MapRefresh();
        }
        /// <summary>
        /// An id that LocatePort cannot find leaves the view unchanged.
        /// </summary>
        public void PlanVoyageLocatePort(string id)
        {
            CustPoint port = _planVoyage.LocatePort(id);
            CustPoint center = null;
            if (port != null)
            {
                center = new CustPoint(port);
            }
            if (center != null)
            {
                mapImage.Map.Center = mapImage.ClipCenter(center);
                MapRefresh();
            }
        }
        #endregion

        #region common voyage
        /// <summary>
        /// Generates a "CV" trip id from the current keys, adds the model's ports and records their
        /// ids, then draws the passed line and the reserve line under that id. It zooms to the
        /// union of both boxes, registers the model, which starts the timer, and writes the id back
        /// into model.VoyageId.
        /// </summary>
        public string CommonVoyageAdd(ref VoyageInfoModel model)
        {
            string tripId = FileUtil.GenNewName("CV", "", new NameProvider(_commonVoyagePortIdMap.Keys));

            if (_commonVoyagePortIdMap.ContainsKey(tripId))                //for waiting down end, remove first
            {
                _commonVoyage.RemovePort(model.Ports.ToArray());
                _commonVoyagePortIdMap.Remove(tripId);
            }
            _commonVoyage.AddPort(model.Ports.ToArray());
            Collection<string> col = new Collection<string>();
            for (int i = 0; i < model.Ports.Count; ++i)
            {
                col.Add(model.Ports[i].Id);
            }
            _commonVoyagePortIdMap.Add(tripId, col);
            // Removes any line already drawn under this id first, so that the voyage is never
            // drawn twice.
            _commonVoyage.RemoveVoyageLine(tripId);
            BoundingBox bb1 = _commonVoyage.AddVoyageLine(tripId, model.PassPoints.ToArray());
            BoundingBox bb2 = _commonVoyage.AddReserveVoyageLine(tripId, model.ReservePoints.ToArray(), model.Speed, model.VoyageName);
            if (bb1 == null)
            {
                bb1 = bb2;
            } 
            else
            {
                bb1 = bb1.Join(bb2, true);
            }
            ShowVoyageAll(bb1);
            RegisterCommonVoyage(tripId, model);
            model.VoyageId = tripId;
            return tripId;
        }
        /// <summary>
        /// Redraws both lines from the model's current points and leaves the ports as they are.
        /// </summary>
        public void CommonVoyageReDraw(string id, VoyageInfoModel model)
        {
            _commonVoyage.RemoveVoyageLine(id);
            _commonVoyage.AddVoyageLine(id, model.PassPoints.ToArray());
            _commonVoyage.AddReserveVoyageLine(id, model.ReservePoints.ToArray(), model.Speed, model.VoyageName);
            MapRefresh();
        }
        /// <summary>
        /// Adds the model or replaces an existing one, then restarts the timer countdown.
        /// </summary>
        private void RegisterCommonVoyage(string id, VoyageInfoModel model)
        {
            if (_commonVoyageModelDic.ContainsKey(id))
            {
                _commonVoyageModelDic[id] = model;
            }
            else
            {
                _commonVoyageModelDic.Add(id, model);
            }
            ActiveVoyageTimer(true);
        }
        /// <summary>
        /// Removing the last model stops the timer through ActiveVoyageTimer. The voyage's dialog
        /// is closed as well.
        /// </summary>
        private void UnRegisterCommonVoyage(string id)
        {
            if (_commonVoyageModelDic.ContainsKey(id))
            {
                _commonVoyageModelDic.Remove(id);
            }
            ActiveVoyageTimer(true);
            UnRegisterVoyageInfoDlg(id);
        }
        /// <summary>
        /// Iterates a copy of the keys, because removing entries from a Dictionary while
        /// enumerating it throws.
        /// </summary>
        private void UnRegisterCommonVoyage()
        {
            if (_commonVoyageModelDic.Count == 0)
            {
                return;
            }
            List<string> keys = new List<string>(_commonVoyageModelDic.Keys);
            foreach (string key in keys)
            {
                UnRegisterCommonVoyage(key);
                if (_commonVoyageModelDic.Count == 0)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Subscribes only once per id, so registering the same dialog again does not add a second
        /// handler.
        /// </summary>
        private void RegisterVoyageInfoDlg(string id, VoyageInfoDlg dlg)
        {
            if (!_commonVoyageDlgDic.ContainsKey(id))
            {
                dlg.RenderVoyage += new RenderVoyage(dlg_RenderVoyage);
                _commonVoyageDlgDic.Add(id, dlg);
            }
        }
        /// <summary>
        /// Unhooks the handler, disposes and closes the dialog, then drops the entry.
        /// </summary>
        private void UnRegisterVoyageInfoDlg(string id)
        {
            if (_commonVoyageDlgDic.ContainsKey(id))
            {
                _commonVoyageDlgDic[id].RenderVoyage -= dlg_RenderVoyage;
                _commonVoyageDlgDic[id].Dispose();
                _commonVoyageDlgDic[id].CloseDlg(true);
                _commonVoyageDlgDic[id] = null;
                _commonVoyageDlgDic.Remove(id);
            }
        }
        private void UnRegisterVoyageInfoDlg()
        {
            if (_commonVoyageDlgDic.Count == 0)
            {
                return;
            }
            // Iterates a copy of the keys for the same reason as UnRegisterCommonVoyage.
            List<string> keys = new List<string>(_commonVoyageDlgDic.Keys);
            foreach (string key in keys)
            {
                UnRegisterVoyageInfoDlg(key);
                if (_commonVoyageDlgDic.Count == 0)
                {
                    break;
                }
            }
        }
        /// <summary>
        /// 显示或隐藏航次
        /// </summary>
        public event RenderVoyage RenderVoyage;
        /// <summary>
        /// Removes the voyage from the map whatever toShow is, then forwards both values to
        /// RenderVoyage and returns an empty string.
        /// </summary>
        private string dlg_RenderVoyage(string voyageId, bool toShow)
        {
            CommonVoyageRemove(voyageId);
            if (RenderVoyage != null)
            {
                RenderVoyage(voyageId, toShow);
            }
            return "";
        }
        /// <summary>
        /// false stops the timer. true restarts it with Stop then Start, which resets the
        /// countdown, when auto refresh is on and models exist; it stops the timer when none exist.
        /// With auto refresh off and models present, the timer is left as it is.
        /// </summary>
        private void ActiveVoyageTimer(bool act)
        {
            if (!act)
            {
                _voyageTimer.Stop();
                return;
            }
            if (AutoRefreshVoyage && _commonVoyageModelDic.Count > 0)
            {
                _voyageTimer.Stop();
                _voyageTimer.Start();
            }
            if (_commonVoyageModelDic.Count == 0)
            {
                _voyageTimer.Stop();
            }
        }
        /// <summary>
        /// Clears all common-voyage drawings and port ids, unregisters every model with its dialog,
        /// which stops the timer, and repaints.
        /// </summary>
        public void CommonVoyageClear()
        {
            if (_commonVoyage != null)
            {
                _commonVoyage.Clear();
                _commonVoyagePortIdMap.Clear();
                UnRegisterCommonVoyage();
                MapRefresh();
            }
        }
        /// <summary>
        /// Unregisters the voyage first, which closes its dialog, then removes its drawing together
        /// with the ports recorded for it.
        /// </summary>
        public void CommonVoyageRemove(String id)
        {
            if (!_commonVoyagePortIdMap.ContainsKey(id))
            {
                return;
            }
            UnRegisterCommonVoyage(id);
            _commonVoyage.Clear(id, _commonVoyagePortIdMap[id]);
            _commonVoyagePortIdMap.Remove(id);
            MapRefresh();
        }
        #endregion

        #region baltic voyage
        /// <summary>
        /// Keyed by the voyage name, so a second voyage with the same name is ignored. The name is
        /// written back as VoyageId.
        /// </summary>
        public void BalticVoyageAdd(ref VoyageInfoModel model)
        {
            string balid = model.VoyageName;
            if (_balticVoyagePortIdMap.ContainsKey(balid))
            {
                return;
            }
            _balticVoyage.AddPort(model.Ports.ToArray());
            Collection<String> col = new Collection<string>();
            for (int i = 0; i < model.Ports.Count; ++i)
            {
                col.Add(model.Ports[i].Id);
            }
            _balticVoyagePortIdMap.Add(balid, col);

            BoundingBox bbox = _balticVoyage.AddVoyageLine(balid, model.PassPoints.ToArray());
            ShowVoyageAll(bbox);
            model.VoyageId = balid;
            MapRefresh();
        }
        /// <summary>
        /// Replaces any Baltic drawing with the repaint suppressed. A null model or fewer than two
        /// ports leaves the overlay empty. This overload draws under the fixed name "BalticVoyage"
        /// and records nothing in _balticVoyagePortIdMap, so BalticVoyageClear removes it and
        /// BalticVoyageRemove does not.
        /// </summary>
        public void BalticVoyageAdd(BalitcInfoModel model)
        {
            this.EnableRefresh = false;
            BalticVoyageClear();
            this.EnableRefresh = true;
            if (model == null || model.Ports.Count < 2)
            {
                MapRefresh();
                return;
            }
            _balticVoyage.AddPort(model.Ports.ToArray());
            // The name label goes on a middle route point. With 10 points the index is 10/2-1 = 4.
            // With 2 or fewer points it stays at the first port.
            int idx = model.CurrPoints.Count;
            PointF pf = new PointF((float)model.Ports[0].X, (float)model.Ports[0].Y);
            if (idx > 2)
            {
                pf = model.CurrPoints[idx / 2 - 1];
            }
            _balticVoyage.SetVoyageName(model.VoyageName, pf.X, pf.Y, model.VoyageName);
            BoundingBox bbox = _balticVoyage.AddVoyageLine("BalticVoyage", model.CurrPoints.ToArray());
            ShowVoyageAll(bbox);
            MapRefresh();
        }
        /// <summary>
        /// Unknown names are ignored. Otherwise the line is cleared and each recorded port is
        /// removed by id.
        /// </summary>
        public void BalticVoyageRemove(string balid)
        {
            if (!_balticVoyagePortIdMap.ContainsKey(balid))
            {
                return;
            }
            _balticVoyage.Clear(balid);
            foreach (string id in _balticVoyagePortIdMap[balid])
            {
                _balticVoyage.RemovePort(id);
            }
            _balticVoyagePortIdMap.Remove(balid);
            MapRefresh();
        }
        public void BalticVoyageClear()
        {
            if (_balticVoyage != null)
            {
                _balticVoyage.Clear();
                _balticVoyagePortIdMap.Clear();
                MapRefresh();
            }
        }
        #endregion

        /// <summary>
        /// true stops the timer. false lets ActiveVoyageTimer restart it if auto refresh is on and
        /// voyages are registered.
        /// </summary>
        public void ShowInTasker(bool hide)
        {
            ActiveVoyageTimer(!hide);
        }

        #region private
        /// <summary>
        /// Zooms only when the box is narrower than the current view width. With zoom 360 and a box
        /// 40 wide, it zooms to the box enlarged by Grow(2.0, true); a box 400 wide or a null box
        /// only repaints.
        /// </summary>
        private void ShowVoyageAll(BoundingBox bbox)
        {
            if (bbox != null && bbox.Width < mapImage.Map.Zoom)
            {
                mapImage.ZoomToBox(bbox.Grow(2.0, true));
            }
            MapRefresh();
        }
        /// <summary>
        /// This can be called from non-UI threads. Invoke blocks until the UI thread redraws.
        /// </summary>
        public void MapRefresh()
        {
            if (mapImage.InvokeRequired)
            {
                this.Invoke(new AnsyMapRefreshEventHandler(AnsyMapRefresh));
            }
            else
            {
                AnsyMapRefresh();
            }
        }
        private delegate void AnsyMapRefreshEventHandler();
        /// <summary>
        /// Does not marshal by itself; callers on other threads should go through MapRefresh.
        /// </summary>
        public void AnsyMapRefresh()
        {
            if (EnableRefresh)
            {
                mapImage.Refresh();
            }
        }
        /// <summary>
        /// Clears measurement, Baltic, plan and common voyages with repainting suppressed, then the
        /// test overlay, and repaints once. The port and design overlays are not touched.
        /// </summary>
        public void Clear()
        {
            EnableRefresh = false;
            ClearMeasure();
            BalticVoyageClear();
            PlanVoyageClear();
            CommonVoyageClear();
            EnableRefresh = true;
            _test.Clear();
            MapRefresh();
        }
        /// <summary>
        /// Caps the view width at 50 map units; narrower views are left as they are.
        /// </summary>
        public void ZoomToSmall()
        {
            if (mapImage.Map.Zoom > 50)
            {
                mapImage.Map.Zoom = 50.0;
                MapRefresh();
            }
        }
        #endregion 


        #endregion

        #region BottomTool
        // Zoom in
        public void zoomIn_Click()
        {
            // The tool change is posted to the UI message queue, so this returns before the tool
            // actually changes and can be called from any thread.
            this.BeginInvoke(new MethodInvoker(
                delegate()
                {
                    ChangeTool(SharpMap.Forms.MapImage.Tools.ZoomIn);
                }));
        }
        // Zoom out
        public void zoomOut_Click()
        {
            this.BeginInvoke(new MethodInvoker(
                delegate()
                {
                    ChangeTool(SharpMap.Forms.MapImage.Tools.ZoomOut);
                }));
        }
        /// Pan
        public void move_Click()
        {
            this.BeginInvoke(new MethodInvoker(
                delegate()
                {
                    ChangeTool(SharpMap.Forms.MapImage.Tools.None);
                }));
        }
        // select point
        
        public void selectPoint_Click()
        {
            this.BeginInvoke(new MethodInvoker(
                delegate()
                {
                    ChangeTool(SharpMap.Forms.MapImage.Tools.SelectPoint);
                }));
        }
        // Zoom all
 
        public void zoomToExtend_Click()
        {
            // Runs directly rather than being posted, so the call must come from the UI thread.
            ZoomToExtents();
        }
        // Zoom center
 
        public void zoomWindow_Click()
        {
            this.BeginInvoke(new MethodInvoker(
                delegate()
                {
                    ChangeTool(SharpMap.Forms.MapImage.Tools.Center);
                }));
        }
        // Measure
        public void ruler_Click(bool use)
        {
            // Any earlier measurement is cleared first. Turning the ruler off hides the panel and
            // switches to the pan tool (None) through move_Click.
            ClearMeasure();
            if (use)
            {
                if (!distanceDisplay.Visible)
                {
                    distanceDisplay.Visible = true;
                }
                this.BeginInvoke(new MethodInvoker(
                    delegate()
                    {
                        ChangeTool(SharpMap.Forms.MapImage.Tools.Ruler);
                    }));
            }
            else
            {
                if (distanceDisplay.Visible)
                {
                    distanceDisplay.Visible = false;
                }
                move_Click();
            }
        }
        #endregion

        /// <summary>
        /// Repaints on resize only after Init has completed.
        /// </summary>
        private void mapImage_ClientSizeChanged(object sender, EventArgs e)
        {
            if (_hasInit)
            {
                MapRefresh();
            }
        }

        /// <summary>
        /// The timer is created in a field initializer rather than in the components container, so
        /// it is disposed separately here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                _voyageTimer.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-built layout. AutoQueryLayerMap starts from a serialized resource. The initial
        /// DesignVoyage tool and the wait cursor are replaced once Init sets the tool to None.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MapControl));
            this.mapImage = new SharpMap.Forms.MapImage();
            this.loadProgressBar = new System.Windows.Forms.ProgressBar();
            this.distanceDisplay = new TeldeNix.VoyageDistance.Controls.Map.DistanceDisplay();
            ((System.ComponentModel.ISupportInitialize)(this.mapImage)).BeginInit();
            this.SuspendLayout();
            // 
            // mapImage
            // 
            this.mapImage.ActiveTool = SharpMap.Forms.MapImage.Tools.DesignVoyage;
            this.mapImage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.mapImage.AutoQueryLayerMap = ((System.Collections.Generic.Dictionary<int, int>)(resources.GetObject("mapImage.AutoQueryLayerMap")));
            this.mapImage.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            this.mapImage.FineZoomFactor = 10;
            this.mapImage.LimitCenter = false;
            this.mapImage.Location = new System.Drawing.Point(0, 0);
            this.mapImage.Measuring = false;
            this.mapImage.Name = "mapImage";
            this.mapImage.QueryLayerIndex = 0;
            this.mapImage.Size = new System.Drawing.Size(420, 218);
            this.mapImage.TabIndex = 0;
            this.mapImage.TabStop = false;
            this.mapImage.WheelZoomMagnitude = 2;
            // 
            // loadProgressBar
            // 
            this.loadProgressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.loadProgressBar.Location = new System.Drawing.Point(25, 67);
            this.loadProgressBar.Name = "loadProgressBar";
            this.loadProgressBar.Size = new System.Drawing.Size(373, 12);
            this.loadProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.loadProgressBar.TabIndex = 1;
            // 
            // distanceDisplay
            // 
            this.distanceDisplay.BackColor = System.Drawing.SystemColors.Info;
            this.distanceDisplay.Location = new System.Drawing.Point(3, 3);
            this.distanceDisplay.Name = "distanceDisplay";
            this.distanceDisplay.Size = new System.Drawing.Size(165, 83);
            this.distanceDisplay.TabIndex = 2;
            this.distanceDisplay.Visible = false;
            // 
            // MapControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.distanceDisplay);
            this.Controls.Add(this.loadProgressBar);
            this.Controls.Add(this.mapImage);
            this.Name = "MapControl";
            this.Size = new System.Drawing.Size(423, 221);
            this.ClientSizeChanged += new System.EventHandler(this.mapImage_ClientSizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.mapImage)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
