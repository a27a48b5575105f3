/*
 * Non-leaf root row of the voyage comparison tree; it holds data like any row, but its Save writes
 * nothing.
 */
namespace TeldeNix.VoyageDistance.Controls
{
    using TeldeNix.Utilities;

    public class VoyageRootRow : VoyageCompareBaseRow
    {
        #region construct
        public VoyageRootRow()
        {
        }
        #endregion

        #region read and save

        public override bool IsLeaf
        {
            get { return false; }
        }

        public override void Save(XmlUtil xmlUtil)
        {
        }

        #endregion
    }
}
