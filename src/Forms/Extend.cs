/*
 * Dialog that reads a signed distance and a Tip or Tail direction. InitializeComponent sets a
 * decimal mask first. The two-argument constructor then replaces it with a feet, inches and
 * fraction mask when the provider reports imperial units. TryGetDistance returns the plain number
 * in metric or when there is no provider, and otherwise the Length parse in millimetres.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TALLENEX.Applications.Cam.Forms
{
    /// <summary>
    /// The direction for the Chop or Extend commands.
    /// </summary>
    public enum ChopExtendDirection
    {
        /// <summary>
        /// Tip.
        /// </summary>
        Tip,
        /// <summary>
        /// Tail.
        /// </summary>
        Tail
    }

    /// <summary>
    /// Used to get the distance for the Chop, Extend and Offset Line commands.
    /// </summary>
    public class ChopExtendForm : TALLENEX.Shared.Controls.Forms.BaseForm
    {
        private TALLENEX.Shared.Controls.ACUltraLabel mLabel;
        private TALLENEX.Shared.Controls.ACUltraButton mOkButton;
        private TALLENEX.Shared.Controls.ACUltraButton mCancelButton;
        /// <summary>
        /// Item data values 0 and 1 follow the enum order, so CheckedIndex is cast straight to
        /// ChopExtendDirection.
        /// </summary>
        private TALLENEX.Shared.Controls.ACUltraOptionSet mOptionSet;
        private TALLENEX.Shared.Controls.ACUltraMaskedNumericEdit mTextBox;

        /// <summary>
        /// Stays null with the one-argument constructor, and TryGetDistance treats null as metric.
        /// </summary>
        private TALLENEX.Shared.Utility.IUnitsProvider mUnitsProvider = null;
        private System.ComponentModel.IContainer components = null;
        
        public ChopExtendForm(bool isAPlate)
        {
            InitializeComponent();
            this.mOptionSet.CheckedIndex = 0;
            // Non-plates cannot change the direction, so it stays at index 0, Tip.
            this.mOptionSet.Enabled = isAPlate;
        }

        public ChopExtendForm(bool isAPlate, TALLENEX.Shared.Utility.IUnitsProvider unitsProvider)
        {
            InitializeComponent();
            this.mOptionSet.CheckedIndex = 0;
            this.mOptionSet.Enabled = isAPlate;
            this.mUnitsProvider = unitsProvider;
            if (this.mUnitsProvider.Units == TALLENEX.Shared.Utility.UnitsOfMeasurement.Imperial)
            {
                this.mTextBox.DataMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.IncludeLiterals;
                this.mTextBox.EditAs = Infragistics.Win.UltraWinMaskedEdit.EditAsType.UseSpecifiedMask;
                // With IncludeLiterals the marks stay in Text for Length.TryParse. With a
                // precision of 16 the mask ends in nn/16 and the text starts as 0' 0 0/16".
                this.mTextBox.InputMask = string.Format("-nnnnn' nn nn/{0}\"", mUnitsProvider.ImperialPrecision);
                this.mTextBox.Text = string.Format("0' 0 0/{0}\"", mUnitsProvider.ImperialPrecision);
            }
        }

        public bool TryGetDistance(out double distance, out ChopExtendDirection direction)
        {
            TALLENEX.Shared.Utility.Length length = new TALLENEX.Shared.Utility.Length();
            // Set before parsing, so the direction is returned even when parsing fails.
            direction = (ChopExtendDirection)this.mOptionSet.CheckedIndex;

            if ((mUnitsProvider == null || mUnitsProvider.Units == TALLENEX.Shared.Utility.UnitsOfMeasurement.Metric) && double.TryParse(this.mTextBox.Text, out distance))
            {
                return true;
            }
            else if (mUnitsProvider != null && TALLENEX.Shared.Utility.Length.TryParse(this.mTextBox.Text, mUnitsProvider, out length))
            {
                distance = length.Millimeters;
                return true;
            }
            else
            {
                // Failure always reports zero.
                distance = 0;
                return false;
            }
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
        /// Must run before the constructor's mask changes, which replace the decimal mask set here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChopExtendForm));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.ValueListItem valueListItem1 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem2 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            this.mLabel = new TALLENEX.Shared.Controls.ACUltraLabel();
            this.mOkButton = new TALLENEX.Shared.Controls.ACUltraButton();
            this.mCancelButton = new TALLENEX.Shared.Controls.ACUltraButton();
            this.mOptionSet = new TALLENEX.Shared.Controls.ACUltraOptionSet();
            this.mTextBox = new TALLENEX.Shared.Controls.ACUltraMaskedNumericEdit();
            ((System.ComponentModel.ISupportInitialize)(this.mOptionSet)).BeginInit();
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
            // mOptionSet
            // 
            appearance3.BackColorDisabled = System.Drawing.Color.Transparent;
            resources.ApplyResources(appearance3.FontData, "appearance3.FontData");
            resources.ApplyResources(appearance3, "appearance3");
            appearance3.ForceApplyResources = "FontData|";
            this.mOptionSet.Appearance = appearance3;
            this.mOptionSet.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            resources.ApplyResources(this.mOptionSet, "mOptionSet");
            valueListItem1.DataValue = 0;
            resources.ApplyResources(valueListItem1, "valueListItem1");
            valueListItem1.ForceApplyResources = "";
            valueListItem2.DataValue = 1;
            resources.ApplyResources(valueListItem2, "valueListItem2");
            valueListItem2.ForceApplyResources = "";
            this.mOptionSet.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem1,
            valueListItem2});
            this.mOptionSet.Name = "mOptionSet";
            // 
            // mTextBox
            // 
            resources.ApplyResources(appearance2, "appearance2");
            resources.ApplyResources(appearance2.FontData, "appearance2.FontData");
            appearance2.ForceApplyResources = "|FontData";
            this.mTextBox.Appearance = appearance2;
            this.mTextBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            this.mTextBox.DataMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.Raw;
            this.mTextBox.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2007;
            this.mTextBox.EditAs = Infragistics.Win.UltraWinMaskedEdit.EditAsType.Double;
            this.mTextBox.InputMask = "{double:-9.4}";
            resources.ApplyResources(this.mTextBox, "mTextBox");
            this.mTextBox.MaxValue = 999999999;
            this.mTextBox.MinValue = -999999999;
            this.mTextBox.Name = "mTextBox";
            // 
            // ChopExtendForm
            // 
            this.AcceptButton = this.mOkButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.mCancelButton;
            this.Controls.Add(this.mTextBox);
            this.Controls.Add(this.mOptionSet);
            this.Controls.Add(this.mCancelButton);
            this.Controls.Add(this.mOkButton);
            this.Controls.Add(this.mLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ChopExtendForm";
            ((System.ComponentModel.ISupportInitialize)(this.mOptionSet)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
