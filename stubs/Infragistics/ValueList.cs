// Stand-in for the Infragistics type ValueList: the list of values a drop-down offers (grid
// columns, ComboBoxTool). Written from the callers in this project; only the members they use.
using System;

namespace Infragistics.Win
{
    /// <summary>
    /// A list of entries, each a data value with its display text, that drop-downs offer.
    /// </summary>
    public class ValueList
    {
        #region Private member variables

        private readonly ValueListItemsCollection mItems;

        #endregion

        #region Constructors

        public ValueList()
        {
            mItems = new ValueListItemsCollection(this);
        }

        /// <summary>
        /// The number identifies the list in the designer code that creates it.
        /// </summary>
        public ValueList(int id) : this()
        {
            Id = id;
        }

        #endregion

        #region Public properties and events

        public int Id { get; private set; }

        public ValueListItemsCollection ValueListItems
        {
            get { return mItems; }
        }

        /// <summary>
        /// Raised after an entry is added, removed or changed, so that the controls showing the
        /// list refresh their drop-downs.
        /// </summary>
        public event EventHandler ItemsChanged;

        #endregion

        #region Public methods

        /// <summary>
        /// The first entry whose data value equals the given value, or null.
        /// </summary>
        public ValueListItem FindByDataValue(object dataValue)
        {
            foreach (ValueListItem item in mItems)
            {
                if (Equals(item.DataValue, dataValue))
                {
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// The display text of the entry holding the value, or null when no entry holds it.
        /// </summary>
        public string GetDisplayText(object dataValue)
        {
            ValueListItem item = FindByDataValue(dataValue);
            return item == null ? null : item.DisplayText;
        }

        #endregion

        internal void RaiseItemsChanged()
        {
            EventHandler handler = ItemsChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
