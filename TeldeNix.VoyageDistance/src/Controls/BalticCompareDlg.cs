/*
 * Lets the user compare the current voyage with a Baltic route picked from a tree, which the
 * constructor loads from the "Baltic" workspace file. Checking a route fills the Baltic distance
 * and dwt boxes from that route's XML file. The host sets Distance and Voyagename and then calls
 * setText to fill the current side, and the user types the current dwt. The compare button checks
 * that all four boxes hold text, computes the ratio product, stores it in Result and shows it in
 * label1. Errors go to label2 as localized resource strings.
 */
using System;
using System.Text;
using System.Windows.Forms;
using TeldeNix.VoyageDistance.Configure.Workspace;
using System.IO;
using TeldeNix.Utilities;
using TeldeNix.VoyageDistance.Configure.Systems;
using Aga.Controls.Tree;

namespace TeldeNix.VoyageDistance.Controls
{
    /// <summary>
    /// Compares the current voyage with a Baltic route checked in the tree. The result is (current
    /// distance / Baltic distance) × (current dwt / Baltic dwt).
    /// </summary>
    public class BalticCompareDlg : System.Windows.Forms.Form
    {
        /// <summary>
        /// Copied into the current-distance box only by setText, so setting Distance alone does not
        /// change the form.
        /// </summary>
        string _distance;
        string _voyagename;
        /// <summary>
        /// Null until the first successful compare. A later failed or incomplete compare keeps the
        /// old value here, even though label1 is cleared on failure.
        /// </summary>
        string _result;

        private System.ComponentModel.IContainer components = null;
        private BaticTreeViewControl baticTreeViewDlg;
        private System.Windows.Forms.Label _balDistance;
        private System.Windows.Forms.Label _currDistance;
        private System.Windows.Forms.Label _balDwt;
        private System.Windows.Forms.Label _currDwt;
        private System.Windows.Forms.Button _compareButton;
        private System.Windows.Forms.TextBox _balDistextBox;
        private System.Windows.Forms.TextBox _balDwttextBox;
        private System.Windows.Forms.TextBox _currDistancetextBox;
        private System.Windows.Forms.TextBox _currdwtBox;
        private System.Windows.Forms.GroupBox _balgroupBox;
        private System.Windows.Forms.GroupBox _currentgroupBox;
        private System.Windows.Forms.Label _resultLabel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;

        public string Distance
        {
            get { return _distance; }
            set { _distance = value; }
        }

        public string Voyagename
        {
            get { return _voyagename; }
            set { _voyagename = value; }
        }

        public string Result
        {
            get { return _result; }
            set { _result = value; }
        }

        public BalticCompareDlg()
        {
            InitializeComponent();
            // Init must follow InitializeComponent because it uses baticTreeViewDlg, which is
            // created there.
            Init();
        }

        private void Init()
        {
            WorkspaceConfigure conf = WorkspaceConfigure.Instance("Baltic");
            BalticWorkspaceModel model = new BalticWorkspaceModel(conf.FilePath);
            // Checking or unchecking a tree node raises NodesChanged, which fills or clears the
            // Baltic fields.
            baticTreeViewDlg.TreeView.Model = model;
            ((BaseModel)baticTreeViewDlg.TreeView.Model).NodesChanged += new EventHandler<TreeModelEventArgs>(baltictree_viewselected);        
        }
        /// <summary>
        /// Every changed node is handled in turn, so the last one decides what the Baltic fields
        /// show. An unchecked node clears them.
        /// </summary>
        private void baltictree_viewselected(object sender, TreeModelEventArgs e)
        {
            // Example: if node A is checked and node B is unchecked in the same change, A fills
            // the fields and B then clears them.
            foreach (WorkspaceBaseNode node in e.Children)
            {
                if (node.CheckState == CheckState.Checked)
                {
                    this.showBalticVoyageInfo(node, true);
                }
                else
                {
                    this.showBalticVoyageInfo(node, false);
                }
            }
        }
        private void showBalticVoyageInfo(WorkspaceBaseNode node, bool toShow)
        {
            // A null node changes nothing.
            if (node != null)
            {
                if (!toShow)
                {
                    // A TextBox turns a null Text into an empty string, so the compare button sees
                    // these boxes as empty and shows BALTIC_NULL.
                    _balDistextBox.Text = null;
                    _balDwttextBox.Text = null;
                    return;
                }
                // The file is found by the node's Text under the Baltic workspace directory.
                string path = Path.Combine(WorkspaceConfigure.Instance("Baltic").Directory,node.Text);
                // A missing file clears the values but leaves the group caption naming the
                // previously shown route.
                if (!File.Exists(path))
                {
                    _balDistextBox.Text = null;
                    _balDwttextBox.Text = null;
                    return;
                }
                // Load and parse errors are swallowed. The fields keep whatever they held before
                // the exception.
                try
                {
                    XmlUtil xmlUtil = new XmlUtil();
                    xmlUtil.LoadFile(path);
                    // Distance and dwt are both read under the /voyage path of the route file.
                    string xpath = "/voyage";
                    _balDistextBox.Text = xmlUtil.GetXmlNodeValue(xpath, "distance");
                    _balDwttextBox.Text = xmlUtil.GetXmlNodeValue(xpath, "dwt");
                    // The caption uses node.Name, while the file lookup uses node.Text.
                    _balgroupBox.Text = "Baltic--" + node.Name;
                }
                catch (Exception)
                {
                }
            }
        }
        /// <summary>
        /// Call after setting Distance and Voyagename. The current dwt is typed by the user.
        /// </summary>
        public void setText()
        {
            // Voyagename replaces the resource caption of the current group box.
            _currDistancetextBox.Text = _distance;
            _currentgroupBox.Text = _voyagename;
        }

        private void _compareButton_Click(object sender, EventArgs e)
        {
            // Catches only empty fields. Spaces or non-numeric text reach Convert below and show
            // BALTIC_ILLEGAL.
            if (_balDistextBox.Text==""
                ||_currDistancetextBox.Text == ""
                ||_balDwttextBox.Text == ""
                ||_currdwtBox.Text == "")
            {
                // Only the message changes, and label1 keeps any earlier result.
                ResourcesConfigure res = SystemConfigure.Instance().ResConf;
                this.label2.Text = res.GetString("BALTIC_NULL");
                return;
            }
            try
            {
                string bal_Dis = _balDistextBox.Text;
                string currDis = _currDistancetextBox.Text;
                string bal_dwt = _balDwttextBox.Text;
                string currDwt = _currdwtBox.Text;

                // Example: current 1200 / Baltic 1000 = 1.2, and current 60000 / Baltic 50000 =
                // 1.2, giving 1.44. A zero Baltic distance or dwt throws DivideByZeroException,
                // which the catch handles. Parsing follows the current culture.
                decimal result = (Convert.ToDecimal(currDis) / Convert.ToDecimal(bal_Dis)) * (Convert.ToDecimal(currDwt) / Convert.ToDecimal(bal_dwt));
                // N2 gives two decimals with group separators. In an English culture, 1234.567
                // becomes "1,234.57".
                this.Result = String.Format("{0:N2}", result);
                label1.Text = this.Result;
                // Clears an error left by an earlier attempt.
                label2.Text = "";
            }
            catch (Exception)
            {
                // Parse failures, overflow and division by zero all end here with the
                // BALTIC_ILLEGAL message. The shown result is cleared so that no stale ratio
                // remains.
                ResourcesConfigure res = SystemConfigure.Instance().ResConf;
                this.label2.Text = res.GetString("BALTIC_ILLEGAL");
                label1.Text = "";
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Wires the compare button's Click to _compareButton_Click. label1, for the result, and
        /// label2, for messages, are both red, and the form uses a fixed tool-window border.
        /// Positions and captions come from the resource file.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BalticCompareDlg));
            this._balDistance = new System.Windows.Forms.Label();
            this._currDistance = new System.Windows.Forms.Label();
            this._balDwt = new System.Windows.Forms.Label();
            this._currDwt = new System.Windows.Forms.Label();
            this._compareButton = new System.Windows.Forms.Button();
            this._balDistextBox = new System.Windows.Forms.TextBox();
            this._balDwttextBox = new System.Windows.Forms.TextBox();
            this._currDistancetextBox = new System.Windows.Forms.TextBox();
            this._currdwtBox = new System.Windows.Forms.TextBox();
            this._balgroupBox = new System.Windows.Forms.GroupBox();
            this._currentgroupBox = new System.Windows.Forms.GroupBox();
            this._resultLabel = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.baticTreeViewDlg = new BaticTreeViewControl();
            this._balgroupBox.SuspendLayout();
            this._currentgroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // _balDistance
            // 
            resources.ApplyResources(this._balDistance, "_balDistance");
            this._balDistance.Name = "_balDistance";
            // 
            // _currDistance
            // 
            resources.ApplyResources(this._currDistance, "_currDistance");
            this._currDistance.Name = "_currDistance";
            // 
            // _balDwt
            // 
            resources.ApplyResources(this._balDwt, "_balDwt");
            this._balDwt.Name = "_balDwt";
            // 
            // _currDwt
            // 
            resources.ApplyResources(this._currDwt, "_currDwt");
            this._currDwt.Name = "_currDwt";
            // 
            // _compareButton
            // 
            resources.ApplyResources(this._compareButton, "_compareButton");
            this._compareButton.Name = "_compareButton";
            this._compareButton.UseVisualStyleBackColor = true;
            this._compareButton.Click += new System.EventHandler(this._compareButton_Click);
            // 
            // _balDistextBox
            // 
            resources.ApplyResources(this._balDistextBox, "_balDistextBox");
            this._balDistextBox.Name = "_balDistextBox";
            // 
            // _balDwttextBox
            // 
            resources.ApplyResources(this._balDwttextBox, "_balDwttextBox");
            this._balDwttextBox.Name = "_balDwttextBox";
            // 
            // _currDistancetextBox
            // 
            resources.ApplyResources(this._currDistancetextBox, "_currDistancetextBox");
            this._currDistancetextBox.Name = "_currDistancetextBox";
            // 
            // _currdwtBox
            // 
            resources.ApplyResources(this._currdwtBox, "_currdwtBox");
            this._currdwtBox.Name = "_currdwtBox";
            // 
            // _balgroupBox
            // 
            resources.ApplyResources(this._balgroupBox, "_balgroupBox");
            this._balgroupBox.Controls.Add(this._balDwttextBox);
            this._balgroupBox.Controls.Add(this._balDistextBox);
            this._balgroupBox.Controls.Add(this._balDwt);
            this._balgroupBox.Controls.Add(this._balDistance);
            this._balgroupBox.Name = "_balgroupBox";
            this._balgroupBox.TabStop = false;
            // 
            // _currentgroupBox
            // 
            resources.ApplyResources(this._currentgroupBox, "_currentgroupBox");
            this._currentgroupBox.Controls.Add(this._currdwtBox);
            this._currentgroupBox.Controls.Add(this._currDistancetextBox);
            this._currentgroupBox.Controls.Add(this._currDwt);
            this._currentgroupBox.Controls.Add(this._currDistance);
            this._currentgroupBox.Name = "_currentgroupBox";
            this._currentgroupBox.TabStop = false;
            // 
            // _resultLabel
            // 
            resources.ApplyResources(this._resultLabel, "_resultLabel");
            this._resultLabel.Name = "_resultLabel";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.BackColor = System.Drawing.SystemColors.Control;
            this.label1.ForeColor = System.Drawing.Color.Red;
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = System.Drawing.Color.Red;
            this.label2.Name = "label2";
            // 
            // baticTreeViewDlg
            // 
            resources.ApplyResources(this.baticTreeViewDlg, "baticTreeViewDlg");
            this.baticTreeViewDlg.Name = "baticTreeViewDlg";
            // 
            // BalticCompareDlg
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this._resultLabel);
            this.Controls.Add(this._currentgroupBox);
            this.Controls.Add(this._balgroupBox);
            this.Controls.Add(this._compareButton);
            this.Controls.Add(this.baticTreeViewDlg);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = null;
            this.Name = "BalticCompareDlg";
            this._balgroupBox.ResumeLayout(false);
            this._balgroupBox.PerformLayout();
            this._currentgroupBox.ResumeLayout(false);
            this._currentgroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
