/*
 * Provides the panel that edits one hole group: a hole shape plus an ordered list of array and gap
 * components, shown in a property grid, with buttons and Ctrl+Shift shortcuts to add, reset,
 * rotate and flip arrays, and to flip the group within the piece. Each edit asks the active
 * HoleEditTool to rebuild the working holes at the group's position, then invalidates the 2D view.
 * The working holes are the ones flagged Selected in the piece's hole list. The clash check, the
 * delete on Cancel and placement all depend on that flag. The mode methods set which controls are
 * visible. CamControl must be assigned, and a group created with CreateNewHoleGroup, before the
 * edit modes or buttons are used, since they index the group's component collection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using TALLENEX.Shared.Geometry;
using TALLENEX.Shared.Utility;
using TALLENEX.Shared.Controls;
using System.Drawing;
using Infragistics.Win;
using TALLENEX.Shared.Controls.BaseControls;
using TALLENEX.Shared.StruCad;

namespace TALLENEX.Applications.Cam.Controls
{
    /// <summary>
    /// A control to specify how a hole should look and where and how it should be arrayed
    /// i.e where it shold be placed in the actual piece
    /// </summary>
    public class HoleEditControl : BaseControl
    {
        /// <summary>
        /// The camcontrol that this control belongs to
        /// </summary>
        CamControl mCamControl;

        /// <summary>
        /// The hole placement object that this control will set properties on
        /// </summary>
        HoleViewGroup mHoleGroup;

        /// <summary>
        /// Snapshot of the group, cloned by PlaceHoles after a successful placement. The Clone
        /// button uses it as the template for the next group, including its components, alignments
        /// and ordering axis.
        /// </summary>
        HoleViewGroup mPreviousHoleGroup;

        /// <summary>
        /// Piece state captured by SavePieceStateForCancelWhenEditingExistingHoleProperties. Cancel
        /// restores it only in EDITSELECTEDHOLEPROPERTIES mode, and skips the restore while it is
        /// still null.
        /// </summary>
        PieceState mPreHoleEditState;

        private System.Windows.Forms.SplitContainer splitContainer1;
        private ACPropertyGrid mPropertyGrid;
        private ACUltraButton mCancelButton;
        private ACUltraButton mOKButton;
        private ACRichTextBox mSelectLocationTextBox;
        private ACUltraButton mResetArraysButton;
        private ACUltraButton mXFlipArraysButton;
        private ACUltraButton mYFlipArraysButton;
        private ACUltraButton mRotateArraysButton;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private ACUltraButton mAddArrayButton;
        private ACUltraButton mCloneButton;
        private ACUltraButton mFlipXInPieceButton;
        private ACUltraButton mFlipYInPieceButton;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The mode that the hole edit control is currently in
        /// </summary>
        public enum HoleEditMode
        {
            /// <summary>
            /// Hole edit property grid is not visible, but mouse movements listened to by holeedittool
            /// to find the location of a hole placement
            /// </summary>
            SELECTLOCATION,

            /// <summary>
            /// Like selectlocation except we're updating the reference/startpoint
            /// for relative arrays
            /// </summary>
            UPDATINGREFERENCEPOINT,
            
            /// <summary>
            /// Now it is possible to edit the properties shown in the property grid
            /// </summary>
            EDITPLACEDHOLE,

            /// <summary>
            /// Editting an existing holes properties. The holes relative location on the
            /// cad element cannot be changed. Just the properties which define it shape
            /// </summary>
            EDITSELECTEDHOLEPROPERTIES,

            /// <summary>
            /// Initial value of mMode until one of the mode methods runs.
            /// ProcessCommandKeyFromPropertyGrid ignores all shortcuts in this mode.
            /// </summary>
            UNKNOWN
        }

        /// <summary>
        /// The mode that the holeeditcontrol is currently in. The mode specifies which controls are visible
        /// </summary>
        HoleEditMode mMode = HoleEditMode.UNKNOWN;

        /// <summary>
        /// InitializeComponent must run first, because every following line uses controls it
        /// creates. Localized captions then replace the designer text of most buttons. The two
        /// in-piece flip buttons and Cancel keep their designer captions. OK and Cancel get their
        /// click handlers here; the other buttons are wired inside InitializeComponent.
        /// </summary>
        public HoleEditControl()
        {
            InitializeComponent();

            // The leading newline and space push the prompt down and in from the edge of the
            // read-only box.
            mSelectLocationTextBox.Text = "\n " + CamViewerStrings.HoleSelectFaceAndLocation;
            mSelectLocationTextBox.BackColor = Color.White;
            mSelectLocationTextBox.ReadOnly = true;

            mOKButton.Click += new EventHandler(ClickOKButton);
            mCancelButton.Click += new EventHandler(ClickCancelButton);

            mOKButton.Text = StruCadSystemStrings.HoleDrillOkCaption;
            mCloneButton.Text = StruCadSystemStrings.HoleCloneCaption;
            mResetArraysButton.Text = StruCadSystemStrings.HoleResetArraysCaption;
            mRotateArraysButton.Text = StruCadSystemStrings.HoleRotateArraysCaption;
            mXFlipArraysButton.Text = StruCadSystemStrings.HoleAddXFlipArraysCaption;
            mYFlipArraysButton.Text = StruCadSystemStrings.HoleAddYFlipArraysCaption;
            mAddArrayButton.Text = StruCadSystemStrings.HoleAddArrayCaption;

            SetupPropertyGridEvents();
            // Runs after InitializeComponent, which sets EnableTabStops to false, so this value is
            // the one that takes effect.
            mPropertyGrid.EnableTabStops = true;
        }

        /// <summary>
        /// The mode that the holeeditcontrol is currently in. The mode specifies which controls are visible
        /// </summary>
        public HoleEditMode Mode
        {
            get { return mMode; }
            // Only stores the value and changes no visibility. Use SelectHoleLocatioMode,
            // EditPlacedHoleMode and the other mode methods to switch the visible controls.
            set { mMode = value; }
        }


        /// <summary>
        /// The camcontrol that this control belongs to
        /// </summary>
        public CamControl CamControl
        {
            get { return mCamControl; }
            set
            {
                mCamControl = value;
            }
        }

        /// <summary>
        /// The hole placement object that this control will set properties on
        /// </summary>
        public HoleViewGroup HoleGroupProperties
        {
            get { return mHoleGroup; }
            set 
            { 
                // Also binds the property grid to the group, so after this assignment the grid
                // shows and edits the new object directly.
                mHoleGroup = value;
                mPropertyGrid.SelectedObject = value;
            }
        }

        /// <summary>
        /// -1 means the grid selection is not inside an array component. SelectedGridItemChanged
        /// sets it from the three-digit index in the component's label, e.g. "[002]" gives 2.
        /// </summary>
        int mSelectedArrayIndex = -1;
        public int SelectedArrayIndex { get { return mSelectedArrayIndex; } }

        /// <summary>
        /// Select an item in the grid which has the seeked label
        /// just goes from top -> down until finds a match
        /// </summary>
        /// <param name="itemLabel"></param>
        /// <returns></returns>
        public bool SelectPropertyGridItemByLabel(string itemLabel)
        {
            // True only when an item with exactly this label was found and selected. An unknown
            // label leaves the current grid selection unchanged.
            bool success = false;

            GridItem grdItm = FindPropertyGridItemByLabel(itemLabel);

            if (grdItm != null)
            {
                grdItm.Select();
                success = true;
            }

            return success;
        }

        /// <summary>
        ///  just goes from top -> down until finds a match
        /// </summary>
        /// <param name="itemLabel"></param>
        /// <returns></returns>
        GridItem FindPropertyGridItemByLabel( string itemLabel)
        {
            GridItem foundItem = null;
            // Takes a snapshot of the grid items in enumeration order. The first item whose label
            // equals itemLabel wins, so with duplicate labels the earliest one is returned. Items
            // with null labels are skipped, and the comparison is case-sensitive.
            List<GridItem> all = mPropertyGrid.EnumerateAllItems().ToList();
            foreach (var item in all)
            {
                if (item.Label != null)
                {
                    if (item.Label == itemLabel)
                    {
                        foundItem = item;
                        break;
                    }
                }
            }

            return foundItem;
        }

        /// <summary>
        /// Hook up the property grid events
        /// </summary>
        private void SetupPropertyGridEvents()
        {
            // The command-key hook lets the grid pass keystrokes to
            // ProcessCommandKeyFromPropertyGrid, which handles the Ctrl+Shift shortcuts while the
            // grid has focus.
            mPropertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(PropertyValueChangedHandler);
            mPropertyGrid.SelectedGridItemChanged += new SelectedGridItemChangedEventHandler(this.SelectedGridItemChanged);
            mPropertyGrid.ProcessCommandKeyEventHook += ProcessCommandKeyFromPropertyGrid;
        }

        private void SetupPropertyGridArrayEvents()
        {
            // HasItemChangedEvent guards the subscription, so repeated calls from
            // ResetArrayDefaults and CreateNewHoleGroup do not attach a second handler. After
            // that, every ItemsChangedEvent from the collection refreshes the grid and rebuilds
            // the holes.
            if (!mHoleGroup.ComponentsCollection.HasItemChangedEvent())
            {
                mHoleGroup.ComponentsCollection.ItemsChangedEvent += (o, e) =>
                {
                    RefreshPropertyGrid();
                    RecreateHoles();
                };
            }
        }

        void RecreateHoles()
        {
            // Does nothing unless the active user tool is a HoleEditTool. The group's current
            // Position is passed in, so the holes are rebuilt in place with the new properties.
            HoleEditTool holeTool = mCamControl.ActiveUserTool as HoleEditTool;
            if (holeTool != null)
                holeTool.CreateHolesFromHoleEditControlGroupProperties(mHoleGroup.Position);
        }

        internal void RefreshPropertyGrid()
        {
            mPropertyGrid.Refresh();
        }

        internal void FocusPropertyGrid()
        {
            mPropertyGrid.Focus();
        }

        internal void SetPropertyGridVisible(bool visible)
        {
            mPropertyGrid.Visible = visible;
        }

        private void splitContainer1_Panel2_Paint(object sender, PaintEventArgs e)
        {

        }
        private void mFlipXInPieceButton_Click(object sender, EventArgs e)
        {
            // Mirrors the group across the face's profile width: new X = profile width − (X +
            // group width). For example, with a width of 1000, X = 100 and a bounds width of 200,
            // the new X is 700, so the group's right edge now sits 100 from the right. The
            // position moves only when a HoleEditTool is active.
            HoleEditTool holeTool = mCamControl.ActiveUserTool as HoleEditTool;
            
            if (holeTool != null)
            {
                var profView = mCamControl.PieceView.GetProfileView(mHoleGroup.Face);
                RectangleF bounds = holeTool.CurrentHoleGroupBounds;
                Vector2 holeSize = new Vector2(bounds.Width, bounds.Height);
                mHoleGroup.Position = new Vector2(profView.ProfileSize.X - (mHoleGroup.Position.X + holeSize.X),
                    mHoleGroup.Position.Y);
            }

            // Also mirrors the array layout, which regenerates the holes and redraws. This call
            // runs even when the position was not moved.
            mXFlipArraysButton_Click(sender, e);
        }

        private void mFlipYInPieceButton_Click(object sender, EventArgs e)
        {
            // The vertical counterpart of the X flip: new Y = profile height − (Y + group height).
            // For example, with a height of 300, Y = 20 and a group height of 50, the new Y is
            // 230.
            HoleEditTool holeTool = mCamControl.ActiveUserTool as HoleEditTool;

            if (holeTool != null)
            {
                var profView = mCamControl.PieceView.GetProfileView(mHoleGroup.Face);
                RectangleF bounds = holeTool.CurrentHoleGroupBounds;
                Vector2 holeSize = new Vector2(bounds.Width, bounds.Height);
                mHoleGroup.Position = new Vector2(mHoleGroup.Position.X,
                    profView.ProfileSize.Y - (mHoleGroup.Position.Y + holeSize.Y));

            }

            mYFlipArraysButton_Click(sender, e);
        }

        private void mResetArraysButton_Click(object sender, EventArgs e)
        {
            if (mHoleGroup != null)
            {
                // Replaces the components with a single fresh array, then refreshes, redraws and
                // gives the grid focus. Nothing happens while no group exists.
                ResetArrayDefaults();
                RefreshPropertyGrid();
                mCamControl.Invalidate2DAndFlagSolidsForRegeneration();
                FocusPropertyGrid();
            }
        }

        /// <summary>
        /// Find the last holearray component in the grid
        /// </summary>
        /// <returns></returns>
        HoleArray FindLastHoleArrayInGrid()
        {
            HoleArray holeArray = null;

            // Walks backwards from the last component and returns the first HoleArray found. With
            // an empty collection the start index is −1, so the loop exits at once. The result is
            // null when the collection is empty or holds only gaps.
            for (int index = this.mHoleGroup.ComponentsCollection.Count - 1; index != -1; index--)
            {
                var comp = this.mHoleGroup.ComponentsCollection[index];
                if (comp is HoleArray)
                {
                    holeArray = comp as HoleArray;
                    break;
                }
            }

            return holeArray;
        }

        /// <summary>
        /// Add a new gap if there are any items in the grid already, then
        /// add a new array
        /// </summary>
        private void mAddArrayButton_Click(object sender, EventArgs e)
        {
            // Add an array gap if any holes already exist (taking gap size to be same as last)
            double lastGap = -1;
            // Set only when a gap is added. It decides below whether the new gap item is also
            // expanded.
            HoleArrayGap lastGapObj = null;

            // For an empty collection no gap is added, and the new array becomes the only
            // component.
            if (this.mHoleGroup.ComponentsCollection.Count != 0)
            {
                // Find the last component
                bool orderingOnXAxis = this.mHoleGroup.ArrayOrderingAxis == HoleViewGroup.ArrayOrderAxis.XAxis;
                // The gap size comes from the last component: an array's hole spacing along the
                // ordering axis, or a gap's own Distance. For example, with X ordering and a last
                // array whose HoleSpacingX is 50, the new gap is 50. Any other kind of component
                // leaves −1, and the gap keeps its default distance.
                var lastComponent = this.mHoleGroup.ComponentsCollection[this.mHoleGroup.ComponentsCollection.Count - 1];

                // Get the gap size as either the holespacing of the last array in the grid
                // or the distance of the last gap in the grid
                if (lastComponent is HoleArray) lastGap = orderingOnXAxis ? (double)(lastComponent as HoleArray).HoleSpacingX :
                    (double)(lastComponent as HoleArray).HoleSpacingY;
                else if (lastComponent is HoleArrayGap) lastGap = (double)(lastComponent as HoleArrayGap).Distance;

                // Add a gap if there is a robj already in the grid
                lastGapObj = AddGapAndFocus(lastGap);
            }

            // The search runs after the gap was added, so it skips that gap and finds the last
            // real array. The new array copies that array's X and Y spacing.
            var lastArray = FindLastHoleArrayInGrid();

            AddArrayAndFocus(lastArray);

            if (lastGapObj != null)
            {
                // Count − 2 is the gap added above. It is expanded without collapsing the others,
                // so the new array's item, already expanded by AddArrayAndFocus, stays open. The
                // selection ends on the gap's first child.
                ExpandHoleArrayItemAndSelectFirstChild(this.mHoleGroup.ComponentsCollection.Count - 2, false);
            }

            RefreshPropertyGrid();
            // Called with null event arguments, so the handler only rebuilds the holes and skips
            // its hole-type branch.
            PropertyValueChangedHandler(sender, null);
            mCamControl.Invalidate2DAndFlagSolidsForRegeneration();
        }

        public void ResetArrayDefaults()
        {
            if (this.mHoleGroup != null)
            {
                // The group clears its own arrays. The handler check then runs again against the
                // group's current collection before a single array with default spacing is added.
                this.mHoleGroup.ResetArrays();
                SetupPropertyGridArrayEvents();
                this.AddArrayAndFocus();
            }
        }

        private HoleArray AddArrayAndFocus(HoleArray previousArray = null)
        {
            // The new array takes units and imperial precision from the CAM control, so its
            // lengths are shown in the same way as the rest of the piece.
            HoleArray retVal = new HoleArray();
            retVal.Units = mCamControl.Units;
            retVal.ImperialPrecision = mCamControl.ImperialPrecision;
            this.mHoleGroup.ComponentsCollection.Add(retVal);

            // Without a previous array, the new one keeps HoleArray's default spacing.
            if (previousArray != null)
            {
                retVal.HoleSpacingX = previousArray.HoleSpacingX;
                retVal.HoleSpacingY = previousArray.HoleSpacingY;
            }

            FocusPropertyGrid();
            RefreshPropertyGrid();
            // The new array is the last component. Expanding it collapses every other component
            // item.
            ExpandHoleArrayItemAndSelectFirstChild(this.mHoleGroup.ComponentsCollection.Count - 1);

            return retVal;
        }

        private HoleArrayGap AddGapAndFocus(double distance = -1)
        {
            HoleArrayGap retVal = new HoleArrayGap();
            retVal.Units = mCamControl.Units;
            retVal.ImperialPrecision = mCamControl.ImperialPrecision;
            // −1 means "keep the gap's default distance", so a gap of exactly −1 cannot be
            // requested. Any other value is converted to a Length.
            if (distance != -1) retVal.Distance = (Length)distance;
            this.mHoleGroup.ComponentsCollection.Add(retVal);

            FocusPropertyGrid();
            RefreshPropertyGrid();
            ExpandHoleArrayItemAndSelectFirstChild(this.mHoleGroup.ComponentsCollection.Count - 1);

            return retVal;
        }

        /// <summary>
        /// Expand the holecomponent object item (array/gap) and also select the first child
        /// </summary>
        /// <param name="arrayIndex"></param>
        private void ExpandHoleArrayItemAndSelectFirstChild(int arrayIndex, bool unExpandAllOtherArrayItems = true)
        {
            if (unExpandAllOtherArrayItems)
            {
                // Component items are labeled with the caption, then "[", a three-digit index and
                // "]"; index 7 gives "[007]". SelectedGridItemChanged parses the same format, so
                // both must stay in step. An index above 999 would print four digits.
                for (int index = 0; index < mHoleGroup.ComponentsCollection.Count; index++)
                {
                    String itemLabel = StruCadSystemStrings.HoleArrayComponentItemCaption + "[" + (index).ToString("D3") + "]";
                    var grdItem2 = FindPropertyGridItemByLabel(itemLabel);
                    if (grdItem2 != null && grdItem2.Expandable) grdItem2.Expanded = false;
                }
            }

            // Get the prop grid items
            String arrayPropLabel = StruCadSystemStrings.HoleArrayPropertiesCaption;
            String arrayCollectionLabel = StruCadSystemStrings.HoleArraysCaption;
            String arrayItemLabel = StruCadSystemStrings.HoleArrayComponentItemCaption + "[" + (arrayIndex).ToString("D3") + "]";
            // Expands the array-properties category, the collection, and then the chosen item,
            // from the outside in. Each lookup is by label, and any item that is not found is
            // skipped.
            var grdItem = FindPropertyGridItemByLabel(arrayPropLabel);
            if (grdItem != null && grdItem.Expandable) grdItem.Expanded = true;
            grdItem = FindPropertyGridItemByLabel(arrayCollectionLabel);
            if (grdItem != null && grdItem.Expandable) grdItem.Expanded = true;
            grdItem = FindPropertyGridItemByLabel(arrayItemLabel);
            if (grdItem != null && grdItem.Expandable) grdItem.Expanded = true;

            if (grdItem != null)
            {
                // Selecting the item's first child, such as the first property of an array or gap,
                // puts keyboard entry straight into that component.
                GridItem grdItem2 = grdItem.GridItems[0];
                if (grdItem2 != null)
                {
                    grdItem2.Select();
                }
            }
        }

        private void mRotateArraysButton_Click(object sender, EventArgs e)
        {
            if (this.mHoleGroup != null)
            {
                HoleViewGroup.ArrayOrderAxis origOrderAxis = this.mHoleGroup.ArrayOrderingAxis;
                // Toggles the ordering axis between X and Y. The alignment mapping below reads the
                // new axis.
                this.mHoleGroup.ArrayOrderingAxis = (mHoleGroup.ArrayOrderingAxis == HoleViewGroup.ArrayOrderAxis.XAxis) ? 
                    HoleViewGroup.ArrayOrderAxis.YAxis : HoleViewGroup.ArrayOrderAxis.XAxis;

                // Both alignments are read before either one is changed, so the two mapping lines
                // below see the original values.
                var origXAlignment = mHoleGroup.ArrayHorizontalAlignment;
                var origYAlignment = this.mHoleGroup.ArrayVerticalAlignment;

                if (this.mHoleGroup.ArrayOrderingAxis == HoleViewGroup.ArrayOrderAxis.XAxis)
                {
                    // New axis X: Left maps to vertical Top and Right to Bottom; vertical Bottom
                    // maps to Left and Top to Right.
                    this.mHoleGroup.ArrayVerticalAlignment = (origXAlignment == HoleViewGroup.HorizontalAlignment.Left) ?
                        HoleViewGroup.VerticalAlignment.Top : HoleViewGroup.VerticalAlignment.Bottom;
                    this.mHoleGroup.ArrayHorizontalAlignment = (origYAlignment == HoleViewGroup.VerticalAlignment.Bottom) ?
                        HoleViewGroup.HorizontalAlignment.Left : HoleViewGroup.HorizontalAlignment.Right;
                }
                else
                {
                    // New axis Y: Left maps to vertical Bottom and Right to Top; vertical Bottom
                    // maps to Right and Top to Left. For example, X ordering with Left/Bottom
                    // becomes Y ordering with Right/Bottom.
                    this.mHoleGroup.ArrayVerticalAlignment = (origXAlignment == HoleViewGroup.HorizontalAlignment.Left) ?
                        HoleViewGroup.VerticalAlignment.Bottom : HoleViewGroup.VerticalAlignment.Top;
                    this.mHoleGroup.ArrayHorizontalAlignment = (origYAlignment == HoleViewGroup.VerticalAlignment.Bottom) ?
                        HoleViewGroup.HorizontalAlignment.Right : HoleViewGroup.HorizontalAlignment.Left;
                }

                
                // Now that the axis has changed need to update all arrays
                foreach (HoleArrayComponent component in this.mHoleGroup.ComponentsCollection)
                {
                    if (component is HoleArray)
                    {
                        HoleArray array = component as HoleArray;
                        // Swaps spacing and count between the axes for every array; gaps are left
                        // unchanged. For example, X 40 × 3 and Y 25 × 2 become X 25 × 2 and Y 40 ×
                        // 3.
                        double origSpaceX = (double)array.HoleSpacingX;
                        int origNumX = array.NumHolesX;

                        array.HoleSpacingX = array.HoleSpacingY;
                        array.NumHolesX = array.NumHolesY;

                        array.HoleSpacingY = (Length)origSpaceX;
                        array.NumHolesY = origNumX ;
                    }
                }

                RefreshPropertyGrid();
                RecreateHoles();
                mCamControl.Invalidate2DAndFlagSolidsForRegeneration();
                FocusPropertyGrid();

            }
        }

        private void mXFlipArraysButton_Click(object sender, EventArgs e)
        {
            if (this.mHoleGroup != null)
            {
                // Toggles horizontal alignment between Left and Right.
                this.mHoleGroup.ArrayHorizontalAlignment = (mHoleGroup.ArrayHorizontalAlignment == HoleViewGroup.HorizontalAlignment.Left) ?
                    HoleViewGroup.HorizontalAlignment.Right : HoleViewGroup.HorizontalAlignment.Left;

                // Components are laid out in sequence only along the ordering axis. So the
                // sequence is reversed only when the X flip is along that axis; otherwise only the
                // alignment changes.
                if (this.mHoleGroup.ArrayOrderingAxis == HoleViewGroup.ArrayOrderAxis.XAxis)
                {
                    // Reverse order of holegroups
                    List<HoleArrayComponent> components = new List<HoleArrayComponent>();
                    // Copies the components first, because Clear empties the collection before
                    // they are added back in reverse order.
                    foreach (HoleArrayComponent comp in this.mHoleGroup.ComponentsCollection) components.Add(comp);
                    mHoleGroup.ComponentsCollection.Clear();
                    for (int index = components.Count - 1; index >= 0; index--)
                        mHoleGroup.ComponentsCollection.Add(components[index]);
                }
                
                RefreshPropertyGrid();
                RecreateHoles();
                mCamControl.Invalidate2DAndFlagSolidsForRegeneration();
                // After a reorder the last component is a different one, so it is expanded and
                // selected again.
                ExpandHoleArrayItemAndSelectFirstChild(this.mHoleGroup.ComponentsCollection.Count - 1);

                FocusPropertyGrid();

            }
        }

        private void mYFlipArraysButton_Click(object sender, EventArgs e)
        {
            if (this.mHoleGroup != null)
            {
                // Toggles vertical alignment between Bottom and Top.
                this.mHoleGroup.ArrayVerticalAlignment = (mHoleGroup.ArrayVerticalAlignment == HoleViewGroup.VerticalAlignment.Bottom) ? 
                    HoleViewGroup.VerticalAlignment.Top : HoleViewGroup.VerticalAlignment.Bottom;

                // Reverses the component order only when ordering is along Y, the axis this flip
                // mirrors.
                if (this.mHoleGroup.ArrayOrderingAxis == HoleViewGroup.ArrayOrderAxis.YAxis)
                {
                    // Reverse order of holegroups
                    List<HoleArrayComponent> components = new List<HoleArrayComponent>();
                    foreach (HoleArrayComponent comp in this.mHoleGroup.ComponentsCollection) components.Add(comp);
                    mHoleGroup.ComponentsCollection.Clear();
                    for (int index = components.Count - 1; index >= 0; index--)
                        mHoleGroup.ComponentsCollection.Add(components[index]);
                }
                RefreshPropertyGrid();
                RecreateHoles();
                mCamControl.Invalidate2DAndFlagSolidsForRegeneration();
                ExpandHoleArrayItemAndSelectFirstChild(this.mHoleGroup.ComponentsCollection.Count - 1);

                FocusPropertyGrid();
            }
        }

        bool PlaceHoles()
        {
            bool retVal = false;

            // Look for clashes
            if (ClashesWithExistingHoles())
            {
                MessageBox.Show(StruCadSystemStrings.HoleArraysClashCaption,
                        StruCadSystemStrings.ClashWithErrorsCaption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            else
            {
                if (mCamControl != null)
                {
                    // ClashesWithExistingHoles and DeleteCreatedHoles find the working holes by
                    // their Selected flag, so deselecting before placement matters here.
                    mCamControl.DeselectEverything();
                }
                mCamControl.OnHoleCreated(true);
                // Snapshots the placed group after OnHoleCreated. The Clone button needs this copy
                // to build the next group.
                mPreviousHoleGroup = mHoleGroup.Clone();
                retVal = true;
            }

            return retVal;
        }

        /// <summary>
        /// Clone the holegroup. Create a new one and base it on a clone of the old one
        /// </summary>
        private void mCloneButton_Click(object sender, EventArgs e)
        {
            // The current group is placed first. Only if that succeeds is a new group made from
            // the snapshot: the snapshot serves as the hole template, and its components are
            // cloned.
            if (PlaceHoles())
            {
                CreateNewHoleGroup(mPreviousHoleGroup, mPreviousHoleGroup.ComponentsCollection);

                // CreateNewHoleGroup carries over the shape and the components but not the layout
                // settings, so alignment and ordering axis are copied here before the holes are
                // rebuilt.
                mHoleGroup.ArrayHorizontalAlignment = mPreviousHoleGroup.ArrayHorizontalAlignment;
                mHoleGroup.ArrayVerticalAlignment = mPreviousHoleGroup.ArrayVerticalAlignment;
                mHoleGroup.ArrayOrderingAxis = mPreviousHoleGroup.ArrayOrderingAxis;
                RefreshPropertyGrid();
                RecreateHoles();
                mCamControl.Invalidate2DAndFlagSolidsForRegeneration();

            }

            FocusPropertyGrid();
        }

        private void ClickOKButton(object sender, EventArgs e)
        {
            if (PlaceHoles())
            {
                // When editing an existing hole, OK returns to the selection tool. Otherwise the
                // control goes back to location selection, ready to place another group.
                if (mMode == HoleEditMode.EDITSELECTEDHOLEPROPERTIES)
                {
                    this.CamControl.SelectUserTool(new SelectionTool());
                }
                else
                {
                    SelectHoleLocatioMode();
                }

                // The diameter, and the spacing set below, become the defaults for groups created
                // later.
                HoleViewGroup._defaultHoleDiameter = (double)mHoleGroup.Diameter;

                // Remember set hole spacing from first array in the holegroup (if any present)
                if (mHoleGroup.ComponentsCollection.Count > 0)
                {
                    // Only a first component that is an array counts; a leading gap leaves the
                    // defaults unchanged. Zero spacings are skipped, so a single-row array with Y
                    // spacing 0 keeps the previous Y default.
                    HoleArray firstArray = mHoleGroup.ComponentsCollection[0] as HoleArray;

                    if (firstArray != null)
                    {
                        if ((double)firstArray.HoleSpacingX != 0) HoleViewGroup._defaultHoleSpacingX = (double)firstArray.HoleSpacingX;
                        if ((double)firstArray.HoleSpacingY != 0) HoleViewGroup._defaultHoleSpacingY = (double)firstArray.HoleSpacingY;

                    }
                }
            }
        }

        private void ClickCancelButton(object sender, EventArgs e)
        {
            // When editing an existing hole, Cancel restores the saved piece state, if one was
            // saved, and returns to the selection tool. Otherwise it deletes the working holes and
            // goes back to location selection.
            if (mMode == HoleEditMode.EDITSELECTEDHOLEPROPERTIES)
            {
                // Restore pre hole edit state
                if (mPreHoleEditState != null)
                {
                    mPreHoleEditState.RestorePieceState(mCamControl.PieceView);
                    mCamControl.DeselectEverything();
                }
                mCamControl.SelectUserTool(new SelectionTool());
            }
            else
            {
                DeleteCreatedHoles();
                mCamControl.Invalidate2DAndFlagSolidsForRegeneration();
                SelectHoleLocatioMode();
            }
        }

        public void SavePieceStateForCancelWhenEditingExistingHoleProperties()
        {
            // Must be called before the existing hole is changed. Cancel restores this snapshot of
            // the whole piece view.
            mPreHoleEditState = PieceState.SavePieceState(mCamControl.PieceView);
        }

        private bool ClashesWithExistingHoles()
        {
            bool clash = false;

            // Get lists of the newly created holes and existing holes
            List<HoleView> newHoles = mCamControl.PieceView.Holes.Where(x => x.Selected == true).ToList();
            List<HoleView> existingHoles = mCamControl.PieceView.Holes.Where(x => x.Selected == false).ToList();

            // Uses bounding rectangles, so two round holes whose boxes overlap clash even when the
            // circles themselves do not touch.
            List<RectangleF> newHolesBounds = newHoles.Select(x => x.GetBoundingRectangleNew()).ToList();
            List<RectangleF> existingHolesBounds = existingHoles.Select(x => x.GetBoundingRectangleNew()).ToList();

            List<FaceType> newHolesFaces = newHoles.Select(x => x.Face).ToList();
            List<FaceType> existingHolesFaces = existingHoles.Select(x => x.Face).ToList();

            // See whether any of the new holes boundingboxes intersects with an existing holes bounding box on the same face
            for (int newHoleIndex = 0; newHoleIndex < newHolesBounds.Count; newHoleIndex++)
            {
                RectangleF newHoleBounds = newHolesBounds[newHoleIndex];
                FaceType newHoleFace = newHolesFaces[newHoleIndex];

                for (int existingHoleIndex = 0; existingHoleIndex < existingHolesBounds.Count; existingHoleIndex++)
                {
                    RectangleF existingHoleBounds = existingHolesBounds[existingHoleIndex];
                    FaceType existingHoleFace = existingHolesFaces[existingHoleIndex];

                    // Holes on different faces never clash. RectangleF.IntersectsWith uses strict
                    // comparisons, so boxes that only share an edge are not a clash. The search
                    // stops at the first clash, and empty lists return false.
                    if (newHoleFace == existingHoleFace && newHoleBounds.IntersectsWith(existingHoleBounds))
                    {
                        clash = true;
                        break;
                    }
                }

                if (clash)
                {
                    break;
                }
            }

            return clash;
        }

        /// <summary>
        /// Remove any holes that had previously been created previously using
        /// this mode
        /// </summary>
        public void DeleteCreatedHoles()
        {
            if (mCamControl != null)
            {
                // Removes every Selected hole in the piece view, meaning the working holes rebuilt
                // by the tool.
                mCamControl.PieceView.Holes.RemoveAll(new Predicate<HoleView>(x => x.Selected == true));
            }
        }

        /// <summary>
        /// A property of the property grid (which corresponds to the HoleView class) has changed
        /// </summary>
        private void PropertyValueChangedHandler(object sender, PropertyValueChangedEventArgs e)
        {
            if (mCamControl != null)
            {
                HoleEditTool holeTool = mCamControl.ActiveUserTool as HoleEditTool;

                if (holeTool != null)
                {
                    // Every property change rebuilds the holes, even for changes that only affect
                    // how the grid is displayed.
                    RecreateHoles();

                    // Some properties have changed - change propgrid visible properties etc
                    if (e != null && e.ChangedItem != null && e.ChangedItem.Label != null)
                    {
                        // Holetype - if changes then the user can see diff properties hence we need to refresh the grid
                        if (e.ChangedItem.Label.StartsWith(StruCadSystemStrings.HoleTypeCaption))
                        {
                            RefreshVisibleProperties();

                            // Select the holetype item after refear. This helps update the visibility of
                            // holecomponent arrays since we only show holearray component if the 
                            // holetype is a standard roundholetype
                            SelectPropertyGridItemByLabel(StruCadSystemStrings.HoleTypeCaption);

                        }
                    }
                }
            }
        }

        /// <summary>
        /// A property of the property grid ( which corresponds to the HoleViewGroup.ComponentCollection class )
        /// </summary>
        private void SelectedGridItemChanged(object sender, SelectedGridItemChangedEventArgs e)
        {
            // Find out whether this item is a child (or child of child) i.e a component in the array
            GridItem parent = e.NewSelection;

            // Starts at the newly selected item and climbs through its parents until a label
            // begins with the component caption and "[". The three characters after "[" are parsed
            // as the index. For example, a property under "…[002]" gives 2, while a top-level
            // property such as the diameter gives −1.
            String holeArrayGridItemLabel = StruCadSystemStrings.HoleArrayComponentItemCaption + "[";
            int arrayIndex = -1;

            while (parent != null)
            {
                if (parent != null && parent.Label.StartsWith(holeArrayGridItemLabel))
                {
                    // Get the index from the end of the label
                    String indexStr = parent.Label.Substring(holeArrayGridItemLabel.Length, 3);
                    if (Int32.TryParse(indexStr, out arrayIndex))
                        break;
                }
                parent = parent.Parent;
            }

            mSelectedArrayIndex = arrayIndex;

            // Tells the hole tool that the selected index changed, then redraws the view.
            HoleEditTool holeTool = mCamControl.ActiveUserTool as HoleEditTool;
            if (holeTool != null)
            {
                holeTool.OnSelectedHoleArrayChanged();
            }
            mCamControl.Invalidate2DAndFlagSolidsForRegeneration();
        }

        private void RefreshVisibleProperties()
        {
            if (mHoleGroup != null)
            {
                // Picks one attribute, and the grid then shows only properties marked with it.
                // CounterSunk and BlindHole are tested first. Slot gives SlotRound and SquareSlot
                // gives SlotSquare. Square gives StandardSquare, and every other type gives
                // StandardRound.
                HoleType currentType = mHoleGroup.HoleType;

                // Determine which properties to show
                bool isSlotType = currentType == HoleType.Slot || currentType == HoleType.SquareSlot;
                bool isCounterSink = currentType == HoleType.CounterSunk;
                bool isBlindHole = currentType == HoleType.BlindHole;
                // True for every type except Square and SquareSlot, not just for round holes.
                bool isRoundOrSquare = currentType != HoleType.Square && currentType != HoleType.SquareSlot;

                if (isCounterSink)
                {
                    mPropertyGrid.BrowsableAttributes = new AttributeCollection(new CountersunkHoleAttribute(true));
                }
                else if (isBlindHole)
                {
                    mPropertyGrid.BrowsableAttributes = new AttributeCollection(new BlindHoleAttribute(true));
                }
                else if (isSlotType && isRoundOrSquare)
                {
                    mPropertyGrid.BrowsableAttributes = new AttributeCollection(new SlotRoundAttribute(true));
                }
                else if (isSlotType && !isRoundOrSquare)
                {
                    mPropertyGrid.BrowsableAttributes = new AttributeCollection(new SlotSquareAttribute(true));
                }
                else if (isRoundOrSquare)
                {
                    mPropertyGrid.BrowsableAttributes = new AttributeCollection(new StandardRoundHoleAttribute(true));
                }
                else
                {
                    mPropertyGrid.BrowsableAttributes = new AttributeCollection(new StandardSquareHoleAttribute(true));
                }

                // For 17539 - Array grid item was highlighted when placing a hole with arrays/gaps
                ExpandHoleArrayItemAndSelectFirstChild(this.mHoleGroup.ComponentsCollection.Count - 1);
            }
        }

        /// <summary>
        /// Create a new HoleViewGroup object to set the properties on of this control.
        /// This is typically done when going from say SelectLocation Mode (when a user places a slot) ->
        /// EditPlacedHole mode
        /// </summary>
        public void CreateNewHoleGroup(HoleView defaultHole, HoleArrayCollection defaultArray = null)
        {
            // The group is built on the piece view from a clone of defaultHole, so later edits
            // leave the template unchanged. Assigning HoleGroupProperties binds the grid to the
            // new group.
            mHoleGroup = new HoleViewGroup(mCamControl.PieceView, defaultHole.Clone());
            HoleGroupProperties = mHoleGroup;

            // We've updated the holegroup, need to refresh the propgrid (so any new arrays added are updated to the user)
            if (defaultArray == null)
            {
                // With no template collection, the group starts with one default array. Otherwise
                // each component is cloned, so edits do not reach the source group.
                mHoleGroup.ComponentsCollection.Add(new HoleArray());
            }
            else
            {
                foreach (HoleArrayComponent component in defaultArray)
                {
                    mHoleGroup.ComponentsCollection.Add(component.Clone());
                }
            }

            // Subscribing after the components are added means the adds above do not trigger a
            // grid refresh or a hole rebuild.
            SetupPropertyGridArrayEvents();
            RefreshPropertyGrid();
            FocusPropertyGrid();

            // Refresh the visible items in the grid (since the hole shape has changed)
            RefreshVisibleProperties();
            ExpandHoleArrayItemAndSelectFirstChild(this.mHoleGroup.ComponentsCollection.Count - 1);
        }

        /// <summary>
        /// All that's visible is the text box asking the user to select the hole placement location. Property
        /// grid (and editting) is disabled 
        /// </summary>
        public void SelectHoleLocatioMode()
        {
            // Hides the grid and every button and shows only the prompt. The tool is then expected
            // to report the location picked in the view.
            mMode = HoleEditMode.SELECTLOCATION;

            SetPropertyGridVisible(false);
            mSelectLocationTextBox.Visible = true;
            mOKButton.Visible = false;
            mCancelButton.Visible = false;
            mFlipXInPieceButton.Visible = false;
            mFlipYInPieceButton.Visible = false;
            mCloneButton.Visible = false;
            mResetArraysButton.Visible = false;
            mAddArrayButton.Visible = false;
            mRotateArraysButton.Visible = false;
            mXFlipArraysButton.Visible = false;
            mYFlipArraysButton.Visible = false;

            mCamControl.SetStatusText(CamViewerStrings.HolesSelectLocationPrompt);
        }

        /// <summary>
        /// Like selectlocation except we're updating the reference/startpoint
        /// for relative arrays
        /// </summary>
        public void SelectUpdatingReferencePointMode()
        {
            // Same layout as location selection, but no status text is set, so the current status
            // message stays.
            mMode = HoleEditMode.UPDATINGREFERENCEPOINT;

            SetPropertyGridVisible(false);
            mSelectLocationTextBox.Visible = true;
            mOKButton.Visible = false;
            mCancelButton.Visible = false;
            mFlipXInPieceButton.Visible = false;
            mFlipYInPieceButton.Visible = false;
            mCloneButton.Visible = false;
            mResetArraysButton.Visible = false;
            mAddArrayButton.Visible = false;
            mRotateArraysButton.Visible = false;
            mXFlipArraysButton.Visible = false;
            mYFlipArraysButton.Visible = false;
        }

        /// <summary>
        /// Typically called just after a hole has been placed on the piece. Now the property grid becomes
        /// visible and cannot be changed
        /// </summary>
        public void EditPlacedHoleMode()
        {
            // Unlike EditSelectedHolePropertiesMode, this does not reapply the property filter.
            // The filter applied by CreateNewHoleGroup stays in force.
            mMode = HoleEditMode.EDITPLACEDHOLE;

            SetPropertyGridVisible(true);
            mSelectLocationTextBox.Visible = false;
            mOKButton.Visible = true;
            mCancelButton.Visible = true;
            mFlipXInPieceButton.Visible = true;
            mFlipYInPieceButton.Visible = true;
            mCloneButton.Visible = true;
            mResetArraysButton.Visible = true;
            mAddArrayButton.Visible = true;
            mRotateArraysButton.Visible = true;
            mXFlipArraysButton.Visible = true;
            mYFlipArraysButton.Visible = true;

            mCamControl.SetStatusText(CamViewerStrings.HolePropertyEditCaption);

            
            // Set focus back to the property grid to allow keyboard input of values
            mPropertyGrid.Focus();

            // Be sure to expand the array item and select the first child
            ExpandHoleArrayItemAndSelectFirstChild(this.mHoleGroup.ComponentsCollection.Count - 1);
        }

        /// <summary>
        /// Function for updating values for already placed holes
        /// </summary>
        public void EditSelectedHolePropertiesMode()
        {
            mMode = HoleEditMode.EDITSELECTEDHOLEPROPERTIES;

            SetPropertyGridVisible(true);
            mSelectLocationTextBox.Visible = false;
            mOKButton.Visible = true;
            mCancelButton.Visible = true;
            mFlipXInPieceButton.Visible = true;
            mFlipYInPieceButton.Visible = true;
            mCloneButton.Visible = true;
            mResetArraysButton.Visible = true;
            mAddArrayButton.Visible = true;
            mRotateArraysButton.Visible = true;
            mXFlipArraysButton.Visible = true;
            mYFlipArraysButton.Visible = true;
            
            mCamControl.SetStatusText(CamViewerStrings.HolePropertyEditCaption);

            
            // Set focus back to the property grid to allow keyboard input of values
            mPropertyGrid.Focus();

            // Reapplies the property filter for the edited hole's type before the array item is
            // expanded.
            RefreshVisibleProperties();

            // Be sure to expand the array item and select the first child
            ExpandHoleArrayItemAndSelectFirstChild(this.mHoleGroup.ComponentsCollection.Count - 1);
        }

        bool ProcessCommandKeyFromPropertyGrid(ref Message msg, Keys keyData)
        {
            // Shortcuts work only in the two edit modes. The modifiers must be exactly Ctrl+Shift,
            // so adding Alt stops the match. Returning true marks the key as handled. A, X, Y and
            // C run Add Array, X Flip In Piece, Y Flip In Piece and Clone.
            if (mMode == HoleEditMode.EDITPLACEDHOLE || mMode == HoleEditMode.EDITSELECTEDHOLEPROPERTIES)
            {
                if ((keyData & Keys.Modifiers) == (Keys.Shift | Keys.Control))  // Add array
                {
                    if ((keyData & Keys.KeyCode) == Keys.A) //Add Array - "mAddArrayButton"
                    {
                        this.mAddArrayButton_Click(null, null);
                        return true;
                    }

                    if ((keyData & Keys.KeyCode) == Keys.X) //X Flip In Piece - "mFlipXInPieceButton"
                    {
                        this.mFlipXInPieceButton_Click(null, null);
                        return true;
                    }

                    if ((keyData & Keys.KeyCode) == Keys.Y) //Y Flip In Piece - "mFlipYInPieceButton"
                    {
                        this.mFlipYInPieceButton_Click(null, null);
                        return true;
                    }

                    if ((keyData & Keys.KeyCode) == Keys.C) //Clone hole - "mCloneButton"
                    {
                        this.mCloneButton_Click(null, null);
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components holds only designer-created items; the buttons and the grid are freed by
            // the base Dispose as child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.mSelectLocationTextBox = new TALLENEX.Shared.Controls.ACRichTextBox();
            this.mPropertyGrid = new TALLENEX.Shared.Controls.ACPropertyGrid(this.components);
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.mFlipXInPieceButton = new TALLENEX.Shared.Controls.ACUltraButton();
            this.mCloneButton = new TALLENEX.Shared.Controls.ACUltraButton();
            this.mAddArrayButton = new TALLENEX.Shared.Controls.ACUltraButton();
            this.mXFlipArraysButton = new TALLENEX.Shared.Controls.ACUltraButton();
            this.mOKButton = new TALLENEX.Shared.Controls.ACUltraButton();
            this.mFlipYInPieceButton = new TALLENEX.Shared.Controls.ACUltraButton();
            this.mResetArraysButton = new TALLENEX.Shared.Controls.ACUltraButton();
            this.mRotateArraysButton = new TALLENEX.Shared.Controls.ACUltraButton();
            this.mCancelButton = new TALLENEX.Shared.Controls.ACUltraButton();
            this.mYFlipArraysButton = new TALLENEX.Shared.Controls.ACUltraButton();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.mSelectLocationTextBox);
            this.splitContainer1.Panel1.Controls.Add(this.mPropertyGrid);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainer1.Panel2.Paint += new System.Windows.Forms.PaintEventHandler(this.splitContainer1_Panel2_Paint);
            this.splitContainer1.Panel2MinSize = 160;
            this.splitContainer1.Size = new System.Drawing.Size(286, 580);
            this.splitContainer1.SplitterDistance = 420;
            this.splitContainer1.TabIndex = 0;
            // 
            // mSelectLocationTextBox
            // 
            this.mSelectLocationTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mSelectLocationTextBox.BindingColumnName = "";
            this.mSelectLocationTextBox.Cursor = System.Windows.Forms.Cursors.No;
            this.mSelectLocationTextBox.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mSelectLocationTextBox.Location = new System.Drawing.Point(3, 7);
            this.mSelectLocationTextBox.Name = "mSelectLocationTextBox";
            this.mSelectLocationTextBox.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
            this.mSelectLocationTextBox.Size = new System.Drawing.Size(280, 410);
            this.mSelectLocationTextBox.TabIndex = 1;
            this.mSelectLocationTextBox.Text = "";
            this.mSelectLocationTextBox.Transparent = false;
            // 
            // mPropertyGrid
            // 
            this.mPropertyGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mPropertyGrid.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(190)))), ((int)(((byte)(219)))), ((int)(((byte)(255)))));
            this.mPropertyGrid.CategoryForeColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.mPropertyGrid.EnableTabStops = false;
            this.mPropertyGrid.HelpBackColor = System.Drawing.SystemColors.Window;
            this.mPropertyGrid.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(231)))), ((int)(((byte)(238)))));
            this.mPropertyGrid.Location = new System.Drawing.Point(3, 3);
            this.mPropertyGrid.Name = "mPropertyGrid";
            this.mPropertyGrid.ProcessCommandKeyEventHook = null;
            this.mPropertyGrid.Size = new System.Drawing.Size(280, 414);
            this.mPropertyGrid.TabIndex = 0;
            this.mPropertyGrid.ToolbarVisible = false;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer2.Location = new System.Drawing.Point(0, 3);
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.mFlipXInPieceButton);
            this.splitContainer2.Panel1.Controls.Add(this.mCloneButton);
            this.splitContainer2.Panel1.Controls.Add(this.mAddArrayButton);
            this.splitContainer2.Panel1.Controls.Add(this.mXFlipArraysButton);
            this.splitContainer2.Panel1.Controls.Add(this.mOKButton);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.mFlipYInPieceButton);
            this.splitContainer2.Panel2.Controls.Add(this.mResetArraysButton);
            this.splitContainer2.Panel2.Controls.Add(this.mRotateArraysButton);
            this.splitContainer2.Panel2.Controls.Add(this.mCancelButton);
            this.splitContainer2.Panel2.Controls.Add(this.mYFlipArraysButton);
            this.splitContainer2.Size = new System.Drawing.Size(283, 150);
            this.splitContainer2.SplitterDistance = 143;
            this.splitContainer2.TabIndex = 8;
            // 
            // mFlipXInPieceButton
            // 
            this.mFlipXInPieceButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mFlipXInPieceButton.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mFlipXInPieceButton.Location = new System.Drawing.Point(5, 61);
            this.mFlipXInPieceButton.Name = "mFlipXInPieceButton";
            this.mFlipXInPieceButton.Size = new System.Drawing.Size(135, 23);
            this.mFlipXInPieceButton.TabIndex = 9;
            this.mFlipXInPieceButton.Text = "X Flip In Piece";
            this.mFlipXInPieceButton.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.mFlipXInPieceButton.Click += new System.EventHandler(this.mFlipXInPieceButton_Click);
            // 
            // mCloneButton
            // 
            this.mCloneButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mCloneButton.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mCloneButton.Location = new System.Drawing.Point(5, 90);
            this.mCloneButton.Name = "mCloneButton";
            this.mCloneButton.Size = new System.Drawing.Size(135, 23);
            this.mCloneButton.TabIndex = 11;
            this.mCloneButton.Text = "Clone";
            this.mCloneButton.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.mCloneButton.Click += new System.EventHandler(this.mCloneButton_Click);
            // 
            // mAddArrayButton
            // 
            this.mAddArrayButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mAddArrayButton.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mAddArrayButton.Location = new System.Drawing.Point(5, 3);
            this.mAddArrayButton.Name = "mAddArrayButton";
            this.mAddArrayButton.Size = new System.Drawing.Size(135, 23);
            this.mAddArrayButton.TabIndex = 10;
            this.mAddArrayButton.Text = "Add Array";
            this.mAddArrayButton.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.mAddArrayButton.Click += new System.EventHandler(this.mAddArrayButton_Click);
            // 
            // mXFlipArraysButton
            // 
            this.mXFlipArraysButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mXFlipArraysButton.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mXFlipArraysButton.Location = new System.Drawing.Point(5, 32);
            this.mXFlipArraysButton.Name = "mXFlipArraysButton";
            this.mXFlipArraysButton.Size = new System.Drawing.Size(135, 23);
            this.mXFlipArraysButton.TabIndex = 6;
            this.mXFlipArraysButton.Text = "X Flip Arrays";
            this.mXFlipArraysButton.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.mXFlipArraysButton.Click += new System.EventHandler(this.mXFlipArraysButton_Click);
            // 
            // mOKButton
            // 
            this.mOKButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mOKButton.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mOKButton.Location = new System.Drawing.Point(5, 119);
            this.mOKButton.Name = "mOKButton";
            this.mOKButton.Size = new System.Drawing.Size(135, 23);
            this.mOKButton.TabIndex = 0;
            this.mOKButton.Text = "OK";
            this.mOKButton.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            // 
            // mFlipYInPieceButton
            // 
            this.mFlipYInPieceButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mFlipYInPieceButton.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mFlipYInPieceButton.Location = new System.Drawing.Point(3, 61);
            this.mFlipYInPieceButton.Name = "mFlipYInPieceButton";
            this.mFlipYInPieceButton.Size = new System.Drawing.Size(128, 23);
            this.mFlipYInPieceButton.TabIndex = 9;
            this.mFlipYInPieceButton.Text = "Y Flip In Piece";
            this.mFlipYInPieceButton.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.mFlipYInPieceButton.Click += new System.EventHandler(this.mFlipYInPieceButton_Click);
            // 
            // mResetArraysButton
            // 
            this.mResetArraysButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mResetArraysButton.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mResetArraysButton.Location = new System.Drawing.Point(3, 91);
            this.mResetArraysButton.Name = "mResetArraysButton";
            this.mResetArraysButton.Size = new System.Drawing.Size(128, 23);
            this.mResetArraysButton.TabIndex = 4;
            this.mResetArraysButton.Text = "Reset Arrays";
            this.mResetArraysButton.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.mResetArraysButton.Click += new System.EventHandler(this.mResetArraysButton_Click);
            // 
            // mRotateArraysButton
            // 
            this.mRotateArraysButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mRotateArraysButton.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mRotateArraysButton.Location = new System.Drawing.Point(3, 3);
            this.mRotateArraysButton.Name = "mRotateArraysButton";
            this.mRotateArraysButton.Size = new System.Drawing.Size(128, 23);
            this.mRotateArraysButton.TabIndex = 7;
            this.mRotateArraysButton.Text = "Rotate Arrays";
            this.mRotateArraysButton.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.mRotateArraysButton.Click += new System.EventHandler(this.mRotateArraysButton_Click);
            // 
            // mCancelButton
            // 
            this.mCancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mCancelButton.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mCancelButton.Location = new System.Drawing.Point(3, 119);
            this.mCancelButton.Name = "mCancelButton";
            this.mCancelButton.Size = new System.Drawing.Size(128, 23);
            this.mCancelButton.TabIndex = 1;
            this.mCancelButton.Text = "Cancel";
            this.mCancelButton.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            // 
            // mYFlipArraysButton
            // 
            this.mYFlipArraysButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mYFlipArraysButton.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mYFlipArraysButton.Location = new System.Drawing.Point(3, 32);
            this.mYFlipArraysButton.Name = "mYFlipArraysButton";
            this.mYFlipArraysButton.Size = new System.Drawing.Size(128, 23);
            this.mYFlipArraysButton.TabIndex = 5;
            this.mYFlipArraysButton.Text = "Y Flip Arrays";
            this.mYFlipArraysButton.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
            this.mYFlipArraysButton.Click += new System.EventHandler(this.mYFlipArraysButton_Click);
            // 
            // HoleEditControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "HoleEditControl";
            this.Size = new System.Drawing.Size(286, 580);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
