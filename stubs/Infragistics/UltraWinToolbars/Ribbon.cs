// Stand-in for the Infragistics ribbon types of namespace Infragistics.Win.UltraWinToolbars
// (Ribbon, RibbonTab, RibbonGroup, ApplicationMenu, ApplicationMenuArea, QuickAccessToolbar and
// their collections): what the designer puts on a form's ribbon. Written from the callers in this
// project; only the members they use. The manager shows it (see RibbonView).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace Infragistics.Win.UltraWinToolbars
{
    /// <summary>
    /// The ribbon of a toolbars manager: tabs of tool groups, the application menu and the quick
    /// access toolbar.
    /// </summary>
    public class Ribbon
    {
        #region Private member variables

        private readonly UltraToolbarsManager mManager;
        private readonly RibbonTabCollection mTabs;
        private readonly ApplicationMenu mApplicationMenu;
        private readonly QuickAccessToolbar mQuickAccessToolbar;
        private Image mApplicationMenuButtonImage;
        private bool mVisible;

        #endregion

        internal Ribbon(UltraToolbarsManager manager)
        {
            mManager = manager;
            mTabs = new RibbonTabCollection(this);
            mApplicationMenu = new ApplicationMenu(this);
            mQuickAccessToolbar = new QuickAccessToolbar(this);
        }

        #region Public properties

        public ApplicationMenu ApplicationMenu
        {
            get { return mApplicationMenu; }
        }

        /// <summary>
        /// The picture on the button that opens the application menu.
        /// </summary>
        public Image ApplicationMenuButtonImage
        {
            get { return mApplicationMenuButtonImage; }
            set
            {
                mApplicationMenuButtonImage = value;
                mManager.OnStructureChanged();
            }
        }

        /// <summary>
        /// The ribbon's tabs, in order.
        /// </summary>
        public RibbonTabCollection NonInheritedRibbonTabs
        {
            get { return mTabs; }
        }

        public QuickAccessToolbar QuickAccessToolbar
        {
            get { return mQuickAccessToolbar; }
        }

        /// <summary>
        /// Whether the ribbon shows (at the top of the manager's container).
        /// </summary>
        public bool Visible
        {
            get { return mVisible; }
            set
            {
                mVisible = value;
                mManager.OnStructureChanged();
            }
        }

        #endregion

        internal UltraToolbarsManager Manager
        {
            get { return mManager; }
        }
    }

    /// <summary>
    /// A tab of the ribbon, holding groups of tools.
    /// </summary>
    public class RibbonTab
    {
        private readonly RibbonGroupCollection mGroups;

        public RibbonTab(string key)
        {
            Key = key;
            mGroups = new RibbonGroupCollection(this);
        }

        public string Key { get; private set; }

        /// <summary>
        /// The caption on the tab; without one, the key in words.
        /// </summary>
        public string Caption { get; set; }

        public RibbonGroupCollection Groups
        {
            get { return mGroups; }
        }

        internal Ribbon Ribbon { get; set; }

        internal UltraToolbarsManager Manager
        {
            get { return Ribbon != null ? Ribbon.Manager : null; }
        }

        internal string CaptionResolved
        {
            get { return string.IsNullOrEmpty(Caption) ? ToolBase.KeyInWords(Key) : Caption; }
        }
    }

    /// <summary>
    /// A captioned group of tools on a ribbon tab.
    /// </summary>
    public class RibbonGroup : IToolsOwner
    {
        private readonly ToolsCollection mTools;

        public RibbonGroup(string key)
        {
            Key = key;
            mTools = new ToolsCollection(this);
        }

        public string Key { get; private set; }

        /// <summary>
        /// The caption under the group; without one, the key in words.
        /// </summary>
        public string Caption { get; set; }

        /// <summary>
        /// Where the tools sit when the caption is wider than they are.
        /// </summary>
        public RibbonGroupLayoutAlignment LayoutAlignment { get; set; }

        /// <summary>
        /// The tools of the group, placements of the manager's tools.
        /// </summary>
        public ToolsCollection Tools
        {
            get { return mTools; }
        }

        internal RibbonTab Tab { get; set; }

        UltraToolbarsManager IToolsOwner.Manager
        {
            get { return Tab != null ? Tab.Manager : null; }
        }

        internal string CaptionResolved
        {
            get { return string.IsNullOrEmpty(Caption) ? ToolBase.KeyInWords(Key) : Caption; }
        }
    }

    /// <summary>
    /// The tabs of a ribbon, in order.
    /// </summary>
    public class RibbonTabCollection : IEnumerable<RibbonTab>
    {
        private readonly Ribbon mRibbon;
        private readonly List<RibbonTab> mTabs = new List<RibbonTab>();

        internal RibbonTabCollection(Ribbon ribbon)
        {
            mRibbon = ribbon;
        }

        public void AddRange(RibbonTab[] tabs)
        {
            if (tabs == null) throw new ArgumentNullException("tabs");

            foreach (RibbonTab tab in tabs)
            {
                tab.Ribbon = mRibbon;
                mTabs.Add(tab);
            }

            mRibbon.Manager.OnStructureChanged();
        }

        internal int Count
        {
            get { return mTabs.Count; }
        }

        public IEnumerator<RibbonTab> GetEnumerator()
        {
            return mTabs.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return mTabs.GetEnumerator();
        }
    }

    /// <summary>
    /// The groups of a ribbon tab, in order.
    /// </summary>
    public class RibbonGroupCollection : IEnumerable<RibbonGroup>
    {
        private readonly RibbonTab mTab;
        private readonly List<RibbonGroup> mGroups = new List<RibbonGroup>();

        internal RibbonGroupCollection(RibbonTab tab)
        {
            mTab = tab;
        }

        public void AddRange(RibbonGroup[] groups)
        {
            if (groups == null) throw new ArgumentNullException("groups");

            foreach (RibbonGroup group in groups)
            {
                group.Tab = mTab;
                mGroups.Add(group);
            }

            if (mTab.Manager != null)
            {
                mTab.Manager.OnStructureChanged();
            }
        }

        public IEnumerator<RibbonGroup> GetEnumerator()
        {
            return mGroups.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return mGroups.GetEnumerator();
        }
    }

    /// <summary>
    /// The menu the ribbon's round button opens: its main tools on the left and a footer.
    /// </summary>
    public class ApplicationMenu
    {
        private readonly ApplicationMenuArea mToolAreaLeft;
        private readonly ApplicationMenuArea mFooterToolbar;

        internal ApplicationMenu(Ribbon ribbon)
        {
            mToolAreaLeft = new ApplicationMenuArea(ribbon);
            mFooterToolbar = new ApplicationMenuArea(ribbon);
        }

        /// <summary>
        /// The main tools of the menu.
        /// </summary>
        public ApplicationMenuArea ToolAreaLeft
        {
            get { return mToolAreaLeft; }
        }

        /// <summary>
        /// The tools at the foot of the menu.
        /// </summary>
        public ApplicationMenuArea FooterToolbar
        {
            get { return mFooterToolbar; }
        }
    }

    /// <summary>
    /// A part of the application menu holding tools.
    /// </summary>
    public class ApplicationMenuArea : IToolsOwner
    {
        private readonly Ribbon mRibbon;
        private readonly ToolsCollection mTools;

        internal ApplicationMenuArea(Ribbon ribbon)
        {
            mRibbon = ribbon;
            mTools = new ToolsCollection(this);
        }

        public ToolsCollection NonInheritedTools
        {
            get { return mTools; }
        }

        UltraToolbarsManager IToolsOwner.Manager
        {
            get { return mRibbon.Manager; }
        }
    }

    /// <summary>
    /// The small toolbar beside the application menu button.
    /// </summary>
    public class QuickAccessToolbar : IToolsOwner
    {
        private readonly Ribbon mRibbon;
        private readonly ToolsCollection mTools;

        internal QuickAccessToolbar(Ribbon ribbon)
        {
            mRibbon = ribbon;
            mTools = new ToolsCollection(this);
        }

        public ToolsCollection NonInheritedTools
        {
            get { return mTools; }
        }

        UltraToolbarsManager IToolsOwner.Manager
        {
            get { return mRibbon.Manager; }
        }
    }
}
