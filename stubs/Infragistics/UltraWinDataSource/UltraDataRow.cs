// Stand-in for the Infragistics types UltraDataRow and UltraDataRowsCollection (the rows of an
// UltraDataSource). Written from the callers in this project; only the members they use.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Win.UltraWinDataSource
{
    /// <summary>
    /// A row of an <see cref="UltraDataSource"/>. Values set through the indexers come from code:
    /// bound controls show them but no data event is raised.
    /// </summary>
    public class UltraDataRow
    {
        private readonly UltraDataSource mDataSource;
        private readonly List<object> mValues = new List<object>();

        internal UltraDataRow(UltraDataSource dataSource)
        {
            mDataSource = dataSource;
        }

        public UltraDataBand Band
        {
            get { return mDataSource.Band; }
        }

        /// <summary>
        /// Position of the row in the data source, or -1 once it has been removed.
        /// </summary>
        public int Index
        {
            get { return mDataSource.Rows.IndexOf(this); }
        }

        /// <summary>
        /// Any object the caller wants to keep with the row.
        /// </summary>
        public object Tag { get; set; }

        public object this[int columnIndex]
        {
            get { return this[Band.Columns[columnIndex]]; }
            set { this[Band.Columns[columnIndex]] = value; }
        }

        public object this[string columnKey]
        {
            get { return this[Band.Columns[columnKey]]; }
            set { this[Band.Columns[columnKey]] = value; }
        }

        public object this[UltraDataColumn column]
        {
            get
            {
                CheckColumn(column);
                return column.Index < mValues.Count ? mValues[column.Index] : DBNull.Value;
            }
            set
            {
                Store(column, value);
                mDataSource.OnRowChanged(this);
            }
        }

        /// <summary>
        /// An edit made in a bound control: stores the value, tells the bound controls, then raises
        /// CellDataUpdated.
        /// </summary>
        internal void SetValueFromBoundControl(UltraDataColumn column, object value)
        {
            Store(column, value);
            mDataSource.OnRowChanged(this);
            mDataSource.OnCellDataUpdated(this, column, this[column]);
        }

        private void Store(UltraDataColumn column, object value)
        {
            CheckColumn(column);

            while (mValues.Count <= column.Index)
            {
                mValues.Add(DBNull.Value);
            }

            mValues[column.Index] = value ?? DBNull.Value;
        }

        private void CheckColumn(UltraDataColumn column)
        {
            if (column == null) throw new ArgumentNullException("column");
            if (column.Band != Band) throw new ArgumentException("The column belongs to another data source.", "column");
        }
    }

    /// <summary>
    /// The rows of an <see cref="UltraDataSource"/>, in the order they were added.
    /// </summary>
    public class UltraDataRowsCollection : IEnumerable<UltraDataRow>
    {
        private readonly UltraDataSource mDataSource;
        private readonly List<UltraDataRow> mRows = new List<UltraDataRow>();

        internal UltraDataRowsCollection(UltraDataSource dataSource)
        {
            mDataSource = dataSource;
        }

        public int Count
        {
            get { return mRows.Count; }
        }

        public UltraDataRow this[int index]
        {
            get { return mRows[index]; }
        }

        /// <summary>
        /// Adds a row whose cells hold DBNull. Rows added by code raise no RowAdded event.
        /// </summary>
        public UltraDataRow Add()
        {
            UltraDataRow row = new UltraDataRow(mDataSource);
            mRows.Add(row);
            mDataSource.OnRowInserted(row, mRows.Count - 1);
            return row;
        }

        /// <summary>
        /// Removes the row. Rows removed by code raise no RowDeleted event.
        /// </summary>
        public void Remove(UltraDataRow row)
        {
            int index = mRows.IndexOf(row);
            if (index >= 0)
            {
                RemoveAt(index);
            }
        }

        public void RemoveAt(int index)
        {
            mRows.RemoveAt(index);
            mDataSource.OnRowRemoved(index);
        }

        public int IndexOf(UltraDataRow row)
        {
            return mRows.IndexOf(row);
        }

        public IEnumerator<UltraDataRow> GetEnumerator()
        {
            return mRows.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return mRows.GetEnumerator();
        }
    }
}
