// Part of the stand-in for the Infragistics UltraGrid: reads and writes the grid's data source (an
// UltraDataSource, a DataTable or DataView, or any list whose items have properties).
using System;
using System.Collections;
using System.ComponentModel;

namespace Infragistics.Win.UltraWinGrid
{
    /// <summary>
    /// The grid's view of its data source: the list of row objects, one property per column, and
    /// the list's change notifications.
    /// </summary>
    internal sealed class GridBinding : IDisposable
    {
        private readonly IList mList;
        private readonly IBindingList mBindingList;
        private readonly PropertyDescriptorCollection mProperties;

        public GridBinding(object dataSource)
        {
            object list = dataSource;
            IListSource listSource = dataSource as IListSource;
            if (listSource != null)
            {
                list = listSource.GetList();
            }

            mList = list as IList;
            if (mList == null)
            {
                throw new ArgumentException("The grid binds to an IList or an IListSource (" + dataSource.GetType().Name + " is neither).", "dataSource");
            }

            mBindingList = mList as IBindingList;

            ITypedList typedList = mList as ITypedList;
            if (typedList != null)
            {
                mProperties = typedList.GetItemProperties(null);
            }
            else if (mList.Count > 0 && mList[0] != null)
            {
                mProperties = TypeDescriptor.GetProperties(mList[0]);
            }
            else
            {
                mProperties = PropertyDescriptorCollection.Empty;
            }

            if (mBindingList != null)
            {
                mBindingList.ListChanged += BindingList_ListChanged;
            }
        }

        /// <summary>
        /// Raised when the list reports a change (values, rows or columns).
        /// </summary>
        public event ListChangedEventHandler ListChanged;

        public IList List
        {
            get { return mList; }
        }

        public PropertyDescriptorCollection Properties
        {
            get { return mProperties; }
        }

        public bool CanAddNew
        {
            get { return mBindingList != null && mBindingList.AllowNew && !mList.IsReadOnly; }
        }

        public bool CanRemove
        {
            get { return mBindingList == null ? !mList.IsFixedSize && !mList.IsReadOnly : mBindingList.AllowRemove; }
        }

        public bool IsReadOnly(int column)
        {
            return mProperties[column].IsReadOnly || (mBindingList != null && !mBindingList.AllowEdit);
        }

        public object GetValue(object item, int column)
        {
            return mProperties[column].GetValue(item);
        }

        public void SetValue(object item, int column, object value)
        {
            mProperties[column].SetValue(item, value);
        }

        /// <summary>
        /// Adds a row as a bound control does, and commits it at once.
        /// </summary>
        public object AddNew()
        {
            object item = mBindingList.AddNew();

            IEditableObject editable = item as IEditableObject;
            if (editable != null)
            {
                editable.EndEdit();
            }

            return item;
        }

        public void Remove(object item)
        {
            mList.Remove(item);
        }

        public void Dispose()
        {
            if (mBindingList != null)
            {
                mBindingList.ListChanged -= BindingList_ListChanged;
            }
        }

        private void BindingList_ListChanged(object sender, ListChangedEventArgs e)
        {
            ListChangedEventHandler handler = ListChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
