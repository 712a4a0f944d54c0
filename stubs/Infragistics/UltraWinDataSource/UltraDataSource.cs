// Stand-in for the Infragistics component UltraDataSource: rows and columns built in code that a
// grid binds to, with events for the edits, adds and deletes made in the bound grid. Written from
// the callers in this project; only the members they use.
using System;
using System.Collections;
using System.ComponentModel;

namespace Infragistics.Win.UltraWinDataSource
{
    public delegate void CellDataUpdatedEventHandler(object sender, CellDataUpdatedEventArgs e);

    public delegate void RowAddedEventHandler(object sender, RowAddedEventArgs e);

    public delegate void RowDeletedEventHandler(object sender, RowDeletedEventArgs e);

    /// <summary>
    /// A table built in code (one band of columns and its rows) that a grid binds to. It is a
    /// bindable list of <see cref="UltraDataRow"/>s: what code puts in it shows in the bound grid,
    /// and what a user does in the grid raises <see cref="CellDataUpdated"/>,
    /// <see cref="RowAdded"/> and <see cref="RowDeleted"/>. Changes made by code raise none of
    /// these three.
    /// </summary>
    public class UltraDataSource : Component, IBindingList, ITypedList
    {
        #region Private member variables

        private readonly UltraDataBand mBand;
        private readonly UltraDataRowsCollection mRows;
        private ListChangedEventHandler mListChanged;

        #endregion

        #region Constructors

        public UltraDataSource()
        {
            mBand = new UltraDataBand(this, "Band 0");
            mRows = new UltraDataRowsCollection(this);
        }

        public UltraDataSource(IContainer container) : this()
        {
            if (container != null)
            {
                container.Add(this);
            }
        }

        #endregion

        #region Public properties and events

        /// <summary>
        /// The columns.
        /// </summary>
        public UltraDataBand Band
        {
            get { return mBand; }
        }

        public UltraDataRowsCollection Rows
        {
            get { return mRows; }
        }

        /// <summary>
        /// Raised after a bound control has written a cell's value.
        /// </summary>
        public event CellDataUpdatedEventHandler CellDataUpdated;

        /// <summary>
        /// Raised after a bound control has added a row (a user starting a new row in a grid).
        /// </summary>
        public event RowAddedEventHandler RowAdded;

        /// <summary>
        /// Raised after a bound control has removed a row (a user deleting a row in a grid).
        /// </summary>
        public event RowDeletedEventHandler RowDeleted;

        #endregion

        #region Notifications from rows and columns

        internal void OnCellDataUpdated(UltraDataRow row, UltraDataColumn column, object newValue)
        {
            CellDataUpdatedEventHandler handler = CellDataUpdated;
            if (handler != null)
            {
                handler(this, new CellDataUpdatedEventArgs(row, column, newValue));
            }
        }

        internal void OnRowChanged(UltraDataRow row)
        {
            int index = mRows.IndexOf(row);
            if (index >= 0)
            {
                RaiseListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, index));
            }
        }

        internal void OnRowInserted(UltraDataRow row, int index)
        {
            RaiseListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
        }

        internal void OnRowRemoved(int index)
        {
            RaiseListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
        }

        internal void OnColumnAdded(UltraDataColumn column)
        {
            RaiseListChanged(new ListChangedEventArgs(ListChangedType.PropertyDescriptorAdded, column.Descriptor));
        }

        private void RaiseListChanged(ListChangedEventArgs e)
        {
            ListChangedEventHandler handler = mListChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion

        #region Bound controls: ITypedList

        PropertyDescriptorCollection ITypedList.GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            PropertyDescriptor[] descriptors = new PropertyDescriptor[mBand.Columns.Count];
            for (int i = 0; i < descriptors.Length; i++)
            {
                descriptors[i] = mBand.Columns[i].Descriptor;
            }

            return new PropertyDescriptorCollection(descriptors, true);
        }

        string ITypedList.GetListName(PropertyDescriptor[] listAccessors)
        {
            return mBand.Key;
        }

        #endregion

        #region Bound controls: IBindingList

        /// <summary>
        /// A row added by a bound control: raises RowAdded, whose handlers may fill it in.
        /// </summary>
        object IBindingList.AddNew()
        {
            UltraDataRow row = mRows.Add();

            RowAddedEventHandler handler = RowAdded;
            if (handler != null)
            {
                handler(this, new RowAddedEventArgs(row));
            }

            return row;
        }

        /// <summary>
        /// A row removed by a bound control: raises RowDeleted once it is gone.
        /// </summary>
        void IList.RemoveAt(int index)
        {
            UltraDataRow row = mRows[index];
            mRows.RemoveAt(index);

            RowDeletedEventHandler handler = RowDeleted;
            if (handler != null)
            {
                handler(this, new RowDeletedEventArgs(row));
            }
        }

        void IList.Remove(object value)
        {
            UltraDataRow row = value as UltraDataRow;
            int index = row == null ? -1 : mRows.IndexOf(row);
            if (index >= 0)
            {
                ((IList)this).RemoveAt(index);
            }
        }

        event ListChangedEventHandler IBindingList.ListChanged
        {
            add { mListChanged += value; }
            remove { mListChanged -= value; }
        }

        bool IBindingList.AllowNew
        {
            get { return true; }
        }

        bool IBindingList.AllowEdit
        {
            get { return true; }
        }

        bool IBindingList.AllowRemove
        {
            get { return true; }
        }

        bool IBindingList.SupportsChangeNotification
        {
            get { return true; }
        }

        bool IBindingList.SupportsSearching
        {
            get { return false; }
        }

        bool IBindingList.SupportsSorting
        {
            get { return false; }
        }

        bool IBindingList.IsSorted
        {
            get { return false; }
        }

        PropertyDescriptor IBindingList.SortProperty
        {
            get { return null; }
        }

        ListSortDirection IBindingList.SortDirection
        {
            get { return ListSortDirection.Ascending; }
        }

        void IBindingList.AddIndex(PropertyDescriptor property)
        {
        }

        void IBindingList.RemoveIndex(PropertyDescriptor property)
        {
        }

        void IBindingList.ApplySort(PropertyDescriptor property, ListSortDirection direction)
        {
            throw new NotSupportedException();
        }

        void IBindingList.RemoveSort()
        {
            throw new NotSupportedException();
        }

        int IBindingList.Find(PropertyDescriptor property, object key)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region Bound controls: IList

        object IList.this[int index]
        {
            get { return mRows[index]; }
            set { throw new NotSupportedException(); }
        }

        bool IList.IsReadOnly
        {
            get { return false; }
        }

        bool IList.IsFixedSize
        {
            get { return false; }
        }

        int ICollection.Count
        {
            get { return mRows.Count; }
        }

        bool ICollection.IsSynchronized
        {
            get { return false; }
        }

        object ICollection.SyncRoot
        {
            get { return this; }
        }

        int IList.Add(object value)
        {
            throw new NotSupportedException("Rows are added with Rows.Add().");
        }

        void IList.Insert(int index, object value)
        {
            throw new NotSupportedException("Rows are added with Rows.Add().");
        }

        void IList.Clear()
        {
            while (mRows.Count > 0)
            {
                mRows.RemoveAt(mRows.Count - 1);
            }
        }

        bool IList.Contains(object value)
        {
            UltraDataRow row = value as UltraDataRow;
            return row != null && mRows.IndexOf(row) >= 0;
        }

        int IList.IndexOf(object value)
        {
            UltraDataRow row = value as UltraDataRow;
            return row == null ? -1 : mRows.IndexOf(row);
        }

        void ICollection.CopyTo(Array array, int index)
        {
            foreach (UltraDataRow row in mRows)
            {
                array.SetValue(row, index++);
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable)mRows).GetEnumerator();
        }

        #endregion
    }
}
