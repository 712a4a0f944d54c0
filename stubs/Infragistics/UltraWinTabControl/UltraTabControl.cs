// Stand-in for the Infragistics control UltraTabControl (namespace
// Infragistics.Win.UltraWinTabControl) with its tabs and pages: a row of tab buttons over a stack
// of pages of which the active one shows. Pages are direct children of the tab control, so a
// control on a page finds the tab control as Parent.Parent. Written from the callers in this
// project; only the members they use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTabControl
{
    /// <summary>
    /// Handles <see cref="UltraTabControl.SelectedTabChanged"/>.
    /// </summary>
    public delegate void SelectedTabChangedEventHandler(object sender, SelectedTabChangedEventArgs e);

    /// <summary>
    /// The tab that became active.
    /// </summary>
    public class SelectedTabChangedEventArgs : EventArgs
    {
        public SelectedTabChangedEventArgs(UltraTab tab)
        {
            Tab = tab;
        }

        public UltraTab Tab { get; private set; }
    }

    /// <summary>
    /// The drawing style of a tab control.
    /// </summary>
    public enum UltraTabControlStyle
    {
        Default,
        Office2013
    }

    /// <summary>
    /// One tab: its key, its caption and the page it shows.
    /// </summary>
    public class UltraTab
    {
        #region Private member variables

        private string mText;
        private UltraTabPageControl mTabPage;

        #endregion

        #region Public properties

        public string Key { get; set; }

        /// <summary>
        /// The caption on the tab; without one, the key.
        /// </summary>
        public string Text
        {
            get { return mText; }
            set
            {
                mText = value;
                if (Button != null)
                {
                    Button.Text = TextResolved;
                }
            }
        }

        /// <summary>
        /// The page the tab shows when active.
        /// </summary>
        public UltraTabPageControl TabPage
        {
            get { return mTabPage; }
            set
            {
                mTabPage = value;
                if (Control != null)
                {
                    Control.ShowActivePage();
                }
            }
        }

        /// <summary>
        /// Names the sub-objects whose localised resources the designer applies; kept for the
        /// designer code, it has no effect here.
        /// </summary>
        public string ForceApplyResources { get; set; }

        #endregion

        #region Internal members

        internal UltraTabControl Control { get; set; }

        internal ToolStripButton Button { get; set; }

        internal string TextResolved
        {
            get { return string.IsNullOrEmpty(mText) ? (Key ?? string.Empty) : mText; }
        }

        #endregion
    }

    /// <summary>
    /// The page of one tab; it fills the tab control below the tab row.
    /// </summary>
    public class UltraTabPageControl : Panel
    {
    }

    /// <summary>
    /// The page whose controls every tab shares. No control here uses one, so it stays hidden.
    /// </summary>
    public class UltraTabSharedControlsPage : Panel
    {
        public UltraTabSharedControlsPage()
        {
            Visible = false;
        }
    }

    /// <summary>
    /// The tabs of an <see cref="UltraTabControl"/>, in display order.
    /// </summary>
    public class UltraTabsCollection : IEnumerable<UltraTab>
    {
        private readonly UltraTabControl mOwner;
        private readonly List<UltraTab> mTabs = new List<UltraTab>();

        internal UltraTabsCollection(UltraTabControl owner)
        {
            mOwner = owner;
        }

        public void AddRange(UltraTab[] tabs)
        {
            if (tabs == null) throw new ArgumentNullException("tabs");

            foreach (UltraTab tab in tabs)
            {
                mTabs.Add(tab);
                mOwner.OnTabAdded(tab);
            }
        }

        public IEnumerator<UltraTab> GetEnumerator()
        {
            return mTabs.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return mTabs.GetEnumerator();
        }
    }

    /// <summary>
    /// A row of tabs above the page of the active tab. The first tab added becomes active;
    /// clicking another tab activates it and raises <see cref="SelectedTabChanged"/>.
    /// </summary>
    public class UltraTabControl : Control, ISupportInitialize
    {
        #region Private member variables

        private readonly UltraTabsCollection mTabs;
        private readonly ToolStrip mTabRow;
        private UltraTab mActiveTab;
        private UltraTabSharedControlsPage mSharedControlsPage;

        #endregion

        #region Constructors

        public UltraTabControl()
        {
            mTabs = new UltraTabsCollection(this);

            mTabRow = new ToolStrip();
            mTabRow.Dock = DockStyle.None;
            mTabRow.GripStyle = ToolStripGripStyle.Hidden;
            mTabRow.CanOverflow = false;
            mTabRow.RenderMode = ToolStripRenderMode.System;
            Controls.Add(mTabRow);
        }

        #endregion

        #region Public properties and events

        /// <summary>
        /// Raised after another tab becomes active.
        /// </summary>
        public event SelectedTabChangedEventHandler SelectedTabChanged;

        public UltraTabsCollection Tabs
        {
            get { return mTabs; }
        }

        /// <summary>
        /// The tab whose page shows, or null before any tab is added.
        /// </summary>
        public UltraTab ActiveTab
        {
            get { return mActiveTab; }
        }

        public UltraTabSharedControlsPage SharedControlsPage
        {
            get { return mSharedControlsPage; }
            set
            {
                mSharedControlsPage = value;
                if (value != null)
                {
                    value.Visible = false;
                }
            }
        }

        public UltraTabControlStyle Style { get; set; }

        /// <summary>
        /// How many tabs share the row; all tabs are on one row here.
        /// </summary>
        public int TabsPerRow { get; set; }

        #endregion

        #region ISupportInitialize

        public void BeginInit()
        {
            SuspendLayout();
        }

        public void EndInit()
        {
            ShowActivePage();
            ResumeLayout();
        }

        #endregion

        #region Internal members

        internal void OnTabAdded(UltraTab tab)
        {
            tab.Control = this;

            ToolStripButton button = new ToolStripButton(tab.TextResolved);
            button.DisplayStyle = ToolStripItemDisplayStyle.Text;
            button.Click += (sender, e) => SelectTab(tab);
            tab.Button = button;
            mTabRow.Items.Add(button);

            if (mActiveTab == null)
            {
                SelectTab(tab);
            }
            else
            {
                ShowActivePage();
            }
        }

        /// <summary>
        /// Shows the active tab's page and hides every other page.
        /// </summary>
        internal void ShowActivePage()
        {
            UltraTabPageControl activePage = mActiveTab != null ? mActiveTab.TabPage : null;
            foreach (Control child in Controls)
            {
                if (child is UltraTabPageControl)
                {
                    child.Visible = child == activePage;
                }
            }

            foreach (UltraTab tab in mTabs)
            {
                tab.Button.Checked = tab == mActiveTab;
            }

            PerformLayout();
        }

        #endregion

        #region Protected overrides

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);

            Rectangle area = DisplayRectangle;
            int rowHeight = mTabRow.PreferredSize.Height;
            mTabRow.SetBounds(area.X, area.Y, area.Width, rowHeight);

            Rectangle pageBounds = new Rectangle(area.X, area.Y + rowHeight, area.Width, Math.Max(0, area.Height - rowHeight));
            foreach (Control child in Controls)
            {
                if (child is UltraTabPageControl)
                {
                    if (child.Dock != DockStyle.None)
                    {
                        child.Dock = DockStyle.None;
                    }

                    child.Bounds = pageBounds;
                }
            }
        }

        protected virtual void OnSelectedTabChanged(SelectedTabChangedEventArgs e)
        {
            SelectedTabChangedEventHandler handler = SelectedTabChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion

        #region Private methods

        private void SelectTab(UltraTab tab)
        {
            if (tab == mActiveTab)
            {
                return;
            }

            mActiveTab = tab;
            ShowActivePage();
            OnSelectedTabChanged(new SelectedTabChangedEventArgs(tab));
        }

        #endregion
    }
}
