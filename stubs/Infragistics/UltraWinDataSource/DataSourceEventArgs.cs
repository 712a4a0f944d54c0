// Stand-in for the Infragistics event argument types CellDataUpdatedEventArgs, RowAddedEventArgs
// and RowDeletedEventArgs of UltraDataSource. Written from the callers in this project.
using System;

namespace Infragistics.Win.UltraWinDataSource
{
    /// <summary>
    /// A cell written by a bound control: its row, its column and the value now in it.
    /// </summary>
    public class CellDataUpdatedEventArgs : EventArgs
    {
        public CellDataUpdatedEventArgs(UltraDataRow row, UltraDataColumn column, object newValue)
        {
            Row = row;
            Column = column;
            NewValue = newValue;
        }

        public UltraDataRow Row { get; private set; }

        public UltraDataColumn Column { get; private set; }

        public object NewValue { get; private set; }
    }

    /// <summary>
    /// A row added by a bound control.
    /// </summary>
    public class RowAddedEventArgs : EventArgs
    {
        public RowAddedEventArgs(UltraDataRow row)
        {
            Row = row;
        }

        public UltraDataRow Row { get; private set; }
    }

    /// <summary>
    /// A row removed by a bound control; it is no longer in the data source.
    /// </summary>
    public class RowDeletedEventArgs : EventArgs
    {
        public RowDeletedEventArgs(UltraDataRow row)
        {
            Row = row;
        }

        public UltraDataRow Row { get; private set; }
    }
}
