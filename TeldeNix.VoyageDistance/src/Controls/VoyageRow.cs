/*
 * Leaf row of the comparison tree that records its parent row when constructed and writes nothing
 * on Save.
 */
namespace TeldeNix.VoyageDistance.Controls
{
    using TeldeNix.Utilities;

    public class VoyageRow : VoyageCompareBaseRow
    {
        #region construct
        public VoyageRow(VoyageCompareBaseRow parent)
        {
            Parent = parent;
        }
        #endregion

        #region read and save

        public override bool IsLeaf
        {
            get { return true; }
        }

        public override void Save(XmlUtil xmlUtil)
        {
        }

        #endregion
    }
}
