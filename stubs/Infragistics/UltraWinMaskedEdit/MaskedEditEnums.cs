// Stand-in for the Infragistics enumerations EditAsType and MaskMode (namespace
// Infragistics.Win.UltraWinMaskedEdit): how a masked editor reads its text and which characters
// its value keeps. Written from the callers in this project; only the values they use.

namespace Infragistics.Win.UltraWinMaskedEdit
{
    /// <summary>
    /// The kind of value a masked editor edits.
    /// </summary>
    public enum EditAsType
    {
        /// <summary>
        /// The text is taken as the mask gives it.
        /// </summary>
        UseSpecifiedMask,

        /// <summary>
        /// The text is a floating point number.
        /// </summary>
        Double
    }

    /// <summary>
    /// Which characters of the masked text make up the value.
    /// </summary>
    public enum MaskMode
    {
        /// <summary>
        /// Only the characters typed, without the mask's literals.
        /// </summary>
        Raw,

        /// <summary>
        /// The characters typed and the mask's literals.
        /// </summary>
        IncludeLiterals
    }
}
