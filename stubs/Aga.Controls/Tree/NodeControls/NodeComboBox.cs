// Stand-in for Aga.Controls TreeViewAdv: a small working replacement written from this program's calls.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Aga.Controls.Tree.NodeControls
{
    public delegate void EditorModifyEventHandler(object sender, EditorModifyEventArgs e);

    public class EditorModifyEventArgs : EventArgs
    {
        private readonly string _text;

        public EditorModifyEventArgs(string text)
        {
            _text = text;
        }

        public string Text
        {
            get { return _text; }
        }
    }

    /// <summary>
    /// Shows the property's value as text and edits it with a ComboBox listing the items of
    /// BindingSource. EditorModify is raised on each change of the typed text, so the caller can
    /// refill the list; Enter closes the editor and raises EnterKeyDown.
    /// </summary>
    public class NodeComboBox : EditableControl
    {
        private BindingSource _bindingSource;
        private string _displayMember = "";
        private string _valueMember = "";
        private ComboBoxStyle _dropDownStyle = ComboBoxStyle.DropDown;
        private ComboBox _editor;
        private bool _updating;

        public event EditorModifyEventHandler EditorModify;
        public event KeyEventHandler EnterKeyDown;

        /// <summary>
        /// The items offered while editing; changes to it show in an open editor at once.
        /// </summary>
        public BindingSource BindingSource
        {
            get { return _bindingSource; }
            set
            {
                if (_bindingSource != null)
                    _bindingSource.ListChanged -= BindingSource_ListChanged;
                _bindingSource = value;
                if (_bindingSource != null)
                    _bindingSource.ListChanged += BindingSource_ListChanged;
                FillEditor();
            }
        }

        /// <summary>
        /// The data source of BindingSource; setting one creates the BindingSource when there is none.
        /// </summary>
        public object DataSource
        {
            get { return _bindingSource == null ? null : _bindingSource.DataSource; }
            set
            {
                if (value == null && _bindingSource == null)
                    return;
                if (_bindingSource == null)
                    BindingSource = new BindingSource();
                _bindingSource.DataSource = value;
            }
        }

        /// <summary>
        /// The item property shown; an item without it shows its ToString().
        /// </summary>
        public string DisplayMember
        {
            get { return _displayMember; }
            set
            {
                _displayMember = value;
                FillEditor();
            }
        }

        /// <summary>
        /// Kept for the callers: the value written back is the chosen item itself.
        /// </summary>
        public string ValueMember
        {
            get { return _valueMember; }
            set { _valueMember = value; }
        }

        public ComboBoxStyle DropDownStyle
        {
            get { return _dropDownStyle; }
            set { _dropDownStyle = value; }
        }

        /// <summary>
        /// The ComboBox while editing, otherwise null.
        /// </summary>
        public Control Editor
        {
            get { return _editor; }
        }

        /// <summary>
        /// An item of the list and the text it shows.
        /// </summary>
        private sealed class Item
        {
            public readonly object Value;
            public readonly string Text;

            public Item(object value, string text)
            {
                Value = value;
                Text = text;
            }

            public override string ToString()
            {
                return Text;
            }
        }

        private string GetDisplayText(object item)
        {
            if (item == null)
                return "";
            if (!string.IsNullOrEmpty(_displayMember))
            {
                PropertyInfo property = item.GetType().GetProperty(_displayMember, BindingFlags.Public | BindingFlags.Instance);
                if (property != null && property.GetIndexParameters().Length == 0)
                {
                    object value = property.GetValue(item, null);
                    return value == null ? "" : value.ToString();
                }
            }
            return item.ToString();
        }

        internal override int GetWidth(TreeNodeAdv node, Font font)
        {
            return TextRenderer.MeasureText(GetDisplayText(GetValue(node)), font).Width + 6;
        }

        internal override void Draw(TreeNodeAdv node, Graphics g, Rectangle bounds, bool selected)
        {
            using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap))
            using (Brush brush = new SolidBrush(TextColor(selected)))
            {
                format.LineAlignment = StringAlignment.Center;
                g.DrawString(GetDisplayText(GetValue(node)), Parent.Font, brush,
                    new RectangleF(bounds.X + 3, bounds.Y, bounds.Width - 6, bounds.Height), format);
            }
        }

        internal override Control CreateEditor(TreeNodeAdv node)
        {
            _editor = new ComboBox();
            _editor.DropDownStyle = _dropDownStyle;
            FillEditor();
            _updating = true;
            _editor.Text = GetDisplayText(GetValue(node));
            _updating = false;
            _editor.TextChanged += Editor_TextChanged;
            return _editor;
        }

        internal override void ReleaseEditor(Control editor)
        {
            editor.TextChanged -= Editor_TextChanged;
            _editor = null;
        }

        private void BindingSource_ListChanged(object sender, ListChangedEventArgs e)
        {
            FillEditor();
        }

        private void FillEditor()
        {
            if (_editor == null)
                return;
            bool updating = _updating;
            _updating = true;
            _editor.BeginUpdate();
            _editor.Items.Clear();
            if (_bindingSource != null)
            {
                foreach (object item in _bindingSource)
                    _editor.Items.Add(new Item(item, GetDisplayText(item)));
            }
            _editor.EndUpdate();
            _updating = updating;
        }

        private void Editor_TextChanged(object sender, EventArgs e)
        {
            if (_updating || EditorModify == null)
                return;
            // Text that comes from choosing a list item (or the list opening on a match) is not an
            // edit: refilling the list then would take away the items being chosen from.
            if (_editor.SelectedIndex >= 0 && _editor.Text == _editor.SelectedItem.ToString())
                return;
            _updating = true;
            try
            {
                int caret = _editor.SelectionStart;
                EditorModify(this, new EditorModifyEventArgs(_editor.Text));
                if (_editor != null && _editor.DropDownStyle != ComboBoxStyle.DropDownList)
                    _editor.Select(Math.Min(caret, _editor.Text.Length), 0);
            }
            finally
            {
                _updating = false;
            }
        }

        /// <summary>
        /// Writes the chosen item: the selected one, else the one whose text matches, else the first
        /// that starts with the text. Empty text writes null; text matching nothing leaves the value.
        /// </summary>
        internal override void ApplyEditor(TreeNodeAdv node, Control editor)
        {
            ComboBox comboBox = (ComboBox)editor;
            string text = comboBox.Text;
            Type type = GetValueType(node);
            if (type == null)
                return;
            Item chosen = comboBox.SelectedItem as Item;
            if (chosen == null || chosen.Text != text)
                chosen = FindItem(comboBox, text);
            object value;
            if (text.Length == 0)
                value = null;
            else if (type == typeof(string))
                value = chosen != null ? chosen.Text : text;
            else if (chosen != null && type.IsInstanceOfType(chosen.Value))
                value = chosen.Value;
            else
                return;
            SetValue(node, value);
        }

        private static Item FindItem(ComboBox comboBox, string text)
        {
            foreach (Item item in comboBox.Items)
            {
                if (string.Equals(item.Text, text, StringComparison.OrdinalIgnoreCase))
                    return item;
            }
            foreach (Item item in comboBox.Items)
            {
                if (text.Length > 0 && item.Text.StartsWith(text, StringComparison.OrdinalIgnoreCase))
                    return item;
            }
            return null;
        }

        internal override void OnEnterKey(KeyEventArgs e)
        {
            if (EnterKeyDown != null)
                EnterKeyDown(this, e);
        }
    }
}
