// Stand-in for Aga.Controls TreeViewAdv: a small working replacement written from this program's calls.
namespace Aga.Controls.Tree
{
    public enum NodePosition
    {
        Inside,
        Before,
        After
    }

    /// <summary>
    /// The row under the cursor during a drag (null over empty space) and where on it the drop lands.
    /// </summary>
    public struct DropPosition
    {
        private readonly TreeNodeAdv _node;
        private readonly NodePosition _position;

        public DropPosition(TreeNodeAdv node, NodePosition position)
        {
            _node = node;
            _position = position;
        }

        public TreeNodeAdv Node
        {
            get { return _node; }
        }

        public NodePosition Position
        {
            get { return _position; }
        }
    }
}
