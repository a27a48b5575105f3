// Stand-in for Aga.Controls TreeViewAdv: a small working replacement written from this program's calls.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Aga.Controls.Tree
{
    /// <summary>
    /// One row of a TreeViewAdv; Tag is the item the model yielded. Children are loaded from the
    /// model when the node is created.
    /// </summary>
    public class TreeNodeAdv
    {
        private readonly TreeViewAdv _tree;
        private readonly object _tag;
        private readonly List<TreeNodeAdv> _nodes = new List<TreeNodeAdv>();
        private readonly ReadOnlyCollection<TreeNodeAdv> _children;
        private bool _editEnabled = true;

        internal TreeNodeAdv(TreeViewAdv tree, object tag)
        {
            _tree = tree;
            _tag = tag;
            _children = _nodes.AsReadOnly();
        }

        public object Tag
        {
            get { return _tag; }
        }

        /// <summary>
        /// The parent row; top-level rows have the tree's Root as parent.
        /// </summary>
        public TreeNodeAdv Parent { get; internal set; }

        public ReadOnlyCollection<TreeNodeAdv> Children
        {
            get { return _children; }
        }

        public bool IsLeaf { get; internal set; }

        public bool IsExpanded
        {
            get { return Expanded; }
            set { _tree.SetExpanded(this, value); }
        }

        public bool IsSelected
        {
            get { return Selected; }
            set { _tree.SetSelected(this, value); }
        }

        /// <summary>
        /// The next sibling, or null for the last child.
        /// </summary>
        public TreeNodeAdv NextNode
        {
            get
            {
                if (Parent == null)
                    return null;
                int index = Parent.Nodes.IndexOf(this);
                return index >= 0 && index + 1 < Parent.Nodes.Count ? Parent.Nodes[index + 1] : null;
            }
        }

        /// <summary>
        /// False locks the row against editing; FillUnEditableWithColor paints such rows.
        /// </summary>
        public bool EditEnabled
        {
            get { return _editEnabled; }
            set
            {
                _editEnabled = value;
                _tree.Invalidate();
            }
        }

        internal List<TreeNodeAdv> Nodes
        {
            get { return _nodes; }
        }

        internal bool ChildrenLoaded { get; set; }
        internal bool Expanded { get; set; }
        internal bool Selected { get; set; }

        internal int Level
        {
            get
            {
                int level = 0;
                for (TreeNodeAdv node = Parent; node != null; node = node.Parent)
                    level++;
                return level;
            }
        }
    }
}
