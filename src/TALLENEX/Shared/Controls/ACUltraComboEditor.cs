namespace TALLENEX.Shared.Controls
{
    // Inside the namespace, so that namespaces of TALLENEX.Shared (Color, ...) cannot hide these
    // types.
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Forms;
    using Infragistics.Win;

    /// <summary>
    /// The combo box of the applications. Its entries are <see cref="ValueListItem"/>s: the list
    /// shows their texts and <see cref="Value"/> is the picked entry's data value.
    /// <see cref="ValueChanged"/> is raised whenever Value changes, whether the user or code
    /// changed it; <see cref="ComboBox.SelectionChangeCommitted"/> only when the user picks an
    /// entry.
    /// </summary>
    public class ACUltraComboEditor : ComboBox, ISupportInitialize
    {
        #region Private member variables

        private readonly ValueList mValueList = new ValueList();
        private ValueListSortStyle mSortStyle = ValueListSortStyle.None;
        private Infragistics.Win.DropDownStyle mDropDownStyle = Infragistics.Win.DropDownStyle.Default;
        private UIElementBorderStyle mBorderStyle = UIElementBorderStyle.Default;
        private bool mInitializing;
        private bool mRefreshing;
        private bool mSorting;
        /// <summary>
        /// Value when ValueChanged was last raised (or the editor was made).
        /// </summary>
        private object mLastValue;

        #endregion

        #region Constructor

        public ACUltraComboEditor()
        {
            mValueList.ItemsChanged += ValueList_ItemsChanged;
        }

        #endregion

        #region Public properties

        /// <summary>
        /// The entries of the list, in the order shown.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new ValueListItemsCollection Items
        {
            get { return mValueList.ValueListItems; }
        }

        /// <summary>
        /// The picked entry, or null.
        /// </summary>
        [Browsable(false)]
        public new ValueListItem SelectedItem
        {
            get { return base.SelectedItem as ValueListItem; }
            set { base.SelectedItem = value; }
        }

        /// <summary>
        /// The data value of the picked entry; in a box that takes typed text, the text when it
        /// names no entry; null when there is neither. Setting it picks the first entry with that
        /// data value (none when no entry has it).
        /// </summary>
        [Browsable(false)]
        public object Value
        {
            get { return CurrentValue(); }
            set
            {
                ValueListItem item = value == null ? null : mValueList.FindByDataValue(value);
                if (item != null)
                {
                    base.SelectedIndex = base.Items.IndexOf(item);
                }
                else
                {
                    base.SelectedIndex = -1;
                    if (base.DropDownStyle != ComboBoxStyle.DropDownList)
                    {
                        Text = value == null ? string.Empty : value.ToString();
                    }
                }

                RaiseValueChangedIfChanged();
            }
        }

        /// <summary>
        /// Whether the box takes typed text (Default) or only picks from its list (DropDownList).
        /// </summary>
        [DefaultValue(Infragistics.Win.DropDownStyle.Default)]
        public new Infragistics.Win.DropDownStyle DropDownStyle
        {
            get { return mDropDownStyle; }
            set
            {
                mDropDownStyle = value;
                base.DropDownStyle = value == Infragistics.Win.DropDownStyle.DropDownList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
            }
        }

        /// <summary>
        /// The order of the entries: as added (None), or by their texts (Ascending), which the
        /// entries themselves then follow, so an index is the same in <see cref="Items"/> and in
        /// the list shown.
        /// </summary>
        [DefaultValue(ValueListSortStyle.None)]
        public ValueListSortStyle SortStyle
        {
            get { return mSortStyle; }
            set
            {
                mSortStyle = value;
                SortItems();
            }
        }

        /// <summary>
        /// The border: the box is drawn flat unless this is Default.
        /// </summary>
        [DefaultValue(UIElementBorderStyle.Default)]
        public UIElementBorderStyle BorderStyle
        {
            get { return mBorderStyle; }
            set
            {
                mBorderStyle = value;
                FlatStyle = value == UIElementBorderStyle.Default ? FlatStyle.Standard : FlatStyle.Flat;
            }
        }

        /// <summary>
        /// The drawing style of the box; kept for the designer code, the box is drawn in the
        /// WinForms style.
        /// </summary>
        [DefaultValue(EmbeddableElementDisplayStyle.Default)]
        public EmbeddableElementDisplayStyle DisplayStyle { get; set; }

        /// <summary>
        /// The column of a data binding that the box stands for; kept for the binding code of the
        /// forms, the box itself does not use it.
        /// </summary>
        [DefaultValue(null)]
        public string BindingColumnName { get; set; }

        #endregion

        #region Events

        /// <summary>
        /// Raised after <see cref="Value"/> has changed, by the user or by code.
        /// </summary>
        public event EventHandler ValueChanged;

        protected virtual void OnValueChanged(EventArgs e)
        {
            EventHandler handler = ValueChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion

        #region ISupportInitialize

        /// <summary>
        /// Holds the list while the designer code fills it.
        /// </summary>
        public void BeginInit()
        {
            mInitializing = true;
        }

        public void EndInit()
        {
            mInitializing = false;
            SortItems();
            RefreshItems();
        }

        #endregion

        #region Protected overrides

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (!mRefreshing)
            {
                RaiseValueChangedIfChanged();
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (!mRefreshing && base.DropDownStyle != ComboBoxStyle.DropDownList)
            {
                RaiseValueChangedIfChanged();
            }
        }

        #endregion

        #region Private methods

        private object CurrentValue()
        {
            ValueListItem item = SelectedItem;
            if (item != null)
            {
                return item.DataValue;
            }

            if (base.DropDownStyle != ComboBoxStyle.DropDownList && !string.IsNullOrEmpty(Text))
            {
                return Text;
            }

            return null;
        }

        private void RaiseValueChangedIfChanged()
        {
            object value = CurrentValue();
            if (!Equals(value, mLastValue))
            {
                mLastValue = value;
                OnValueChanged(EventArgs.Empty);
            }
        }

        private void ValueList_ItemsChanged(object sender, EventArgs e)
        {
            if (mSorting || mInitializing) return;

            SortItems();
            RefreshItems();
        }

        /// <summary>
        /// Puts the entries in the order of their texts when SortStyle asks for it.
        /// </summary>
        private void SortItems()
        {
            if (mSortStyle != ValueListSortStyle.Ascending || mSorting) return;

            ValueListItem[] sorted = mValueList.ValueListItems.OrderBy(i => i.DisplayText, StringComparer.CurrentCulture).ToArray();
            if (sorted.SequenceEqual(mValueList.ValueListItems)) return;

            mSorting = true;
            try
            {
                mValueList.ValueListItems.Clear();
                mValueList.ValueListItems.AddRange(sorted);
            }
            finally
            {
                mSorting = false;
            }

            RefreshItems();
        }

        /// <summary>
        /// Shows the entries, keeping the picked data value picked when an entry still has it.
        /// </summary>
        private void RefreshItems()
        {
            if (mInitializing) return;

            object value = CurrentValue();
            mRefreshing = true;
            try
            {
                BeginUpdate();
                base.Items.Clear();
                foreach (ValueListItem item in mValueList.ValueListItems)
                {
                    base.Items.Add(item);
                }

                ValueListItem selected = value == null ? null : mValueList.FindByDataValue(value);
                base.SelectedIndex = selected == null ? -1 : base.Items.IndexOf(selected);
                EndUpdate();
            }
            finally
            {
                mRefreshing = false;
            }

            RaiseValueChangedIfChanged();
        }

        #endregion
    }
}
