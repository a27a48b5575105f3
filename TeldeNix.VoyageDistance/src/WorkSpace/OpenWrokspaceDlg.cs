/*
 * Builds a fixed-size modal form in code around a directory browser shown as a combo box. Before
 * showing the form, the caller passes the known workspaces through ComboList and the preselected
 * one through Default. After OK it reads FilePath and IsSetDefault.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TeldeNix.VoyageDistance.Controls;

namespace TeldeNix.VoyageDistance.WorkSpace
{
    /// <summary>
    /// Picks a workspace folder from the known ones or by browsing, and whether it becomes the
    /// default.
    /// </summary>
    public class OpenWrokspaceDlg : Form
    {
        private BrowseControl browse = new BrowseControl(BrowseControl.BROWSETYPE.DIRECTORY, "Workspace:");
        private CheckBox defaultCheckBox = new CheckBox();
        private Button okButton = new Button();
        private Button cancelButton = new Button();

        public OpenWrokspaceDlg()
        {
            // The combo box style is what lets ComboList offer the known workspace folders to pick
            // from.
            browse.EditorType = BrowseControl.EDITORTYPE.COMBOBOX;
            browse.SetBounds(12, 16, 470, 24);
            defaultCheckBox.Text = "Set as default workspace";
            defaultCheckBox.SetBounds(12, 50, 250, 24);
            okButton.Text = "OK";
            okButton.SetBounds(320, 84, 75, 25);
            // No handler validates the folder, so OK can return an empty or nonexistent path for
            // the caller to check.
            okButton.DialogResult = DialogResult.OK;
            cancelButton.Text = "Cancel";
            cancelButton.SetBounds(405, 84, 75, 25);
            cancelButton.DialogResult = DialogResult.Cancel;
            Controls.AddRange(new Control[] { browse, defaultCheckBox, okButton, cancelButton });
            AcceptButton = okButton;
            CancelButton = cancelButton;
            Text = "Open Workspace";
            ClientSize = new Size(494, 120);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
        }

        public string[] ComboList
        {
            set { browse.ComboList = value; }
        }

        public string Default
        {
            // Default and FilePath both go through browse.FilePath, so the path read back starts
            // from the value set here.
            set { browse.FilePath = value; }
        }

        public string FilePath
        {
            get { return browse.FilePath; }
        }

        public bool IsSetDefault
        {
            // The box starts unchecked, so the chosen workspace becomes the default only when the
            // user ticks it.
            get { return defaultCheckBox.Checked; }
        }
    }
}
