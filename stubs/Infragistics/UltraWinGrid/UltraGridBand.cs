// Stand-in for the Infragistics types UltraGridBand, UltraGridColumn and their collections
// (BandsCollection, ColumnsCollection, the column header). Written from the callers in this
// project; only the members they use, and the header caption and Hidden that the shared grid
// builds on.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Win.UltraWinGrid
{
    /// <summary>
    /// A band of the grid: the columns of one level of the bound data. The grid here shows one
    /// level, band 0.
    /// </summary>
    public class UltraGridBand
    {
        private readonly ColumnsCollection mColumns;
        private bool mColHeadersVisible = true;

        /// <summary>
        /// A band as the designer code creates it; parentIndex -1 is the top band.
        /// </summary>
        public UltraGridBand(string key, int parentIndex)
        {
            Key = key;
            ParentIndex = parentIndex;
            mColumns = new ColumnsCollection(this);
        }

        public string Key { get; internal set; }

        public int ParentIndex { get; private set; }

        public ColumnsCollection Columns
        {
            get { return mColumns; }
        }

        /// <summary>
        /// False hides the column headers.
        /// </summary>
        public bool ColHeadersVisible
        {
            get { return mColHeadersVisible; }
            set
            {
                mColHeadersVisible = value;
                if (Layout != null)
                {
                    Layout.OnChanged();
                }
            }
        }

        internal UltraGridLayout Layout { get; set; }

        internal int Index { get; set; }

        public override string ToString()
        {
            return Key;
        }
    }

    /// <summary>
    /// The bands of a grid's layout.
    /// </summary>
    public class BandsCollection : IEnumerable<UltraGridBand>
    {
        private readonly UltraGridLayout mLayout;
        private readonly List<UltraGridBand> mBands = new List<UltraGridBand>();

        internal BandsCollection(UltraGridLayout layout)
        {
            mLayout = layout;
        }

        public int Count
        {
            get { return mBands.Count; }
        }

        public UltraGridBand this[int index]
        {
            get { return mBands[index]; }
        }

        /// <summary>
        /// Band 0, made when it is first needed.
        /// </summary>
        internal UltraGridBand TopBand
        {
            get
            {
                if (mBands.Count == 0)
                {
                    AddDesignedBand(new UltraGridBand(string.Empty, -1));
                }

                return mBands[0];
            }
        }

        internal void AddDesignedBand(UltraGridBand band)
        {
            band.Layout = mLayout;
            band.Index = mBands.Count;
            mBands.Add(band);
            mLayout.OnChanged();
        }

        public IEnumerator<UltraGridBand> GetEnumerator()
        {
            return mBands.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return mBands.GetEnumerator();
        }
    }

    /// <summary>
    /// The header of a column.
    /// </summary>
    public class UltraGridColumnHeader
    {
        private readonly UltraGridColumn mColumn;
        private string mCaption;

        internal UltraGridColumnHeader(UltraGridColumn column)
        {
            mColumn = column;
        }

        public UltraGridColumn Column
        {
            get { return mColumn; }
        }

        /// <summary>
        /// The text shown in the header; the column's key until set.
        /// </summary>
        public string Caption
        {
            get { return mCaption ?? mColumn.Key; }
            set
            {
                mCaption = value;
                mColumn.OnChanged();
            }
        }
    }

    /// <summary>
    /// A column of a band, made by the grid for each property of the bound data.
    /// </summary>
    public class UltraGridColumn
    {
        #region Private member variables

        private readonly UltraGridBand mBand;
        private readonly UltraGridColumnHeader mHeader;
        private bool mHidden;
        private ColumnStyle mStyle;
        private string mFormat;
        private IFormatProvider mFormatInfo;
        private ValueList mValueList;
        private object mEditorComponent;
        private bool mTabStop = true;

        #endregion

        internal UltraGridColumn(UltraGridBand band, string key, Type dataType, int index)
        {
            mBand = band;
            Key = key;
            DataType = dataType;
            Index = index;
            mHeader = new UltraGridColumnHeader(this);
        }

        #region Public properties

        /// <summary>
        /// The name of the data property the column shows (the UltraDataColumn's or DataColumn's
        /// key).
        /// </summary>
        public string Key { get; private set; }

        /// <summary>
        /// The type of the values in the column.
        /// </summary>
        public Type DataType { get; private set; }

        /// <summary>
        /// Position of the column in its band, in the order of the data's properties.
        /// </summary>
        public int Index { get; private set; }

        public UltraGridBand Band
        {
            get { return mBand; }
        }

        public UltraGridColumnHeader Header
        {
            get { return mHeader; }
        }

        public bool Hidden
        {
            get { return mHidden; }
            set
            {
                mHidden = value;
                OnChanged();
            }
        }

        /// <summary>
        /// How the cells edit their values; DropDownList picks from <see cref="ValueList"/>.
        /// </summary>
        public ColumnStyle Style
        {
            get { return mStyle; }
            set
            {
                mStyle = value;
                OnChanged();
            }
        }

        /// <summary>
        /// Format string for values that can be formatted (numbers), e.g. "#0.000".
        /// </summary>
        public string Format
        {
            get { return mFormat; }
            set
            {
                mFormat = value;
                OnChanged();
            }
        }

        /// <summary>
        /// Culture or format provider used to show and read the values; the current culture when
        /// null.
        /// </summary>
        public IFormatProvider FormatInfo
        {
            get { return mFormatInfo; }
            set
            {
                mFormatInfo = value;
                OnChanged();
            }
        }

        /// <summary>
        /// The entries offered when the cell is edited; the cells show the entries' texts.
        /// </summary>
        public ValueList ValueList
        {
            get { return mValueList; }
            set
            {
                if (mValueList != null)
                {
                    mValueList.ItemsChanged -= ValueList_ItemsChanged;
                }

                mValueList = value;

                if (mValueList != null)
                {
                    mValueList.ItemsChanged += ValueList_ItemsChanged;
                }

                OnChanged();
            }
        }

        /// <summary>
        /// An editor that replaces the text box when a cell is edited (an
        /// UltraControlContainerEditor).
        /// </summary>
        public object EditorComponent
        {
            get { return mEditorComponent; }
            set
            {
                mEditorComponent = value;
                OnChanged();
            }
        }

        /// <summary>
        /// Whether Tab stops on the column's cells (unless a cell says otherwise).
        /// </summary>
        public bool TabStop
        {
            get { return mTabStop; }
            set { mTabStop = value; }
        }

        #endregion

        internal void OnChanged()
        {
            if (mBand.Layout != null)
            {
                mBand.Layout.Grid.OnColumnChanged(this);
            }
        }

        private void ValueList_ItemsChanged(object sender, EventArgs e)
        {
            OnChanged();
        }

        public override string ToString()
        {
            return Key;
        }
    }

    /// <summary>
    /// The columns of a band.
    /// </summary>
    public class ColumnsCollection : IEnumerable<UltraGridColumn>
    {
        private readonly UltraGridBand mBand;
        private readonly List<UltraGridColumn> mColumns = new List<UltraGridColumn>();

        internal ColumnsCollection(UltraGridBand band)
        {
            mBand = band;
        }

        public int Count
        {
            get { return mColumns.Count; }
        }

        public UltraGridColumn this[int index]
        {
            get { return mColumns[index]; }
        }

        public UltraGridColumn this[string key]
        {
            get
            {
                foreach (UltraGridColumn column in mColumns)
                {
                    if (column.Key == key)
                    {
                        return column;
                    }
                }

                throw new ArgumentException("No column has the key " + key + ".", "key");
            }
        }

        public bool Exists(string key)
        {
            foreach (UltraGridColumn column in mColumns)
            {
                if (column.Key == key)
                {
                    return true;
                }
            }

            return false;
        }

        internal void Reset(IEnumerable<UltraGridColumn> columns)
        {
            mColumns.Clear();
            mColumns.AddRange(columns);
        }

        public IEnumerator<UltraGridColumn> GetEnumerator()
        {
            return mColumns.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return mColumns.GetEnumerator();
        }
    }
}
