// Stand-in for the Infragistics enumerations of namespace Infragistics.Win that the designers and
// the code set (DefaultableBoolean, UIElementBorderStyle, GradientStyle, ...). Written from the
// callers in this project; only the values they use, plus a Default where a setting can be unset.

namespace Infragistics.Win
{
    /// <summary>
    /// A yes/no setting that can also be left to the default.
    /// </summary>
    public enum DefaultableBoolean
    {
        Default,
        True,
        False
    }

    /// <summary>
    /// Whether a combo editor takes typed text or only picks from its list.
    /// </summary>
    public enum DropDownStyle
    {
        Default,
        DropDownList
    }

    /// <summary>
    /// The drawing style of embedded editors.
    /// </summary>
    public enum EmbeddableElementDisplayStyle
    {
        Default,
        Office2007
    }

    /// <summary>
    /// What a gradient background is measured against.
    /// </summary>
    public enum GradientAlignment
    {
        Default,
        Element
    }

    /// <summary>
    /// The direction of a gradient background.
    /// </summary>
    public enum GradientStyle
    {
        Default,
        Vertical,
        Horizontal
    }

    /// <summary>
    /// The drawing style of column headers.
    /// </summary>
    public enum HeaderStyle
    {
        Default,
        Standard,
        WindowsXPCommand
    }

    /// <summary>
    /// The colour scheme of the Office 2007 look.
    /// </summary>
    public enum Office2007ColorScheme
    {
        Default,
        Blue,
        Black,
        Silver
    }

    /// <summary>
    /// Modifier keys (Shift, Ctrl, Alt) a key mapping requires or forbids.
    /// </summary>
    [System.Flags]
    public enum SpecialKeys
    {
        None = 0,
        Shift = 1,
        Ctrl = 2,
        Alt = 4,
        All = Shift | Ctrl | Alt
    }

    /// <summary>
    /// How text too long for its space is cut.
    /// </summary>
    public enum TextTrimming
    {
        Default,
        EllipsisCharacter
    }

    /// <summary>
    /// The border drawn round an element.
    /// </summary>
    public enum UIElementBorderStyle
    {
        Default,
        None,
        Solid,
        Dotted,
        RoundedSoft
    }

    /// <summary>
    /// The drawing style of buttons in captions.
    /// </summary>
    public enum UIElementButtonStyle
    {
        Default,
        Office2007RibbonCaptionButton
    }

    /// <summary>
    /// The order in which a value list shows its entries.
    /// </summary>
    public enum ValueListSortStyle
    {
        None,
        Ascending
    }
}
