// Stand-in for SharpMap: a small working replacement written from this program's calls.
using System;
using System.Drawing;
using SharpMap.Geometries;
using SharpMap.Layers;
using Point = SharpMap.Geometries.Point;

namespace SharpMap
{
    /// <summary>
    /// The view of the world: Center and Zoom (the visible width in degrees) map world degrees
    /// linearly to image pixels, with the same scale on both axes and Y pointing up.
    /// </summary>
    public class Map
    {
        private Point _center = new Point(0, 0);
        private double _zoom = 360;
        private double _minimumZoom = 1e-6;
        private double _maximumZoom = double.MaxValue;
        private LayerCollection _layers = new LayerCollection();
        private Color _backColor = Color.White;
        private Size _size = new Size(1, 1);

        public Point Center
        {
            get { return _center; }
            set { _center = value; }
        }

        /// <summary>
        /// The visible width in degrees, held between MinimumZoom and MaximumZoom.
        /// </summary>
        public double Zoom
        {
            get { return _zoom; }
            set { _zoom = Math.Max(_minimumZoom, Math.Min(_maximumZoom, value)); }
        }

        public double MinimumZoom
        {
            get { return _minimumZoom; }
            set
            {
                _minimumZoom = value;
                Zoom = _zoom;
            }
        }

        public double MaximumZoom
        {
            get { return _maximumZoom; }
            set
            {
                _maximumZoom = value;
                Zoom = _zoom;
            }
        }

        public LayerCollection Layers
        {
            get { return _layers; }
        }

        public Color BackColor
        {
            get { return _backColor; }
            set { _backColor = value; }
        }

        /// <summary>
        /// The image size in pixels, kept by the control that shows the map.
        /// </summary>
        internal Size Size
        {
            get { return _size; }
            set { _size = new Size(Math.Max(1, value.Width), Math.Max(1, value.Height)); }
        }

        /// <summary>
        /// Degrees per pixel.
        /// </summary>
        internal double PixelSize
        {
            get { return _zoom / _size.Width; }
        }

        /// <summary>
        /// The visible height in degrees.
        /// </summary>
        internal double ViewHeight
        {
            get { return PixelSize * _size.Height; }
        }

        internal PointF WorldToImage(double x, double y)
        {
            double ps = PixelSize;
            return new PointF((float)((x - _center.X) / ps + _size.Width / 2.0),
                (float)(_size.Height / 2.0 - (y - _center.Y) / ps));
        }

        internal Point ImageToWorld(double px, double py)
        {
            double ps = PixelSize;
            return new Point(_center.X + (px - _size.Width / 2.0) * ps,
                _center.Y - (py - _size.Height / 2.0) * ps);
        }

        /// <summary>
        /// Draws the background, then every enabled layer in order whose visible range holds the
        /// zoom.
        /// </summary>
        internal void Render(Graphics g)
        {
            g.Clear(_backColor);
            foreach (ILayer item in _layers)
            {
                Layer layer = item as Layer;
                if (layer != null && layer.IsVisibleAt(_zoom))
                {
                    layer.Render(g, this);
                }
            }
        }
    }
}
