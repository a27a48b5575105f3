// Stand-in for Aga.Controls TreeViewAdv: a small working replacement written from this program's calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Aga.Controls.Tree.NodeControls;

namespace Aga.Controls.Tree
{
    /// <summary>
    /// Appearance, row layout, painting and scrolling.
    /// </summary>
    public partial class TreeViewAdv
    {
        private readonly List<TreeNodeAdv> _rows = new List<TreeNodeAdv>();
        private VScrollBar _vScroll;
        private HScrollBar _hScroll;
        private int _firstRow;
        private int _hOffset;
        private int _contentWidth;

        private bool _useColumns;
        private bool _showGridLines;
        private bool _fillUnEditableWithColor;
        private bool _fullRowSelect;
        private bool _showLines = true;
        private bool _showPlusMinus = true;
        private int _indent = 19;
        private int _leftMargin = 7;
        private Color _gridLineColor = SystemColors.ControlDark;
        private Color _lineColor = SystemColors.ControlDark;
        private Color _unEditableFillColor = Color.LightPink;
        private Color _dragDropMarkColor = Color.Black;

        #region Appearance
        public bool UseColumns
        {
            get { return _useColumns; }
            set { _useColumns = value; Changed(); }
        }

        public bool ShowGridLines
        {
            get { return _showGridLines; }
            set { _showGridLines = value; Invalidate(); }
        }

        public bool FillUnEditableWithColor
        {
            get { return _fillUnEditableWithColor; }
            set { _fillUnEditableWithColor = value; Invalidate(); }
        }

        public Color UnEditableFillColor
        {
            get { return _unEditableFillColor; }
            set { _unEditableFillColor = value; Invalidate(); }
        }

        public Color GridLineColor
        {
            get { return _gridLineColor; }
            set { _gridLineColor = value; Invalidate(); }
        }

        public Color LineColor
        {
            get { return _lineColor; }
            set { _lineColor = value; Invalidate(); }
        }

        public Color DragDropMarkColor
        {
            get { return _dragDropMarkColor; }
            set { _dragDropMarkColor = value; Invalidate(); }
        }

        public bool FullRowSelect
        {
            get { return _fullRowSelect; }
            set { _fullRowSelect = value; Invalidate(); }
        }

        public int Indent
        {
            get { return _indent; }
            set { _indent = value; Changed(); }
        }

        public int LeftMargin
        {
            get { return _leftMargin; }
            set { _leftMargin = value; Changed(); }
        }

        public bool ShowLines
        {
            get { return _showLines; }
            set { _showLines = value; Changed(); }
        }

        public bool ShowPlusMinus
        {
            get { return _showPlusMinus; }
            set { _showPlusMinus = value; Changed(); }
        }
        #endregion

        #region Layout
        internal struct NodeCell
        {
            public NodeControl Control;
            public Rectangle Bounds;
        }

        /// <summary>
        /// Here the row height comes from the font, with an 18-pixel floor: a font 15 pixels high
        /// gives Math.Max(18, 21) = 21. The library's TreeViewAdv instead has a public RowHeight
        /// property that callers set.
        /// </summary>
        internal int RowHeight
        {
            get { return Math.Max(18, Font.Height + 6); }
        }

        private int HeaderHeight
        {
            get { return _useColumns ? RowHeight + 2 : 0; }
        }

        private int RowsWidth
        {
            get { return ClientSize.Width - (_vScroll.Visible ? _vScroll.Width : 0); }
        }

        private int RowsBottom
        {
            get { return ClientSize.Height - (_hScroll.Visible ? _hScroll.Height : 0); }
        }

        private int PageRows
        {
            get { return Math.Max(1, (RowsBottom - HeaderHeight) / RowHeight); }
        }

        /// <summary>
        /// Re-reads the visible rows after any change of nodes, expansion or layout, then repaints.
        /// </summary>
        internal void Changed()
        {
            if (_vScroll == null)
                return;
            _rows.Clear();
            AddRows(_root);
            _contentWidth = 0;
            if (_useColumns)
            {
                foreach (TreeColumn column in _columns)
                    _contentWidth += column.Width;
            }
            else
            {
                foreach (TreeNodeAdv node in _rows)
                {
                    List<NodeCell> cells = LayoutRow(node);
                    int right = cells.Count > 0 ? cells[cells.Count - 1].Bounds.Right : ContentX(node);
                    _contentWidth = Math.Max(_contentWidth, right);
                }
            }
            UpdateScrollBars();
            Invalidate();
        }

        private void AddRows(TreeNodeAdv parent)
        {
            foreach (TreeNodeAdv node in parent.Nodes)
            {
                _rows.Add(node);
                if (node.Expanded)
                    AddRows(node);
            }
        }

        /// <summary>
        /// Left edge of the slot holding a row's lines and plus/minus box.
        /// </summary>
        private int SlotX(TreeNodeAdv node)
        {
            return _leftMargin + (node.Level - 1) * _indent;
        }

        private int ContentX(TreeNodeAdv node)
        {
            return SlotX(node) + (_showLines || _showPlusMinus ? _indent : 0);
        }

        /// <summary>
        /// The node controls of a row with their bounds, relative to the row's top and unscrolled.
        /// With columns each control draws in Columns[Column]; the last one in a column fills it.
        /// </summary>
        internal List<NodeCell> LayoutRow(TreeNodeAdv node)
        {
            List<NodeCell> cells = new List<NodeCell>();
            if (_useColumns)
            {
                int left = 0;
                for (int c = 0; c < _columns.Count; c++)
                {
                    int right = left + _columns[c].Width;
                    int x = c == 0 ? left + ContentX(node) : left;
                    List<NodeControl> inColumn = new List<NodeControl>();
                    foreach (NodeControl control in _nodeControls)
                    {
                        if (control.Column == c)
                            inColumn.Add(control);
                    }
                    for (int i = 0; i < inColumn.Count; i++)
                    {
                        int width = i == inColumn.Count - 1 ? right - x : Math.Min(inColumn[i].GetWidth(node, Font), right - x);
                        width = Math.Max(width, 0);
                        cells.Add(NewCell(inColumn[i], x, width));
                        x += width;
                    }
                    left = right;
                }
            }
            else
            {
                int x = ContentX(node);
                foreach (NodeControl control in _nodeControls)
                {
                    int width = control.GetWidth(node, Font);
                    cells.Add(NewCell(control, x, width));
                    x += width;
                }
            }
            return cells;
        }

        private NodeCell NewCell(NodeControl control, int x, int width)
        {
            NodeCell cell = new NodeCell();
            cell.Control = control;
            cell.Bounds = new Rectangle(x, 0, width, RowHeight);
            return cell;
        }

        private int RowTop(int index)
        {
            return HeaderHeight + (index - _firstRow) * RowHeight;
        }

        /// <summary>
        /// The row at a client y, or null over the header, empty space or the scroll bar.
        /// </summary>
        internal TreeNodeAdv RowAt(int y)
        {
            if (y < HeaderHeight || y >= RowsBottom)
                return null;
            int index = _firstRow + (y - HeaderHeight) / RowHeight;
            return index < _rows.Count ? _rows[index] : null;
        }

        /// <summary>
        /// A control's cell in client coordinates, or an empty rectangle when the row is not shown.
        /// </summary>
        internal Rectangle GetCellBounds(TreeNodeAdv node, NodeControl control)
        {
            int index = _rows.IndexOf(node);
            if (index < 0)
                return Rectangle.Empty;
            foreach (NodeCell cell in LayoutRow(node))
            {
                if (cell.Control == control)
                {
                    Rectangle bounds = cell.Bounds;
                    bounds.Offset(-_hOffset, RowTop(index));
                    return bounds;
                }
            }
            return Rectangle.Empty;
        }

        /// <summary>
        /// Expands the row's parents and scrolls until the row is in view.
        /// </summary>
        public void ScrollTo(TreeNodeAdv node)
        {
            // Unlike the library's ScrollTo, which only scrolls and leaves expanding the ancestors
            // to EnsureVisible, this one first expands every collapsed ancestor below the root.
            for (TreeNodeAdv parent = node.Parent; parent != null && parent != _root; parent = parent.Parent)
            {
                if (!parent.Expanded)
                    parent.Expanded = true;
            }
            Changed();
            int index = _rows.IndexOf(node);
            if (index < 0)
                return;
            if (index < _firstRow)
                _firstRow = index;
            else if (index >= _firstRow + PageRows)
                _firstRow = index - PageRows + 1;
            UpdateScrollBars();
            Invalidate();
        }
        #endregion

        #region Scroll bars
        private bool _updatingScroll;

        private void InitScrollBars()
        {
            _vScroll = new VScrollBar();
            _hScroll = new HScrollBar();
            _vScroll.Visible = false;
            _hScroll.Visible = false;
            _vScroll.ValueChanged += delegate { ScrollChanged(); };
            _hScroll.ValueChanged += delegate { ScrollChanged(); };
            Controls.Add(_vScroll);
            Controls.Add(_hScroll);
        }

        private void ScrollChanged()
        {
            if (_updatingScroll)
                return;
            EndEdit(true);
            _firstRow = _vScroll.Visible ? _vScroll.Value : 0;
            _hOffset = _hScroll.Visible ? _hScroll.Value : 0;
            Invalidate();
        }

        private void UpdateScrollBars()
        {
            _updatingScroll = true;
            bool v = false;
            bool h = false;
            for (int pass = 0; pass < 2; pass++)
            {
                int width = ClientSize.Width - (v ? _vScroll.Width : 0);
                int height = ClientSize.Height - HeaderHeight - (h ? _hScroll.Height : 0);
                h = _contentWidth > width;
                v = _rows.Count > 0 && _rows.Count * RowHeight > height;
            }
            _vScroll.Visible = v;
            _hScroll.Visible = h;
            _vScroll.SetBounds(ClientSize.Width - _vScroll.Width, 0, _vScroll.Width, RowsBottom);
            _hScroll.SetBounds(0, ClientSize.Height - _hScroll.Height, RowsWidth, _hScroll.Height);

            _firstRow = Math.Max(0, Math.Min(_firstRow, _rows.Count - PageRows));
            if (v)
            {
                _vScroll.Maximum = _rows.Count - 1;
                _vScroll.LargeChange = Math.Max(1, PageRows);
                _vScroll.Value = _firstRow;
            }
            _hOffset = Math.Max(0, Math.Min(_hOffset, _contentWidth - RowsWidth));
            if (h)
            {
                _hScroll.Maximum = _contentWidth - 1;
                _hScroll.LargeChange = Math.Max(1, RowsWidth);
                _hScroll.SmallChange = 20;
                _hScroll.Value = _hOffset;
            }
            _updatingScroll = false;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (_vScroll != null)
                UpdateScrollBars();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            Changed();
        }
        #endregion

        #region Painting
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle rowsArea = new Rectangle(0, HeaderHeight, RowsWidth, RowsBottom - HeaderHeight);
            int lastBottom = HeaderHeight;
            for (int i = _firstRow; i < _rows.Count && RowTop(i) < rowsArea.Bottom; i++)
            {
                g.SetClip(rowsArea);
                DrawRow(g, _rows[i], RowTop(i), rowsArea);
                lastBottom = RowTop(i) + RowHeight;
            }
            g.SetClip(rowsArea);
            if (_showGridLines && _useColumns)
            {
                using (Pen pen = new Pen(_gridLineColor))
                {
                    int x = -_hOffset;
                    foreach (TreeColumn column in _columns)
                    {
                        x += column.Width;
                        g.DrawLine(pen, x - 1, HeaderHeight, x - 1, lastBottom - 1);
                    }
                }
            }
            DrawDropMark(g);
            g.ResetClip();
            if (_useColumns)
                DrawHeader(g);
            base.OnPaint(e);
        }

        private void DrawRow(Graphics g, TreeNodeAdv node, int y, Rectangle rowsArea)
        {
            List<NodeCell> cells = LayoutRow(node);
            Rectangle row = new Rectangle(0, y, rowsArea.Width, RowHeight);
            if (_fillUnEditableWithColor && !node.EditEnabled)
            {
                using (Brush brush = new SolidBrush(_unEditableFillColor))
                    g.FillRectangle(brush, row);
            }
            if (node.Selected)
            {
                Rectangle selection = row;
                if (!_fullRowSelect && cells.Count > 0)
                {
                    int left = cells[0].Bounds.Left - _hOffset;
                    selection = new Rectangle(left, y, cells[cells.Count - 1].Bounds.Right - _hOffset - left, RowHeight);
                }
                g.FillRectangle(SystemBrushes.Highlight, selection);
            }
            DrawLines(g, node, y);
            foreach (NodeCell cell in cells)
            {
                Rectangle bounds = cell.Bounds;
                bounds.Offset(-_hOffset, y);
                g.SetClip(Rectangle.Intersect(bounds, rowsArea));
                cell.Control.Draw(node, g, bounds, node.Selected);
            }
            g.SetClip(rowsArea);
            if (_showGridLines)
            {
                using (Pen pen = new Pen(_gridLineColor))
                    g.DrawLine(pen, 0, y + RowHeight - 1, _useColumns ? _contentWidth - _hOffset : rowsArea.Width, y + RowHeight - 1);
            }
        }

        private void DrawLines(Graphics g, TreeNodeAdv node, int y)
        {
            int mid = y + RowHeight / 2;
            int x = SlotX(node) + _indent / 2 - _hOffset;
            if (_showLines)
            {
                using (Pen pen = new Pen(_lineColor))
                {
                    pen.DashStyle = DashStyle.Dot;
                    bool first = node.Parent == _root && _root.Nodes.Count > 0 && _root.Nodes[0] == node;
                    g.DrawLine(pen, x, first ? mid : y, x, node.NextNode != null ? y + RowHeight : mid);
                    g.DrawLine(pen, x, mid, x + _indent / 2, mid);
                    for (TreeNodeAdv parent = node.Parent; parent != null && parent != _root; parent = parent.Parent)
                    {
                        if (parent.NextNode != null)
                        {
                            int px = SlotX(parent) + _indent / 2 - _hOffset;
                            g.DrawLine(pen, px, y, px, y + RowHeight);
                        }
                    }
                }
            }
            if (_showPlusMinus && !node.IsLeaf)
            {
                Rectangle box = new Rectangle(x - 4, mid - 4, 8, 8);
                using (Brush brush = new SolidBrush(BackColor))
                    g.FillRectangle(brush, box);
                g.DrawRectangle(SystemPens.ControlDark, box);
                g.DrawLine(SystemPens.ControlText, x - 2, mid, x + 2, mid);
                if (!node.Expanded)
                    g.DrawLine(SystemPens.ControlText, x, mid - 2, x, mid + 2);
            }
        }

        private void DrawHeader(Graphics g)
        {
            int height = HeaderHeight;
            // Headers are painted flat with system colours and a divider line. The library's
            // TreeColumn draws its header with the themed header style where visual styles are on.
            g.FillRectangle(SystemBrushes.Control, 0, 0, RowsWidth, height);
            int x = -_hOffset;
            using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap))
            {
                format.LineAlignment = StringAlignment.Center;
                format.Trimming = StringTrimming.EllipsisCharacter;
                foreach (TreeColumn column in _columns)
                {
                    format.Alignment = ToAlignment(column.TextAlign);
                    g.DrawString(column.Header, Font, SystemBrushes.ControlText, new RectangleF(x + 3, 0, column.Width - 6, height), format);
                    g.DrawLine(SystemPens.ControlDark, x + column.Width - 1, 2, x + column.Width - 1, height - 3);
                    x += column.Width;
                }
            }
            g.DrawLine(SystemPens.ControlDark, 0, height - 1, RowsWidth, height - 1);
        }

        private void DrawDropMark(Graphics g)
        {
            int index = _dropPosition.Node == null ? -1 : _rows.IndexOf(_dropPosition.Node);
            if (index < 0)
                return;
            int y = RowTop(index);
            using (Pen pen = new Pen(_dragDropMarkColor, 2))
            {
                int left = ContentX(_dropPosition.Node) - _hOffset;
                if (_dropPosition.Position == NodePosition.Before)
                    g.DrawLine(pen, left, y + 1, RowsWidth, y + 1);
                else if (_dropPosition.Position == NodePosition.After)
                    g.DrawLine(pen, left, y + RowHeight - 1, RowsWidth, y + RowHeight - 1);
                else
                    g.DrawRectangle(pen, left, y + 1, RowsWidth - left - 2, RowHeight - 2);
            }
        }

        internal static StringAlignment ToAlignment(HorizontalAlignment align)
        {
            if (align == HorizontalAlignment.Center)
                return StringAlignment.Center;
            return align == HorizontalAlignment.Right ? StringAlignment.Far : StringAlignment.Near;
        }
        #endregion
    }
}
