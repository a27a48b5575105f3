// Stand-in for SharpMap: a small working replacement written from this program's calls.
using System.Drawing;

namespace SharpMap.Styles
{
    /// <summary>
    /// How a VectorLayer draws: polygons with Fill and Outline, lines with Line, points with
    /// Symbol scaled by SymbolScale (a dot in Fill when there is no symbol).
    /// </summary>
    public class VectorStyle
    {
        private Brush _fill = new SolidBrush(Color.LightGray);
        private Pen _outline = new Pen(Color.Gray, 1);
        private Pen _line = new Pen(Color.Black, 1);
        private Bitmap _symbol;
        private float _symbolScale = 1;

        public Brush Fill
        {
            get { return _fill; }
            set { _fill = value; }
        }

        public Pen Outline
        {
            get { return _outline; }
            set { _outline = value; }
        }

        public Pen Line
        {
            get { return _line; }
            set { _line = value; }
        }

        public Bitmap Symbol
        {
            get { return _symbol; }
            set { _symbol = value; }
        }

        public float SymbolScale
        {
            get { return _symbolScale; }
            set { _symbolScale = value; }
        }
    }

    /// <summary>
    /// How a LabelLayer writes. The alignments say on which side of its point a label lies.
    /// </summary>
    public class LabelStyle
    {
        public enum HorizontalAlignmentEnum
        {
            Left,
            Center,
            Right
        }

        public enum VerticalAlignmentEnum
        {
            Top,
            Middle,
            Bottom
        }

        private Color _foreColor = Color.Black;
        private Font _font = SystemFonts.DefaultFont;
        private HorizontalAlignmentEnum _horizontalAlignment = HorizontalAlignmentEnum.Center;
        private VerticalAlignmentEnum _verticalAlignment = VerticalAlignmentEnum.Middle;
        private bool _collisionDetection;

        public Color ForeColor
        {
            get { return _foreColor; }
            set { _foreColor = value; }
        }

        public Font Font
        {
            get { return _font; }
            set { _font = value; }
        }

        public HorizontalAlignmentEnum HorizontalAlignment
        {
            get { return _horizontalAlignment; }
            set { _horizontalAlignment = value; }
        }

        public VerticalAlignmentEnum VerticalAlignment
        {
            get { return _verticalAlignment; }
            set { _verticalAlignment = value; }
        }

        public bool CollisionDetection
        {
            get { return _collisionDetection; }
            set { _collisionDetection = value; }
        }
    }
}
