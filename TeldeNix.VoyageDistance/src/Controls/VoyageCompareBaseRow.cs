/*
 * Base row for the voyage comparison tree, exposing fields of a VoyageCompareData that its
 * constructor creates. Name, From and To pass straight through to that data, while the two display
 * properties always return empty text.
 */
namespace TeldeNix.VoyageDistance.Controls
{
    using System;
    using TeldeNix.Utilities;

    public abstract class VoyageCompareBaseRow : BaseNode
    {
        private VoyageCompareData _data;

        #region Property

        public VoyageCompareData Data
        {
            get { return _data; }
            set { _data = value; }
        }

        public String Name
        {
            get { return Data.Name; }
        }
        
        public String From
        {
            get { return Data.From; }
            set { Data.From = value; }
        }

        public String To
        {
            get { return Data.To; }
            set { Data.To = value; }
        }
        public String Usetime_disp
        {
            // The display getters return an empty string, and any assigned text sets Usetime or
            // Dwt to zero; for example, assigning "12.5" stores 0.
            get { return ""; }
            set { Data.Usetime = 0; }
        }
        public String Dwt_disp
        {
            get { return ""; }
            set { Data.Dwt = 0; }
        }
        #endregion

        #region construct and distory

        public VoyageCompareBaseRow()
        {
            Data = new VoyageCompareData();
        }

        #endregion

        #region method

        public override int Seq
        {
            get { return _seq; }
            set { _seq = value; }
        }

        #endregion
    }
}
