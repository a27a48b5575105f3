// Stand-in for Aga.Controls TreeViewAdv: a small working replacement written from this program's calls.
using System;

namespace Aga.Controls.Tree
{
    /// <summary>
    /// Names the parent by path and the children that were inserted, removed or changed under it.
    /// </summary>
    public class TreeModelEventArgs : EventArgs
    {
        private readonly TreePath _path;
        private readonly int[] _indices;
        private readonly object[] _children;

        public TreeModelEventArgs(TreePath parent, int[] indices, object[] children)
        {
            _path = parent;
            _indices = indices;
            _children = children;
        }

        public TreePath Path
        {
            get { return _path; }
        }

        public int[] Indices
        {
            get { return _indices; }
        }

        public object[] Children
        {
            get { return _children; }
        }
    }

    /// <summary>
    /// Carries the model's modified flag (ModelModified) and signals StructureChanged.
    /// </summary>
    public class TreePathEventArgs : EventArgs
    {
        private readonly bool _modified;

        public TreePathEventArgs(bool modified)
        {
            _modified = modified;
        }

        public bool Modified
        {
            get { return _modified; }
        }
    }
}
