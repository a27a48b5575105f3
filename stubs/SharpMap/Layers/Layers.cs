// Stand-in for SharpMap: a small working replacement written from this program's calls.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using SharpMap.Data.Providers;
using SharpMap.Geometries;
using SharpMap.Rendering;
using SharpMap.Styles;
using Point = SharpMap.Geometries.Point;

namespace SharpMap.Layers
{
    public interface ILayer
    {
        /// <summary>
        /// The name is read-only here and is set only through the Layer constructor, while
        /// SharpMap's ILayer also lets the name be set afterwards.
        /// </summary>
        string LayerName { get; }

        bool Enabled { get; set; }
    }

    /// <summary>
    /// The map's layers, drawn in this order.
    /// </summary>
    public class LayerCollection : Collection<ILayer>
    {
    }

    /// <summary>
    /// What both layer kinds share: a name, the enabled flag and the zoom range (visible width in
    /// degrees) in which the layer is drawn.
    /// </summary>
    public abstract class Layer : ILayer
    {
        private string _layerName;
        private bool _enabled = true;
        private double _minVisible = 0;
        private double _maxVisible = double.MaxValue;

        protected Layer(string layerName)
        {
            _layerName = layerName;
        }

        public string LayerName
        {
            get { return _layerName; }
        }

        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        public double MinVisible
        {
            get { return _minVisible; }
            set { _minVisible = value; }
        }

        public double MaxVisible
        {
            get { return _maxVisible; }
            set { _maxVisible = value; }
        }

        internal bool IsVisibleAt(double zoom)
        {
            return _enabled && _minVisible <= zoom && zoom <= _maxVisible;
        }

        internal abstract void Render(Graphics g, Map map);
    }

    /// <summary>
    /// Draws its geometries with Style: polygons with Fill and Outline, lines and circles with
    /// Line, points with Symbol (centred, scaled by SymbolScale).
    /// </summary>
    public class VectorLayer : Layer
    {
        private GeometryProvider _dataSource;
        private VectorStyle _style = new VectorStyle();

        public VectorLayer(string layerName)
            : base(layerName)
        {
        }

        public GeometryProvider DataSource
        {
            get { return _dataSource; }
            set { _dataSource = value; }
        }

        public VectorStyle Style
        {
            get { return _style; }
            set { _style = value; }
        }

        internal override void Render(Graphics g, Map map)
        {
            if (_dataSource == null || _style == null)
            {
                return;
            }
            foreach (Geometry geo in _dataSource.Snapshot())
            {
                if (geo is Point)
                {
                    DrawPoint(g, map.WorldToImage(((Point)geo).X, ((Point)geo).Y));
                }
                else if (geo is CustLineString)
                {
                    DrawLine(g, map, ((CustLineString)geo).Vertices);
                }
                else if (geo is Circle)
                {
                    Circle circle = (Circle)geo;
                    if (circle.Center != null && _style.Line != null)
                    {
                        PointF c = map.WorldToImage(circle.Center.X, circle.Center.Y);
                        g.DrawEllipse(_style.Line, c.X - circle.Radius, c.Y - circle.Radius, 2 * circle.Radius, 2 * circle.Radius);
                    }
                }
                else if (geo is ShapeFeature)
                {
                    DrawShape(g, map, (ShapeFeature)geo);
                }
            }
        }

        private void DrawPoint(Graphics g, PointF p)
        {
            if (_style.Symbol == null)
            {
                if (_style.Fill != null)
                {
                    g.FillEllipse(_style.Fill, p.X - 3, p.Y - 3, 6, 6);
                }
                return;
            }
            float w = _style.Symbol.Width * _style.SymbolScale;
            float h = _style.Symbol.Height * _style.SymbolScale;
            g.DrawImage(_style.Symbol, p.X - w / 2, p.Y - h / 2, w, h);
        }

        private void DrawLine(Graphics g, Map map, IList<Point> vertices)
        {
            if (_style.Line == null || vertices.Count < 2)
            {
                return;
            }
            PointF[] pts = new PointF[vertices.Count];
            for (int i = 0; i < pts.Length; i++)
            {
                pts[i] = map.WorldToImage(vertices[i].X, vertices[i].Y);
            }
            g.DrawLines(_style.Line, pts);
        }

        private void DrawShape(Graphics g, Map map, ShapeFeature shape)
        {
            if (!shape.IsPolygon)
            {
                foreach (Point[] part in shape.Parts)
                {
                    DrawLine(g, map, part);
                }
                return;
            }
            using (GraphicsPath path = new GraphicsPath(FillMode.Alternate))
            {
                foreach (Point[] ring in shape.Parts)
                {
                    if (ring.Length < 3)
                    {
                        continue;
                    }
                    PointF[] pts = new PointF[ring.Length];
                    for (int i = 0; i < pts.Length; i++)
                    {
                        pts[i] = map.WorldToImage(ring[i].X, ring[i].Y);
                    }
                    path.AddPolygon(pts);
                }
                if (_style.Fill != null)
                {
                    g.FillPath(_style.Fill, path);
                }
                if (_style.Outline != null)
                {
                    g.DrawPath(_style.Outline, path);
                }
            }
        }
    }

    /// <summary>
    /// Writes the LabelColumn value of each point of its data source with Style. With
    /// Style.CollisionDetection, LabelFilter (or the thorough check) drops overlapping labels.
    /// </summary>
    public class LabelLayer : Layer
    {
        private GeometryProvider _dataSource;
        private string _labelColumn;
        private LabelStyle _style = new LabelStyle();
        private LabelCollisionDetection.LabelFilterMethod _labelFilter;

        public LabelLayer(string layerName)
            : base(layerName)
        {
        }

        public GeometryProvider DataSource
        {
            get { return _dataSource; }
            set { _dataSource = value; }
        }

        public string LabelColumn
        {
            get { return _labelColumn; }
            set { _labelColumn = value; }
        }

        public LabelStyle Style
        {
            get { return _style; }
            set { _style = value; }
        }

        public LabelCollisionDetection.LabelFilterMethod LabelFilter
        {
            get { return _labelFilter; }
            set { _labelFilter = value; }
        }

        internal override void Render(Graphics g, Map map)
        {
            if (_dataSource == null || _style == null)
            {
                return;
            }
            Font font = _style.Font ?? SystemFonts.DefaultFont;
            List<KeyValuePair<string, RectangleF>> labels = new List<KeyValuePair<string, RectangleF>>();
            foreach (Geometry geo in _dataSource.Snapshot())
            {
                Point anchor = geo is Circle ? ((Circle)geo).Center : geo as Point;
                object value = geo.GetValue(_labelColumn);
                string text = value == null ? null : value.ToString();
                if (anchor == null || string.IsNullOrEmpty(text))
                {
                    continue;
                }
                PointF p = map.WorldToImage(anchor.X, anchor.Y);
                SizeF size = g.MeasureString(text, font);
                labels.Add(new KeyValuePair<string, RectangleF>(text, new RectangleF(Place(p, size), size)));
            }
            // Labels are filtered only when CollisionDetection is set. Here a null LabelFilter
            // falls back to the thorough check, whereas SharpMap's LabelLayer starts with the
            // simple collision check as its filter.
            if (_style.CollisionDetection)
            {
                (_labelFilter ?? LabelCollisionDetection.ThoroughCollisionDetection)(labels);
            }
            using (Brush brush = new SolidBrush(_style.ForeColor))
            {
                foreach (KeyValuePair<string, RectangleF> label in labels)
                {
                    g.DrawString(label.Key, font, brush, label.Value.Location);
                }
            }
        }

        /// <summary>
        /// The top-left corner of a label of this size: the alignments say on which side of the
        /// point the label lies (Left, Center, Right; Top, Middle, Bottom).
        /// </summary>
        private PointF Place(PointF p, SizeF size)
        {
            float x = p.X - size.Width / 2;
            float y = p.Y - size.Height / 2;
            switch (_style.HorizontalAlignment)
            {
                case LabelStyle.HorizontalAlignmentEnum.Left:
                    x = p.X - size.Width;
                    break;
                case LabelStyle.HorizontalAlignmentEnum.Right:
                    x = p.X;
                    break;
            }
            switch (_style.VerticalAlignment)
            {
                case LabelStyle.VerticalAlignmentEnum.Top:
                    y = p.Y - size.Height;
                    break;
                case LabelStyle.VerticalAlignmentEnum.Bottom:
                    y = p.Y;
                    break;
            }
            return new PointF(x, y);
        }
    }
}
