namespace TALLENEX.Shared.Controls
{
    // Inside the namespace, so that namespaces of TALLENEX.Shared (Color, ...) cannot hide these
    // types.
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Infragistics.Win;
    using Appearance = Infragistics.Win.Appearance;

    /// <summary>
    /// A set of option buttons, one per entry of <see cref="Items"/> from the top down, of which
    /// one at most is checked (<see cref="CheckedIndex"/>).
    /// </summary>
    public class ACUltraOptionSet : Panel, ISupportInitialize
    {
        #region Private member variables

        private readonly ValueList mValueList = new ValueList();
        private readonly List<RadioButton> mButtons = new List<RadioButton>();
        private Appearance mAppearance;
        private UIElementBorderStyle mBorderStyle = UIElementBorderStyle.Default;
        private int mCheckedIndex = -1;
        private bool mInitializing;
        private bool mUpdatingButtons;

        #endregion

        public ACUltraOptionSet()
        {
            mValueList.ItemsChanged += ValueList_ItemsChanged;
            base.BorderStyle = AppearanceHelper.ToBorderStyle(mBorderStyle);
        }

        #region Public properties

        /// <summary>
        /// The entries, one option button each, with the entry's text.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ValueListItemsCollection Items
        {
            get { return mValueList.ValueListItems; }
        }

        /// <summary>
        /// The position of the checked entry in <see cref="Items"/>, or -1 when none is checked.
        /// Setting it checks that entry (none for a position outside the entries).
        /// </summary>
        [DefaultValue(-1)]
        public int CheckedIndex
        {
            get { return mCheckedIndex; }
            set
            {
                int index = value >= 0 && value < mValueList.ValueListItems.Count ? value : -1;
                if (index == mCheckedIndex) return;

                mCheckedIndex = index;
                UpdateChecks();
            }
        }

        /// <summary>
        /// The colours and font of the set; unset parts keep the set's own.
        /// </summary>
        [DefaultValue(null)]
        public Appearance Appearance
        {
            get { return mAppearance; }
            set
            {
                mAppearance = value;
                AppearanceHelper.Apply(this, value);
            }
        }

        /// <summary>
        /// The border round the set: none, a single line, or the sunken default.
        /// </summary>
        [DefaultValue(UIElementBorderStyle.Default)]
        public new UIElementBorderStyle BorderStyle
        {
            get { return mBorderStyle; }
            set
            {
                mBorderStyle = value;
                base.BorderStyle = AppearanceHelper.ToBorderStyle(value);
            }
        }

        #endregion

        #region ISupportInitialize

        /// <summary>
        /// Holds the buttons while the designer code fills the entries.
        /// </summary>
        public void BeginInit()
        {
            mInitializing = true;
        }

        public void EndInit()
        {
            mInitializing = false;
            CreateButtons();
        }

        #endregion

        #region Private methods

        private void ValueList_ItemsChanged(object sender, EventArgs e)
        {
            if (mInitializing) return;

            if (mCheckedIndex >= mValueList.ValueListItems.Count)
            {
                mCheckedIndex = -1;
            }

            CreateButtons();
        }

        /// <summary>
        /// Makes an option button per entry, stacked from the top.
        /// </summary>
        private void CreateButtons()
        {
            SuspendLayout();
            foreach (RadioButton button in mButtons)
            {
                Controls.Remove(button);
                button.Dispose();
            }

            mButtons.Clear();

            int top = 2;
            for (int i = 0; i < mValueList.ValueListItems.Count; i++)
            {
                RadioButton button = new RadioButton();
                button.Text = mValueList.ValueListItems[i].DisplayText;
                button.AutoSize = true;
                button.Location = new Point(2, top);
                button.BackColor = Color.Transparent;
                button.CheckedChanged += Button_CheckedChanged;
                top += button.PreferredSize.Height + 2;
                mButtons.Add(button);
                Controls.Add(button);
            }

            UpdateChecks();
            ResumeLayout(true);
        }

        private void UpdateChecks()
        {
            mUpdatingButtons = true;
            try
            {
                for (int i = 0; i < mButtons.Count; i++)
                {
                    mButtons[i].Checked = i == mCheckedIndex;
                    // Tab reaches the set through its checked button, or its first one.
                    mButtons[i].TabStop = i == Math.Max(mCheckedIndex, 0);
                }
            }
            finally
            {
                mUpdatingButtons = false;
            }
        }

        private void Button_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton button = (RadioButton)sender;
            if (mUpdatingButtons || !button.Checked) return;

            CheckedIndex = mButtons.IndexOf(button);
        }

        #endregion
    }
}
