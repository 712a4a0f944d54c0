// Stand-in for the Infragistics toolbar types of namespace Infragistics.Win.UltraWinToolbars
// (UltraToolbar, UltraToolbarSettings, UltraToolbarsCollection): toolbars docked in a manager's
// dock areas. Written from the callers in this project; only the members they use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
    /// <summary>
    /// A toolbar, shown as a tool strip in the manager's dock area of its
    /// <see cref="DockedPosition"/>; toolbars of one area are ordered by row, then column.
    /// </summary>
    public class UltraToolbar : IToolsOwner
    {
        #region Private member variables

        private readonly ToolsCollection mTools;
        private readonly UltraToolbarSettings mSettings = new UltraToolbarSettings();
        private bool mVisible = true;

        #endregion

        public UltraToolbar(string key)
        {
            Key = key;
            mTools = new ToolsCollection(this);
        }

        #region Public properties

        public string Key { get; private set; }

        /// <summary>
        /// The toolbar's name (its strip's accessible name).
        /// </summary>
        public string Text { get; set; }

        public bool Visible
        {
            get { return mVisible; }
            set
            {
                mVisible = value;
                UltraToolbarsDockArea area = Strip != null ? Strip.Parent as UltraToolbarsDockArea : null;
                if (area != null)
                {
                    area.UpdateExtent();
                }
            }
        }

        /// <summary>
        /// The edge the toolbar docks to; the top by default.
        /// </summary>
        public DockedPosition DockedPosition { get; set; }

        public int DockedRow { get; set; }

        public int DockedColumn { get; set; }

        /// <summary>
        /// The tools of the toolbar, placements of the manager's tools.
        /// </summary>
        public ToolsCollection NonInheritedTools
        {
            get { return mTools; }
        }

        public UltraToolbarSettings Settings
        {
            get { return mSettings; }
        }

        #endregion

        #region Internal members

        internal UltraToolbarsManager Manager { get; set; }

        UltraToolbarsManager IToolsOwner.Manager
        {
            get { return Manager; }
        }

        /// <summary>
        /// The strip showing the toolbar, while shown.
        /// </summary>
        internal ToolStrip Strip { get; set; }

        #endregion
    }

    /// <summary>
    /// The settings of one toolbar.
    /// </summary>
    public class UltraToolbarSettings
    {
        /// <summary>
        /// Whether the toolbar takes the whole width of its row; docked toolbars always do
        /// here.
        /// </summary>
        public DefaultableBoolean FillEntireRow { get; set; }
    }

    /// <summary>
    /// The toolbars of a manager, found by key.
    /// </summary>
    public class UltraToolbarsCollection : IEnumerable<UltraToolbar>
    {
        private readonly UltraToolbarsManager mManager;
        private readonly List<UltraToolbar> mToolbars = new List<UltraToolbar>();

        internal UltraToolbarsCollection(UltraToolbarsManager manager)
        {
            mManager = manager;
        }

        /// <summary>
        /// The toolbar with the key, or null.
        /// </summary>
        public UltraToolbar this[string key]
        {
            get { return mToolbars.Find(t => t.Key == key); }
        }

        public void AddRange(UltraToolbar[] toolbars)
        {
            if (toolbars == null) throw new ArgumentNullException("toolbars");

            foreach (UltraToolbar toolbar in toolbars)
            {
                if (this[toolbar.Key] != null)
                {
                    throw new ArgumentException("The toolbars manager already has a toolbar with the key '" + toolbar.Key + "'.", "toolbars");
                }

                toolbar.Manager = mManager;
                mToolbars.Add(toolbar);
            }

            mManager.OnStructureChanged();
        }

        public IEnumerator<UltraToolbar> GetEnumerator()
        {
            return mToolbars.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return mToolbars.GetEnumerator();
        }
    }

    /// <summary>
    /// Settings of all the toolbars of a manager.
    /// </summary>
    public class ToolbarSettings
    {
        /// <summary>
        /// Kept for the designer code (it made the designer write these settings).
        /// </summary>
        public bool ForceSerialization { get; set; }

        /// <summary>
        /// Whether the user may customize toolbars; toolbars are fixed here.
        /// </summary>
        public DefaultableBoolean AllowCustomize { get; set; }

        /// <summary>
        /// Whether the user may float toolbars; toolbars stay docked here.
        /// </summary>
        public DefaultableBoolean AllowFloating { get; set; }

        /// <summary>
        /// Whether the user may hide toolbars; only code hides them here.
        /// </summary>
        public DefaultableBoolean AllowHiding { get; set; }

        /// <summary>
        /// The look of the toolbars; its BackColor colours their strips.
        /// </summary>
        public Appearance Appearance { get; set; }

        /// <summary>
        /// The handle at the start of a toolbar; none is drawn here.
        /// </summary>
        public GrabHandleStyle GrabHandleStyle { get; set; }
    }

    /// <summary>
    /// Settings of all the menus of a manager.
    /// </summary>
    public class MenuSettings
    {
        /// <summary>
        /// Kept for the designer code (it made the designer write these settings).
        /// </summary>
        public bool ForceSerialization { get; set; }
    }
}
