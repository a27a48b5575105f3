/*
 * Shows a bold one-line name above an indented description; FuncName and FuncDes read and write
 * the two labels' text.
 */
using System.Drawing;
using System.Windows.Forms;

namespace TeldeNix.VoyageDistance.Controls
{
    /// <summary>
    /// A heading band: the function's name in bold over its description.
    /// </summary>
    public class FunctionTip : UserControl
    {
        private Label nameLabel = new Label();
        private Label desLabel = new Label();

        public FunctionTip()
        {
            nameLabel.Dock = DockStyle.Top;
            nameLabel.Height = 20;
            nameLabel.Font = new Font(Font, FontStyle.Bold);
            desLabel.Dock = DockStyle.Fill;
            desLabel.Padding = new Padding(12, 0, 0, 0);
            // The Fill label goes in first because docking starts from the last-added control, so
            // the name takes its 20-pixel top strip and the description fills the rest.
            Controls.Add(desLabel);
            Controls.Add(nameLabel);
        }

        public string FuncName
        {
            get { return nameLabel.Text; }
            set { nameLabel.Text = value; }
        }

        public string FuncDes
        {
            get { return desLabel.Text; }
            set { desLabel.Text = value; }
        }
    }
}
