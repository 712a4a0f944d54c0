// Stand-in for the Infragistics types UltraDataBand, UltraDataColumn and UltraDataColumnsCollection
// (the schema of an UltraDataSource). Written from the callers in this project; only the members
// they use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Infragistics.Win.UltraWinDataSource
{
    /// <summary>
    /// The schema of an <see cref="UltraDataSource"/>: its columns.
    /// </summary>
    public class UltraDataBand
    {
        private readonly UltraDataSource mDataSource;
        private readonly UltraDataColumnsCollection mColumns;

        internal UltraDataBand(UltraDataSource dataSource, string key)
        {
            mDataSource = dataSource;
            Key = key;
            mColumns = new UltraDataColumnsCollection(this);
        }

        public string Key { get; private set; }

        public UltraDataColumnsCollection Columns
        {
            get { return mColumns; }
        }

        internal UltraDataSource DataSource
        {
            get { return mDataSource; }
        }
    }

    /// <summary>
    /// A column of an <see cref="UltraDataBand"/>: its key and the type of its values.
    /// </summary>
    public class UltraDataColumn
    {
        private readonly UltraDataBand mBand;

        internal UltraDataColumn(UltraDataBand band, string key, Type dataType, int index)
        {
            mBand = band;
            Key = key;
            DataType = dataType;
            Index = index;
            Descriptor = new UltraDataColumnDescriptor(this);
        }

        public string Key { get; private set; }

        public Type DataType { get; private set; }

        /// <summary>
        /// Position of the column in its band, counted from 0 in the order the columns were added.
        /// </summary>
        public int Index { get; private set; }

        public UltraDataBand Band
        {
            get { return mBand; }
        }

        /// <summary>
        /// How bound controls read and write the column.
        /// </summary>
        internal PropertyDescriptor Descriptor { get; private set; }

        public override string ToString()
        {
            return Key;
        }
    }

    /// <summary>
    /// The columns of an <see cref="UltraDataBand"/>.
    /// </summary>
    public class UltraDataColumnsCollection : IEnumerable<UltraDataColumn>
    {
        private readonly UltraDataBand mBand;
        private readonly List<UltraDataColumn> mColumns = new List<UltraDataColumn>();

        internal UltraDataColumnsCollection(UltraDataBand band)
        {
            mBand = band;
        }

        public int Count
        {
            get { return mColumns.Count; }
        }

        public UltraDataColumn this[int index]
        {
            get { return mColumns[index]; }
        }

        public UltraDataColumn this[string key]
        {
            get
            {
                foreach (UltraDataColumn column in mColumns)
                {
                    if (column.Key == key)
                    {
                        return column;
                    }
                }

                throw new ArgumentException("No column has the key " + key + ".", "key");
            }
        }

        /// <summary>
        /// Adds a column holding values of the given type; the rows already there hold DBNull in
        /// it.
        /// </summary>
        public UltraDataColumn Add(string key, Type dataType)
        {
            if (key == null) throw new ArgumentNullException("key");
            if (dataType == null) throw new ArgumentNullException("dataType");

            foreach (UltraDataColumn existing in mColumns)
            {
                if (existing.Key == key)
                {
                    throw new ArgumentException("A column with the key " + key + " already exists.", "key");
                }
            }

            UltraDataColumn column = new UltraDataColumn(mBand, key, dataType, mColumns.Count);
            mColumns.Add(column);
            mBand.DataSource.OnColumnAdded(column);
            return column;
        }

        public bool Exists(string key)
        {
            foreach (UltraDataColumn column in mColumns)
            {
                if (column.Key == key)
                {
                    return true;
                }
            }

            return false;
        }

        public IEnumerator<UltraDataColumn> GetEnumerator()
        {
            return mColumns.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return mColumns.GetEnumerator();
        }
    }

    /// <summary>
    /// Reads and writes one column of the rows for bound controls. A write through it is an edit
    /// made in a bound control, so it raises <see cref="UltraDataSource.CellDataUpdated"/>.
    /// </summary>
    internal sealed class UltraDataColumnDescriptor : PropertyDescriptor
    {
        private readonly UltraDataColumn mColumn;

        public UltraDataColumnDescriptor(UltraDataColumn column) : base(column.Key, null)
        {
            mColumn = column;
        }

        public UltraDataColumn Column
        {
            get { return mColumn; }
        }

        public override Type ComponentType
        {
            get { return typeof(UltraDataRow); }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        public override Type PropertyType
        {
            get { return mColumn.DataType; }
        }

        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override object GetValue(object component)
        {
            return ((UltraDataRow)component)[mColumn];
        }

        public override void ResetValue(object component)
        {
        }

        public override void SetValue(object component, object value)
        {
            ((UltraDataRow)component).SetValueFromBoundControl(mColumn, value);
        }

        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }
    }
}
