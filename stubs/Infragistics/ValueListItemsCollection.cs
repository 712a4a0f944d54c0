// Stand-in for the Infragistics type ValueListItemsCollection: the entries of a ValueList.
// Written from the callers in this project; only the members they use.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Win
{
    /// <summary>
    /// The ordered entries of a <see cref="ValueList"/>. Every change is reported through
    /// <see cref="ValueList.ItemsChanged"/>.
    /// </summary>
    public class ValueListItemsCollection : IEnumerable<ValueListItem>
    {
        private readonly ValueList mOwner;
        private readonly List<ValueListItem> mItems = new List<ValueListItem>();

        internal ValueListItemsCollection(ValueList owner)
        {
            mOwner = owner;
        }

        public int Count
        {
            get { return mItems.Count; }
        }

        public ValueListItem this[int index]
        {
            get { return mItems[index]; }
        }

        /// <summary>
        /// Adds an entry whose text is the value's own text.
        /// </summary>
        public ValueListItem Add(object dataValue)
        {
            return Add(new ValueListItem(dataValue));
        }

        public ValueListItem Add(object dataValue, string displayText)
        {
            return Add(new ValueListItem(dataValue, displayText));
        }

        public ValueListItem Add(ValueListItem item)
        {
            if (item == null) throw new ArgumentNullException("item");

            item.Owner = mOwner;
            mItems.Add(item);
            mOwner.RaiseItemsChanged();
            return item;
        }

        public void AddRange(ValueListItem[] items)
        {
            if (items == null) throw new ArgumentNullException("items");

            foreach (ValueListItem item in items)
            {
                item.Owner = mOwner;
                mItems.Add(item);
            }

            mOwner.RaiseItemsChanged();
        }

        /// <summary>
        /// Removes the entry at the given position.
        /// </summary>
        public void Remove(int index)
        {
            mItems[index].Owner = null;
            mItems.RemoveAt(index);
            mOwner.RaiseItemsChanged();
        }

        public void Remove(ValueListItem item)
        {
            if (mItems.Remove(item))
            {
                item.Owner = null;
                mOwner.RaiseItemsChanged();
            }
        }

        public void Clear()
        {
            foreach (ValueListItem item in mItems)
            {
                item.Owner = null;
            }

            mItems.Clear();
            mOwner.RaiseItemsChanged();
        }

        public int IndexOf(ValueListItem item)
        {
            return mItems.IndexOf(item);
        }

        public IEnumerator<ValueListItem> GetEnumerator()
        {
            return mItems.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return mItems.GetEnumerator();
        }
    }
}
