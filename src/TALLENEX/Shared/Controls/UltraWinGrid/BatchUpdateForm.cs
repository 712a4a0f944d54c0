namespace TALLENEX.Shared.Controls.UltraWinGrid
{
    // Inside the namespace, so that namespaces of TALLENEX.Shared (Color, ...) cannot hide these
    // types.
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using Infragistics.Win;
    using Infragistics.Win.UltraWinGrid;
    using TALLENEX.Shared.Controls.Forms;
    using TALLENEX.Shared.StruCad;

    /// <summary>
    /// Asks which column of a grid to change in all the selected rows, and the value to put in
    /// it (see <see cref="ACUltraGrid.BatchUpdate"/>). The value is typed as in the grid's cells,
    /// or picked from the column's value list. OK is taken only with a value the column can hold.
    /// </summary>
    internal class BatchUpdateForm : BaseForm
    {
        #region Private member variables

        private readonly ACUltraGrid mGrid;
        private readonly UltraGridRow mSampleRow;
        private readonly ComboBox mColumnComboBox;
        private readonly TextBox mValueTextBox;
        private readonly ComboBox mValueComboBox;
        private readonly Label mErrorLabel;
        private readonly Button mOKButton;
        private readonly Button mCancelButton;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates the dialog for the grid's columns.
        /// </summary>
        /// <param name="grid">The grid whose rows are changed.</param>
        /// <param name="columns">The columns that may be picked.</param>
        /// <param name="column">The column picked at first.</param>
        /// <param name="sampleRow">The row whose value of a column is offered at first.</param>
        internal BatchUpdateForm(ACUltraGrid grid, IList<UltraGridColumn> columns, UltraGridColumn column, UltraGridRow sampleRow)
        {
            mGrid = grid;
            mSampleRow = sampleRow;

            Text = StruCadSystemStrings.BatchUpdateCaption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(320, 128);

            Label columnLabel = new Label();
            columnLabel.Text = StruCadSystemStrings.BatchUpdateColumnCaption;
            columnLabel.SetBounds(12, 15, 80, 20);

            mColumnComboBox = new ComboBox();
            mColumnComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            mColumnComboBox.SetBounds(96, 12, 212, 21);

            Label valueLabel = new Label();
            valueLabel.Text = StruCadSystemStrings.BatchUpdateValueCaption;
            valueLabel.SetBounds(12, 45, 80, 20);

            mValueTextBox = new TextBox();
            mValueTextBox.SetBounds(96, 42, 212, 21);
            mValueTextBox.TextChanged += Value_Changed;

            mValueComboBox = new ComboBox();
            mValueComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            mValueComboBox.SetBounds(96, 42, 212, 21);
            mValueComboBox.SelectedIndexChanged += Value_Changed;

            mErrorLabel = new Label();
            mErrorLabel.ForeColor = Color.Firebrick;
            mErrorLabel.SetBounds(12, 70, 296, 20);

            mOKButton = new Button();
            mOKButton.Text = StruCadSystemStrings.OKCaption;
            mOKButton.SetBounds(152, 95, 75, 23);
            mOKButton.Click += OKButton_Click;

            mCancelButton = new Button();
            mCancelButton.Text = StruCadSystemStrings.CancelCaption;
            mCancelButton.DialogResult = DialogResult.Cancel;
            mCancelButton.SetBounds(233, 95, 75, 23);

            Controls.AddRange(new Control[] { columnLabel, mColumnComboBox, valueLabel, mValueTextBox, mValueComboBox, mErrorLabel, mOKButton, mCancelButton });
            AcceptButton = mOKButton;
            CancelButton = mCancelButton;

            int selected = 0;
            foreach (UltraGridColumn c in columns)
            {
                if (c == column)
                {
                    selected = mColumnComboBox.Items.Count;
                }

                mColumnComboBox.Items.Add(new ColumnItem(c));
            }

            mColumnComboBox.SelectedIndexChanged += ColumnComboBox_SelectedIndexChanged;
            mColumnComboBox.SelectedIndex = selected;
        }

        #endregion

        #region Internal properties

        /// <summary>
        /// The column picked.
        /// </summary>
        internal UltraGridColumn Column
        {
            get
            {
                ColumnItem item = mColumnComboBox.SelectedItem as ColumnItem;
                return item == null ? null : item.Column;
            }
        }

        /// <summary>
        /// The value for the column once OK has been taken.
        /// </summary>
        internal object Value { get; private set; }

        #endregion

        #region Private methods

        /// <summary>
        /// Reads the value entered for the column; false when it makes none.
        /// </summary>
        private bool TryGetValue(out object value)
        {
            UltraGridColumn column = Column;
            value = null;
            if (column == null) return false;

            if (column.ValueList != null)
            {
                ValueListItem item = mValueComboBox.SelectedItem as ValueListItem;
                if (item == null) return false;

                value = item.DataValue;
                return true;
            }

            return mGrid.TryParseColumnText(column, mValueTextBox.Text, out value) && value != null && value != DBNull.Value;
        }

        /// <summary>
        /// Offers the value list's entries or a text box for the picked column, starting from the
        /// sample row's value.
        /// </summary>
        private void ColumnComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            UltraGridColumn column = Column;
            if (column == null) return;

            UltraGridCell sample = mSampleRow.Cells[column];
            bool hasList = column.ValueList != null;
            mValueComboBox.Visible = hasList;
            mValueTextBox.Visible = !hasList;

            if (hasList)
            {
                mValueComboBox.Items.Clear();
                foreach (ValueListItem item in column.ValueList.ValueListItems)
                {
                    mValueComboBox.Items.Add(item);
                }

                mValueComboBox.SelectedItem = column.ValueList.FindByDataValue(sample.Value);
            }
            else
            {
                mValueTextBox.Text = sample.Text;
            }

            mErrorLabel.Text = string.Empty;
        }

        private void Value_Changed(object sender, EventArgs e)
        {
            mErrorLabel.Text = string.Empty;
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            object value;
            if (!TryGetValue(out value))
            {
                mErrorLabel.Text = StruCadSystemStrings.BatchUpdateInvalidValueCaption;
                return;
            }

            Value = value;
            DialogResult = DialogResult.OK;
        }

        #endregion

        /// <summary>
        /// A column in the list of columns, shown by its header's caption.
        /// </summary>
        private sealed class ColumnItem
        {
            internal ColumnItem(UltraGridColumn column)
            {
                Column = column;
            }

            internal UltraGridColumn Column { get; private set; }

            public override string ToString()
            {
                return string.IsNullOrEmpty(Column.Header.Caption) ? Column.Key : Column.Header.Caption;
            }
        }
    }
}
