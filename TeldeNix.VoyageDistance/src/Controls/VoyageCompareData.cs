/*
 * Plain holder for one compared voyage: a name, origin and destination as text, plus usetime and
 * dwt as decimals that start at zero.
 */
namespace TeldeNix.VoyageDistance.Controls
{
    using System;
    using TeldeNix.VoyageDistance.Configure.Port;

    public class VoyageCompareData
    {
        private String _name;
        private String _from;
        private String _to;

        private decimal _usetime;
        private decimal _dwt;

        public String Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public String From
        {
            get { return _from; }
            set { _from = value; }
        }

        public String To
        {
            get { return _to; }
            set { _to = value; }
        }

        public decimal Usetime
        {
            get { return _usetime; }
            set { _usetime = value; }
        }

        public decimal Dwt
        {
            get { return _dwt; }
            set { _dwt = value; }
        }
    }
}
