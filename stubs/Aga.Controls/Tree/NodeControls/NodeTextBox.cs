// Stand-in for Aga.Controls TreeViewAdv: a small working replacement written from this program's calls.
using System.Drawing;
using System.Windows.Forms;

namespace Aga.Controls.Tree.NodeControls
{
    /// <summary>
    /// Shows the property's value as text; editing writes the typed string back to the property.
    /// </summary>
    public class NodeTextBox : EditableControl
    {
        private HorizontalAlignment _textAlign = HorizontalAlignment.Left;
        private StringTrimming _trimming = StringTrimming.None;

        public HorizontalAlignment TextAlign
        {
            get { return _textAlign; }
            set { _textAlign = value; }
        }

        public StringTrimming Trimming
        {
            get { return _trimming; }
            set { _trimming = value; }
        }

        internal string GetText(TreeNodeAdv node)
        {
            object value = GetValue(node);
            return value == null ? "" : value.ToString();
        }

        internal override int GetWidth(TreeNodeAdv node, Font font)
        {
            return TextRenderer.MeasureText(GetText(node), font).Width + 6;
        }

        internal override void Draw(TreeNodeAdv node, Graphics g, Rectangle bounds, bool selected)
        {
            using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap))
            using (Brush brush = new SolidBrush(TextColor(selected)))
            {
                format.Alignment = TreeViewAdv.ToAlignment(_textAlign);
                format.LineAlignment = StringAlignment.Center;
                format.Trimming = _trimming;
                g.DrawString(GetText(node), Parent.Font, brush,
                    new RectangleF(bounds.X + 3, bounds.Y, bounds.Width - 6, bounds.Height), format);
            }
        }

        internal override Control CreateEditor(TreeNodeAdv node)
        {
            TextBox textBox = new TextBox();
            textBox.TextAlign = _textAlign;
            textBox.Text = GetText(node);
            return textBox;
        }

        internal override void ApplyEditor(TreeNodeAdv node, Control editor)
        {
            if (editor.Text != GetText(node))
                SetValue(node, editor.Text);
        }
    }
}
