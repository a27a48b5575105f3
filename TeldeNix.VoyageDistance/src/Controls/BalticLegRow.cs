/*
 * Leaf row for one leg that loads its data from the voyage leg element whose seq attribute matches
 * this row's Seq; its Save writes nothing.
 */
namespace TeldeNix.VoyageDistance.Controls
{
    using TeldeNix.Utilities;

    public class BalticLegRow : BalticBaseRow
    {
        #region construct
        /// <summary>
        /// 
        /// </summary>
        /// <param name="parent"></param>
        public BalticLegRow(BalticBaseRow parent) : base(parent)
        {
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

        public override bool Read(XmlUtil xmlUtil)
        {
            // For example, Seq 3 gives /voyage/leg[@seq='3'].
            string nodePath = "/voyage/leg[@seq='" + Seq + "']";

            Data.ReadLeg(xmlUtil, nodePath);
            return true;
        }

        #endregion
    }
}
