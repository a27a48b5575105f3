/*
 * Shows one voyage's progress in a small window that stays on top. Assigning Model fills every
 * label through VoyageRefresh, which converts distances and adds unit labels read from
 * SystemConfigure. The clear link raises RenderVoyage with the voyage id and false, then hides the
 * window. Closing the window also only hides it, unless CloseDlg(true) was called, so the same
 * instance can be shown again.
 */
using System;
using System.Windows.Forms;

namespace TeldeNix.VoyageDistance.Controls
{
    using Configure.Systems;
    using Utilities;
    public partial class VoyageInfoDlg : Form
    {
        public VoyageInfoDlg()
        {
            InitializeComponent();
        }

        private VoyageInfoModel _model;

        public VoyageInfoModel Model
        {
            get { return _model; }
            // Assigning null stores it but skips the refresh, so the labels keep the previous
            // voyage's text.
            set { 
                _model = value;
                if (value != null)
                {
                    VoyageRefresh();
                }
            }
        }

        public void VoyageRefresh()
        {
            if (Model == null)
            {
                return;
            }

            SystemConfigure sConf = SystemConfigure.Instance();
            this.SuspendLayout();
            
            this.Text = string.Format("{0} ({1:N2}{2})", Model.VoyageName, Model.Speed, 
                sConf.SpeedUnit);
            fromAndTo.Text = string.Format("{0} -> {1}", Model.FromCP.Name, Model.ToCP.Name);
            // Maximum is 1000, so a Progress of 0.3 gives 300, and the label below shows 300/10.0
            // as "30.0%". ProgressBar.Value throws ArgumentOutOfRangeException outside 0..Maximum,
            // so Progress must stay within 0..1.
            voyageProgress.Value = (int)(Model.Progress *voyageProgress.Maximum);
            progressLabel.Text = string.Format("{0:N1}%", voyageProgress.Value/10.0);
            currPosValueLabel.Text = Model.ShipPosition.Replace('?', '°');
            currTimeValueLabel.Text = DateUtil.GetShortTime(Model.CurrentTime);
            // Distances are converted from SegmentData.OrgUnitLong into the configured unit before
            // formatting, so both figures use the unit named by sConf.LongUnit.
            disLeftValueLabel.Text = string.Format("{0:N2}{1}", 
                UnitUtil.Convert(SegmentData.OrgUnitLong, Model.DistanceLeft, sConf.UnitLong), sConf.LongUnit);
            disTotalValueLabel.Text = string.Format("{0:N2}{1}", 
                UnitUtil.Convert(SegmentData.OrgUnitLong, Model.DistanceTotal, sConf.UnitLong), sConf.LongUnit);
            timeLeftValueLabel.Text = string.Format("{0:N2} {1}", Model.TimeLeft, sConf.TimeUnit);
            timeTotalValueLabel.Text = string.Format("{0:N2} {1}", Model.TimeTotal, sConf.TimeUnit);
            startTimeValueLabel.Text = DateUtil.GetShortTime(Model.Departure);
            etaValueLabel.Text = DateUtil.GetShortTime(Model.Arrival);
            localETAValueLabel.Text = "";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void editLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
        }

        private RenderVoyage _renderVoyage;
        public event RenderVoyage RenderVoyage
        {
            add
            {
                _renderVoyage += value;
            }
            remove
            {
                _renderVoyage -= value;
            }
        }

        private void clearLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (_renderVoyage != null)
            {
                // Model.VoyageId is read whenever a handler is attached. Clicking the link before
                // a Model is set therefore throws NullReferenceException.
                _renderVoyage(Model.VoyageId, false);
            }
            this.Hide();
        }

        private void deleteLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
        }

        private bool _realClose = false;
        private void VoyageInfoDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancelling turns a user close into Hide, so the form, its Model and its event
            // handlers stay in place for reuse.
            if (!_realClose)
            {
                e.Cancel = true;
                this.Hide();
            }
        }

        public void CloseDlg(bool realClose){
            // The flag has to be set before Close, because Close raises FormClosing at once and
            // the handler reads _realClose then.
            _realClose = realClose;
            Close();
        }
    }
}
