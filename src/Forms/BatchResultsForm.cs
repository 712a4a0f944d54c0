/*
 * Dialog that shows caller-supplied result text in a formatted editor, with an OK button that
 * closes it as DialogResult.OK.
 */
using System.ComponentModel;
using System.Windows.Forms;
using TALLENEX.Shared.Controls;
using Infragistics.Win;

namespace TALLENEX.Applications.Cam.Forms
{
    public class BatchResultsForm : Form
    {
        private ACUltraButton mOKButton;
        private ACUltraFormattedTextEditor mResultsTextBox;
        private IContainer components = null;

        public BatchResultsForm()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Replaces the editor's whole value; the editor exists only once the constructor has run
        /// InitializeComponent.
        /// </summary>
        public void SetTextBoxText(string text)
        {
            mResultsTextBox.Value = text;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sizes, positions and captions come from the form's resources via ApplyResources, not
        /// from code.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(BatchResultsForm));
            this.mOKButton = new ACUltraButton();
            this.mResultsTextBox = new ACUltraFormattedTextEditor();
            this.SuspendLayout();
            // 
            // mOKButton
            // 
            resources.ApplyResources(this.mOKButton, "mOKButton");
            this.mOKButton.DialogResult = DialogResult.OK;
            this.mOKButton.Name = "mOKButton";
            this.mOKButton.UseHotTracking = DefaultableBoolean.True;
            // 
            // mResultsTextBox
            // 
            resources.ApplyResources(this.mResultsTextBox, "mResultsTextBox");
            this.mResultsTextBox.BindingColumnName = "";
            this.mResultsTextBox.Name = "mResultsTextBox";
            // 
            // BatchResultsForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.mResultsTextBox);
            this.Controls.Add(this.mOKButton);
            this.Name = "BatchResultsForm";
            this.ResumeLayout(false);
        }
    }
}
