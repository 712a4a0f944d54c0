// Stand-in for the Infragistics enumeration GroupBoxViewStyle (namespace Infragistics.Win.Misc):
// the drawing style of a group box. Written from the callers in this project.

namespace Infragistics.Win.Misc
{
    /// <summary>
    /// The drawing style of a group box.
    /// </summary>
    public enum GroupBoxViewStyle
    {
        Default,
        Office2007
    }
}
