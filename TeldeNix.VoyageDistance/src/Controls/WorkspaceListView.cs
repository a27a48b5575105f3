/*
 * Hosts a tree of workspace categories and voyage files, bound to a WorkspaceModel built from the
 * path held by WorkspaceConfigure, and turns context-menu choices into model operations or into
 * events for the host form. SetModel must run before most public methods, because they cast the
 * tree's Model to WorkspaceModel and use it without a null check. Each selection change runs
 * ChangeButtons, which enables menu items according to the selected node's Id and reports the
 * result through SelectedNodeChanged. A voyage node's Id also serves as its map state:
 * UpdateStateIcon writes "-1" or "", and both ShowVoyage overloads store whatever string the
 * RenderVoyage handler returns, except "-3". Drag and drop moves nodes by reassigning BaseNode
 * parents directly.
 */
#region [USING]

#region [DotNet Namespaces]

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;
using System.Data;
using System.IO;


#endregion[DotNet Namespaces]

#region [Third-party Namespaces]

using Aga.Controls.Tree;
using Aga.Controls.Tree.NodeControls;

#endregion[Third-party Namespaces]

#region [Project Namespaces]

using TeldeNix.VoyageDistance.WorkSpace;
using TeldeNix.VoyageDistance.Message;
using TeldeNix.VoyageDistance.Configure.Workspace;
using TeldeNix.Utilities;
using TeldeNix.VoyageDistance.Utils;
using TeldeNix.VoyageDistance.Controls;

#endregion[Project Namespaces]

#endregion[USING]

namespace TeldeNix.VoyageDistance.Controls
{
    /// <summary>
    /// WorkspaceListView.
    /// </summary>
    public partial class WorkspaceListView : UserControl
    {

        #region [Events]

        // Raise: SelectedNodeChanged.
        public event WorkspaceEventHandler SelectedNodeChanged;
        // Raise: WorkSpaceChanged.
        public event WorkspaceEventHandler WorkSpaceChanged;
        // Raise: RenderVoyage.
        public event RenderVoyage RenderVoyage;

        #endregion

        #region [Construction]

        // Construction.
        public WorkspaceListView()
        {
            // Builds the tree and the context menu only; the model and the menu attachment come
            // later in SetModel, so until then _tree.Model is null.
            this.InitializeComponent();
        }

        #endregion

        #region [Event Process]

        // Raise: ModelModified.
        public event EventHandler<TreePathEventArgs> ModelModified;

        /// <summary>
        /// ModelModified.
        /// </summary>
        private void WorkspaceListView_ModelModified(object sender, TreePathEventArgs e)
        {
            // Relays the model's ModelModified with this control as sender; SetModel subscribes
            // this handler on each new model.
            if (ModelModified != null)
            {
                ModelModified(this, e);
            }
        }

        #region [VoyageNameChange]

        // Raise: VoyageNameChange.
        public event WorkspaceEventHandler VoyageNameChange;

        /// <summary>
        /// VoyageNameChange.
        /// </summary>
        private void WorkspaceListView_VoyageNameChange(WorkspaceEventArgs e)
        {
            // Passes the model's VoyageNameChange arguments through unchanged, so subscribers see
            // the model's own event data.
            if (VoyageNameChange != null)
            {
                VoyageNameChange(e);
            }
        }

        #endregion

        // Raise: RemoveVoyage.
        public event WorkspaceEventHandler RemoveVoyage;

        /// <summary>
        /// Forwards the model's RemoveVoyage notification; like the other relays, it is wired to
        /// the model in SetModel.
        /// </summary>
        private void WorkspaceListView_RemoveVoyage(WorkspaceEventArgs e)
        {
            if (RemoveVoyage != null)
            {
                RemoveVoyage(e);
            }
        }
        #endregion
        #region [Method]
        /// <summary>
        /// Workspace file path.
        /// </summary>
        public string CurrWorkSpacePath
        {
            get
            {
                // With no model bound this returns "" rather than null, and callers such as
                // CurrWorkSpace and SwitchWorkspace compare against "".
                WorkspaceModel model = this._tree.Model as WorkspaceModel;
                if (model != null)
                {
                    return model.FilePath;
                }

                return "";
            }
        }

        public string CurrWorkSpace
        {
            get
            {
                if (this.CurrWorkSpacePath != "")
                {
                    // GetFileName on a directory path gives its last segment, e.g. "C:\ws\Alpha"
                    // yields "Alpha"; a path ending in a separator yields "".
                    return System.IO.Path.GetFileName(this.CurrWorkSpacePath);
                }

                return "";
            }
        }

        /// <summary>
        /// Switch to other workspace.
        /// </summary>
        public bool SwitchWorkspace()
        {
            // Check and save current workspace.
            this.CheckAndSave();
            // Show workspace window.
            string filePath;
            {
                // The dialog's combo is filled with the registered workspaces, and the default
                // workspace's directory is preselected when one exists.
                OpenWrokspaceDlg dlg = new OpenWrokspaceDlg();
                WorkspacesConfigure configure = WorkspacesConfigure.Instance();
                string[] list = configure.GetWorkspaces();
                dlg.ComboList = list;

                WorkspaceConfigure defaultConfigure = configure.GetDefaultWorkspace();
                if (defaultConfigure != null)
                {
                    dlg.Default = defaultConfigure.Directory;
                }

                // Set current workspace.
                if (dlg.ShowDialog() == DialogResult.OK
                    && this.CurrWorkSpacePath != dlg.FilePath)
                {
                    // Reached only when the user confirms and picks a directory other than the
                    // current one; choosing the same directory returns false, as a cancel does.
                    // CheckAndSave has already prompted at this point, so a save can happen even
                    // when the switch is cancelled.
                    filePath = System.IO.Path.Combine(dlg.FilePath, "workspace.xml");
                    // The configuration is reloaded before SetModel, because SetModel builds the
                    // new model from WorkspaceConfigure.Instance().FilePath.
                    WorkspaceConfigure.Instance().reloadConfigure(filePath);
                    configure.AddWorkspace(dlg.FilePath, dlg.IsSetDefault);

                    this.SetModel();
                }
                else
                {
                    return false;
                }
            }
            // SetModel has already raised WorkSpaceChanged for the new workspace, so subscribers
            // receive it again here.
            if (WorkSpaceChanged != null)
            {
                WorkSpaceChanged(new WorkspaceEventArgs(this.CurrWorkSpace));
            }
            return true;
        }

        /// <summary>
        /// New category.
        /// </summary>
        public void NewCategory()
        {
            WorkspaceModel model = this._tree.Model as WorkspaceModel;

            // Existing category names go to the NameProvider so the generated name can avoid them.
            string name = FileUtil.GenNewName(
                "New",
                "Category",
                new NameProvider(model.GetCategories()));

            model.AddCategory(name);
        }

        /// <summary>
        /// Get categories.
        /// </summary>
        /// <returns></returns>
        public string[] GetCategories()
        {
            WorkspaceModel model = this._tree.Model as WorkspaceModel;
            if (model != null)
            {
                return model.GetCategories();
            }
            // Returns an empty array rather than null when no model is bound.
            return new string[] { };
        }

        /// <summary>
        /// New voyage.
        /// </summary>
        public void NewVoyage()
        {
            string name;
            // The category stays "" when nothing is selected and when a voyage (leaf) is selected;
            // only a selected category supplies its name, so a new voyage never goes into the
            // parent category of a selected voyage.
            string catSrc = "";
            if (this._tree.SelectedNode == null)
            {
                catSrc = "";
            }
            else if (this._tree.SelectedNode.IsLeaf == false)
            {
                catSrc = (this._tree.SelectedNode.Tag as WorkspaceBaseNode).Name;
            }
            // The candidate name is checked against files in the workspace directory through
            // FileNameProvider, so uniqueness is by file on disk rather than by tree node.
            name = FileUtil.GenNewName(
                "New",
                Path.Combine(this.CurrWorkSpacePath, "Voyage" + Constants.VOYAGEFILE_APPEND),
                new FileNameProvider());
            WorkspaceModel model = this._tree.Model as WorkspaceModel;
            model.CreateVoyage(name, catSrc);

            if (this._tree.SelectedNode != null)
            {
                // Expands the selected node so the newly created voyage under a selected category
                // is visible.
                this._tree.SelectedNode.IsExpanded = true;
            }
        }

        /// <summary>
        /// Create voyage in category.
        /// </summary>
        /// <returns>Result of the model.</returns>
        public bool CreateVoyage(string voyName,string catName)
        {
            // Appends the voyage file suffix when it is missing, so "Route1" becomes "Route1" plus
            // VOYAGEFILE_APPEND, while a name already ending with it is left unchanged.
            if (!voyName.EndsWith(Constants.VOYAGEFILE_APPEND))
            {
                voyName += Constants.VOYAGEFILE_APPEND;
            }
            WorkspaceModel model = this._tree.Model as WorkspaceModel;
            return model.CreateVoyage(voyName, catName);
        }

        /// <summary>
        /// Save workspace to directory list file.
        /// </summary>
        public void Save()
        {
            // Writes to the workspace.xml path that the configuration currently holds, the same
            // file SwitchWorkspace reloads.
            this._tree.Model.Save(WorkspaceConfigure.Instance().FilePath);
        }

        /// <summary>
        /// Delete selected.
        /// </summary>
        public void Delete()
        {
            RemoveOut(true);
        }

        /// <summary>
        /// toDel true deletes a category or voyage; false only removes a voyage from the workspace.
        /// The remove menu item is enabled only while a voyage is selected, and the dangling else
        /// below covers just the VoyageNode check, so a category with toDel false gets no message
        /// text.
        /// </summary>
        public void RemoveOut(bool toDel)
        {
            TreeNodeAdv sel = this._tree.SelectedNode;
            if (sel != null)
            {
                WorkspaceModel model = this._tree.Model as WorkspaceModel;

                WorkspaceBaseNode node = sel.Tag as WorkspaceBaseNode;
                string strRemoveMsg = "";
                string title;

                MsgDesResourceProvider rspRes = MsgDesResourceProvider.Instance();
                if (toDel)
                {
                    if (node is CategoryNode)
                    {
                        rspRes.GetMessageName(Constants.SF_WSIfWantToDeleteCategory, out strRemoveMsg);
                    }
                    else
                    {
                        rspRes.GetMessageName(Constants.SF_WSIfWantToDeleteVoyage, out strRemoveMsg);
                    }
                }
                else

                    if (node is VoyageNode)
                    {
                        rspRes.GetMessageName(Constants.SF_WSIfWantToRemoveVoyage, out strRemoveMsg);
                    }
                rspRes.GetMessageName(Constants.S_Tip, out title);
                // The message's format placeholder is filled with the node's name; nothing changes
                // unless the user answers OK.
                if (MessageShowDlg.Instance().ShowTip(string.Format(strRemoveMsg, ((WorkspaceBaseNode)sel.Tag).Name),
                    title, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
                {
                    if (this.RenderVoyage != null)
                    {
                        // The map is told to clear this node's Id before the model drops the node,
                        // and this happens for categories as well as voyages.
                        this.RenderVoyage(node.Id, false);
                    }
                    if (toDel == true)
                    {
                        model.Delete(node);
                    }
                    else
                    {
                        model.RemoveOut(node);
                    }
                }
            }
        }

        /// <summary>
        /// Duplicate.
        /// </summary>
        public void Duplicate()
        {
            // Only a leaf can be duplicated; the parent is then expanded so the copy is visible.
            if (this._tree.SelectedNode != null
                && this._tree.SelectedNode.IsLeaf)
            {
                WorkspaceModel model = this._tree.Model as WorkspaceModel;

                model.Duplicate(this._tree.SelectedNode.Tag as WorkspaceBaseNode);
                this._tree.SelectedNode.Parent.IsExpanded = true;
            }
        }

        /// <summary>
        /// Import voyage file to workspace.
        /// </summary>
        public void Import()
        {
            WorkspaceModel model = this._tree.Model as WorkspaceModel;
            OpenVoyageFileDlg dlg = new OpenVoyageFileDlg();
            dlg.HistoryDirectory = (this._tree.Model as WorkspaceModel).FilePath;
            dlg.Categories = model.GetCategories();
            TreeNodeAdv sel = this._tree.SelectedNode;
            // When a category is selected it is preselected as the import target in the dialog.
            if (sel != null && sel.Tag is CategoryNode)
            {
                dlg.Category = (sel.Tag as WorkspaceBaseNode).Name;
            }
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                string category = dlg.Category;
                string voyName = dlg.VoyageName;
                string filePath = dlg.FilePath;
                // A file from outside the workspace directory is first copied into it under the
                // chosen voyage name, and the path returned by CopyFile replaces the original
                // before the model imports it.
                if (Path.GetDirectoryName(filePath) != this.CurrWorkSpacePath)
                {
                    filePath = FileUtil.CopyFile(filePath, Path.Combine(this.CurrWorkSpacePath, voyName), FileUtil.OPERTYPE.DELETE);
                }

                model.ImportVoyage(filePath, category);
            }
        }

        #region [Export/Print Event]

        // Raise: ExportVoyageToJpg.
        public event WorkspaceEventHandler ExportVoyageToJpg;

        /// <summary>
        /// Export.
        /// </summary>
        public void ExportJpg()
        {
            // The control does no export itself: after checking that a voyage is selected, it
            // raises ExportVoyageToJpg with that node for the host to handle.
            if (this._tree.SelectedNode == null)
            {
                MessageBox.Show("No voyage selected to export!");
                return;
            }
            WorkspaceBaseNode node = this._tree.SelectedNode.Tag as WorkspaceBaseNode;
            if (!(node is VoyageNode))
            {
                MessageBox.Show("Only voyage can be export!");
                return;
            }
            if (ExportVoyageToJpg != null)
            {
                ExportVoyageToJpg(new WorkspaceEventArgs(node));
            }
        }

        // Raise: ExportVoyageToCsv.
        public event WorkspaceEventHandler ExportVoyageToCsv;

        /// <summary>
        /// ExportCsv.
        /// </summary>
        public void ExportCsv()
        {
            // Same guard as ExportJpg: a selected voyage is required before ExportVoyageToCsv is
            // raised with the node.
            if (this._tree.SelectedNode == null)
            {
                MessageBox.Show("No voyage selected to export!");
                return;
            }
            WorkspaceBaseNode node = this._tree.SelectedNode.Tag as WorkspaceBaseNode;
            if (!(node is VoyageNode))
            {
                MessageBox.Show("Only voyage can be export!");
                return;
            }
            if (ExportVoyageToCsv != null)
            {
                ExportVoyageToCsv(new WorkspaceEventArgs(node));
            }
        }

        // Raise: VoyagePrint.
        public event WorkspaceEventHandler VoyagePrint;

        public void OnVoyagePrint()
        {
            // Uses the same selection checks and messages as the export methods, then hands the
            // voyage node to VoyagePrint subscribers.
            if (this._tree.SelectedNode == null)
            {
                MessageBox.Show("No voyage selected to export!");
                return;
            }
            WorkspaceBaseNode node = this._tree.SelectedNode.Tag as WorkspaceBaseNode;
            if (!(node is VoyageNode))
            {
                MessageBox.Show("Only voyage can be export!");
                return;
            }
            if (VoyagePrint != null)
            {
                VoyagePrint(new WorkspaceEventArgs(node));
            }
        }

        // Raise: VoyagePrintPrivew.
        public event WorkspaceEventHandler VoyagePrintPrivew;

        public void OnVoyagePrintPrivew()
        {
            // Same checks as OnVoyagePrint; the node goes to VoyagePrintPrivew subscribers.
            if (this._tree.SelectedNode == null)
            {
                MessageBox.Show("No voyage selected to export!");
                return;
            }
            WorkspaceBaseNode node = this._tree.SelectedNode.Tag as WorkspaceBaseNode;
            if (!(node is VoyageNode))
            {
                MessageBox.Show("Only voyage can be export!");
                return;
            }
            if (VoyagePrintPrivew != null)
            {
                VoyagePrintPrivew(new WorkspaceEventArgs(node));
            }
        }

        // Raise: VoyageSendEMail.
        public event WorkspaceEventHandler VoyageSendEMail;

        public void OnVoyageSendEMail()
        {
            // Same checks again; the node goes to VoyageSendEMail subscribers.
            if (this._tree.SelectedNode == null)
            {
                MessageBox.Show("No voyage selected to export!");
                return;
            }
            WorkspaceBaseNode node = this._tree.SelectedNode.Tag as WorkspaceBaseNode;
            if (!(node is VoyageNode))
            {
                MessageBox.Show("Only voyage can be export!");
                return;
            }
            if (VoyageSendEMail != null)
            {
                VoyageSendEMail(new WorkspaceEventArgs(node));
            }
        }

        #endregion [Export/Print Event]

        /// <summary>
        /// Rename selected.
        /// </summary>
        public void Rename()
        {
            // The text box node control is bound to the "Name" property with editing enabled, so
            // this opens an in-place edit of the current node's name.
            this._nodeTextBox.BeginEdit();
        }

        /// <summary>
        /// Init model.
        /// </summary>
        public void SetModel()
        {
            WorkspaceModel model;

            WorkspaceConfigure configure = WorkspaceConfigure.Instance();
            // A new model is built on every call, so handlers attached below attach to this
            // instance only; anything the constructor raises is not relayed, because subscription
            // comes last.
            model = new WorkspaceModel(configure.FilePath);

            this._tree.Model = model;
            // The context menu is attached only here, so the tree has no menu until a model is
            // bound.
            this._tree.ContextMenuStrip = contextMenuStrip;
            // Equivalent to copying ModifiedWhenInit, so a model that changed data while loading
            // starts out marked modified.
            model.IsModified = model.ModifiedWhenInit ? true : false;
            if (WorkSpaceChanged != null)
            {
                WorkSpaceChanged(new WorkspaceEventArgs(this.CurrWorkSpace));
            }

            // Refreshes menu states for the new, empty selection and raises SelectedNodeChanged.
            this.ChangeButtons();

            (this._tree.Model as WorkspaceModel).VoyageNameChange +=
                new WorkspaceEventHandler(this.WorkspaceListView_VoyageNameChange);
            (this._tree.Model as WorkspaceModel).RemoveVoyage +=
                new WorkspaceEventHandler(this.WorkspaceListView_RemoveVoyage);
            (this._tree.Model as BaseModel).ModelModified +=
                    new EventHandler<Aga.Controls.Tree.TreePathEventArgs>(this.WorkspaceListView_ModelModified);
            (this._tree.Model as BaseModel).NodesChanged +=
                    new EventHandler<Aga.Controls.Tree.TreeModelEventArgs>(this.WorkspaceListView_NodesChanged);
        }
        /// <summary>
        /// NodesChanged.
        /// </summary>
        private void WorkspaceListView_NodesChanged(object sender, TreeModelEventArgs e)
        {
            // Each changed child is cast to WorkspaceBaseNode; unchecked nodes are hidden on the
            // map, while checked and indeterminate ones are shown.
            foreach (WorkspaceBaseNode node in e.Children)
            {
                if (node.CheckState == CheckState.Unchecked)
                {
                    this.ShowVoyage(node, false);
                }
                else
                {
                    this.ShowVoyage(node, true);
                }
            }
        }

        public void SetModel(string confFilePath, string type)
        {

        }

        /// <summary>
        /// Change buttons status.
        /// </summary>
        private void ChangeButtons()
        {
            // Worked cases: with nothing selected, new voyage, import and new category are on, and
            // delete, rename, duplicate, export and remove are off; with a category selected, new
            // category turns off and delete and rename turn on; with a voyage selected, new voyage
            // and import turn off and duplicate, export and remove turn on.
            bool bNoneSel = this._tree.SelectedNode == null;
            bool bVoyageSel = !bNoneSel && this._tree.SelectedNode.IsLeaf;


            this.importToolStripMenuItem.Enabled =
                this.voyageToolStripMenuItem.Enabled = !bVoyageSel;
            this.categoryToolStripMenuItem.Enabled = bNoneSel;
            this.deleteToolStripMenuItem.Enabled =
                this.renameToolStripMenuItem.Enabled = !bNoneSel;

            this.duplicateToolStripMenuItem.Enabled =
                this.exportToolStripMenuItem.Enabled =
                this.removeToolStripMenuItem.Enabled = bVoyageSel;

            // "-2" is what SelectedNodeChanged carries whenever no voyage is selected.
            string strIdOfVoy = "-2";
            if (bVoyageSel)
            {
                this.exportToolStripMenuItem.Enabled = true;
                strIdOfVoy = (this._tree.SelectedNode.Tag as WorkspaceBaseNode).Id;
                // A voyage Id of "-1" enables only plan, "" enables show and CSV, and any other Id
                // enables clear and CSV.
                if (strIdOfVoy == "-1")
                {
                    this.planVoyageToolStripMenuItem.Enabled = true;
                    this.showInMapToolStripMenuItem.Enabled = false;
                    this.clearInMapToolStripMenuItem.Enabled = false;
                    this.cvsToolStripMenuItem.Enabled = false;

                }
                else if (strIdOfVoy == "")
                {
                    this.planVoyageToolStripMenuItem.Enabled = false;
                    this.showInMapToolStripMenuItem.Enabled = true;
                    this.clearInMapToolStripMenuItem.Enabled = false;
                    this.cvsToolStripMenuItem.Enabled = true;

                }
                else
                {
                    this.planVoyageToolStripMenuItem.Enabled = false;
                    this.showInMapToolStripMenuItem.Enabled = false;
                    this.clearInMapToolStripMenuItem.Enabled = true;
                    this.cvsToolStripMenuItem.Enabled = true;
                }
            }
            else
            {
                // The CSV item is not touched here; it stays reachable only through the export
                // item, which is disabled.
                this.planVoyageToolStripMenuItem.Enabled = false;
                this.showInMapToolStripMenuItem.Enabled = false;
                this.clearInMapToolStripMenuItem.Enabled = false;
                this.exportToolStripMenuItem.Enabled = false;
            }

            // Raise: SelectedNodeChanged.
            WorkspaceEventArgs args = new WorkspaceEventArgs(strIdOfVoy, bNoneSel, bVoyageSel);
            // Subscribers get the voyage Id and both selection flags after every selection change
            // and after every SetModel.
            if (this.SelectedNodeChanged != null)
            {
                this.SelectedNodeChanged(args);
            }
        }

        /// <summary>
        /// If modified.
        /// </summary>
        public bool IsModified()
        {
            // Returns false when no model is bound, so CheckAndSave does nothing before SetModel.
            if (this._tree.Model != null)
            {
                return this._tree.Model.IsModified;
            }

            return false;
        }

        /// <summary>
        /// Check and save.
        /// </summary>
        public void CheckAndSave()
        {
            if (this.IsModified())
            {
                MsgDesResourceProvider rspRes = MsgDesResourceProvider.Instance();

                string strMsg;
                string title;
                rspRes.GetMessageName(Constants.S_WSSaveModify, out strMsg);
                //是否要保存修改
                rspRes.GetMessageName(Constants.S_Tip, out title);
                // Answering No saves nothing and leaves the model's modified flag as it was.
                if (MessageShowDlg.Instance().ShowTip(strMsg,
                    title, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes)
                {
                    this.Save();
                }
            }
        }

        private void ShowVoyage(bool toShow)
        {
            // Works on the selected node only, and does nothing for categories or an empty
            // selection.
            TreeNodeAdv node = this._tree.SelectedNode;
            string id = "-1";
            if (node == null || !node.IsLeaf)
            {
                return;
            }
            if (RenderVoyage != null)
            {
                if (toShow)
                {
                    // For showing, an Id starting with "CV" is passed as an Id with false;
                    // otherwise the node's Text is passed with true. Hiding always passes the Id
                    // with false.
                    if ((node.Tag as WorkspaceBaseNode).Id.StartsWith("CV"))
                    {
                        id = RenderVoyage((node.Tag as WorkspaceBaseNode).Id, false);
                    }
                    else
                    {
                        id = RenderVoyage((node.Tag as WorkspaceBaseNode).Text, true);
                    }

                }
                else
                {
                    id = RenderVoyage((node.Tag as WorkspaceBaseNode).Id, toShow);
                }
                // A result of "-3" leaves the node's Id unchanged; any other result becomes the
                // node's new Id, which ChangeButtons reads on the next selection change.
                if (id == "-3")
                {
                    return;
                }
                (node.Tag as WorkspaceBaseNode).Id = id;
            }
        }

        /// <summary>
        /// Used for check-box changes: showing a node whose Id already starts with "CV" keeps that
        /// Id without calling the handler.
        /// </summary>
        private void ShowVoyage(WorkspaceBaseNode node, bool toShow)
        {
            if (node == null)
            {
                return;
            }
            string id = node.Id;
            if (RenderVoyage != null)
            {
                if (toShow)
                {
                    if (node.Id.StartsWith("CV"))
                    {
                        id = node.Id;
                    }
                    else
                    {
                        id = RenderVoyage(node.Text, true);
                    }

                }
                else
                {
                    id = RenderVoyage(node.Id, toShow);
                }
                // As in the other overload, "-3" keeps the current Id and any other result is
                // stored. With no handler the Id is unchanged, but the control is still repainted.
                if (id == "-3")
                {
                    node.Id = node.Id;
                }
                else
                {
                    node.Id = id;
                }
            }
            this.Invalidate();
        }

        /// <summary>
        /// Hide the voyage with the given id in the map.
        /// </summary>
        /// <param name="idOfVoyage"></param>
        public void VoyageHideInMap(string idOfVoyage)
        {
            // The search starts at the tree root and sets the matching voyage's Id to "", the
            // state ChangeButtons treats as showable.
            this.HideVoyage(this._tree.Root, idOfVoyage);
        }
        /// <summary>
        /// Hide voyage.
        /// </summary>
        /// <param name="idOfVoyage"></param>
        private void HideVoyage(TreeNodeAdv selNode, string idOfVoyage)
        {
            if (selNode == null)
            {
                return;
            }
            // Leaves are matched by Id, and categories are searched recursively.
            for (int i = 0; i < selNode.Children.Count; i++)
            {
                TreeNodeAdv node = selNode.Children[i];
                if (node.IsLeaf)
                {

                    WorkspaceBaseNode current = node.Tag as WorkspaceBaseNode;
                    if (current.Id == idOfVoyage)
                    {
                        current.Id = "";
                        // The return ends only this level, so an enclosing call keeps searching
                        // its later sibling categories, and a match directly under the starting
                        // node returns before the Invalidate below.
                        return;
                    }
                }
                else
                {
                    this.HideVoyage(node, idOfVoyage);
                }
            }

            this._tree.Invalidate();
        }

        /// <summary>
        /// Update state icon.
        /// </summary>
        /// <param name="voyagename">Voyage name.</param>
        public void UpdateStateIcon(TreeNodeAdv selNode, string voyagename)
        {
            if (selNode == null)
            {
                return;
            }
            // Walks the tree like HideVoyage, but matches leaves by Text and derives the Id from
            // the voyage file's contents.
            for (int i = 0; i < selNode.Children.Count; i++)
            {
                TreeNodeAdv node = selNode.Children[i];
                if (node.IsLeaf)
                {

                    WorkspaceBaseNode current = node.Tag as WorkspaceBaseNode;
                    if (current.Text == voyagename)
                    {
                        // The file is located by joining the node's FilePath and Text; EMPTY sets
                        // Id "-1", NOTEMPTY sets "", and any other result leaves the Id as it was.
                        WorkspaceModel.VoyageFileType result =
                            (this._tree.Model as WorkspaceModel).GetVoyageFileType(Path.Combine(current.FilePath, current.Text));
                        if (result == WorkspaceModel.VoyageFileType.EMPTY)
                        {
                            // No need.
                            current.Id = "-1";
                        }
                        else if (result == WorkspaceModel.VoyageFileType.NOTEMPTY)
                        {
                            // Already.
                            //防止沒有樣式的時候，異常
                            current.Id = "";

                        }
                        // Stops at the first match at this level; enclosing levels still go on
                        // through their remaining children.
                        return;
                    }
                    continue;
                }
                this.UpdateStateIcon(node, voyagename);
            }

            this.Invalidate();
        }

        public void UpdateStateIcon(string voyagename)
        {
            // Starts the search at the tree root.
            this.UpdateStateIcon(this._tree.Root, voyagename);
        }
        #endregion
        #region [Inner Event Process]
        /// <summary>
        /// The handlers below only delegate to the public methods, so menu and programmatic calls
        /// share one path.
        /// </summary>
        private void voyageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.NewVoyage();
        }

        /// <summary>
        /// Category toolstrip.
        /// </summary>
        private void categoryToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.NewCategory();
        }

        /// <summary>
        /// Delete toolstripmenu.
        /// </summary>
        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Delete();
        }

        /// <summary>
        /// Remove toolstripmenu.
        /// </summary>
        private void removeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // false selects the remove path, which keeps the voyage file and only takes it out of
            // the workspace.
            this.RemoveOut(false);
        }

        /// <summary>
        /// Save toolstripmenu.
        /// </summary>
        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Save();
        }

        /// <summary>
        /// Duplicate toolstrip.
        /// </summary>
        private void duplicateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Duplicate();
        }

        /// <summary>
        /// Import.
        /// </summary>
        private void importToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Import();
        }

        /// <summary>
        /// Export.
        /// </summary>
        private void exportToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Export to csv.
        /// </summary>
        private void cSVToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ExportCsv();
        }

        /// <summary>
        /// Export to jpg.
        /// </summary>
        private void jPGToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ExportJpg();
        }

        /// <summary>
        /// Switch workspace.
        /// </summary>
        private void switchWorkspaceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.SwitchWorkspace();
        }

        /// <summary>
        /// Rename.
        /// </summary>
        private void renameToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Rename();
        }

        /// <summary>
        /// clear in map
        /// </summary>
        private void clearInMapToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Hides the selected voyage; with the menu rules, this is enabled only for an Id other
            // than "-1" and "".
            this.ShowVoyage(false);
        }

        private void showInMapToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ShowVoyage(true);
        }

        private void planVoyageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Planning uses the show path as well; for a "-1" node the Id does not start with
            // "CV", so the handler receives the node's Text with true.
            this.ShowVoyage(true);
        }

        #region Treeview Event
        //Fired after selection changed.
        private void _tree_SelectChanged(object sender, EventArgs e)
        {
            // Keeps menu enablement and SelectedNodeChanged in step with the tree's selection.
            this.ChangeButtons();
        }

        private void _tree_ItemDrag(object sender, ItemDragEventArgs e)
        {
            // A drag starts only when the focused selection is a leaf, but the array carries every
            // selected node.
            if (this._tree.SelectedNode.IsLeaf)
            {
                TreeNodeAdv[] data = new TreeNodeAdv[this._tree.SelectedNodes.Count];
                this._tree.SelectedNodes.CopyTo(data, 0);
                DoDragDrop(data, DragDropEffects.Move);

            }
        }

        /// <summary>
        /// Event to raise when dragging items over tree control
        /// </summary>
        private void _tree_DragOver(object sender, DragEventArgs e)
        {
            // Dropping is allowed only for this control's node arrays and only over a node;
            // dropping on empty space shows no effect.
            if (e.Data.GetDataPresent(typeof(TreeNodeAdv[])))
            {
                if (this._tree.DropPosition.Node != null)
                {
                    e.Effect = e.AllowedEffect;
                    return;
                }
            }
            e.Effect = DragDropEffects.None;
        }

        private void _tree_DragDrop(object sender, DragEventArgs e)
        {
            // Dropping inside a category reparents the dragged nodes under it and expands it.
            TreeNodeAdv[] nodes = e.Data.GetData(typeof(TreeNodeAdv[])) as TreeNodeAdv[];

            BaseNode node = this._tree.DropPosition.Node.Tag as BaseNode;
            if (this._tree.DropPosition.Position == NodePosition.Inside && !this._tree.DropPosition.Node.IsLeaf)
            {
                foreach (TreeNodeAdv drag in nodes)
                {
                    (drag.Tag as BaseNode).Parent = node;
                }
                this._tree.DropPosition.Node.IsExpanded = true;
            }
            else
            {
                // Otherwise, including a drop inside a leaf, the nodes join the target's siblings:
                // before the target, or before its next node for an After drop.
                BaseNode parent = node.Parent;
                BaseNode nextItem = node;
                if (this._tree.DropPosition.Position == NodePosition.After)
                    nextItem = node.NextNode;

                // All dragged nodes are detached first so that the index below is not shifted by
                // their old positions. Example: parent [A,B,C], drag A After B; nextItem is C, and
                // after detaching, [B,C] gives index 1, so A lands between B and C.
                foreach (TreeNodeAdv drag in nodes)
                    (drag.Tag as BaseNode).Parent = null;

                int index = -1;
                // An index of -1 appends; this also happens when nextItem is itself one of the
                // dragged nodes, since it was just detached.
                if (nextItem != null)
                    index = parent.Nodes.IndexOf(nextItem);

                foreach (TreeNodeAdv drag in nodes)
                {
                    BaseNode dragNode = drag.Tag as BaseNode;
                    dragNode.Parent = parent;

                    if (index == -1)
                    {
                        parent.Nodes.Add(dragNode);
                    }
                    else
                    {
                        parent.Nodes.Insert(index, dragNode);
                        // Increments after each insert so several dragged nodes keep their
                        // selection order.
                        index++;
                    }
                }
            }
        }

        #endregion Treeview Event
        #endregion [Inner Event Process]
    }
}
