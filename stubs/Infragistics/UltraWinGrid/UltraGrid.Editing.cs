// Part of the stand-in for the Infragistics control UltraGrid: the text shown for values, reading
// typed text back into values, and editing through a ValueList drop-down or a container editor.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.UltraWinEditors;

namespace Infragistics.Win.UltraWinGrid
{
    public partial class UltraGrid
    {
        #region Value text (overridable)

        /// <summary>
        /// The text a cell shows for a value: the ValueList entry's text, the value formatted with
        /// the column's Format, or the value's own text; empty for DBNull and null.
        /// </summary>
        protected virtual string FormatCellValue(UltraGridColumn column, object value)
        {
            if (value == null || value == DBNull.Value) return string.Empty;

            if (column.ValueList != null)
            {
                string text = column.ValueList.GetDisplayText(value);
                if (text != null) return text;
            }

            IFormattable formattable = value as IFormattable;
            if (formattable != null && (!string.IsNullOrEmpty(column.Format) || column.FormatInfo != null))
            {
                return formattable.ToString(string.IsNullOrEmpty(column.Format) ? null : column.Format, column.FormatInfo ?? CultureInfo.CurrentCulture);
            }

            return value.ToString() ?? string.Empty;
        }

        /// <summary>
        /// Reads a value of the column's type from the text the user typed; false when the text
        /// does not make one. Empty text is DBNull.
        /// </summary>
        protected virtual bool TryParseCellText(UltraGridColumn column, ColumnStyle style, string text, out object value)
        {
            text = (text ?? string.Empty).Trim();
            if (text.Length == 0)
            {
                value = DBNull.Value;
                return true;
            }

            if (column.ValueList != null)
            {
                foreach (ValueListItem item in column.ValueList.ValueListItems)
                {
                    if (string.Equals(item.DisplayText, text, StringComparison.CurrentCultureIgnoreCase))
                    {
                        value = item.DataValue;
                        return true;
                    }
                }
            }

            IFormatProvider provider = column.FormatInfo ?? CultureInfo.CurrentCulture;
            Type type = Nullable.GetUnderlyingType(column.DataType) ?? column.DataType;

            if (style == ColumnStyle.Double)
            {
                double number;
                if (!double.TryParse(text, NumberStyles.Float | NumberStyles.AllowThousands, provider, out number))
                {
                    value = null;
                    return false;
                }

                return TryConvert(number, type, out value);
            }

            return TryConvertText(text, type, provider, out value);
        }

        #endregion

        #region Drop-down and container editing

        /// <summary>
        /// Edits the cell in a drop-down of its column's ValueList, or in its column's container
        /// editor, laid over the cell.
        /// </summary>
        private void BeginOverlayEdit(UltraGridCell cell, bool dropDown)
        {
            CloseOverlay(true);

            if (cell.Row.ViewRow == null || cell.Row.ViewRow.DataGridView != mView) return;

            Rectangle bounds = mView.GetCellDisplayRectangle(cell.Column.Index, cell.Row.ViewRow.Index, false);
            if (bounds.Width <= 0 || bounds.Height <= 0) return;

            if (cell.Column.ValueList != null)
            {
                ComboBox combo = ValueListCombo;
                combo.Items.Clear();
                object value = GetCellValue(cell);
                foreach (ValueListItem item in cell.Column.ValueList.ValueListItems)
                {
                    combo.Items.Add(item);
                    if (Equals(item.DataValue, value))
                    {
                        combo.SelectedItem = item;
                    }
                }

                mOverlayCell = cell;
                combo.Bounds = new Rectangle(bounds.X, bounds.Y, bounds.Width, combo.Height);
                combo.Visible = true;
                combo.BringToFront();
                combo.Focus();
                if (dropDown && combo.Items.Count > 0)
                {
                    combo.DroppedDown = true;
                }
            }
            else
            {
                UltraControlContainerEditor container = (UltraControlContainerEditor)cell.Column.EditorComponent;
                mOverlayCell = cell;
                mOverlayContainer = container;
                if (!container.BeginEdit(mView.RectangleToScreen(bounds), GetCellText(cell), keep => CloseOverlay(keep)))
                {
                    mOverlayCell = null;
                    mOverlayContainer = null;
                }
            }
        }

        private void BeginOverlayEditLater(UltraGridCell cell, bool dropDown)
        {
            InvokeLater(() =>
            {
                if (CurrentCellWrapper() == cell)
                {
                    BeginOverlayEdit(cell, dropDown);
                }
            });
        }

        /// <summary>
        /// Ends the drop-down or container edit; keep writes the picked or typed value to the cell.
        /// </summary>
        private void CloseOverlay(bool keep)
        {
            if (mOverlayCell == null || mClosingOverlay) return;

            mClosingOverlay = true;
            UltraGridCell cell = mOverlayCell;
            try
            {
                bool hasValue = false;
                object value = null;

                if (mOverlayContainer != null)
                {
                    if (keep)
                    {
                        hasValue = TryParseCellText(cell.Column, cell.ResolvedStyle, mOverlayContainer.GetEditedText(), out value);
                    }

                    bool hadFocus = mOverlayContainer.EditingControl != null && mOverlayContainer.EditingControl.ContainsFocus;
                    mOverlayContainer.EndEdit();
                    mOverlayContainer = null;
                    if (hadFocus)
                    {
                        mView.Focus();
                    }
                }
                else
                {
                    ValueListItem item = mValueListCombo.SelectedItem as ValueListItem;
                    if (keep && item != null)
                    {
                        hasValue = true;
                        value = item.DataValue;
                    }

                    bool hadFocus = mValueListCombo.Focused;
                    mValueListCombo.Visible = false;
                    if (hadFocus)
                    {
                        mView.Focus();
                    }
                }

                mOverlayCell = null;

                if (hasValue && cell.Row.ViewRow != null && cell.Row.ViewRow.DataGridView == mView)
                {
                    // A pick in the template row adds a row, as typing in it does.
                    UltraGridRow row = cell.Row;
                    if (row.ListObject == null)
                    {
                        AddRowFromTemplate(row);
                    }

                    if (row.ListObject != null)
                    {
                        WriteValue(row, cell.Column, ConvertForColumn(cell.Column, value));
                    }
                }
            }
            finally
            {
                mClosingOverlay = false;
            }

            OnAfterExitEditMode(EventArgs.Empty);
        }

        private ComboBox ValueListCombo
        {
            get
            {
                if (mValueListCombo == null)
                {
                    mValueListCombo = new ComboBox();
                    // The drop-down here only takes one of its entries, whatever the column's
                    // Style. In Infragistics, a ValueList column with Style DropDown also lets the
                    // user type text that is not in the list.
                    mValueListCombo.DropDownStyle = ComboBoxStyle.DropDownList;
                    mValueListCombo.Visible = false;
                    mValueListCombo.DropDownClosed += ValueListCombo_DropDownClosed;
                    mValueListCombo.KeyDown += ValueListCombo_KeyDown;
                    mValueListCombo.Leave += ValueListCombo_Leave;
                    mView.Controls.Add(mValueListCombo);
                }

                return mValueListCombo;
            }
        }

        private void ValueListCombo_DropDownClosed(object sender, EventArgs e)
        {
            CloseOverlay(true);
        }

        private void ValueListCombo_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                CloseOverlay(e.KeyCode == Keys.Enter);
            }
        }

        private void ValueListCombo_Leave(object sender, EventArgs e)
        {
            CloseOverlay(true);
        }

        #endregion

        #region Value conversion

        /// <summary>
        /// The value as the column's type, converted when it is of another type.
        /// </summary>
        private object ConvertForColumn(UltraGridColumn column, object value)
        {
            if (value == null || value == DBNull.Value) return DBNull.Value;

            Type type = Nullable.GetUnderlyingType(column.DataType) ?? column.DataType;
            if (type.IsInstanceOfType(value) || type == typeof(object)) return value;

            object converted;
            string text = value as string;
            if (text != null)
            {
                if (TryParseCellText(column, column.Style, text, out converted)) return converted;
            }
            else if (value is IConvertible && TryConvert(Convert.ToDouble(value, CultureInfo.InvariantCulture), type, out converted))
            {
                return converted;
            }

            return value;
        }

        private static bool TryConvertText(string text, Type type, IFormatProvider provider, out object value)
        {
            value = null;
            CultureInfo culture = provider as CultureInfo ?? CultureInfo.CurrentCulture;

            try
            {
                if (type == typeof(string) || type == typeof(object))
                {
                    value = text;
                    return true;
                }

                if (type.IsEnum)
                {
                    value = Enum.Parse(type, text, true);
                    return true;
                }

                // Only a converter that really makes the type counts (some runtimes hand out general
                // converters that return the text itself).
                TypeConverter converter = TypeDescriptor.GetConverter(type);
                if (converter != null && converter.GetType() != typeof(TypeConverter) && converter.CanConvertFrom(typeof(string)))
                {
                    object converted = converter.ConvertFromString(null, culture, text);
                    if (type.IsInstanceOfType(converted))
                    {
                        value = converted;
                        return true;
                    }
                }

                MethodInfo parse = type.GetMethod("Parse", BindingFlags.Public | BindingFlags.Static, null, new[] { typeof(string) }, null);
                if (parse != null && type.IsAssignableFrom(parse.ReturnType))
                {
                    value = parse.Invoke(null, new object[] { text });
                    return true;
                }

                double number;
                if (double.TryParse(text, NumberStyles.Float | NumberStyles.AllowThousands, provider, out number))
                {
                    return TryConvert(number, type, out value);
                }

                value = Convert.ChangeType(text, type, provider);
                return true;
            }
            catch (Exception ex)
            {
                if (ex is TargetInvocationException || ex is FormatException || ex is ArgumentException ||
                    ex is InvalidCastException || ex is OverflowException || ex is NotSupportedException)
                {
                    value = null;
                    return false;
                }

                throw;
            }
        }

        /// <summary>
        /// A number as the given type: a number type, or a type with a conversion from double.
        /// </summary>
        private static bool TryConvert(double number, Type type, out object value)
        {
            value = null;

            if (type == typeof(double) || type == typeof(object))
            {
                value = number;
                return true;
            }

            if (type.IsPrimitive || type == typeof(decimal))
            {
                try
                {
                    value = Convert.ChangeType(number, type, CultureInfo.InvariantCulture);
                    return true;
                }
                catch (OverflowException)
                {
                    return false;
                }
            }

            foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.Static))
            {
                if ((method.Name == "op_Implicit" || method.Name == "op_Explicit") && method.ReturnType == type)
                {
                    ParameterInfo[] parameters = method.GetParameters();
                    if (parameters.Length == 1 && parameters[0].ParameterType == typeof(double))
                    {
                        value = method.Invoke(null, new object[] { number });
                        return true;
                    }
                }
            }

            return false;
        }

        #endregion
    }
}
