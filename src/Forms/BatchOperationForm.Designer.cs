namespace TALLENEX.Applications.Cam.Forms
{
    partial class BatchOperationForm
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
            this.mFeatureLabel = new System.Windows.Forms.Label();
            this.mFeatureComboEditor = new TALLENEX.Shared.Controls.ACUltraComboEditor();
            this.mFiltersGroupBox = new System.Windows.Forms.GroupBox();
            this.mFilterByLabel = new System.Windows.Forms.Label();
            this.mFilterOperationLabel = new System.Windows.Forms.Label();
            this.mFilterValueLabel = new System.Windows.Forms.Label();
            this.mFilterByComboEditor = new TALLENEX.Shared.Controls.ACUltraComboEditor();
            this.mFilterOperationComboEditor = new TALLENEX.Shared.Controls.ACUltraComboEditor();
            this.mFilterValueComboEditor = new TALLENEX.Shared.Controls.ACUltraComboEditor();
            this.mAddFilterButton = new TALLENEX.Shared.Controls.ACUltraButton();
            this.mFiltersListBox = new System.Windows.Forms.ListBox();
            this.mUpdateFilterButton = new TALLENEX.Shared.Controls.ACUltraButton();
            this.mRemoveFilterButton = new TALLENEX.Shared.Controls.ACUltraButton();
            this.mCombineFiltersLabel = new System.Windows.Forms.Label();
            this.mAndRadioButton = new System.Windows.Forms.RadioButton();
            this.mOrRadioButton = new System.Windows.Forms.RadioButton();
            this.mActionsGroupBox = new System.Windows.Forms.GroupBox();
            this.mActionTypeLabel = new System.Windows.Forms.Label();
            this.mActionParameterLabel = new System.Windows.Forms.Label();
            this.mActionOperationLabel = new System.Windows.Forms.Label();
            this.mActionValueLabel = new System.Windows.Forms.Label();
            this.mActionTypeComboEditor = new TALLENEX.Shared.Controls.ACUltraComboEditor();
            this.mActionParameterComboEditor = new TALLENEX.Shared.Controls.ACUltraComboEditor();
            this.mActionOperationComboEditor = new TALLENEX.Shared.Controls.ACUltraComboEditor();
            this.mActionValueComboEditor = new TALLENEX.Shared.Controls.ACUltraComboEditor();
            this.mAddActionButton = new TALLENEX.Shared.Controls.ACUltraButton();
            this.mActionsListBox = new System.Windows.Forms.ListBox();
            this.mUpdateActionButton = new TALLENEX.Shared.Controls.ACUltraButton();
            this.mRemoveActionButton = new TALLENEX.Shared.Controls.ACUltraButton();
            this.mOKButton = new TALLENEX.Shared.Controls.ACUltraButton();
            this.mCancelButton = new TALLENEX.Shared.Controls.ACUltraButton();
            ((System.ComponentModel.ISupportInitialize)(this.mFeatureComboEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mFilterByComboEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mFilterOperationComboEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mFilterValueComboEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mActionTypeComboEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mActionParameterComboEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mActionOperationComboEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mActionValueComboEditor)).BeginInit();
            this.mFiltersGroupBox.SuspendLayout();
            this.mActionsGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // mFeatureLabel
            // 
            this.mFeatureLabel.Location = new System.Drawing.Point(12, 12);
            this.mFeatureLabel.Name = "mFeatureLabel";
            this.mFeatureLabel.Size = new System.Drawing.Size(80, 21);
            this.mFeatureLabel.TabIndex = 0;
            this.mFeatureLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mFeatureComboEditor
            // 
            this.mFeatureComboEditor.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.mFeatureComboEditor.Location = new System.Drawing.Point(98, 12);
            this.mFeatureComboEditor.Name = "mFeatureComboEditor";
            this.mFeatureComboEditor.Size = new System.Drawing.Size(200, 21);
            this.mFeatureComboEditor.TabIndex = 1;
            this.mFeatureComboEditor.ValueChanged += new System.EventHandler(this.mFeatureComboEditor_ValueChanged);
            // 
            // mFiltersGroupBox
            // 
            this.mFiltersGroupBox.Controls.Add(this.mOrRadioButton);
            this.mFiltersGroupBox.Controls.Add(this.mAndRadioButton);
            this.mFiltersGroupBox.Controls.Add(this.mCombineFiltersLabel);
            this.mFiltersGroupBox.Controls.Add(this.mRemoveFilterButton);
            this.mFiltersGroupBox.Controls.Add(this.mUpdateFilterButton);
            this.mFiltersGroupBox.Controls.Add(this.mFiltersListBox);
            this.mFiltersGroupBox.Controls.Add(this.mAddFilterButton);
            this.mFiltersGroupBox.Controls.Add(this.mFilterValueComboEditor);
            this.mFiltersGroupBox.Controls.Add(this.mFilterOperationComboEditor);
            this.mFiltersGroupBox.Controls.Add(this.mFilterByComboEditor);
            this.mFiltersGroupBox.Controls.Add(this.mFilterValueLabel);
            this.mFiltersGroupBox.Controls.Add(this.mFilterOperationLabel);
            this.mFiltersGroupBox.Controls.Add(this.mFilterByLabel);
            this.mFiltersGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
            this.mFiltersGroupBox.Location = new System.Drawing.Point(12, 45);
            this.mFiltersGroupBox.Name = "mFiltersGroupBox";
            this.mFiltersGroupBox.Size = new System.Drawing.Size(742, 185);
            this.mFiltersGroupBox.TabIndex = 2;
            // 
            // mFilterByLabel
            // 
            this.mFilterByLabel.Location = new System.Drawing.Point(9, 18);
            this.mFilterByLabel.Name = "mFilterByLabel";
            this.mFilterByLabel.Size = new System.Drawing.Size(200, 18);
            this.mFilterByLabel.TabIndex = 0;
            this.mFilterByLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mFilterOperationLabel
            // 
            this.mFilterOperationLabel.Location = new System.Drawing.Point(215, 18);
            this.mFilterOperationLabel.Name = "mFilterOperationLabel";
            this.mFilterOperationLabel.Size = new System.Drawing.Size(170, 18);
            this.mFilterOperationLabel.TabIndex = 1;
            this.mFilterOperationLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mFilterValueLabel
            // 
            this.mFilterValueLabel.Location = new System.Drawing.Point(391, 18);
            this.mFilterValueLabel.Name = "mFilterValueLabel";
            this.mFilterValueLabel.Size = new System.Drawing.Size(256, 18);
            this.mFilterValueLabel.TabIndex = 2;
            this.mFilterValueLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mFilterByComboEditor
            // 
            this.mFilterByComboEditor.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.mFilterByComboEditor.Location = new System.Drawing.Point(9, 38);
            this.mFilterByComboEditor.Name = "mFilterByComboEditor";
            this.mFilterByComboEditor.Size = new System.Drawing.Size(200, 21);
            this.mFilterByComboEditor.TabIndex = 3;
            this.mFilterByComboEditor.ValueChanged += new System.EventHandler(this.mFilterByComboEditor_ValueChanged);
            // 
            // mFilterOperationComboEditor
            // 
            this.mFilterOperationComboEditor.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.mFilterOperationComboEditor.Location = new System.Drawing.Point(215, 38);
            this.mFilterOperationComboEditor.Name = "mFilterOperationComboEditor";
            this.mFilterOperationComboEditor.Size = new System.Drawing.Size(170, 21);
            this.mFilterOperationComboEditor.TabIndex = 4;
            // 
            // mFilterValueComboEditor
            // 
            this.mFilterValueComboEditor.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.mFilterValueComboEditor.Location = new System.Drawing.Point(391, 38);
            this.mFilterValueComboEditor.Name = "mFilterValueComboEditor";
            this.mFilterValueComboEditor.Size = new System.Drawing.Size(256, 21);
            this.mFilterValueComboEditor.TabIndex = 5;
            // 
            // mAddFilterButton
            // 
            this.mAddFilterButton.Location = new System.Drawing.Point(653, 37);
            this.mAddFilterButton.Name = "mAddFilterButton";
            this.mAddFilterButton.Size = new System.Drawing.Size(80, 23);
            this.mAddFilterButton.TabIndex = 6;
            this.mAddFilterButton.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.mAddFilterButton.Click += new System.EventHandler(this.mAddFilterButton_Click);
            // 
            // mFiltersListBox
            // 
            this.mFiltersListBox.IntegralHeight = false;
            this.mFiltersListBox.Location = new System.Drawing.Point(9, 68);
            this.mFiltersListBox.Name = "mFiltersListBox";
            this.mFiltersListBox.Size = new System.Drawing.Size(638, 82);
            this.mFiltersListBox.TabIndex = 7;
            this.mFiltersListBox.SelectedIndexChanged += new System.EventHandler(this.mFiltersListBox_SelectedIndexChanged);
            // 
            // mUpdateFilterButton
            // 
            this.mUpdateFilterButton.Location = new System.Drawing.Point(653, 68);
            this.mUpdateFilterButton.Name = "mUpdateFilterButton";
            this.mUpdateFilterButton.Size = new System.Drawing.Size(80, 23);
            this.mUpdateFilterButton.TabIndex = 8;
            this.mUpdateFilterButton.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.mUpdateFilterButton.Click += new System.EventHandler(this.mUpdateFilterButton_Click);
            // 
            // mRemoveFilterButton
            // 
            this.mRemoveFilterButton.Location = new System.Drawing.Point(653, 97);
            this.mRemoveFilterButton.Name = "mRemoveFilterButton";
            this.mRemoveFilterButton.Size = new System.Drawing.Size(80, 23);
            this.mRemoveFilterButton.TabIndex = 9;
            this.mRemoveFilterButton.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.mRemoveFilterButton.Click += new System.EventHandler(this.mRemoveFilterButton_Click);
            // 
            // mCombineFiltersLabel
            // 
            this.mCombineFiltersLabel.Location = new System.Drawing.Point(9, 156);
            this.mCombineFiltersLabel.Name = "mCombineFiltersLabel";
            this.mCombineFiltersLabel.Size = new System.Drawing.Size(150, 21);
            this.mCombineFiltersLabel.TabIndex = 10;
            this.mCombineFiltersLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mAndRadioButton
            // 
            this.mAndRadioButton.Location = new System.Drawing.Point(165, 156);
            this.mAndRadioButton.Name = "mAndRadioButton";
            this.mAndRadioButton.Size = new System.Drawing.Size(80, 21);
            this.mAndRadioButton.TabIndex = 11;
            this.mAndRadioButton.UseVisualStyleBackColor = true;
            // 
            // mOrRadioButton
            // 
            this.mOrRadioButton.Location = new System.Drawing.Point(251, 156);
            this.mOrRadioButton.Name = "mOrRadioButton";
            this.mOrRadioButton.Size = new System.Drawing.Size(80, 21);
            this.mOrRadioButton.TabIndex = 12;
            this.mOrRadioButton.UseVisualStyleBackColor = true;
            // 
            // mActionsGroupBox
            // 
            this.mActionsGroupBox.Controls.Add(this.mRemoveActionButton);
            this.mActionsGroupBox.Controls.Add(this.mUpdateActionButton);
            this.mActionsGroupBox.Controls.Add(this.mActionsListBox);
            this.mActionsGroupBox.Controls.Add(this.mAddActionButton);
            this.mActionsGroupBox.Controls.Add(this.mActionValueComboEditor);
            this.mActionsGroupBox.Controls.Add(this.mActionOperationComboEditor);
            this.mActionsGroupBox.Controls.Add(this.mActionParameterComboEditor);
            this.mActionsGroupBox.Controls.Add(this.mActionTypeComboEditor);
            this.mActionsGroupBox.Controls.Add(this.mActionValueLabel);
            this.mActionsGroupBox.Controls.Add(this.mActionOperationLabel);
            this.mActionsGroupBox.Controls.Add(this.mActionParameterLabel);
            this.mActionsGroupBox.Controls.Add(this.mActionTypeLabel);
            this.mActionsGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
            this.mActionsGroupBox.Location = new System.Drawing.Point(12, 236);
            this.mActionsGroupBox.Name = "mActionsGroupBox";
            this.mActionsGroupBox.Size = new System.Drawing.Size(742, 165);
            this.mActionsGroupBox.TabIndex = 3;
            // 
            // mActionTypeLabel
            // 
            this.mActionTypeLabel.Location = new System.Drawing.Point(9, 18);
            this.mActionTypeLabel.Name = "mActionTypeLabel";
            this.mActionTypeLabel.Size = new System.Drawing.Size(200, 18);
            this.mActionTypeLabel.TabIndex = 0;
            this.mActionTypeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mActionParameterLabel
            // 
            this.mActionParameterLabel.Location = new System.Drawing.Point(215, 18);
            this.mActionParameterLabel.Name = "mActionParameterLabel";
            this.mActionParameterLabel.Size = new System.Drawing.Size(180, 18);
            this.mActionParameterLabel.TabIndex = 1;
            this.mActionParameterLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mActionOperationLabel
            // 
            this.mActionOperationLabel.Location = new System.Drawing.Point(401, 18);
            this.mActionOperationLabel.Name = "mActionOperationLabel";
            this.mActionOperationLabel.Size = new System.Drawing.Size(80, 18);
            this.mActionOperationLabel.TabIndex = 2;
            this.mActionOperationLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mActionValueLabel
            // 
            this.mActionValueLabel.Location = new System.Drawing.Point(487, 18);
            this.mActionValueLabel.Name = "mActionValueLabel";
            this.mActionValueLabel.Size = new System.Drawing.Size(160, 18);
            this.mActionValueLabel.TabIndex = 3;
            this.mActionValueLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mActionTypeComboEditor
            // 
            this.mActionTypeComboEditor.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.mActionTypeComboEditor.DropDownWidth = 260;
            this.mActionTypeComboEditor.Location = new System.Drawing.Point(9, 38);
            this.mActionTypeComboEditor.Name = "mActionTypeComboEditor";
            this.mActionTypeComboEditor.Size = new System.Drawing.Size(200, 21);
            this.mActionTypeComboEditor.TabIndex = 4;
            this.mActionTypeComboEditor.ValueChanged += new System.EventHandler(this.mActionTypeComboEditor_ValueChanged);
            // 
            // mActionParameterComboEditor
            // 
            this.mActionParameterComboEditor.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.mActionParameterComboEditor.DropDownWidth = 260;
            this.mActionParameterComboEditor.Location = new System.Drawing.Point(215, 38);
            this.mActionParameterComboEditor.Name = "mActionParameterComboEditor";
            this.mActionParameterComboEditor.Size = new System.Drawing.Size(180, 21);
            this.mActionParameterComboEditor.TabIndex = 5;
            this.mActionParameterComboEditor.ValueChanged += new System.EventHandler(this.mActionParameterComboEditor_ValueChanged);
            // 
            // mActionOperationComboEditor
            // 
            this.mActionOperationComboEditor.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.mActionOperationComboEditor.Location = new System.Drawing.Point(401, 38);
            this.mActionOperationComboEditor.Name = "mActionOperationComboEditor";
            this.mActionOperationComboEditor.Size = new System.Drawing.Size(80, 21);
            this.mActionOperationComboEditor.TabIndex = 6;
            // 
            // mActionValueComboEditor
            // 
            this.mActionValueComboEditor.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.mActionValueComboEditor.DropDownWidth = 260;
            this.mActionValueComboEditor.Location = new System.Drawing.Point(487, 38);
            this.mActionValueComboEditor.Name = "mActionValueComboEditor";
            this.mActionValueComboEditor.Size = new System.Drawing.Size(160, 21);
            this.mActionValueComboEditor.TabIndex = 7;
            // 
            // mAddActionButton
            // 
            this.mAddActionButton.Location = new System.Drawing.Point(653, 37);
            this.mAddActionButton.Name = "mAddActionButton";
            this.mAddActionButton.Size = new System.Drawing.Size(80, 23);
            this.mAddActionButton.TabIndex = 8;
            this.mAddActionButton.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.mAddActionButton.Click += new System.EventHandler(this.mAddActionButton_Click);
            // 
            // mActionsListBox
            // 
            this.mActionsListBox.IntegralHeight = false;
            this.mActionsListBox.Location = new System.Drawing.Point(9, 68);
            this.mActionsListBox.Name = "mActionsListBox";
            this.mActionsListBox.Size = new System.Drawing.Size(638, 88);
            this.mActionsListBox.TabIndex = 9;
            this.mActionsListBox.SelectedIndexChanged += new System.EventHandler(this.mActionsListBox_SelectedIndexChanged);
            // 
            // mUpdateActionButton
            // 
            this.mUpdateActionButton.Location = new System.Drawing.Point(653, 68);
            this.mUpdateActionButton.Name = "mUpdateActionButton";
            this.mUpdateActionButton.Size = new System.Drawing.Size(80, 23);
            this.mUpdateActionButton.TabIndex = 10;
            this.mUpdateActionButton.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.mUpdateActionButton.Click += new System.EventHandler(this.mUpdateActionButton_Click);
            // 
            // mRemoveActionButton
            // 
            this.mRemoveActionButton.Location = new System.Drawing.Point(653, 97);
            this.mRemoveActionButton.Name = "mRemoveActionButton";
            this.mRemoveActionButton.Size = new System.Drawing.Size(80, 23);
            this.mRemoveActionButton.TabIndex = 11;
            this.mRemoveActionButton.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.mRemoveActionButton.Click += new System.EventHandler(this.mRemoveActionButton_Click);
            // 
            // mOKButton
            // 
            this.mOKButton.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this.mOKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.mOKButton.Location = new System.Drawing.Point(598, 412);
            this.mOKButton.Name = "mOKButton";
            this.mOKButton.Size = new System.Drawing.Size(75, 23);
            this.mOKButton.TabIndex = 4;
            this.mOKButton.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            // 
            // mCancelButton
            // 
            this.mCancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mCancelButton.Location = new System.Drawing.Point(679, 412);
            this.mCancelButton.Name = "mCancelButton";
            this.mCancelButton.Size = new System.Drawing.Size(75, 23);
            this.mCancelButton.TabIndex = 5;
            this.mCancelButton.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            // 
            // BatchOperationForm
            // 
            this.AcceptButton = this.mOKButton;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.mCancelButton;
            this.ClientSize = new System.Drawing.Size(766, 447);
            this.Controls.Add(this.mCancelButton);
            this.Controls.Add(this.mOKButton);
            this.Controls.Add(this.mActionsGroupBox);
            this.Controls.Add(this.mFiltersGroupBox);
            this.Controls.Add(this.mFeatureComboEditor);
            this.Controls.Add(this.mFeatureLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "BatchOperationForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            ((System.ComponentModel.ISupportInitialize)(this.mFeatureComboEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mFilterByComboEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mFilterOperationComboEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mFilterValueComboEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mActionTypeComboEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mActionParameterComboEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mActionOperationComboEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mActionValueComboEditor)).EndInit();
            this.mFiltersGroupBox.ResumeLayout(false);
            this.mFiltersGroupBox.PerformLayout();
            this.mActionsGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label mFeatureLabel;
        private TALLENEX.Shared.Controls.ACUltraComboEditor mFeatureComboEditor;
        private System.Windows.Forms.GroupBox mFiltersGroupBox;
        private System.Windows.Forms.Label mFilterByLabel;
        private System.Windows.Forms.Label mFilterOperationLabel;
        private System.Windows.Forms.Label mFilterValueLabel;
        private TALLENEX.Shared.Controls.ACUltraComboEditor mFilterByComboEditor;
        private TALLENEX.Shared.Controls.ACUltraComboEditor mFilterOperationComboEditor;
        private TALLENEX.Shared.Controls.ACUltraComboEditor mFilterValueComboEditor;
        private TALLENEX.Shared.Controls.ACUltraButton mAddFilterButton;
        private System.Windows.Forms.ListBox mFiltersListBox;
        private TALLENEX.Shared.Controls.ACUltraButton mUpdateFilterButton;
        private TALLENEX.Shared.Controls.ACUltraButton mRemoveFilterButton;
        private System.Windows.Forms.Label mCombineFiltersLabel;
        private System.Windows.Forms.RadioButton mAndRadioButton;
        private System.Windows.Forms.RadioButton mOrRadioButton;
        private System.Windows.Forms.GroupBox mActionsGroupBox;
        private System.Windows.Forms.Label mActionTypeLabel;
        private System.Windows.Forms.Label mActionParameterLabel;
        private System.Windows.Forms.Label mActionOperationLabel;
        private System.Windows.Forms.Label mActionValueLabel;
        private TALLENEX.Shared.Controls.ACUltraComboEditor mActionTypeComboEditor;
        private TALLENEX.Shared.Controls.ACUltraComboEditor mActionParameterComboEditor;
        private TALLENEX.Shared.Controls.ACUltraComboEditor mActionOperationComboEditor;
        private TALLENEX.Shared.Controls.ACUltraComboEditor mActionValueComboEditor;
        private TALLENEX.Shared.Controls.ACUltraButton mAddActionButton;
        private System.Windows.Forms.ListBox mActionsListBox;
        private TALLENEX.Shared.Controls.ACUltraButton mUpdateActionButton;
        private TALLENEX.Shared.Controls.ACUltraButton mRemoveActionButton;
        private TALLENEX.Shared.Controls.ACUltraButton mOKButton;
        private TALLENEX.Shared.Controls.ACUltraButton mCancelButton;
    }
}
