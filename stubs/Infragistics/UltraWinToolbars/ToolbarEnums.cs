// Stand-in for the Infragistics enumerations of namespace Infragistics.Win.UltraWinToolbars that
// the designers set (RibbonToolSize, DockedPosition, ToolbarStyle, ...). Written from the callers
// in this project; only the values they use, plus a Default where a setting can be unset.

namespace Infragistics.Win.UltraWinToolbars
{
    /// <summary>
    /// The edge of the container a toolbar dock area is docked to.
    /// </summary>
    public enum DockedPosition
    {
        Top,
        Bottom,
        Left,
        Right
    }

    /// <summary>
    /// How the drop-down arrow of a popup tool behaves: segmented splits the tool into a button
    /// (which clicks the tool) and an arrow (which opens the drop-down).
    /// </summary>
    public enum DropDownArrowStyle
    {
        Default,
        Segmented
    }

    /// <summary>
    /// The handle drawn at the start of a toolbar.
    /// </summary>
    public enum GrabHandleStyle
    {
        Default,
        None
    }

    /// <summary>
    /// How the items of a gallery show: with their titles, or their images only.
    /// </summary>
    public enum ItemStyle
    {
        Default,
        ImageOnly
    }

    /// <summary>
    /// Where the tools of a ribbon group sit when the group is wider than they are.
    /// </summary>
    public enum RibbonGroupLayoutAlignment
    {
        Default,
        Near,
        Center
    }

    /// <summary>
    /// The size of a tool on the ribbon: a large image over the caption, the small image alone,
    /// or by default the small image before the caption.
    /// </summary>
    public enum RibbonToolSize
    {
        Default,
        ImageOnly,
        Large
    }

    /// <summary>
    /// What a tool shows of its image and caption.
    /// </summary>
    public enum ToolDisplayStyle
    {
        Default,
        ImageAndText
    }

    /// <summary>
    /// The drawing style of toolbars and menus.
    /// </summary>
    public enum ToolbarStyle
    {
        Default,
        Office2007
    }
}
