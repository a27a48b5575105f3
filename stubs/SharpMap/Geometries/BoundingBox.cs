// Stand-in for SharpMap: a small working replacement written from this program's calls.
using System;
using System.Collections.Generic;

namespace SharpMap.Geometries
{
    /// <summary>
    /// An axis-aligned box in degrees. The program uses null for "no box".
    /// </summary>
    public class BoundingBox
    {
        private readonly double _minX;
        private readonly double _minY;
        private readonly double _maxX;
        private readonly double _maxY;

        internal BoundingBox(double minX, double minY, double maxX, double maxY)
        {
            _minX = minX;
            _minY = minY;
            _maxX = maxX;
            _maxY = maxY;
        }

        public double Width
        {
            get { return _maxX - _minX; }
        }

        internal double Height
        {
            get { return _maxY - _minY; }
        }

        internal Point Center
        {
            get { return new Point((_minX + _maxX) / 2, (_minY + _maxY) / 2); }
        }

        /// <summary>
        /// The box covering both boxes; a null other gives this box. The flag has no effect here.
        /// </summary>
        public BoundingBox Join(BoundingBox other, bool b)
        {
            if (other == null)
            {
                return this;
            }
            return new BoundingBox(Math.Min(_minX, other._minX), Math.Min(_minY, other._minY),
                Math.Max(_maxX, other._maxX), Math.Max(_maxY, other._maxY));
        }

        /// <summary>
        /// The box grown by amount degrees on every side. The flag has no effect here.
        /// </summary>
        public BoundingBox Grow(double amount, bool b)
        {
            return new BoundingBox(_minX - amount, _minY - amount, _maxX + amount, _maxY + amount);
        }

        /// <summary>
        /// The box of the points, or null when there are none.
        /// </summary>
        internal static BoundingBox Of(IEnumerable<Point> points)
        {
            BoundingBox box = null;
            foreach (Point p in points)
            {
                BoundingBox one = new BoundingBox(p.X, p.Y, p.X, p.Y);
                box = one.Join(box, true);
            }
            return box;
        }
    }
}
