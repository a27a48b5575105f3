// Stand-in for Aga.Controls TreeViewAdv: a small working replacement written from this program's calls.
using System;
using System.Collections;

namespace Aga.Controls.Tree
{
    /// <summary>
    /// The data behind a TreeViewAdv. The tree asks for children by path and listens to the events
    /// to keep its rows in step with the model.
    /// </summary>
    public interface ITreeModel
    {
        IEnumerable GetChildren(TreePath treePath);
        bool IsLeaf(TreePath treePath);

        event EventHandler<TreeModelEventArgs> NodesChanged;
        event EventHandler<TreeModelEventArgs> NodesInserted;
        event EventHandler<TreeModelEventArgs> NodesRemoved;
        event EventHandler<TreePathEventArgs> StructureChanged;

        bool IsModified { get; set; }
        void Save(string path);
    }
}
