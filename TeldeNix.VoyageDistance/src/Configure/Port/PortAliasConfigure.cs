/*
 * Answers port lookups against an XML document of /ports/port elements that is loaded through
 * XmlUtil and queried by XPath. Callers get the one shared object from Instance and must call
 * LoadConfigure with an existing file first; until then every query returns an empty array or "".
 * Each query quotes its argument with ToXPathLiteral, builds an XPath string, and reads either the
 * name or the id attribute of the matching elements through GetXmlNodesValue.
 */
using System;
using System.IO;

namespace TeldeNix.VoyageDistance.Configure.Port
{
    using Utilities;
    using Utils;
    public class PortAliasConfigure
    {
        private static PortAliasConfigure _alicaConf;
        private XmlUtil _xmlUtil;

        private PortAliasConfigure() { }

        public void LoadConfigure(string conf)
        {
            // If the file is absent, any document loaded by an earlier call stays in place. A
            // present file replaces it with a newly created XmlUtil.
            if (File.Exists(conf))
            {
                _xmlUtil = new XmlUtil();
                _xmlUtil.LoadFile(conf, Constants.TIP_KEY, Constants.TIP_VEC);
            }
        }

        public static PortAliasConfigure Instance()
        {
            if (_alicaConf == null)
            {
                _alicaConf = new PortAliasConfigure();
            }
            return _alicaConf;
        }

        public string[] GetPortNames()
        {
            if (_xmlUtil == null)
            {
                return new string[0];
            }
            string xpath = "/ports/port";

            return _xmlUtil.GetXmlNodesValue(xpath, Constants.PORT_S_NM);
        }

        public string GetMajorPortName(string id)
        {
            if (_xmlUtil == null || id == "")
            {
                return "";
            }

            // The match needs both the id and type '1'. If several elements match, only the first
            // name is returned.
            string xpath = string.Format("/ports/port[@id={0} and @type='1']", ToXPathLiteral(id));
            string[] names = _xmlUtil.GetXmlNodesValue(xpath,
                Constants.PORT_S_NM);
            if (names == null || names.Length == 0)
            {
                return "";
            }

            return names[0];
        }

        public string[] GetPortNamesById(string id, bool withMajor)
        {
            if (_xmlUtil == null || id == "")
            {
                return new string[0];
            }
            string xpath = "";
            // When withMajor is true, the type filter is dropped, so elements of every type with
            // this id match. When it is false, only type '2' elements match.
            if (withMajor)
            {
                xpath = string.Format("/ports/port[@id={0}]", ToXPathLiteral(id));
            }
            else {
                xpath = string.Format("/ports/port[@id={0} and @type='2']", ToXPathLiteral(id));
            }
            
            return _xmlUtil.GetXmlNodesValue(xpath,
                Constants.PORT_S_NM);
        }

        public string GetPortIdByName(string name)
        {
            if (_xmlUtil == null || name == "")
            {
                return "";
            }

            string xpath = string.Format("/ports/port[@name={0}]", ToXPathLiteral(name));
            string[] ids = _xmlUtil.GetXmlNodesValue(xpath, Constants.PORT_S_ID);
            if (ids == null || ids.Length == 0)
            {
                return "";
            }
            
            return ids[0];
        }

        /// <summary>
        /// XPath 1.0 string literals have no escape character, so this picks whichever quote the
        /// value lacks. If the value has both kinds, it splices the apostrophes back in with
        /// concat(). Example: O'Neil becomes "O'Neil", and a"b'c becomes concat('a"b',"'",'c').
        /// </summary>
        private static string ToXPathLiteral(string value)
        {
            if (value == null)
            {
                value = "";
            }
            if (value.IndexOf('\'') < 0)
            {
                return "'" + value + "'";
            }
            if (value.IndexOf('"') < 0)
            {
                return "\"" + value + "\"";
            }
            return "concat('" + value.Replace("'", "',\"'\",'") + "')";
        }
    }
}
