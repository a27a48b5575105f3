/*
 * Shows the legs of one voyage in a TreeViewAdv bound to a VoyageInfoModel. The Model setter is
 * the hub. It offers to save the outgoing voyage, moves the event subscriptions to the new model
 * and updates the name label and progress bar. It then locks the top-level rows and copies the
 * model's departure into the date picker. After that, model events keep the progress bar and name
 * label current, and date picker changes write back into the model's Departure. Column headers
 * come from the language resources and are mirrored in ColumnHeader. The compare button opens a
 * comparison dialog.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Aga.Controls.Tree;
using Aga.Controls.Tree.NodeControls;
using TeldeNix.VoyageDistance.Configure.Systems;
using TeldeNix.VoyageDistance.Configure.Port;
using System.IO;
using TeldeNix.VoyageDistance;
using TeldeNix.VoyageDistance.Utils;
using System.Drawing;
using System.Data;
using TeldeNix.VoyageDistance.Message;
using TeldeNix.Utilities;

namespace TeldeNix.VoyageDistance.Controls {
    public partial class VoyageInfoControl : UserControl {
        private SystemConfigure _sysConf = SystemConfigure.Instance();
        /// <summary>
        /// Starts at -1 so that a first assignment of 0 still counts as a change and updates the
        /// bar and label.
        /// </summary>
        private double _progress = -1;

        private List<string> _columnHeader = new List<string>();

        public double Progress {
            set {
                if (_progress != value) {
                    // Expects a fraction from 0 to 1 scaled to the bar's Maximum of 1000. For
                    // example, 0.4567 truncates to 456 and the label shows "45.6%". A value
                    // outside that range makes ProgressBar.Value throw.
                    voyageProgressBar.Value = (int)(value * voyageProgressBar.Maximum);
                    voyageProgresslabel.Text = String.Format("{0:N1}%", voyageProgressBar.Value/10.0);
                    _progress = value; 
                }
                    
            }
        }
        //Model用于把子树单元与数据连接起来
        public ITreeModel Model {
            get { return voyageInfoTable.Model; }
            set {
                //每次更换Model前必须保存
                if (Model == value) {
                    return;
                }

                // Runs while the table still holds the outgoing model, so any save prompt concerns
                // the voyage being left.
                Save();
                if (value != null) {
                    // Casts to VoyageInfoModel, so any other ITreeModel implementation throws
                    // InvalidCastException here and in the handlers.
                    Progress = ((VoyageInfoModel)value).Progress;
                    if (Model != value) {
                        // Unsubscribes from the outgoing model first, so its refresh and modified
                        // events stop reaching this control.
                        if (Model != null) {
                            ((VoyageInfoModel)Model).VoyageRefresh -= new EventHandler(VoyageInfoControl_VoyageRefresh);
                            ((VoyageInfoModel)Model).ModelModified -= new EventHandler<TreePathEventArgs>(VoyageInfoControl_ModelModified);
                        }
                        voyageNameLabel.Text = String.Format(Constants.VF_VOYAGENAME, ((VoyageInfoModel)value).VoyageName);
                        ((VoyageInfoModel)value).VoyageRefresh += new EventHandler(VoyageInfoControl_VoyageRefresh);
                        ((VoyageInfoModel)value).ModelModified += new EventHandler<TreePathEventArgs>(VoyageInfoControl_ModelModified);
                    }
                }
                else {
                    Progress = 0;
                    if (Model != null) {
                        ((VoyageInfoModel)Model).VoyageRefresh -= new EventHandler(VoyageInfoControl_VoyageRefresh);
                        ((VoyageInfoModel)Model).ModelModified -= new EventHandler<TreePathEventArgs>(VoyageInfoControl_ModelModified);
                    }
                    voyageNameLabel.Text = "[]";
                }

                // Only after this assignment does Root reflect the new model's nodes.
                voyageInfoTable.Model = value;

                // Only the direct children of the root are made read-only. With
                // FillUnEditableWithColor set, they are painted LightGray.
                int count = voyageInfoTable.Root.Children.Count;
                for (int i = 0; i < count; i++) {
                    voyageInfoTable.Root.Children[i].EditEnabled = false;
                }

                voyageInfoTable.ShowGridLines = true;
                voyageInfoTable.FillUnEditableWithColor = true;
                voyageInfoTable.UnEditableFillColor = Color.LightGray;
                if (Model != null) {
                    // If this changes the picker's value, ValueChanged fires and writes the same
                    // date back into the model's Departure.
                    startFromEtaDateTimePicker.Value = ((VoyageInfoModel)Model).Departure;
                }
                else {
                    startFromEtaDateTimePicker.Value = DateTime.Now;
                }
            }
        }
        private void VoyageInfoControl_ModelModified(object sender, TreePathEventArgs e) {
            if (Model != null) {
                // The model reports whether it is modified, and that picks the modified or plain
                // name format.
                voyageNameLabel.Text = String.Format(
                    e.Modified?Constants.VF_MODIFIEDVOYAGENAME:Constants.VF_VOYAGENAME
                    , ((VoyageInfoModel)Model).VoyageName);
            }
        }

        public List<string> ColumnHeader {
            get { return _columnHeader; }
        }

        public VoyageInfoControl() {
            InitializeComponent();

            voyageInfoTable.MouseUp += new MouseEventHandler(this.voyageInfoTable_MouseUp);
            UpdateColumnHeader();
        }

        public void SwitchLanguage() {
            LocaleUtil.SetLang(_sysConf.Language, this, typeof(VoyageInfoControl));
            UpdateColumnHeader();
        }

        private void UpdateColumnHeader() {
            // Cleared first so the list holds just the current language's headers, one per column
            // in column order.
            ColumnHeader.Clear();
            ResourcesConfigure resConf = _sysConf.ResConf;
            voyageInfoTable.Columns[0].Header = resConf.GetString(Constants.S_From);
            voyageInfoTable.Columns[1].Header = resConf.GetString(Constants.S_FromETA);
            voyageInfoTable.Columns[2].Header = resConf.GetString(Constants.S_PortDays);
            voyageInfoTable.Columns[3].Header = resConf.GetString(Constants.S_FromETD);
            voyageInfoTable.Columns[4].Header = resConf.GetString(Constants.S_To);
            voyageInfoTable.Columns[5].Header = resConf.GetString(Constants.S_ToETA);
            voyageInfoTable.Columns[6].Header = resConf.GetString(Constants.S_Distance);
            voyageInfoTable.Columns[7].Header = resConf.GetString(Constants.S_Weather);
            voyageInfoTable.Columns[8].Header = resConf.GetString(Constants.S_Speed);
            voyageInfoTable.Columns[9].Header = resConf.GetString(Constants.S_SeaDays);
            voyageInfoTable.Columns[10].Header = resConf.GetString(Constants.S_TotalDistance);
            for (int i = 0; i < voyageInfoTable.Columns.Count; i++) {
                _columnHeader.Add(voyageInfoTable.Columns[i].Header);
            }
        }

        void VoyageInfoControl_VoyageRefresh(object sender, EventArgs e) {
            // Subscribed only while a model is attached and removed when the model changes, so
            // Model is set whenever this runs.
            Progress = ((VoyageInfoModel)Model).Progress;
        }

        private void voyageInfoTable_MouseUp(object sender, MouseEventArgs e) {
        }

        private void saveDetailVoyagebutton_Click(object sender, EventArgs e) {
            Save();
           
        }

        /// <summary>
        /// Also called by the Model setter and the save button. It prompts only when a model is
        /// attached and reports modifications. On Yes, the file path is VoyageFilePath combined
        /// with VoyageName plus VOYAGEFILE_APPEND.
        /// </summary>
        public void Save() {
            if ((voyageInfoTable.Model != null) && (voyageInfoTable.Model.IsModified)) {
                MessageShowDlg tipDlg = MessageShowDlg.Instance();
                MsgDesResourceProvider msgProvider = MsgDesResourceProvider.Instance();

                string strMsg, strTitle;
                msgProvider.GetMessageName(Constants.SF_VIConfirmSaveChanges, out strMsg);
                msgProvider.GetMessageName(Constants.S_Tip, out strTitle);


                VoyageInfoModel model = (VoyageInfoModel)voyageInfoTable.Model;
                if (tipDlg.ShowTip(String.Format(strMsg, model.VoyageName)
                    , strTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
                    voyageInfoTable.Model.Save(Path.Combine(model.VoyageFilePath, model.VoyageName+Constants.VOYAGEFILE_APPEND));
                    tipDlg.ShowTip(Constants.MFI_SAVESUCC);
                }
            }
        }

        public void ClearVoyage(string voyageId) {
            if ((Model != null)
                && (((VoyageInfoModel)Model).VoyageId == voyageId)) {
                    // Going through the Model setter gives the save prompt, detaches the event
                    // handlers, resets progress to 0 and shows "[]" as the name.
                    Model = null;
            }
        }

        public void ActiveVoyageNameChange(string oldName, string newName) {
            if ((Model != null)
                && ((VoyageInfoModel)Model).VoyageName == oldName) {
                ((VoyageInfoModel)Model).VoyageName = newName;
                // Always uses the plain name format, even if the model has unsaved changes.
                voyageNameLabel.Text = String.Format(Constants.VF_VOYAGENAME, newName);
            }
        }

        private void startFromEtaDateTimePicker_ValueChanged(object sender, EventArgs e) {
            if (Model != null) {
                ((VoyageInfoModel)Model).Departure = this.startFromEtaDateTimePicker.Value;
                // Invalidate repaints the table so values shown from the new departure are
                // redrawn.
                this.voyageInfoTable.Invalidate();
            }
        }

        private void compareButton_Click(object sender, EventArgs e) {
            String distance = null;
            String voyagename = null;
            // With no model, distance and voyagename stay null, and the dialog still opens.
            if ((voyageInfoTable.Model != null)) {
                voyagename = ((VoyageInfoModel)voyageInfoTable.Model).VoyageName;
                // Converts the total from SegmentData's original length unit to the configured
                // unit and keeps two decimals. For example, 1234.567 becomes "1234.57".
                distance = String.Format("{0:F2}", UnitUtil.Convert(SegmentData.OrgUnitLong,
                    ((VoyageInfoModel)voyageInfoTable.Model).DistanceTotal, SystemConfigure.Instance().UnitLong));
              
            }
            // Each click creates a new dialog, and Show opens it without blocking this control.
            BalticCompareDlg Baltic = new BalticCompareDlg();
            Baltic.Distance = distance;
            Baltic.Voyagename = voyagename;
            Baltic.setText();
            Baltic.Show();
        }
    }
}
