/*
 * Holds default drawing styles for map layers: a background color plus brushes, pens and fonts for
 * countries, rivers and cities. Each instance creates its own brush, pen and font objects. Only
 * the background color, country fill, country outline and river line can be read or replaced
 * through properties.
 */
using System.Drawing;

namespace TeldeNix.VoyageDistance.Gis
{
    public class MapColorConfig
    {
        public MapColorConfig()
        { }

        private Color _mapBackColor = Color.LightGreen;

        public Color MapBackColor
        {
            get { return _mapBackColor; }
            set { _mapBackColor = value; }
        }

        /// <summary>
        /// The three-argument FromArgb gives an opaque gray-green fill.
        /// </summary>
        private Brush _countryFill = new SolidBrush(Color.FromArgb(200, 210, 200));

        public Brush CountryFill
        {
            get { return _countryFill; }
            set { _countryFill = value; }
        }

        private bool _contryEnableOutline = true;

        /// <summary>
        /// The 0.2 width is measured in the page units of whatever Graphics draws with it.
        /// </summary>
        private Pen _countryOutline = new Pen(Color.FromArgb(100, 100, 100), 0.2f);

        public Pen CountryOutline
        {
            get { return _countryOutline; }
            set { _countryOutline = value; }
        }

        private bool _countryLabelEnable = false;

        private Color _countryLabelForeColor = System.Drawing.Color.White;

        private Font _countryLabelFont = new Font(FontFamily.GenericSerif, 12);

        /// <summary>
        /// Alpha 128 draws the label background in red at about half opacity.
        /// </summary>
        private Brush _countryLabelBackColor = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(128, 255, 0, 0));

        private Pen _riverLine = new Pen(System.Drawing.Color.FromArgb(150, 150, 150), 0.1f);

        public Pen RiverLine
        {
            get { return _riverLine; }
            set { _riverLine = value; }
        }

        private bool _cityEnable = true;

        private bool _cityLabelEnable = false;

        private System.Drawing.Color _cityLabelForeColor = System.Drawing.Color.Black;

        private System.Drawing.Font _cityLabelFont = new System.Drawing.Font(System.Drawing.FontFamily.GenericSerif, 11);
    }
}
