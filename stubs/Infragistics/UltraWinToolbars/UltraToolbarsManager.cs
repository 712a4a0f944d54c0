// Stand-in for the Infragistics component UltraToolbarsManager (namespace
// Infragistics.Win.UltraWinToolbars): the tools of a form or control, shown as a ribbon, toolbars
// and context menus made of WinForms tool strips. Written from the callers in this project; only
// the members they use.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
    /// <summary>
    /// Owns the tools (one root tool per key in <see cref="Tools"/>), the option sets, the ribbon
    /// and the toolbars, and shows them: the ribbon at the top of the container, toolbars in the
    /// <see cref="UltraToolbarsDockArea"/> of their edge (the dock areas given this manager, or
    /// made in <see cref="DockWithinContainer"/> when missing), popup menus as context menus of
    /// the controls given to <see cref="SetContextMenuUltra"/>. It (re)builds them at EndInit, and
    /// whenever tools, tabs, toolbars or dock areas are added outside BeginInit/EndInit.
    /// Clicking a tool raises <see cref="ToolClick"/>.
    /// </summary>
    public class UltraToolbarsManager : Component, ISupportInitialize, IToolsOwner
    {
        #region Private member variables

        private static readonly DockedPosition[] Positions =
        {
            DockedPosition.Top, DockedPosition.Bottom, DockedPosition.Left, DockedPosition.Right
        };

        private readonly RootToolsCollection mTools;
        private readonly OptionSetCollection mOptionSets;
        private readonly Ribbon mRibbon;
        private readonly UltraToolbarsCollection mToolbars;
        private readonly ToolbarSettings mToolbarSettings = new ToolbarSettings();
        private readonly MenuSettings mMenuSettings = new MenuSettings();
        private readonly List<UltraToolbarsDockArea> mDockAreas = new List<UltraToolbarsDockArea>();
        private readonly List<ToolItemBinding> mBindings = new List<ToolItemBinding>();
        private readonly List<ContextMenuStrip> mContextMenus = new List<ContextMenuStrip>();
        private ContainerControl mDockWithinContainer;
        private IUIElementDrawFilter mDrawFilter;
        private RibbonView mRibbonView;
        private int mInitializing;
        private int mPruneBindingsAt = 64;
        private bool mRebuilding;

        #endregion

        #region Constructors

        public UltraToolbarsManager()
        {
            mTools = new RootToolsCollection(this);
            mOptionSets = new OptionSetCollection(this);
            mRibbon = new Ribbon(this);
            mToolbars = new UltraToolbarsCollection(this);
        }

        public UltraToolbarsManager(IContainer container)
            : this()
        {
            if (container != null)
            {
                container.Add(this);
            }
        }

        #endregion

        #region Public properties and events

        /// <summary>
        /// Raised when a tool is clicked, and when a state button's Checked changes, by a click
        /// or from code (a button its option set unchecks in passing raises none). e.Tool is the
        /// root tool of the key.
        /// </summary>
        public event ToolClickEventHandler ToolClick;

        /// <summary>
        /// The root tools, one per key.
        /// </summary>
        public RootToolsCollection Tools
        {
            get { return mTools; }
        }

        public OptionSetCollection OptionSets
        {
            get { return mOptionSets; }
        }

        public Ribbon Ribbon
        {
            get { return mRibbon; }
        }

        public UltraToolbarsCollection Toolbars
        {
            get { return mToolbars; }
        }

        public ToolbarSettings ToolbarSettings
        {
            get { return mToolbarSettings; }
        }

        public MenuSettings MenuSettings
        {
            get { return mMenuSettings; }
        }

        /// <summary>
        /// The container whose edges the toolbars dock to; dock areas missing there are made in
        /// it.
        /// </summary>
        public ContainerControl DockWithinContainer
        {
            get { return mDockWithinContainer; }
            set
            {
                mDockWithinContainer = value;
                OnStructureChanged();
            }
        }

        /// <summary>
        /// Paints parts of the ribbon in place of their own drawing (the application menu
        /// button).
        /// </summary>
        public IUIElementDrawFilter DrawFilter
        {
            get { return mDrawFilter; }
            set
            {
                mDrawFilter = value;
                if (mRibbonView != null)
                {
                    mRibbonView.Invalidate(true);
                }
            }
        }

        /// <summary>
        /// Whether menus show all their tools at once; they always do here.
        /// </summary>
        public DefaultableBoolean AlwaysShowMenusExpanded { get; set; }

        /// <summary>
        /// How long a menu waits before showing the tools it holds back; menus hold none back
        /// here.
        /// </summary>
        public int ShowFullMenusDelay { get; set; }

        /// <summary>
        /// Kept for the designer code; it has no effect here.
        /// </summary>
        public int DesignerFlags { get; set; }

        /// <summary>
        /// The drawing style; the strips draw in the WinForms professional style here.
        /// </summary>
        public ToolbarStyle Style { get; set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Makes the popup menu tool of the key the control's context menu. Before it opens,
        /// BeforeToolDropdown is raised on that tool; a cancelled menu, or one with no entry
        /// showing, does not open.
        /// </summary>
        public void SetContextMenuUltra(Control control, string popupMenuToolKey)
        {
            if (control == null) throw new ArgumentNullException("control");

            ContextMenuStrip menu = new ContextMenuStrip();
            menu.Opening += (sender, e) =>
            {
                PopupMenuTool tool = mTools[popupMenuToolKey] as PopupMenuTool;
                e.Cancel = tool == null || !MenuBuilder.Open(this, tool, menu.Items);
            };
            mContextMenus.Add(menu);
            control.ContextMenuStrip = menu;
        }

        #endregion

        #region ISupportInitialize

        public void BeginInit()
        {
            mInitializing++;
        }

        /// <summary>
        /// Links the placements of each key to its root tool and shows the ribbon and toolbars.
        /// </summary>
        public void EndInit()
        {
            if (mInitializing > 0)
            {
                mInitializing--;
            }

            OnStructureChanged();
        }

        #endregion

        #region Internal members

        UltraToolbarsManager IToolsOwner.Manager
        {
            get { return this; }
        }

        internal void RegisterDockArea(UltraToolbarsDockArea area)
        {
            if (!mDockAreas.Contains(area))
            {
                mDockAreas.Add(area);
            }

            OnStructureChanged();
        }

        internal void UnregisterDockArea(UltraToolbarsDockArea area)
        {
            mDockAreas.Remove(area);
        }

        /// <summary>
        /// Rebuilds the ribbon and toolbars, unless the designer is still setting them up.
        /// </summary>
        internal void OnStructureChanged()
        {
            if (mInitializing == 0 && !mRebuilding)
            {
                Rebuild();
            }
        }

        /// <summary>
        /// Shows the current settings and state of the tools of the key on all their items.
        /// </summary>
        internal void RefreshTool(string key)
        {
            mBindings.RemoveAll(b => b.IsDisposed);

            List<Action> changed = new List<Action>();
            foreach (ToolItemBinding binding in mBindings.ToArray())
            {
                if (binding.Tool.Key == key && !binding.IsDisposed)
                {
                    binding.Refresh();
                    if (binding.Changed != null && !changed.Contains(binding.Changed))
                    {
                        changed.Add(binding.Changed);
                    }
                }
            }

            foreach (Action action in changed)
            {
                action();
            }
        }

        internal void RaiseToolClick(ToolBase tool)
        {
            ToolClickEventHandler handler = ToolClick;
            if (handler != null)
            {
                handler(this, new ToolClickEventArgs(tool));
            }
        }

        /// <summary>
        /// Makes an item showing the tool placement, kept up to date with the tool.
        /// </summary>
        /// <param name="changed">Run after the item changed (a container's new layout), or
        /// null.</param>
        internal ToolItemBinding CreateBinding(ToolBase tool, ToolPlace place, Action changed)
        {
            if (mBindings.Count >= mPruneBindingsAt)
            {
                // Menus make new items each time they open: forget the disposed ones now and
                // then.
                mBindings.RemoveAll(b => b.IsDisposed);
                mPruneBindingsAt = 2 * mBindings.Count + 64;
            }

            ToolItemBinding binding = new ToolItemBinding(this, tool, place, changed);
            mBindings.Add(binding);
            return binding;
        }

        /// <summary>
        /// The control of the name in the form (or container) that shows this manager's tools,
        /// or null.
        /// </summary>
        internal Control FindControl(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            List<Control> scopes = new List<Control>();
            if (mDockWithinContainer != null)
            {
                scopes.Add(mDockWithinContainer);
            }

            foreach (UltraToolbarsDockArea area in mDockAreas)
            {
                Control scope = (Control)area.FindForm() ?? area.Parent;
                if (scope != null)
                {
                    scopes.Add(scope);
                }
            }

            foreach (Control scope in scopes)
            {
                Control[] found = scope.Controls.Find(name, true);
                if (found.Length > 0)
                {
                    return found[0];
                }
            }

            return null;
        }

        #endregion

        #region Protected overrides

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (ContextMenuStrip menu in mContextMenus)
                {
                    menu.Dispose();
                }

                mContextMenus.Clear();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Links the placements to their root tools, then replaces the ribbon and toolbar strips
        /// by new ones in the dock areas.
        /// </summary>
        private void Rebuild()
        {
            mRebuilding = true;
            try
            {
                LinkPlacements();

                foreach (PopupControlContainerTool container in mTools.OfType<PopupControlContainerTool>())
                {
                    container.ReleaseFrame();
                }

                int selectedTab = 0;
                if (mRibbonView != null)
                {
                    selectedTab = mRibbonView.SelectedTabIndex;
                    mRibbonView.Dispose();
                    mRibbonView = null;
                }

                foreach (UltraToolbar toolbar in mToolbars)
                {
                    if (toolbar.Strip != null)
                    {
                        toolbar.Strip.Dispose();
                        toolbar.Strip = null;
                    }
                }

                Dictionary<DockedPosition, List<DockAreaContent>> contents = Positions.ToDictionary(p => p, p => new List<DockAreaContent>());
                if (mRibbon.Visible && mRibbon.NonInheritedRibbonTabs.Count > 0)
                {
                    mRibbonView = new RibbonView(this, selectedTab);
                    contents[DockedPosition.Top].Add(new DockAreaContent(mRibbonView, () => true));
                }

                foreach (UltraToolbar toolbar in mToolbars.OrderBy(t => t.DockedRow).ThenBy(t => t.DockedColumn))
                {
                    UltraToolbar shownToolbar = toolbar;
                    toolbar.Strip = CreateToolbarStrip(toolbar);
                    contents[toolbar.DockedPosition].Add(new DockAreaContent(toolbar.Strip, () => shownToolbar.Visible));
                }

                foreach (DockedPosition position in Positions)
                {
                    UltraToolbarsDockArea area = mDockAreas.FirstOrDefault(a => a.DockedPosition == position && !a.IsDisposed);
                    if (area == null && contents[position].Count > 0)
                    {
                        area = CreateDockArea(position);
                    }

                    if (area != null)
                    {
                        area.SetContents(contents[position]);
                    }
                }

                // Pull the controls of popup container tools out of the form into their
                // drop-downs, so that they show only there.
                foreach (ToolItemBinding binding in mBindings.ToList())
                {
                    PopupControlContainerTool container = binding.Tool.Root as PopupControlContainerTool;
                    ToolStripDropDownItem item = binding.Item as ToolStripDropDownItem;
                    if (container != null && item != null && !binding.IsDisposed)
                    {
                        container.HostControl(this, item.DropDown);
                    }
                }
            }
            finally
            {
                mRebuilding = false;
            }
        }

        /// <summary>
        /// Makes each tool placed in the ribbon, application menu, quick access toolbar,
        /// toolbars and popup menus share the settings and state of the root tool of its key.
        /// </summary>
        private void LinkPlacements()
        {
            List<ToolBase> placements = new List<ToolBase>();
            foreach (RibbonTab tab in mRibbon.NonInheritedRibbonTabs)
            {
                foreach (RibbonGroup group in tab.Groups)
                {
                    placements.AddRange(group.Tools);
                }
            }

            placements.AddRange(mRibbon.ApplicationMenu.ToolAreaLeft.NonInheritedTools);
            placements.AddRange(mRibbon.ApplicationMenu.FooterToolbar.NonInheritedTools);
            placements.AddRange(mRibbon.QuickAccessToolbar.NonInheritedTools);
            foreach (UltraToolbar toolbar in mToolbars)
            {
                placements.AddRange(toolbar.NonInheritedTools);
            }

            foreach (PopupMenuTool menu in mTools.OfType<PopupMenuTool>())
            {
                placements.AddRange(menu.OwnTools);
            }

            foreach (ToolBase placement in placements)
            {
                ToolBase root = mTools[placement.Key];
                if (root != null)
                {
                    placement.LinkTo(root);
                }
            }
        }

        private ToolStrip CreateToolbarStrip(UltraToolbar toolbar)
        {
            ToolStrip strip = new ToolStrip();
            strip.GripStyle = ToolStripGripStyle.Hidden;
            strip.Text = toolbar.Text ?? toolbar.Key;
            strip.Name = toolbar.Key;
            if (mToolbarSettings.Appearance != null && !mToolbarSettings.Appearance.BackColor.IsEmpty)
            {
                strip.BackColor = mToolbarSettings.Appearance.BackColor;
            }

            Action changed = () =>
            {
                MenuBuilder.UpdateSeparators(strip.Items);
                UltraToolbarsDockArea area = strip.Parent as UltraToolbarsDockArea;
                if (area != null)
                {
                    area.UpdateExtent();
                }
            };

            foreach (ToolBase tool in toolbar.NonInheritedTools)
            {
                if (tool.InstanceProps.IsFirstInGroup && strip.Items.Count > 0)
                {
                    strip.Items.Add(new ToolStripSeparator());
                }

                ToolItemBinding binding = CreateBinding(tool, ToolPlace.Toolbar, changed);
                foreach (ToolStripItem item in binding.Items)
                {
                    strip.Items.Add(item);
                }
            }

            MenuBuilder.UpdateSeparators(strip.Items);
            return strip;
        }

        /// <summary>
        /// Makes a dock area for the edge in <see cref="DockWithinContainer"/>, outside the
        /// container's other docked controls; null without a container.
        /// </summary>
        private UltraToolbarsDockArea CreateDockArea(DockedPosition position)
        {
            if (mDockWithinContainer == null)
            {
                return null;
            }

            UltraToolbarsDockArea area = new UltraToolbarsDockArea();
            area.Name = "_" + mDockWithinContainer.Name + "_Toolbars_Dock_Area_" + position;
            area.DockedPosition = position;
            area.ToolbarsManager = this;
            mDockWithinContainer.Controls.Add(area);
            return area;
        }

        #endregion
    }
}
