// Stand-in for Aga.Controls TreeViewAdv: a small working replacement written from this program's calls.
using System;
using System.Drawing;
using System.Windows.Forms;
using Aga.Controls.Tree.NodeControls;

namespace Aga.Controls.Tree
{
    /// <summary>
    /// Mouse, keyboard, tooltips and drag and drop.
    /// </summary>
    public partial class TreeViewAdv
    {
        private DropPosition _dropPosition;
        private TreeNodeAdv _downNode;
        private Point _downPoint;
        private bool _dragStarted;
        private TreeNodeAdv _pendingSelect;
        private EditableControl _pendingEdit;
        private Timer _editTimer;
        private bool _showNodeToolTips;
        private ToolTip _toolTip;
        private string _toolTipText;

        private void InitInput()
        {
            _editTimer = new Timer();
            _editTimer.Interval = SystemInformation.DoubleClickTime;
            _editTimer.Tick += EditTimer_Tick;
        }

        /// <summary>
        /// The row under the cursor while dragging over the tree (Node is null over empty space).
        /// </summary>
        public DropPosition DropPosition
        {
            get { return _dropPosition; }
        }

        /// <summary>
        /// Shows a text cell's full text as a tooltip when the cell cuts it off.
        /// </summary>
        public bool ShowNodeToolTips
        {
            get { return _showNodeToolTips; }
            set { _showNodeToolTips = value; }
        }

        private NodeControl ControlAt(TreeNodeAdv node, int x, out Rectangle bounds)
        {
            foreach (NodeCell cell in LayoutRow(node))
            {
                if (x + _hOffset >= cell.Bounds.Left && x + _hOffset < cell.Bounds.Right)
                {
                    bounds = cell.Bounds;
                    return cell.Control;
                }
            }
            bounds = Rectangle.Empty;
            return null;
        }

        private bool OnPlusMinus(TreeNodeAdv node, int x)
        {
            int left = SlotX(node) - _hOffset;
            return _showPlusMinus && !node.IsLeaf && x >= left && x < left + _indent;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            _editTimer.Stop();
            _pendingEdit = null;
            _pendingSelect = null;
            _downNode = null;
            _dragStarted = false;
            EndEdit(true);
            Focus();
            TreeNodeAdv node = RowAt(e.Y);
            bool control = (ModifierKeys & Keys.Control) != 0;
            if (node == null)
            {
                if (e.Button == MouseButtons.Left && !control && e.Y >= HeaderHeight)
                    SelectedNode = null;
            }
            else if (e.Button == MouseButtons.Left && OnPlusMinus(node, e.X))
            {
                node.IsExpanded = !node.IsExpanded;
            }
            else
            {
                bool wasOnlySelected = _selection.Count == 1 && node.Selected;
                if (e.Button == MouseButtons.Left && control)
                    node.IsSelected = !node.IsSelected;
                else if (!node.Selected)
                    SelectedNode = node;
                else if (e.Button == MouseButtons.Left)
                    _pendingSelect = node;
                if (e.Button == MouseButtons.Left)
                {
                    _downNode = node;
                    _downPoint = e.Location;
                    Rectangle bounds;
                    NodeControl nodeControl = ControlAt(node, e.X, out bounds);
                    if (nodeControl != null)
                        nodeControl.OnClick(node);
                    // A click on a row that was already the selection starts editing after the
                    // double-click time, unless a double click comes first.
                    EditableControl editable = nodeControl as EditableControl;
                    if (editable != null && wasOnlySelected && !control && e.Clicks == 1)
                        _pendingEdit = editable;
                }
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (_downNode != null && e.Button == MouseButtons.Left && !_dragStarted)
            {
                Size size = SystemInformation.DragSize;
                if (Math.Abs(e.X - _downPoint.X) > size.Width / 2 || Math.Abs(e.Y - _downPoint.Y) > size.Height / 2)
                {
                    _dragStarted = true;
                    _pendingSelect = null;
                    _pendingEdit = null;
                    _downNode = null;
                    if (_selection.Count > 0)
                    {
                        TreeNodeAdv[] nodes = new TreeNodeAdv[_selection.Count];
                        _selection.CopyTo(nodes, 0);
                        OnItemDrag(new ItemDragEventArgs(MouseButtons.Left, nodes));
                    }
                }
            }
            else if (e.Button == MouseButtons.None && _showNodeToolTips)
            {
                UpdateToolTip(e.Location);
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (_pendingSelect != null && !_dragStarted)
                SelectedNode = _pendingSelect;
            if (_pendingEdit != null && !_dragStarted)
                _editTimer.Start();
            _pendingSelect = null;
            _downNode = null;
            base.OnMouseUp(e);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            _editTimer.Stop();
            _pendingEdit = null;
            TreeNodeAdv node = RowAt(e.Y);
            if (node != null && e.Button == MouseButtons.Left && !node.IsLeaf && !OnPlusMinus(node, e.X))
                node.IsExpanded = !node.IsExpanded;
            base.OnMouseDoubleClick(e);
        }

        private void EditTimer_Tick(object sender, EventArgs e)
        {
            _editTimer.Stop();
            EditableControl control = _pendingEdit;
            _pendingEdit = null;
            if (control != null)
                control.BeginEdit();
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            if (_vScroll.Visible)
            {
                int value = _vScroll.Value - e.Delta / 120 * 3;
                _vScroll.Value = Math.Max(0, Math.Min(value, _vScroll.Maximum - _vScroll.LargeChange + 1));
            }
            base.OnMouseWheel(e);
        }

        private void UpdateToolTip(Point point)
        {
            string text = null;
            TreeNodeAdv node = RowAt(point.Y);
            if (node != null)
            {
                Rectangle bounds;
                NodeTextBox textBox = ControlAt(node, point.X, out bounds) as NodeTextBox;
                if (textBox != null)
                {
                    string value = textBox.GetText(node);
                    int width = TextRenderer.MeasureText(value, Font).Width;
                    if (width > bounds.Width || bounds.Right - _hOffset > RowsWidth)
                        text = value;
                }
            }
            if (text == _toolTipText)
                return;
            _toolTipText = text;
            if (_toolTip == null)
                _toolTip = new ToolTip();
            _toolTip.SetToolTip(this, text);
        }

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Up:
                case Keys.Down:
                case Keys.Left:
                case Keys.Right:
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            TreeNodeAdv node = SelectedNode;
            int index = node == null ? -1 : _rows.IndexOf(node);
            switch (e.KeyCode)
            {
                case Keys.Down:
                    if (index + 1 < _rows.Count)
                        SelectAndShow(_rows[index + 1]);
                    break;
                case Keys.Up:
                    if (index > 0)
                        SelectAndShow(_rows[index - 1]);
                    break;
                case Keys.Right:
                    if (node != null && !node.IsLeaf)
                        node.IsExpanded = true;
                    break;
                case Keys.Left:
                    if (node != null && node.Expanded && !node.IsLeaf)
                        node.IsExpanded = false;
                    else if (node != null && node.Parent != null && node.Parent != _root)
                        SelectAndShow(node.Parent);
                    break;
            }
            base.OnKeyDown(e);
        }

        private void SelectAndShow(TreeNodeAdv node)
        {
            SelectedNode = node;
            ScrollTo(node);
        }

        #region Drag and drop
        protected override void OnDragEnter(DragEventArgs e)
        {
            SetDropPosition(e);
            base.OnDragEnter(e);
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            SetDropPosition(e);
            base.OnDragOver(e);
        }

        protected override void OnDragLeave(EventArgs e)
        {
            _dropPosition = new DropPosition();
            Invalidate();
            base.OnDragLeave(e);
        }

        protected override void OnDragDrop(DragEventArgs e)
        {
            SetDropPosition(e);
            base.OnDragDrop(e);
            _dropPosition = new DropPosition();
            Invalidate();
        }

        /// <summary>
        /// A category row takes Before, Inside and After by quarters; a leaf row only Before and After.
        /// </summary>
        private void SetDropPosition(DragEventArgs e)
        {
            Point point = PointToClient(new Point(e.X, e.Y));
            TreeNodeAdv node = RowAt(point.Y);
            NodePosition position = NodePosition.Inside;
            if (node != null)
            {
                float part = (point.Y - RowTop(_rows.IndexOf(node))) / (float)RowHeight;
                if (node.IsLeaf)
                    position = part < 0.5f ? NodePosition.Before : NodePosition.After;
                else if (part < 0.25f)
                    position = NodePosition.Before;
                else if (part > 0.75f)
                    position = NodePosition.After;
            }
            _dropPosition = new DropPosition(node, position);
            Invalidate();
        }
        #endregion
    }
}
