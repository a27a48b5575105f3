/*
 * Non-leaf root row that creates leg rows from the voyage element's child count and has each row
 * read its own data; its Save writes nothing.
 */
namespace TeldeNix.VoyageDistance.Controls
{
    using TeldeNix.Utilities;

    public class BalticRootRow : BalticBaseRow
    {
        #region construct and destory

        public BalticRootRow()
        {
        }
        #endregion

        public override bool IsLeaf
        {
            get { return false; }
        }

        #region method

        public override void Save(XmlUtil xmlUtil)
        {
        }

        public override bool Read(XmlUtil xmlUtil)
        {
            int legCount = xmlUtil.GetChildCount("/voyage");
            if (legCount == 0)
                return false;
            // Creates legCount minus two rows, so 5 children under /voyage give 3 legs. With 1 or
            // 2 children, no rows are created, but true is still returned.
            for (int i = 0; i < legCount - 2; i++)
            {
                BalticLegRow balticLegRow = new BalticLegRow(null);
                Nodes.Add(balticLegRow);
                balticLegRow.Read(xmlUtil);
            }
            return true;
        }

        #endregion
    }
}
