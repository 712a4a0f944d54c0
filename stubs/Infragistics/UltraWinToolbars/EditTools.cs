// Stand-in for the Infragistics tools ComboBoxTool and TextBoxTool (namespace
// Infragistics.Win.UltraWinToolbars): a drop-down list of a ValueList and a text box, each with
// its caption before it. Written from the callers in this project; only the members they use.
using System;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
    /// <summary>
    /// A drop-down list of the entries of <see cref="ValueList"/>. <see cref="Value"/> is the
    /// data value of the selected entry; picking an entry, or setting Value from code, raises
    /// <see cref="ToolValueChanged"/> on the root tool of the key when the value changes.
    /// </summary>
    public class ComboBoxTool : ToolBase
    {
        #region Private member variables

        private const int DefaultWidth = 80;

        private ValueList mValueList;
        private object mValue;
        private bool mValueSet;

        #endregion

        public ComboBoxTool(string key)
            : base(key)
        {
        }

        #region Public properties and events

        /// <summary>
        /// Raised on the root tool after its value changed; the sender is the tool.
        /// </summary>
        public event ToolEventHandler ToolValueChanged;

        /// <summary>
        /// The entries offered (those of the root tool of this key); an empty list is made on
        /// first use when the designer gave none.
        /// </summary>
        public ValueList ValueList
        {
            get
            {
                ComboBoxTool root = RootCombo;
                if (root.mValueList == null)
                {
                    root.SetValueList(new ValueList());
                }

                return root.mValueList;
            }
            set { RootCombo.SetValueList(value); }
        }

        /// <summary>
        /// The data value of the selected entry; null when none is selected.
        /// </summary>
        public object Value
        {
            get { return RootCombo.mValue; }
            set { RootCombo.SetValue(value); }
        }

        #endregion

        #region Internal members

        private ComboBoxTool RootCombo
        {
            get { return Root as ComboBoxTool ?? this; }
        }

        internal override void MergeStateInto(ToolBase root)
        {
            ComboBoxTool rootCombo = root as ComboBoxTool;
            if (rootCombo != null)
            {
                if (rootCombo.mValueList == null && mValueList != null)
                {
                    rootCombo.SetValueList(mValueList);
                }

                if (!rootCombo.mValueSet && mValueSet)
                {
                    rootCombo.mValue = mValue;
                    rootCombo.mValueSet = true;
                }
            }
        }

        internal override ToolStripItem CreateItem(ToolItemBinding binding)
        {
            ToolStripComboBox combo = new ToolStripComboBox();
            combo.DropDownStyle = ComboBoxStyle.DropDownList;
            combo.AutoSize = false;
            combo.SelectedIndexChanged += (sender, e) =>
            {
                ValueListItem picked = combo.SelectedItem as ValueListItem;
                if (!binding.Updating && picked != null)
                {
                    RootCombo.SetValue(picked.DataValue);
                }
            };

            if (binding.Place != ToolPlace.Menu)
            {
                binding.Label = new ToolStripLabel();
            }

            return combo;
        }

        /// <summary>
        /// Shows the list's entries with the entry of <see cref="Value"/> selected.
        /// </summary>
        internal override void UpdateItem(ToolItemBinding binding)
        {
            ApplyState(binding);

            ToolStripComboBox combo = (ToolStripComboBox)binding.Item;
            ValueListItem[] entries = ValueList.ValueListItems.ToArray();
            if (!entries.Cast<object>().SequenceEqual(combo.Items.Cast<object>()))
            {
                combo.Items.Clear();
                combo.Items.AddRange(entries);
            }

            object value = Value;
            combo.SelectedIndex = Array.FindIndex(entries, entry => Equals(entry.DataValue, value));
            SetBoxWidth(combo, ItemWidth(this, DefaultWidth));
        }

        private void SetValueList(ValueList valueList)
        {
            if (mValueList != null)
            {
                mValueList.ItemsChanged -= ValueList_ItemsChanged;
            }

            mValueList = valueList;
            if (mValueList != null)
            {
                mValueList.ItemsChanged += ValueList_ItemsChanged;
            }

            OnPropsChanged();
        }

        private void ValueList_ItemsChanged(object sender, EventArgs e)
        {
            OnPropsChanged();
        }

        private void SetValue(object value)
        {
            mValueSet = true;
            if (Equals(mValue, value))
            {
                return;
            }

            mValue = value;
            OnPropsChanged();

            ToolEventHandler handler = ToolValueChanged;
            if (handler != null)
            {
                handler(this, new ToolEventArgs(this));
            }
        }

        /// <summary>
        /// Sizes a hosted box. The hosted control's minimum width is set too: some WinForms
        /// implementations lay hosted controls out at their preferred width only.
        /// </summary>
        internal static void SetBoxWidth(ToolStripControlHost host, int width)
        {
            host.Control.MinimumSize = new System.Drawing.Size(width, 0);
            host.Width = width;
        }

        /// <summary>
        /// The width of an edit tool's box: this placement's InstanceProps.Width, else the root
        /// tool's, else the default.
        /// </summary>
        internal static int ItemWidth(ToolBase tool, int defaultWidth)
        {
            if (tool.InstanceProps.Width > 0)
            {
                return tool.InstanceProps.Width;
            }

            if (tool.Root.InstanceProps.Width > 0)
            {
                return tool.Root.InstanceProps.Width;
            }

            return defaultWidth;
        }

        #endregion
    }

    /// <summary>
    /// A text box. Setting <see cref="Text"/> from code, or the user's edit once committed
    /// (Enter, or leaving the box), raises <see cref="ToolValueChanged"/> on the root tool of the
    /// key when the text changes.
    /// </summary>
    public class TextBoxTool : ToolBase
    {
        #region Private member variables

        private const int DefaultWidth = 80;

        private string mText;

        #endregion

        public TextBoxTool(string key)
            : base(key)
        {
        }

        #region Public properties and events

        /// <summary>
        /// Raised on the root tool after its text changed; the sender is the tool.
        /// </summary>
        public event ToolEventHandler ToolValueChanged;

        /// <summary>
        /// The text in the box (shared by every tool of this key).
        /// </summary>
        public string Text
        {
            get { return RootText.mText ?? string.Empty; }
            set { RootText.SetText(value); }
        }

        #endregion

        #region Internal members

        private TextBoxTool RootText
        {
            get { return Root as TextBoxTool ?? this; }
        }

        internal override void MergeStateInto(ToolBase root)
        {
            TextBoxTool rootText = root as TextBoxTool;
            if (rootText != null && rootText.mText == null)
            {
                rootText.mText = mText;
            }
        }

        internal override ToolStripItem CreateItem(ToolItemBinding binding)
        {
            ToolStripTextBox box = new ToolStripTextBox();
            box.AutoSize = false;
            box.KeyDown += (sender, e) =>
            {
                if (e.KeyCode == Keys.Enter)
                {
                    Commit(binding, box);
                    e.SuppressKeyPress = true;
                }
            };
            box.Leave += (sender, e) => Commit(binding, box);

            if (binding.Place != ToolPlace.Menu)
            {
                binding.Label = new ToolStripLabel();
            }

            return box;
        }

        internal override void UpdateItem(ToolItemBinding binding)
        {
            ApplyState(binding);

            ToolStripTextBox box = (ToolStripTextBox)binding.Item;
            if (box.Text != Text)
            {
                box.Text = Text;
            }

            ComboBoxTool.SetBoxWidth(box, ComboBoxTool.ItemWidth(this, DefaultWidth));
        }

        private void Commit(ToolItemBinding binding, ToolStripTextBox box)
        {
            if (!binding.Updating && box.Text != Text)
            {
                RootText.SetText(box.Text);
            }
        }

        private void SetText(string text)
        {
            if (string.Equals(mText ?? string.Empty, text ?? string.Empty, StringComparison.Ordinal))
            {
                mText = text;
                return;
            }

            mText = text;
            OnPropsChanged();

            ToolEventHandler handler = ToolValueChanged;
            if (handler != null)
            {
                handler(this, new ToolEventArgs(this));
            }
        }

        #endregion
    }
}
