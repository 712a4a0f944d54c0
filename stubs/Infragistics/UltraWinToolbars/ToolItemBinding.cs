// Part of the stand-in for the Infragistics toolbars (namespace Infragistics.Win.UltraWinToolbars):
// the link between a tool and a WinForms tool strip item that shows it. Not an Infragistics type.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
    /// <summary>
    /// Where an item shows a tool, which decides its look.
    /// </summary>
    internal enum ToolPlace
    {
        /// <summary>
        /// A ribbon tool with its large image above the caption.
        /// </summary>
        RibbonLarge,

        /// <summary>
        /// A ribbon tool with its small image before the caption.
        /// </summary>
        RibbonSmall,

        /// <summary>
        /// A ribbon tool showing its small image only.
        /// </summary>
        RibbonImageOnly,

        /// <summary>
        /// A tool on the quick access toolbar (image only).
        /// </summary>
        QuickAccess,

        /// <summary>
        /// A tool on a docked toolbar.
        /// </summary>
        Toolbar,

        /// <summary>
        /// An entry of a menu.
        /// </summary>
        Menu
    }

    /// <summary>
    /// One item (and, for edit tools, its caption label) showing a tool placement. The manager
    /// refreshes it whenever a tool of its key changes, until the item is disposed.
    /// </summary>
    internal sealed class ToolItemBinding
    {
        #region Constructors

        internal ToolItemBinding(UltraToolbarsManager manager, ToolBase tool, ToolPlace place, Action changed)
        {
            Manager = manager;
            Tool = tool;
            Place = place;
            Changed = changed;
            Item = tool.CreateItem(this);
            Refresh();
        }

        #endregion

        #region Properties

        internal UltraToolbarsManager Manager { get; private set; }

        /// <summary>
        /// The placement shown (its root gives the shared settings).
        /// </summary>
        internal ToolBase Tool { get; private set; }

        internal ToolPlace Place { get; private set; }

        internal ToolStripItem Item { get; private set; }

        /// <summary>
        /// The caption before an edit box, made by the tool when it needs one.
        /// </summary>
        internal ToolStripLabel Label { get; set; }

        /// <summary>
        /// Run after the item changed, so that its container lays itself out again.
        /// </summary>
        internal Action Changed { get; private set; }

        /// <summary>
        /// Set while the item is being brought up to date from the tool, so that the item's own
        /// change events are not taken for the user's.
        /// </summary>
        internal bool Updating { get; private set; }

        internal bool IsDisposed
        {
            get { return Item.IsDisposed; }
        }

        /// <summary>
        /// The label (if any) and the item, in display order.
        /// </summary>
        internal IEnumerable<ToolStripItem> Items
        {
            get
            {
                if (Label != null)
                {
                    yield return Label;
                }

                yield return Item;
            }
        }

        #endregion

        #region Methods

        internal void Refresh()
        {
            Updating = true;
            try
            {
                Tool.UpdateItem(this);
            }
            finally
            {
                Updating = false;
            }
        }

        /// <summary>
        /// The user clicked the item: the root tool reacts.
        /// </summary>
        internal void OnUserClick()
        {
            if (!Updating)
            {
                Tool.Root.OnUserClick(Manager);
            }
        }

        #endregion
    }
}
