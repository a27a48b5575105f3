/*
 * Keeps one shared registry of workspace folders in an XML file whose root is "workspaces", where
 * each workspace element has a path attribute and may carry type="default". LoadConfigure must run
 * first: it creates the file if it is missing and binds the XmlUtil that the other reads and
 * writes go through. GetWorkspaces and GetDefaultWorkspace remove entries whose folders no longer
 * exist and save at once. AddWorkspace appends or re-marks entries and then saves. Each workspace
 * folder holds its own workspace.xml, which is passed to WorkspaceConfigure.
 */
namespace TeldeNix.VoyageDistance.Configure.Workspace
{
    using TeldeNix.Utilities;
    using System;
    using System.Collections.Generic;
    using System.IO;

    public class WorkspacesConfigure
    {
        /// <summary>
        /// Shared instance, created on the first call to Instance and reused afterwards.
        /// </summary>
        private static WorkspacesConfigure _worksapcesConf;
        private string _filePath = "";
        private XmlUtil _xmlUtil;

        private WorkspacesConfigure()
        {
        }

        public static WorkspacesConfigure Instance()
        {
            if (_worksapcesConf == null)
            {
                _worksapcesConf = new WorkspacesConfigure();
            }
            return _worksapcesConf;
        }

        public object LoadConfigure(string conf)
        {
            // Only the first call binds a file; later calls with another path change nothing, and
            // the result is always null.
            if (this._xmlUtil == null)
            {
                if (!File.Exists(conf))
                {
                    XmlUtil.WriteXmlOnlyRoot("workspaces", conf);
                }
                this._xmlUtil = new XmlUtil(conf);
                this._filePath = conf;
            }
            return null;
        }

        public void SaveConfigure()
        {
            this.SaveConfigure(this._filePath);
        }

        public void SaveConfigure(string conf)
        {
            _xmlUtil.SaveXmlDocument();
        }

        public WorkspaceConfigure GetDefaultWorkspace()
        {
            string path = _xmlUtil.GetXmlNodeValue("/workspaces/workspace[@type='default']", "path");
            // An empty path value means no default workspace is returned.
            if (path == "")
            {
                return null;
            }
            // A default entry whose folder is gone is deleted and the file saved, so later calls
            // find no default.
            if (!Directory.Exists(path))
            {
                _xmlUtil.DeleteXmlNode("/workspaces/workspace[@type='default']");
                _xmlUtil.SaveXmlDocument();
                return null;
            }
            WorkspaceConfigure configure = WorkspaceConfigure.Instance();
            configure.LoadConfigure(GetWorkspaceFileName(path));
            return configure;
        }
        /// <summary>
        /// 获取波罗地海的workspacesconfigure实例
        /// </summary>
        /// <returns></returns>
        public WorkspaceConfigure GetBalticWorkspace()
        {
            // Uses a keyed instance and the relative folder "baltic", so the file resolves to
            // baltic/workspace.xml under the current directory.
            WorkspaceConfigure configure = WorkspaceConfigure.Instance("Baltic");
            configure.LoadConfigure(GetWorkspaceFileName("baltic"));
            return configure;
        }

        private string GetDefaultWorkspacePath()
        {
            return _xmlUtil.GetXmlNodeValue("/workspaces/workspace[@type='default']", "path");
        }

        public string[] GetWorkspaces()
        {
            // The "//" axis matches workspace elements at any depth below the root.
            string[] paths = _xmlUtil.GetXmlNodesValue("/workspaces//workspace", "path");
            List<string> list = new List<string>();
            bool removed = false;
            for (int i = 0; i < paths.Length; i++)
            {
                if (Directory.Exists(paths[i]))
                {
                    list.Add(paths[i]);
                }
                else
                {
                    // Vanished folders are deleted by matching their path; the save runs once
                    // after the loop.
                    _xmlUtil.DeleteXmlNode("/workspaces//workspace[@path=" + ToXPathLiteral(paths[i]) + "]");
                    removed = true;
                }
            }
            if (removed)
            {
                _xmlUtil.SaveXmlDocument();
            }
            return list.ToArray();
        }

        private string GetWorkspaceFileName(string path)
        {
            return Path.Combine(path, "workspace.xml");
        }

        /// <summary>
        /// Builds an XPath string literal. For example, ab'c becomes "ab'c", and a"b'c becomes
        /// concat('a"b',"'",'c').
        /// </summary>
        private static string ToXPathLiteral(string value)
        {
            if (value == null) return "''";
            if (!value.Contains("'")) return "'" + value + "'";
            if (!value.Contains("\"")) return "\"" + value + "\"";
            return "concat('" + value.Replace("'", "',\"'\",'") + "')";
        }

        public bool AddWorkspace(string newWorkspace, bool isSetDefault)
        {
            bool changeDefault = false;
            // GetWorkspaces prunes vanished folders first; the match below is exact,
            // case-sensitive string equality.
            string[] workspaces = GetWorkspaces();
            string defaultWorkspacePath = GetDefaultWorkspacePath();
            bool exists = false;
            for (int i = 0; i < workspaces.Length; i++)
            {
                if (workspaces[i] == newWorkspace)
                {
                    exists = true;
                    if ((workspaces[i] != defaultWorkspacePath) && isSetDefault)
                    {
                        changeDefault = true;
                    }
                    break;
                }
            }
            if (exists)
            {
                if (changeDefault)
                {
                    // Clears any existing default mark before setting it on the chosen entry.
                    _xmlUtil.DeleteAttribute("/workspaces", "type", "default");
                    _xmlUtil.AddAttribute("/workspaces/workspace[@path=" + ToXPathLiteral(newWorkspace) + "]", "type");
                    _xmlUtil.SetXmlNodeValue("/workspaces/workspace[@path=" + ToXPathLiteral(newWorkspace) + "]", "type", "default");
                }
                else
                {
                    // Already registered with no default change: returns true without saving.
                    return true;
                }
            }
            else
            {
                // The new element is then addressed through last().
                _xmlUtil.AddParentNode("workspace");
                _xmlUtil.AddAttribute("/workspaces/workspace[last()]", "path");
                _xmlUtil.SetXmlNodeValue("/workspaces/workspace[last()]", "path", newWorkspace);
                if (isSetDefault)
                {
                    _xmlUtil.DeleteAttribute("/workspaces", "type", "default");
                    _xmlUtil.AddAttribute("/workspaces/workspace[last()]", "type");
                    _xmlUtil.SetXmlNodeValue("/workspaces/workspace[last()]", "type", "default");
                }
            }
            SaveConfigure();
            // True means the path was already registered; false means it was just added.
            return exists;
        }
    }
}
