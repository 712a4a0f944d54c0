namespace TALLENEX.Shared.Controls
{
    // Inside the namespace, so that namespaces of TALLENEX.Shared (Color, ...) cannot hide these
    // types.
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Forms;
    using Infragistics.Win;
    using Infragistics.Win.UltraWinGrid;
    using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;
    using TALLENEX.Shared.Controls.UltraWinGrid;
    using TALLENEX.Shared.StruCad;
    using TALLENEX.Shared.Utility;

    /// <summary>
    /// The grid of the applications. Over the plain grid it shows and reads lengths
    /// (<see cref="Length"/> cells) in its <see cref="Units"/>, gives the column headers their
    /// localised captions and hides the <see cref="ExcludeColumns"/> each time it is bound, offers
    /// enum columns as drop-down lists (<see cref="CreateEnumValueLists"/>), selects the row under
    /// a right click, and edits one column of all the selected rows at once
    /// (<see cref="BatchUpdate"/>).
    /// </summary>
    public class ACUltraGrid : UltraGrid, IUnitsProvider
    {
        #region Private member variables

        private UnitsOfMeasurement mUnits = UnitsOfMeasurement.Metric;
        private int mImperialPrecision = Length.DefaultImperialPrecision;
        private InchDisplayStyle mInchesDisplayStyle = InchDisplayStyle.Fraction;
        private bool mEnableEventHandlers = true;

        #endregion

        #region Constructor

        public ACUltraGrid()
        {
        }

        #endregion

        #region Public properties

        /// <summary>
        /// The units length cells are shown and typed in. Changing them shows the cells again.
        /// </summary>
        [DefaultValue(UnitsOfMeasurement.Metric)]
        public UnitsOfMeasurement Units
        {
            get { return mUnits; }
            set
            {
                mUnits = value;
                View.Invalidate();
            }
        }

        /// <summary>
        /// The denominator imperial lengths are rounded to, e.g. 16 for sixteenths of an inch.
        /// </summary>
        [DefaultValue(Length.DefaultImperialPrecision)]
        public int ImperialPrecision
        {
            get { return mImperialPrecision; }
            set
            {
                mImperialPrecision = value;
                View.Invalidate();
            }
        }

        /// <summary>
        /// How imperial lengths write the part below one inch: as a fraction or as decimals.
        /// </summary>
        [DefaultValue(InchDisplayStyle.Fraction)]
        public InchDisplayStyle InchesDisplayStyle
        {
            get { return mInchesDisplayStyle; }
            set
            {
                mInchesDisplayStyle = value;
                View.Invalidate();
            }
        }

        /// <summary>
        /// Whether a right click on a row selects it (alone, unless it is selected already) and
        /// makes it active before the context menu opens.
        /// </summary>
        [DefaultValue(false)]
        public bool AllowRightClickRowSelection { get; set; }

        /// <summary>
        /// The column of a data binding that the grid stands for; kept for the binding code of the
        /// forms, the grid itself does not use it.
        /// </summary>
        [DefaultValue(null)]
        public string BindingColumnName { get; set; }

        /// <summary>
        /// Whether the grid does its own work on its events: localising the headers, hiding the
        /// excluded columns, sizing the columns after binding and selecting rows on a right click.
        /// </summary>
        [DefaultValue(true)]
        public bool EnableEventHandlers
        {
            get { return mEnableEventHandlers; }
            set { mEnableEventHandlers = value; }
        }

        /// <summary>
        /// The keys of the columns of the data that the grid hides each time it is bound; null
        /// for none.
        /// </summary>
        [DefaultValue(null)]
        public string[] ExcludeColumns { get; set; }

        /// <summary>
        /// Whether the columns are sized to their contents each time the grid is bound (unless
        /// the layout fits them to the grid's width).
        /// </summary>
        [DefaultValue(false)]
        public bool GridAutoResize { get; set; }

        /// <summary>
        /// Whether the column headers get localised captions each time the grid is bound: the
        /// shared string of the column's key followed by "Caption" (e.g. "DiameterCaption"),
        /// where there is one. <see cref="BeforeColumnHeaderLocalisation"/> can skip it.
        /// </summary>
        [DefaultValue(false)]
        public bool GridTranslate { get; set; }

        #endregion

        #region Events

        /// <summary>
        /// Raised each time the grid is about to localise its column headers; a handler can skip
        /// it.
        /// </summary>
        public event BeforeColumnLocalisationEventHandler BeforeColumnHeaderLocalisation;

        protected virtual void OnBeforeColumnHeaderLocalisation(BeforeColumnLocalisationEventArgs e)
        {
            BeforeColumnLocalisationEventHandler handler = BeforeColumnHeaderLocalisation;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Gives each enum column that has no value list one with an entry per value of the enum
        /// that may be shown (not marked [Browsable(false)]), in declaration order, with its
        /// localised caption. The cells then show the captions and edit through a drop-down.
        /// </summary>
        public void CreateEnumValueLists()
        {
            foreach (UltraGridBand band in DisplayLayout.Bands)
            {
                foreach (UltraGridColumn column in band.Columns)
                {
                    Type type = Nullable.GetUnderlyingType(column.DataType) ?? column.DataType;
                    if (type.IsEnum && column.ValueList == null)
                    {
                        column.ValueList = CreateEnumValueList(type);
                    }
                }
            }
        }

        /// <summary>
        /// Asks for a column and a value, and puts the value in that column of every selected row
        /// whose cell the user could edit there (the cell allows editing and BeforeCellActivate
        /// does not refuse it). Each value is written as an edit in the grid is, so the data
        /// source reports each change. Does nothing when no row is selected or the grid may not
        /// be edited.
        /// </summary>
        public void BatchUpdate()
        {
            List<UltraGridRow> rows = Selected.Rows.Where(r => r.ListObject != null).ToList();
            if (rows.Count == 0 || DisplayLayout.Override.AllowUpdate == DefaultableBoolean.False) return;

            List<UltraGridColumn> columns = DisplayLayout.Bands[0].Columns.Where(c => !c.Hidden).ToList();
            if (columns.Count == 0) return;

            UltraGridColumn startColumn = ActiveCell != null && columns.Contains(ActiveCell.Column) ? ActiveCell.Column : columns[0];
            UltraGridRow sampleRow = ActiveRow != null && rows.Contains(ActiveRow) ? ActiveRow : rows[0];

            using (BatchUpdateForm form = new BatchUpdateForm(this, columns, startColumn, sampleRow))
            {
                if (form.ShowDialog(FindForm()) != DialogResult.OK) return;

                ApplyToRows(rows, form.Column, form.Value);
            }
        }

        #endregion

        #region Internal members

        /// <summary>
        /// Reads a value of the column from text as the grid reads what the user types; false
        /// when the text makes no value.
        /// </summary>
        internal bool TryParseColumnText(UltraGridColumn column, string text, out object value)
        {
            return TryParseCellText(column, column.Style, text, out value);
        }

        #endregion

        #region Protected overrides

        /// <summary>
        /// Writes lengths in the grid's units; other values as the plain grid does.
        /// </summary>
        protected override string FormatCellValue(UltraGridColumn column, object value)
        {
            if (value is Length)
            {
                return Length.Format(((Length)value).Millimeters, mUnits, mImperialPrecision, mInchesDisplayStyle);
            }

            return base.FormatCellValue(column, value);
        }

        /// <summary>
        /// Reads lengths in the grid's units (plain numbers are millimetres, or inches in
        /// imperial units; text with units marks is read in those); other values as the plain
        /// grid does.
        /// </summary>
        protected override bool TryParseCellText(UltraGridColumn column, ColumnStyle style, string text, out object value)
        {
            Type type = Nullable.GetUnderlyingType(column.DataType) ?? column.DataType;
            if (type == typeof(Length) && !string.IsNullOrWhiteSpace(text))
            {
                Length length;
                if (Length.TryParse(text, this, out length))
                {
                    value = length;
                    return true;
                }

                value = null;
                return false;
            }

            return base.TryParseCellText(column, style, text, out value);
        }

        /// <summary>
        /// Localises the headers, hides the excluded columns and sizes the columns before the
        /// InitializeLayout handlers run.
        /// </summary>
        protected override void OnInitializeLayout(InitializeLayoutEventArgs e)
        {
            if (mEnableEventHandlers)
            {
                if (GridTranslate)
                {
                    BeforeColumnLocalisationEventArgs args = new BeforeColumnLocalisationEventArgs();
                    OnBeforeColumnHeaderLocalisation(args);
                    if (!args.SkipLocalisation)
                    {
                        LocaliseColumnHeaders();
                    }
                }

                if (ExcludeColumns != null)
                {
                    foreach (UltraGridBand band in DisplayLayout.Bands)
                    {
                        foreach (UltraGridColumn column in band.Columns)
                        {
                            if (ExcludeColumns.Contains(column.Key))
                            {
                                column.Hidden = true;
                            }
                        }
                    }
                }

                if (GridAutoResize && DisplayLayout.AutoFitStyle != AutoFitStyle.ResizeAllColumns)
                {
                    View.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
                }
            }

            base.OnInitializeLayout(e);
        }

        /// <summary>
        /// A right click on a row that is not selected selects that row alone and makes it
        /// active, so that the context menu works on it.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (mEnableEventHandlers && AllowRightClickRowSelection && e.Button == MouseButtons.Right)
            {
                UltraGridRow row = GetRowFromPoint(e.Location);
                if (row != null && row.ListObject != null && !row.Selected)
                {
                    Selected.Rows.Clear();
                    ActiveRow = row;
                    row.Selected = true;
                }
            }

            base.OnMouseDown(e);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Puts the value in the column of each row whose cell the user could edit.
        /// </summary>
        private void ApplyToRows(List<UltraGridRow> rows, UltraGridColumn column, object value)
        {
            foreach (UltraGridRow row in rows)
            {
                // A handler of an earlier change may have rebuilt the rows.
                if (row.Index < 0 || row.ListObject == null) continue;

                UltraGridCell cell = row.Cells[column];
                if (cell.Activation != Activation.AllowEdit) continue;

                CancelableCellEventArgs args = new CancelableCellEventArgs(cell);
                OnBeforeCellActivate(args);
                if (args.Cancel) continue;

                cell.Value = value;
            }
        }

        private void LocaliseColumnHeaders()
        {
            foreach (UltraGridBand band in DisplayLayout.Bands)
            {
                foreach (UltraGridColumn column in band.Columns)
                {
                    string caption = StruCadSystemStrings.ResourceManager.GetString(column.Key + "Caption", StruCadSystemStrings.Culture);
                    if (!string.IsNullOrEmpty(caption))
                    {
                        column.Header.Caption = caption;
                    }
                }
            }
        }

        /// <summary>
        /// A list of the enum's values that may be shown, with their captions: the captions of the
        /// enum's localising type converter when it has one, otherwise the shared captions
        /// ("{value}Caption").
        /// </summary>
        private static ValueList CreateEnumValueList(Type enumType)
        {
            TypeConverter converter = TypeDescriptor.GetConverter(enumType);
            LocalizedEnumTypeConverter localizedConverter = converter as LocalizedEnumTypeConverter;

            ValueList list = new ValueList();
            foreach (FieldInfo field in enumType.GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                BrowsableAttribute browsable = (BrowsableAttribute)Attribute.GetCustomAttribute(field, typeof(BrowsableAttribute));
                if (browsable != null && !browsable.Browsable) continue;

                object value = field.GetValue(null);
                string text = localizedConverter != null ? localizedConverter.GetString(value) : SystemStringHandler.GetLocalisedEnumValue(value);
                list.ValueListItems.Add(value, text);
            }

            return list;
        }

        #endregion
    }
}
