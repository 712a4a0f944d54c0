// Stand-in for the Infragistics types ScrollBarLook and ScrollBarViewStyle (namespace
// Infragistics.Win.UltraWinScrollBar): the look of a grid's scroll bars. Written from the callers
// in this project; only the members they use.

namespace Infragistics.Win.UltraWinScrollBar
{
    /// <summary>
    /// The drawing style of scroll bars.
    /// </summary>
    public enum ScrollBarViewStyle
    {
        Default,
        Office2007
    }

    /// <summary>
    /// The appearances of the parts of a scroll bar and its drawing style.
    /// </summary>
    public class ScrollBarLook
    {
        public Appearance Appearance { get; set; }

        public Appearance ButtonAppearance { get; set; }

        public Appearance ThumbAppearance { get; set; }

        public Appearance TrackAppearance { get; set; }

        public ScrollBarViewStyle ViewStyle { get; set; }
    }
}
