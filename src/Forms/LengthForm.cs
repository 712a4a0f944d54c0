/*
 * Dialog with a free text box, whose contents TryGetDistance parses as a plain number with no
 * units handling or input mask.
 */
using System.Drawing;
using System.Windows.Forms;

namespace TALLENEX.Applications.Cam.Forms
{
    public class LengthForm : TALLENEX.Shared.Controls.Forms.BaseForm
    {
        private TALLENEX.Shared.Controls.ACUltraLabel mLabel;
        private TALLENEX.Shared.Controls.ACUltraTextBox mTextBox;
        private TALLENEX.Shared.Controls.ACUltraButton mOkButton;
        private TALLENEX.Shared.Controls.ACUltraButton mCancelButton;
        private System.ComponentModel.IContainer components = null;
        
        public LengthForm()
        {
            InitializeComponent();
        }

        public bool TryGetDistance(out double distance)
        {
            // Parsed with the current culture. Empty or non-numeric text returns false and a
            // distance of 0, and a typed "12.5" yields 12.5 unchanged.
            return double.TryParse(this.mTextBox.Text, out distance);
        }

        /// <summary>
        /// Releases the resources being used by the form.
        /// </summary>
        /// <param name="disposing">Saying if it is still diposing.</param>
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
        /// Lays out the label, text box and OK and Cancel buttons from resources; the buttons close
        /// the dialog through their DialogResult.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LengthForm));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.mLabel = new TALLENEX.Shared.Controls.ACUltraLabel();
            this.mTextBox = new TALLENEX.Shared.Controls.ACUltraTextBox();
            this.mOkButton = new TALLENEX.Shared.Controls.ACUltraButton();
            this.mCancelButton = new TALLENEX.Shared.Controls.ACUltraButton();
            ((System.ComponentModel.ISupportInitialize)(this.mTextBox)).BeginInit();
            this.SuspendLayout();
            // 
            // mLabel
            // 
            appearance1.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(appearance1.FontData, "appearance1.FontData");
            resources.ApplyResources(appearance1, "appearance1");
            appearance1.ForceApplyResources = "FontData|";
            this.mLabel.Appearance = appearance1;
            resources.ApplyResources(this.mLabel, "mLabel");
            this.mLabel.Name = "mLabel";
            // 
            // mTextBox
            // 
            this.mTextBox.BindingColumnName = "";
            this.mTextBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.mTextBox.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2007;
            resources.ApplyResources(this.mTextBox, "mTextBox");
            this.mTextBox.Name = "mTextBox";
            // 
            // mOkButton
            // 
            resources.ApplyResources(this.mOkButton, "mOkButton");
            this.mOkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.mOkButton.Name = "mOkButton";
            this.mOkButton.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            // 
            // mCancelButton
            // 
            resources.ApplyResources(this.mCancelButton, "mCancelButton");
            this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mCancelButton.Name = "mCancelButton";
            this.mCancelButton.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            // 
            // LengthForm
            // 
            this.AcceptButton = this.mOkButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.mCancelButton;
            this.Controls.Add(this.mCancelButton);
            this.Controls.Add(this.mOkButton);
            this.Controls.Add(this.mTextBox);
            this.Controls.Add(this.mLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "LengthForm";
            ((System.ComponentModel.ISupportInitialize)(this.mTextBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
