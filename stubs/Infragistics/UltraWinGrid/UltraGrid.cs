// Stand-in for the Infragistics control UltraGrid, built on a DataGridView: it shows a bound data
// source (an UltraDataSource, a DataTable), writes the user's edits, adds and deletes back to it,
// and raises the selection and activation events. Written from the callers in this project; only
// the members they use, and those the shared grid control derived from it builds on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinEditors;

namespace Infragistics.Win.UltraWinGrid
{
    /// <summary>
    /// A grid bound to a data source. Each property of the source's rows is a column of band 0;
    /// each row object is a row. Edits, adds and deletes made by the user are written to the source
    /// (an UltraDataSource then raises CellDataUpdated, RowAdded, RowDeleted), and changes made to
    /// the source show at once. Columns with a ValueList edit through a drop-down of its entries.
    /// </summary>
    public partial class UltraGrid : Control, ISupportInitialize
    {
        #region Private member variables

        private readonly GridView mView;
        private readonly UltraGridLayout mLayout;
        private readonly RowsCollection mRows;
        private readonly Selected mSelected;
        private readonly GridKeyActionMappings mKeyActionMappings = new GridKeyActionMappings();

        private object mDataSource;
        private GridBinding mBinding;
        /// <summary>
        /// The data rows in the order of the source's list (the view may be sorted otherwise).
        /// </summary>
        private readonly List<UltraGridRow> mListRows = new List<UltraGridRow>();

        /// <summary>
        /// The active row as last reported by AfterRowActivate.
        /// </summary>
        private UltraGridRow mActiveRow;
        /// <summary>
        /// The current cell whose activation BeforeCellActivate cancelled (or Disabled refused).
        /// </summary>
        private UltraGridCell mCancelledCell;
        /// <summary>
        /// The cell for which AfterCellActivate was last raised.
        /// </summary>
        private UltraGridCell mLastActivatedCell;

        /// <summary>
        /// Above 0 while the grid changes the view itself; the view's events are then not the
        /// user's doing.
        /// </summary>
        private int mSyncDepth;
        /// <summary>
        /// True while ActiveRow is set from code; the activation events are then raised at once.
        /// </summary>
        private bool mActivatingFromCode;
        private int mSelectionBatchDepth;
        private bool mSelectionChangedInBatch;
        private bool mInitializing;

        /// <summary>
        /// The empty row at the bottom in which the user adds rows (AllowAddNew TemplateOnBottom);
        /// an ordinary view row, as the view's own new row does not keep values set into it on
        /// every runtime.
        /// </summary>
        private UltraGridRow mTemplateRow;
        /// <summary>
        /// The template row being turned into a data row while its object is added to the source.
        /// </summary>
        private UltraGridRow mPendingUserRow;
        private bool mRemovingUserRow;

        /// <summary>
        /// The cell edited in a drop-down or a container editor laid over it, if any.
        /// </summary>
        private UltraGridCell mOverlayCell;
        private UltraControlContainerEditor mOverlayContainer;
        private ComboBox mValueListCombo;
        private bool mClosingOverlay;

        #endregion

        #region Constructor

        public UltraGrid()
        {
            mLayout = new UltraGridLayout(this);
            mRows = new RowsCollection(this);
            mSelected = new Selected(this);

            // The grid itself takes no focus: the view inside it does.
            SetStyle(ControlStyles.Selectable, false);

            mView = new GridView(this);
            mView.Dock = DockStyle.Fill;
            mView.AllowUserToAddRows = false;
            mView.AllowUserToDeleteRows = false;
            mView.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
            mView.SelectionMode = DataGridViewSelectionMode.RowHeaderSelect;
            mView.BackgroundColor = SystemColors.Window;
            mView.RowHeadersWidth = 24;

            mView.CellFormatting += View_CellFormatting;
            mView.CellParsing += View_CellParsing;
            mView.CellValueChanged += View_CellValueChanged;
            mView.CellBeginEdit += View_CellBeginEdit;
            mView.CellEndEdit += View_CellEndEdit;
            mView.CellClick += View_CellClick;
            mView.CurrentCellChanged += View_CurrentCellChanged;
            mView.SelectionChanged += View_SelectionChanged;
            mView.UserDeletingRow += View_UserDeletingRow;
            mView.Sorted += View_Sorted;
            mView.RowsRemoved += View_RowsRemoved;
            mView.SortCompare += View_SortCompare;
            mView.DataError += View_DataError;
            mView.Scroll += View_Scroll;
            mView.Enter += View_Enter;
            mView.Leave += View_Leave;
            mView.MouseDown += View_MouseDown;
            mView.MouseUp += View_MouseUp;
            mView.MouseClick += View_MouseClick;
            mView.MouseDoubleClick += View_MouseDoubleClick;
            mView.KeyDown += View_KeyDown;
            mView.KeyUp += View_KeyUp;
            mView.KeyPress += View_KeyPress;

            Controls.Add(mView);
        }

        #endregion

        #region Public properties

        /// <summary>
        /// The rows' source: an UltraDataSource, a DataTable or DataView, or a list. Setting it
        /// rebuilds the columns and rows, then raises InitializeLayout.
        /// </summary>
        [DefaultValue(null)]
        public object DataSource
        {
            get { return mDataSource; }
            set
            {
                mDataSource = value;
                Bind();
            }
        }

        /// <summary>
        /// The bands, columns and look of the grid.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public UltraGridLayout DisplayLayout
        {
            get { return mLayout; }
        }

        /// <summary>
        /// The data rows in the order shown; the template row for adding is not among them.
        /// </summary>
        [Browsable(false)]
        public RowsCollection Rows
        {
            get { return mRows; }
        }

        [Browsable(false)]
        public Selected Selected
        {
            get { return mSelected; }
        }

        /// <summary>
        /// The row holding the current cell (the template row too). Setting it makes the row's
        /// first shown cell current; null leaves no row active.
        /// </summary>
        [Browsable(false)]
        public UltraGridRow ActiveRow
        {
            get
            {
                DataGridViewCell current = mView.CurrentCell;
                return current == null || current.RowIndex < 0 ? null : RowFor(mView.Rows[current.RowIndex]);
            }
            set
            {
                CloseOverlay(true);

                if (value == null)
                {
                    if (mView.CurrentCell != null)
                    {
                        mView.EndEdit();
                        mActivatingFromCode = true;
                        try
                        {
                            mView.CurrentCell = null;
                        }
                        finally
                        {
                            mActivatingFromCode = false;
                        }
                    }

                    UpdateActivation();
                }
                else if (value.ViewRow != null && value.ViewRow.DataGridView == mView)
                {
                    DataGridViewColumn column = mView.Columns.GetFirstColumn(DataGridViewElementStates.Visible);
                    if (column != null)
                    {
                        mActivatingFromCode = true;
                        try
                        {
                            mView.CurrentCell = value.ViewRow.Cells[column.Index];
                        }
                        finally
                        {
                            mActivatingFromCode = false;
                        }

                        UpdateActivation();
                    }
                }
            }
        }

        /// <summary>
        /// The current cell, or null when there is none or its activation was cancelled.
        /// </summary>
        [Browsable(false)]
        public UltraGridCell ActiveCell
        {
            get
            {
                UltraGridCell cell = CurrentCellWrapper();
                return cell == mCancelledCell ? null : cell;
            }
        }

        /// <summary>
        /// Keys mapped to grid actions, tried before the grid's own key handling.
        /// </summary>
        [Browsable(false)]
        public GridKeyActionMappings KeyActionMappings
        {
            get { return mKeyActionMappings; }
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised after the set of selected rows or cells has changed, by the user or by code.
        /// </summary>
        public event AfterSelectChangeEventHandler AfterSelectChange;

        /// <summary>
        /// Raised after another row has become active; ActiveRow is then that row.
        /// </summary>
        public event EventHandler AfterRowActivate;

        /// <summary>
        /// Raised before a cell becomes active; cancelling leaves it inactive and not editable.
        /// </summary>
        public event CancelableCellEventHandler BeforeCellActivate;

        /// <summary>
        /// Raised after a cell has become active; ActiveCell is then that cell.
        /// </summary>
        public event EventHandler AfterCellActivate;

        /// <summary>
        /// Raised after a cell's edit has ended (kept or dropped).
        /// </summary>
        public event EventHandler AfterExitEditMode;

        /// <summary>
        /// Raised after the columns and rows have been built for a new data source.
        /// </summary>
        public event InitializeLayoutEventHandler InitializeLayout;

        protected virtual void OnAfterSelectChange(AfterSelectChangeEventArgs e)
        {
            AfterSelectChangeEventHandler handler = AfterSelectChange;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnAfterRowActivate(EventArgs e)
        {
            EventHandler handler = AfterRowActivate;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnBeforeCellActivate(CancelableCellEventArgs e)
        {
            CancelableCellEventHandler handler = BeforeCellActivate;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnAfterCellActivate(EventArgs e)
        {
            EventHandler handler = AfterCellActivate;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnAfterExitEditMode(EventArgs e)
        {
            EventHandler handler = AfterExitEditMode;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnInitializeLayout(InitializeLayoutEventArgs e)
        {
            InitializeLayoutEventHandler handler = InitializeLayout;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Carries out a grid action; returns whether it did anything.
        /// </summary>
        public bool PerformAction(UltraGridAction action)
        {
            switch (action)
            {
                case UltraGridAction.ExitEditMode:
                    if (mOverlayCell != null)
                    {
                        CloseOverlay(true);
                        return true;
                    }

                    if (mView.IsCurrentCellInEditMode)
                    {
                        return mView.EndEdit();
                    }

                    return false;
            }

            return false;
        }

        public void BeginInit()
        {
            mInitializing = true;
        }

        public void EndInit()
        {
            mInitializing = false;
            ApplyLayout();
        }

        #endregion

        #region Internal members (rows, cells, layout)

        internal DataGridView View
        {
            get { return mView; }
        }

        internal int DataRowCount
        {
            get { return HasTemplateRow ? mView.Rows.Count - 1 : mView.Rows.Count; }
        }

        internal UltraGridRow GetRowAt(int index)
        {
            return RowFor(mView.Rows[index]);
        }

        /// <summary>
        /// The row under a point in the grid's client coordinates, or null.
        /// </summary>
        internal UltraGridRow GetRowFromPoint(Point point)
        {
            DataGridView.HitTestInfo hit = mView.HitTest(point.X, point.Y);
            return hit.RowIndex < 0 ? null : RowFor(mView.Rows[hit.RowIndex]);
        }

        internal object GetCellValue(UltraGridCell cell)
        {
            UltraGridRow row = cell.Row;
            if (row.ListObject == null || mBinding == null)
            {
                return row.ViewRow == null || row.ViewRow.DataGridView == null ? null : row.ViewRow.Cells[cell.Column.Index].Value;
            }

            return mBinding.GetValue(row.ListObject, cell.Column.Index);
        }

        internal void SetCellValue(UltraGridCell cell, object value)
        {
            UltraGridRow row = cell.Row;
            object converted = ConvertForColumn(cell.Column, value);

            if (row.ListObject == null || mBinding == null)
            {
                if (row.ViewRow != null && row.ViewRow.DataGridView != null)
                {
                    row.ViewRow.Cells[cell.Column.Index].Value = converted;
                }

                return;
            }

            WriteValue(row, cell.Column, converted);
        }

        internal string GetCellText(UltraGridCell cell)
        {
            return FormatCellValue(cell.Column, GetCellValue(cell));
        }

        internal void InvalidateRow(UltraGridRow row)
        {
            if (row.ViewRow != null && row.ViewRow.DataGridView == mView && row.ViewRow.Index >= 0)
            {
                mView.InvalidateRow(row.ViewRow.Index);
            }
        }

        internal List<UltraGridRow> GetSelectedRows()
        {
            List<UltraGridRow> rows = new List<UltraGridRow>();
            foreach (DataGridViewRow viewRow in mView.SelectedRows)
            {
                rows.Add(RowFor(viewRow));
            }

            rows.Sort((a, b) => a.Index.CompareTo(b.Index));
            return rows;
        }

        internal void SetRowSelected(UltraGridRow row, bool selected)
        {
            ChangeSelection(() => SelectViewRow(row, selected));
        }

        internal void SelectRows(UltraGridRow[] rows)
        {
            ChangeSelection(() =>
            {
                foreach (UltraGridRow row in rows)
                {
                    SelectViewRow(row, true);
                }
            });
        }

        internal void ClearSelectedRows()
        {
            ChangeSelection(() =>
            {
                foreach (UltraGridRow row in GetSelectedRows())
                {
                    SelectViewRow(row, false);
                }
            });
        }

        internal void OnLayoutChanged()
        {
            ApplyLayout();
        }

        internal void OnColumnChanged(UltraGridColumn column)
        {
            if (mInitializing) return;

            DataGridViewColumn viewColumn = ViewColumnFor(column);
            if (viewColumn != null)
            {
                ApplyColumn(viewColumn, column);
                mView.InvalidateColumn(viewColumn.Index);
            }
        }

        /// <summary>
        /// Handles a key before the view does: key mappings, then Tab through the cells that are
        /// tab stops. Returns whether the key was used.
        /// </summary>
        internal bool ProcessGridKey(Keys keyData)
        {
            UltraGridState state = (mView.IsCurrentCellInEditMode || mOverlayCell != null) ? UltraGridState.InEdit : 0;
            foreach (GridKeyActionMapping mapping in mKeyActionMappings)
            {
                if (mapping.Matches(keyData, state))
                {
                    PerformAction(mapping.ActionCode);
                    return true;
                }
            }

            if ((keyData & Keys.KeyCode) == Keys.Tab && (keyData & (Keys.Control | Keys.Alt)) == Keys.None)
            {
                return ProcessTab((keyData & Keys.Shift) == Keys.Shift);
            }

            return false;
        }

        #endregion

        #region Layout

        private void ApplyLayout()
        {
            if (mInitializing || mView == null) return;

            mSyncDepth++;
            try
            {
                UltraGridOverride settings = mLayout.Override;

                ShowTemplateRow(CanAddRows);

                mView.AllowUserToDeleteRows = mBinding != null && mBinding.CanRemove && settings.AllowDelete != DefaultableBoolean.False;
                mView.RowHeadersVisible = settings.RowSelectors != DefaultableBoolean.False;
                mView.ColumnHeadersVisible = mLayout.Bands.Count == 0 || mLayout.Bands[0].ColHeadersVisible;
                mView.AllowUserToResizeRows = settings.RowSizing != RowSizing.Fixed;
                mView.AllowUserToOrderColumns = settings.AllowColSwapping != AllowColSwapping.NotAllowed;
                mView.AutoSizeColumnsMode = mLayout.AutoFitStyle == AutoFitStyle.ResizeAllColumns ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
                // Columns that fill the width need no horizontal bar; with one, a grid whose rows
                // just fit would show and hide its bars on every paint.
                mView.ScrollBars = mLayout.AutoFitStyle == AutoFitStyle.ResizeAllColumns ? ScrollBars.Vertical : ScrollBars.Both;

                bool rowsSelectable = settings.SelectTypeRow != SelectType.None;
                DataGridViewSelectionMode mode = rowsSelectable ? DataGridViewSelectionMode.RowHeaderSelect : DataGridViewSelectionMode.CellSelect;
                if (mView.SelectionMode != mode)
                {
                    mView.SelectionMode = mode;
                }

                mView.MultiSelect = rowsSelectable;

                ApplyAppearances(settings);

                foreach (DataGridViewColumn viewColumn in mView.Columns)
                {
                    UltraGridColumn column = viewColumn.Tag as UltraGridColumn;
                    if (column != null)
                    {
                        ApplyColumn(viewColumn, column);
                    }
                }
            }
            finally
            {
                mSyncDepth--;
            }
        }

        private void ApplyAppearances(UltraGridOverride settings)
        {
            if (mLayout.HasAppearance && !mLayout.Appearance.BackColor.IsEmpty)
            {
                mView.BackgroundColor = mLayout.Appearance.BackColor;
            }

            Infragistics.Win.Appearance rows = settings.RowAppearance;
            if (rows != null)
            {
                if (!rows.BackColor.IsEmpty) mView.DefaultCellStyle.BackColor = rows.BackColor;
                if (!rows.ForeColor.IsEmpty) mView.DefaultCellStyle.ForeColor = rows.ForeColor;
            }

            Infragistics.Win.Appearance headers = settings.HeaderAppearance;
            if (headers != null)
            {
                mView.EnableHeadersVisualStyles = false;
                if (!headers.BackColor.IsEmpty) mView.ColumnHeadersDefaultCellStyle.BackColor = headers.BackColor;
                if (!headers.ForeColor.IsEmpty) mView.ColumnHeadersDefaultCellStyle.ForeColor = headers.ForeColor;
            }

            Infragistics.Win.Appearance selectors = settings.RowSelectorAppearance;
            if (selectors != null)
            {
                mView.EnableHeadersVisualStyles = false;
                if (!selectors.BackColor.IsEmpty) mView.RowHeadersDefaultCellStyle.BackColor = selectors.BackColor;
            }
        }

        private void ApplyColumn(DataGridViewColumn viewColumn, UltraGridColumn column)
        {
            viewColumn.HeaderText = column.Header.Caption;
            viewColumn.Visible = !column.Hidden;
            viewColumn.SortMode = mLayout.Override.HeaderClickAction == HeaderClickAction.SortMulti
                ? DataGridViewColumnSortMode.Automatic
                : DataGridViewColumnSortMode.NotSortable;
        }

        private DataGridViewColumn ViewColumnFor(UltraGridColumn column)
        {
            if (column.Index < mView.Columns.Count && mView.Columns[column.Index].Tag == column)
            {
                return mView.Columns[column.Index];
            }

            return null;
        }

        #endregion

        #region Rows and cells of the view

        /// <summary>
        /// The grid row shown by a view row; the template row gets one with no list object.
        /// </summary>
        private UltraGridRow RowFor(DataGridViewRow viewRow)
        {
            UltraGridRow row = viewRow.Tag as UltraGridRow;
            if (row == null)
            {
                row = new UltraGridRow(this, null);
                row.ViewRow = viewRow;
                viewRow.Tag = row;
            }

            return row;
        }

        private UltraGridCell CellAt(int rowIndex, int columnIndex)
        {
            if (rowIndex < 0 || columnIndex < 0) return null;

            UltraGridColumn column = mView.Columns[columnIndex].Tag as UltraGridColumn;
            return column == null ? null : RowFor(mView.Rows[rowIndex]).Cells[column];
        }

        private UltraGridCell CurrentCellWrapper()
        {
            DataGridViewCell current = mView.CurrentCell;
            return current == null ? null : CellAt(current.RowIndex, current.ColumnIndex);
        }

        private bool CanEdit(UltraGridCell cell)
        {
            if (cell == null || mBinding == null) return false;
            if (cell == mCancelledCell) return false;
            if (mLayout.Override.AllowUpdate == DefaultableBoolean.False) return false;
            if (cell.Activation != Activation.AllowEdit) return false;
            if (mBinding.IsReadOnly(cell.Column.Index)) return false;
            if (cell.Row.ListObject == null && !CanAddRows) return false;
            return true;
        }

        private static bool IsOverlayColumn(UltraGridColumn column)
        {
            UltraControlContainerEditor container = column.EditorComponent as UltraControlContainerEditor;
            return column.ValueList != null || (container != null && container.EditingControl != null);
        }

        private void SelectViewRow(UltraGridRow row, bool selected)
        {
            if (row == null || row.ViewRow == null || row.ViewRow.DataGridView != mView) return;
            if (mView.SelectionMode == DataGridViewSelectionMode.CellSelect) return;

            if (row.ViewRow.Selected != selected)
            {
                row.ViewRow.Selected = selected;
            }
        }

        /// <summary>
        /// Makes selection changes from code raise AfterSelectChange once.
        /// </summary>
        private void ChangeSelection(Action change)
        {
            mSelectionBatchDepth++;
            try
            {
                change();
            }
            finally
            {
                mSelectionBatchDepth--;
            }

            if (mSelectionBatchDepth == 0 && mSelectionChangedInBatch)
            {
                mSelectionChangedInBatch = false;
                OnAfterSelectChange(new AfterSelectChangeEventArgs());
            }
        }

        /// <summary>
        /// Raises the activation events for the view's current cell when it has moved.
        /// </summary>
        private void UpdateActivation()
        {
            UltraGridCell cell = CurrentCellWrapper();
            UltraGridRow row = cell == null ? null : cell.Row;

            if (row != mActiveRow)
            {
                mActiveRow = row;
                mCancelledCell = null;
                if (row != null)
                {
                    OnAfterRowActivate(EventArgs.Empty);
                }
            }

            if (cell != null && cell != mCancelledCell && cell != mLastActivatedCell)
            {
                mCancelledCell = null;
                mLastActivatedCell = null;

                bool cancel = cell.Activation == Activation.Disabled;
                if (!cancel)
                {
                    CancelableCellEventArgs args = new CancelableCellEventArgs(cell);
                    OnBeforeCellActivate(args);
                    cancel = args.Cancel;
                }

                if (cancel)
                {
                    mCancelledCell = cell;
                }
                else
                {
                    mLastActivatedCell = cell;
                    OnAfterCellActivate(EventArgs.Empty);
                }
            }
            else if (cell == null)
            {
                mCancelledCell = null;
                mLastActivatedCell = null;
            }
        }

        /// <summary>
        /// Tab and Shift+Tab: the next cell that is a tab stop, or out of the grid when there is
        /// none (or when TabNavigation is NextControl).
        /// </summary>
        private bool ProcessTab(bool backward)
        {
            CloseOverlay(true);
            if (mView.IsCurrentCellInEditMode && !mView.EndEdit())
            {
                return true;
            }

            DataGridViewCell current = mView.CurrentCell;
            if (mLayout.TabNavigation == TabNavigation.NextControlOnLastCell && current != null)
            {
                DataGridViewCell next = FindTabStop(current.RowIndex, current.ColumnIndex, backward);
                if (next != null)
                {
                    mView.CurrentCell = next;
                    return true;
                }
            }

            // Out of the grid: the search starts at the view, so that it does not land in it again.
            Control container = (Control)FindForm() ?? Parent;
            if (container != null)
            {
                container.SelectNextControl(mView, !backward, true, true, true);
            }

            return true;
        }

        private DataGridViewCell FindTabStop(int rowIndex, int columnIndex, bool backward)
        {
            List<DataGridViewColumn> columns = new List<DataGridViewColumn>();
            foreach (DataGridViewColumn column in mView.Columns)
            {
                if (column.Visible) columns.Add(column);
            }

            columns.Sort((a, b) => a.DisplayIndex.CompareTo(b.DisplayIndex));
            if (columns.Count == 0) return null;

            int position = columns.FindIndex(c => c.Index == columnIndex);
            int step = backward ? -1 : 1;
            int rowCount = mView.Rows.Count;

            for (int row = rowIndex; row >= 0 && row < rowCount; row += step)
            {
                for (position += step; position >= 0 && position < columns.Count; position += step)
                {
                    UltraGridCell cell = CellAt(row, columns[position].Index);
                    if (cell != null && cell.IsTabStop && cell.Activation != Activation.Disabled)
                    {
                        return mView.Rows[row].Cells[columns[position].Index];
                    }
                }

                position = backward ? columns.Count : -1;
            }

            return null;
        }

        #endregion

        #region View event handlers

        private void View_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;

            UltraGridColumn column = mView.Columns[e.ColumnIndex].Tag as UltraGridColumn;
            if (column == null) return;

            e.Value = FormatCellValue(column, e.Value);
            e.FormattingApplied = true;

            DataGridViewRow viewRow = mView.Rows[e.RowIndex];
            Infragistics.Win.Appearance appearance = null;
            if (mTemplateRow != null && viewRow == mTemplateRow.ViewRow)
            {
                appearance = mLayout.Override.TemplateAddRowAppearance;
            }
            else
            {
                UltraGridRow row = viewRow.Tag as UltraGridRow;
                if (row != null)
                {
                    appearance = row.AppearanceIfSet;
                }
            }

            if (appearance != null)
            {
                if (!appearance.BackColor.IsEmpty) e.CellStyle.BackColor = appearance.BackColor;
                if (!appearance.ForeColor.IsEmpty) e.CellStyle.ForeColor = appearance.ForeColor;
            }
        }

        private void View_CellParsing(object sender, DataGridViewCellParsingEventArgs e)
        {
            UltraGridCell cell = CellAt(e.RowIndex, e.ColumnIndex);
            if (cell == null) return;

            object value;
            if (!TryParseCellText(cell.Column, cell.ResolvedStyle, e.Value as string, out value))
            {
                // Text that makes no value leaves the cell as it was.
                value = mView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
            }

            e.Value = value;
            e.ParsingApplied = true;
        }

        private void View_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (mSyncDepth > 0 || mBinding == null || e.RowIndex < 0 || e.ColumnIndex < 0) return;

            UltraGridCell cell = CellAt(e.RowIndex, e.ColumnIndex);
            if (cell == null) return;

            UltraGridRow row = cell.Row;

            // Some runtimes commit the edited text without raising CellParsing; the text is read
            // here then.
            object value = mView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
            string text = value as string;
            if (text != null && !TryParseCellText(cell.Column, cell.ResolvedStyle, text, out value))
            {
                RefreshRow(row);
                return;
            }

            value = ConvertForColumn(cell.Column, value);
            if (row.ListObject == null)
            {
                // A value typed in the template row adds a row; an empty one adds nothing.
                if (value == DBNull.Value)
                {
                    ClearTemplateRow();
                    return;
                }

                AddRowFromTemplate(row);
                if (row.ListObject == null) return;
            }

            WriteValue(row, cell.Column, value);
        }

        private void View_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (mSyncDepth > 0) return;

            UltraGridCell cell = CellAt(e.RowIndex, e.ColumnIndex);
            if (!CanEdit(cell))
            {
                e.Cancel = true;
            }
            else if (IsOverlayColumn(cell.Column))
            {
                e.Cancel = true;
                BeginOverlayEditLater(cell, false);
            }
        }

        private void View_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (mSyncDepth > 0) return;

            OnAfterExitEditMode(EventArgs.Empty);
        }

        private void View_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
            if (mLayout.Override.CellClickAction == CellClickAction.CellSelect) return;
            if ((Control.ModifierKeys & (Keys.Control | Keys.Shift)) != Keys.None) return;

            UltraGridCell clicked = CellAt(e.RowIndex, e.ColumnIndex);
            if (clicked == null) return;

            // After the activation events, which may cancel the cell's activation.
            InvokeLater(() =>
            {
                UltraGridCell cell = ActiveCell;
                if (cell == null || cell != clicked || !CanEdit(cell)) return;

                if (IsOverlayColumn(cell.Column))
                {
                    BeginOverlayEdit(cell, true);
                }
                else if (!mView.IsCurrentCellInEditMode)
                {
                    mView.BeginEdit(true);
                }
            });
        }

        /// <summary>
        /// Runs the action once the view has finished handling the current input.
        /// </summary>
        private void InvokeLater(MethodInvoker action)
        {
            if (IsHandleCreated)
            {
                BeginInvoke(action);
            }
            else
            {
                action();
            }
        }

        private void View_CurrentCellChanged(object sender, EventArgs e)
        {
            if (mSyncDepth > 0 || mActivatingFromCode) return;

            if (mOverlayCell != null && mOverlayCell != CurrentCellWrapper())
            {
                CloseOverlay(true);
            }

            // A click or key moves the current cell before the view sets its own selection; the
            // activation events follow that, so that what their handlers select is kept.
            InvokeLater(UpdateActivation);
        }

        private void View_SelectionChanged(object sender, EventArgs e)
        {
            if (mSyncDepth > 0) return;

            if (mSelectionBatchDepth > 0)
            {
                mSelectionChangedInBatch = true;
                return;
            }

            OnAfterSelectChange(new AfterSelectChangeEventArgs());
        }

        private void View_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            // The template row is not a row of the data; it stays.
            if (mTemplateRow != null && e.Row == mTemplateRow.ViewRow)
            {
                e.Cancel = true;
            }
        }

        private void View_Sorted(object sender, EventArgs e)
        {
            // The template row stays at the bottom.
            if (HasTemplateRow && mTemplateRow.ViewRow.Index != mView.Rows.Count - 1)
            {
                ShowTemplateRow(false);
                ShowTemplateRow(CanAddRows);
            }
        }

        private void View_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            if (mSyncDepth > 0 || mBinding == null) return;

            if (mTemplateRow != null && !HasTemplateRow)
            {
                mTemplateRow = null;
                InvokeLater(() => ShowTemplateRow(CanAddRows));
            }

            // Rows the user deleted are removed from the source.
            List<UltraGridRow> removed = mListRows.FindAll(r => r.ViewRow == null || r.ViewRow.DataGridView != mView);
            foreach (UltraGridRow row in removed)
            {
                int index = mListRows.IndexOf(row);
                if (index < 0) continue;

                mListRows.RemoveAt(index);
                mRemovingUserRow = true;
                try
                {
                    mBinding.Remove(row.ListObject);
                }
                finally
                {
                    mRemovingUserRow = false;
                }
            }
        }

        private void View_SortCompare(object sender, DataGridViewSortCompareEventArgs e)
        {
            object first = e.CellValue1 == DBNull.Value ? null : e.CellValue1;
            object second = e.CellValue2 == DBNull.Value ? null : e.CellValue2;

            if (first == null || second == null)
            {
                e.SortResult = first == null ? (second == null ? 0 : -1) : 1;
            }
            else if (first.GetType() == second.GetType() && first is IComparable)
            {
                e.SortResult = ((IComparable)first).CompareTo(second);
            }
            else
            {
                e.SortResult = string.Compare(first.ToString(), second.ToString(), StringComparison.CurrentCulture);
            }

            e.Handled = true;
        }

        private void View_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            e.ThrowException = false;
        }

        private void View_Scroll(object sender, ScrollEventArgs e)
        {
            CloseOverlay(true);
        }

        private void View_Enter(object sender, EventArgs e)
        {
            OnGotFocus(e);
        }

        private void View_Leave(object sender, EventArgs e)
        {
            OnLostFocus(e);
        }

        private void View_MouseDown(object sender, MouseEventArgs e)
        {
            OnMouseDown(e);
        }

        private void View_MouseUp(object sender, MouseEventArgs e)
        {
            OnMouseUp(e);
        }

        private void View_MouseClick(object sender, MouseEventArgs e)
        {
            OnMouseClick(e);
        }

        private void View_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            OnMouseDoubleClick(e);
        }

        private void View_KeyDown(object sender, KeyEventArgs e)
        {
            OnKeyDown(e);
        }

        private void View_KeyUp(object sender, KeyEventArgs e)
        {
            OnKeyUp(e);
        }

        private void View_KeyPress(object sender, KeyPressEventArgs e)
        {
            OnKeyPress(e);
        }

        #endregion

        #region Control overrides

        protected override void OnContextMenuStripChanged(EventArgs e)
        {
            base.OnContextMenuStripChanged(e);
            mView.ContextMenuStrip = ContextMenuStrip;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && mBinding != null)
            {
                mBinding.ListChanged -= Binding_ListChanged;
                mBinding.Dispose();
                mBinding = null;
            }

            base.Dispose(disposing);
        }

        #endregion

        /// <summary>
        /// The DataGridView inside the grid; it hands keys to the grid first.
        /// </summary>
        private sealed class GridView : DataGridView
        {
            private readonly UltraGrid mOwner;

            public GridView(UltraGrid owner)
            {
                mOwner = owner;
            }

            protected override bool ProcessDialogKey(Keys keyData)
            {
                return mOwner.ProcessGridKey(keyData) || base.ProcessDialogKey(keyData);
            }

            protected override bool ProcessDataGridViewKey(KeyEventArgs e)
            {
                return mOwner.ProcessGridKey(e.KeyData) || base.ProcessDataGridViewKey(e);
            }
        }
    }
}
