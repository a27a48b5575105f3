/*
 * Shows a tree of Baltic routes and, when a route is checked, reads that route's file into a
 * BalitcInfoModel, shows its description and passes the model to BalticShow subscribers. Init must
 * be called after construction, because it loads the tree from the "Baltic" workspace file and
 * subscribes to the model's NodesChanged. That event is the only thing that drives the display.
 * Each change goes through showBalticVoyage, which either clears the state or reads the route file
 * named by the node's Text. UserModel keeps the last route read, and SwitchLanguage reuses it to
 * refresh the text.
 */
using System;
using System.Windows.Forms;
using TeldeNix.VoyageDistance.Configure.Workspace;
using TeldeNix.Utilities;
using System.IO;
using Aga.Controls.Tree;
using TeldeNix.VoyageDistance.Configure.Systems;

namespace TeldeNix.VoyageDistance.Controls
{
    /// <summary>
    /// Shows the description of the checked Baltic route in the current language and passes its
    /// model to BalticShow subscribers.
    /// </summary>
    public class BalticCompareControl:UserControl
    {
        private System.ComponentModel.IContainer components;
        private Aga.Controls.Tree.NodeControls.NodeCheckBox _balticNodeCheckBox;
        private Aga.Controls.Tree.NodeControls.NodeStateIcon _balticNodeStateIcon;
        private Aga.Controls.Tree.NodeControls.NodeTextBox _balticNodeTextBox;
        private BaticTreeViewControl baticTreeViewControl;
        private TextBox textBox1;
        private GroupBox groupBox1;
        /// <summary>
        /// The last route read successfully, or null once no route is checked. SwitchLanguage
        /// refreshes the text only while this is not null.
        /// </summary>
        private BalitcInfoModel _userModel = null;

        /// <summary>
        /// Backing delegate for BalticShow. It is null while nobody subscribes, which OnbalticShow
        /// tests before invoking.
        /// </summary>
        private BalticInfoHandler _balticShow = null;
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// The check box node control binds to each node's CheckState and the text node control
        /// binds to its Name. Sizes, positions and captions come from the resource file through
        /// ApplyResources.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BalticCompareControl));
            this._balticNodeCheckBox = new Aga.Controls.Tree.NodeControls.NodeCheckBox();
            this._balticNodeStateIcon = new Aga.Controls.Tree.NodeControls.NodeStateIcon();
            this._balticNodeTextBox = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.baticTreeViewControl = new BaticTreeViewControl();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _balticNodeCheckBox
            // 
            this._balticNodeCheckBox.DataPropertyName = "CheckState";
            // 
            // _balticNodeTextBox
            // 
            this._balticNodeTextBox.DataPropertyName = "Name";
            // 
            // textBox1
            // 
            resources.ApplyResources(this.textBox1, "textBox1");
            this.textBox1.BackColor = System.Drawing.SystemColors.Info;
            this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBox1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.textBox1.HideSelection = false;
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.BackColor = System.Drawing.SystemColors.Info;
            this.groupBox1.Controls.Add(this.textBox1);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // baticTreeViewControl
            // 
            resources.ApplyResources(this.baticTreeViewControl, "baticTreeViewControl");
            this.baticTreeViewControl.Name = "baticTreeViewControl";
            // 
            // BalticCompareControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.baticTreeViewControl);
            this.Name = "BalticCompareControl";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }

        public BalitcInfoModel UserModel
        {
            get { return _userModel; }
            set { _userModel = value; }
        }

        public BalticCompareControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The constructor does not call this, so the host must. Each call subscribes to
        /// NodesChanged again.
        /// </summary>
        public void Init()
        {
            // The same "Baltic" configuration gives the tree file here and the directory in which
            // showBalticVoyage looks up each route file.
            WorkspaceConfigure conf = WorkspaceConfigure.Instance("Baltic");
            BalticWorkspaceModel model = new BalticWorkspaceModel(conf.FilePath);
            // The model must be set before the cast below, which reads it back from the tree view.
            // If the model were not a BaseModel, the cast would throw InvalidCastException.
            baticTreeViewControl.TreeView.Model = model;
            ((BaseModel)baticTreeViewControl.TreeView.Model).NodesChanged += new EventHandler<TreeModelEventArgs>(baltictree_viewchanged);
        }
        public event BalticInfoHandler BalticShow
        {
            // Synchronized locks the instance while _balticShow is changed, so concurrent add and remove
            // cannot lose a handler.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                _balticShow += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                _balticShow -= value;
            }
        }
        /// <summary>
        /// Invokes subscribers synchronously on the caller's thread.
        /// </summary>
        public void OnbalticShow(BalitcInfoModel infoModel)
        {
            if (_balticShow != null)
            {
                _balticShow(infoModel);
            }
        }

        /// <summary>
        /// Only the first checked node among the changed ones is shown. If none is checked, the
        /// description is cleared and subscribers receive null.
        /// </summary>
        private void baltictree_viewchanged(object sender, TreeModelEventArgs e)
        {
            // Each changed child is cast to WorkspaceBaseNode, so a child of another type throws.
            // Example: if the changed nodes are A unchecked and B checked, B is shown and the loop
            // ends there.
            foreach (WorkspaceBaseNode node in e.Children)
            {
                if (node.CheckState == CheckState.Checked)
                {
                    showBalticVoyage(node, true);
                    return;
                }
            }
            // Reached when no changed node is checked, for instance after the only checked route
            // is unchecked.
            showBalticVoyage(null, false);

            return;
        }
        private void showBalticVoyage(WorkspaceBaseNode node, bool toShow)
        {
            // A fresh model is made for each call, so a failed Read leaves the current UserModel
            // untouched.
            BalitcInfoModel userModel = new BalitcInfoModel();
            if (!toShow)
            {
                // Subscribers get null to mean no route is selected.
                userModel = null;
                _userModel = userModel;
                OnbalticShow(_userModel);
                this.textBox1.Text = "";
                return;
            }
            // When Read returns false, UserModel and the text box keep their previous values and
            // no event is raised.
            if (userModel.Read(Path.Combine(WorkspaceConfigure.Instance("Baltic").Directory, node.Text)))
            {
                UserModel = userModel;
                // Only zh_CHS selects the Chinese description; every other language shows the
                // English one.
                if (SystemConfigure.Instance().CurrLanguage == Utils.Constants.LANGUAGE.zh_CHS)
                {
                    textBox1.Text = UserModel.VoyageDesc_CH;
                }
                else
                    textBox1.Text = UserModel.VoyageDesc_EN;
                if (UserModel != null)
                {
                    OnbalticShow(UserModel);
                }
            }
        }

        /// <summary>
        /// Passes the configured Language, this control and its type to LocaleUtil.SetLang. It then
        /// sets the description itself from CurrLanguage, since that text comes from UserModel.
        /// </summary>
        public void SwitchLanguage()
        {
            TeldeNix.VoyageDistance.Configure.Systems.SystemConfigure sysConfigure = TeldeNix.VoyageDistance.Configure.Systems.SystemConfigure.Instance();
            TeldeNix.Utilities.LocaleUtil.SetLang(sysConfigure.Language, this, typeof(BalticCompareControl));

            // Reapplies the description for the new language; nothing is reapplied when no route
            // is selected.
            if (UserModel != null)
            {
                if (TeldeNix.VoyageDistance.Configure.Systems.SystemConfigure.Instance().CurrLanguage
                                == TeldeNix.VoyageDistance.Utils.Constants.LANGUAGE.zh_CHS)
                {
                    textBox1.Text = UserModel.VoyageDesc_CH;
                }
                else
                    textBox1.Text = UserModel.VoyageDesc_EN;
            }
        }
    }
}
