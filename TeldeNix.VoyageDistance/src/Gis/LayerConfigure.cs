/*
 * Holds the drawing settings that the layer factories read. These cover the symbol bitmap and its
 * scale, the line pen and the visibility range. For label layers they also cover the parent layer,
 * column, alignment, color and font size. Int32.MinValue in either visibility bound stands for
 * unset, and the factories skip such a bound. The constructors fill different subsets, so any
 * field a constructor leaves alone keeps its initializer or stays null.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SharpMap.Data;
using SharpMap.Data.Providers;
using SharpMap.Geometries;
using SharpMap.Layers;
using SharpMap.Rendering;
using SharpMap.Styles;
using System.Drawing.Text;
using System.Drawing.Drawing2D;

namespace TeldeNix.VoyageDistance.Gis
{
    public class LayerConfigure
    {
        Bitmap _symbol;
        float _scale = 0.8f;
        /// <summary>
        /// Int32.MinValue marks a visibility bound as unset, and the factories apply only other
        /// values; the same holds for the minimum below.
        /// </summary>
        int _maxvisible = Int32.MinValue;
        int _minvisible = Int32.MinValue;
        Pen _pen;
        VectorLayer _parentLayer;
        /// <summary>
        /// Column of the parent layer's data that labels show, "Name" unless a constructor or the
        /// setter changes it.
        /// </summary>
        string _column = "Name";
        SharpMap.Styles.LabelStyle.HorizontalAlignmentEnum _horiAE;
        SharpMap.Styles.LabelStyle.VerticalAlignmentEnum _vertAE;
        Color _labelColor = Color.Yellow;
        TextRenderingHint _labelRenderingHint = TextRenderingHint.AntiAlias;
        SmoothingMode _labelSmoothingMode = SmoothingMode.AntiAlias;
        int _fontSize = 12;

        /// <summary>
        /// Setting null disposes the old bitmap. Replacing it with another bitmap does not dispose
        /// the old one.
        /// </summary>
        public Bitmap Symbol
        {
            set
            {
                if (_symbol != value)
                {
                    if (value == null && _symbol != null)
                    {
                        _symbol.Dispose();
                    }
                    _symbol = value;
                }
            }
            get
            {
                return _symbol;
            }
        }

        public float Scale
        {
            set
            {
                _scale = value;
            }
            get
            {
                return _scale;
            }
        }

        public int Maxvisible
        {
            set
            {
                _maxvisible = value;
            }
            get
            {
                return _maxvisible;
            }
        }

        public int Minvisible
        {
            set
            {
                _minvisible = value;
            }
            get
            {
                return _minvisible;
            }
        }

        /// <summary>
        /// Same disposal rule as Symbol: only a change to null disposes the old pen.
        /// </summary>
        public Pen Pen
        {
            set
            {
                if (_pen != value)
                {
                    if (value == null && _pen != null)
                    {
                        _pen.Dispose();
                    }
                    _pen = value;
                }
            }
            get
            {
                return _pen;
            }
        }

        public VectorLayer ParentLayer
        {
            set
            {
                _parentLayer = value;
            }
            get
            {
                return _parentLayer;
            }
        }

        public string Column
        {
            get
            {
                return _column;
            }
            set
            {
                _column = value;
            }
        }

        public SharpMap.Styles.LabelStyle.HorizontalAlignmentEnum HoriAE
        {
            get
            {
                return _horiAE;
            }
            set
            {
                _horiAE = value;
            }
        }

        public SharpMap.Styles.LabelStyle.VerticalAlignmentEnum VertAE
        {
            get
            {
                return _vertAE;
            }
            set
            {
                _vertAE = value;
            }
        }

        public Color LabelColor
        {
            set
            {
                _labelColor = value;
            }
            get
            {
                return _labelColor;
            }
        }

        public TextRenderingHint LabelRenderingHint
        {
            set
            {
                _labelRenderingHint = value;
            }
            get
            {
                return _labelRenderingHint;
            }
        }

        public SmoothingMode LabelSmoothingMode
        {
            set
            {
                _labelSmoothingMode = value;
            }
            get
            {
                return _labelSmoothingMode;
            }
        }

        public int FontSize
        {
            set
            {
                _fontSize = value;
            }
            get
            {
                return _fontSize;
            }
        }

        /// <summary>
        /// Gives a new 5x5 bitmap as symbol and a 1-pixel blue pen, so a factory handed no
        /// configure still has a symbol and a line style.
        /// </summary>
        public LayerConfigure()
        {
            _symbol = new System.Drawing.Bitmap(5, 5);
            _scale = 0.8f;
            _pen = new Pen(Color.Blue, 1);
        }

        /// <summary>
        /// The shorter Bitmap overloads all lead to the four-argument constructor, which fills
        /// missing bounds with Int32.MinValue and the scale with 0.8. That constructor sets no pen,
        /// so Pen stays null unless the pen overload supplies one.
        /// </summary>
        public LayerConfigure(Bitmap symbol)
            : this(symbol, 0.8f)
        {
        }

        public LayerConfigure(Bitmap symbol, float scale)
            : this(symbol, Int32.MinValue, scale, Int32.MinValue)
        {
        }

        public LayerConfigure(Bitmap symbol, float scale, Pen pen)
            : this(symbol, Int32.MinValue, scale, Int32.MinValue)
        {
            _pen = pen;
        }

        /// <summary>
        /// An int after the scale is the maximum bound; in the next overload an int before the
        /// scale is the minimum bound.
        /// </summary>
        public LayerConfigure(Bitmap symbol, float scale, int maxvisible)
            : this(symbol, Int32.MinValue, scale, maxvisible)
        {
        }

        public LayerConfigure(Bitmap symbol, int minvisible,float scale)
            : this(symbol, minvisible, scale, Int32.MinValue)
        {
        }

        public LayerConfigure(Bitmap symbol,int minvisible, float scale, int maxvisible)
        {
            _symbol = symbol;
            _minvisible = minvisible;
            _scale = scale;
            _maxvisible = maxvisible;
        }

        /// <summary>
        /// Only the pen is set, so Symbol stays null and PointLayerFactory applies no symbol.
        /// </summary>
        public LayerConfigure(Pen pen)
        {
            _pen = pen;
        }

        /// <summary>
        /// The cast throws InvalidCastException when the parent is not a VectorLayer. A null parent
        /// passes, but it makes LabelLayerFactory return null later. Symbol and Pen stay null here.
        /// </summary>
        public LayerConfigure(ILayer parent, string column)
        {
            _parentLayer = (VectorLayer)parent;
            _column = column;
        }

        /// <summary>
        /// Same as above, with explicit visibility bounds; pass Int32.MinValue to leave either
        /// bound unset.
        /// </summary>
        public LayerConfigure(ILayer parent, string column,int minvisible,int maxvisible)
        {
            _parentLayer = (VectorLayer)parent;
            _column = column;
            _minvisible = minvisible;
            _maxvisible = maxvisible;
        }
    }
}
