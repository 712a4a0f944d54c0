// Stand-in for the Infragistics types UltraGridRow, UltraGridCell, their collections
// (RowsCollection, CellsCollection) and the grid's selection (Selected, SelectedRowsCollection).
// Written from the callers in this project; only the members they use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
    /// <summary>
    /// A row of the grid. A data row shows one object of the data source (<see cref="ListObject"/>);
    /// the template row at the bottom, in which the user adds rows, has none.
    /// </summary>
    public class UltraGridRow
    {
        #region Private member variables

        private readonly UltraGrid mGrid;
        private readonly CellsCollection mCells;
        private Infragistics.Win.Appearance mAppearance;

        #endregion

        internal UltraGridRow(UltraGrid grid, object listObject)
        {
            mGrid = grid;
            ListObject = listObject;
            mCells = new CellsCollection(this);
        }

        #region Public properties

        /// <summary>
        /// The object of the data source the row shows: an UltraDataRow, a DataRowView; null for the
        /// template row.
        /// </summary>
        public object ListObject { get; internal set; }

        public UltraGridBand Band
        {
            get { return mGrid.DisplayLayout.Bands.TopBand; }
        }

        public CellsCollection Cells
        {
            get { return mCells; }
        }

        /// <summary>
        /// Position of the row as shown (after sorting), or -1 when the row is not shown.
        /// </summary>
        public int Index
        {
            get { return ViewRow == null || ViewRow.DataGridView == null ? -1 : ViewRow.Index; }
        }

        /// <summary>
        /// The row's own colours, over the layout's. Changes show when the row is next drawn.
        /// </summary>
        public Infragistics.Win.Appearance Appearance
        {
            get
            {
                if (mAppearance == null)
                {
                    mAppearance = new Infragistics.Win.Appearance();
                }

                // The caller is about to change a colour; the row is drawn again once it has.
                mGrid.InvalidateRow(this);
                return mAppearance;
            }
            set
            {
                mAppearance = value;
                mGrid.InvalidateRow(this);
            }
        }

        internal Infragistics.Win.Appearance AppearanceIfSet
        {
            get { return mAppearance; }
        }

        public bool Selected
        {
            get { return ViewRow != null && ViewRow.DataGridView != null && ViewRow.Selected; }
            set { mGrid.SetRowSelected(this, value); }
        }

        public int Height
        {
            get { return ViewRow == null ? 0 : ViewRow.Height; }
        }

        /// <summary>
        /// True for the template row at the bottom in which the user adds rows.
        /// </summary>
        public bool IsAddRow
        {
            get { return ListObject == null; }
        }

        #endregion

        internal UltraGrid Grid
        {
            get { return mGrid; }
        }

        /// <summary>
        /// The row of the underlying view that shows this row.
        /// </summary>
        internal DataGridViewRow ViewRow { get; set; }
    }

    /// <summary>
    /// A cell: one column of one row.
    /// </summary>
    public class UltraGridCell
    {
        private readonly UltraGridRow mRow;
        private readonly UltraGridColumn mColumn;
        private ColumnStyle mStyle;

        internal UltraGridCell(UltraGridRow row, UltraGridColumn column)
        {
            mRow = row;
            mColumn = column;
        }

        public UltraGridRow Row
        {
            get { return mRow; }
        }

        public UltraGridColumn Column
        {
            get { return mColumn; }
        }

        /// <summary>
        /// The value in the data source (DBNull when empty; null in the template row). Setting it
        /// writes the data source as an edit in the grid would.
        /// </summary>
        public object Value
        {
            get { return mRow.Grid.GetCellValue(this); }
            set { mRow.Grid.SetCellValue(this, value); }
        }

        /// <summary>
        /// The text the cell shows.
        /// </summary>
        public string Text
        {
            get { return mRow.Grid.GetCellText(this); }
        }

        /// <summary>
        /// NoEdit makes the cell read-only; Disabled keeps it from being activated too.
        /// </summary>
        public Activation Activation { get; set; }

        public CellDisplayStyle CellDisplayStyle { get; set; }

        /// <summary>
        /// Whether Tab stops on the cell; Default follows the column.
        /// </summary>
        public DefaultableBoolean TabStop { get; set; }

        /// <summary>
        /// How the cell edits its value; Default follows the column.
        /// </summary>
        public ColumnStyle Style
        {
            get { return mStyle; }
            set { mStyle = value; }
        }

        /// <summary>
        /// The cell's style, or the column's when the cell has none.
        /// </summary>
        internal ColumnStyle ResolvedStyle
        {
            get { return mStyle != ColumnStyle.Default ? mStyle : mColumn.Style; }
        }

        internal bool IsTabStop
        {
            get
            {
                if (TabStop == DefaultableBoolean.True) return true;
                if (TabStop == DefaultableBoolean.False) return false;
                return mColumn.TabStop;
            }
        }
    }

    /// <summary>
    /// The cells of a row, one per column of its band.
    /// </summary>
    public class CellsCollection : IEnumerable<UltraGridCell>
    {
        private readonly UltraGridRow mRow;
        private readonly Dictionary<UltraGridColumn, UltraGridCell> mCells = new Dictionary<UltraGridColumn, UltraGridCell>();

        internal CellsCollection(UltraGridRow row)
        {
            mRow = row;
        }

        public int Count
        {
            get { return mRow.Band.Columns.Count; }
        }

        public UltraGridCell this[int index]
        {
            get { return this[mRow.Band.Columns[index]]; }
        }

        public UltraGridCell this[string key]
        {
            get { return this[mRow.Band.Columns[key]]; }
        }

        public UltraGridCell this[UltraGridColumn column]
        {
            get
            {
                UltraGridCell cell;
                if (!mCells.TryGetValue(column, out cell))
                {
                    cell = new UltraGridCell(mRow, column);
                    mCells.Add(column, cell);
                }

                return cell;
            }
        }

        public IEnumerator<UltraGridCell> GetEnumerator()
        {
            foreach (UltraGridColumn column in mRow.Band.Columns)
            {
                yield return this[column];
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// The data rows of the grid, in the order shown.
    /// </summary>
    public class RowsCollection : IEnumerable<UltraGridRow>
    {
        private readonly UltraGrid mGrid;

        internal RowsCollection(UltraGrid grid)
        {
            mGrid = grid;
        }

        public int Count
        {
            get { return mGrid.DataRowCount; }
        }

        public UltraGridRow this[int index]
        {
            get
            {
                if (index < 0 || index >= Count) throw new ArgumentOutOfRangeException("index");
                return mGrid.GetRowAt(index);
            }
        }

        /// <summary>
        /// The rows of the given type, in the order shown. The bands narrow nothing here, as the
        /// grid shows one band.
        /// </summary>
        public IEnumerable<UltraGridRow> GetRowEnumerator(GridRowType rowType, UltraGridBand band, UltraGridBand lowestLevelBand)
        {
            List<UltraGridRow> rows = new List<UltraGridRow>(this);
            return rows;
        }

        public IEnumerator<UltraGridRow> GetEnumerator()
        {
            int count = Count;
            for (int i = 0; i < count; i++)
            {
                yield return mGrid.GetRowAt(i);
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// What is selected in the grid.
    /// </summary>
    public class Selected
    {
        private readonly SelectedRowsCollection mRows;

        internal Selected(UltraGrid grid)
        {
            mRows = new SelectedRowsCollection(grid);
        }

        public SelectedRowsCollection Rows
        {
            get { return mRows; }
        }
    }

    /// <summary>
    /// The selected rows, in the order shown. Changing them raises AfterSelectChange once per
    /// call.
    /// </summary>
    public class SelectedRowsCollection : IEnumerable<UltraGridRow>
    {
        private readonly UltraGrid mGrid;

        internal SelectedRowsCollection(UltraGrid grid)
        {
            mGrid = grid;
        }

        public int Count
        {
            get { return mGrid.GetSelectedRows().Count; }
        }

        public UltraGridRow this[int index]
        {
            get { return mGrid.GetSelectedRows()[index]; }
        }

        public void Clear()
        {
            mGrid.ClearSelectedRows();
        }

        public void AddRange(UltraGridRow[] rows)
        {
            mGrid.SelectRows(rows);
        }

        public IEnumerator<UltraGridRow> GetEnumerator()
        {
            return mGrid.GetSelectedRows().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
