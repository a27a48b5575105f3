// Stand-in for Aga.Controls TreeViewAdv: a small working replacement written from this program's calls.
using System.Drawing;
using System.Windows.Forms;

namespace Aga.Controls.Tree.NodeControls
{
    /// <summary>
    /// Draws a CheckState property as a check box; a click sets it to Checked, or to Unchecked
    /// when it was Checked.
    /// </summary>
    public class NodeCheckBox : NodeControl
    {
        private const int BoxSize = 13;

        public NodeCheckBox()
        {
            EditEnabled = true;
        }

        private CheckState GetState(TreeNodeAdv node)
        {
            object value = GetValue(node);
            return value is CheckState ? (CheckState)value : CheckState.Unchecked;
        }

        internal override int GetWidth(TreeNodeAdv node, Font font)
        {
            return BoxSize + 4;
        }

        internal override void Draw(TreeNodeAdv node, Graphics g, Rectangle bounds, bool selected)
        {
            Rectangle box = new Rectangle(bounds.X + 2, bounds.Y + (bounds.Height - BoxSize) / 2, BoxSize, BoxSize);
            CheckState state = GetState(node);
            if (state == CheckState.Indeterminate)
                ControlPaint.DrawMixedCheckBox(g, box, ButtonState.Checked);
            else
                ControlPaint.DrawCheckBox(g, box, state == CheckState.Checked ? ButtonState.Checked : ButtonState.Normal);
        }

        internal override void OnClick(TreeNodeAdv node)
        {
            if (!CanEdit(node))
                return;
            SetValue(node, GetState(node) == CheckState.Checked ? CheckState.Unchecked : CheckState.Checked);
            Parent.Invalidate();
        }
    }
}
