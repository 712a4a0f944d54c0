namespace TALLENEX.Applications.Cam.Forms
{
    partial class ArrayCopyForm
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
            this.mNumRowsLabel = new System.Windows.Forms.Label();
            this.mNumRowsUpDown = new System.Windows.Forms.NumericUpDown();
            this.mNumColumnsLabel = new System.Windows.Forms.Label();
            this.mNumColumnsUpDown = new System.Windows.Forms.NumericUpDown();
            this.mRowSpacingLabel = new System.Windows.Forms.Label();
            this.mRowSpacingTextBox = new TALLENEX.Shared.Controls.ACUltraTextBox();
            this.mColumnSpacingLabel = new System.Windows.Forms.Label();
            this.mColumnSpacingTextBox = new TALLENEX.Shared.Controls.ACUltraTextBox();
            this.mOKButton = new TALLENEX.Shared.Controls.ACUltraButton();
            this.mCancelButton = new TALLENEX.Shared.Controls.ACUltraButton();
            ((System.ComponentModel.ISupportInitialize)(this.mNumRowsUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mNumColumnsUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // mNumRowsLabel
            // 
            this.mNumRowsLabel.Location = new System.Drawing.Point(12, 15);
            this.mNumRowsLabel.Name = "mNumRowsLabel";
            this.mNumRowsLabel.Size = new System.Drawing.Size(110, 20);
            this.mNumRowsLabel.TabIndex = 0;
            this.mNumRowsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mNumRowsUpDown
            // 
            this.mNumRowsUpDown.Location = new System.Drawing.Point(128, 15);
            this.mNumRowsUpDown.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            this.mNumRowsUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.mNumRowsUpDown.Name = "mNumRowsUpDown";
            this.mNumRowsUpDown.Size = new System.Drawing.Size(100, 20);
            this.mNumRowsUpDown.TabIndex = 1;
            this.mNumRowsUpDown.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // mNumColumnsLabel
            // 
            this.mNumColumnsLabel.Location = new System.Drawing.Point(12, 41);
            this.mNumColumnsLabel.Name = "mNumColumnsLabel";
            this.mNumColumnsLabel.Size = new System.Drawing.Size(110, 20);
            this.mNumColumnsLabel.TabIndex = 2;
            this.mNumColumnsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mNumColumnsUpDown
            // 
            this.mNumColumnsUpDown.Location = new System.Drawing.Point(128, 41);
            this.mNumColumnsUpDown.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            this.mNumColumnsUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.mNumColumnsUpDown.Name = "mNumColumnsUpDown";
            this.mNumColumnsUpDown.Size = new System.Drawing.Size(100, 20);
            this.mNumColumnsUpDown.TabIndex = 3;
            this.mNumColumnsUpDown.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // mRowSpacingLabel
            // 
            this.mRowSpacingLabel.Location = new System.Drawing.Point(12, 67);
            this.mRowSpacingLabel.Name = "mRowSpacingLabel";
            this.mRowSpacingLabel.Size = new System.Drawing.Size(110, 20);
            this.mRowSpacingLabel.TabIndex = 4;
            this.mRowSpacingLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mRowSpacingTextBox
            // 
            this.mRowSpacingTextBox.Location = new System.Drawing.Point(128, 67);
            this.mRowSpacingTextBox.Name = "mRowSpacingTextBox";
            this.mRowSpacingTextBox.Size = new System.Drawing.Size(100, 20);
            this.mRowSpacingTextBox.TabIndex = 5;
            // 
            // mColumnSpacingLabel
            // 
            this.mColumnSpacingLabel.Location = new System.Drawing.Point(12, 93);
            this.mColumnSpacingLabel.Name = "mColumnSpacingLabel";
            this.mColumnSpacingLabel.Size = new System.Drawing.Size(110, 20);
            this.mColumnSpacingLabel.TabIndex = 6;
            this.mColumnSpacingLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mColumnSpacingTextBox
            // 
            this.mColumnSpacingTextBox.Location = new System.Drawing.Point(128, 93);
            this.mColumnSpacingTextBox.Name = "mColumnSpacingTextBox";
            this.mColumnSpacingTextBox.Size = new System.Drawing.Size(100, 20);
            this.mColumnSpacingTextBox.TabIndex = 7;
            // 
            // mOKButton
            // 
            this.mOKButton.Location = new System.Drawing.Point(72, 128);
            this.mOKButton.Name = "mOKButton";
            this.mOKButton.Size = new System.Drawing.Size(75, 23);
            this.mOKButton.TabIndex = 8;
            this.mOKButton.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.mOKButton.Click += new System.EventHandler(this.mOKButton_Click);
            // 
            // mCancelButton
            // 
            this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mCancelButton.Location = new System.Drawing.Point(153, 128);
            this.mCancelButton.Name = "mCancelButton";
            this.mCancelButton.Size = new System.Drawing.Size(75, 23);
            this.mCancelButton.TabIndex = 9;
            this.mCancelButton.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            // 
            // ArrayCopyForm
            // 
            this.AcceptButton = this.mOKButton;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.mCancelButton;
            this.ClientSize = new System.Drawing.Size(240, 163);
            this.Controls.Add(this.mCancelButton);
            this.Controls.Add(this.mOKButton);
            this.Controls.Add(this.mColumnSpacingTextBox);
            this.Controls.Add(this.mColumnSpacingLabel);
            this.Controls.Add(this.mRowSpacingTextBox);
            this.Controls.Add(this.mRowSpacingLabel);
            this.Controls.Add(this.mNumColumnsUpDown);
            this.Controls.Add(this.mNumColumnsLabel);
            this.Controls.Add(this.mNumRowsUpDown);
            this.Controls.Add(this.mNumRowsLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ArrayCopyForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            ((System.ComponentModel.ISupportInitialize)(this.mNumRowsUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mNumColumnsUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label mNumRowsLabel;
        private System.Windows.Forms.NumericUpDown mNumRowsUpDown;
        private System.Windows.Forms.Label mNumColumnsLabel;
        private System.Windows.Forms.NumericUpDown mNumColumnsUpDown;
        private System.Windows.Forms.Label mRowSpacingLabel;
        private TALLENEX.Shared.Controls.ACUltraTextBox mRowSpacingTextBox;
        private System.Windows.Forms.Label mColumnSpacingLabel;
        private TALLENEX.Shared.Controls.ACUltraTextBox mColumnSpacingTextBox;
        private TALLENEX.Shared.Controls.ACUltraButton mOKButton;
        private TALLENEX.Shared.Controls.ACUltraButton mCancelButton;
    }
}
