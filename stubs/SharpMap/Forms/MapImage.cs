// Stand-in for SharpMap: a small working replacement written from this program's calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SharpMap.Data;
using SharpMap.Geometries;
using SharpMap.Layers;
using Point = SharpMap.Geometries.Point;

namespace SharpMap.Forms
{
    /// <summary>
    /// A control that shows a Map and lets the user move around it with the active tool. Its
    /// mouse events carry the world point under the mouse along with the MouseEventArgs.
    /// </summary>
    public class MapImage : Control, ISupportInitialize
    {
        /// <summary>
        /// None pans by dragging; ZoomIn, ZoomOut and Center act on a click; with Ruler each
        /// right-button press adds a measure point. A click with None, SelectPoint or
        /// DesignVoyage queries the layers of AutoQueryLayerMap.
        /// </summary>
        public enum Tools
        {
            None,
            ZoomIn,
            ZoomOut,
            Center,
            SelectPoint,
            Ruler,
            DesignVoyage
        }

        public delegate void MouseEventHandler(Point worldPos, System.Windows.Forms.MouseEventArgs imagePos);

        public delegate void MapQueryHandler(System.Drawing.Point location, FeatureDataTable data);

        public delegate void MapMeasureHandler(System.Windows.Forms.MouseEventArgs e, double segmentLength);

        /// <summary>
        /// A press and release closer than this many pixels is a click, not a drag.
        /// </summary>
        private const int ClickTolerance = 3;

        /// <summary>
        /// Mean earth radius in nautical miles.
        /// </summary>
        private const double EarthRadiusNm = 3440.065;

        private Map _map;
        private Tools _activeTool = Tools.None;
        private bool _measuring;
        private List<Point> _measurePoints = new List<Point>();
        private bool _limitCenter;
        private Dictionary<int, int> _autoQueryLayerMap = new Dictionary<int, int>();
        private double _fineZoomFactor = 10;
        private int _queryLayerIndex;
        private double _wheelZoomMagnitude = 2;
        private System.Drawing.Point _downPos;
        private bool _panning;
        private Point _panCenter;

        public new event MouseEventHandler MouseMove;
        public new event MouseEventHandler MouseDown;
        public new event MouseEventHandler MouseUp;
        public new event MouseEventHandler MouseDoubleClick;
        public event MapQueryHandler MapQueried;
        public event MapMeasureHandler MapMeasured;

        public MapImage()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint
                | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        /// <summary>
        /// The map shown; null (before the program's Init) shows the control's BackColor.
        /// </summary>
        public Map Map
        {
            get { return _map; }
            set
            {
                _map = value;
                if (_map != null)
                {
                    _map.Size = ClientSize;
                }
                Invalidate();
            }
        }

        /// <summary>
        /// Leaving the Ruler ends any measuring.
        /// </summary>
        public Tools ActiveTool
        {
            get { return _activeTool; }
            set
            {
                if (_activeTool == Tools.Ruler && value != Tools.Ruler)
                {
                    Measuring = false;
                }
                _activeTool = value;
                Cursor = value == Tools.None ? Cursors.Hand : Cursors.Cross;
            }
        }

        /// <summary>
        /// Turning measuring off forgets the measure points.
        /// </summary>
        public bool Measuring
        {
            get { return _measuring; }
            set
            {
                _measuring = value;
                if (!value)
                {
                    _measurePoints.Clear();
                }
            }
        }

        /// <summary>
        /// The world points added with the Ruler since measuring started.
        /// </summary>
        public List<Point> MeasurePoints
        {
            get { return _measurePoints; }
        }

        /// <summary>
        /// When set, ClipCenter keeps the view inside -180..180 and -90..90.
        /// </summary>
        public bool LimitCenter
        {
            get { return _limitCenter; }
            set { _limitCenter = value; }
        }

        /// <summary>
        /// Layer index to click tolerance in pixels, for the layers a click queries. Never null.
        /// </summary>
        public Dictionary<int, int> AutoQueryLayerMap
        {
            get { return _autoQueryLayerMap; }
            set { _autoQueryLayerMap = value ?? new Dictionary<int, int>(); }
        }

        /// <summary>
        /// With Ctrl held, a wheel step zooms this many times more finely.
        /// </summary>
        public double FineZoomFactor
        {
            get { return _fineZoomFactor; }
            set { _fineZoomFactor = value; }
        }

        /// <summary>
        /// Kept for the designer; queries use AutoQueryLayerMap.
        /// </summary>
        public int QueryLayerIndex
        {
            get { return _queryLayerIndex; }
            set { _queryLayerIndex = value; }
        }

        /// <summary>
        /// The factor one wheel step zooms by.
        /// </summary>
        public double WheelZoomMagnitude
        {
            get { return _wheelZoomMagnitude; }
            set { _wheelZoomMagnitude = value; }
        }

        /// <summary>
        /// The center to use for the current zoom: with LimitCenter, moved so the view stays
        /// inside the world (centred on an axis the view is wider than the world).
        /// </summary>
        public Point ClipCenter(Point center)
        {
            if (!_limitCenter || _map == null)
            {
                return center;
            }
            return new Point(Clip(center.X, _map.Zoom / 2, 180), Clip(center.Y, _map.ViewHeight / 2, 90));
        }

        /// <summary>
        /// Centres the view on the box and zooms so that all of it shows.
        /// </summary>
        public void ZoomToBox(BoundingBox box)
        {
            if (_map == null || box == null)
            {
                return;
            }
            _map.Zoom = Math.Max(box.Width, box.Height * _map.Size.Width / _map.Size.Height);
            _map.Center = ClipCenter(box.Center);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected override void OnResize(EventArgs e)
        {
            if (_map != null)
            {
                _map.Size = ClientSize;
            }
            base.OnResize(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (_map == null)
            {
                e.Graphics.Clear(BackColor);
            }
            else
            {
                _map.Render(e.Graphics);
            }
            base.OnPaint(e);
        }

        protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (_map == null)
            {
                return;
            }
            Focus();
            _downPos = e.Location;
            Point world = _map.ImageToWorld(e.X, e.Y);
            if (e.Button == MouseButtons.Left && _activeTool == Tools.None)
            {
                _panning = true;
                _panCenter = _map.Center;
            }
            else if (e.Button == MouseButtons.Right && _activeTool == Tools.Ruler)
            {
                AddMeasurePoint(world, e);
            }
            if (MouseDown != null)
            {
                MouseDown(world, e);
            }
        }

        protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_map == null)
            {
                return;
            }
            if (_panning)
            {
                double ps = _map.PixelSize;
                _map.Center = ClipCenter(new Point(_panCenter.X - (e.X - _downPos.X) * ps, _panCenter.Y + (e.Y - _downPos.Y) * ps));
                Refresh();
            }
            if (MouseMove != null)
            {
                MouseMove(_map.ImageToWorld(e.X, e.Y), e);
            }
        }

        protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (_map == null)
            {
                return;
            }
            Point world = _map.ImageToWorld(e.X, e.Y);
            if (e.Button == MouseButtons.Left)
            {
                _panning = false;
                if (Math.Abs(e.X - _downPos.X) <= ClickTolerance && Math.Abs(e.Y - _downPos.Y) <= ClickTolerance)
                {
                    ClickAt(world, e);
                }
            }
            if (MouseUp != null)
            {
                MouseUp(world, e);
            }
        }

        protected override void OnMouseDoubleClick(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            if (_map != null && MouseDoubleClick != null)
            {
                MouseDoubleClick(_map.ImageToWorld(e.X, e.Y), e);
            }
        }

        /// <summary>
        /// Each wheel step zooms by WheelZoomMagnitude (finely with Ctrl), keeping the point
        /// under the mouse in place.
        /// </summary>
        protected override void OnMouseWheel(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if (_map == null)
            {
                return;
            }
            double step = _wheelZoomMagnitude;
            if ((ModifierKeys & Keys.Control) != 0)
            {
                step = 1 + (step - 1) / _fineZoomFactor;
            }
            Point world = _map.ImageToWorld(e.X, e.Y);
            _map.Zoom = _map.Zoom * Math.Pow(step, -e.Delta / 120.0);
            double ps = _map.PixelSize;
            _map.Center = ClipCenter(new Point(world.X - (e.X - _map.Size.Width / 2.0) * ps, world.Y + (e.Y - _map.Size.Height / 2.0) * ps));
            Refresh();
        }

        /// <summary>
        /// A left click: ZoomIn and ZoomOut centre on the point and halve or double the zoom,
        /// Center centres on it, and the other tools except Ruler query.
        /// </summary>
        private void ClickAt(Point world, System.Windows.Forms.MouseEventArgs e)
        {
            switch (_activeTool)
            {
                case Tools.ZoomIn:
                case Tools.ZoomOut:
                    _map.Zoom = _activeTool == Tools.ZoomIn ? _map.Zoom / 2 : _map.Zoom * 2;
                    _map.Center = ClipCenter(world);
                    Refresh();
                    break;
                case Tools.Center:
                    _map.Center = ClipCenter(world);
                    Refresh();
                    break;
                case Tools.Ruler:
                    break;
                default:
                    Query(e);
                    break;
            }
        }

        /// <summary>
        /// Raises MapQueried with every point of the AutoQueryLayerMap layers (enabled and
        /// visible at this zoom) within the layer's tolerance of the click, nearest first.
        /// </summary>
        private void Query(System.Windows.Forms.MouseEventArgs e)
        {
            List<KeyValuePair<double, Geometry>> hits = new List<KeyValuePair<double, Geometry>>();
            foreach (KeyValuePair<int, int> item in _autoQueryLayerMap)
            {
                if (item.Key < 0 || item.Key >= _map.Layers.Count)
                {
                    continue;
                }
                VectorLayer layer = _map.Layers[item.Key] as VectorLayer;
                if (layer == null || layer.DataSource == null || !layer.IsVisibleAt(_map.Zoom))
                {
                    continue;
                }
                foreach (Geometry geo in layer.DataSource.Snapshot())
                {
                    Point p = geo as Point;
                    if (p == null)
                    {
                        continue;
                    }
                    PointF ip = _map.WorldToImage(p.X, p.Y);
                    double d = Math.Sqrt((ip.X - e.X) * (ip.X - e.X) + (ip.Y - e.Y) * (ip.Y - e.Y));
                    if (d <= item.Value)
                    {
                        hits.Add(new KeyValuePair<double, Geometry>(d, geo));
                    }
                }
            }
            if (hits.Count == 0 || MapQueried == null)
            {
                return;
            }
            FeatureDataTable table = new FeatureDataTable();
            table.Columns.Add("ID");
            table.Columns.Add("Name");
            foreach (KeyValuePair<double, Geometry> hit in hits.OrderBy(h => h.Key))
            {
                table.Rows.Add(hit.Value.GetValue("ID"), hit.Value.GetValue("Name"));
            }
            MapQueried(e.Location, table);
        }

        /// <summary>
        /// Starts measuring if needed, adds the point and raises MapMeasured with the great-circle
        /// length in nautical miles of the segment it ends.
        /// </summary>
        private void AddMeasurePoint(Point world, System.Windows.Forms.MouseEventArgs e)
        {
            if (!_measuring)
            {
                _measurePoints.Clear();
                _measuring = true;
            }
            _measurePoints.Add(world);
            int count = _measurePoints.Count;
            if (count >= 2 && MapMeasured != null)
            {
                MapMeasured(e, GreatCircleNm(_measurePoints[count - 2], world));
            }
        }

        private static double GreatCircleNm(Point a, Point b)
        {
            double lat1 = a.Y * Math.PI / 180;
            double lat2 = b.Y * Math.PI / 180;
            double dLat = lat2 - lat1;
            double dLon = (b.X - a.X) * Math.PI / 180;
            double h = Math.Sin(dLat / 2) * Math.Sin(dLat / 2)
                + Math.Cos(lat1) * Math.Cos(lat2) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            return 2 * EarthRadiusNm * Math.Asin(Math.Min(1, Math.Sqrt(h)));
        }

        /// <summary>
        /// The value moved into -limit + half .. limit - half, or 0 when half reaches the limit.
        /// </summary>
        private static double Clip(double value, double half, double limit)
        {
            if (half >= limit)
            {
                return 0;
            }
            return Math.Max(-limit + half, Math.Min(limit - half, value));
        }
    }
}
