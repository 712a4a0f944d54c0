// Stand-in for the enumerations of the Infragistics UltraWinGrid namespace that this project sets:
// Activation, AllowAddNew, AllowColSwapping, AllowRowSummaries, AutoFitStyle, CellClickAction,
// CellDisplayStyle, ColumnStyle, GridRowType, HeaderClickAction, RowSelectorHeaderStyle,
// RowSizing, ScrollBounds, ScrollStyle, SelectType, TabNavigation, UltraGridAction,
// UltraGridState and ViewStyleBand. Written from the callers; the values they use, and Default
// where a setting may be left unset.
using System;

namespace Infragistics.Win.UltraWinGrid
{
    /// <summary>
    /// Whether a cell can be activated and edited.
    /// </summary>
    public enum Activation
    {
        AllowEdit,
        /// <summary>Can be activated, not edited.</summary>
        ActivateOnly,
        /// <summary>Shown as usual but cannot be edited.</summary>
        NoEdit,
        /// <summary>Can be neither activated nor edited.</summary>
        Disabled
    }

    /// <summary>
    /// Whether the user can add rows: TemplateOnBottom shows an empty row at the bottom that becomes
    /// a new row when the user types in it.
    /// </summary>
    public enum AllowAddNew
    {
        Default,
        No,
        TemplateOnBottom
    }

    public enum AllowColSwapping
    {
        Default,
        NotAllowed
    }

    public enum AllowRowSummaries
    {
        Default,
        False
    }

    /// <summary>
    /// ResizeAllColumns sizes the columns to fill the grid's width.
    /// </summary>
    public enum AutoFitStyle
    {
        None,
        ResizeAllColumns
    }

    /// <summary>
    /// What a click on a cell does: EditAndSelectText starts editing with the text selected,
    /// CellSelect only activates and selects the cell.
    /// </summary>
    public enum CellClickAction
    {
        Default,
        EditAndSelectText,
        CellSelect
    }

    public enum CellDisplayStyle
    {
        Default,
        FormattedText
    }

    /// <summary>
    /// How a column or cell edits its value: DropDownList picks from the column's ValueList
    /// without typing, Double edits a number.
    /// </summary>
    public enum ColumnStyle
    {
        Default,
        DropDownList,
        Double
    }

    public enum GridRowType
    {
        /// <summary>Rows bound to an object of the data source.</summary>
        DataRow
    }

    /// <summary>
    /// What a click on a column header does: SortMulti sorts the rows by that column.
    /// </summary>
    public enum HeaderClickAction
    {
        Default,
        SortMulti
    }

    public enum RowSelectorHeaderStyle
    {
        Default,
        ExtendFirstColumn
    }

    /// <summary>
    /// Fixed keeps the user from resizing rows.
    /// </summary>
    public enum RowSizing
    {
        Default,
        Fixed
    }

    public enum ScrollBounds
    {
        ScrollToLastItem
    }

    public enum ScrollStyle
    {
        Immediate
    }

    /// <summary>
    /// How many rows or columns the user can select: None keeps the user from selecting them.
    /// </summary>
    public enum SelectType
    {
        Default,
        None
    }

    /// <summary>
    /// What the Tab key does: NextControl leaves the grid, NextControlOnLastCell moves through the
    /// cells and leaves the grid from the last one.
    /// </summary>
    public enum TabNavigation
    {
        NextControl,
        NextControlOnLastCell
    }

    /// <summary>
    /// Actions a key can be mapped to with a <see cref="GridKeyActionMapping"/>.
    /// </summary>
    public enum UltraGridAction
    {
        /// <summary>Commits the edit of the active cell and leaves it active.</summary>
        ExitEditMode
    }

    /// <summary>
    /// States of the grid that a <see cref="GridKeyActionMapping"/> requires or rules out.
    /// </summary>
    [Flags]
    public enum UltraGridState
    {
        /// <summary>A cell is being edited.</summary>
        InEdit = 1
    }

    public enum ViewStyleBand
    {
        Default,
        OutlookGroupBy
    }
}
