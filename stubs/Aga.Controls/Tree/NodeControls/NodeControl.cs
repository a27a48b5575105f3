// Stand-in for Aga.Controls TreeViewAdv: a small working replacement written from this program's calls.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Aga.Controls.Tree.NodeControls
{
    /// <summary>
    /// Draws one cell of a row from the property named by DataPropertyName on the row's Tag, read
    /// (and written) by reflection.
    /// </summary>
    public abstract class NodeControl : Component
    {
        private string _dataPropertyName = "";
        private int _column;
        private bool _editEnabled;

        internal TreeViewAdv Parent { get; set; }

        public string DataPropertyName
        {
            get { return _dataPropertyName; }
            set
            {
                _dataPropertyName = value;
                if (Parent != null)
                    Parent.Changed();
            }
        }

        /// <summary>
        /// With UseColumns the control draws in Columns[Column].
        /// </summary>
        public int Column
        {
            get { return _column; }
            set
            {
                _column = value;
                if (Parent != null)
                    Parent.Changed();
            }
        }

        /// <summary>
        /// A row is edited only when this and the row's TreeNodeAdv.EditEnabled are both true.
        /// </summary>
        public bool EditEnabled
        {
            get { return _editEnabled; }
            set { _editEnabled = value; }
        }

        internal bool CanEdit(TreeNodeAdv node)
        {
            return _editEnabled && node != null && node.EditEnabled;
        }

        internal object GetValue(TreeNodeAdv node)
        {
            PropertyInfo property = FindProperty(node, true);
            return property == null ? null : property.GetValue(node.Tag, null);
        }

        internal Type GetValueType(TreeNodeAdv node)
        {
            PropertyInfo property = FindProperty(node, false);
            return property == null ? null : property.PropertyType;
        }

        internal void SetValue(TreeNodeAdv node, object value)
        {
            PropertyInfo property = FindProperty(node, false);
            if (property != null)
                property.SetValue(node.Tag, value, null);
        }

        /// <summary>
        /// The most derived public property of that name with the wanted accessor, so a property
        /// redeclared with 'new' or overridden with one accessor still resolves.
        /// </summary>
        private PropertyInfo FindProperty(TreeNodeAdv node, bool forGet)
        {
            if (node.Tag == null || string.IsNullOrEmpty(_dataPropertyName))
                return null;
            for (Type type = node.Tag.GetType(); type != null; type = type.BaseType)
            {
                PropertyInfo property = type.GetProperty(_dataPropertyName,
                    BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (property != null && (forGet ? property.GetGetMethod() : property.GetSetMethod()) != null)
                    return property;
            }
            return null;
        }

        internal abstract int GetWidth(TreeNodeAdv node, Font font);

        internal abstract void Draw(TreeNodeAdv node, Graphics g, Rectangle bounds, bool selected);

        /// <summary>
        /// A left click in the cell.
        /// </summary>
        internal virtual void OnClick(TreeNodeAdv node)
        {
        }

        internal Color TextColor(bool selected)
        {
            return selected ? SystemColors.HighlightText : Parent.ForeColor;
        }
    }

    /// <summary>
    /// A node control that edits its cell in place with a Windows Forms editor.
    /// </summary>
    public abstract class EditableControl : NodeControl
    {
        /// <summary>
        /// Edits this control's cell in the selected row, when editing is enabled there.
        /// </summary>
        public void BeginEdit()
        {
            if (Parent != null && CanEdit(Parent.SelectedNode))
                Parent.BeginEdit(this, Parent.SelectedNode);
        }

        internal abstract Control CreateEditor(TreeNodeAdv node);

        internal abstract void ApplyEditor(TreeNodeAdv node, Control editor);

        internal virtual void ReleaseEditor(Control editor)
        {
        }

        /// <summary>
        /// Called after Enter has closed the editor.
        /// </summary>
        internal virtual void OnEnterKey(KeyEventArgs e)
        {
        }
    }

    public class NodeControlCollection : Collection<NodeControl>
    {
        private readonly TreeViewAdv _owner;

        internal NodeControlCollection(TreeViewAdv owner)
        {
            _owner = owner;
        }

        protected override void InsertItem(int index, NodeControl item)
        {
            base.InsertItem(index, item);
            item.Parent = _owner;
            _owner.Changed();
        }

        protected override void RemoveItem(int index)
        {
            this[index].Parent = null;
            base.RemoveItem(index);
            _owner.Changed();
        }
    }
}
