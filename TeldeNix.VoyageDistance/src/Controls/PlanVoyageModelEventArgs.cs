/*
 * Carries voyage-planning data in one event argument type, where each constructor fills only the
 * fields one kind of notification needs, such as a port, a result distance and day count, a
 * voyage, a height, or voyage and category names. Fields a constructor leaves unset keep their
 * defaults (null, zero, false), except IPortList, which starts as an empty list, so handlers
 * should read only what the raising code supplied.
 */
using System;
using System.Collections.Generic;
using TeldeNix.VoyageDistance.Configure;
using TeldeNix.VoyageDistance.Configure.Port;

namespace TeldeNix.VoyageDistance.Controls
{
    public class PlanVoyageModelEventArgs : EventArgs
    {
        private Voyage _voyage;
        private Port _port;
        private decimal _resDistance;
        private decimal _resDays;
        private int _height;
        private string _voyageName;
        private string _categoryName;

        /// <summary>
        /// Initialized here so handlers can add ports without a null check, even though no
        /// constructor takes a list.
        /// </summary>
        private List<Port> _iportList = new List<Port>();
        private BaseRow _portRow;
        private bool _isDesignMode = false;

        public Voyage Voyage
        {
            get { return _voyage; }
            set { this._voyage = value; }
        }
        public Port Port
        {
            get { return _port; }
            set { this._port = value; }
        }
        public decimal ResDistance
        {
            get { return _resDistance; }
            set { _resDistance = value; }
        }
        public decimal ResDays
        {
            get { return _resDays; }
            set { _resDays = value; }
        }
        public int Height
        {
            get { return _height; }
            set { _height = value; }
        }
        public string VoyageName
        {
            get { return _voyageName; }
            set { _voyageName = value; }
        }
        public string CategoryName
        {
            get { return _categoryName; }
            set { _categoryName = value; }
        }
        public BaseRow PortRow
        {
            get { return _portRow; }
            set { _portRow = value; }
        }

        public List<Port> IPortList
        {
            get { return _iportList; }
            set { _iportList = value; }
        }

        public bool IsDesignMode
        {
            get { return _isDesignMode; }
            set { _isDesignMode = value; }
        }
		public PlanVoyageModelEventArgs(Port port)
        {
            this._port = port;
        }
        /// <summary>
        /// Distance and days are stored as given, with no rounding or validation.
        /// </summary>
        public PlanVoyageModelEventArgs(decimal resDis,decimal resDays)
        {
            ResDistance = resDis;
            ResDays = resDays;
        }
		public PlanVoyageModelEventArgs(Voyage v)
		{
			_voyage=v;
		}
		
		public PlanVoyageModelEventArgs(int heigth)
		{
			_height=heigth;
		}
		public PlanVoyageModelEventArgs(string vn, string cn)
		{
			_voyageName = vn;
			_categoryName = cn;
		}		
		/// <summary>
		/// Leaves every field at its default, so any values must be assigned afterwards through the
		/// setters.
		/// </summary>
		public PlanVoyageModelEventArgs()
        {
        }

        public PlanVoyageModelEventArgs(BaseRow portRow)
        {
            this._portRow = portRow;
        }
    }
}
