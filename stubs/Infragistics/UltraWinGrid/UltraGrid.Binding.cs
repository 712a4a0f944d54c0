// Part of the stand-in for the Infragistics control UltraGrid: building the rows and columns from
// the data source, keeping them in step with it, and the template row in which the user adds rows.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
    public partial class UltraGrid
    {
        #region Binding

        /// <summary>
        /// Builds the columns and rows from the data source, applies the layout and raises
        /// InitializeLayout.
        /// </summary>
        private void Bind()
        {
            CloseOverlay(false);

            if (mBinding != null)
            {
                mBinding.ListChanged -= Binding_ListChanged;
                mBinding.Dispose();
                mBinding = null;
            }

            if (mDataSource != null)
            {
                mBinding = new GridBinding(mDataSource);
                mBinding.ListChanged += Binding_ListChanged;
            }

            mSyncDepth++;
            try
            {
                if (mView.IsCurrentCellInEditMode)
                {
                    mView.CancelEdit();
                }

                mView.CurrentCell = null;
                mView.Rows.Clear();
                mView.Columns.Clear();
                mListRows.Clear();
                mTemplateRow = null;
                mActiveRow = null;
                mCancelledCell = null;
                mLastActivatedCell = null;

                UltraGridBand band = mLayout.Bands.TopBand;
                List<UltraGridColumn> columns = new List<UltraGridColumn>();
                if (mBinding != null)
                {
                    for (int i = 0; i < mBinding.Properties.Count; i++)
                    {
                        PropertyDescriptor property = mBinding.Properties[i];
                        columns.Add(new UltraGridColumn(band, property.Name, property.PropertyType, i));
                    }
                }

                band.Columns.Reset(columns);

                foreach (UltraGridColumn column in columns)
                {
                    DataGridViewTextBoxColumn viewColumn = new DataGridViewTextBoxColumn();
                    viewColumn.Name = column.Key;
                    viewColumn.ValueType = typeof(object);
                    viewColumn.Tag = column;
                    ApplyColumn(viewColumn, column);
                    mView.Columns.Add(viewColumn);
                }

                if (mBinding != null)
                {
                    for (int i = 0; i < mBinding.List.Count; i++)
                    {
                        InsertRow(mBinding.List[i], i);
                    }
                }

                ApplyLayout();
                mView.CurrentCell = null;
                mView.ClearSelection();
            }
            finally
            {
                mSyncDepth--;
            }

            OnInitializeLayout(new InitializeLayoutEventArgs(mLayout));
        }

        /// <summary>
        /// Shows a row object of the source at the given position of the source's list; the new
        /// row goes below the rows shown, above the template row.
        /// </summary>
        private UltraGridRow InsertRow(object item, int listIndex)
        {
            UltraGridRow row = new UltraGridRow(this, item);
            mListRows.Insert(listIndex, row);

            mSyncDepth++;
            try
            {
                int viewIndex = DataRowCount;
                mView.Rows.Insert(viewIndex, 1);
                DataGridViewRow viewRow = mView.Rows[viewIndex];
                viewRow.Tag = row;
                row.ViewRow = viewRow;
            }
            finally
            {
                mSyncDepth--;
            }

            RefreshRow(row);
            return row;
        }

        private void RemoveRow(UltraGridRow row)
        {
            if (mOverlayCell != null && mOverlayCell.Row == row)
            {
                CloseOverlay(false);
            }

            mSyncDepth++;
            try
            {
                if (row.ViewRow != null && row.ViewRow.DataGridView == mView)
                {
                    if (mView.CurrentCell != null && mView.CurrentCell.RowIndex == row.ViewRow.Index && mView.IsCurrentCellInEditMode)
                    {
                        mView.CancelEdit();
                    }

                    mView.Rows.Remove(row.ViewRow);
                }
            }
            finally
            {
                mSyncDepth--;
            }
        }

        /// <summary>
        /// Puts the source's values of the row into the view.
        /// </summary>
        private void RefreshRow(UltraGridRow row)
        {
            if (mBinding == null || row.ListObject == null || row.ViewRow == null || row.ViewRow.DataGridView != mView) return;

            mSyncDepth++;
            try
            {
                int count = Math.Min(mBinding.Properties.Count, mView.Columns.Count);
                for (int i = 0; i < count; i++)
                {
                    object value = mBinding.GetValue(row.ListObject, i);
                    DataGridViewCell viewCell = row.ViewRow.Cells[i];
                    if (!Equals(viewCell.Value, value))
                    {
                        viewCell.Value = value;
                    }
                }
            }
            finally
            {
                mSyncDepth--;
            }
        }

        /// <summary>
        /// Writes a user's value (or one set through UltraGridCell.Value) to the source, which raises
        /// the source's own events, then shows the row as the source now holds it.
        /// </summary>
        private void WriteValue(UltraGridRow row, UltraGridColumn column, object value)
        {
            try
            {
                object current = mBinding.GetValue(row.ListObject, column.Index);
                if (!Equals(current, value ?? DBNull.Value))
                {
                    mBinding.SetValue(row.ListObject, column.Index, value ?? DBNull.Value);
                }
            }
            finally
            {
                // The handlers may have rebound the grid; the row is then no longer shown.
                RefreshRow(row);
            }
        }

        private void Binding_ListChanged(object sender, ListChangedEventArgs e)
        {
            switch (e.ListChangedType)
            {
                case ListChangedType.ItemChanged:
                    if (e.NewIndex >= 0 && e.NewIndex < mListRows.Count)
                    {
                        RefreshRow(mListRows[e.NewIndex]);
                    }
                    break;

                case ListChangedType.ItemAdded:
                    if (mPendingUserRow != null)
                    {
                        // The row the user started: it is linked to the new object before the
                        // source's RowAdded handlers fill it in.
                        LinkUserRow(mPendingUserRow, mBinding.List[e.NewIndex], e.NewIndex);
                    }
                    else if (e.NewIndex >= 0 && e.NewIndex <= mListRows.Count)
                    {
                        InsertRow(mBinding.List[e.NewIndex], e.NewIndex);
                    }
                    break;

                case ListChangedType.ItemDeleted:
                    if (!mRemovingUserRow && e.NewIndex >= 0 && e.NewIndex < mListRows.Count)
                    {
                        UltraGridRow row = mListRows[e.NewIndex];
                        mListRows.RemoveAt(e.NewIndex);
                        RemoveRow(row);
                    }
                    break;

                case ListChangedType.ItemMoved:
                    if (e.OldIndex >= 0 && e.OldIndex < mListRows.Count && e.NewIndex >= 0 && e.NewIndex < mListRows.Count)
                    {
                        UltraGridRow row = mListRows[e.OldIndex];
                        mListRows.RemoveAt(e.OldIndex);
                        mListRows.Insert(e.NewIndex, row);
                    }
                    break;

                case ListChangedType.Reset:
                    if (mPendingUserRow == null && !mRemovingUserRow)
                    {
                        RebuildRows();
                    }
                    break;

                case ListChangedType.PropertyDescriptorAdded:
                case ListChangedType.PropertyDescriptorDeleted:
                case ListChangedType.PropertyDescriptorChanged:
                    Bind();
                    break;
            }
        }

        private void RebuildRows()
        {
            CloseOverlay(false);

            mSyncDepth++;
            try
            {
                if (mView.IsCurrentCellInEditMode)
                {
                    mView.CancelEdit();
                }

                foreach (UltraGridRow row in mListRows)
                {
                    if (row.ViewRow != null && row.ViewRow.DataGridView == mView)
                    {
                        mView.Rows.Remove(row.ViewRow);
                    }
                }

                mListRows.Clear();
                for (int i = 0; i < mBinding.List.Count; i++)
                {
                    InsertRow(mBinding.List[i], i);
                }
            }
            finally
            {
                mSyncDepth--;
            }
        }

        /// <summary>
        /// A row the user has started in the template row: adds an object to the source, whose
        /// RowAdded handlers may fill it in.
        /// </summary>
        private void AddUserRow(UltraGridRow row)
        {
            if (mBinding == null || !mBinding.CanAddNew || row.ListObject != null) return;

            mPendingUserRow = row;
            object item;
            try
            {
                item = mBinding.AddNew();
            }
            finally
            {
                mPendingUserRow = null;
            }

            if (row.ListObject == null && item != null)
            {
                // The source did not report the new object; it is found in the list instead.
                int index = mBinding.List.IndexOf(item);
                LinkUserRow(row, item, index < 0 ? mListRows.Count : index);
            }

            RefreshRow(row);
        }

        private void LinkUserRow(UltraGridRow row, object item, int listIndex)
        {
            mPendingUserRow = null;
            row.ListObject = item;
            mListRows.Insert(Math.Min(listIndex, mListRows.Count), row);
        }

        private bool CanAddRows
        {
            get { return mBinding != null && mBinding.CanAddNew && mLayout.Override.AllowAddNew == AllowAddNew.TemplateOnBottom; }
        }

        private bool HasTemplateRow
        {
            get { return mTemplateRow != null && mTemplateRow.ViewRow != null && mTemplateRow.ViewRow.DataGridView == mView; }
        }

        /// <summary>
        /// Adds the template row at the bottom, or removes it.
        /// </summary>
        private void ShowTemplateRow(bool show)
        {
            // A view without columns takes no rows.
            show = show && mView.Columns.Count > 0;
            if (show == HasTemplateRow) return;

            mSyncDepth++;
            try
            {
                if (show)
                {
                    int viewIndex = mView.Rows.Add();
                    DataGridViewRow viewRow = mView.Rows[viewIndex];
                    mTemplateRow = new UltraGridRow(this, null);
                    mTemplateRow.ViewRow = viewRow;
                    viewRow.Tag = mTemplateRow;
                    viewRow.HeaderCell.Value = "*";
                }
                else
                {
                    if (mOverlayCell != null && mOverlayCell.Row == mTemplateRow)
                    {
                        CloseOverlay(false);
                    }

                    if (mView.CurrentCell != null && mView.CurrentCell.RowIndex == mTemplateRow.ViewRow.Index)
                    {
                        mView.CancelEdit();
                        mView.CurrentCell = null;
                    }

                    mView.Rows.Remove(mTemplateRow.ViewRow);
                    mTemplateRow = null;
                }
            }
            finally
            {
                mSyncDepth--;
            }
        }

        /// <summary>
        /// The user has put a value in the template row: it becomes a data row for a new object of
        /// the source (whose RowAdded handlers may fill it in), and a new template row follows it.
        /// </summary>
        private void AddRowFromTemplate(UltraGridRow row)
        {
            if (row != mTemplateRow) return;

            row.ViewRow.HeaderCell.Value = null;
            mTemplateRow = null;
            AddUserRow(row);

            if (row.ListObject == null)
            {
                // The source took no row: the row is the template row again.
                mTemplateRow = row;
                row.ViewRow.HeaderCell.Value = "*";
                ClearTemplateRow();
                return;
            }

            // Rows are not added to the view while it is handling the edit.
            InvokeLater(() => ShowTemplateRow(CanAddRows));
        }

        private void ClearTemplateRow()
        {
            if (!HasTemplateRow) return;

            mSyncDepth++;
            try
            {
                foreach (DataGridViewCell viewCell in mTemplateRow.ViewRow.Cells)
                {
                    viewCell.Value = null;
                }
            }
            finally
            {
                mSyncDepth--;
            }
        }

        #endregion
    }
}
