namespace TALLENEX.Applications.Cam.Forms
{
    partial class BatchProcessForm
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
            this.mInputFilesGroupBox = new System.Windows.Forms.GroupBox();
            this.mInputFilesListBox = new System.Windows.Forms.ListBox();
            this.mAddFilesButton = new TALLENEX.Shared.Controls.ACUltraButton();
            this.mRemoveFilesButton = new TALLENEX.Shared.Controls.ACUltraButton();
            this.mClearFilesButton = new TALLENEX.Shared.Controls.ACUltraButton();
            this.mOutputGroupBox = new System.Windows.Forms.GroupBox();
            this.mOutputTypeLabel = new System.Windows.Forms.Label();
            this.mOutputTypeComboEditor = new TALLENEX.Shared.Controls.ACUltraComboEditor();
            this.mFeniceParametersLabel = new System.Windows.Forms.Label();
            this.mFeniceParametersTextBox = new TALLENEX.Shared.Controls.ACUltraTextBox();
            this.mFeniceParametersBrowseButton = new TALLENEX.Shared.Controls.ACUltraButton();
            this.mOutputFolderLabel = new System.Windows.Forms.Label();
            this.mOutputFolderTextBox = new TALLENEX.Shared.Controls.ACUltraTextBox();
            this.mOutputFolderBrowseButton = new TALLENEX.Shared.Controls.ACUltraButton();
            this.mFilePrefixLabel = new System.Windows.Forms.Label();
            this.mFilePrefixTextBox = new TALLENEX.Shared.Controls.ACUltraTextBox();
            this.mOperationsGroupBox = new System.Windows.Forms.GroupBox();
            this.mOperationsListBox = new System.Windows.Forms.ListBox();
            this.mAddOperationButton = new TALLENEX.Shared.Controls.ACUltraButton();
            this.mEditOperationButton = new TALLENEX.Shared.Controls.ACUltraButton();
            this.mRemoveOperationButton = new TALLENEX.Shared.Controls.ACUltraButton();
            this.mRunButton = new TALLENEX.Shared.Controls.ACUltraButton();
            this.mCloseButton = new TALLENEX.Shared.Controls.ACUltraButton();
            ((System.ComponentModel.ISupportInitialize)(this.mOutputTypeComboEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mFeniceParametersTextBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mOutputFolderTextBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mFilePrefixTextBox)).BeginInit();
            this.mInputFilesGroupBox.SuspendLayout();
            this.mOutputGroupBox.SuspendLayout();
            this.mOperationsGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // mInputFilesGroupBox
            // 
            this.mInputFilesGroupBox.Controls.Add(this.mClearFilesButton);
            this.mInputFilesGroupBox.Controls.Add(this.mRemoveFilesButton);
            this.mInputFilesGroupBox.Controls.Add(this.mAddFilesButton);
            this.mInputFilesGroupBox.Controls.Add(this.mInputFilesListBox);
            this.mInputFilesGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
            this.mInputFilesGroupBox.Location = new System.Drawing.Point(12, 12);
            this.mInputFilesGroupBox.Name = "mInputFilesGroupBox";
            this.mInputFilesGroupBox.Size = new System.Drawing.Size(616, 170);
            this.mInputFilesGroupBox.TabIndex = 0;
            // 
            // mInputFilesListBox
            // 
            this.mInputFilesListBox.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
            this.mInputFilesListBox.HorizontalScrollbar = true;
            this.mInputFilesListBox.IntegralHeight = false;
            this.mInputFilesListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.mInputFilesListBox.Location = new System.Drawing.Point(9, 19);
            this.mInputFilesListBox.Name = "mInputFilesListBox";
            this.mInputFilesListBox.Size = new System.Drawing.Size(512, 142);
            this.mInputFilesListBox.TabIndex = 0;
            this.mInputFilesListBox.SelectedIndexChanged += new System.EventHandler(this.mInputFilesListBox_SelectedIndexChanged);
            // 
            // mAddFilesButton
            // 
            this.mAddFilesButton.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.mAddFilesButton.Location = new System.Drawing.Point(527, 19);
            this.mAddFilesButton.Name = "mAddFilesButton";
            this.mAddFilesButton.Size = new System.Drawing.Size(80, 23);
            this.mAddFilesButton.TabIndex = 1;
            this.mAddFilesButton.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.mAddFilesButton.Click += new System.EventHandler(this.mAddFilesButton_Click);
            // 
            // mRemoveFilesButton
            // 
            this.mRemoveFilesButton.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.mRemoveFilesButton.Location = new System.Drawing.Point(527, 48);
            this.mRemoveFilesButton.Name = "mRemoveFilesButton";
            this.mRemoveFilesButton.Size = new System.Drawing.Size(80, 23);
            this.mRemoveFilesButton.TabIndex = 2;
            this.mRemoveFilesButton.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.mRemoveFilesButton.Click += new System.EventHandler(this.mRemoveFilesButton_Click);
            // 
            // mClearFilesButton
            // 
            this.mClearFilesButton.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.mClearFilesButton.Location = new System.Drawing.Point(527, 77);
            this.mClearFilesButton.Name = "mClearFilesButton";
            this.mClearFilesButton.Size = new System.Drawing.Size(80, 23);
            this.mClearFilesButton.TabIndex = 3;
            this.mClearFilesButton.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.mClearFilesButton.Click += new System.EventHandler(this.mClearFilesButton_Click);
            // 
            // mOutputGroupBox
            // 
            this.mOutputGroupBox.Controls.Add(this.mFilePrefixTextBox);
            this.mOutputGroupBox.Controls.Add(this.mFilePrefixLabel);
            this.mOutputGroupBox.Controls.Add(this.mOutputFolderBrowseButton);
            this.mOutputGroupBox.Controls.Add(this.mOutputFolderTextBox);
            this.mOutputGroupBox.Controls.Add(this.mOutputFolderLabel);
            this.mOutputGroupBox.Controls.Add(this.mFeniceParametersBrowseButton);
            this.mOutputGroupBox.Controls.Add(this.mFeniceParametersTextBox);
            this.mOutputGroupBox.Controls.Add(this.mFeniceParametersLabel);
            this.mOutputGroupBox.Controls.Add(this.mOutputTypeComboEditor);
            this.mOutputGroupBox.Controls.Add(this.mOutputTypeLabel);
            this.mOutputGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
            this.mOutputGroupBox.Location = new System.Drawing.Point(12, 188);
            this.mOutputGroupBox.Name = "mOutputGroupBox";
            this.mOutputGroupBox.Size = new System.Drawing.Size(616, 134);
            this.mOutputGroupBox.TabIndex = 1;
            // 
            // mOutputTypeLabel
            // 
            this.mOutputTypeLabel.Location = new System.Drawing.Point(9, 19);
            this.mOutputTypeLabel.Name = "mOutputTypeLabel";
            this.mOutputTypeLabel.Size = new System.Drawing.Size(170, 21);
            this.mOutputTypeLabel.TabIndex = 0;
            this.mOutputTypeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mOutputTypeComboEditor
            // 
            this.mOutputTypeComboEditor.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.mOutputTypeComboEditor.Location = new System.Drawing.Point(185, 19);
            this.mOutputTypeComboEditor.Name = "mOutputTypeComboEditor";
            this.mOutputTypeComboEditor.Size = new System.Drawing.Size(150, 21);
            this.mOutputTypeComboEditor.TabIndex = 1;
            this.mOutputTypeComboEditor.ValueChanged += new System.EventHandler(this.mOutputTypeComboEditor_ValueChanged);
            // 
            // mFeniceParametersLabel
            // 
            this.mFeniceParametersLabel.Location = new System.Drawing.Point(9, 46);
            this.mFeniceParametersLabel.Name = "mFeniceParametersLabel";
            this.mFeniceParametersLabel.Size = new System.Drawing.Size(170, 21);
            this.mFeniceParametersLabel.TabIndex = 2;
            this.mFeniceParametersLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mFeniceParametersTextBox
            // 
            this.mFeniceParametersTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
            this.mFeniceParametersTextBox.Location = new System.Drawing.Point(185, 46);
            this.mFeniceParametersTextBox.Name = "mFeniceParametersTextBox";
            this.mFeniceParametersTextBox.Size = new System.Drawing.Size(336, 21);
            this.mFeniceParametersTextBox.TabIndex = 3;
            // 
            // mFeniceParametersBrowseButton
            // 
            this.mFeniceParametersBrowseButton.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.mFeniceParametersBrowseButton.Location = new System.Drawing.Point(527, 45);
            this.mFeniceParametersBrowseButton.Name = "mFeniceParametersBrowseButton";
            this.mFeniceParametersBrowseButton.Size = new System.Drawing.Size(80, 23);
            this.mFeniceParametersBrowseButton.TabIndex = 4;
            this.mFeniceParametersBrowseButton.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.mFeniceParametersBrowseButton.Click += new System.EventHandler(this.mFeniceParametersBrowseButton_Click);
            // 
            // mOutputFolderLabel
            // 
            this.mOutputFolderLabel.Location = new System.Drawing.Point(9, 73);
            this.mOutputFolderLabel.Name = "mOutputFolderLabel";
            this.mOutputFolderLabel.Size = new System.Drawing.Size(170, 21);
            this.mOutputFolderLabel.TabIndex = 5;
            this.mOutputFolderLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mOutputFolderTextBox
            // 
            this.mOutputFolderTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
            this.mOutputFolderTextBox.Location = new System.Drawing.Point(185, 73);
            this.mOutputFolderTextBox.Name = "mOutputFolderTextBox";
            this.mOutputFolderTextBox.Size = new System.Drawing.Size(336, 21);
            this.mOutputFolderTextBox.TabIndex = 6;
            // 
            // mOutputFolderBrowseButton
            // 
            this.mOutputFolderBrowseButton.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.mOutputFolderBrowseButton.Location = new System.Drawing.Point(527, 72);
            this.mOutputFolderBrowseButton.Name = "mOutputFolderBrowseButton";
            this.mOutputFolderBrowseButton.Size = new System.Drawing.Size(80, 23);
            this.mOutputFolderBrowseButton.TabIndex = 7;
            this.mOutputFolderBrowseButton.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.mOutputFolderBrowseButton.Click += new System.EventHandler(this.mOutputFolderBrowseButton_Click);
            // 
            // mFilePrefixLabel
            // 
            this.mFilePrefixLabel.Location = new System.Drawing.Point(9, 100);
            this.mFilePrefixLabel.Name = "mFilePrefixLabel";
            this.mFilePrefixLabel.Size = new System.Drawing.Size(170, 21);
            this.mFilePrefixLabel.TabIndex = 8;
            this.mFilePrefixLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mFilePrefixTextBox
            // 
            this.mFilePrefixTextBox.Location = new System.Drawing.Point(185, 100);
            this.mFilePrefixTextBox.Name = "mFilePrefixTextBox";
            this.mFilePrefixTextBox.Size = new System.Drawing.Size(150, 21);
            this.mFilePrefixTextBox.TabIndex = 9;
            // 
            // mOperationsGroupBox
            // 
            this.mOperationsGroupBox.Controls.Add(this.mRemoveOperationButton);
            this.mOperationsGroupBox.Controls.Add(this.mEditOperationButton);
            this.mOperationsGroupBox.Controls.Add(this.mAddOperationButton);
            this.mOperationsGroupBox.Controls.Add(this.mOperationsListBox);
            this.mOperationsGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
            this.mOperationsGroupBox.Location = new System.Drawing.Point(12, 328);
            this.mOperationsGroupBox.Name = "mOperationsGroupBox";
            this.mOperationsGroupBox.Size = new System.Drawing.Size(616, 150);
            this.mOperationsGroupBox.TabIndex = 2;
            // 
            // mOperationsListBox
            // 
            this.mOperationsListBox.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
            this.mOperationsListBox.HorizontalScrollbar = true;
            this.mOperationsListBox.IntegralHeight = false;
            this.mOperationsListBox.Location = new System.Drawing.Point(9, 19);
            this.mOperationsListBox.Name = "mOperationsListBox";
            this.mOperationsListBox.Size = new System.Drawing.Size(512, 122);
            this.mOperationsListBox.TabIndex = 0;
            this.mOperationsListBox.SelectedIndexChanged += new System.EventHandler(this.mOperationsListBox_SelectedIndexChanged);
            this.mOperationsListBox.DoubleClick += new System.EventHandler(this.mEditOperationButton_Click);
            // 
            // mAddOperationButton
            // 
            this.mAddOperationButton.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.mAddOperationButton.Location = new System.Drawing.Point(527, 19);
            this.mAddOperationButton.Name = "mAddOperationButton";
            this.mAddOperationButton.Size = new System.Drawing.Size(80, 23);
            this.mAddOperationButton.TabIndex = 1;
            this.mAddOperationButton.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.mAddOperationButton.Click += new System.EventHandler(this.mAddOperationButton_Click);
            // 
            // mEditOperationButton
            // 
            this.mEditOperationButton.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.mEditOperationButton.Location = new System.Drawing.Point(527, 48);
            this.mEditOperationButton.Name = "mEditOperationButton";
            this.mEditOperationButton.Size = new System.Drawing.Size(80, 23);
            this.mEditOperationButton.TabIndex = 2;
            this.mEditOperationButton.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.mEditOperationButton.Click += new System.EventHandler(this.mEditOperationButton_Click);
            // 
            // mRemoveOperationButton
            // 
            this.mRemoveOperationButton.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.mRemoveOperationButton.Location = new System.Drawing.Point(527, 77);
            this.mRemoveOperationButton.Name = "mRemoveOperationButton";
            this.mRemoveOperationButton.Size = new System.Drawing.Size(80, 23);
            this.mRemoveOperationButton.TabIndex = 3;
            this.mRemoveOperationButton.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.mRemoveOperationButton.Click += new System.EventHandler(this.mRemoveOperationButton_Click);
            // 
            // mRunButton
            // 
            this.mRunButton.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this.mRunButton.Location = new System.Drawing.Point(472, 490);
            this.mRunButton.Name = "mRunButton";
            this.mRunButton.Size = new System.Drawing.Size(75, 23);
            this.mRunButton.TabIndex = 3;
            this.mRunButton.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.mRunButton.Click += new System.EventHandler(this.mRunButton_Click);
            // 
            // mCloseButton
            // 
            this.mCloseButton.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this.mCloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mCloseButton.Location = new System.Drawing.Point(553, 490);
            this.mCloseButton.Name = "mCloseButton";
            this.mCloseButton.Size = new System.Drawing.Size(75, 23);
            this.mCloseButton.TabIndex = 4;
            this.mCloseButton.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            // 
            // BatchProcessForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.mCloseButton;
            this.ClientSize = new System.Drawing.Size(640, 525);
            this.MinimumSize = new System.Drawing.Size(656, 564);
            this.Controls.Add(this.mCloseButton);
            this.Controls.Add(this.mRunButton);
            this.Controls.Add(this.mOperationsGroupBox);
            this.Controls.Add(this.mOutputGroupBox);
            this.Controls.Add(this.mInputFilesGroupBox);
            this.Name = "BatchProcessForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            ((System.ComponentModel.ISupportInitialize)(this.mOutputTypeComboEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mFeniceParametersTextBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mOutputFolderTextBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mFilePrefixTextBox)).EndInit();
            this.mInputFilesGroupBox.ResumeLayout(false);
            this.mOutputGroupBox.ResumeLayout(false);
            this.mOutputGroupBox.PerformLayout();
            this.mOperationsGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox mInputFilesGroupBox;
        private System.Windows.Forms.ListBox mInputFilesListBox;
        private TALLENEX.Shared.Controls.ACUltraButton mAddFilesButton;
        private TALLENEX.Shared.Controls.ACUltraButton mRemoveFilesButton;
        private TALLENEX.Shared.Controls.ACUltraButton mClearFilesButton;
        private System.Windows.Forms.GroupBox mOutputGroupBox;
        private System.Windows.Forms.Label mOutputTypeLabel;
        private TALLENEX.Shared.Controls.ACUltraComboEditor mOutputTypeComboEditor;
        private System.Windows.Forms.Label mFeniceParametersLabel;
        private TALLENEX.Shared.Controls.ACUltraTextBox mFeniceParametersTextBox;
        private TALLENEX.Shared.Controls.ACUltraButton mFeniceParametersBrowseButton;
        private System.Windows.Forms.Label mOutputFolderLabel;
        private TALLENEX.Shared.Controls.ACUltraTextBox mOutputFolderTextBox;
        private TALLENEX.Shared.Controls.ACUltraButton mOutputFolderBrowseButton;
        private System.Windows.Forms.Label mFilePrefixLabel;
        private TALLENEX.Shared.Controls.ACUltraTextBox mFilePrefixTextBox;
        private System.Windows.Forms.GroupBox mOperationsGroupBox;
        private System.Windows.Forms.ListBox mOperationsListBox;
        private TALLENEX.Shared.Controls.ACUltraButton mAddOperationButton;
        private TALLENEX.Shared.Controls.ACUltraButton mEditOperationButton;
        private TALLENEX.Shared.Controls.ACUltraButton mRemoveOperationButton;
        private TALLENEX.Shared.Controls.ACUltraButton mRunButton;
        private TALLENEX.Shared.Controls.ACUltraButton mCloseButton;
    }
}
