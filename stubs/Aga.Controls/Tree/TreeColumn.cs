// Stand-in for Aga.Controls TreeViewAdv: a small working replacement written from this program's calls.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;

namespace Aga.Controls.Tree
{
    /// <summary>
    /// A column of a TreeViewAdv with UseColumns; node controls draw in Columns[Column].
    /// </summary>
    public class TreeColumn : Component
    {
        private string _header = "";
        private int _width = 80;
        private HorizontalAlignment _textAlign = HorizontalAlignment.Left;

        internal TreeViewAdv Owner { get; set; }

        public string Header
        {
            get { return _header; }
            set
            {
                _header = value;
                if (Owner != null)
                    Owner.Invalidate();
            }
        }

        public int Width
        {
            get { return _width; }
            set
            {
                // The width is stored as given, with no limit, so a negative or zero value is
                // kept. The library's TreeColumn keeps Width within its MinColumnWidth and
                // MaxColumnWidth.
                _width = value;
                if (Owner != null)
                    Owner.Changed();
            }
        }

        /// <summary>
        /// Alignment of the header text.
        /// </summary>
        public HorizontalAlignment TextAlign
        {
            get { return _textAlign; }
            set
            {
                _textAlign = value;
                if (Owner != null)
                    Owner.Invalidate();
            }
        }
    }

    public class TreeColumnCollection : Collection<TreeColumn>
    {
        private readonly TreeViewAdv _owner;

        internal TreeColumnCollection(TreeViewAdv owner)
        {
            _owner = owner;
        }

        protected override void InsertItem(int index, TreeColumn item)
        {
            base.InsertItem(index, item);
            item.Owner = _owner;
            _owner.Changed();
        }

        protected override void RemoveItem(int index)
        {
            this[index].Owner = null;
            base.RemoveItem(index);
            _owner.Changed();
        }
    }
}
