// Stand-in for the Infragistics enumerations of namespace Infragistics.Win.UltraWinDock that the
// designers set (DockedLocation, ChildPaneStyle, CaptionStyle, ...). Written from the callers in
// this project; only the values they use, plus a Default where a setting can be unset.

namespace Infragistics.Win.UltraWinDock
{
    /// <summary>
    /// The edge of the host control a dock area is docked to.
    /// </summary>
    public enum DockedLocation
    {
        DockedLeft,
        DockedRight,
        DockedTop
    }

    /// <summary>
    /// How a dock area arranges several panes.
    /// </summary>
    public enum ChildPaneStyle
    {
        Default,
        TabGroup
    }

    /// <summary>
    /// The drawing style of pane captions.
    /// </summary>
    public enum CaptionStyle
    {
        Default,
        Office2013Single
    }

    /// <summary>
    /// The drawing style of the indicators shown while a pane is dragged.
    /// </summary>
    public enum DragIndicatorStyle
    {
        Default,
        VS2010
    }

    /// <summary>
    /// The drawing style of the outline shown while a pane is dragged.
    /// </summary>
    public enum DragWindowStyle
    {
        Default,
        VS2013
    }

    /// <summary>
    /// The drawing style of docked windows.
    /// </summary>
    public enum WindowStyle
    {
        Default,
        VisualStudio2013
    }
}
