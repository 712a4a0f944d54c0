// Stand-in for the Infragistics type ValueListItem: one entry of a ValueList, a data value with the
// text shown for it. Written from the callers in this project; only the members they use.
using System;

namespace Infragistics.Win
{
    /// <summary>
    /// An entry of a <see cref="ValueList"/>: the value stored when the entry is picked and the
    /// text shown for it.
    /// </summary>
    public class ValueListItem
    {
        #region Private member variables

        private object mDataValue;
        private string mDisplayText;

        #endregion

        #region Constructors

        public ValueListItem()
        {
        }

        public ValueListItem(object dataValue)
        {
            mDataValue = dataValue;
        }

        public ValueListItem(object dataValue, string displayText)
        {
            mDataValue = dataValue;
            mDisplayText = displayText;
        }

        #endregion

        #region Public properties

        /// <summary>
        /// The value that a control takes when this entry is picked.
        /// </summary>
        public object DataValue
        {
            get { return mDataValue; }
            set
            {
                mDataValue = value;
                OnChanged();
            }
        }

        /// <summary>
        /// The text shown for the entry; without one, the data value's own text.
        /// </summary>
        public string DisplayText
        {
            get
            {
                if (mDisplayText != null)
                {
                    return mDisplayText;
                }

                return mDataValue == null || mDataValue == DBNull.Value ? string.Empty : mDataValue.ToString();
            }
            set
            {
                mDisplayText = value;
                OnChanged();
            }
        }

        /// <summary>
        /// Names the sub-objects whose localised resources the designer applies; kept for the
        /// designer code, it has no effect here.
        /// </summary>
        public string ForceApplyResources { get; set; }

        /// <summary>
        /// Any object the caller wants to keep with the entry.
        /// </summary>
        public object Tag { get; set; }

        #endregion

        #region Internal members

        /// <summary>
        /// The list that holds the entry, told of changes so that the controls showing it refresh.
        /// </summary>
        internal ValueList Owner { get; set; }

        private void OnChanged()
        {
            if (Owner != null)
            {
                Owner.RaiseItemsChanged();
            }
        }

        #endregion

        public override string ToString()
        {
            return DisplayText;
        }
    }
}
