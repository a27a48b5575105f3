/*
 * Keeps a workspace description in an XML file whose root element is named workspace, and answers
 * queries about the category and voyage entries inside it. Callers get the shared instance from
 * Instance(), or a separate one when Instance is passed "Baltic". They then call LoadConfigure or
 * reloadConfigure before any query, because every getter reads through the XmlUtil that loading
 * creates. Loading creates a root-only file when the path doesn't exist yet. Queries build XPath
 * strings from a parent path and quote entry texts with XPathLiteral.
 */
using System;
using System.IO;
using TeldeNix.Utilities;

namespace TeldeNix.VoyageDistance.Configure.Workspace
{
    public class WorkspaceConfigure
    {
        /// <summary>
        /// Shared default instance, created on the first call to Instance().
        /// </summary>
        private static WorkspaceConfigure worksapceConf;

        private string _filePath = "";
        private XmlUtil _xmlUtil;


        public string FilePath
        {
            //full path and exist file name
            get { return _filePath; }
            // Stored as a full path so reloadConfigure can compare it with another normalized
            // path.
            set { _filePath = Path.GetFullPath(value); }
        }

        public string Directory
        {
            get { return Path.GetDirectoryName(FilePath); }
        }



        private WorkspaceConfigure()
        {

        }
        public static WorkspaceConfigure Instance()
        {
            if (worksapceConf == null)
            {
                worksapceConf = new WorkspaceConfigure();
            }
            return worksapceConf;
        }

        private static WorkspaceConfigure _balticWSConf;

        public static WorkspaceConfigure Instance(string type)
        {
            // Only the exact string "Baltic" selects the second instance; null, empty or any other
            // value falls back to the default one.
            if (!string.IsNullOrEmpty(type) && type == "Baltic")
            {
                if (_balticWSConf == null)
                {
                    _balticWSConf = new WorkspaceConfigure();
                }
                return _balticWSConf;
            }
            return Instance();
        }

        public object LoadConfigure(string conf)
        {


            // Loads only once per instance: after the first load, later calls do nothing whatever
            // path they pass, and the method always returns null.
            if (_xmlUtil == null)
            {
                reloadConfigure(conf);
            }
            return null;
        }

        public void reloadConfigure(string path)
        {
            string conf = Path.GetFullPath(path);
            // FilePath starts empty, so the first call always goes on; calling again with the same
            // file keeps the current document.
            if (FilePath == conf)
            {
                return;
                //No need to reload
            }

            if (!File.Exists(conf))
            {
                this.SaveConfigure(conf);
            }
            else
            {
                _xmlUtil = new XmlUtil(conf);
            }

            // Set last, after the document has been loaded or created.
            FilePath = conf;
        }

        public object SaveConfigure(string conf)
        {
            // A missing file is first written with only an empty workspace root, so the XmlUtil
            // created next has a file to open.
            if (!File.Exists(conf))
            {
                XmlUtil.WriteXmlOnlyRoot("workspace", conf);
                _xmlUtil = new XmlUtil(conf);
            }
            else
            {
                _xmlUtil = new XmlUtil(conf);
            }


            _xmlUtil.SaveXmlDocument();
            return null;
        }

        public string GetWorkspaceName()
        {
            return _xmlUtil.GetXmlNodeValue("/workspace", "text");
        }
        public string[] GetCategories(string parentPath)
        {
            // An empty parent path means the root, so "" becomes "/workspace" before "/category"
            // is appended.
            if (parentPath == "")//根路径
            {
                parentPath = "/workspace";
            }
            return _xmlUtil.GetXmlNodesValue(parentPath + "/category", "text");
        }
        public string GetCategoryFileName(string parentPath, string text)
        {
            if (parentPath == "")//根路径
            {
                parentPath = "/workspace";
            }
            // Selects the category whose text attribute equals text and reads its file attribute.
            return _xmlUtil.GetXmlNodeValue(parentPath + "/category[@text=" + XPathLiteral(text) + "]", "file");
        }


        public string[] GetVoyages(string parentPath)
        {
            if (parentPath == "")//根路径
            {
                parentPath = "/workspace";
            }
            // child::voyage selects only the direct voyage children of the parent, like the
            // category query.
            return _xmlUtil.GetXmlNodesValue(parentPath + "/child::voyage", "text");
        }
        public string GetVoyageFileName(string parentPath, string text)
        {
            if (parentPath == "")//根路径
            {
                parentPath = "/workspace";
            }
            return _xmlUtil.GetXmlNodeValue(parentPath + "/child::voyage[@text=" + XPathLiteral(text) + "]", "file");
        }

        /// <summary>
        /// Builds an XPath string literal. For example, ab becomes 'ab' and it's becomes "it's". A
        /// value with both quote kinds, such as a'b"c, becomes concat('a',"'",'b"c'). Null yields
        /// the empty literal ''.
        /// </summary>
        internal static string XPathLiteral(string value)
        {
            if (value == null)
            {
                return "''";
            }
            if (!value.Contains("'"))
            {
                return "'" + value + "'";
            }
            if (!value.Contains("\""))
            {
                return "\"" + value + "\"";
            }
            return "concat('" + value.Replace("'", "',\"'\",'") + "')";
        }
    }
}
