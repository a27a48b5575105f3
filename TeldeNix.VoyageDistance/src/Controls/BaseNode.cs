using System;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using Aga.Controls.Tree;
using TeldeNix.Utilities;

namespace TeldeNix.VoyageDistance.Controls
{
    /// <summary>
    /// Base of every tree row: it keeps its children, its parent and its 1-based Seq, and tells
    /// its model of each insert, removal and change.
    /// </summary>
    public abstract class BaseNode
    {
        /// <summary>
        /// Marks a value not yet known.
        /// </summary>
        public const decimal UNDEFINE_VALUE = -1;

        protected int _seq;
        protected CheckState _checkState = CheckState.Unchecked;
        private BaseNode _parent;
        private BaseModel _model;
        private object _tag;
        private NodeCollection _nodes;

        protected BaseNode()
        {
            _nodes = new NodeCollection(this);
        }

        protected BaseNode(BaseNode parent) : this()
        {
            Parent = parent;
        }

        public NodeCollection Nodes
        {
            get { return _nodes; }
        }

        /// <summary>
        /// Setting the parent attaches the node at its end, or moves it there; null detaches it.
        /// </summary>
        public BaseNode Parent
        {
            get { return _parent; }
            set
            {
                if (_parent == value)
                    return;
                if (_parent != null)
                    _parent.Nodes.Remove(this);
                if (value != null)
                    value.Nodes.Add(this);
            }
        }

        /// <summary>
        /// Set on the root; any other node resolves it through its root.
        /// </summary>
        public BaseModel Model
        {
            get { return _parent != null ? _parent.Model : _model; }
            set { _model = value; }
        }

        public object Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        public virtual int Seq
        {
            get { return _seq; }
            set { _seq = value; }
        }

        public virtual CheckState CheckState
        {
            get { return _checkState; }
            set
            {
                if (_checkState != value)
                {
                    _checkState = value;
                    NotifyModel();
                }
            }
        }

        public virtual bool IsLeaf
        {
            get { return false; }
        }

        public BaseNode NextNode
        {
            get
            {
                if (_parent == null)
                    return null;
                int index = _parent.Nodes.IndexOf(this) + 1;
                return index < _parent.Nodes.Count ? _parent.Nodes[index] : null;
            }
        }

        public bool IsLastNode()
        {
            return _parent == null || _parent.Nodes.IndexOf(this) == _parent.Nodes.Count - 1;
        }

        public BaseModel FindModel()
        {
            return Model;
        }

        /// <summary>
        /// Tells the model that this node changed.
        /// </summary>
        public void NotifyModel()
        {
            BaseModel model = Model;
            if (model == null)
                return;
            TreePath path = _parent == null ? TreePath.Empty : model.GetPath(_parent);
            int index = _parent == null ? 0 : _parent.Nodes.IndexOf(this);
            model.OnNodesChanged(new TreeModelEventArgs(path, new int[] { index }, new object[] { this }));
        }

        public abstract void Save(XmlUtil xmlUtil);

        /// <summary>
        /// The children of a node: keeps their Parent and Seq and raises the model's events.
        /// </summary>
        public class NodeCollection : Collection<BaseNode>
        {
            private BaseNode _owner;

            internal NodeCollection(BaseNode owner)
            {
                _owner = owner;
            }

            protected override void InsertItem(int index, BaseNode item)
            {
                // A node whose constructor already attached it here is attached once.
                if (item._parent == _owner)
                    return;
                if (item._parent != null)
                    item._parent.Nodes.Remove(item);
                base.InsertItem(index, item);
                item._parent = _owner;
                Renumber(index);
                BaseModel model = _owner.Model;
                if (model != null)
                    model.OnNodeInserted(_owner, index, item);
            }

            protected override void RemoveItem(int index)
            {
                BaseNode item = this[index];
                base.RemoveItem(index);
                item._parent = null;
                Renumber(index);
                BaseModel model = _owner.Model;
                if (model != null)
                    model.OnNodeRemoved(_owner, index, item);
            }

            protected override void ClearItems()
            {
                while (Count > 0)
                    RemoveItem(Count - 1);
            }

            private void Renumber(int from)
            {
                for (int i = from; i < Count; i++)
                    this[i].Seq = i + 1;
            }
        }
    }
}
