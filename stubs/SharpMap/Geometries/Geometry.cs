// Stand-in for SharpMap: a small working replacement written from this program's calls.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace SharpMap.Geometries
{
    /// <summary>
    /// Base of everything a data source holds. World units are degrees: X is longitude, Y is
    /// latitude.
    /// </summary>
    public abstract class Geometry
    {
        /// <summary>
        /// The attribute value for a column ("ID" and "Name" for the program's own geometries),
        /// or null when the geometry has none.
        /// </summary>
        internal virtual object GetValue(string column)
        {
            return null;
        }
    }

    public class Point : Geometry
    {
        private double _x;
        private double _y;

        public Point(double x, double y)
        {
            _x = x;
            _y = y;
        }

        public double X
        {
            get { return _x; }
            set { _x = value; }
        }

        public double Y
        {
            get { return _y; }
            set { _y = value; }
        }
    }

    /// <summary>
    /// A point with an id and a name. Two CustPoints are equal when their ids are equal, so a
    /// probe built from an id finds the stored point.
    /// </summary>
    public class CustPoint : Point
    {
        private string _id;
        private string _name;

        public CustPoint(string id)
            : this(0, 0, id, null)
        {
        }

        public CustPoint(double x, double y, string id)
            : this(x, y, id, null)
        {
        }

        public CustPoint(double x, double y, string id, string name)
            : base(x, y)
        {
            _id = id;
            _name = name;
        }

        public CustPoint(CustPoint p)
            : this(p.X, p.Y, p.Id, p.Name)
        {
        }

        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public override bool Equals(object obj)
        {
            CustPoint other = obj as CustPoint;
            return other != null && other.Id == Id;
        }

        public override int GetHashCode()
        {
            return Id == null ? 0 : Id.GetHashCode();
        }

        internal override object GetValue(string column)
        {
            return Attributes.Of(column, _id, _name);
        }
    }

    /// <summary>
    /// A line with an id. Equal to any other CustLineString with the same id, so every piece of
    /// a split line matches a probe built from the id.
    /// </summary>
    public class CustLineString : Geometry
    {
        private string _id;
        private Collection<Point> _vertices = new Collection<Point>();

        public CustLineString(string id)
        {
            _id = id;
        }

        public string Id
        {
            get { return _id; }
        }

        public Collection<Point> Vertices
        {
            get { return _vertices; }
            set { _vertices = value ?? new Collection<Point>(); }
        }

        public Collection<CustPoint> CustVertices
        {
            set
            {
                _vertices = new Collection<Point>();
                if (value != null)
                {
                    foreach (CustPoint p in value)
                    {
                        _vertices.Add(p);
                    }
                }
            }
        }

        /// <summary>
        /// The box of the vertices, or null when there are none.
        /// </summary>
        public BoundingBox GetBoundingBox()
        {
            return BoundingBox.Of(_vertices);
        }

        public override bool Equals(object obj)
        {
            CustLineString other = obj as CustLineString;
            return other != null && other.Id == Id;
        }

        public override int GetHashCode()
        {
            return Id == null ? 0 : Id.GetHashCode();
        }

        internal override object GetValue(string column)
        {
            return Attributes.Of(column, _id, null);
        }
    }

    /// <summary>
    /// A circle of a fixed radius in pixels around a point, equal to any other Circle with the
    /// same id.
    /// </summary>
    public class Circle : Geometry
    {
        private string _id;
        private CustPoint _center;
        private int _radius;

        public Circle(string id)
            : this(id, null, 0)
        {
        }

        public Circle(string id, CustPoint center, int radius)
        {
            _id = id;
            _center = center;
            _radius = radius;
        }

        public string Id
        {
            get { return _id; }
        }

        internal CustPoint Center
        {
            get { return _center; }
        }

        internal int Radius
        {
            get { return _radius; }
        }

        public override bool Equals(object obj)
        {
            Circle other = obj as Circle;
            return other != null && other.Id == Id;
        }

        public override int GetHashCode()
        {
            return Id == null ? 0 : Id.GetHashCode();
        }

        internal override object GetValue(string column)
        {
            return Attributes.Of(column, _id, null);
        }
    }

    /// <summary>
    /// A feature read from a shapefile: polygon rings or line parts, with its attributes.
    /// </summary>
    internal class ShapeFeature : Geometry
    {
        internal bool IsPolygon;
        internal List<Point[]> Parts = new List<Point[]>();
        internal Dictionary<string, object> Values = new Dictionary<string, object>(System.StringComparer.OrdinalIgnoreCase);

        internal override object GetValue(string column)
        {
            object value;
            return column != null && Values.TryGetValue(column, out value) ? value : null;
        }
    }

    internal static class Attributes
    {
        /// <summary>
        /// The columns the program reads: "ID" and "Name".
        /// </summary>
        internal static object Of(string column, string id, string name)
        {
            if (string.Equals(column, "ID", System.StringComparison.OrdinalIgnoreCase))
            {
                return id;
            }
            if (string.Equals(column, "Name", System.StringComparison.OrdinalIgnoreCase))
            {
                return name;
            }
            return null;
        }
    }
}
