// Stand-in for the Infragistics enumeration TabStyle (namespace Infragistics.Win.UltraWinTabs):
// the drawing style of tabs. Written from the callers in this project.

namespace Infragistics.Win.UltraWinTabs
{
    /// <summary>
    /// The drawing style of tabs.
    /// </summary>
    public enum TabStyle
    {
        Default,
        VisualStudio2013
    }
}
