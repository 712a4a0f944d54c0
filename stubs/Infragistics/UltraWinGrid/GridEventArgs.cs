// Stand-in for the Infragistics UltraGrid event argument types AfterSelectChangeEventArgs,
// CancelableCellEventArgs and InitializeLayoutEventArgs, with their handler delegates. Written from
// the callers in this project.
using System;
using System.ComponentModel;

namespace Infragistics.Win.UltraWinGrid
{
    public delegate void AfterSelectChangeEventHandler(object sender, AfterSelectChangeEventArgs e);

    public delegate void CancelableCellEventHandler(object sender, CancelableCellEventArgs e);

    public delegate void InitializeLayoutEventHandler(object sender, InitializeLayoutEventArgs e);

    /// <summary>
    /// The grid's selection has changed; <see cref="UltraGrid.Selected"/> holds the new one.
    /// </summary>
    public class AfterSelectChangeEventArgs : EventArgs
    {
    }

    /// <summary>
    /// A cell is about to be activated; setting Cancel leaves it inactive, so it cannot be edited.
    /// </summary>
    public class CancelableCellEventArgs : CancelEventArgs
    {
        public CancelableCellEventArgs(UltraGridCell cell)
        {
            Cell = cell;
        }

        public UltraGridCell Cell { get; private set; }
    }

    /// <summary>
    /// The grid has built its bands and columns for a new data source; handlers may set up the
    /// columns (captions, styles, value lists) before the user sees them.
    /// </summary>
    public class InitializeLayoutEventArgs : EventArgs
    {
        public InitializeLayoutEventArgs(UltraGridLayout layout)
        {
            Layout = layout;
        }

        public UltraGridLayout Layout { get; private set; }
    }
}
