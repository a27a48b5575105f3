// Stand-in for Aga.Controls TreeViewAdv: a small working replacement written from this program's calls.
namespace Aga.Controls.Tree
{
    /// <summary>
    /// The items from the top level down to a node; the empty path stands for the root.
    /// </summary>
    public class TreePath
    {
        private static readonly TreePath _empty = new TreePath(new object[0]);
        private readonly object[] _fullPath;

        public TreePath(object[] path)
        {
            _fullPath = path;
        }

        public static TreePath Empty
        {
            get { return _empty; }
        }

        public object[] FullPath
        {
            get { return _fullPath; }
        }

        /// <summary>
        /// The deepest item, or null for the root.
        /// </summary>
        public object LastNode
        {
            get { return _fullPath.Length > 0 ? _fullPath[_fullPath.Length - 1] : null; }
        }

        public bool IsEmpty()
        {
            return _fullPath.Length == 0;
        }
    }
}
