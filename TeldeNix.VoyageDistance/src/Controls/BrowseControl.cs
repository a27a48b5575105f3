/*
 * A user control that pairs a label, an editor and a browse button that fills the editor from a
 * file or folder dialog, as OpenType chooses. The editor is a text box or a combo box, as
 * EditorType chooses. ChangeControl shows the chosen editor and points _editor at it, and
 * FilePath, EditorLocation and EditorSize all go through _editor. Text changes in either editor
 * are passed on through EditorTextChanged. FilePath turns a path with no colon into one under the
 * application's startup folder, and FileName and FileNameWithoutExtension are taken from that
 * expanded path.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Drawing;

namespace TeldeNix.VoyageDistance.Controls
{
    public partial class BrowseControl : UserControl
    {
        /// <summary>
        /// Points at whichever of textBox or comboBox EditorType names, shown or not yet; ChangeControl
        /// resets it whenever EditorType changes.
        /// </summary>
        private Control _editor;
        /// <summary>
        /// A public delegate field; _editor_TextChanged invokes it with the editor that changed as
        /// sender, and nothing happens while it is null.
        /// </summary>
        public EventHandler EditorTextChanged;

        public enum BROWSETYPE { FILE, DIRECTORY };
        private BROWSETYPE _openType;
        /// <summary>
        /// OpenType picks the dialog in browse_Click and decides what Filter, Editable and
        /// FileNameWithoutExtension do.
        /// </summary>
        [DefaultValue(BrowseControl.BROWSETYPE.FILE)]
        [Category("Behavior")]
        public BROWSETYPE OpenType
        {
            get { return _openType; }
            set { _openType = value; }
        }

        /// <summary>
        /// Starting folder for the open-file dialog; it begins at the application's startup folder.
        /// </summary>
        private string _historyDirectory = Application.StartupPath;

        public string HistoryDirectory
        {
            get { return _historyDirectory; }
            set
            {
                // A path that does not exist is ignored and the previous folder is kept, with no
                // error.
                if (Directory.Exists(value) && value != "")
                {
                    _historyDirectory = value;
                }
            }
        }


        public enum EDITORTYPE { TEXTBOX, COMBOBOX }
        private EDITORTYPE _editorType;
        [DefaultValue(BrowseControl.EDITORTYPE.TEXTBOX)]
        [Category("外观")]
        public EDITORTYPE EditorType
        {
            get { return _editorType; }
            set
            {
                _editorType = value;
                // ChangeControl swaps which editor is visible and retargets _editor; the text
                // typed in the old editor is not carried over.
                this.ChangeControl();
            }
        }
        [DefaultValue("")]
        [Category("Behavior")]
        public string Filter
        {
            set
            {
                // The filter is stored only in FILE mode and is dropped in DIRECTORY mode, so
                // OpenType must be set before Filter.
                if (OpenType == BROWSETYPE.FILE)
                {
                    openFileDialog.Filter = value;
                }
            }
        }

        public string[] ComboList
        {
            set
            {
                // Items are appended, not replaced, and only while EditorType is COMBOBOX, so
                // EditorType must be set first; setting the list twice gives both sets of items.
                if (EditorType == EDITORTYPE.COMBOBOX)
                {
                    comboBox.Items.AddRange(value);
                }
            }
        }

        [Category("外观")]
        [DefaultValue("File:")]
        public string LabelString
        {
            get { return label.Text; }
            set
            {
                // An empty string leaves the current text in place.
                if (value != "")
                {
                    label.Text = value;
                }
            }
        }
        [Category("外观")]
        [DefaultValue("Browse...")]
        public string BrowseString
        {
            get { return browse.Text; }
            set
            {
                if (value != "")
                {
                    browse.Text = value;
                }
            }
        }

        [Category("Behavior")]
        [DefaultValue("")]
        public string FilePath
        {
            get
            {
                string filepath = "";
                // Fallback for when _editor is still null; the constructor and ChangeControl
                // normally set it.
                if(_editor==null)
                    _editor=(EditorType==EDITORTYPE.TEXTBOX)?(Control)textBox:(EditorType==EDITORTYPE.COMBOBOX)?(Control)comboBox:null;
                filepath=_editor.Text;
                // A path with no colon counts as relative: "data\a.txt" becomes
                // StartupPath\data\a.txt, "C:\a.txt" is returned as typed, and an empty editor
                // gives "".
                if (filepath != "" && filepath.IndexOf(":") == -1)
                    return Path.Combine(Application.StartupPath, filepath);
                else
                    return filepath;
            }
            set
            {
                // Writes the raw value; the startup-folder expansion happens only when the path is
                // read.
                _editor.Text = value;
            }
        }

        public string FileName
        {
            // Taken from the expanded path, e.g. "C:\data\a.txt" gives "a.txt".
            get { return Path.GetFileName(this.FilePath); }
        }
        public string FileNameWithoutExtension
        {
            get {
                // In DIRECTORY mode the last folder name is returned whole, so a folder named
                // "v1.2" is not cut to "v1".
                if (OpenType == BROWSETYPE.DIRECTORY)
                    return this.FileName;
                else
                    return Path.GetFileNameWithoutExtension(this.FilePath); 
            }
        }

        [Category("Behavior")]
        [DefaultValue(true)]
        public bool Editable
        {
            set
            {
                // In DIRECTORY mode this switches the combo box between free typing and list-only.
                // In FILE mode it enables or disables the editor in use.
                if (this.OpenType == BROWSETYPE.DIRECTORY)
                    comboBox.DropDownStyle = value ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
                if (this.OpenType == BROWSETYPE.FILE)
                    textBox.Enabled = comboBox.Enabled = value;
            }
        }

        [Category("布局")]
        [DefaultValue(ContentAlignment.MiddleCenter)]
        public ContentAlignment LabelTextAlign
        {
            get { return label.TextAlign; }
            set { label.TextAlign = value; }
        }

        [Category("布局")]
        public Point LabelLocation
        {
            get { return label.Location; }
            set { label.Location = value; }
        }
        [Category("布局")]
        public Size LabelSize
        {
            get { return label.Size; }
            set { label.Size = value; }
        }

        [Category("布局")]
        public Point EditorLocation
        {
            // These act on the current editor only; the hidden editor keeps its designer layout,
            // so changing EditorType afterwards shows a control that was not moved or resized.
            get { return _editor.Location; }
            set { _editor.Location = value; }
        }
        [Category("布局")]
        public Size EditorSize
        {
            get { return _editor.Size; }
            set { _editor.Size = value; }
        }

        [Category("布局")]
        public Point BrowseLocation
        {
            get { return browse.Location; }
            set { browse.Location = value; }
        }
        [Category("布局")]
        public Size BrowseSize
        {
            get { return browse.Size; }
            set { browse.Size = value; }
        }

        [Category("布局")]
        [DefaultValue(true)]
        public bool ShowBrowse
        {
            get { return browse.Visible; }
            set
            {
                if (browse.Visible != value)
                {
                    browse.Visible = value;
                }
            }
        }

        public BrowseControl()
        {
            // InitializeComponent must run first so the child controls exist; ChangeControl then
            // shows the editor for the default TEXTBOX type.
            InitializeComponent();
            _editor = textBox;
            ChangeControl();
            // Both editors are hooked, so EditorTextChanged fires whichever one EditorType later
            // shows.
            this.textBox.TextChanged += new EventHandler(_editor_TextChanged);
            this.comboBox.TextChanged += new EventHandler(_editor_TextChanged);
        }
        void _editor_TextChanged(object sender, EventArgs e)
        {
            if(this.EditorTextChanged!=null)
                this.EditorTextChanged(sender,e);
        }
        /// <summary>
        /// Chained constructors run this() first, then apply OpenType, the label text and the
        /// button text, in that order.
        /// </summary>
        public BrowseControl(BROWSETYPE bt)
            : this()
        {
            this.OpenType = bt;
        }
        public BrowseControl(BROWSETYPE bt, string labelstr)
            : this(bt)
        {
            this.LabelString = labelstr;
        }

        public BrowseControl(BROWSETYPE bt, string labelstr, string btnstr)
            : this(bt, labelstr)
        {
            this.BrowseString = btnstr;
        }

        private void ChangeControl()
        {
            this.textBox.Visible = this._editorType == EDITORTYPE.TEXTBOX;
            this.comboBox.Visible = this._editorType == EDITORTYPE.COMBOBOX;
            _editor = (this._editorType == EDITORTYPE.TEXTBOX) ? (Control)textBox : (this._editorType == EDITORTYPE.COMBOBOX) ? (Control)comboBox : null;
        }

        /// <summary>
        /// The chosen path goes through FilePath into the visible editor, and Cancel leaves the
        /// editor unchanged. The file dialog starts in HistoryDirectory, while the folder dialog
        /// always starts at the My Computer root.
        /// </summary>
        private void browse_Click(object sender, EventArgs e)
        {
            if (OpenType == BROWSETYPE.FILE)
            {
                openFileDialog.InitialDirectory = this.HistoryDirectory;
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                    this.FilePath = openFileDialog.FileName;
            }
            if (OpenType == BROWSETYPE.DIRECTORY)
            {
                folderBrowserDialog.RootFolder =Environment.SpecialFolder.MyComputer;
                if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
                    this.FilePath = folderBrowserDialog.SelectedPath;
            }
        }
        
    }
}
