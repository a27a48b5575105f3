/*
 * Builds a fixed-size modal form in code and exposes the user's choices as properties. The caller
 * fills Categories and HistoryDirectory, and then optionally Category, before showing the form.
 * After OK it reads FilePath, VoyageName and Category. Choosing a file copies its name into the
 * name box, which the user can then edit before confirming.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using TeldeNix.VoyageDistance.Controls;
using TeldeNix.VoyageDistance.Utils;

namespace TeldeNix.VoyageDistance.WorkSpace
{
    /// <summary>
    /// Picks a voyage file to import, the name it takes in the workspace and its category.
    /// </summary>
    public class OpenVoyageFileDlg : Form
    {
        private BrowseControl browse = new BrowseControl(BrowseControl.BROWSETYPE.FILE, "File:");
        private Label nameLabel = new Label();
        private TextBox nameTextBox = new TextBox();
        private Label categoryLabel = new Label();
        private ComboBox categoryComboBox = new ComboBox();
        private Button okButton = new Button();
        private Button cancelButton = new Button();

        public OpenVoyageFileDlg()
        {
            browse.Filter = "Voyage (*" + Constants.VOYAGEFILE_APPEND + ")|*" + Constants.VOYAGEFILE_APPEND;
            browse.SetBounds(12, 16, 470, 24);
            // This fires on every change to the file box and overwrites whatever name the user
            // typed earlier.
            browse.EditorTextChanged += delegate { nameTextBox.Text = browse.FileName; };
            nameLabel.Text = "Name:";
            nameLabel.SetBounds(12, 54, 70, 20);
            nameTextBox.SetBounds(95, 50, 250, 21);
            categoryLabel.Text = "Category:";
            categoryLabel.SetBounds(12, 86, 70, 20);
            categoryComboBox.SetBounds(95, 82, 250, 21);
            // The list style lets the user pick only listed items. Category therefore returns an
            // empty string when nothing is picked, and setting it to a text not in the list
            // selects nothing, so Categories must be set first.
            categoryComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            okButton.Text = "OK";
            okButton.SetBounds(320, 118, 75, 25);
            // Setting DialogResult on the buttons closes the form with no handler. Nothing here
            // checks the name or path, so the caller must handle empty values after OK.
            okButton.DialogResult = DialogResult.OK;
            cancelButton.Text = "Cancel";
            cancelButton.SetBounds(405, 118, 75, 25);
            cancelButton.DialogResult = DialogResult.Cancel;
            Controls.AddRange(new Control[] { browse, nameLabel, nameTextBox, categoryLabel, categoryComboBox, okButton, cancelButton });
            AcceptButton = okButton;
            CancelButton = cancelButton;
            Text = "Import Voyage";
            ClientSize = new Size(494, 154);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
        }

        public string HistoryDirectory
        {
            set { browse.HistoryDirectory = value; }
        }

        public string[] Categories
        {
            // AddRange appends, so setting this twice lists each category again.
            set { categoryComboBox.Items.AddRange(value); }
        }

        public string Category
        {
            get { return categoryComboBox.Text; }
            set { categoryComboBox.Text = value; }
        }

        /// <summary>
        /// The voyage's file name in the workspace, with the voyage file extension.
        /// </summary>
        public string VoyageName
        {
            get
            {
                string name = nameTextBox.Text.Trim();
                // The name is trimmed first. A name that already ends with the extension, in the
                // same letter case, is kept. Otherwise the extension is appended, so an empty box
                // yields the extension alone.
                return name.EndsWith(Constants.VOYAGEFILE_APPEND) ? name : name + Constants.VOYAGEFILE_APPEND;
            }
        }

        public string FilePath
        {
            get { return browse.FilePath; }
        }
    }
}
