// Stand-in for the Infragistics event types of namespace Infragistics.Win.UltraWinToolbars
// (ToolEventArgs, ToolClickEventArgs, BeforeToolDropdownEventArgs, GalleryToolItemEventArgs and
// their handlers). Written from the callers in this project; only the members they use.
using System;
using System.ComponentModel;

namespace Infragistics.Win.UltraWinToolbars
{
    /// <summary>
    /// Handles an event about a tool.
    /// </summary>
    public delegate void ToolEventHandler(object sender, ToolEventArgs e);

    /// <summary>
    /// Handles <see cref="UltraToolbarsManager.ToolClick"/>.
    /// </summary>
    public delegate void ToolClickEventHandler(object sender, ToolClickEventArgs e);

    /// <summary>
    /// Handles <see cref="ToolBase.BeforeToolDropdown"/>.
    /// </summary>
    public delegate void BeforeToolDropdownEventHandler(object sender, BeforeToolDropdownEventArgs e);

    /// <summary>
    /// Handles <see cref="PopupGalleryTool.GalleryToolItemClick"/>.
    /// </summary>
    public delegate void GalleryToolItemEventHandler(object sender, GalleryToolItemEventArgs e);

    /// <summary>
    /// The tool an event is about: the tool of that key in the manager's Tools.
    /// </summary>
    public class ToolEventArgs : EventArgs
    {
        public ToolEventArgs(ToolBase tool)
        {
            Tool = tool;
        }

        public ToolBase Tool { get; private set; }
    }

    /// <summary>
    /// A tool was clicked, or a state button's Checked changed.
    /// </summary>
    public class ToolClickEventArgs : ToolEventArgs
    {
        public ToolClickEventArgs(ToolBase tool)
            : base(tool)
        {
        }
    }

    /// <summary>
    /// A popup tool is about to drop down; setting Cancel keeps it closed.
    /// </summary>
    public class BeforeToolDropdownEventArgs : CancelEventArgs
    {
    }

    /// <summary>
    /// An item of a gallery was clicked.
    /// </summary>
    public class GalleryToolItemEventArgs : EventArgs
    {
        public GalleryToolItemEventArgs(GalleryToolItem item)
        {
            Item = item;
        }

        public GalleryToolItem Item { get; private set; }
    }
}
