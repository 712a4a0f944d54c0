/*
 * Dialog that edits one hole, hole-creation, scribe text, weld marking or layout marking object in
 * a property grid, with OK and Cancel closing it. Each constructor copies settings from the CAM
 * control where the object takes them, sets the caption and selects the object through a property
 * setter. The two hole constructors also hook grid events so that, for a HoleView,
 * RefreshVisibleProperties narrows the grid to properties carrying an attribute chosen by hole
 * type. Editing Depth on a hole with a parent piece can reset the hole to a regular one with half
 * the plate depth.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using TALLENEX.Shared.Utility;
using TALLENEX.Shared.Controls;
using TALLENEX.Shared.StruCad;
using TALLENEX.Shared.Controls.Forms;

namespace TALLENEX.Applications.Cam.Forms
{
    /// <summary>
    /// This is the form where the user can select information regarding a hole.
    /// </summary>
    public class PropertiesForm : BaseForm
    {
        /// <summary>
        /// The grid's selected object is the only place the edited object is kept, and each typed
        /// property reads it back with an as cast.
        /// </summary>
        private TALLENEX.Shared.Controls.ACPropertyGrid mPropertyGrid;
        private TALLENEX.Shared.Controls.ACUltraButton mOKButton;
        private TALLENEX.Shared.Controls.ACUltraButton mCancelButton;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Constructor for hole UserData
        /// </summary>
        public PropertiesForm(TALLENEX.Applications.Cam.Controls.CamControl camControl, HoleView hole)
        {
            // Handlers are attached before the hole is assigned, so selecting it raises
            // SelectedObjectsChanged and the first refresh.
            InitializeComponent();
            // {5E04ECBA-1ADC-4b99-AB31-7C1B9DFE69E3}
            this.mPropertyGrid.SelectedObjectsChanged += new EventHandler(PropertyGrid_SelectedObjectsChanged);
            // {91665DCF-A31C-4dae-87CC-1BC47D3B9C73}
            this.mPropertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(PropertyGrid_ValueChanged);

            // Units and precision are copied onto the hole before it reaches the grid, so values
            // show in the control's units.
            hole.Units = camControl.Units;
            hole.ImperialPrecision = camControl.ImperialPrecision;
            this.Text = StruCadSystemStrings.HolePropertiesFormCaption;
            this.Hole = hole;
        }

        public PropertiesForm(TALLENEX.Applications.Cam.Controls.CamControl camControl, Drawing.CreateHoleView hole)
        {
            InitializeComponent();
            // {5E04ECBA-1ADC-4b99-AB31-7C1B9DFE69E3}
            this.mPropertyGrid.SelectedObjectsChanged += new EventHandler(PropertyGrid_SelectedObjectsChanged);
            // {91665DCF-A31C-4dae-87CC-1BC47D3B9C73}
            this.mPropertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(PropertyGrid_ValueChanged);

            hole.Units = camControl.Units;
            hole.ImperialPrecision = camControl.ImperialPrecision;
            this.Text = StruCadSystemStrings.HoleCreationFormCaption;
            this.Hole = hole;
        }

        /// <summary>
        /// Constructor for Scribe Text UserData
        /// </summary>
        public PropertiesForm(TALLENEX.Applications.Cam.Controls.CamControl camControl, ScribeText scribeText)
        {
            // No grid handlers are attached here, so the property list is never narrowed for
            // scribe text.
            InitializeComponent();
            scribeText.Units = camControl.Units;
            scribeText.ImperialPrecision = camControl.ImperialPrecision;
            this.Text = StruCadSystemStrings.ScribeTextPropertiesFormCaption;
            this.ScribeText = scribeText;
        }

        /// <summary>
        /// Constructor for Weld marking UserData
        /// </summary>
        public PropertiesForm(TALLENEX.Applications.Cam.Controls.CamControl camControl, ScribeWWeldMarkingData weldMarkingData)
        {
            // Weld marking data takes no units or precision from the control.
            InitializeComponent();
            this.Text = StruCadSystemStrings.ScribeGroupPropertiesFormCaption;
            this.WeldMarkingData = weldMarkingData;
        }

        /// <summary>
        /// Constructor for Layout marking UserData
        /// </summary>
        public PropertiesForm(TALLENEX.Applications.Cam.Controls.CamControl camControl, ScribeLayoutMarkingData layoutMarkingData)
        {
            InitializeComponent();
            this.Text = StruCadSystemStrings.ScribeGroupPropertiesFormCaption;
            this.LayoutMarkingData = layoutMarkingData;
        }

        /// <summary>
        /// Cam Hole UserData
        /// </summary>
        public HoleView Hole
        {
            get
            {
                // Returns null whenever the selected object is not a HoleView.
                return this.mPropertyGrid.SelectedObject as HoleView;
            }
            set
            {
                // A null value is ignored and the current selection stays. The five setters share
                // the grid, so each replaces whatever another selected.
                if (value != null) this.mPropertyGrid.SelectedObject = value;
            }
        }

        /// <summary>
        /// Creation Cam Hole UserData
        /// </summary>
        public Drawing.CreateHoleView CreateHole
        {
            get
            {
                return this.mPropertyGrid.SelectedObject as Drawing.CreateHoleView;
            }
            set
            {
                if (value != null) this.mPropertyGrid.SelectedObject = value;
            }
        }
        /// <summary>
        /// Scribe Text UserData
        /// </summary>
        public ScribeText ScribeText
        {
            get
            {
                return this.mPropertyGrid.SelectedObject as ScribeText;
            }
            set
            {
                if (value != null) this.mPropertyGrid.SelectedObject = value;
            }
        }

        /// <summary>
        /// Weld Marking Data UserData
        /// </summary>
        public ScribeWWeldMarkingData WeldMarkingData
        {
            get
            {
                return this.mPropertyGrid.SelectedObject as ScribeWWeldMarkingData;
            }
            set
            {
                if (value != null) this.mPropertyGrid.SelectedObject = value;
            }
        }

        /// <summary>
        /// Layout Marking Data UserData
        /// </summary>
        public ScribeLayoutMarkingData LayoutMarkingData
        {
            get
            {
                return this.mPropertyGrid.SelectedObject as ScribeLayoutMarkingData;
            }
            set
            {
                if (value != null) this.mPropertyGrid.SelectedObject = value;
            }
        }

        /// <summary>
        /// Runs only for a HoleView selection; any other object leaves BrowsableAttributes as it
        /// was.
        /// </summary>
        private void RefreshVisibleProperties()
        {
            if (this.mPropertyGrid.SelectedObject != null && this.mPropertyGrid.SelectedObject is HoleView)
            {
                HoleView hole = this.mPropertyGrid.SelectedObject as HoleView;

                HoleType type = hole.HoleType;

                // A slot is Slot or SquareSlot, and isRegular is true for every type except Square
                // and SquareSlot.
                bool isSlot = ((type == HoleType.Slot) || (type == HoleType.SquareSlot));
                bool isCounterSunk = type == HoleType.CounterSunk;
                bool isBlindHole = type == HoleType.BlindHole;
                bool isRegular = (type != HoleType.Square && type != HoleType.SquareSlot);

                // Branches are checked in order, so CounterSunk and BlindHole are matched first.
                // SquareSlot then falls to SlotSquareAttribute, Slot to SlotRoundAttribute, Square
                // to StandardSquareHoleAttribute and any other type to StandardRoundHoleAttribute.
                if (isCounterSunk)
                {
                    // The grid then shows only properties whose attributes match this single
                    // attribute, hiding fields that do not apply to the hole type.
                    this.mPropertyGrid.BrowsableAttributes = new System.ComponentModel.AttributeCollection(new System.Attribute[1] { new CountersunkHoleAttribute(true) });
                }
                else if (isBlindHole)
                {
                    this.mPropertyGrid.BrowsableAttributes = new System.ComponentModel.AttributeCollection(new System.Attribute[1] { new BlindHoleAttribute(true) });
                }
                else if (isSlot && isRegular)
                {
                    this.mPropertyGrid.BrowsableAttributes = new System.ComponentModel.AttributeCollection(new System.Attribute[1] { new SlotRoundAttribute(true) });
                }
                else if (isSlot && !isRegular)
                {
                    this.mPropertyGrid.BrowsableAttributes = new System.ComponentModel.AttributeCollection(new System.Attribute[1] { new SlotSquareAttribute(true) });
                }
                else if (isRegular)
                {
                    this.mPropertyGrid.BrowsableAttributes = new System.ComponentModel.AttributeCollection(new System.Attribute[1] { new StandardRoundHoleAttribute(true) });
                }
                else
                {
                    this.mPropertyGrid.BrowsableAttributes = new System.ComponentModel.AttributeCollection(new System.Attribute[1] { new StandardSquareHoleAttribute(true) });
                }
            }
        }

        /// <summary>
        /// Event is fired when property is changed
        /// </summary>
        private void PropertyGrid_ValueChanged(object sender, PropertyValueChangedEventArgs e)
        {
            // Only holes with a parent piece are checked and refreshed. Edits to other objects, or
            // to holes without one, change nothing here.
            if (this.mPropertyGrid.SelectedObject is HoleView)
            {
                HoleView hole = this.mPropertyGrid.SelectedObject as HoleView;
                if (hole.ParentPiece != null)
                {
                    // Only a Depth edit is validated; other property edits go straight to the
                    // refresh.
                    if (e.ChangedItem.PropertyDescriptor.Name == "Depth")
                    {
                        // Thickness comes from the parent piece's profile view for the face the
                        // hole is on.
                        double thickness = hole.ParentPiece.GetProfileView(hole.Face).PlateDepth;
                        // Depth must lie strictly between 0 and the thickness. With a thickness of
                        // 20, a depth of 25 or 0 resets the hole to Regular with depth 10, while 8
                        // is kept.
                        if ((double)hole.Depth <= 0 || (double)hole.Depth >= thickness)
                        {
                            // Changing the type before the refresh that follows switches the grid
                            // to the standard round hole properties.
                            hole.HoleType = HoleType.Regular;
                            hole.Depth = (Length)(thickness * 0.5);
                        }
                    }

                    // {1779252E-DE63-428d-A434-8BA113F69416} refresh properties
                    RefreshVisibleProperties();
                }
            }
        }

        /// <summary>
        /// Changing the visibility of the properties.
        /// </summary>
        private void PropertyGrid_SelectedObjectsChanged(object sender, EventArgs e)
        {
            // Fires when the selection is set, including from the hole constructors, so the
            // visible properties match the new hole.
            RefreshVisibleProperties();
        }

        private void PropertiesForm_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Releases the resources being used by the form.
        /// </summary>
        /// <param name="disposing">Saying if it is still diposing.</param>
        protected override void Dispose(bool disposing)
        {
            // The container owns the property grid, which InitializeComponent creates with it, so
            // disposing the container releases the grid.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// The grid is created with the components container; text, sizes and positions come from
        /// the form's resources.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertiesForm));
            this.mPropertyGrid = new TALLENEX.Shared.Controls.ACPropertyGrid(this.components);
            this.mOKButton = new TALLENEX.Shared.Controls.ACUltraButton();
            this.mCancelButton = new TALLENEX.Shared.Controls.ACUltraButton();
            this.SuspendLayout();
            // 
            // mPropertyGrid
            // 
            resources.ApplyResources(this.mPropertyGrid, "mPropertyGrid");
            this.mPropertyGrid.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(190)))), ((int)(((byte)(219)))), ((int)(((byte)(255)))));
            this.mPropertyGrid.CategoryForeColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.mPropertyGrid.HelpBackColor = System.Drawing.SystemColors.Window;
            this.mPropertyGrid.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(231)))), ((int)(((byte)(238)))));
            this.mPropertyGrid.Name = "mPropertyGrid";
            this.mPropertyGrid.ToolbarVisible = false;
            // 
            // mOKButton
            // 
            resources.ApplyResources(this.mOKButton, "mOKButton");
            this.mOKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.mOKButton.Name = "mOKButton";
            this.mOKButton.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            // 
            // mCancelButton
            // 
            resources.ApplyResources(this.mCancelButton, "mCancelButton");
            this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mCancelButton.Name = "mCancelButton";
            this.mCancelButton.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            // 
            // PropertiesForm
            // 
            this.AcceptButton = this.mOKButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.mCancelButton;
            this.Controls.Add(this.mCancelButton);
            this.Controls.Add(this.mOKButton);
            this.Controls.Add(this.mPropertyGrid);
            this.Name = "PropertiesForm";
            this.Load += new System.EventHandler(this.PropertiesForm_Load);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
