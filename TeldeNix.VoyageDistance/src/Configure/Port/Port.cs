/*
 * Models ports as points whose coordinates come from a location string, and provides a lazily
 * created shared instance that reads port records from an XML file and turns them into Port
 * objects. A caller gets the instance through Instance and calls LoadConfigure. The GetPort
 * overloads then query the XML for the id attribute of matching port nodes, filtered by type, main
 * value or manual flag. GetPortByIds resolves those ids, reusing ports from a static cache or
 * filling new ones from their XML node. Until a file has been loaded, the queries return empty
 * arrays.
 */
using System;
using System.IO;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Xml;

using SharpMap.Geometries;

using TeldeNix.Utilities;

using TeldeNix.VoyageDistance.Utils;

namespace TeldeNix.VoyageDistance.Configure.Port
{
	/// <summary>
	/// Description of Port.
	/// </summary>
	public class Port : CustPoint
	{
		/// <summary>
		/// The numeric values matter: queries format the type with "d", so PORT becomes "1" and RP
		/// becomes "2", and GetPortWithId casts the parsed number back.
		/// </summary>
		public enum PORTTYPE
		{
			PORT = 0x01,
			RP=0x02
		};
		
		PORTTYPE	_ptype;		// 类别 港口，停泊点
		
		string		_location;	// 港口坐标
		string		_country;	// 所在国家
		
		TimeZoneUnit
					_utc;		// 港口所属时间区
		
		bool		_onlyForManual;    // 只有加1的时候才输出
		
		public PORTTYPE Ptype {
			get {return _ptype;}
			set {_ptype = value;}
		}
		
		public string Location {
			get {return _location;}
			set {
				_location = value;
				// Setting the location also sets X and Y from the parsed text, the first element
				// as X and the second as Y; if parsing yields null, the previous coordinates stay.
				BaseCoordinate[] bc = Coordinate.ParseDMS(value,Constants.CHAR_XY_SEQ);
				if(bc!=null) {	
					X = bc[0].Decimal;
					Y = bc[1].Decimal;
				}
			}
		}
		
		public string Country {
			get {return _country;}
			set {_country = value;}
		}
			
		/// <summary>
		/// Returns an empty string when no time zone is set. The setter builds a new TimeZoneUnit
		/// when none exists, or when the id differs and the new value is non-empty; setting the
		/// same id keeps the current object.
		/// </summary>
		public string Utc {
			get {return _utc!=null?_utc.Id:"";}
			set {
				if( _utc==null
						|| (_utc!=null && _utc.Id!=value)
							&& value!="" )
					_utc = new TimeZoneUnit(value);
			}
		}
		
		public string Utc_disp {
			get {return _utc.Disp;}
		}
		
		public bool OnlyForManual {
			get { return _onlyForManual; }
			set { _onlyForManual = value; }
		}
		
		public Port() : base("") {}
		public Port(string id,string portname) : this(id) {
			base.Name = portname;
		}
		public Port(string id) : base(id) {}
		/// <summary>
		/// Copies the source's fields directly, so X and Y come from the source point rather than
		/// from re-parsing the location; the time zone is rebuilt from its id.
		/// </summary>
		public Port(Port p) : base(p.X,p.Y,p.Id) {
			_ptype = p.Ptype;
			base.Name = p.Name;
			_country = p.Country;
			_location = p.Location;
			_utc = new TimeZoneUnit(p.Utc);
			_onlyForManual = p.OnlyForManual;
		}
		
		public override string ToString() {
			return base.Name;
		}
	}

	/// <summary>
	/// Description of PortConfigure.
	/// </summary>
	public class PortConfigure
	{
		private static PortConfigure	_portConf=null;
		
		private XmlUtil				_xmlUtil;
		
		private static Collection<Port> _buffer = new Collection<Port>();
		
		
		private PortConfigure() {}
		~PortConfigure() {
			if(_buffer!=null) {
				_buffer.Clear();
				_buffer = null;
			}
		}
		/// <summary>
		/// Creates the single shared instance on the first call and returns the same one
		/// afterwards.
		/// </summary>
		public static PortConfigure Instance() {
			if(_portConf==null)
				_portConf = new PortConfigure();
			return _portConf;
		}
		
		/// <summary>
		/// A missing file only writes a trace message and leaves any previously loaded XML in use.
		/// </summary>
		public void LoadConfigure(string conf) {
			if(File.Exists(conf)) {
				_xmlUtil = new XmlUtil();
				_xmlUtil.LoadFile(conf,Constants.TIP_KEY,Constants.TIP_VEC);
			}
			else
				Trace.WriteLine(string.Format("Ports file {0} doesn't exist, ports load failure!",conf));
		}
		
		public Port[] GetPort(Port.PORTTYPE t,string main,string formanual) {
			return GetPortByIds(GetPortAttributes(t,main,formanual,Constants.PORT_S_ID));
		}
		
		public Port[] GetPort(Port.PORTTYPE t,string main) {
			return GetPortByIds(GetPortAttributes(t,main,Constants.PORT_S_ID));
		}
		
		public Port[] GetPort(Port.PORTTYPE t) {
			return GetPortByIds(GetPortAttributes(t,Constants.PORT_S_ID));
		}
		
		public Port[] GetPort() {
			return GetPortByIds(GetPortAttributes(Constants.PORT_S_ID));
		}		
		
		public string[] GetPortAttributes(Port.PORTTYPE t,string att) {
			if(_xmlUtil==null) return new string[]{};
			
			// For RP, for example, the type slot of the query pattern is filled with "2".
			string query = string.Format(Constants.PORT_QB_TYPE, t.ToString("d"));
			return _xmlUtil.GetXmlNodesValue(query,att);
		}
		
		public string[] GetPortAttributes(Port.PORTTYPE t,string main,string att) {
			if(_xmlUtil==null) return new string[]{};
			
			string query = string.Format(
				Constants.PORT_QB_TYPE_MAIN, t.ToString("d"), main);
			return _xmlUtil.GetXmlNodesValue(query,att);
		}
		
		public string[] GetPortAttributes(Port.PORTTYPE t,string main,string formanual,string att) {
			if(_xmlUtil==null) return new string[]{};
			
			string query = string.Format(
				Constants.PORT_QB_TYPE_MAIN_MANUAL, t.ToString("d"), main, formanual);
			return _xmlUtil.GetXmlNodesValue(query,att);
		}
		
		public string[] GetPortAttributes(string att) {
			if(_xmlUtil==null) return new string[]{};
			
			return _xmlUtil.GetXmlNodesValue(Constants.PORT_Q,att);
		}

		public string[] GetPortAttByAttStartWith(string getAttr,string accordAttr,string prefix) {
			// An empty prefix returns no values instead of matching every port.
			if(_xmlUtil==null || prefix=="") return new string[]{};
			
			return _xmlUtil.GetXmlNodesValueStartwith(Constants.PORT_Q, getAttr, accordAttr, prefix);
		}
		
		/// <summary>
		/// The result keeps the order of ids. Each probe Port carries only an id and is looked up
		/// with IndexOf, so whether a cached port matches depends on the base type's equality.
		/// </summary>
		public Port[] GetPortByIds(string[] ids) {
			if(_xmlUtil==null) return new Port[]{};
			
			Port[] ports = new Port[ids.Length];
			
			int index=-1;
			Port port;
			for(int i=0; i<ids.Length; ++i) {
				port = new Port(); 
				port.Id = ids[i];
				index = _buffer.IndexOf(port);
				if(index!=-1)
					ports[i] = _buffer[index];
				else {
					// An id with no XML node is still cached and returned, with only its id set.
					GetPortWithId(ref port);
					ports[i] = port;
					_buffer.Insert(0,port);
				}
			}
			
			return ports;
		}
		
		/// <summary>
		/// Needs a loaded file, and every attribute read here must be present on the node.
		/// OnlyForManual becomes true only for the exact text "1".
		/// </summary>
		public bool GetPortWithId(ref Port port) {
			string qb = string.Format(Constants.PORT_QB_ID, port.Id);
			XmlNode portNode = _xmlUtil.GetXmlNode(qb);
			if(portNode==null)	return false;
			port.Location = portNode.Attributes[Constants.PORT_S_LOC].Value;
			port.Name = portNode.Attributes[Constants.PORT_S_NM].Value;
			port.Country = portNode.Attributes[Constants.PORT_S_COU].Value;
			port.Utc = portNode.Attributes[Constants.PORT_S_UTC].Value;
			port.Ptype = (Port.PORTTYPE)int.Parse(portNode.Attributes[Constants.PORT_S_TYP].Value);
			port.OnlyForManual = portNode.Attributes[Constants.PORT_S_FORMAN].Value=="1";
			
			return true;
		}
		
		/// <summary>
		/// Selects ports whose name attribute starts with prefix, then resolves their ids through
		/// the cache.
		/// </summary>
		public Port[] GetPortsByNameStartWith(string prefix) {
			return GetPortByIds(GetPortAttByAttStartWith(Constants.PORT_S_ID, Constants.PORT_S_NM, prefix));
		}
	}
}
