// Stand-in for the Infragistics tools ButtonTool and StateButtonTool (namespace
// Infragistics.Win.UltraWinToolbars): a push button, and a toggle button that option sets group
// into radio buttons. Written from the callers in this project; only the members they use.
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
    /// <summary>
    /// A button; clicking it raises the manager's ToolClick.
    /// </summary>
    public class ButtonTool : ToolBase
    {
        public ButtonTool(string key)
            : base(key)
        {
        }
    }

    /// <summary>
    /// A button that stays down while <see cref="Checked"/>. Clicking it toggles Checked and
    /// raises the manager's ToolClick; setting Checked from code raises ToolClick too when the
    /// value changes. The buttons of one <see cref="OptionSet"/> (same OptionSetKey) are radio
    /// buttons: checking one unchecks the others, and a set that does not allow all up keeps its
    /// checked button down.
    /// </summary>
    public class StateButtonTool : ToolBase
    {
        #region Private member variables

        private bool mChecked;
        private bool mCheckedSet;
        private string mOptionSetKey;

        #endregion

        #region Constructors

        /// <param name="key">The tool's key.</param>
        /// <param name="optionSetKey">The key of the option set the button belongs to; empty for
        /// a button that toggles on its own.</param>
        public StateButtonTool(string key, string optionSetKey)
            : base(key)
        {
            mOptionSetKey = optionSetKey;
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Whether the button is down; shared by every tool of this key.
        /// </summary>
        public bool Checked
        {
            get { return RootState.mChecked; }
            set { RootState.SetChecked(value, false); }
        }

        /// <summary>
        /// The key of the option set the button belongs to; empty for none.
        /// </summary>
        public string OptionSetKey
        {
            get { return mOptionSetKey; }
            set { mOptionSetKey = value; }
        }

        #endregion

        #region Internal members

        private StateButtonTool RootState
        {
            get { return Root as StateButtonTool ?? this; }
        }

        internal override void MergeStateInto(ToolBase root)
        {
            StateButtonTool rootState = root as StateButtonTool;
            if (rootState != null && mCheckedSet && !rootState.mCheckedSet)
            {
                rootState.mChecked = mChecked;
                rootState.mCheckedSet = true;
            }
        }

        internal override ToolStripItem CreateItem(ToolItemBinding binding)
        {
            ToolStripItem item = base.CreateItem(binding);
            ToolStripButton button = item as ToolStripButton;
            if (button != null)
            {
                button.CheckOnClick = false;
            }

            return item;
        }

        internal override void UpdateItem(ToolItemBinding binding)
        {
            base.UpdateItem(binding);

            ToolStripButton button = binding.Item as ToolStripButton;
            if (button != null)
            {
                button.Checked = Checked;
            }

            ToolStripMenuItem menuItem = binding.Item as ToolStripMenuItem;
            if (menuItem != null)
            {
                menuItem.Checked = Checked;
            }
        }

        internal override void OnUserClick(UltraToolbarsManager manager)
        {
            SetChecked(!mChecked, true);
        }

        /// <summary>
        /// Sets the state of this root tool. Checking a button of an option set unchecks the
        /// others of the set (without events); unchecking the checked button of a set that does
        /// not allow all up leaves it checked. ToolClick is raised when the state changed, and
        /// for a user's click even when it did not.
        /// </summary>
        private void SetChecked(bool value, bool userClick)
        {
            UltraToolbarsManager manager = Manager;
            bool changed = value != mChecked;

            if (changed && !value && !string.IsNullOrEmpty(mOptionSetKey) && manager != null)
            {
                OptionSet optionSet = manager.OptionSets[mOptionSetKey];
                if (optionSet != null && !optionSet.AllowAllUp)
                {
                    changed = false;
                }
            }

            if (changed)
            {
                if (value && !string.IsNullOrEmpty(mOptionSetKey) && manager != null)
                {
                    foreach (ToolBase tool in manager.Tools)
                    {
                        StateButtonTool other = tool as StateButtonTool;
                        if (other != null && other != this && other.mChecked && other.mOptionSetKey == mOptionSetKey)
                        {
                            other.mChecked = false;
                            manager.RefreshTool(other.Key);
                        }
                    }
                }

                mChecked = value;
                OnPropsChanged();
            }

            mCheckedSet = true;

            if (manager != null && (changed || userClick))
            {
                manager.RaiseToolClick(this);
            }
        }

        /// <summary>
        /// Unchecks the button even in a set that does not allow all up (the option set's
        /// SelectedTool set to null); raises ToolClick when it was checked.
        /// </summary>
        internal void Uncheck()
        {
            if (mChecked)
            {
                mChecked = false;
                OnPropsChanged();
                UltraToolbarsManager manager = Manager;
                if (manager != null)
                {
                    manager.RaiseToolClick(this);
                }
            }
        }

        #endregion
    }
}
