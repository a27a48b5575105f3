namespace TeldeNix.VoyageDistance.Controls {
    partial class VoyageInfoControl {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VoyageInfoControl));
            Aga.Controls.Tree.TreeColumn treeColumn1 = new Aga.Controls.Tree.TreeColumn();
            Aga.Controls.Tree.TreeColumn treeColumn2 = new Aga.Controls.Tree.TreeColumn();
            Aga.Controls.Tree.TreeColumn treeColumn3 = new Aga.Controls.Tree.TreeColumn();
            Aga.Controls.Tree.TreeColumn treeColumn4 = new Aga.Controls.Tree.TreeColumn();
            Aga.Controls.Tree.TreeColumn treeColumn5 = new Aga.Controls.Tree.TreeColumn();
            Aga.Controls.Tree.TreeColumn treeColumn6 = new Aga.Controls.Tree.TreeColumn();
            Aga.Controls.Tree.TreeColumn treeColumn7 = new Aga.Controls.Tree.TreeColumn();
            Aga.Controls.Tree.TreeColumn treeColumn8 = new Aga.Controls.Tree.TreeColumn();
            Aga.Controls.Tree.TreeColumn treeColumn9 = new Aga.Controls.Tree.TreeColumn();
            Aga.Controls.Tree.TreeColumn treeColumn10 = new Aga.Controls.Tree.TreeColumn();
            Aga.Controls.Tree.TreeColumn treeColumn11 = new Aga.Controls.Tree.TreeColumn();
            this.voyageInfoTable = new Aga.Controls.Tree.TreeViewAdv();
            this._from = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this._fromEta = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this._portDay = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this._fromEtd = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this._to = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this._toEta = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this._distance = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this._weather = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this._speed = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this._seaDay = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this._totalDistance = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.startFromEtaDateTimePicker = new System.Windows.Forms.DateTimePicker();
            this.label1 = new System.Windows.Forms.Label();
            this.voyageNameLabel = new System.Windows.Forms.Label();
            this.voyageProgresslabel = new System.Windows.Forms.Label();
            this.voyageProgressBar = new System.Windows.Forms.ProgressBar();
            this.saveDetailVoyagebutton = new System.Windows.Forms.Button();
            this.compareButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // voyageInfoTable
            // 
            resources.ApplyResources(this.voyageInfoTable, "voyageInfoTable");
            this.voyageInfoTable.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(treeColumn1, "treeColumn1");
            resources.ApplyResources(treeColumn2, "treeColumn2");
            resources.ApplyResources(treeColumn3, "treeColumn3");
            treeColumn3.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            resources.ApplyResources(treeColumn4, "treeColumn4");
            resources.ApplyResources(treeColumn5, "treeColumn5");
            resources.ApplyResources(treeColumn6, "treeColumn6");
            resources.ApplyResources(treeColumn7, "treeColumn7");
            treeColumn7.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            resources.ApplyResources(treeColumn8, "treeColumn8");
            treeColumn8.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            resources.ApplyResources(treeColumn9, "treeColumn9");
            treeColumn9.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            resources.ApplyResources(treeColumn10, "treeColumn10");
            treeColumn10.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            resources.ApplyResources(treeColumn11, "treeColumn11");
            treeColumn11.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.voyageInfoTable.Columns.Add(treeColumn1);
            this.voyageInfoTable.Columns.Add(treeColumn2);
            this.voyageInfoTable.Columns.Add(treeColumn3);
            this.voyageInfoTable.Columns.Add(treeColumn4);
            this.voyageInfoTable.Columns.Add(treeColumn5);
            this.voyageInfoTable.Columns.Add(treeColumn6);
            this.voyageInfoTable.Columns.Add(treeColumn7);
            this.voyageInfoTable.Columns.Add(treeColumn8);
            this.voyageInfoTable.Columns.Add(treeColumn9);
            this.voyageInfoTable.Columns.Add(treeColumn10);
            this.voyageInfoTable.Columns.Add(treeColumn11);
            this.voyageInfoTable.Cursor = System.Windows.Forms.Cursors.Default;
            this.voyageInfoTable.DragDropMarkColor = System.Drawing.Color.Black;
            this.voyageInfoTable.FillUnEditableWithColor = false;
            this.voyageInfoTable.FullRowSelect = true;
            this.voyageInfoTable.GridLineColor = System.Drawing.SystemColors.ControlDark;
            this.voyageInfoTable.Indent = 10;
            this.voyageInfoTable.LineColor = System.Drawing.SystemColors.ControlDark;
            this.voyageInfoTable.Model = null;
            this.voyageInfoTable.Name = "voyageInfoTable";
            this.voyageInfoTable.NodeControls.Add(this._from);
            this.voyageInfoTable.NodeControls.Add(this._fromEta);
            this.voyageInfoTable.NodeControls.Add(this._portDay);
            this.voyageInfoTable.NodeControls.Add(this._fromEtd);
            this.voyageInfoTable.NodeControls.Add(this._to);
            this.voyageInfoTable.NodeControls.Add(this._toEta);
            this.voyageInfoTable.NodeControls.Add(this._distance);
            this.voyageInfoTable.NodeControls.Add(this._weather);
            this.voyageInfoTable.NodeControls.Add(this._speed);
            this.voyageInfoTable.NodeControls.Add(this._seaDay);
            this.voyageInfoTable.NodeControls.Add(this._totalDistance);
            this.voyageInfoTable.SelectedNode = null;
            this.voyageInfoTable.ShowGridLines = false;
            this.voyageInfoTable.UnEditableFillColor = System.Drawing.Color.LightPink;
            this.voyageInfoTable.UseColumns = true;
            // 
            // _from
            // 
            this._from.DataPropertyName = "From_disp";
            // 
            // _fromEta
            // 
            this._fromEta.Column = 1;
            this._fromEta.DataPropertyName = "FromEta_disp";
            // 
            // _portDay
            // 
            this._portDay.Column = 2;
            this._portDay.DataPropertyName = "PortDays_disp";
            this._portDay.EditEnabled = true;
            this._portDay.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // _fromEtd
            // 
            this._fromEtd.Column = 3;
            this._fromEtd.DataPropertyName = "FromEtd_disp";
            // 
            // _to
            // 
            this._to.Column = 4;
            this._to.DataPropertyName = "To_disp";
            // 
            // _toEta
            // 
            this._toEta.Column = 5;
            this._toEta.DataPropertyName = "ToEta_disp";
            // 
            // _distance
            // 
            this._distance.Column = 6;
            this._distance.DataPropertyName = "Distance_disp";
            this._distance.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // _weather
            // 
            this._weather.Column = 7;
            this._weather.DataPropertyName = "Weather_disp";
            this._weather.EditEnabled = true;
            this._weather.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // _speed
            // 
            this._speed.Column = 8;
            this._speed.DataPropertyName = "Speed_disp";
            this._speed.EditEnabled = true;
            this._speed.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // _seaDay
            // 
            this._seaDay.Column = 9;
            this._seaDay.DataPropertyName = "SeaDays_disp";
            this._seaDay.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // _totalDistance
            // 
            this._totalDistance.Column = 10;
            this._totalDistance.DataPropertyName = "TotalDistance_disp";
            this._totalDistance.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // startFromEtaDateTimePicker
            // 
            resources.ApplyResources(this.startFromEtaDateTimePicker, "startFromEtaDateTimePicker");
            this.startFromEtaDateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.startFromEtaDateTimePicker.Name = "startFromEtaDateTimePicker";
            this.startFromEtaDateTimePicker.ValueChanged += new System.EventHandler(this.startFromEtaDateTimePicker_ValueChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // voyageNameLabel
            // 
            resources.ApplyResources(this.voyageNameLabel, "voyageNameLabel");
            this.voyageNameLabel.Name = "voyageNameLabel";
            // 
            // voyageProgresslabel
            // 
            resources.ApplyResources(this.voyageProgresslabel, "voyageProgresslabel");
            this.voyageProgresslabel.Name = "voyageProgresslabel";
            // 
            // voyageProgressBar
            // 
            resources.ApplyResources(this.voyageProgressBar, "voyageProgressBar");
            this.voyageProgressBar.Maximum = 1000;
            this.voyageProgressBar.Name = "voyageProgressBar";
            this.voyageProgressBar.Step = 1;
            this.voyageProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            // 
            // saveDetailVoyagebutton
            // 
            resources.ApplyResources(this.saveDetailVoyagebutton, "saveDetailVoyagebutton");
            this.saveDetailVoyagebutton.BackgroundImage = global::TeldeNix.VoyageDistance.Properties.Resources.button2;
            this.saveDetailVoyagebutton.Name = "saveDetailVoyagebutton";
            this.saveDetailVoyagebutton.UseVisualStyleBackColor = true;
            this.saveDetailVoyagebutton.Click += new System.EventHandler(this.saveDetailVoyagebutton_Click);
            // 
            // compareButton
            // 
            resources.ApplyResources(this.compareButton, "compareButton");
            this.compareButton.BackgroundImage = global::TeldeNix.VoyageDistance.Properties.Resources.button1;
            this.compareButton.Name = "compareButton";
            this.compareButton.UseVisualStyleBackColor = true;
            this.compareButton.Click += new System.EventHandler(this.compareButton_Click);
            // 
            // VoyageInfoControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.compareButton);
            this.Controls.Add(this.startFromEtaDateTimePicker);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.voyageNameLabel);
            this.Controls.Add(this.voyageProgresslabel);
            this.Controls.Add(this.voyageProgressBar);
            this.Controls.Add(this.saveDetailVoyagebutton);
            this.Controls.Add(this.voyageInfoTable);
            this.Name = "VoyageInfoControl";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Aga.Controls.Tree.TreeViewAdv voyageInfoTable;
        private Aga.Controls.Tree.NodeControls.NodeTextBox _from;
        private Aga.Controls.Tree.NodeControls.NodeTextBox _fromEta;
        private Aga.Controls.Tree.NodeControls.NodeTextBox _portDay;
        private Aga.Controls.Tree.NodeControls.NodeTextBox _fromEtd;
        private Aga.Controls.Tree.NodeControls.NodeTextBox _to;
        private Aga.Controls.Tree.NodeControls.NodeTextBox _toEta;
        private Aga.Controls.Tree.NodeControls.NodeTextBox _distance;
        private Aga.Controls.Tree.NodeControls.NodeTextBox _weather;
        private Aga.Controls.Tree.NodeControls.NodeTextBox _speed;
        private Aga.Controls.Tree.NodeControls.NodeTextBox _totalDistance;
        private Aga.Controls.Tree.NodeControls.NodeTextBox _seaDay;
        private System.Windows.Forms.DateTimePicker startFromEtaDateTimePicker;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label voyageNameLabel;
        private System.Windows.Forms.Label voyageProgresslabel;
        private System.Windows.Forms.ProgressBar voyageProgressBar;
        private System.Windows.Forms.Button saveDetailVoyagebutton;
        private System.Windows.Forms.Button compareButton;
    }
}
