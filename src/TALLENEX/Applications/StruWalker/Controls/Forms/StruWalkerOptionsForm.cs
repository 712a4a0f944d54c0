namespace TALLENEX.Applications.StruWalker.Controls.Forms
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Windows.Forms;
    using TALLENEX.Applications.Cam;
    using TALLENEX.DSTV;
    using TALLENEX.Shared.Controls;
    using TALLENEX.Shared.Controls.Forms;
    using TALLENEX.Shared.StruCad;
    using TALLENEX.Shared.Utility;

    /// <summary>
    /// Edits the options file of the program, the settings file that the program reads each
    /// time it needs them: the square hole origin and the length of DSTV pieces (read when a
    /// DSTV file is opened), the distances and choices of turning cuts into scribes, and the
    /// range of mitre angles the machine can cut. OK writes every option to the file, so that
    /// each reader finds all the settings it asks for; settings of the file that the form does
    /// not show are written back unchanged. Where the file has no value yet the form shows the
    /// value the program uses without one.
    /// </summary>
    public partial class StruWalkerOptionsForm : BaseForm
    {
        #region Constants

        private const string SquareHoleOriginKey = "SquareHoleOrigin";
        private const string DstvLengthKey = "DstvLength";
        private const string MinimumHoleDistanceKey = "MinimumHoleDistance";
        private const string MinimumEdgeDistanceKey = "MinimumEdgeDistance";
        private const string ToolDiameterKey = "ToolDiameter";
        private const string ToolSafetyMarginKey = "ToolSafetyMargin";
        private const string DefaultNotchRoundingRadiusKey = "DefaultNotchRoundingRadius";
        private const string DrillHolesAtNotchRoundingRadiusKey = "DrillHolesAtNotchRoundingRadius";
        private const string UseDashedScribeLinesKey = "UseDashedScribeLines";
        private const string MachineMitreMinCutAngleKey = "MachineMitreMinCutAngle";
        private const string MachineMitreMaxCutAngleKey = "MachineMitreMaxCutAngle";

        #endregion

        #region Private member variables

        /// <summary>
        /// The options file, read when the form opens and written on OK.
        /// </summary>
        private readonly SettingsFile mSettings;

        #endregion

        #region Constructor

        public StruWalkerOptionsForm()
        {
            InitializeComponent();
            LocaliseControls();

            foreach (DstvHoleSettings.SquareHoleOrigin origin in Enum.GetValues(typeof(DstvHoleSettings.SquareHoleOrigin)))
            {
                mSquareHoleOriginComboEditor.Items.Add(origin, CamStringHandler.GetLocalisedEnumValue(origin));
            }
            foreach (LengthSettings.LengthOutput lengthOption in Enum.GetValues(typeof(LengthSettings.LengthOutput)))
            {
                mDstvLengthComboEditor.Items.Add(lengthOption, CamStringHandler.GetLocalisedEnumValue(lengthOption));
            }

            mSettings = new SettingsFile(OptionsFilePath);
            mSettings.Read();
            ShowOptions();
        }

        #endregion

        #region Private properties

        /// <summary>
        /// The options file, in the folder of the program's data for all users: the file that
        /// PieceView, CutsToScribes and VShapeEndToMitreCutAndMitreScribe read.
        /// </summary>
        private static string OptionsFilePath
        {
            get
            {
                string commonAppDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                string settingsFolder = Path.Combine(commonAppDataFolder, "BrivoRix Ltd\\BIMReview\\");
                return Path.Combine(settingsFolder, "BIMReviewOptions.xml");
            }
        }

        #endregion

        #region Private methods

        private void LocaliseControls()
        {
            Text = CamViewerStrings.OptionsTitleCaption;
            mDstvGroupBox.Text = CamViewerStrings.DstvFilesCaption;
            mSquareHoleOriginLabel.Text = CamViewerStrings.SquareHoleOriginCaption;
            mDstvLengthLabel.Text = CamViewerStrings.DstvLengthCaption;
            mCutsToScribesGroupBox.Text = StruCadSystemStrings.CutsToScribesCaption;
            mMinimumHoleDistanceLabel.Text = CamViewerStrings.MinimumHoleDistanceCaption;
            mMinimumEdgeDistanceLabel.Text = CamViewerStrings.MinimumEdgeDistanceCaption;
            mToolDiameterLabel.Text = CamViewerStrings.ToolDiameterCaption;
            mToolSafetyMarginLabel.Text = CamViewerStrings.ToolSafetyMarginCaption;
            mDefaultNotchRoundingRadiusLabel.Text = StruCadSystemStrings.DefaultNotchRoundingRadiusCaption;
            mDrillHolesAtNotchRoundingRadiusCheckBox.Text = StruCadSystemStrings.DrillHolesAtNotchRoundingRadiusCaption;
            mUseDashedScribeLinesCheckBox.Text = StruCadSystemStrings.UseDashedScribeLinesCaption;
            mMitreCutsGroupBox.Text = CamViewerStrings.MitreCutsCaption;
            mMachineMitreMinCutAngleLabel.Text = CamViewerStrings.MachineMitreMinCutAngleCaption;
            mMachineMitreMaxCutAngleLabel.Text = CamViewerStrings.MachineMitreMaxCutAngleCaption;
            foreach (Label unitLabel in new[] { mMinimumHoleDistanceUnitLabel, mMinimumEdgeDistanceUnitLabel, mToolDiameterUnitLabel,
                                                mToolSafetyMarginUnitLabel, mDefaultNotchRoundingRadiusUnitLabel })
            {
                unitLabel.Text = CamViewerStrings.MillimetresUnitCaption;
            }
            mMachineMitreMinCutAngleUnitLabel.Text = CamViewerStrings.DegreesUnitCaption;
            mMachineMitreMaxCutAngleUnitLabel.Text = CamViewerStrings.DegreesUnitCaption;
            mOKButton.Text = StruCadSystemStrings.OKCaption;
            mCancelButton.Text = StruCadSystemStrings.CancelCaption;
        }

        /// <summary>
        /// Shows the options of the file, and where it has none the values the readers take
        /// without the file (the DSTV options as they are now).
        /// </summary>
        private void ShowOptions()
        {
            mSquareHoleOriginComboEditor.Value = (DstvHoleSettings.SquareHoleOrigin)ReadInt(SquareHoleOriginKey, (int)DstvHole.SquareOrigin);
            mDstvLengthComboEditor.Value = (LengthSettings.LengthOutput)ReadInt(DstvLengthKey, (int)DstvHeader.LengthOption);
            ShowNumber(mMinimumHoleDistanceTextBox, ReadDouble(MinimumHoleDistanceKey, 5.0));
            ShowNumber(mMinimumEdgeDistanceTextBox, ReadDouble(MinimumEdgeDistanceKey, 5.0));
            ShowNumber(mToolDiameterTextBox, ReadDouble(ToolDiameterKey, 68.0));
            ShowNumber(mToolSafetyMarginTextBox, ReadDouble(ToolSafetyMarginKey, 3.0));
            ShowNumber(mDefaultNotchRoundingRadiusTextBox, ReadDouble(DefaultNotchRoundingRadiusKey, 0.0));
            mDrillHolesAtNotchRoundingRadiusCheckBox.Checked = ReadBool(DrillHolesAtNotchRoundingRadiusKey, false);
            mUseDashedScribeLinesCheckBox.Checked = ReadBool(UseDashedScribeLinesKey, false);
            ShowNumber(mMachineMitreMinCutAngleTextBox, ReadDouble(MachineMitreMinCutAngleKey, 0.0));
            ShowNumber(mMachineMitreMaxCutAngleTextBox, ReadDouble(MachineMitreMaxCutAngleKey, 80.0));
        }

        private int ReadInt(string key, int defaultValue)
        {
            return mSettings.HasKey(key) ? Convert.ToInt32(mSettings[key], CultureInfo.InvariantCulture) : defaultValue;
        }

        private double ReadDouble(string key, double defaultValue)
        {
            return mSettings.HasKey(key) ? Convert.ToDouble(mSettings[key], CultureInfo.InvariantCulture) : defaultValue;
        }

        private bool ReadBool(string key, bool defaultValue)
        {
            return mSettings.HasKey(key) ? Convert.ToBoolean(mSettings[key], CultureInfo.InvariantCulture) : defaultValue;
        }

        private static void ShowNumber(ACUltraTextBox textBox, double value)
        {
            textBox.Text = value.ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Reads a number typed in a box, or refuses it with a message.
        /// </summary>
        private bool TryReadNumber(ACUltraTextBox textBox, out double value)
        {
            if (double.TryParse(textBox.Text.Trim(), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out value))
            {
                return true;
            }
            Refuse(textBox, string.Format(CamViewerStrings.InvalidNumberCaption, textBox.Text));
            return false;
        }

        private void Refuse(ACUltraTextBox textBox, string message)
        {
            MessageBox.Show(this, message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            textBox.Focus();
            textBox.SelectAll();
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Writes the options and closes the form; a number that does not read, a mitre range
        /// whose smallest angle is above its largest, or a file that cannot be written keeps the
        /// form open.
        /// </summary>
        private void mOKButton_Click(object sender, EventArgs e)
        {
            double minimumHoleDistance, minimumEdgeDistance, toolDiameter, toolSafetyMargin, notchRoundingRadius, minimumAngle, maximumAngle;
            if (!TryReadNumber(mMinimumHoleDistanceTextBox, out minimumHoleDistance) ||
                !TryReadNumber(mMinimumEdgeDistanceTextBox, out minimumEdgeDistance) ||
                !TryReadNumber(mToolDiameterTextBox, out toolDiameter) ||
                !TryReadNumber(mToolSafetyMarginTextBox, out toolSafetyMargin) ||
                !TryReadNumber(mDefaultNotchRoundingRadiusTextBox, out notchRoundingRadius) ||
                !TryReadNumber(mMachineMitreMinCutAngleTextBox, out minimumAngle) ||
                !TryReadNumber(mMachineMitreMaxCutAngleTextBox, out maximumAngle))
            {
                return;
            }
            if (minimumAngle > maximumAngle)
            {
                Refuse(mMachineMitreMaxCutAngleTextBox, CamViewerStrings.MitreAngleRangeInvalidCaption);
                return;
            }

            // The enums are written as numbers, which the readers unbox to the enums again.
            mSettings[SquareHoleOriginKey] = (int)(DstvHoleSettings.SquareHoleOrigin)mSquareHoleOriginComboEditor.Value;
            mSettings[DstvLengthKey] = (int)(LengthSettings.LengthOutput)mDstvLengthComboEditor.Value;
            mSettings[MinimumHoleDistanceKey] = minimumHoleDistance;
            mSettings[MinimumEdgeDistanceKey] = minimumEdgeDistance;
            mSettings[ToolDiameterKey] = toolDiameter;
            mSettings[ToolSafetyMarginKey] = toolSafetyMargin;
            mSettings[DefaultNotchRoundingRadiusKey] = notchRoundingRadius;
            mSettings[DrillHolesAtNotchRoundingRadiusKey] = mDrillHolesAtNotchRoundingRadiusCheckBox.Checked;
            mSettings[UseDashedScribeLinesKey] = mUseDashedScribeLinesCheckBox.Checked;
            mSettings[MachineMitreMinCutAngleKey] = minimumAngle;
            mSettings[MachineMitreMaxCutAngleKey] = maximumAngle;

            if (!mSettings.Write())
            {
                MessageBox.Show(this, CamViewerStrings.OptionsNotSavedCaption, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            DialogResult = DialogResult.OK;
        }

        #endregion
    }
}
