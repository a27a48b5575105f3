/*
 * Shows a measured distance in a small panel and lets its owner react to the Clear and Exit
 * buttons through two events.
 */
using System;
using System.Windows.Forms;
using TeldeNix.VoyageDistance.Utils;
using TeldeNix.Utilities;
using SharpMap.UI.Forms;
using TeldeNix.VoyageDistance.Configure.Systems;

namespace TeldeNix.VoyageDistance.Controls.Map
{
    public partial class DistanceDisplay : UserControl
    {

        /// <summary>
        /// 按系统配置的单位显示距离
        /// </summary>
        public double Distance
        {
            // Converts from PortData.OrgUnitLong to the configured unit and formats with
            // DF_DISTANCE. The unit label is then appended with no space between them.
            set { this.disLabel.Text = string.Format("{0}{1}", UnitUtil.Convert(PortData.OrgUnitLong, (decimal)value, SystemConfigure.Instance().UnitLong).ToString(Constants.DF_DISTANCE), SystemConfigure.Instance().LongUnit); }
        }

        public DistanceDisplay()
        {
            InitializeComponent();
        }

        #region 事件（退出和重置事件）

        #region 退出
        /// <summary>
        /// Raised from the Exit button with the button as sender; with no subscriber the click does
        /// nothing.
        /// </summary>
        public event EventHandler ExitMeassure;

        private void exitButton_Click(object sender, EventArgs e)
        {
            if (this.ExitMeassure != null)
            {
                this.ExitMeassure(sender, e);

            }
        }
        #endregion
        #region 界面重置
        /// <summary>
        /// Raised from the Clear button in the same way as ExitMeassure.
        /// </summary>
        public event EventHandler ResetMeassure;

        private void clearButton_Click(object sender, EventArgs e)
        {
            if (this.ResetMeassure != null)
            {
                this.ResetMeassure(sender, e);

            }
        }
        #endregion

       
        #endregion

    }
}
