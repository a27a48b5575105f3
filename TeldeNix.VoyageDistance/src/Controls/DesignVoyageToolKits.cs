/*
 * Turns the four toolbar buttons of a user control into public events, so a host can react to up,
 * down, delete and clear clicks without reaching the private buttons. Each private Click handler,
 * wired in InitializeComponent, passes its sender and arguments on to the matching event.
 */
using System;
using System.Windows.Forms;


namespace TeldeNix.VoyageDistance.Controls
{
    public partial class DesignVoyageToolKits : UserControl
    {
        public DesignVoyageToolKits()
        {
            InitializeComponent();
        }


        public event EventHandler UpButtonClick;

        private void UpButton_Click(object sender, EventArgs e)
        {
            // The null check skips the call when nothing is subscribed, so a click with no handler
            // does nothing.
            if (UpButtonClick != null)
                UpButtonClick(sender, e);
        }

        public event EventHandler DownButtonClick;

        private void DownButton_Click(object sender, EventArgs e)
        {
            if (DownButtonClick != null)
                DownButtonClick(sender, e);
        }

        public event EventHandler DelButtonClick;

        private void DelButton_Click(object sender, EventArgs e)
        {
            if (DelButtonClick != null)
                DelButtonClick(sender, e);
        }

        public event EventHandler ClearButtonClick;

        private void ClearButton_Click(object sender, EventArgs e)
        {
            if (ClearButtonClick != null)
                ClearButtonClick(sender, e);
        }



    }
}
