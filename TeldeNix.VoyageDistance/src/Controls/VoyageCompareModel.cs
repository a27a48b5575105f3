/*
 * Supplies a tree model whose root is a VoyageRootRow linked back to this model, and in which
 * every node, the root included, reports two newly created VoyageRow children.
 */
using System.Collections.Generic;
using Aga.Controls.Tree;

namespace TeldeNix.VoyageDistance.Controls
{
    public class VoyageCompareModel : BaseModel
    {
        public VoyageCompareBaseRow Root
        {
            get
            {
                return (VoyageCompareBaseRow)base.Root;
            }
            set
            {
                base.Root = value;
            }
        }

        /// <summary>
        /// Runs lazily, only when the result is enumerated. A path whose last node is not a
        /// VoyageCompareBaseRow, such as the empty root path, is treated as the root.
        /// </summary>
        public override System.Collections.IEnumerable GetChildren(TreePath treePath)
        {
            List<VoyageCompareBaseRow> result = new List<VoyageCompareBaseRow>();

            VoyageCompareBaseRow parent = treePath.LastNode as VoyageCompareBaseRow;
            if (parent == null)
                parent = Root;
            result.Add(new VoyageRow(parent));
            result.Add(new VoyageRow(parent));

            foreach (VoyageCompareBaseRow row in result)
                yield return row;
        }

        public override void Save(string path)
        {

        }

        public VoyageCompareModel()
        {
            Root = new VoyageRootRow();
            Root.Model = this;
        }
    }
}
