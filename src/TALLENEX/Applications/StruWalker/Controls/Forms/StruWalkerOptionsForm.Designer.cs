namespace TALLENEX.Applications.StruWalker.Controls.Forms
{
    partial class StruWalkerOptionsForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mDstvGroupBox = new System.Windows.Forms.GroupBox();
            this.mSquareHoleOriginLabel = new System.Windows.Forms.Label();
            this.mSquareHoleOriginComboEditor = new TALLENEX.Shared.Controls.ACUltraComboEditor();
            this.mDstvLengthLabel = new System.Windows.Forms.Label();
            this.mDstvLengthComboEditor = new TALLENEX.Shared.Controls.ACUltraComboEditor();
            this.mCutsToScribesGroupBox = new System.Windows.Forms.GroupBox();
            this.mMinimumHoleDistanceLabel = new System.Windows.Forms.Label();
            this.mMinimumHoleDistanceTextBox = new TALLENEX.Shared.Controls.ACUltraTextBox();
            this.mMinimumHoleDistanceUnitLabel = new System.Windows.Forms.Label();
            this.mMinimumEdgeDistanceLabel = new System.Windows.Forms.Label();
            this.mMinimumEdgeDistanceTextBox = new TALLENEX.Shared.Controls.ACUltraTextBox();
            this.mMinimumEdgeDistanceUnitLabel = new System.Windows.Forms.Label();
            this.mToolDiameterLabel = new System.Windows.Forms.Label();
            this.mToolDiameterTextBox = new TALLENEX.Shared.Controls.ACUltraTextBox();
            this.mToolDiameterUnitLabel = new System.Windows.Forms.Label();
            this.mToolSafetyMarginLabel = new System.Windows.Forms.Label();
            this.mToolSafetyMarginTextBox = new TALLENEX.Shared.Controls.ACUltraTextBox();
            this.mToolSafetyMarginUnitLabel = new System.Windows.Forms.Label();
            this.mDefaultNotchRoundingRadiusLabel = new System.Windows.Forms.Label();
            this.mDefaultNotchRoundingRadiusTextBox = new TALLENEX.Shared.Controls.ACUltraTextBox();
            this.mDefaultNotchRoundingRadiusUnitLabel = new System.Windows.Forms.Label();
            this.mDrillHolesAtNotchRoundingRadiusCheckBox = new System.Windows.Forms.CheckBox();
            this.mUseDashedScribeLinesCheckBox = new System.Windows.Forms.CheckBox();
            this.mMitreCutsGroupBox = new System.Windows.Forms.GroupBox();
            this.mMachineMitreMinCutAngleLabel = new System.Windows.Forms.Label();
            this.mMachineMitreMinCutAngleTextBox = new TALLENEX.Shared.Controls.ACUltraTextBox();
            this.mMachineMitreMinCutAngleUnitLabel = new System.Windows.Forms.Label();
            this.mMachineMitreMaxCutAngleLabel = new System.Windows.Forms.Label();
            this.mMachineMitreMaxCutAngleTextBox = new TALLENEX.Shared.Controls.ACUltraTextBox();
            this.mMachineMitreMaxCutAngleUnitLabel = new System.Windows.Forms.Label();
            this.mOKButton = new TALLENEX.Shared.Controls.ACUltraButton();
            this.mCancelButton = new TALLENEX.Shared.Controls.ACUltraButton();
            ((System.ComponentModel.ISupportInitialize)(this.mSquareHoleOriginComboEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mDstvLengthComboEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mMinimumHoleDistanceTextBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mMinimumEdgeDistanceTextBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mToolDiameterTextBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mToolSafetyMarginTextBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mDefaultNotchRoundingRadiusTextBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mMachineMitreMinCutAngleTextBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mMachineMitreMaxCutAngleTextBox)).BeginInit();
            this.mDstvGroupBox.SuspendLayout();
            this.mCutsToScribesGroupBox.SuspendLayout();
            this.mMitreCutsGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // mDstvGroupBox
            // 
            this.mDstvGroupBox.Controls.Add(this.mDstvLengthComboEditor);
            this.mDstvGroupBox.Controls.Add(this.mDstvLengthLabel);
            this.mDstvGroupBox.Controls.Add(this.mSquareHoleOriginComboEditor);
            this.mDstvGroupBox.Controls.Add(this.mSquareHoleOriginLabel);
            this.mDstvGroupBox.Location = new System.Drawing.Point(12, 12);
            this.mDstvGroupBox.Name = "mDstvGroupBox";
            this.mDstvGroupBox.Size = new System.Drawing.Size(376, 80);
            this.mDstvGroupBox.TabIndex = 0;
            // 
            // mSquareHoleOriginLabel
            // 
            this.mSquareHoleOriginLabel.Location = new System.Drawing.Point(9, 19);
            this.mSquareHoleOriginLabel.Name = "mSquareHoleOriginLabel";
            this.mSquareHoleOriginLabel.Size = new System.Drawing.Size(200, 21);
            this.mSquareHoleOriginLabel.TabIndex = 0;
            this.mSquareHoleOriginLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mSquareHoleOriginComboEditor
            // 
            this.mSquareHoleOriginComboEditor.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.mSquareHoleOriginComboEditor.Location = new System.Drawing.Point(215, 19);
            this.mSquareHoleOriginComboEditor.Name = "mSquareHoleOriginComboEditor";
            this.mSquareHoleOriginComboEditor.Size = new System.Drawing.Size(150, 21);
            this.mSquareHoleOriginComboEditor.TabIndex = 1;
            // 
            // mDstvLengthLabel
            // 
            this.mDstvLengthLabel.Location = new System.Drawing.Point(9, 46);
            this.mDstvLengthLabel.Name = "mDstvLengthLabel";
            this.mDstvLengthLabel.Size = new System.Drawing.Size(200, 21);
            this.mDstvLengthLabel.TabIndex = 2;
            this.mDstvLengthLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mDstvLengthComboEditor
            // 
            this.mDstvLengthComboEditor.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.mDstvLengthComboEditor.DropDownWidth = 200;
            this.mDstvLengthComboEditor.Location = new System.Drawing.Point(215, 46);
            this.mDstvLengthComboEditor.Name = "mDstvLengthComboEditor";
            this.mDstvLengthComboEditor.Size = new System.Drawing.Size(150, 21);
            this.mDstvLengthComboEditor.TabIndex = 3;
            // 
            // mCutsToScribesGroupBox
            // 
            this.mCutsToScribesGroupBox.Controls.Add(this.mUseDashedScribeLinesCheckBox);
            this.mCutsToScribesGroupBox.Controls.Add(this.mDrillHolesAtNotchRoundingRadiusCheckBox);
            this.mCutsToScribesGroupBox.Controls.Add(this.mDefaultNotchRoundingRadiusUnitLabel);
            this.mCutsToScribesGroupBox.Controls.Add(this.mDefaultNotchRoundingRadiusTextBox);
            this.mCutsToScribesGroupBox.Controls.Add(this.mDefaultNotchRoundingRadiusLabel);
            this.mCutsToScribesGroupBox.Controls.Add(this.mToolSafetyMarginUnitLabel);
            this.mCutsToScribesGroupBox.Controls.Add(this.mToolSafetyMarginTextBox);
            this.mCutsToScribesGroupBox.Controls.Add(this.mToolSafetyMarginLabel);
            this.mCutsToScribesGroupBox.Controls.Add(this.mToolDiameterUnitLabel);
            this.mCutsToScribesGroupBox.Controls.Add(this.mToolDiameterTextBox);
            this.mCutsToScribesGroupBox.Controls.Add(this.mToolDiameterLabel);
            this.mCutsToScribesGroupBox.Controls.Add(this.mMinimumEdgeDistanceUnitLabel);
            this.mCutsToScribesGroupBox.Controls.Add(this.mMinimumEdgeDistanceTextBox);
            this.mCutsToScribesGroupBox.Controls.Add(this.mMinimumEdgeDistanceLabel);
            this.mCutsToScribesGroupBox.Controls.Add(this.mMinimumHoleDistanceUnitLabel);
            this.mCutsToScribesGroupBox.Controls.Add(this.mMinimumHoleDistanceTextBox);
            this.mCutsToScribesGroupBox.Controls.Add(this.mMinimumHoleDistanceLabel);
            this.mCutsToScribesGroupBox.Location = new System.Drawing.Point(12, 98);
            this.mCutsToScribesGroupBox.Name = "mCutsToScribesGroupBox";
            this.mCutsToScribesGroupBox.Size = new System.Drawing.Size(376, 212);
            this.mCutsToScribesGroupBox.TabIndex = 1;
            // 
            // mMinimumHoleDistanceLabel
            // 
            this.mMinimumHoleDistanceLabel.Location = new System.Drawing.Point(9, 19);
            this.mMinimumHoleDistanceLabel.Name = "mMinimumHoleDistanceLabel";
            this.mMinimumHoleDistanceLabel.Size = new System.Drawing.Size(200, 21);
            this.mMinimumHoleDistanceLabel.TabIndex = 0;
            this.mMinimumHoleDistanceLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mMinimumHoleDistanceTextBox
            // 
            this.mMinimumHoleDistanceTextBox.Location = new System.Drawing.Point(215, 19);
            this.mMinimumHoleDistanceTextBox.Name = "mMinimumHoleDistanceTextBox";
            this.mMinimumHoleDistanceTextBox.Size = new System.Drawing.Size(100, 21);
            this.mMinimumHoleDistanceTextBox.TabIndex = 1;
            // 
            // mMinimumHoleDistanceUnitLabel
            // 
            this.mMinimumHoleDistanceUnitLabel.Location = new System.Drawing.Point(321, 19);
            this.mMinimumHoleDistanceUnitLabel.Name = "mMinimumHoleDistanceUnitLabel";
            this.mMinimumHoleDistanceUnitLabel.Size = new System.Drawing.Size(40, 21);
            this.mMinimumHoleDistanceUnitLabel.TabIndex = 2;
            this.mMinimumHoleDistanceUnitLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mMinimumEdgeDistanceLabel
            // 
            this.mMinimumEdgeDistanceLabel.Location = new System.Drawing.Point(9, 46);
            this.mMinimumEdgeDistanceLabel.Name = "mMinimumEdgeDistanceLabel";
            this.mMinimumEdgeDistanceLabel.Size = new System.Drawing.Size(200, 21);
            this.mMinimumEdgeDistanceLabel.TabIndex = 3;
            this.mMinimumEdgeDistanceLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mMinimumEdgeDistanceTextBox
            // 
            this.mMinimumEdgeDistanceTextBox.Location = new System.Drawing.Point(215, 46);
            this.mMinimumEdgeDistanceTextBox.Name = "mMinimumEdgeDistanceTextBox";
            this.mMinimumEdgeDistanceTextBox.Size = new System.Drawing.Size(100, 21);
            this.mMinimumEdgeDistanceTextBox.TabIndex = 4;
            // 
            // mMinimumEdgeDistanceUnitLabel
            // 
            this.mMinimumEdgeDistanceUnitLabel.Location = new System.Drawing.Point(321, 46);
            this.mMinimumEdgeDistanceUnitLabel.Name = "mMinimumEdgeDistanceUnitLabel";
            this.mMinimumEdgeDistanceUnitLabel.Size = new System.Drawing.Size(40, 21);
            this.mMinimumEdgeDistanceUnitLabel.TabIndex = 5;
            this.mMinimumEdgeDistanceUnitLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mToolDiameterLabel
            // 
            this.mToolDiameterLabel.Location = new System.Drawing.Point(9, 73);
            this.mToolDiameterLabel.Name = "mToolDiameterLabel";
            this.mToolDiameterLabel.Size = new System.Drawing.Size(200, 21);
            this.mToolDiameterLabel.TabIndex = 6;
            this.mToolDiameterLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mToolDiameterTextBox
            // 
            this.mToolDiameterTextBox.Location = new System.Drawing.Point(215, 73);
            this.mToolDiameterTextBox.Name = "mToolDiameterTextBox";
            this.mToolDiameterTextBox.Size = new System.Drawing.Size(100, 21);
            this.mToolDiameterTextBox.TabIndex = 7;
            // 
            // mToolDiameterUnitLabel
            // 
            this.mToolDiameterUnitLabel.Location = new System.Drawing.Point(321, 73);
            this.mToolDiameterUnitLabel.Name = "mToolDiameterUnitLabel";
            this.mToolDiameterUnitLabel.Size = new System.Drawing.Size(40, 21);
            this.mToolDiameterUnitLabel.TabIndex = 8;
            this.mToolDiameterUnitLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mToolSafetyMarginLabel
            // 
            this.mToolSafetyMarginLabel.Location = new System.Drawing.Point(9, 100);
            this.mToolSafetyMarginLabel.Name = "mToolSafetyMarginLabel";
            this.mToolSafetyMarginLabel.Size = new System.Drawing.Size(200, 21);
            this.mToolSafetyMarginLabel.TabIndex = 9;
            this.mToolSafetyMarginLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mToolSafetyMarginTextBox
            // 
            this.mToolSafetyMarginTextBox.Location = new System.Drawing.Point(215, 100);
            this.mToolSafetyMarginTextBox.Name = "mToolSafetyMarginTextBox";
            this.mToolSafetyMarginTextBox.Size = new System.Drawing.Size(100, 21);
            this.mToolSafetyMarginTextBox.TabIndex = 10;
            // 
            // mToolSafetyMarginUnitLabel
            // 
            this.mToolSafetyMarginUnitLabel.Location = new System.Drawing.Point(321, 100);
            this.mToolSafetyMarginUnitLabel.Name = "mToolSafetyMarginUnitLabel";
            this.mToolSafetyMarginUnitLabel.Size = new System.Drawing.Size(40, 21);
            this.mToolSafetyMarginUnitLabel.TabIndex = 11;
            this.mToolSafetyMarginUnitLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mDefaultNotchRoundingRadiusLabel
            // 
            this.mDefaultNotchRoundingRadiusLabel.Location = new System.Drawing.Point(9, 127);
            this.mDefaultNotchRoundingRadiusLabel.Name = "mDefaultNotchRoundingRadiusLabel";
            this.mDefaultNotchRoundingRadiusLabel.Size = new System.Drawing.Size(200, 21);
            this.mDefaultNotchRoundingRadiusLabel.TabIndex = 12;
            this.mDefaultNotchRoundingRadiusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mDefaultNotchRoundingRadiusTextBox
            // 
            this.mDefaultNotchRoundingRadiusTextBox.Location = new System.Drawing.Point(215, 127);
            this.mDefaultNotchRoundingRadiusTextBox.Name = "mDefaultNotchRoundingRadiusTextBox";
            this.mDefaultNotchRoundingRadiusTextBox.Size = new System.Drawing.Size(100, 21);
            this.mDefaultNotchRoundingRadiusTextBox.TabIndex = 13;
            // 
            // mDefaultNotchRoundingRadiusUnitLabel
            // 
            this.mDefaultNotchRoundingRadiusUnitLabel.Location = new System.Drawing.Point(321, 127);
            this.mDefaultNotchRoundingRadiusUnitLabel.Name = "mDefaultNotchRoundingRadiusUnitLabel";
            this.mDefaultNotchRoundingRadiusUnitLabel.Size = new System.Drawing.Size(40, 21);
            this.mDefaultNotchRoundingRadiusUnitLabel.TabIndex = 14;
            this.mDefaultNotchRoundingRadiusUnitLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mDrillHolesAtNotchRoundingRadiusCheckBox
            // 
            this.mDrillHolesAtNotchRoundingRadiusCheckBox.Location = new System.Drawing.Point(9, 154);
            this.mDrillHolesAtNotchRoundingRadiusCheckBox.Name = "mDrillHolesAtNotchRoundingRadiusCheckBox";
            this.mDrillHolesAtNotchRoundingRadiusCheckBox.Size = new System.Drawing.Size(356, 21);
            this.mDrillHolesAtNotchRoundingRadiusCheckBox.TabIndex = 15;
            this.mDrillHolesAtNotchRoundingRadiusCheckBox.UseVisualStyleBackColor = true;
            // 
            // mUseDashedScribeLinesCheckBox
            // 
            this.mUseDashedScribeLinesCheckBox.Location = new System.Drawing.Point(9, 181);
            this.mUseDashedScribeLinesCheckBox.Name = "mUseDashedScribeLinesCheckBox";
            this.mUseDashedScribeLinesCheckBox.Size = new System.Drawing.Size(356, 21);
            this.mUseDashedScribeLinesCheckBox.TabIndex = 16;
            this.mUseDashedScribeLinesCheckBox.UseVisualStyleBackColor = true;
            // 
            // mMitreCutsGroupBox
            // 
            this.mMitreCutsGroupBox.Controls.Add(this.mMachineMitreMaxCutAngleUnitLabel);
            this.mMitreCutsGroupBox.Controls.Add(this.mMachineMitreMaxCutAngleTextBox);
            this.mMitreCutsGroupBox.Controls.Add(this.mMachineMitreMaxCutAngleLabel);
            this.mMitreCutsGroupBox.Controls.Add(this.mMachineMitreMinCutAngleUnitLabel);
            this.mMitreCutsGroupBox.Controls.Add(this.mMachineMitreMinCutAngleTextBox);
            this.mMitreCutsGroupBox.Controls.Add(this.mMachineMitreMinCutAngleLabel);
            this.mMitreCutsGroupBox.Location = new System.Drawing.Point(12, 316);
            this.mMitreCutsGroupBox.Name = "mMitreCutsGroupBox";
            this.mMitreCutsGroupBox.Size = new System.Drawing.Size(376, 80);
            this.mMitreCutsGroupBox.TabIndex = 2;
            // 
            // mMachineMitreMinCutAngleLabel
            // 
            this.mMachineMitreMinCutAngleLabel.Location = new System.Drawing.Point(9, 19);
            this.mMachineMitreMinCutAngleLabel.Name = "mMachineMitreMinCutAngleLabel";
            this.mMachineMitreMinCutAngleLabel.Size = new System.Drawing.Size(200, 21);
            this.mMachineMitreMinCutAngleLabel.TabIndex = 0;
            this.mMachineMitreMinCutAngleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mMachineMitreMinCutAngleTextBox
            // 
            this.mMachineMitreMinCutAngleTextBox.Location = new System.Drawing.Point(215, 19);
            this.mMachineMitreMinCutAngleTextBox.Name = "mMachineMitreMinCutAngleTextBox";
            this.mMachineMitreMinCutAngleTextBox.Size = new System.Drawing.Size(100, 21);
            this.mMachineMitreMinCutAngleTextBox.TabIndex = 1;
            // 
            // mMachineMitreMinCutAngleUnitLabel
            // 
            this.mMachineMitreMinCutAngleUnitLabel.Location = new System.Drawing.Point(321, 19);
            this.mMachineMitreMinCutAngleUnitLabel.Name = "mMachineMitreMinCutAngleUnitLabel";
            this.mMachineMitreMinCutAngleUnitLabel.Size = new System.Drawing.Size(40, 21);
            this.mMachineMitreMinCutAngleUnitLabel.TabIndex = 2;
            this.mMachineMitreMinCutAngleUnitLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mMachineMitreMaxCutAngleLabel
            // 
            this.mMachineMitreMaxCutAngleLabel.Location = new System.Drawing.Point(9, 46);
            this.mMachineMitreMaxCutAngleLabel.Name = "mMachineMitreMaxCutAngleLabel";
            this.mMachineMitreMaxCutAngleLabel.Size = new System.Drawing.Size(200, 21);
            this.mMachineMitreMaxCutAngleLabel.TabIndex = 3;
            this.mMachineMitreMaxCutAngleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mMachineMitreMaxCutAngleTextBox
            // 
            this.mMachineMitreMaxCutAngleTextBox.Location = new System.Drawing.Point(215, 46);
            this.mMachineMitreMaxCutAngleTextBox.Name = "mMachineMitreMaxCutAngleTextBox";
            this.mMachineMitreMaxCutAngleTextBox.Size = new System.Drawing.Size(100, 21);
            this.mMachineMitreMaxCutAngleTextBox.TabIndex = 4;
            // 
            // mMachineMitreMaxCutAngleUnitLabel
            // 
            this.mMachineMitreMaxCutAngleUnitLabel.Location = new System.Drawing.Point(321, 46);
            this.mMachineMitreMaxCutAngleUnitLabel.Name = "mMachineMitreMaxCutAngleUnitLabel";
            this.mMachineMitreMaxCutAngleUnitLabel.Size = new System.Drawing.Size(40, 21);
            this.mMachineMitreMaxCutAngleUnitLabel.TabIndex = 5;
            this.mMachineMitreMaxCutAngleUnitLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mOKButton
            // 
            this.mOKButton.Location = new System.Drawing.Point(232, 408);
            this.mOKButton.Name = "mOKButton";
            this.mOKButton.Size = new System.Drawing.Size(75, 23);
            this.mOKButton.TabIndex = 3;
            this.mOKButton.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.mOKButton.Click += new System.EventHandler(this.mOKButton_Click);
            // 
            // mCancelButton
            // 
            this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mCancelButton.Location = new System.Drawing.Point(313, 408);
            this.mCancelButton.Name = "mCancelButton";
            this.mCancelButton.Size = new System.Drawing.Size(75, 23);
            this.mCancelButton.TabIndex = 4;
            this.mCancelButton.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            // 
            // StruWalkerOptionsForm
            // 
            this.AcceptButton = this.mOKButton;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.mCancelButton;
            this.ClientSize = new System.Drawing.Size(400, 443);
            this.Controls.Add(this.mCancelButton);
            this.Controls.Add(this.mOKButton);
            this.Controls.Add(this.mMitreCutsGroupBox);
            this.Controls.Add(this.mCutsToScribesGroupBox);
            this.Controls.Add(this.mDstvGroupBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "StruWalkerOptionsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            ((System.ComponentModel.ISupportInitialize)(this.mSquareHoleOriginComboEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mDstvLengthComboEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mMinimumHoleDistanceTextBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mMinimumEdgeDistanceTextBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mToolDiameterTextBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mToolSafetyMarginTextBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mDefaultNotchRoundingRadiusTextBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mMachineMitreMinCutAngleTextBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mMachineMitreMaxCutAngleTextBox)).EndInit();
            this.mDstvGroupBox.ResumeLayout(false);
            this.mCutsToScribesGroupBox.ResumeLayout(false);
            this.mCutsToScribesGroupBox.PerformLayout();
            this.mMitreCutsGroupBox.ResumeLayout(false);
            this.mMitreCutsGroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox mDstvGroupBox;
        private System.Windows.Forms.Label mSquareHoleOriginLabel;
        private TALLENEX.Shared.Controls.ACUltraComboEditor mSquareHoleOriginComboEditor;
        private System.Windows.Forms.Label mDstvLengthLabel;
        private TALLENEX.Shared.Controls.ACUltraComboEditor mDstvLengthComboEditor;
        private System.Windows.Forms.GroupBox mCutsToScribesGroupBox;
        private System.Windows.Forms.Label mMinimumHoleDistanceLabel;
        private TALLENEX.Shared.Controls.ACUltraTextBox mMinimumHoleDistanceTextBox;
        private System.Windows.Forms.Label mMinimumHoleDistanceUnitLabel;
        private System.Windows.Forms.Label mMinimumEdgeDistanceLabel;
        private TALLENEX.Shared.Controls.ACUltraTextBox mMinimumEdgeDistanceTextBox;
        private System.Windows.Forms.Label mMinimumEdgeDistanceUnitLabel;
        private System.Windows.Forms.Label mToolDiameterLabel;
        private TALLENEX.Shared.Controls.ACUltraTextBox mToolDiameterTextBox;
        private System.Windows.Forms.Label mToolDiameterUnitLabel;
        private System.Windows.Forms.Label mToolSafetyMarginLabel;
        private TALLENEX.Shared.Controls.ACUltraTextBox mToolSafetyMarginTextBox;
        private System.Windows.Forms.Label mToolSafetyMarginUnitLabel;
        private System.Windows.Forms.Label mDefaultNotchRoundingRadiusLabel;
        private TALLENEX.Shared.Controls.ACUltraTextBox mDefaultNotchRoundingRadiusTextBox;
        private System.Windows.Forms.Label mDefaultNotchRoundingRadiusUnitLabel;
        private System.Windows.Forms.CheckBox mDrillHolesAtNotchRoundingRadiusCheckBox;
        private System.Windows.Forms.CheckBox mUseDashedScribeLinesCheckBox;
        private System.Windows.Forms.GroupBox mMitreCutsGroupBox;
        private System.Windows.Forms.Label mMachineMitreMinCutAngleLabel;
        private TALLENEX.Shared.Controls.ACUltraTextBox mMachineMitreMinCutAngleTextBox;
        private System.Windows.Forms.Label mMachineMitreMinCutAngleUnitLabel;
        private System.Windows.Forms.Label mMachineMitreMaxCutAngleLabel;
        private TALLENEX.Shared.Controls.ACUltraTextBox mMachineMitreMaxCutAngleTextBox;
        private System.Windows.Forms.Label mMachineMitreMaxCutAngleUnitLabel;
        private TALLENEX.Shared.Controls.ACUltraButton mOKButton;
        private TALLENEX.Shared.Controls.ACUltraButton mCancelButton;
    }
}
