// Stand-in for the Infragistics tool PopupMenuTool (namespace Infragistics.Win.UltraWinToolbars):
// a tool that drops down a menu of tools, also used as a context menu. Written from the callers in
// this project; only the members they use.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
    /// <summary>
    /// A menu of tools. Before it opens, <see cref="ToolBase.BeforeToolDropdown"/> is raised on
    /// the root tool of its key, whose handlers may hide entries (InstanceProps.Visible) or cancel;
    /// a menu with no entry left showing does not open. A placement of the tool shows the
    /// entries of the root tool of its key.
    /// </summary>
    public class PopupMenuTool : ToolBase, IToolsOwner
    {
        private readonly ToolsCollection mTools;

        public PopupMenuTool(string key)
            : base(key)
        {
            mTools = new ToolsCollection(this);
        }

        /// <summary>
        /// The entries of the menu (those of the root tool of this key).
        /// </summary>
        public ToolsCollection Tools
        {
            get { return RootMenu.mTools; }
        }

        UltraToolbarsManager IToolsOwner.Manager
        {
            get { return Manager; }
        }

        #region Internal members

        /// <summary>
        /// The entries the designer gave this very tool, placements to link to their roots.
        /// </summary>
        internal ToolsCollection OwnTools
        {
            get { return mTools; }
        }

        private PopupMenuTool RootMenu
        {
            get { return Root as PopupMenuTool ?? this; }
        }

        internal override ToolStripItem CreateItem(ToolItemBinding binding)
        {
            ToolStripDropDownItem item;
            if (binding.Place == ToolPlace.Menu)
            {
                item = new ToolStripMenuItem();
            }
            else
            {
                item = new ToolStripDropDownButton();
            }

            PopupMenuTool menu = RootMenu;
            MenuBuilder.Fill(binding.Manager, item.DropDownItems, menu.Tools);
            item.DropDown.Opening += (sender, e) =>
            {
                e.Cancel = !MenuBuilder.Open(binding.Manager, menu, item.DropDownItems);
            };
            return item;
        }

        internal override void OnUserClick(UltraToolbarsManager manager)
        {
            // Clicking the menu opens its drop-down; there is nothing to click through to.
        }

        #endregion
    }

    /// <summary>
    /// Fills WinForms menus with the entries of popup menu tools.
    /// </summary>
    internal static class MenuBuilder
    {
        /// <summary>
        /// Raises BeforeToolDropdown on the menu's root tool, then fills the items afresh.
        /// </summary>
        /// <returns>Whether the menu should open: not cancelled, and an entry showing.</returns>
        internal static bool Open(UltraToolbarsManager manager, PopupMenuTool menu, ToolStripItemCollection items)
        {
            if (!menu.RaiseBeforeToolDropdown())
            {
                return false;
            }

            Fill(manager, items, menu.Tools);
            return items.Cast<ToolStripItem>().Any(i => !(i is ToolStripSeparator) && i.Available);
        }

        /// <summary>
        /// Replaces the items with one per tool (a separator before each tool that is first in
        /// its group).
        /// </summary>
        internal static void Fill(UltraToolbarsManager manager, ToolStripItemCollection items, IEnumerable<ToolBase> tools)
        {
            List<ToolStripItem> old = items.Cast<ToolStripItem>().ToList();
            items.Clear();
            foreach (ToolStripItem item in old)
            {
                item.Dispose();
            }

            foreach (ToolBase tool in tools)
            {
                if (tool.InstanceProps.IsFirstInGroup && items.Count > 0)
                {
                    items.Add(new ToolStripSeparator());
                }

                ToolItemBinding binding = manager.CreateBinding(tool, ToolPlace.Menu, () => UpdateSeparators(items));
                foreach (ToolStripItem item in binding.Items)
                {
                    items.Add(item);
                }
            }

            UpdateSeparators(items);
        }

        /// <summary>
        /// Shows a separator only between two shown entries.
        /// </summary>
        internal static void UpdateSeparators(ToolStripItemCollection items)
        {
            bool shownBefore = false;
            ToolStripSeparator pending = null;
            foreach (ToolStripItem item in items)
            {
                ToolStripSeparator separator = item as ToolStripSeparator;
                if (separator != null)
                {
                    separator.Available = false;
                    if (shownBefore)
                    {
                        pending = separator;
                    }
                }
                else if (item.Available)
                {
                    if (pending != null)
                    {
                        pending.Available = true;
                        pending = null;
                    }

                    shownBefore = true;
                }
            }
        }
    }
}
