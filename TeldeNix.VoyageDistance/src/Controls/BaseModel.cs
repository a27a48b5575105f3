/*
 * Abstract tree model for an Aga tree view in which nodes hang under a single Root and a TreePath
 * lists node objects from just below Root down to the target. FindNode walks children level by
 * level to turn a path into a node, and GetPath climbs Parent links to do the reverse. Derived
 * models supply the children and the saving. The change, insert and remove notifiers raise their
 * view events and then mark the model modified, and that raises ModelModified only when the flag
 * flips.
 */
using System;
using System.Collections.Generic;
using Aga.Controls.Tree;

namespace TeldeNix.VoyageDistance.Controls
{
    public abstract class BaseModel : ITreeModel
    {
        #region IModified
        private bool _isModified = false;
        public bool IsModified
        {
            get { return _isModified; }
            // Only a real change raises ModelModified, so repeated edits that set true again do
            // not re-fire it, and setting false afterwards fires once with false.
            set
            {
                if (_isModified != value)
                {
                    _isModified = value;
                    this.OnModelModified(value);
                }
            }
        }
        #endregion

        #region ITreeModels
        /// <summary>
        /// An empty path resolves to Root, and a path that matches no node throws instead of
        /// answering false.
        /// </summary>
        public bool IsLeaf(TreePath treePath)
        {
            BaseNode node = this.FindNode(treePath);
            if (node != null)
                return node.IsLeaf;
            else
                throw new ArgumentException("treePath");
        }

        protected BaseModel()
        {
        }
        public abstract void Save(string path);
        public abstract System.Collections.IEnumerable GetChildren(TreePath treePath);

        private BaseNode _root;
        public BaseNode Root
        {
            get { return _root; }
            set { _root = value; }
        }
        public BaseNode FindNode(TreePath path)
        {
            if (path.IsEmpty())
                return _root;
            else
                return FindNode(_root, path, 0);
        }
        /// <summary>
        /// Looks among root's children for FullPath[level], matching by reference identity, and
        /// recurses one level deeper until the last element; returns null as soon as a level has no
        /// match.
        /// </summary>
        private BaseNode FindNode(BaseNode root, TreePath path, int level)
        {
            foreach (BaseNode node in root.Nodes)
            {
                if (node == path.FullPath[level])
                {
                    if (level == path.FullPath.Length - 1)
                        return node;
                    else
                        return FindNode(node, path, level + 1);
                }
            }
            return null;
        }
        /// <summary>
        /// Pushes each node while climbing to Root, and Stack.ToArray yields pop order, so for
        /// Root&gt;A&gt;B&gt;C the pushes C, B, A give path A, B, C, the top-down order FindNode
        /// reads; Root itself gives the empty path.
        /// </summary>
        public TreePath GetPath(BaseNode node)
        {
            if (node == _root)
                return TreePath.Empty;
            else
            {
                Stack<object> stack = new Stack<object>();
                while (node != _root)
                {
                    stack.Push(node);
                    node = node.Parent;
                }
                return new TreePath(stack.ToArray());
            }
        }

        #region Events
        public event EventHandler<TreeModelEventArgs> NodesChanged;
        internal void OnNodesChanged(TreeModelEventArgs args)
        {
            if (NodesChanged != null)
                NodesChanged(this, args);
            this.IsModified = true;
        }

        public event EventHandler<TreePathEventArgs> StructureChanged;
        /// <summary>
        /// Unlike the other notifiers, this one does not mark the model modified.
        /// </summary>
        public void OnStructureChanged(TreePathEventArgs args)
        {
            if (StructureChanged != null)
                StructureChanged(this, args);
        }

        public event EventHandler<TreeModelEventArgs> NodesInserted;
        internal void OnNodeInserted(BaseNode parent, int index, BaseNode node)
        {
            // The path and args are built only when someone listens, but the modified flag is set
            // either way.
            if (NodesInserted != null)
            {
                TreePath path = GetPath(parent);
                int[] ints = new int[] { index };
                object[] objs = new object[] { node };
                TreeModelEventArgs args = new TreeModelEventArgs(path, ints, objs);
                NodesInserted(this, args);
            }
            this.IsModified = true;
        }

        public event EventHandler<TreeModelEventArgs> NodesRemoved;
        internal void OnNodeRemoved(BaseNode parent, int index, BaseNode node)
        {
            if (NodesRemoved != null)
            {
                TreePath path = GetPath(parent);
                int[] ints = new int[] { index };
                object[] objs = new object[] { node };
                TreeModelEventArgs args = new TreeModelEventArgs(path, ints, objs);
                NodesRemoved(this, args);
            }
            this.IsModified = true;
        }

        public event EventHandler<TreePathEventArgs> ModelModified;
        internal void OnModelModified(bool bModify)
        {
            if (ModelModified != null)
                ModelModified(this, new TreePathEventArgs(bModify));
        }
        #endregion
        #endregion
    }
}
