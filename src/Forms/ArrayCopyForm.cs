namespace TALLENEX.Applications.Cam.Forms
{
    using System;
    using System.Windows.Forms;
    using TALLENEX.Applications.Cam.Controls;
    using TALLENEX.Shared.Controls.Forms;
    using TALLENEX.Shared.StruCad;
    using TALLENEX.Shared.Utility;

    /// <summary>
    /// Asks how to copy the selected holes as an array: the numbers of rows and columns and the
    /// spacings between them. The original hole is the cell in the first row and column; the
    /// columns run along X and the rows along Y. The spacings are shown and entered in the units
    /// of the view and given back in millimetres.
    /// </summary>
    public partial class ArrayCopyForm : BaseForm
    {
        #region Private member variables

        /// <summary>
        /// The last values taken with OK, offered again the next time the form opens.
        /// </summary>
        private static int msNumRows = 1;
        private static int msNumColumns = 2;
        private static double msRowSpacing = HoleViewGroup._defaultHoleSpacingY;
        private static double msColumnSpacing = HoleViewGroup._defaultHoleSpacingX;

        /// <summary>
        /// The units the spacings are shown and read in.
        /// </summary>
        private readonly IUnitsProvider mUnitsProvider;

        private int mNumRows;
        private int mNumColumns;
        private double mRowSpacing;
        private double mColumnSpacing;

        #endregion

        #region Constructor

        /// <summary>
        /// Makes the form for the given view, whose units the spacings are in.
        /// </summary>
        /// <param name="camControl">The view holding the holes to copy.</param>
        public ArrayCopyForm(CamControl camControl)
        {
            InitializeComponent();
            mUnitsProvider = camControl;

            Text = CamViewerStrings.ArrayCopyTitleCaption;
            mNumRowsLabel.Text = CamViewerStrings.NumRowsCaption;
            mNumColumnsLabel.Text = CamViewerStrings.NumColumnsCaption;
            mRowSpacingLabel.Text = CamViewerStrings.RowSpacingCaption;
            mColumnSpacingLabel.Text = CamViewerStrings.ColumnSpacingCaption;
            mOKButton.Text = StruCadSystemStrings.OKCaption;
            mCancelButton.Text = StruCadSystemStrings.CancelCaption;

            mNumRows = msNumRows;
            mNumColumns = msNumColumns;
            mRowSpacing = msRowSpacing;
            mColumnSpacing = msColumnSpacing;
            mNumRowsUpDown.Value = mNumRows;
            mNumColumnsUpDown.Value = mNumColumns;
            mRowSpacingTextBox.Text = new Length(mRowSpacing).ToString(mUnitsProvider);
            mColumnSpacingTextBox.Text = new Length(mColumnSpacing).ToString(mUnitsProvider);
        }

        #endregion

        #region Public properties

        /// <summary>
        /// The number of rows, counting the row of the original hole.
        /// </summary>
        public int NumRows
        {
            get { return mNumRows; }
        }

        /// <summary>
        /// The number of columns, counting the column of the original hole.
        /// </summary>
        public int NumColumns
        {
            get { return mNumColumns; }
        }

        /// <summary>
        /// The distance between rows, along Y, in millimetres.
        /// </summary>
        public double RowSpacing
        {
            get { return mRowSpacing; }
        }

        /// <summary>
        /// The distance between columns, along X, in millimetres.
        /// </summary>
        public double ColumnSpacing
        {
            get { return mColumnSpacing; }
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Takes the values, or keeps the form open on a spacing that is not a length.
        /// </summary>
        private void mOKButton_Click(object sender, EventArgs e)
        {
            Length rowSpacing, columnSpacing;
            if (!Length.TryParse(mRowSpacingTextBox.Text, mUnitsProvider, out rowSpacing))
            {
                RefuseLength(mRowSpacingTextBox);
                return;
            }
            if (!Length.TryParse(mColumnSpacingTextBox.Text, mUnitsProvider, out columnSpacing))
            {
                RefuseLength(mColumnSpacingTextBox);
                return;
            }

            mNumRows = (int)mNumRowsUpDown.Value;
            mNumColumns = (int)mNumColumnsUpDown.Value;
            mRowSpacing = rowSpacing.Millimeters;
            mColumnSpacing = columnSpacing.Millimeters;

            msNumRows = mNumRows;
            msNumColumns = mNumColumns;
            msRowSpacing = mRowSpacing;
            msColumnSpacing = mColumnSpacing;

            DialogResult = DialogResult.OK;
        }

        #endregion

        #region Private methods

        private void RefuseLength(TextBox textBox)
        {
            MessageBox.Show(this, string.Format(CamViewerStrings.InvalidLengthCaption, textBox.Text), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            textBox.Focus();
            textBox.SelectAll();
        }

        #endregion
    }
}
