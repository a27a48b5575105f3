/*
 * Looks up a port by a typed name, lists that port's names, and hands the selected port id to
 * whoever subscribes to InsertPort. Pressing Find resolves the combo box text to an id through
 * PortAliasConfigure. Setting SelPortId to a new value refills the list: first the main name
 * marked by a trailing asterisk, then the names returned for that id. Closing the form clears the
 * static instance, so the next Instance() call builds a fresh dialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using TeldeNix.VoyageDistance.Configure.Port;

namespace TeldeNix.VoyageDistance.Controls
{
    public class AliasFindDlgEventArgs : EventArgs
    {
        private string _portId;
        public string PortId
        {
            get { return _portId; }
            set { _portId = value; }
        }
        public AliasFindDlgEventArgs(string id)
        {
            _portId = id;
        }
    }

    public class AliasFindDlg : Form
    {
        private static AliasFindDlg _aliasDlg;

        private string _selPortId = "";
        public string SelPortId
        {
            get { return _selPortId; }
            set
            {
                // The list is refreshed only when the id actually changes; assigning the same id
                // again leaves it as is, and an empty id just clears it.
                if (_selPortId != value)
                {
                    _selPortId = value;
                    OnFindPortChange();
                }
            }
        }
        public static AliasFindDlg Instance()
        {
            if (_aliasDlg == null)
            {
                _aliasDlg = new AliasFindDlg();
            }
            return _aliasDlg;
        }

        private AliasFindDlg()
        {
            InitializeComponent();

            PortAliasConfigure portConf = PortAliasConfigure.Instance();
            // Runs after InitializeComponent, so it replaces the ListItems source set there with
            // the full list of port names.
            this.portComboBox.AutoCompleteSource = AutoCompleteSource.CustomSource;
            this.portComboBox.AutoCompleteCustomSource.AddRange(portConf.GetPortNames());
        }

        private void portComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        public event AliasFindDlgEventHandler InsertPort;
        private void insertButton_Click(object sender, EventArgs e)
        {
            if (InsertPort != null)
            {
                // Raised with the current SelPortId, which is empty until a Find has resolved a
                // name.
                InsertPort(this, new AliasFindDlgEventArgs(SelPortId));
            }
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        private void OnFindPortChange()
        {
            this.aliasListBox.Items.Clear();
            if (_selPortId == "")
            {
                return;
            }
            PortAliasConfigure portConf = PortAliasConfigure.Instance();
            // For example, a main name Shanghai is listed as "Shanghai *".
            string major = string.Format("{0} *", portConf.GetMajorPortName(SelPortId));
            this.aliasListBox.Items.Add(major);

            this.aliasListBox.Items.AddRange(portConf.GetPortNamesById(SelPortId,false));
        }

        private void findButton_Click(object sender, EventArgs e)
        {
            string name = this.portComboBox.Text;
            PortAliasConfigure portConf = PortAliasConfigure.Instance();
            // Whatever id the name resolves to goes through the SelPortId setter, which decides
            // whether the list is rebuilt.
            this.SelPortId = portConf.GetPortIdByName(name); ;
        }

        private void AliasFindDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Dropping the static reference makes Instance() create a new form after this one
            // closes.
            _aliasDlg = null;
        }

        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AliasFindDlg));
            this.label1 = new Label();
            this.aliasListBox = new ListBox();
            this.portComboBox = new ComboBox();
            this.label2 = new Label();
            this.insertButton = new Button();
            this.tipTextBox = new TextBox();
            this.cancelButton = new Button();
            this.findButton = new Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Font = null;
            this.label1.Name = "label1";
            // 
            // aliasListBox
            // 
            this.aliasListBox.AccessibleDescription = null;
            this.aliasListBox.AccessibleName = null;
            resources.ApplyResources(this.aliasListBox, "aliasListBox");
            this.aliasListBox.BackgroundImage = null;
            this.aliasListBox.Font = null;
            this.aliasListBox.FormattingEnabled = true;
            this.aliasListBox.Name = "aliasListBox";
            // 
            // portComboBox
            // 
            this.portComboBox.AccessibleDescription = null;
            this.portComboBox.AccessibleName = null;
            resources.ApplyResources(this.portComboBox, "portComboBox");
            this.portComboBox.AutoCompleteMode = AutoCompleteMode.Suggest;
            this.portComboBox.AutoCompleteSource = AutoCompleteSource.ListItems;
            this.portComboBox.BackgroundImage = null;
            this.portComboBox.Font = null;
            this.portComboBox.FormattingEnabled = true;
            this.portComboBox.Name = "portComboBox";
            this.portComboBox.SelectedIndexChanged += new EventHandler(this.portComboBox_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Font = null;
            this.label2.Name = "label2";
            // 
            // insertButton
            // 
            this.insertButton.AccessibleDescription = null;
            this.insertButton.AccessibleName = null;
            resources.ApplyResources(this.insertButton, "insertButton");
            this.insertButton.BackgroundImage = TeldeNix.VoyageDistance.Properties.Resources.button1;
            this.insertButton.Font = null;
            this.insertButton.Name = "insertButton";
            this.insertButton.UseVisualStyleBackColor = true;
            this.insertButton.Click += new EventHandler(this.insertButton_Click);
            // 
            // tipTextBox
            // 
            this.tipTextBox.AccessibleDescription = null;
            this.tipTextBox.AccessibleName = null;
            resources.ApplyResources(this.tipTextBox, "tipTextBox");
            this.tipTextBox.BackColor = SystemColors.Info;
            this.tipTextBox.BackgroundImage = null;
            this.tipTextBox.Font = null;
            this.tipTextBox.Name = "tipTextBox";
            // 
            // cancelButton
            // 
            this.cancelButton.AccessibleDescription = null;
            this.cancelButton.AccessibleName = null;
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.BackgroundImage = TeldeNix.VoyageDistance.Properties.Resources.button1;
            this.cancelButton.Font = null;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new EventHandler(this.cancelButton_Click);
            // 
            // findButton
            // 
            this.findButton.AccessibleDescription = null;
            this.findButton.AccessibleName = null;
            resources.ApplyResources(this.findButton, "findButton");
            this.findButton.BackgroundImage = TeldeNix.VoyageDistance.Properties.Resources.button1;
            this.findButton.Font = null;
            this.findButton.Name = "findButton";
            this.findButton.UseVisualStyleBackColor = true;
            this.findButton.Click += new EventHandler(this.findButton_Click);
            // 
            // AliasFindDlg
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(237, 238, 243);
            this.BackgroundImage = null;
            this.Controls.Add(this.findButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.tipTextBox);
            this.Controls.Add(this.insertButton);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.portComboBox);
            this.Controls.Add(this.aliasListBox);
            this.Controls.Add(this.label1);
            this.Font = null;
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Icon = null;
            this.Name = "AliasFindDlg";
            this.FormClosing += new FormClosingEventHandler(this.AliasFindDlg_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private Label label1;
        private ListBox aliasListBox;
        private ComboBox portComboBox;
        private Label label2;
        private Button insertButton;
        private TextBox tipTextBox;
        private Button cancelButton;
        private Button findButton;
    }
}
