/*
 * Keeps the geometry behind a voyage map: ports, route points, voyage lines and voyage name
 * points. Each kind sits in a geometry collection that a layer factory hands back when Create
 * builds the SharpMap layers and registers them in the map's layer collection and in a name-keyed
 * dictionary. Create has to run before the port, line, name and enable methods, because the port,
 * line and name collections and the layers they touch are assigned there. Voyage lines pass
 * through AutoLineSegment, which cuts a point sequence wherever consecutive longitudes are 180 and
 * -180, so one id can yield several line geometries. Symbols and pens are looked up by name in two
 * static tables shared by every instance.
 */
namespace TeldeNix.VoyageDistance.Gis
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Drawing;
    using SharpMap;
    using SharpMap.Data.Providers;
    using SharpMap.Geometries;
    using SharpMap.Layers;
    using SharpMap.Rendering.Symbolizer;
    using SharpMap.Styles;
    using Utilities;
    using Point = SharpMap.Geometries.Point;

    /// <summary>
    /// The settings held in the properties below are read when Create runs, so set them before
    /// calling it.
    /// </summary>
    public abstract class BaseVoyage
    {
        /// <summary>
        /// Index in the map's layer collection of the layer this instance registered most recently;
        /// it stays 0 until RegisterLayer succeeds.
        /// </summary>
        private int _layerIndex = 0;
        /// <summary>
        /// Static, so one symbol table and one pen table serve all voyages; entries are found
        /// through name properties such as PortSymbolName and PenName.
        /// </summary>
        private static Dictionary<string, Bitmap> _symbolTable = new Dictionary<string, Bitmap>();
        private static Dictionary<string, Pen> _penTable = new Dictionary<string, Pen>();

        protected BaseVoyage()
        {
        }

        public int LayerIndex
        {
            get { return _layerIndex; }
        }

        /// <summary>
        /// The base Create does not fill this in when it is empty; SimpleVoyage supplies a default
        /// before calling it.
        /// </summary>
        private string _voyageNameLayerName = "";

        public string VoyageNameLayerName
        {
            get { return _voyageNameLayerName; }
            set { _voyageNameLayerName = value; }
        }

        private string _voyageNameLabelLayerName = "";

        public string VoyageNameLabelLayerName
        {
            get { return _voyageNameLabelLayerName; }
            set { _voyageNameLabelLayerName = value; }
        }

        private bool _voyageWithLabel = false;

        public bool VoyageWithLabel
        {
            get { return _voyageWithLabel; }
            set { _voyageWithLabel = value; }
        }

        private string _voyageNameSymbolName = "";

        public string VoyageNameSymbolName
        {
            get { return _voyageNameSymbolName; }
            set { _voyageNameSymbolName = value; }
        }

        private float _voyageNameSymbolScale = 1;

        public float VoyageNameSymbolScale
        {
            get { return _voyageNameSymbolScale; }
            set { _voyageNameSymbolScale = value; }
        }

        private bool _isWithVoyageNameCircle = true;

        public bool IsWithVoyageNameCircle
        {
            get { return _isWithVoyageNameCircle; }
            set { _isWithVoyageNameCircle = value; }
        }

        private string _voyageNameCirclePenName = "";

        public string VoyageNameCirclePenName
        {
            get { return _voyageNameCirclePenName; }
            set { _voyageNameCirclePenName = value; }
        }

        private string _voyageNameLabelColumn = "Name";

        public string VoyageNameLabelColumn
        {
            get { return _voyageNameLabelColumn; }
            set { _voyageNameLabelColumn = value; }
        }

        private Color _voyageNameLabelColor = Color.Blue;

        public Color VoyageNameLabelColor
        {
            get { return _voyageNameLabelColor; }
            set { _voyageNameLabelColor = value; }
        }

        private int _voyageNameLabelFontSize = 16;

        public int VoyageNameLabelFontSize
        {
            get { return _voyageNameLabelFontSize; }
            set { _voyageNameLabelFontSize = value; }
        }

        private bool _portsWithLabel = false;

        public bool PortsWithLabel
        {
            get { return _portsWithLabel; }
            set { _portsWithLabel = value; }
        }

        private bool _rPointWithLabel = false;

        public bool RPointWithLabel
        {
            get { return _rPointWithLabel; }
            set { _rPointWithLabel = value; }
        }

        private string _rPointLabelColumn = "Name";

        public string RPointLabelColumn
        {
            get { return _rPointLabelColumn; }
            set { _rPointLabelColumn = value; }
        }

        private string _rPointLabelLayerName = "";

        public string RPointLabelLayerName
        {
            get { return _rPointLabelLayerName; }
            set { _rPointLabelLayerName = value; }
        }

        /// <summary>
        /// Column name passed to the ports label layer's configuration in Create.
        /// </summary>
        private string _protsLabelColumn = "Name";

        public string ProtsLabelColumn
        {
            get { return _protsLabelColumn; }
            set { _protsLabelColumn = value; }
        }

        private string _portLayerName = "";

        public string PortLayerName
        {
            get { return _portLayerName; }
            set { _portLayerName = value; }
        }

        private string _portsLabelLayerName = "";

        public string PortsLabelLayerName
        {
            get { return _portsLabelLayerName; }
            set { _portsLabelLayerName = value; }
        }

        private string _rPointLayerName = "";

        public string RPointLayerName
        {
            get { return _rPointLayerName; }
            set { _rPointLayerName = value; }
        }

        private string _voyageLayerName = "";

        public string VoyageLayerName
        {
            get { return _voyageLayerName; }
            set { _voyageLayerName = value; }
        }

        /// <summary>
        /// "Default" needs a matching key in SymbolTable; otherwise GetSymbol yields null, and that
        /// null is what Create passes to the ports layer configuration.
        /// </summary>
        private string _portSymbolName = "Default";

        public string PortSymbolName
        {
            get { return _portSymbolName; }
            set { _portSymbolName = value; }
        }

        private string _rPointSymbolName = "Default";

        public string RPointSymbolName
        {
            get { return _rPointSymbolName; }
            set { _rPointSymbolName = value; }
        }

        /// <summary>
        /// Looked up in PenTable for the line layer; a name with no entry gives a null pen to the
        /// layer configuration.
        /// </summary>
        private string _penName = "Default";

        public string PenName
        {
            get { return _penName; }
            set { _penName = value; }
        }

        private float _portSymbolScale = 1;

        public float PortSymbolScale
        {
            get { return _portSymbolScale; }
            set { _portSymbolScale = value; }
        }

        private float _rPointSymbolScale = 1;

        public float RPointSymbolScale
        {
            get { return _rPointSymbolScale; }
            set { _rPointSymbolScale = value; }
        }

        /// <summary>
        /// Visibility range for the ports layer, passed with the symbol and scale to its
        /// configuration; the defaults span the whole int range.
        /// </summary>
        private int _portMinVisible = 0;

        public int PortMinVisible
        {
            get { return _portMinVisible; }
            set { _portMinVisible = value; }
        }

        private int _portMaxVisible = int.MaxValue;

        public int PortMaxVisible
        {
            get { return _portMaxVisible; }
            set { _portMaxVisible = value; }
        }

        /// <summary>
        /// Create also reuses this pair for the voyage name labels, which have no range of their
        /// own.
        /// </summary>
        private int _portLabelMinVisible = 0;

        public int PortLabelMinVisible
        {
            get { return _portLabelMinVisible; }
            set { _portLabelMinVisible = value; }
        }

        private int _portLabelMaxVisible = int.MaxValue;

        public int PortLabelMaxVisible
        {
            get { return _portLabelMaxVisible; }
            set { _portLabelMaxVisible = value; }
        }

        /// <summary>
        /// Alignment, rendering hint and smoothing mode are copied onto both label configurations
        /// in Create; the color is copied only for port labels, and voyage names use
        /// VoyageNameLabelColor.
        /// </summary>
        private LabelStyle.HorizontalAlignmentEnum _horiAE = LabelStyle.HorizontalAlignmentEnum.Center;

        public LabelStyle.HorizontalAlignmentEnum HoriAE
        {
            get { return _horiAE; }
            set { _horiAE = value; }
        }

        private LabelStyle.VerticalAlignmentEnum _vertAE = LabelStyle.VerticalAlignmentEnum.Bottom;

        public LabelStyle.VerticalAlignmentEnum VertAE
        {
            get { return _vertAE; }
            set { _vertAE = value; }
        }

        private Color _labelColor = Color.Yellow;

        public Color LabelColor
        {
            get { return _labelColor; }
            set { _labelColor = value; }
        }

        private System.Drawing.Text.TextRenderingHint _labelRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

        public System.Drawing.Text.TextRenderingHint LabelRenderingHint
        {
            get { return _labelRenderingHint; }
            set { _labelRenderingHint = value; }
        }

        private System.Drawing.Drawing2D.SmoothingMode _labelSmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

        public System.Drawing.Drawing2D.SmoothingMode LabelSmoothingMode
        {
            get { return _labelSmoothingMode; }
            set { _labelSmoothingMode = value; }
        }

        /// <summary>
        /// The setter replaces the shared table for every instance at once.
        /// </summary>
        public static Dictionary<string, Bitmap> SymbolTable
        {
            get { return BaseVoyage._symbolTable; }
            set { BaseVoyage._symbolTable = value; }
        }

        public static Dictionary<string, Pen> PenTable
        {
            get { return BaseVoyage._penTable; }
            set { BaseVoyage._penTable = value; }
        }

        #region Private
        /// <summary>
        /// Takes points from index i up to the first antimeridian jump, where consecutive
        /// longitudes are 180 and -180 in either order, and leaves i where the next segment starts,
        /// so repeated calls walk the whole array. Example: (170,10),(180,20),(-180,25),(-170,30)
        /// with i=0 returns (170,10),(180,20),(180,25) and leaves i=2; the next call returns
        /// (-180,25),(-170,30) and leaves i=4.
        /// </summary>
        public static Collection<CustPoint> AutoLineSegment(CustPoint[] points, ref int i)
        {
            // Fewer than two points remain from i, so no segment can be made; callers treat null
            // as the end of input. For a four-point array this happens once i reaches 3.
            if (i > points.Length - 2)
            {
                return null;
            }
            Collection<CustPoint> col = new Collection<CustPoint>();
            col.Add(points[i]);
            i += 1;
            while (i < points.Length)
            {
                CustPoint svp = points[i - 1];
                CustPoint ep = points[i];
                // With differing latitudes the crossing needs an extra closing point; with equal
                // latitudes the previous point already ends the segment on the edge.
                if (ep.Y != svp.Y)
                {
                    // Because -ep.X equals svp.X here, the added point keeps the previous point's
                    // longitude with the new latitude, so the segment reaches the edge at the
                    // latitude where the next one begins.
                    if (svp.X == -ep.X
                        && Math.Abs(svp.X) == 180)
                    {
                        col.Add(new CustPoint(-ep.X, ep.Y, ""));
                        // Breaking before i += 1 leaves i on the point past the jump, so the next
                        // call starts its segment there.
                        break;
                    }
                    else
                    {
                        col.Add(ep);
                    }
                }
                else
                {
                    // The previous point already lies on the edge at this latitude, so the segment
                    // closes without adding anything.
                    if (svp.X == -ep.X
                        && Math.Abs(svp.X) == 180)
                    {
                        break;
                    }
                    else
                    {
                        col.Add(ep);
                    }
                }
                i += 1;
            }
            return col;
        }

        /// <summary>
        /// Same cut rule as the CustPoint overload, applied to SharpMap points and returning Point
        /// vertices.
        /// </summary>
        private Collection<Point> AutoLineSegment(Point[] points, ref int i)
        {
            if (i > points.Length - 2)
            {
                return null;
            }
            Collection<Point> col = new Collection<Point>();
            col.Add(points[i]);
            i += 1;
            while (i < points.Length)
            {
                Point svp = points[i - 1];
                Point ep = points[i];
                if (ep.Y != svp.Y)
                {
                    if (svp.X == -ep.X
                        && Math.Abs(svp.X) == 180)
                    {
                        col.Add(new Point(-ep.X, ep.Y));
                        break;
                    }
                    else
                    {
                        col.Add(ep);
                    }
                }
                else
                {
                    if (svp.X == -ep.X
                        && Math.Abs(svp.X) == 180)
                    {
                        break;
                    }
                    else
                    {
                        col.Add(ep);
                    }
                }
                i += 1;
            }
            return col;
        }

        /// <summary>
        /// Same cut rule for PointF input; each kept point becomes a CustPoint with an empty id,
        /// and the float longitudes must equal 180 exactly to count as a jump.
        /// </summary>
        public static Collection<CustPoint> AutoLineSegment(PointF[] points, ref int i)
        {
            if (i > points.Length - 2)
            {
                return null;
            }
            Collection<CustPoint> col = new Collection<CustPoint>();
            col.Add(new CustPoint(points[i].X, points[i].Y, ""));
            i += 1;
            while (i < points.Length)
            {
                PointF svp = points[i - 1];
                PointF ep = points[i];
                if (ep.Y != svp.Y)
                {
                    if (svp.X == -ep.X
                        && Math.Abs(svp.X) == 180)
                    {
                        col.Add(new CustPoint(-ep.X, ep.Y, ""));
                        break;
                    }
                    else
                    {
                        col.Add(new CustPoint(ep.X, ep.Y, ""));
                    }
                }
                else
                {
                    if (svp.X == -ep.X
                        && Math.Abs(svp.X) == 180)
                    {
                        break;
                    }
                    else
                    {
                        col.Add(new CustPoint(ep.X, ep.Y, ""));
                    }
                }
                i += 1;
            }
            return col;
        }

        /// <summary>
        /// Appends without looking for an existing point with the same id, so duplicates are kept.
        /// </summary>
        protected void AddPort(Collection<Geometry> geos, CustPoint point)
        {
            geos.Add(point);
        }
        protected void AddPort(Collection<Geometry> geos, double longtitude, double latitude, string id)
        {
            AddPort(geos, new CustPoint(longtitude, latitude, id));
        }

        /// <summary>
        /// Adds one CustLineString per segment, all carrying the same id, and returns the union of
        /// their bounding boxes. Null, empty or one-point input gives null. Example: the four
        /// points traced at AutoLineSegment give two line strings, one ending at (180,25) and one
        /// starting at (-180,25).
        /// </summary>
        protected BoundingBox AddVoyageLine(Collection<Geometry> geos, string id, CustPoint[] points)
        {
            if (points == null
                || points.Length < 1)
            {
                return null;
            }
            int i = 0;
            BoundingBox bbox = null;
            while (i < points.Length)
            {
                // AutoLineSegment moves i forward. Null means fewer than two points are left, such
                // as a lone point after a final jump, and that point is dropped.
                Collection<CustPoint> col = AutoLineSegment(points, ref i);
                if (col == null)
                {
                    break;
                }
                CustLineString custLine = new CustLineString(id);
                custLine.CustVertices = col;

                geos.Add(custLine);
                // The first segment's box starts the union, and each later box is joined into it.
                if (bbox == null)
                {
                    bbox = custLine.GetBoundingBox();
                }
                else
                {
                    bbox = bbox.Join(custLine.GetBoundingBox(), true);
                }
            }
            return bbox;
        }

        /// <summary>
        /// Same as the CustPoint overload, except that it fills the inherited Vertices instead of
        /// CustVertices.
        /// </summary>
        protected BoundingBox AddVoyageLine(Collection<Geometry> geos, string id, Point[] points)
        {
            if (points == null
                || points.Length < 1)
            {
                return null;
            }
            int i = 0;
            BoundingBox bbox = null;
            while (i < points.Length)
            {
                Collection<Point> col = AutoLineSegment(points, ref i);
                if (col == null)
                {
                    break;
                }
                CustLineString custLine = new CustLineString(id);
                custLine.Vertices = col;
                geos.Add(custLine);
                if (bbox == null)
                {
                    bbox = custLine.GetBoundingBox();
                }
                else
                {
                    bbox = bbox.Join(custLine.GetBoundingBox(), true);
                }
            }
            return bbox;
        }

        /// <summary>
        /// PointF variant: segments come back as CustPoint collections and are stored in
        /// CustVertices.
        /// </summary>
        protected BoundingBox AddVoyageLine(Collection<Geometry> geos, string id, PointF[] points)
        {
            if (points == null
                || points.Length < 1)
            {
                return null;
            }
            int i = 0;
            BoundingBox bbox = null;
            while (i < points.Length)
            {
                Collection<CustPoint> col = AutoLineSegment(points, ref i);
                if (col == null)
                {
                    break;
                }
                CustLineString custLine = new CustLineString(id);
                custLine.CustVertices = col;
                geos.Add(custLine);
                if (bbox == null)
                {
                    bbox = custLine.GetBoundingBox();
                }
                else
                {
                    bbox = bbox.Join(custLine.GetBoundingBox(), true);
                }
            }
            return bbox;
        }

        /// <summary>
        /// Two-point form; it goes through the public overload, so the line goes into this voyage's
        /// own line collection.
        /// </summary>
        public BoundingBox AddVoyageLine(string id, CustPoint start, CustPoint end)
        {
            return AddVoyageLine(id, new CustPoint[] { start, end });
        }


        /// <summary>
        /// Removes only the first element that IndexOf matches through the element's Equals, so a
        /// later duplicate stays.
        /// </summary>
        protected void RemovePort(Collection<Geometry> geos, CustPoint point)
        {
            if (geos == null)
            {
                return;
            }
            int index = geos.IndexOf(point);
            if (index != -1)
            {
                geos.RemoveAt(index);
            }
        }

        /// <summary>
        /// The search point carries only the id, so whether anything is found depends on how
        /// CustPoint equality compares it with stored points.
        /// </summary>
        protected void RemovePort(Collection<Geometry> geos, string id)
        {
            RemovePort(geos, new CustPoint(id));
        }

        protected void ClearPort(Collection<Geometry> geos)
        {
            if (geos == null)
            {
                return;
            }
            geos.Clear();
        }

        /// <summary>
        /// Repeats the search until nothing matches, because AddVoyageLine stores one line string
        /// per segment under the same id.
        /// </summary>
        protected void RemoveVoyageLine(Collection<Geometry>[] geoLines, string id)
        {
            if (geoLines == null)
            {
                return;
            }
            int i;
            CustLineString custLine = new CustLineString(id);
            foreach (Collection<Geometry> geos in geoLines)
            {
                i = geos.IndexOf(custLine);
                while (i != -1)
                {
                    geos.RemoveAt(i);
                    i = geos.IndexOf(custLine);
                }
            }
        }

        protected void RemoveVoyageLine(Collection<Geometry> geoLines, string id)
        {
            RemoveVoyageLine(new Collection<Geometry>[] { geoLines }, id);
        }

        /// <summary>
        /// A null argument returns false and registers nothing. Otherwise the layer is keyed by its
        /// LayerName and appended, and _layerIndex takes the count before the append, which is the
        /// new layer's index.
        /// </summary>
        protected bool RegisterLayer(LayerCollection layers, ref Dictionary<string, ILayer> registLayers, ILayer layer)
        {
            if (layers == null
                || registLayers == null
                || layer == null)
            {
                return false;
            }

            // Dictionary.Add throws ArgumentException for a name that is already a key, and that
            // happens before the layer is appended, so layer names must be unique within
            // registLayers.
            registLayers.Add(layer.LayerName, layer);
            _layerIndex = layers.Count;
            layers.Add(layer);

            return true;
        }

        #endregion Private

        #region Port
        /// <summary>
        /// Null or empty arrays do nothing; each point goes into the ports collection.
        /// </summary>
        public void AddPort(CustPoint[] points)
        {
            if (points == null
                || points.Length < 1)
            {
                return;
            }
            foreach (CustPoint point in points)
            {
                AddPort(point);
            }
        }

        /// <summary>
        /// Every converted port gets the empty id, so these ports share one id.
        /// </summary>
        public void AddPort(Point[] points)
        {
            if (points == null
                || points.Length < 1)
            {
                return;
            }
            foreach (Point point in points)
            {
                AddPort(new CustPoint(point.X, point.Y, ""));
            }
        }

        public void AddPort(double longtitude, double latitude, string id)
        {
            AddPort(new CustPoint(longtitude, latitude, id));
        }

        /// <summary>
        /// Needs Create first, since _voyagePorts is assigned there.
        /// </summary>
        public void AddPort(CustPoint point)
        {
            AddPort(_voyagePorts, point);
        }

        public void RemovePort(CustPoint point)
        {
            RemovePort(_voyagePorts, point);
        }

        /// <summary>
        /// A null array throws here, unlike AddPort(CustPoint[]), which checks for it.
        /// </summary>
        public void RemovePort(CustPoint[] points)
        {
            foreach (CustPoint point in points)
            {
                RemovePort(_voyagePorts, point);
            }
        }

        public void RemovePort(string id)
        {
            RemovePort(new CustPoint(id));
        }
        #endregion Port

        #region RoutePoint
        public void AddRoutePoint(CustPoint[] points)
        {
            if (points == null
                || points.Length < 1)
            {
                return;
            }
            foreach (CustPoint point in points)
            {
                AddRoutePoint(point);
            }
        }

        /// <summary>
        /// Route points live in _voyageRPoints, which Create does not assign, so it must be set
        /// before points are added.
        /// </summary>
        public void AddRoutePoint(CustPoint point)
        {
            AddPort(_voyageRPoints, point);
        }

        public void RemoveRoutePoint(CustPoint point)
        {
            RemovePort(_voyageRPoints, point);
        }

        public void RemoveRoutePoint(CustPoint[] points)
        {
            foreach (CustPoint point in points)
            {
                RemovePort(_voyageRPoints, point);
            }
        }

        public void RemoveRoutePoint(string id)
        {
            RemoveRoutePoint(new CustPoint(id));
        }

        /// <summary>
        /// Clear() leaves route points alone; this empties them, and it does nothing while the
        /// collection is null.
        /// </summary>
        public virtual void ClearRoutePoint()
        {
            ClearPort(_voyageRPoints);
        }
        #endregion RoutePoint

        #region Voyage
        /// <summary>
        /// Lines go into the collection handed back by the line layer factory in Create.
        /// </summary>
        public BoundingBox AddVoyageLine(string id, CustPoint[] points)
        {
            return AddVoyageLine(_voyageLines, id, points);
        }

        public BoundingBox AddVoyageLine(string id, PointF[] points)
        {
            // Repeats the empty-input check that the protected overload also makes.
            if (points == null
                || points.Length < 1)
            {
                return null;
            }
            return AddVoyageLine(_voyageLines, id, points);
        }
        #endregion Voyage

        /// <summary>
        /// Needs Create first, since _voyagePorts is assigned there.
        /// </summary>
        public int GetPortsCount()
        {
            return _voyagePorts.Count;
        }

        /// <summary>
        /// Returns null when nothing matches; the as cast also yields null if the matched element
        /// is not a CustPoint.
        /// </summary>
        public CustPoint LocatePort(string id)
        {
            int i = _voyagePorts.IndexOf(new CustPoint(id));
            if (i != -1)
            {
                return (_voyagePorts[i] as CustPoint);
            }
            return null;
        }

        /// <summary>
        /// An unknown name gives null rather than an exception; a null name makes ContainsKey throw
        /// ArgumentNullException.
        /// </summary>
        public Pen GetPen(string name)
        {
            if (PenTable.ContainsKey(name))
            {
                return PenTable[name];
            }
            return null;
        }

        public Bitmap GetSymbol(string name)
        {
            if (SymbolTable.ContainsKey(name))
            {
                return SymbolTable[name];
            }
            return null;
        }

        /// <summary>
        /// Removes every line string with the id and the first name point with the id. _voyageNames
        /// is null when no name layer was made, which RemovePort tolerates.
        /// </summary>
        public virtual void RemoveVoyageLine(string id)
        {
            RemoveVoyageLine(_voyageLines, id);
            RemovePort(_voyageNames, id);
        }

        /// <summary>
        /// Empties lines, ports and name points, but not route points. Lines and ports must exist,
        /// so Create has to run first; names are checked because they exist only with
        /// VoyageWithLabel.
        /// </summary>
        public virtual void Clear()
        {
            _voyageLines.Clear();
            _voyagePorts.Clear();
            if (_voyageNames != null)
            {
                _voyageNames.Clear();
            }
        }

        /// <summary>
        /// Does nothing here; SimpleVoyage overrides it to remove a single voyage.
        /// </summary>
        public virtual void Clear(string id)
        {
        }

        /// <summary>
        /// These collections are the objects the layer factories handed back alongside each layer
        /// in Create.
        /// </summary>
        protected Collection<Geometry> _voyagePorts;
        protected Collection<Geometry> _voyageRPoints;
        protected Collection<Geometry> _voyageLines;
        protected ILayer _voyagePortsLayer;
        protected ILayer _portsLabelLayer;
        protected ILayer _voyageRPointLayer;
        protected ILayer _voyagesLayer;
        protected Collection<Geometry> _voyageNames;
        protected ILayer _voyageNameLayer;
        protected ILayer _voyageNameLabelLayer;
        protected ILayer _rPointLabelLayer;

        /// <summary>
        /// Fills default layer names, then creates layers in this order: voyage lines, ports, ports
        /// label (when PortsWithLabel), voyage name and voyage name label (when VoyageWithLabel).
        /// Each label layer is configured from its point layer, so the point layer is created
        /// first, but it is registered after its label, which gives the label the lower index in
        /// layers.
        /// </summary>
        public virtual void Create(LayerCollection layers, ref Dictionary<string, ILayer> registLayers)
        {
            if (PortLayerName == "")
            {
                PortLayerName = "VoyagePortsLayer";
            }
            if (PortsWithLabel && PortsLabelLayerName == "")
            {
                PortsLabelLayerName = "VoyagePortsLabelLayer";
            }

            if (VoyageLayerName == "")
            {
                VoyageLayerName = "VoyageVoyageLayer";
            }

            // gmPort is reused as the out slot for every factory call, so each collection is read
            // from it right after the call that filled it.
            object gmPort = null;
            _voyagesLayer = LineLayerFactory.Instance().Create(VoyageLayerName, out gmPort, new LayerConfigure(GetPen(PenName)));
            _voyageLines = (Collection<Geometry>)gmPort;
            RegisterLayer(layers, ref registLayers, _voyagesLayer);

            ///Create Ports layer
            _voyagePortsLayer = PointLayerFactory.Instance().Create(PortLayerName, out gmPort,
                new LayerConfigure(GetSymbol(PortSymbolName), PortMinVisible, PortSymbolScale, PortMaxVisible));
            _voyagePorts = (Collection<Geometry>)gmPort;

            ///Create ports label layer
            if (PortsWithLabel)
            {
                // Built from the ports layer and the port label range, with the shared alignment
                // and rendering settings copied on below.
                LayerConfigure layCon = new LayerConfigure(_voyagePortsLayer, ProtsLabelColumn, PortLabelMinVisible, PortLabelMaxVisible);
                layCon.HoriAE = HoriAE;
                layCon.VertAE = VertAE;
                layCon.LabelColor = LabelColor;
                layCon.LabelRenderingHint = LabelRenderingHint;
                layCon.LabelSmoothingMode = LabelSmoothingMode;
                _portsLabelLayer = LabelLayerFactory.Instance().Create(PortsLabelLayerName, out gmPort, layCon);
                RegisterLayer(layers, ref registLayers, _portsLabelLayer);
            }

            RegisterLayer(layers, ref registLayers, _voyagePortsLayer);

            //Create voyage name
            if (VoyageWithLabel)
            {
                // VoyageNameLayerName has no default here, so an empty name reaches the factory
                // unless it was set beforehand.
                _voyageNameLayer = PointLayerFactory.Instance().Create(VoyageNameLayerName,
                    out gmPort, new LayerConfigure(GetSymbol(VoyageNameSymbolName),
                        VoyageNameSymbolScale, GetPen(VoyageNameCirclePenName)));
                _voyageNames = (Collection<Geometry>)gmPort;

                // The name labels reuse the port label visibility range.
                LayerConfigure layCon = new LayerConfigure(_voyageNameLayer, VoyageNameLabelColumn, PortLabelMinVisible, PortLabelMaxVisible);
                layCon.HoriAE = HoriAE;
                layCon.VertAE = VertAE;
                layCon.LabelColor = VoyageNameLabelColor;
                layCon.LabelRenderingHint = LabelRenderingHint;
                layCon.LabelSmoothingMode = LabelSmoothingMode;

                _voyageNameLabelLayer = LabelLayerFactory.Instance().Create(VoyageNameLabelLayerName,
                    out gmPort, layCon);
                RegisterLayer(layers, ref registLayers, _voyageNameLabelLayer);

            }
            // When VoyageWithLabel is false and no name layer exists, RegisterLayer gets null,
            // returns false and adds nothing.
            RegisterLayer(layers, ref registLayers, _voyageNameLayer);
        }

        /// <summary>
        /// Toggles the ports, line, ports label and route point layers; the name and name label
        /// layers keep their state. Create must have run, since the ports and line layers are used
        /// without a null check.
        /// </summary>
        public virtual void Enable(bool b)
        {
            _voyagePortsLayer.Enabled = _voyagesLayer.Enabled = b;
            if (_portsLabelLayer != null)
            {
                _portsLabelLayer.Enabled = b;
            }
            if (_voyageRPointLayer != null)
            {
                _voyageRPointLayer.Enabled = b;
            }
        }
    }

    /// <summary>
    /// Supplies its own default layer names, including the two name layer names the base leaves
    /// empty, and makes Clear(id) remove one voyage.
    /// </summary>
    public class SimpleVoyage : BaseVoyage
    {
        /// <summary>
        /// Defaults are set before base.Create, so the base's own defaults never replace the names
        /// filled in here.
        /// </summary>
        public override void Create(LayerCollection layers, ref Dictionary<string, ILayer> registLayers)
        {
            ///Port layer
            if (PortLayerName == "")
            {
                PortLayerName = "SimpleVoyagePortsLayer";
            }
            if (PortsWithLabel && PortsLabelLayerName == "")
            {
                PortsLabelLayerName = "SimpleVoyagePortsLabelLayer";
            }

            ///Voyage layer
            if (VoyageLayerName == "")
            {
                VoyageLayerName = "SimpleVoyageVoyageLayer";
            }

            if (VoyageNameLayerName == "")
            {
                VoyageNameLayerName = "SimpleVoyageName";
            }

            if (VoyageNameLabelLayerName == "")
            {
                VoyageNameLabelLayerName = "SimpleVoyageNameLabelName";
            }

            base.Create(layers, ref registLayers);
        }

        /// <summary>
        /// Replaces any earlier name point that has the same id, so each voyage keeps a single name
        /// point. A voyage created without name labels has no name points.
        /// </summary>
        public void SetVoyageName(string id, float x, float y, string name)
        {
            if (_voyageNames == null)
            {
                return;
            }
            RemovePort(_voyageNames, id);

            CustPoint point = new CustPoint(x, y, id, name);
            _voyageNames.Add(point);
        }
        public override void RemoveVoyageLine(string id)
        {
            base.RemoveVoyageLine(id);
        }
        public override void Clear()
        {
            base.Clear();
        }
        /// <summary>
        /// Removes the voyage's line strings and its name point; ports and route points stay.
        /// </summary>
        public override void Clear(string id)
        {
            RemoveVoyageLine(id);
        }
    }
}
