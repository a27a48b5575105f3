// Stand-in for Aga.Controls TreeViewAdv: a small working replacement written from this program's calls.
using System.Drawing;

namespace Aga.Controls.Tree.NodeControls
{
    /// <summary>
    /// A folder for rows that can have children (open when expanded) and a page for leaves.
    /// </summary>
    public class NodeStateIcon : NodeControl
    {
        internal override int GetWidth(TreeNodeAdv node, Font font)
        {
            return 18;
        }

        internal override void Draw(TreeNodeAdv node, Graphics g, Rectangle bounds, bool selected)
        {
            int x = bounds.X + 1;
            int y = bounds.Y + (bounds.Height - 14) / 2;
            if (node.IsLeaf)
            {
                Point[] page = { new Point(x + 2, y), new Point(x + 10, y), new Point(x + 13, y + 3),
                    new Point(x + 13, y + 13), new Point(x + 2, y + 13) };
                g.FillPolygon(Brushes.White, page);
                g.DrawPolygon(Pens.DimGray, page);
                for (int line = y + 4; line < y + 12; line += 3)
                    g.DrawLine(Pens.SteelBlue, x + 4, line, x + 11, line);
            }
            else
            {
                g.FillRectangle(Brushes.Goldenrod, x, y + 1, 6, 3);
                g.FillRectangle(Brushes.Goldenrod, x, y + 3, 15, 10);
                if (node.IsExpanded)
                    g.FillPolygon(Brushes.Khaki, new Point[] { new Point(x + 3, y + 6), new Point(x + 16, y + 6),
                        new Point(x + 14, y + 13), new Point(x, y + 13) });
                g.DrawRectangle(Pens.DarkGoldenrod, x, y + 3, 15, 10);
            }
        }
    }
}
