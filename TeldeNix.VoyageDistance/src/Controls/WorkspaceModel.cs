using System;
using System.IO;
using Aga.Controls.Tree;
using System.Windows.Forms;
using System.Collections.Generic;

using TeldeNix.Utilities;
using TeldeNix.VoyageDistance.Utils;
using TeldeNix.VoyageDistance.Message;
using TeldeNix.VoyageDistance.Configure.Workspace;
using System.Runtime.CompilerServices;

namespace TeldeNix.VoyageDistance.Controls
{
    public class WorkspaceModel : BaseModel
    {
        string _filePath;
        private bool _modifiedWhenInit;
        #region Property
        /// <summary>
        /// Root of Workspace
        /// </summary>
        public new WorkspaceBaseNode Root
        {
            // The cast throws if the base root was set to a node that is not a WorkspaceBaseNode.
            get { return (WorkspaceBaseNode)base.Root; }
            set { base.Root = value; }
        }

        /// <summary>
        /// Directory of Workspace
        /// </summary>
        public string FilePath
        {
            get { return _filePath; }
            set
            {
                // The path is normalised to an absolute one. A directory that does not exist is
                // ignored and the previous value is kept, which is null before the first
                // successful set.
                string path = Path.GetFullPath(value);
                if (Directory.Exists(path)) _filePath = path;
            }
        }

        /// <summary>
        /// Whether Workspace is Modified With Filesystem and Workspace XML
        /// </summary>
        public bool ModifiedWhenInit
        {
            get { return _modifiedWhenInit; }
            set { _modifiedWhenInit = value; }
        }
        #endregion

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="path">Workspace Path</param>
        public WorkspaceModel(string path)
        {
            // The argument is the workspace file, so its containing directory becomes FilePath.
            FilePath = Path.GetDirectoryName(path);
            Root = new WorkspaceNode(FilePath,WorkspaceConfigure.Instance().GetWorkspaceName());
            Root.Model = this;
        }

        /// <summary>
        /// Save Workspace Xml File
        /// </summary>
        /// <param name="path"></param>
        public override void Save(string path)
        {
            // Nothing is written when the model is unchanged.
            if (!IsModified) return;

            // The existing file is replaced: a fresh document holding only the workspace root is
            // written, and the nodes then fill it in.
            if (File.Exists(path))
            {
                File.Delete(path);
            }

            XmlUtil.WriteXmlOnlyRoot("workspace", path);

            XmlUtil util = new XmlUtil(path);
            
            Root.Save(util);

            util.SaveXmlDocument();

            IsModified = !IsModified;
        }
        #region Children
        /// <summary>
        /// Get Children Nodes
        /// </summary>
        /// <param name="treePath">Parent Node</param>
        /// <returns>Children Nodes</returns>
        public override System.Collections.IEnumerable GetChildren(TreePath treePath)
        {
            // All children are gathered before the first one is yielded, so every missing-file
            // prompt is answered before the tree receives any node. The body runs only when
            // enumeration starts, not when GetChildren is called.
            List<BaseNode> reList = new List<BaseNode>();

            
            // A path whose last node is not a WorkspaceBaseNode, including the empty path, lists
            // the workspace root.
            WorkspaceBaseNode parent = treePath.LastNode as WorkspaceBaseNode;
            if (parent == null)
            {
                parent = Root;
            }

            //Add Categories From XML to Children
            foreach (string str in WorkspaceConfigure.Instance().GetCategories(parent.XmlPath))
            {   
                reList.Add(new CategoryNode(str, parent));
            }

            //Add Voyages From XML to Children
            foreach (string str in WorkspaceConfigure.Instance().GetVoyages(parent.XmlPath))
            {
                // Voyage entries in the XML are relative to the parent's directory, so the file is
                // checked beside the parent, not beside the workspace file.
                string voyagepath = Path.Combine(parent.FilePath, str);
				VoyageFileType vt = VoyageFileType.UNKNOWN;
                // For a missing file the user chooses: Yes drops the entry from the tree and sets
                // ModifiedWhenInit so the workspace is marked as differing from its XML; No
                // creates an empty file in its place and keeps the node with type UNKNOWN.
                if (!File.Exists(voyagepath))
                {
                    /*删除工作区中不和实际的文件，方式是当场创建文件*/
                    MsgDesResourceProvider rm = MsgDesResourceProvider.Instance();
                    MessageShowDlg dlg = MessageShowDlg.Instance();
                    string title, format;
                    rm.GetMessageName(Constants.S_Tip, out title);
                    rm.GetMessageName(Constants.SF_WSRemoveNotExistVoyage, out format);
                    string info = string.Format(format, str);
                    if (dlg.ShowTip(info, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        ModifiedWhenInit = true;

                        continue;
                    }
                    else
                    {
                        using (FileStream fs = File.Create(voyagepath))
                        { 
                        
                        }
                    }
                }
                else
                {
                    vt = GetVoyageFileType(voyagepath);
                }
                reList.Add(new VoyageNode(str, parent,vt));
            }
            foreach (BaseNode node in reList)
            {
                yield return node;
            }
        }

		//已有航次是否有内容
		public enum VoyageFileType { EMPTY, NOTEMPTY, UNKNOWN };
		/// <summary>
		/// Returns NOTEMPTY only if the leg with seq 1 under /voyage can be read. Any exception,
		/// from a missing, unreadable or leg-less file alike, yields EMPTY, so UNKNOWN is never
		/// returned from here.
		/// </summary>
		public VoyageFileType GetVoyageFileType(string filepath)
		{
			VoyageFileType vt = VoyageFileType.UNKNOWN;
			try
			{
				SegmentData data = new SegmentData();
				XmlUtil xmlUtil = new XmlUtil(filepath);
				data.ReadLeg(xmlUtil, "/voyage/leg[@seq='1']");
				vt = VoyageFileType.NOTEMPTY;
			}
			catch (Exception)
			{
				vt = VoyageFileType.EMPTY;
			}
			return vt;
		}

        /// <summary>
        /// Whether already exist a specified Voyage
        /// </summary>
        /// <param name="name">Voyage file name</param>
        /// <returns>True if exist</returns>
        public bool ExistVoyage(string name)
        {
            return Root.ExistNode(name);
        }
        #endregion

        /// <summary>
        /// Add a New Category
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool AddCategory(string name)
        {
            // Categories are always added at the top level, and the name is not checked against
            // existing ones.
            WorkspaceBaseNode parent = Root;

            CategoryNode categoryNode =
                new CategoryNode(name, parent);

            parent.Nodes.Add(categoryNode);

            return true;
        }

        #region Voyage
        /// <summary>
        /// Add a New Voyage
        /// </summary>
        /// <param name="fullpath">Full path of Voyage</param>
        /// <param name="category">Category of Voyage</param>
        /// <param name="fileexits">Whether the Voyage file already exists</param>
        /// <returns>true if success</returns>
        private bool AddVoyage(string fullpath, string category, bool fileexits)
        {
            string filename = Path.GetFileName(fullpath);

            // An empty or unknown category puts the voyage directly under the root.
            WorkspaceBaseNode parent = FindCategory(category);

            if (parent == null) parent = Root;

            MsgDesResourceProvider rm = MsgDesResourceProvider.Instance();
            MessageShowDlg dlg = MessageShowDlg.Instance();
            string title, info, format;
            rm.GetMessageName(Constants.S_Tip, out title);

            //if the voyage is already in the workspace, show a message, return false
            if (ExistVoyage(filename))
            {
                rm.GetMessageName(Constants.SF_WSVoyageAlreadyInWS, out format);
                info = string.Format(format,
                    Path.GetFileNameWithoutExtension(filename));

                dlg.ShowTip(info, title,
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                return false;
            }

            //If Name of Voyage Exist Already,Ask whether Remove OR Rename
            if (!fileexits)
            {
                string path = Path.Combine(this.FilePath, filename);
                if (File.Exists(path))
                {
                    rm.GetMessageName(Constants.SF_WSReNameOrReplaceExistVoyage, out info);                    
                    // Answering No replaces the existing file with that name by an empty one. Yes
                    // cancels the add and returns false.
                    if (dlg.ShowTip(
                        string.Format(info, filename),
                        title, MessageBoxButtons.YesNo, MessageBoxIcon.Question)
                        == DialogResult.No)
                    {
                        FileUtil.CreateFile(path, FileUtil.OPERTYPE.DELETE);
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    FileUtil.CreateFile(path, FileUtil.OPERTYPE.NONE);
                }
            }

            // The file type is read from fullpath, not from the workspace copy.
            VoyageNode Voyage = new VoyageNode(filename, parent, GetVoyageFileType(fullpath));
            parent.Nodes.Add(Voyage);

            return true;
        }

        /// <summary>
        /// Create a New Voyage
        /// </summary>
        /// <param name="fullpath"></param>
        /// <param name="category"></param>
        /// <returns></returns>
        public bool CreateVoyage(string fullpath, string category)
        {
            return AddVoyage(fullpath,category,false);
        }

        /// <summary>
        /// Import an Exsit Voyage
        /// </summary>
        /// <param name="fullpath"></param>
        /// <param name="category"></param>
        /// <returns></returns>
        public bool ImportVoyage(string fullpath, string category)
        {
            return AddVoyage(fullpath, category, true);
        }
        #endregion
        
        #region Remove&Delete&Duplicate
        public event WorkspaceEventHandler RemoveVoyage;

        private bool Remove(WorkspaceBaseNode node, bool delete)
        {
            // Related data is deleted while the node is still attached to its parent.
            if (delete)
                node.DeleteRela();

            node.Parent.Nodes.Remove(node);

            // Only voyage removals raise RemoveVoyage, and only after the node has left the tree,
            // so handlers see it already detached.
            if (node is VoyageNode && RemoveVoyage != null)
                RemoveVoyage(new WorkspaceEventArgs(node));

            return true;
        }

        /// <summary>
        /// Remove a Voyage or a while Category
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public bool Delete(WorkspaceBaseNode node)
        {
            return Remove(node,true);
        }

        public bool RemoveOut(WorkspaceBaseNode node)
        {
            return Remove(node,false);
        }

        /// <summary>
        /// Duplicate A Voyage
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public bool Duplicate(WorkspaceBaseNode node)
        {
            // Categories cannot be duplicated. The copy goes under the same parent as the
            // original.
            if (!(node is VoyageNode)) return false;

            VoyageNode Voyage = new VoyageNode((VoyageNode)node);

            node.Parent.Nodes.Add(Voyage);

            return true;
        }
        #endregion

        #region Category
        /// <summary>
        /// Find Category Specilized By Category Name
        /// </summary>
        /// <param name="name">Category Name</param>
        /// <returns></returns>
        WorkspaceBaseNode FindCategory(string name)
        {
            // Only top-level categories are searched, and the first one whose text matches is
            // returned. An empty name never matches.
            if (name == "") return null;

            foreach (WorkspaceBaseNode node in Root.Nodes)
            {
                if (node is CategoryNode && node.Text == name)
                {
                    return node;
                }
            }

            return null;
        }

        /// <summary>
        /// Get All Categories of Workspace
        /// </summary>
        /// <returns></returns>
        public string[] GetCategories()
        {
            List<string> categories = new List<string>();

            // Only direct children of the root are listed, in tree order.
            foreach (WorkspaceBaseNode node in Root.Nodes)
            {
                if (node is CategoryNode)
                {
                    categories.Add(node.Text);
                }
            }

            return categories.ToArray();
        }

        #endregion

        #region VoyageNameChange
        public event WorkspaceEventHandler VoyageNameChange;

        public void OnVoyageNameChanged(WorkspaceBaseNode node,string oldName)
        {
            // Without subscribers the rename notice is dropped.
            if (VoyageNameChange == null)
                return;
            VoyageNameChange(new WorkspaceEventArgs(node,oldName));
        }
        #endregion
    }
}
