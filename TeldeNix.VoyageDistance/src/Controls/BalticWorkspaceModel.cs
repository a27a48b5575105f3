/*
 * Tree model for the Baltic workspace. It gives the tree view category and voyage nodes, looked up
 * through the Baltic WorkspaceConfigure for each expanded node. It saves the node tree to a
 * workspace XML file and can uncheck every leaf except a chosen one. Its root node is built from
 * the directory of the path passed to the constructor and linked back to this model.
 */
namespace TeldeNix.VoyageDistance.Controls
{
    using System;
    using System.Collections.Generic;
    using TeldeNix.Utilities;
    using TeldeNix.VoyageDistance.Configure.Workspace;
    using System.IO;
    using Aga.Controls.Tree;
    using System.Windows.Forms;

    public class BalticWorkspaceModel : BaseModel
    {
        private string _filePath;

        /// <summary>
        /// Hides the base Root with a typed view; the getter casts, so a root that is not a
        /// WorkspaceBaseNode throws InvalidCastException.
        /// </summary>
        public new WorkspaceBaseNode Root
        {
            get { return (WorkspaceBaseNode)base.Root; }
            set { base.Root = value; }
        }

        public string FilePath
        {
            get { return _filePath; }
            set { _filePath = value; }
        }

        public BalticWorkspaceModel(string path)
        {
            try
            {
                // Only the directory part of path is kept. If any step throws, the exception is
                // ignored and the model is left without the root assigned here.
                this.FilePath = Path.GetDirectoryName(path);
                this.Root = new WorkspaceNode(this.FilePath, WorkspaceConfigure.Instance("Baltic").GetWorkspaceName());
                this.Root.Model = this;
            }
            catch (Exception)
            {
            }
        }

        public override void Save(string path)
        {
            // Returns without touching the file when nothing has changed.
            if(!IsModified)
                return;

            if(File.Exists(path))
            {
                // The old file is replaced: a fresh root-only workspace document is written, and
                // Root.Save fills it.
                File.Delete(path);
            }
            XmlUtil.WriteXmlOnlyRoot("workspace", path);
            XmlUtil xmlUtil = new XmlUtil(path);
            Root.Save(xmlUtil);
            xmlUtil.SaveXmlDocument();
            // IsModified is true at this point, so this sets it to false.
            IsModified = !IsModified;
        }

        public override System.Collections.IEnumerable GetChildren(Aga.Controls.Tree.TreePath treePath)
        {
            WorkspaceBaseNode node = treePath.LastNode as WorkspaceBaseNode;
            string nodePath = "";
            // A null LastNode means the tree's top level, which uses Root and an empty XML path.
            if (node == null)
                node = Root;
            else
                nodePath = node.XmlPath;

            // Categories are listed before voyages. Because this is an iterator, the whole list is
            // built when enumeration first starts, not when the method is called.
            List<BaseNode> nodes = new List<BaseNode>();
            foreach(String category in WorkspaceConfigure.Instance("Baltic").GetCategories(nodePath))
            {
                nodes.Add(new CategoryNode(category, node));
            }

            foreach (String voyage in WorkspaceConfigure.Instance("Baltic").GetVoyages(nodePath))
            {
                nodes.Add(new VoyageNode(voyage, node));
            }

            foreach (BaseNode child in nodes)
            {
                yield return child;
            }
        }

        public void OtherCheckedInvalidate(Aga.Controls.Tree.TreePath treePath, WorkspaceBaseNode node)
        {
            WorkspaceBaseNode subNode = treePath.LastNode as WorkspaceBaseNode;
            if (subNode == null)
                subNode = Root;

            // Walks the subtree depth-first and unchecks every checked leaf except node; each
            // non-leaf child is handled by a recursive call on its own tree path.
            if (subNode.Nodes.Count > 0)
            {
                for (int i = 0; i < subNode.Nodes.Count; i++)
                {
                    WorkspaceBaseNode currNode = (WorkspaceBaseNode)subNode.Nodes[i];

                    TreePath parentTreePath = GetPath(currNode);

                    if (currNode.IsLeaf)
                    {
                        if (!currNode.Equals(node)
                            && currNode.CheckState == CheckState.Checked)
                        {
                            currNode.CheckState = CheckState.Unchecked;
                        }
                    }
                    else
                    {
                        OtherCheckedInvalidate(parentTreePath, node);
                    }
                }
            }
        }

        public enum VoyageFileType
        {
            EMTPY       =0 ,
            NOTEMPTY    =1,
            UNKNOWN     =2
        }
    }
}
