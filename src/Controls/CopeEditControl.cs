/*
 * Edits the selected cope of the current piece through a pattern drop-down, a grid of the
 * pattern's visible variables, a rathole toggle for square notches, a 3D diagram and
 * batch-operation buttons. UpdateSelectedObject reads the selection from
 * CamControl.PieceView.Cope, refills the drop-down, rebuilds the grid and refocuses the diagram
 * camera. A committed grid edit goes back through PrepareToEdit, SetVariable and ResolveEdits,
 * then the grid and diagram refresh. The 3D view draws through CAM3DView_DrawEvent, which
 * initialises 3D on its first successful call and then draws the piece, its scribes and dimension
 * labels. mEditVariableName, the mDiagramView* fields and mDiagramViewMode are shared between the
 * grid handlers, the camera code and the drawing code.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using TALLENEX.Shared.Controls.BaseControls;
using TALLENEX.Shared.Graphics3D;
using TALLENEX.Shared.Geometry;
using Edge2D = TALLENEX.Applications.Cam.Geometry.Edge2D;

namespace TALLENEX.Applications.Cam.Controls
{
    public partial class CopeEditControl : BaseControl
    {        
        #region Enums
        /// <summary>
        /// Camera mode of the diagram. ISO and PLAN are driven by checkBox1 and checkBox2, USER is
        /// set when the user clicks in the 3D view, and UNKNOWN is only the initial value.
        /// </summary>
        public enum DiagramViewMode
        {
            ISO,
            PLAN,
            /// <summary>
            /// Set by CAM3DView_MouseDown; while in this mode a grid edit refocuses the camera
            /// without changing the direction the user chose.
            /// </summary>
            USER,
            UNKNOWN
        }
        #endregion
        #region Members
        /// <summary>
        /// Source of the PieceView, SolidUpdater and CamPropertiesControl used by almost every
        /// method; most handlers and the draw callback read it without a null check, so it has to
        /// be assigned before the control is used.
        /// </summary>
        private CamControl mCamControl;
        /// <summary>
        /// Created once by CreateView3DControl in the constructor, docked in splitContainer1.Panel2
        /// and painted by CAM3DView_DrawEvent.
        /// </summary>
        private View3DControl mCam3DView;
        /// <summary>
        /// Replaced on every CreateGrid call and bound as the grid's DataSource; it has a string
        /// Property column and a double Value column.
        /// </summary>
        private DataTable _mDataTable = null;
        /// <summary>
        /// Stays false until the first draw that finds a PieceView, which runs Initialise3D; until
        /// then each draw returns Failed.
        /// </summary>
        private bool m3DInitialised = false;
        /// <summary>
        /// Lets the first CreateGrid call set the splitter height unconditionally; later calls may
        /// only enlarge it.
        /// </summary>
        private bool mGridCreated = false;
        /// <summary>
        /// Null until Initialise3D, so draws before initialisation skip the background.
        /// </summary>
        private Background mBackground;
        /// <summary>
        /// Filled by InitLightingRig with up to four directional lights and applied on every draw.
        /// </summary>
        private List<Light> mLightingRig = new List<Light>();
        /// <summary>
        /// Starts as UNKNOWN; UpdateSelectedObject switches it to ISO on a fresh selection when it
        /// is not already ISO or PLAN.
        /// </summary>
        private DiagramViewMode mDiagramViewMode = DiagramViewMode.UNKNOWN;        
        /// <summary>
        /// Name of the variable whose grid cell is active, or empty when none; the label code uses
        /// it to highlight that variable and hide the others.
        /// </summary>
        private string mEditVariableName = "";
        /// <summary>
        /// True only while the selected cope has a known face, side and span; when false the draw
        /// callback shows a prompt instead of the piece.
        /// </summary>
        private bool mCopeSelected = false;
        /// <summary>
        /// Side, face, span and UID of the last diagram focus; SetDiagramViewMode replays them when
        /// the view mode changes, and an Unknown side means the next camera move is not animated.
        /// </summary>
        private CopeSide mDiagramViewCopeSide = CopeSide.Unknown;
        private FaceType mDiagramViewFaceType = FaceType.Unknown;
        private CopeSpan mDiagramViewCopeSpan = CopeSpan.Unknown;
        private int mDiagramViewCopeUID = -1;
        /// <summary>
        /// Uncut piece box cropped to the cope and padded for labels by SetDiagramFocus;
        /// RefreshCamera fits the camera to it.
        /// </summary>
        private Box mDiagramViewBounds;
        private Box mDiagramViewBoundsPrevious;
        /// <summary>
        /// Standard camera direction chosen by SetDiagramFocus for the current mode and cope.
        /// </summary>
        private TALLENEX.Shared.Graphics3D.Camera.StandardView mDiagramStandardView = TALLENEX.Shared.Graphics3D.Camera.StandardView.Unknown;
        private TALLENEX.Shared.Graphics3D.Camera.StandardView mDiagramStandardViewPrevious = TALLENEX.Shared.Graphics3D.Camera.StandardView.Unknown;
        #region Symbols
        /// <summary>
        /// Each symbol is one character put before a variable name in the grid's Property column;
        /// GetVarNameFromGridRow strips exactly one character to recover the name, so a replacement
        /// must stay a single character.
        /// </summary>
        private char mUnicodeLengthSymbol = '↔';
        private char mUnicodeAngleSymbol = '∡';
        private char mUnicodeRadiusSymbol = '∪';
        private char[] mUnicodeCircledNummberSymbols = { '⑩', '①', '②', '③', '④', '⑤', '⑥', '⑦', '⑧', '⑨' };
        #endregion
        #region Batch Processor
        /// <summary>
        /// Batch operation that the edit button replaces through BatchOperationForm and the run
        /// button applies to the current PieceView.
        /// </summary>
        private TALLENEX.Applications.Cam.BatchProcessing.BatchOperation mBatchOperation = new TALLENEX.Applications.Cam.BatchProcessing.BatchOperation();
        #endregion
        #region DataTable constants
        /// <summary>
        /// Column names shared by CreateGrid and the row lookups; CreateGrid adds them in this
        /// order, so cell index 0 is the property and 1 the value.
        /// </summary>
        private static readonly string PropertyColumn = "Property";
        private static readonly string ValueColumn = "Value";
        #endregion
        #endregion
        #region Constructor
        /// <summary>
        /// Builds the designer layout, then the 3D view, then wires the view's mouse and pick
        /// events; the view must exist before those subscriptions.
        /// </summary>
        public CopeEditControl()
        {
            InitializeComponent();

            CreateView3DControl();

            // Dragging in the diagram rotates the camera with this tool.
            mCam3DView.SelectUserTool(new TALLENEX.Shared.Graphics3D.UserTools.RotateTool(mCam3DView));
            mCam3DView.MouseMove += CAM3DView_MouseMove;
            mCam3DView.MouseDown += CAM3DView_MouseDown;
            // The same pick callbacks are passed again to CustomPick in CAM3DView_MouseDown.
            mCam3DView.PickDrawEvent += CAM3DView_PickDrawEvent;
            mCam3DView.PickResultEvent += CAM3DView_PickResultEvent;
        }
        #endregion
        #region Properties

        /// <summary>
        /// Must be set before the control is loaded or drawn; the setter only stores the reference
        /// and triggers no refresh.
        /// </summary>
        public CamControl CamControl
        {
            get { return mCamControl; }
            set { mCamControl = value; }
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Grid and drop-down handlers are attached here, after the designer has created the
        /// controls, and the control then fills itself from the current selection.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The pattern is applied from the committed selection; setting SelectedIndex in
            // UpdateSelectedObject goes through ValueChanged, whose handler does nothing.
            mCopeTypeComboEditor.SelectionChangeCommitted += new EventHandler(OnUserSelectedPatternFromDropDownMenu);
            // Activating a value cell records its variable so the diagram highlights it.
            mUltraGrid.AfterCellActivate += new EventHandler(OnUserFocusedOnGridVariable);
            mUltraGrid.LostFocus += new EventHandler(OnUserLostFocusOnGridVariable);
            // Leaving edit mode is where a typed value is written back to the cope.
            mUltraGrid.AfterExitEditMode += new EventHandler(OnUserExitEditVariableMode);
            mCopeTypeComboEditor.Enabled = true;
            // Hidden until UpdateSelectedObject finds a square notch pattern on the selected cope.
            mRatholeNotch.Visible = false;
            mRatholeNotch.Text = CamViewerStrings.CopeSquareNotchRathole;
            mRatholeNotch.ForeColor = Color.Blue;
            #region Batch Processor
            // The batch operation is set to act on cuts before any editing through the form.
            mBatchOperation.Feature = BatchProcessing.FeatureType.Cuts;
            #endregion
            // Fills the drop-down, grid and diagram for whatever is selected when the control
            // loads; does nothing but invalidate the view if CamControl or its PieceView is still
            // null.
            UpdateSelectedObject();

            #region Grid Key Mapping

            // On enter key perform the ExitEditMode action while the grid is in edit mode
            // and no modifier key is pressed.

            var cellEditEnter = new GridKeyActionMapping( Keys.Return,
             UltraGridAction.ExitEditMode,
             0,
             UltraGridState.InEdit,
             Infragistics.Win.SpecialKeys.All,
             Infragistics.Win.SpecialKeys.None );

            // Enter with no modifier ends edit mode, which raises AfterExitEditMode and so commits
            // the value through OnUserExitEditVariableMode.
            mUltraGrid.KeyActionMappings.Add( cellEditEnter );

            var cellEditShiftEnter = new GridKeyActionMapping( Keys.Return,
             UltraGridAction.ExitEditMode,
             0,
             UltraGridState.InEdit,
             Infragistics.Win.SpecialKeys.All,
             Infragistics.Win.SpecialKeys.None );

            mUltraGrid.KeyActionMappings.Add( cellEditShiftEnter );


            #endregion
        }
        #endregion

        #region Grid
        /// <summary>
        /// Clears the cope's selection and marks no cope selected, so the next draw shows the
        /// prompt text; the drop-down and grid are left until the next UpdateSelectedObject.
        /// </summary>
        public void ClearSelection()
        {
            mCamControl.PieceView.Cope.ClearSelection();
            mCopeSelected = false;
        }

        /// <summary>
        /// Rebuilds the grid rows from the selected cope's visible variables, sizes the upper split
        /// panel to fit them, then fills the values through SetGridValuesFromCope.
        /// </summary>
        private void CreateGrid()
        {
            Cope cope = mCamControl.PieceView.Cope;
            CopeParameters copeParam = cope.SelectedParameters;
            CopePattern pattern = cope.SelectedPattern;

            #region Generate data for the grid.
            Dictionary<string, double> spanVars;
            Dictionary<string, double> radiusVars;
            Dictionary<string, double> angleVars;
            // The three dictionaries hold only the names here; the values are written later by
            // SetGridValuesFromCope.
            GetEditableVariablesInSelectedCope(out spanVars, out radiusVars, out angleVars);
            #endregion
            #region Define and populate a data table for the grid
            // A new table is made on each call, so rows from a previous cope never remain.
            _mDataTable = new DataTable("Edit Cope Properties");
            _mDataTable.Columns.Add(PropertyColumn, typeof(string));
            // Typed as double so the grid edits the value as a number.
            _mDataTable.Columns.Add(ValueColumn, typeof(double));
           
            System.Text.Encoding enc = System.Text.Encoding.ASCII;
            System.Text.Encoding uenc = System.Text.Encoding.Unicode;

            // Rows are added span first, then radius, then angle, each prefixed with its symbol;
            // within a group they follow the dictionary's order.
            foreach (var kv in spanVars)
            {
                DataRow row = _mDataTable.NewRow();
                row[PropertyColumn] = mUnicodeLengthSymbol + kv.Key;
                _mDataTable.Rows.Add(row);
            }
            foreach (var kv in radiusVars)
            {
                DataRow row = _mDataTable.NewRow();
                row[PropertyColumn] = mUnicodeRadiusSymbol + kv.Key;
                _mDataTable.Rows.Add(row);
            }
            foreach (var kv in angleVars)
            {
                DataRow row = _mDataTable.NewRow();
                row[PropertyColumn] = mUnicodeAngleSymbol + kv.Key;
                _mDataTable.Rows.Add(row);
            }
            #endregion

            #region Bind the data to the grid and set some grid properties
            // Binding creates the grid rows and the two band columns that the loop below
            // configures.
            mUltraGrid.DataSource = _mDataTable;

            /////////////////////////////////
            // Set intial layout of the grid
            ////////////////////////////////
            int gridHeight = 1;

            // Columns are not tab stops; tab stops are set per cell below
            mUltraGrid.DisplayLayout.Bands[0].Columns[0].TabStop = false;
            // Tab stops are disabled at column level and granted per cell, so Tab moves only
            // between value cells.
            mUltraGrid.DisplayLayout.Bands[0].Columns[1].TabStop = false;

            // Set intial layout of the grid
            for (int rows = 0; rows < mUltraGrid.Rows.Count; rows++)
            {
                // Property column is always read only
                mUltraGrid.Rows[rows].Cells[0].Activation = Activation.NoEdit;
                // The property text is displayed as formatted text and cannot be edited.
                mUltraGrid.Rows[rows].Cells[0].CellDisplayStyle = Infragistics.Win.UltraWinGrid.CellDisplayStyle.FormattedText;
                // Cannot tab on property column
                mUltraGrid.Rows[rows].Cells[0].TabStop = Infragistics.Win.DefaultableBoolean.False;

                // Patterns flagged ReadOnly show their values but do not let them be edited.
                if (pattern.HasFlag(CopePattern.Flags.ReadOnly))
                    mUltraGrid.Rows[rows].Cells[1].Activation = Activation.NoEdit;

                // The value cell uses the grid's double editor.
                mUltraGrid.Rows[rows].Cells[1].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.Double;

                // Value column is editable, but it will only start that way (enter edit mode) after first
                // entering activation mode (single click on cell or double click on cell to enter data value)
                mUltraGrid.Rows[rows].Cells[1].TabStop = Infragistics.Win.DefaultableBoolean.True;
                // Every row uses the palette's selected colour for its text.
                mUltraGrid.Rows[rows].Appearance.ForeColor = Palette.Selected;
                // Adds the first row's height once per row, on top of a 1-pixel start; for example
                // 5 rows of 20 pixels give 101.
                gridHeight += mUltraGrid.Rows[0].Height;
            }

            // Set up Tab Navigation to work through cells rather than skipping them
            mUltraGrid.DisplayLayout.TabNavigation = TabNavigation.NextControlOnLastCell;

            // Set splitter distance to allow enough room to display all grid lines
            if (mRatholeNotch.Visible) gridHeight += mRatholeNotch.Height;
            // The first build always sets the splitter; later builds only enlarge it. For example,
            // after a first height of 268 a new height of 101 leaves it at 268, while 300 moves it
            // to 300.
            if (!mGridCreated || gridHeight > splitContainer1.SplitterDistance)
                splitContainer1.SplitterDistance = gridHeight;
            #endregion
            // Values are filled after the layout so each row's cell gets the current variable
            // value, and mGridCreated is then set for the next build.
            SetGridValuesFromCope();
            mGridCreated = true;
        }

        /// <summary>
        /// Sorts each visible variable of the selected cope into span, radius or angle dictionaries
        /// keyed by name; all three come back empty when there is no PieceView, selected parameters
        /// or pattern.
        /// </summary>
        private void GetEditableVariablesInSelectedCope(out Dictionary<string, double> spanVars, out Dictionary<string, double> radiusVars, out Dictionary<string, double> angleVars)
        {
            spanVars = new Dictionary<string, double>();
            radiusVars = new Dictionary<string, double>();
            angleVars = new Dictionary<string, double>();

            // The PieceView test guards the selected-parameters read that follows in the same
            // condition.
            if (mCamControl.PieceView != null &&
                mCamControl.PieceView.Cope.SelectedParameters != null)
            {
                Cope cope = mCamControl.PieceView.Cope;
                CopeParameters copeParam = cope.SelectedParameters;
                CopePattern pattern = cope.SelectedPattern;
                if (pattern != null && copeParam != null)
                {
                    #region Get the variables and the display names
                    // Variables flagged Hidden in the pattern never appear in the grid or in these
                    // dictionaries.
                    foreach (CopeVariablePattern vPat in pattern.VariablePatterns.Values)
                    {
                        if (!vPat.Hidden)
                        {
                            // Looks the variable up by the pattern's variable name in the selected
                            // parameters.
                            CopeVariable cVar = copeParam.Variables[vPat.Name];
                            var componentType = cVar.PrimaryEdgeComponent.ComponentType;
                            // Line X and Y vectors, both bevel depths and the mid origin count as
                            // spans; ArcRadius counts as radius; every other type, bevel angles
                            // included, counts as an angle. A name repeated within one dictionary
                            // would make Add throw.
                            if (componentType == CopeEdgeComponent.Component.LineXVector ||
                                componentType == CopeEdgeComponent.Component.LineYVector ||
                                componentType == CopeEdgeComponent.Component.BevelDepthA ||
                                componentType == CopeEdgeComponent.Component.BevelDepthB ||
                                componentType == CopeEdgeComponent.Component.MidOrigin)
                                spanVars.Add(cVar.Name, cVar.Value);
                            else if (componentType == CopeEdgeComponent.Component.ArcRadius)
                                radiusVars.Add(cVar.Name, cVar.Value);
                            else
                                angleVars.Add(cVar.Name, cVar.Value);
                        }
                    }
                    #endregion
                }
            }
        }

        /// <summary>
        /// Refreshes the whole control from the cope selection. With hasEditedCopeVariable true,
        /// the call comes after a grid edit: the grid is not rebuilt and the camera is refitted
        /// without changing its direction.
        /// </summary>
        public void UpdateSelectedObject(bool hasEditedCopeVariable = false)
        {
            if ((mCamControl != null) && (mCamControl.PieceView != null))
            {
                FaceType copeFace = mCamControl.PieceView.Cope.SelectedFace;
                CopeSpan copeSpan = mCamControl.PieceView.Cope.SelectedSpan;
                CopeSide copeSide = mCamControl.PieceView.Cope.SelectedSide;
                CopePattern pattern = mCamControl.PieceView.Cope.SelectedPattern;
                // -1 stands for no selected cope parameters and is also what SetDiagramFocus
                // treats as no UID.
                int selectedCopeUID = mCamControl.PieceView.Cope.SelectedParameters == null ? -1 : mCamControl.PieceView.Cope.SelectedParameters.UID;
                #region RatholeViewing
                // Setting Checked raises RatholeNotch_CheckedStateChanged; that handler only acts
                // when the checkbox state differs from the pattern ID it reads.
                if (pattern != null && pattern.IsNotchSquarePattern())
                {
                    mRatholeNotch.Checked = pattern.IsNotchSquareRatholePattern();
                }
                #endregion

                // A cope is only considered selected when face, side and span are all known; the
                // diagram is refocused only in that case.
                if ((copeFace != FaceType.Unknown) && (copeSide != CopeSide.Unknown) && (copeSpan != CopeSpan.Unknown))
                {
                    mCopeSelected = true;
                    // After an edit the camera keeps its direction and only refits, and in USER
                    // mode it is left where the user put it.
                    if (hasEditedCopeVariable)
                    {
                        if (mDiagramViewMode != DiagramViewMode.USER)
                            SetDiagramFocus(false, copeSide, copeFace, copeSpan, selectedCopeUID);
                    }
                    else
                    {
                        // A fresh selection always ends up in ISO or PLAN, so a manual USER view
                        // is dropped when another cope is picked.
                        if (mDiagramViewMode != DiagramViewMode.ISO && mDiagramViewMode != DiagramViewMode.PLAN)
                        {
                            // 3D diagram view mode is not a standard view, so enforce the ISO view as default mode
                            SetDiagramViewMode(DiagramViewMode.ISO);
                        }
                        // Refocus with the direction recomputed for the newly selected cope.
                        SetDiagramFocus(true, copeSide, copeFace, copeSpan, selectedCopeUID);
                    }
                }
                else
                {
                    // With no complete selection the draw callback shows the prompt text instead
                    // of the piece.
                    mCopeSelected = false;
                }
                Cope cope = mCamControl.PieceView == null ? null : mCamControl.PieceView.Cope;
                // Captions are reapplied from the string resources on each refresh.
                mView3DGroupBox.Text = CamViewerStrings.ViewCaption;
                mBatchActionEditButton.Text = CamViewerStrings.EditBatchOperationCaption;
                mBatchActionRunButton.Text = CamViewerStrings.RunBatchOperationCaption;
                // Shows the current batch operation in the group box caption.
                UpdateBatchOperationTextFromBatchOperation();
                bool isNotchSquarePattern = false;
                bool isRatholeNotchPattern = false;
                if (pattern != null)
                {
                    isNotchSquarePattern = pattern.IsNotchSquarePattern();
                    isRatholeNotchPattern = pattern.IsNotchSquareRatholePattern();
                }
            
                // The drop-down is cleared on every refresh and stays empty when face or span is
                // unknown.
                mCopeTypeComboEditor.Items.Clear();
                if ((copeFace != FaceType.Unknown) && (copeSpan != CopeSpan.Unknown))
                {
                    if (mCamControl != null && mCamControl.PieceView != null)
                    {
                        // A library pattern is listed only if it is not read-only, supports the
                        // piece's shape type and the cope side, implements the face and span, and
                        // lists the face among its coping axes. Square notch patterns are listed
                        // only when their rathole state matches the current pattern, so switching
                        // between the two variants goes through the rathole checkbox.
                        foreach(CopePattern potentialCopePattern in CopeLibrary.AllPatterns.Values)
                        {
                            if (!potentialCopePattern.HasFlag(CopePattern.Flags.ReadOnly))
                            {
                                if (potentialCopePattern.SupportsShapeType(mCamControl.PieceView.ShapeType)
                                    && potentialCopePattern.SupportsCopeSide(copeSide))
                                {
                                    if(potentialCopePattern.ImplementsFaceAndSpan(copeFace, copeSpan, false))
                                    {
                                        if (potentialCopePattern.CopingAxes.Contains(copeFace))
                                        {
                                            if (!potentialCopePattern.IsNotchSquarePattern() ||
                                                (potentialCopePattern.IsNotchSquareRatholePattern() == isRatholeNotchPattern))
                                            {
                                                // The item's data value is the pattern ID, which the
                                                // drop-down handler and the index search below read
                                                // back.
                                                mCopeTypeComboEditor.Items.Add(potentialCopePattern.ID, potentialCopePattern.DisplayName);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                mCopeTypeComboEditor.SortStyle = Infragistics.Win.ValueListSortStyle.Ascending;
                // Stays -1 when the selected pattern is not among the listed items, for example a
                // read-only pattern, which leaves the drop-down with no selection.
                int existingPatternIndex = -1;
                if (mCamControl.PieceView != null && mCamControl.PieceView.Cope.SelectedParameters != null)
                {
                    if (pattern != null)
                    {
                        for (int i = 0; i < mCopeTypeComboEditor.Items.Count; i++)
                        {
                            // Items are matched by comparing their data value with the selected
                            // pattern's ID.
                            if (mCopeTypeComboEditor.Items[i].DataValue as string == pattern.ID)
                            {
                                existingPatternIndex = i;
                                break;
                            }
                        }
                    }
                }
                mCopeTypeComboEditor.SelectedIndex = existingPatternIndex;

                // The rathole checkbox is made visible only for square notch patterns found in the
                // library.
                if (pattern != null && CopeLibrary.Pattern(pattern.ID) != null) mRatholeNotch.Visible = CopeLibrary.Pattern(pattern.ID).IsNotchSquarePattern();
                
                // The grid is rebuilt only for a fresh selection; after an edit,
                // OnUserExitEditVariableMode has already refreshed the values.
                if (!hasEditedCopeVariable) CreateGrid();
            }
            // Runs even when there is no CamControl or PieceView, so the diagram repaints in every
            // case.
            Invalidate3DView();
        }

        /// <summary>
        /// Writes the current variable values into the existing grid rows by name; rows whose name
        /// is not in any dictionary keep their old value, and nothing adds or removes rows.
        /// </summary>
        public void SetGridValuesFromCope()
        {
            Dictionary<string, double> spanVars, radiusVars, angleVars;
            GetEditableVariablesInSelectedCope(out spanVars, out radiusVars, out angleVars);
            for (int i = 0; i < mUltraGrid.Rows.Count; i++)
            {
                string varName = GetVarNameFromGridRow(mUltraGrid.Rows[i]);
                // Each name is checked in span, then radius, then angle order, matching the
                // grouping in GetEditableVariablesInSelectedCope.
                if (spanVars.ContainsKey(varName))
                    mUltraGrid.Rows[i].Cells[1].Value = spanVars[varName];
                else if (radiusVars.ContainsKey(varName))
                    mUltraGrid.Rows[i].Cells[1].Value = radiusVars[varName];
                else if (angleVars.ContainsKey(varName))
                    mUltraGrid.Rows[i].Cells[1].Value = angleVars[varName];
            }
        }

        /// <summary>
        /// Recovers the variable name from a row's property cell.
        /// </summary>
        private string GetVarNameFromGridRow(UltraGridRow row)
        {
            string varName = null;
            string cellData = row.Cells[0].Value as string;
            if (cellData != null)
            {
                // Row text is the one-character symbol followed by the name. Everything after the
                // symbol is returned. Returns null for an empty cell.
                varName = cellData.Substring(1);
            }
            return varName;
        }

        #endregion

        #region OnUser

        /// <summary>
        /// Applies the pattern the user committed in the drop-down, as a user edit with a full
        /// refresh of this control.
        /// </summary>
        private void OnUserSelectedPatternFromDropDownMenu(object sender, EventArgs e)
        {
            if (mCamControl != null)
            {
                PieceView pieceView = mCamControl.PieceView;
                if (pieceView != null)
                {
                    Cope cope = pieceView.Cope;
                    // The data value is the pattern ID stored when the item was added.
                    string id = (string)mCopeTypeComboEditor.SelectedItem.DataValue;
                    ApplyPatternFromID(id, true);
                }
            }
        }
        /// <summary>
        /// Clears the highlight so the diagram shows every label again.
        /// </summary>
        private void OnUserLostFocusOnGridVariable(object sender, EventArgs e)
        {
            mEditVariableName = "";
            Invalidate3DView();
        }

        /// <summary>
        /// Records the active row's variable so the diagram highlights it and hides the other
        /// labels; the diagram is repainted even when no variable is found.
        /// </summary>
        private void OnUserFocusedOnGridVariable(object sender, EventArgs e)
        {
            UltraGridRow row = mUltraGrid.ActiveRow;
            PieceView pieceView = mCamControl.PieceView;
            if (row != null && pieceView != null)
            {
                string varName = GetVarNameFromGridRow(row);
                if (varName != null)
                {
                    mEditVariableName = varName;
                }
            }
            Invalidate3DView();
        }

        /// <summary>
        /// Commits the edited value to the cope; a value that cannot be converted leaves the cope
        /// unchanged but still refreshes the diagram focus.
        /// </summary>
        private void OnUserExitEditVariableMode(object sender, EventArgs e)
        {
            mEditVariableName = "";
            UltraGridCell cell = mUltraGrid.ActiveCell;
            PieceView pieceView = mCamControl.PieceView;
            if (cell != null && pieceView != null)
            {
                string varName = GetVarNameFromGridRow(cell.Row);
                if (varName != null)
                {
                    Cope cope = pieceView.Cope;
                    string s = cell.Value.ToString();
                    double value;
                    try
                    {
                        // The conversion uses the current culture's number format.
                        value = Convert.ToDouble(s);
                    }
                    catch (Exception)
                    {
                        value = double.NaN;
                    }
                    if (!double.IsNaN(value))
                    {
                        // PrepareToEdit, SetVariable and ResolveEdits run in that order; the copes
                        // are only redrawn when ResolveEdits returns true.
                        cope.PrepareToEdit();
                        cope.SetVariable(cope.SelectedParameters, varName, value);
                        if (cope.ResolveEdits(true))
                        {
                            pieceView.RefreshCopes(mCamControl);
                        }
                        // The properties panel and the grid are reloaded from the cope, so values
                        // adjusted while resolving are what the user sees.
                        mCamControl.CamPropertiesControl.UpdateSelectedObject();
                        SetGridValuesFromCope();
                    }
                    // The true argument keeps the grid rows and refits the camera without changing
                    // direction.
                    UpdateSelectedObject(true);
                }
            }
            Invalidate3DView();
        }
        #endregion


        #region View 3D Control
        /// <summary>
        /// Creates and configures the 3D view once; if construction throws, the message is shown,
        /// the field stays null and false is returned.
        /// </summary>
        private bool CreateView3DControl()
        {
            bool success = true;
            if (mCam3DView == null)
            {
                try
                {
                    // The rendering API comes from the application settings.
                    mCam3DView = new View3DControl(Properties.Settings.Default.RenderAPI, false);
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message, "Failed to create 3D view.", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    mCam3DView = null;
                    success = false;
                }
                if (mCam3DView != null)
                {
                    // Added to the lower split panel, where it fills the space around the view and
                    // batch group boxes.
                    splitContainer1.Panel2.Controls.Add(mCam3DView);
                    // Sets the renderer's shared draw mode to filled polygons.
                    Render.CurrentDrawMode = Render.DrawMode.Fill;
                    mCam3DView.Name = "CAM3DView";
                    mCam3DView.DrawEvent += CAM3DView_DrawEvent;
                    mCam3DView.IdleEvent += CAM3DView_IdleEvent;
                    mCam3DView.BackColor = Color.DarkBlue;
                    // Drawing, logo, hover and view cube options of the 3D view are set here
                    // rather than in the designer.
                    mCam3DView.DrawFullDetailAfterDelay = true;
                    mCam3DView.DrawLogo = false;
                    mCam3DView.MouseHoverEnabled = false;
                    mCam3DView.MouseHoverTime = 400;
                    mCam3DView.Dock = DockStyle.Fill;
                    mCam3DView.EnableViewCube = false;

                    // The two checkboxes behave as toggle buttons for the ISO and PLAN modes.
                    this.checkBox1.Appearance = System.Windows.Forms.Appearance.Button;
                    this.checkBox2.Appearance = System.Windows.Forms.Appearance.Button;
                    // The ISO and PLAN handlers are attached here rather than in the designer.
                    this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
                    this.checkBox2.CheckedChanged += new System.EventHandler(this.checkBox2_CheckedChanged);
                    this.checkBox1.Text = CamViewerStrings.CamDiagramViewIsometric;
                    this.checkBox2.Text = CamViewerStrings.CamDiagramViewPlan;
                }
            }
            return success;
        }
        /// <summary>
        /// Requests a repaint; the drawing itself happens in CAM3DView_DrawEvent.
        /// </summary>
        internal void Invalidate3DView()
        {
            mCam3DView.Invalidate();
        }

        /// <summary>
        /// Reports that there is no idle work to do.
        /// </summary>
        private View3DControl.IdleResult CAM3DView_IdleEvent(View3DControl view3DControl)
        {
            return View3DControl.IdleResult.Done;
        }

        /// <summary>
        /// Paint callback of the 3D view. It initialises 3D on the first call that finds a
        /// PieceView, then draws either a prompt or the uncut box, lit solids, scribes and labels;
        /// any exception during drawing returns Failed.
        /// </summary>
        private View3DControl.DrawResult CAM3DView_DrawEvent(View3DControl view3DControl)
        {
            // Keeps the 3D view behind the group boxes that share its panel, with the mode buttons
            // in front within their container.
            mCam3DView.SendToBack();
            checkBox1.BringToFront();
            checkBox2.BringToFront();

            Render.EffectsManager.Stop();
            // Initialisation needs a PieceView; without one each draw fails until a piece is
            // loaded.
            if (!m3DInitialised)
            {
                if (mCamControl.PieceView == null)
                {
                    return View3DControl.DrawResult.Failed;
                }
                Initialise3D(view3DControl);
            }

            try
            {
                // Render states are reset before and after drawing so this view starts from, and
                // leaves behind, a known state.
                Render.Impl.ResetRenderStates();

                if (mBackground != null)
                {
                    mBackground.Draw(view3DControl);
                }
                // Without a complete cope selection, only a centred text prompt is drawn in screen
                // space.
                if (!mCopeSelected)
                {
                    Render.Impl.SetColor(Color.Black);
                    Render.Impl.PushScreenSpace(false);
                    Render.Impl.DrawText(Vector2.Zero, "<--" + CamViewerStrings.CopeSelectFaceCaption, TALLENEX.Shared.Graphics3D.Render.TextType.Anisotropic2D, TALLENEX.Shared.Graphics3D.FontManager.HorizontalAlignment.Centre, TALLENEX.Shared.Graphics3D.FontManager.VerticalAlignment.Centre);
                    Render.Impl.PopScreenSpace();
                }
                else
                {
                    // The uncut box is drawn first because it clears the depth buffer before and
                    // after itself, so the solids drawn next are not hidden by it.
                    DrawUncutSolidBounds(PieceTransformations.StandardPieceRotation);
                    // The lit program is popped below only if this push returned one.
                    bool mainPass = Render.EffectsManager.PushActiveProgram(TALLENEX.Shared.Graphics3D.EffectsManager.ProgramId.Lit) != null;
                    Render.Impl.SetLightingEnabled(true);

                    // Ignore material properties and allow colors to be updated with glColor.
                    Render.Impl.ApplyMaterial(null, 1.0, null, Color.FromArgb(0xFF, 0xFF, 0xFF), 0);
                    // Applies the four-light rig built by InitLightingRig with full ambient
                    // colour.
                    Render.Impl.ApplyLightingRig(mLightingRig, Color.FromArgb(0xFF, 0xFF, 0xFF));

                    CamSolids camSolids = mCamControl.SolidUpdater;
                    if (camSolids != null)
                    {
                        // Face solids are drawn only when the solid updater exists.
                        DrawFaceSolids(PieceTransformations.StandardPieceRotation);
                    }
                    if (mainPass)
                        Render.EffectsManager.PopActiveProgram();

                    // Scribes are drawn after the solids so they sit on the surfaces.
                    DrawScribes(PieceTransformations.StandardPieceRotation);
                    #region Draw the 3D Vector Diagram, the selected piece and copes next to the cope drop down menu

                    // Labels are drawn between a matrix push and pop so their transforms do not
                    // leak into later drawing.
                    Render.Impl.PushMatrix();
            
                    DrawDiagramLabels();

                    Render.Impl.PopMatrix();

                    #endregion
                }
                Render.Impl.ResetRenderStates();
                return View3DControl.DrawResult.Success;
            }
            catch
            {
                return View3DControl.DrawResult.Failed;
            }
        }

        /// <summary>
        /// One-time 3D setup: white background, view shown, initial camera focus, lighting and
        /// ambient light; m3DInitialised is set last.
        /// </summary>
        private void Initialise3D(View3DControl view3DControl)
        {
            mBackground = new Shared.Graphics3D.SolidBackground(Color.White);
            Render.CurrentDrawMode = Render.DrawMode.Fill;
            mCam3DView.BringToFront();
            mCam3DView.Visible = true;           

            // The initial focus is on the bottom flange cope, because the diagram doesn't display well
            // with a top flange cope first as the view points at the web.
            SetDiagramFocus(true, CopeSide.Left, FaceType.BotFlange, CopeSpan.Top, -1);
            // Lighting is built after the first focus and before the first lit draw.
            InitLightingRig();
            Render.Impl.SetAmbientLight(Color.FromArgb(0xFF, 0xFF, 0xFF));

            m3DInitialised = true;
        }

        private void CAM3DView_MouseMove(object sender, MouseEventArgs e)
        {

        }
        /// <summary>
        /// Picks under the cursor and switches to USER mode. The Y coordinate is measured from the
        /// bottom of the client area before the pick, with a 15 by 15 pick box.
        /// </summary>
        private void CAM3DView_MouseDown(object sender, MouseEventArgs e)
        {
            Point p = new Point(e.X, e.Y);
            p.Y = mCam3DView.ClientRectangle.Height - p.Y;
            Vector2 box = new Vector2(15, 15);
            mCam3DView.CustomPick(new Vector2(p.X, p.Y), box, CAM3DView_PickDrawEvent, CAM3DView_PickResultEvent);
            // USER mode keeps later grid edits from turning the camera back to a standard view.
            mDiagramViewMode = DiagramViewMode.USER;
            // Both mode buttons are unchecked and clickable again; their handlers act only on
            // Checked, so unchecking them here does not change the mode.
            this.checkBox1.AutoCheck = true;
            this.checkBox2.AutoCheck = true;
            this.checkBox1.Checked = false;
            this.checkBox2.Checked = false;
        }
        /// <summary>
        /// Pick pass draws only the face solids, which push each plate's face type as a pick name.
        /// </summary>
        private void CAM3DView_PickDrawEvent()
        {
            CamSolids camSolids = mCamControl.SolidUpdater;
            if (camSolids != null)
            {
                DrawFaceSolids(PieceTransformations.StandardPieceRotation);
            }
        }
        private void CAM3DView_PickResultEvent(PickResultEventArgs eventArgs)
        {

        }

        /// <summary>
        /// Switches between view modes and syncs the mode buttons; the call is ignored when the
        /// mode is unchanged.
        /// </summary>
        private void SetDiagramViewMode ( DiagramViewMode viewMode)
        {
            if (mDiagramViewMode != viewMode)
            {
                // The field is updated before the buttons are checked, so the CheckedChanged
                // handlers re-enter this method and return at once on the equality test.
                mDiagramViewMode = viewMode;
                if (mDiagramViewMode == DiagramViewMode.ISO)
                {
                    // The button of the active mode cannot be unchecked by clicking it again,
                    // while the other stays clickable.
                    checkBox1.Checked = true;
                    this.checkBox1.AutoCheck = false;
                    this.checkBox2.AutoCheck = true;
                }
                else if (mDiagramViewMode == DiagramViewMode.PLAN)
                {
                    checkBox2.Checked = true;
                    this.checkBox1.AutoCheck = true;
                    this.checkBox2.AutoCheck = false;
                }
                // Sets both buttons from the new mode; any mode other than ISO leaves checkBox2
                // checked.
                checkBox1.CheckState = mDiagramViewMode == DiagramViewMode.ISO ? CheckState.Checked : CheckState.Unchecked;
                checkBox2.CheckState = mDiagramViewMode == DiagramViewMode.ISO ? CheckState.Unchecked : CheckState.Checked;
                // Refocuses on the last stored cope with the direction recomputed for the new
                // mode.
                SetDiagramFocus(true, mDiagramViewCopeSide, mDiagramViewFaceType, mDiagramViewCopeSpan, mDiagramViewCopeUID);
            }
        }

        /// <summary>
        /// Aims the diagram camera at one cope. It mirrors the side for angle and channel shapes,
        /// chooses a standard view for the mode, merges the bounds of the cope's profiles, crops
        /// the uncut piece box along Z to that region, pads it for labels, stores the focus and
        /// moves the camera.
        /// </summary>
        private void SetDiagramFocus(bool updateCameraViewDirection, CopeSide copeSide, FaceType faceType, CopeSpan copeSpan, int selectedCopeUID)
        {
            mDiagramViewBoundsPrevious = mDiagramViewBounds;
            mDiagramStandardViewPrevious = mDiagramStandardView;
            PieceView pieceView = mCamControl.PieceView;
            if (pieceView != null)
            {
                CamSolids camSolids = mCamControl.SolidUpdater;
                if (camSolids != null)
                {
                    string shapeCode;
                    // Angles and channels, shape codes L and U, are handled with mirrored sides
                    // below.
                    DSTV.DstvUtility.ConvertToDSTVShapeCode(pieceView.OriginalPiece.Section.Shape, out shapeCode);
                    bool isAngleOrChannel = shapeCode == "L" || shapeCode == "U";
                    CopeSide side = copeSide;
                    // Top and bottom sides map to Left, or to Right for angles and channels; Left
                    // and Right sides are swapped for angles and channels and kept otherwise.
                    if (Cope.TopBotSides.Contains(copeSide))
                    {
                        side = CopeSide.Left;
                        if (isAngleOrChannel)
                        side = CopeSide.Right;
                        else
                        side = CopeSide.Left;
                    }
                    else
                    {
                        if (isAngleOrChannel)
                            side = copeSide == CopeSide.Left ? CopeSide.Right : CopeSide.Left;
                        else
                            side = copeSide;
                    }
                    // In PLAN mode the camera looks straight at the cope's face: web front from
                    // the right, web rear from the left, bottom flange from below, and any other
                    // face from above.
                    if (mDiagramViewMode == DiagramViewMode.PLAN)
                    {
                        if (faceType == FaceType.WebFront)
                            mDiagramStandardView = TALLENEX.Shared.Graphics3D.Camera.StandardView.Right;
                        else if (faceType == FaceType.WebRear)
                            mDiagramStandardView = TALLENEX.Shared.Graphics3D.Camera.StandardView.Left;
                        else if (faceType == FaceType.BotFlange)
                            mDiagramStandardView = TALLENEX.Shared.Graphics3D.Camera.StandardView.Bot;
                        else
                            mDiagramStandardView = TALLENEX.Shared.Graphics3D.Camera.StandardView.Top;
                    }
                    else if (mDiagramViewMode == DiagramViewMode.ISO)
                    {
                        // ISO view: a profile-space direction leaning up or down the face is
                        // turned into world space and rotated; the sign of Z picks back or front
                        // and the sign of X picks the variant. For example a left-side dir of
                        // (-0.5, 0.3, 0.8) gives Back; a Z of 0 keeps the previous view.
                        if (side == CopeSide.Left)
                        {
                            Vector3 dir;
                            // Left and right side copes lean by span, with bottom span leaning
                            // towards -Y; top and bottom side copes lean by the profile side their
                            // cope side maps to.
                            if (Cope.LeftRightSides.Contains(copeSide))
                                dir = pieceView.SolidModel.TransformVectorProfile2DToWorld3D(faceType, (copeSpan == CopeSpan.Bot ? new Vector3(0, -1, 1) : new Vector3(0, 1, 1)));
                            else
                                dir = pieceView.SolidModel.TransformVectorProfile2DToWorld3D(faceType, (Cope.CopeSideToProfileSide(faceType, copeSide) == ProfileSide.Bot ? new Vector3(0, -1, 1) : new Vector3(0, 1, 1)));
                            dir *= PieceTransformations.StandardPieceRotation;

                            if (dir.Z != 0)
                            {
                                if (dir.Z > 0)
                                    mDiagramStandardView = dir.X < 0 ? TALLENEX.Shared.Graphics3D.Camera.StandardView.Back : TALLENEX.Shared.Graphics3D.Camera.StandardView.LeftBack;
                                else 
                                    mDiagramStandardView = dir.X < 0 ? TALLENEX.Shared.Graphics3D.Camera.StandardView.Front : TALLENEX.Shared.Graphics3D.Camera.StandardView.LeftFront;
                            }
                        }
                        else
                        {
                            // Same construction for the right-hand side, which chooses among the
                            // right-facing standard views.
                            Vector3 dir;
                            if (Cope.LeftRightSides.Contains(copeSide))
                                 dir = pieceView.SolidModel.TransformVectorProfile2DToWorld3D(faceType, (copeSpan == CopeSpan.Bot ? new Vector3(0, -1, 1) : new Vector3(0, 1, 1)));
                            else
                                dir = pieceView.SolidModel.TransformVectorProfile2DToWorld3D(faceType, (Cope.CopeSideToProfileSide(faceType, copeSide) == ProfileSide.Bot ? new Vector3(0, -1, 1) : new Vector3(0, 1, 1)));
                            dir *= PieceTransformations.StandardPieceRotation;

                            if (dir.Z != 0)
                            {
                                if (dir.Z > 0)
                                    mDiagramStandardView = dir.X < 0 ? TALLENEX.Shared.Graphics3D.Camera.StandardView.RightBack : TALLENEX.Shared.Graphics3D.Camera.StandardView.BackRight;
                                else
                                    mDiagramStandardView = dir.X < 0 ? TALLENEX.Shared.Graphics3D.Camera.StandardView.FrontRight : TALLENEX.Shared.Graphics3D.Camera.StandardView.RightFront;
                            }

                           
                        }
                    }
                    // Profile parameters are found by the cope's UID for this face, then by side,
                    // face and span, and for a top or bottom span finally by side and face with
                    // the full span.
                    ProfileParameters profileParameters = null;
                    if (selectedCopeUID != -1)
                    {
                        CopeParameters cp = pieceView.Cope.GetParametersWithUID(selectedCopeUID);
                        if (cp != null && cp.ProfileParameters.ContainsKey(faceType))
                            profileParameters = cp.ProfileParameters[faceType];
                    }

                    if (profileParameters == null)
                        profileParameters = pieceView.Cope.GetParametersForFace(copeSide, faceType, copeSpan);

                    if (profileParameters == null && (copeSpan == CopeSpan.Top || copeSpan == CopeSpan.Bot))
                        profileParameters = pieceView.Cope.GetParametersForFace(copeSide, faceType, CopeSpan.Full);

                    CopeParameters copeParam = profileParameters.CopeParameters;
                    // Union of the bounds of every profile of the cope. For example bounds
                    // (0,0)-(50,20) and (10,-5)-(80,15) give (0,-5)-(80,20); if no profile reports
                    // bounds, both corners stay at zero.
                    Vector2[] minMax = new Vector2[] { Vector2.Zero, Vector2.Zero };
                    bool first = true;
                    foreach (var v in copeParam.ProfileParameters.Values)
                    {
                        Vector2[] bounds;
                        if (v.GetBounds(out bounds, false))
                        {
                            if (first)
                            {
                                minMax[0] = bounds[0];
                                minMax[1] = bounds[1];
                                first = false;
                            }
                            else
                            {
                                minMax[0].X = Math.Min(minMax[0].X, bounds[0].X);
                                minMax[0].Y = Math.Min(minMax[0].Y, bounds[0].Y);
                                minMax[1].X = Math.Max(minMax[1].X, bounds[1].X);
                                minMax[1].Y = Math.Max(minMax[1].Y, bounds[1].Y);
                            }
                        }
                    }

                    double labelDist = 0;
                    // Starts from the uncut piece box before cropping along its length, the Z
                    // axis.
                    mDiagramViewBounds = pieceView.SolidModel.UnCutBounds;
                    // For top and bottom copes the Z range follows the cope's X extent, measured
                    // back from the maximum Z end on the left and forward from zero on the right.
                    // For example with maximum Z 1000 and X from 0 to 80, a left cope gives Z 1000
                    // and 920.
                    if (Cope.TopBotSides.Contains(copeSide))
                    {
                        if (side == CopeSide.Left)
                        {
                            mDiagramViewBounds.MinPoint = new Vector3(mDiagramViewBounds.MinPoint.X, mDiagramViewBounds.MinPoint.Y, mDiagramViewBounds.MaxPoint.Z - minMax[0].X);
                            mDiagramViewBounds.MaxPoint = new Vector3(mDiagramViewBounds.MaxPoint.X, mDiagramViewBounds.MaxPoint.Y, mDiagramViewBounds.MaxPoint.Z - minMax[1].X);
                        }
                        else
                        {
                            mDiagramViewBounds.MinPoint = new Vector3(mDiagramViewBounds.MinPoint.X, mDiagramViewBounds.MinPoint.Y, minMax[0].X);
                            mDiagramViewBounds.MaxPoint = new Vector3(mDiagramViewBounds.MaxPoint.X, mDiagramViewBounds.MaxPoint.Y, minMax[1].X);
                        }
                        // Label padding for top and bottom copes is one label distance.
                        labelDist = GetMaxDiagramLabelDistanceFromPiece();
                    }
                    else
                    {
                        // For left and right copes only the cope's width is kept: the last extra
                        // units of length on the left, or from the box's minimum up to extra on
                        // the right. For example extra 80 and maximum Z 6000 on the left give Z
                        // 5920 to 6000.
                        double extra = Math.Abs(minMax[1].X - minMax[0].X);
                        if (side == CopeSide.Left)
                            mDiagramViewBounds.MinPoint = new Vector3(mDiagramViewBounds.MinPoint.X, mDiagramViewBounds.MinPoint.Y, mDiagramViewBounds.MaxPoint.Z - extra);
                        else
                            mDiagramViewBounds.MaxPoint = new Vector3(mDiagramViewBounds.MaxPoint.X, mDiagramViewBounds.MaxPoint.Y, extra);
                        // Left and right copes get twice the label distance of padding.
                        labelDist = GetMaxDiagramLabelDistanceFromPiece() * 2;
                    }

                    // Padding widens X and Y on both sides but leaves the cropped Z range
                    // unchanged.
                    mDiagramViewBounds.MinPoint -= new Vector3(labelDist, labelDist, 0);
                    mDiagramViewBounds.MaxPoint += new Vector3(labelDist, labelDist, 0);
                    // Only the very first focus, while the stored side is still Unknown, jumps
                    // without animation.
                    bool animated = mDiagramViewCopeSide != CopeSide.Unknown;

                    // Stored so SetDiagramViewMode can repeat this focus when the mode changes.
                    mDiagramViewCopeSide = copeSide;
                    mDiagramViewFaceType = faceType;
                    mDiagramViewCopeSpan = copeSpan;
                    mDiagramViewCopeUID = selectedCopeUID;

                    RefreshCamera(updateCameraViewDirection, animated);
                }
            }
        }

        /// <summary>
        /// Moves the camera to mDiagramViewBounds and mDiagramStandardView, at once when not
        /// animated, otherwise along a two-key-frame path. Nothing happens if the 3D view was not
        /// created, and an animated move also needs an existing camera.
        /// </summary>
        private void RefreshCamera(bool updateCameraViewDirection, bool animated)
        {
            if (mCam3DView != null)
            {
                // Without animation the camera is fitted to the rotated bounds and turned to the
                // standard view at once.
                if (!animated)
                {
                    mCam3DView.InitializeCamera(mDiagramViewBounds.GetTransformedBox(PieceTransformations.StandardPieceRotation));
                    mCam3DView.SetStandardView(mDiagramStandardView, animated);
                }
                else if (mCam3DView.Camera != null)
                {
                    // The current setup is saved so it can be restored after the target key frame
                    // is recorded.
                    CameraSetup setup = mCam3DView.Camera.CameraSetup;
                    mCam3DView.Camera.CameraPath.Loop = false;
                    mCam3DView.Camera.CameraPath.SimpleLinearInterpolationBetweenKeyframes = true;
                    mCam3DView.Camera.CameraPath.AutoDisableAtEnd = true;

                    // The path is rebuilt with the current pose as its first key frame.
                    mCam3DView.Camera.CameraPath.ClearKeyFrames();
                    mCam3DView.Camera.CameraPath.AddKeyFrame();
                    // When the direction is kept, the camera only refits to the new bounds, which
                    // becomes the second key frame.
                    if (!updateCameraViewDirection)
                    {
                        Box box = mDiagramViewBounds.GetTransformedBox(PieceTransformations.StandardPieceRotation);
                        mCam3DView.Camera.FitBox(box, false);
                        mCam3DView.Camera.UpdateModelSize(box);
                        mCam3DView.Camera.CameraPath.AddKeyFrame();
                    }
                    else
                    {
                        // Set the new camera eye position
                        mCam3DView.InitializeCamera(mDiagramViewBounds.GetTransformedBox(PieceTransformations.StandardPieceRotation));
                        // Apply the diagram view direction
                        mCam3DView.SetStandardView(mDiagramStandardView, false);
                        mCam3DView.Camera.CameraPath.AddKeyFrame();
                    }

                    // Putting back the setup captured before the move, then running the path from
                    // time zero at normal speed, animates across the two key frames.
                    mCam3DView.Camera.CameraSetup = setup;
                    mCam3DView.Camera.CameraPath.AnimationSpeedModifier = 1.0;
                    mCam3DView.Camera.CameraPath.Time = TimeSpan.Zero;
                    mCam3DView.Camera.CameraPath.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Rebuilds the light list with four directional lights: two steep ones at pitch 80 and -80
        /// with opposite yaws, and two level ones 180 degrees of yaw apart. A light the factory
        /// cannot create is skipped.
        /// </summary>
        private void InitLightingRig()
        {
            mLightingRig.Clear();
            DirectionalLight light = Render.Factory.CreateDirectionalLight();
            if (light != null)
            {
                light.Pitch = 80;
                light.Yaw = 45;
                light.DiffuseColor = Color.FromArgb(0xFF, 0xBE, 0xBE, 0xBE);
                light.SpecularColor = Color.Black;
                mLightingRig.Add(light);
            }
            light = Render.Factory.CreateDirectionalLight();
            if (light != null)
            {
                light.Pitch = -80;
                light.Yaw = 225;
                light.DiffuseColor = Color.FromArgb(0xFF, 0xBE, 0xBE, 0xBE);
                light.SpecularColor = Color.Black;
                mLightingRig.Add(light);
            }
            light = Render.Factory.CreateDirectionalLight();
            if (light != null)
            {
                light.Pitch = 0;
                light.Yaw = -30;
                light.DiffuseColor = Color.FromArgb(0xFF, 0xD2, 0xD2, 0xD2);
                light.SpecularColor = Color.Black;
                mLightingRig.Add(light);
            }
            light = Render.Factory.CreateDirectionalLight();
            if (light != null)
            {
                light.Pitch = 0;
                light.Yaw = 150;
                light.DiffuseColor = Color.FromArgb(0xFF, 0xD2, 0xD2, 0xD2);
                light.SpecularColor = Color.Black;
                mLightingRig.Add(light);
            }
        }

  	    #region Draw 3D Diagram + Selected Piece

        /// <summary>
        /// Label offset used by the diagram: 20 percent of the larger of the section's depth and
        /// width, or 0 without a PieceView. For example depth 300 and width 150 give 60; the piece
        /// length does not change the result.
        /// </summary>
        private double GetMaxDiagramLabelDistanceFromPiece()
        {
            double lengthLabelDistance = 0;
            PieceView pieceView = mCamControl.PieceView;
            if (pieceView != null)
            {
                Vector3 dim = new Vector3(pieceView.OriginalPiece.Section.Depth, pieceView.OriginalPiece.Section.Width, pieceView.PieceLength);
                Vector2 y = new Vector2(dim.Z, dim.X);
                Vector2 z = new Vector2(dim.Z, dim.Y);
                lengthLabelDistance = Math.Max(y.Y, z.Y) * 0.2;
            }
            return lengthLabelDistance;
        }

        /// <summary>
        /// Draws the 3D dimension labels for each visible variable of the selected cope, then a 2D
        /// bevel diagram per bevelled edge along the top-left of the view.
        /// </summary>
        private void DrawDiagramLabels()
        {
            PieceView pieceView = mCamControl.PieceView;
            string shapeCode;
            DSTV.DstvUtility.ConvertToDSTVShapeCode(pieceView.OriginalPiece.Section.Shape, out shapeCode);
            bool isAngleOrChannel = shapeCode == "L" || shapeCode == "U";
            if (pieceView != null && pieceView.Cope.SelectedParameters != null)
            {
                Cope cope = pieceView.Cope;
                CopeParameters copeParams = cope.SelectedParameters;
                CopePattern pattern = cope.SelectedPattern;
                CopeSide side = cope.SelectedSide;
                CopeSpan span = cope.SelectedSpan;
                FaceType face = cope.SelectedFace;
                // Web faces pair with each other; every other face pairs bottom flange to top
                // flange and anything else to bottom flange.
                FaceType oppositeFace = FaceType.Unknown;
                if (face == FaceType.WebFront || face == FaceType.WebRear)
                {
                    oppositeFace = face == FaceType.WebFront ? FaceType.WebRear : FaceType.WebFront;
                }
                else
                {
                    oppositeFace = face == FaceType.BotFlange ? FaceType.TopFlange : FaceType.BotFlange;
                }
                FaceType oFace = (pieceView.IsSharedFace(face) ? oppositeFace : FaceType.Unknown);
                double lengthLabelDistance = GetMaxDiagramLabelDistanceFromPiece();
                // Angle and radius labels sit at 80 percent of the length label offset.
                double angleLabelDistance = lengthLabelDistance * 0.8;
                // Sets the stipple pattern used whenever the span and bevel drawers enable the
                // stipple line state.
                Render.Impl.SetLineStipplePattern(1, 0x5F5F);
                if (pattern != null && copeParams != null)
                {
                    // Bevel variables are grouped by the edge they belong to so each edge gets one
                    // diagram; drawnBevels limits each edge to one 3D label.
                    Dictionary<Edge2D, Dictionary<CopeEdgeComponent.Component, CopeVariable>> bevels = new Dictionary<Edge2D, Dictionary<CopeEdgeComponent.Component, CopeVariable>>();
                    List<Edge2D> drawnBevels = new List<Edge2D>();
                    foreach (var vPat in pattern.VariablePatterns.Values)
                    {
                        if (!vPat.Hidden)
                        {
                            // Lighting off, thin lines and transparency for each label; these are
                            // restored after the variable is handled.
                            Render.Impl.SetLightingEnabled(false);
                            Render.Impl.SetLineWidth(1);
                            Render.Impl.SetBlendMode(RenderConst.BlendMode.Transparency);

                            CopeVariable cVar;
                            if (copeParams.GetVariable(vPat.Name, out cVar))
                            {
                                CopeEdgeComponent component = cVar.PrimaryEdgeComponent;
                                CopeEdgeComponent.Component componentType = component.ComponentType;
                                // Only line X and Y vectors count as lengths here; the mid origin
                                // is drawn as a span with half the offset, and bevel depths go
                                // through the bevel path.
                                bool drawLengthLabel = componentType == CopeEdgeComponent.Component.LineXVector || componentType == CopeEdgeComponent.Component.LineYVector;
                                bool drawBevelLabel = componentType == CopeEdgeComponent.Component.BevelAngleA ||
                                                        componentType == CopeEdgeComponent.Component.BevelDepthA ||
                                                        componentType == CopeEdgeComponent.Component.BevelAngleB ||
                                                        componentType == CopeEdgeComponent.Component.BevelDepthB;
                                bool isMidOrigin = componentType == CopeEdgeComponent.Component.MidOrigin;
                                // The colour below compares the variable's first associated face
                                // with the pattern's first coping axis.
                                FaceType cope1Face = cVar.Pattern.CopePattern.CopingAxes[0];
                                FaceType face1 = cVar.AllAssociatedFaces[0];
                                CopeSide copeSide1 = side;
                                CopeSpan span1 = cVar.Pattern.CopePattern.ProfilePatterns[face1].Span;
                                FaceType face1Display = face1;
                                FaceType opposite1Face = FaceType.Unknown;
                                if (face1 == FaceType.WebFront || face1 == FaceType.WebRear)
                                {
                                    opposite1Face = face1 == FaceType.WebFront ? FaceType.WebRear : FaceType.WebFront;
                                }
                                else
                                {
                                    opposite1Face = face1 == FaceType.BotFlange ? FaceType.TopFlange : FaceType.BotFlange;
                                }
                                FaceType o1Face = (pieceView.IsSharedFace(face1) ? opposite1Face : FaceType.Unknown);
                                // Selected colour when the variable's face, its shared opposite,
                                // or, for a cut that goes through, its opposite face is the coping
                                // face; otherwise the partial colour. The variable being edited is
                                // always highlighted.
                                Color c = (face1 == cope1Face || o1Face == cope1Face) || (pattern.ProfilePatterns[face1].CutsThroughToOtherSide && opposite1Face == cope1Face) ? Palette.Selected : Palette.PartialSelected;
                                if (mEditVariableName == cVar.Name)
                                    c = Palette.HiLighted;

                                // For shared faces or through cuts the label goes on whichever
                                // face is nearer the camera, comparing the distance from the eye
                                // to the face's profile origin and to the opposite face's origin
                                // at the top of its profile.
                                bool assignLabelToOppositeCopeFace = opposite1Face == o1Face || pattern.ProfilePatterns[face1].CutsThroughToOtherSide;
                                if (assignLabelToOppositeCopeFace)
                                {
                                    Vector2 size = pieceView.GetProfileView(opposite1Face).ProfileSize;
                                    Vector3 eye = mCam3DView.Camera.EyePosition;
                                    Vector3 f1origin = pieceView.SolidModel.TransformPosProfile2DToWorld3D(face1, Vector2.Zero);
                                    Vector3 f2origin = pieceView.SolidModel.TransformPosProfile2DToWorld3D(opposite1Face, new Vector2(0, size.Y));
                                    f1origin = PieceTransformations.StandardPieceRotation * f1origin;
                                    f2origin = PieceTransformations.StandardPieceRotation * f2origin;
                                    double d1 = (f1origin - eye).Length();
                                    double d2 = (f2origin - eye).Length();
                                    assignLabelToOppositeCopeFace = (d2 < d1 ? opposite1Face : face1) == opposite1Face;
                                    face1Display = assignLabelToOppositeCopeFace ? opposite1Face : face1;
                                }
                                else
                                {
                                    face1Display = face1;
                                }
                                // The variable being edited is fully opaque. Others fade with the
                                // angle between the face normal and the camera: the absolute
                                // result of normal % Camera.Forward below 0.2 gives 0, above 0.5
                                // gives 1, and is linear between. For example 0.35 gives 0.5 and
                                // alpha 127.
                                int alpha = 255;
                                if (mEditVariableName != cVar.Name)
                                {
                                    double min = 0.2;
                                    double max = 0.5;
                                    Vector3 normal = pieceView.SolidModel.TransformVectorProfile2DToWorld3D(face1Display, Vector3.ZAxis);
                                    normal = PieceTransformations.StandardPieceRotation * normal;
                                    double dot = Math.Abs(normal % mCam3DView.Camera.Forward);
                                    if (dot < min)
                                        dot = 0;
                                    else if (dot > max)
                                        dot = 1;
                                    else
                                        dot = (dot - min) / (max - min);
                                    alpha = (int)(dot * 255);
                                }
                             
                                c = Color.FromArgb(alpha, c);
                                Render.Impl.SetColor(c);
                          
                                // Every bevel variable is recorded under its edge, even when its
                                // label is hidden, so the bevel diagrams below cover all visible
                                // bevel variables.
                                if (drawBevelLabel)
                                {
                                    Edge2D edge = component.FindAssociatedEdge(false);
                                    if (!bevels.ContainsKey(edge))
                                    {
                                        bevels.Add(edge, new Dictionary<CopeEdgeComponent.Component, CopeVariable>());
                                    }
                                    // Each edge holds at most one variable per component type.
                                    bevels[edge].Add(componentType, cVar);
                                    // A bevel label is hidden when fully faded, when another
                                    // variable is being edited, or when its edge already has a
                                    // label; its number is the count of distinct bevel edges seen
                                    // so far.
                                    bool hideBevelLabel = alpha == 0 || (mEditVariableName != "" && mEditVariableName != cVar.Name) || drawnBevels.Contains(edge);
                                    if (!hideBevelLabel)
                                    {
                                        string bevelDisplayName = "[" + CamViewerStrings.BevelCaption + bevels.Count + "]";
                                        DrawLocationVariable(bevelDisplayName, cVar, componentType, angleLabelDistance, 0.5, face1Display, opposite1Face, c);
                                        drawnBevels.Add(edge);
                                    }
                                }
                                else
                                {
                                    // Other labels hide when fully faded, when another variable is
                                    // being edited, or when a haunch cuts off the display face or
                                    // its opposite.
                                    bool hideVariable = alpha == 0 || (mEditVariableName != "" && mEditVariableName != cVar.Name);
                                    hideVariable |= cope.IsCutOffByHaunch(face1Display) || cope.IsCutOffByHaunch(opposite1Face);
                                    if (!hideVariable)
                                    {
                                        // Both components for mid orign should display from the pieceView centre and have equal length
                                        if (isMidOrigin)
                                            DrawSpanVariable(cVar, componentType, lengthLabelDistance * 0.5, face1Display, opposite1Face, c);
                                        else if (drawLengthLabel)
                                            DrawSpanVariable(cVar, componentType, lengthLabelDistance, face1Display, opposite1Face, c);
                                        else
                                        {
                                            // Radius labels show the bare name; angle labels get
                                            // the angle symbol.
                                            string label = componentType == CopeEdgeComponent.Component.ArcRadius ? cVar.Name : mUnicodeAngleSymbol + cVar.Name;
                                            double pointDist = 0.5;
                                            DrawLocationVariable(label, cVar, componentType, angleLabelDistance, pointDist, face1Display, opposite1Face, c);
                                        }
                                    }
                                }
                            }

                            // Restores the line width, colour, lighting and blending changed for
                            // this variable.
                            Render.Impl.SetLineWidth(1);
                            Render.Impl.SetColor(Color.Black);
                            Render.Impl.SetLightingEnabled(true);
                            Render.Impl.SetBlendMode(RenderConst.BlendMode.Off);
                        }
                    }

                    // Diagrams are laid out left to right: the (60, 60) vector is passed as each
                    // box's size and position as its corner, which moves 72 pixels per diagram,
                    // giving boxes at x 6, 78, 150 and so on.
                    int bevelCount = 1;
                    Vector2 origin = new Vector2(60, 60);
                    Vector2 position = new Vector2(6, 10);
                    foreach (var b in bevels)
                    {
                        string label = "[" + CamViewerStrings.BevelCaption + bevelCount + "]";
                        DrawBevelDiagram(pieceView, position, origin, label, b.Key, b.Value);
                        position.X += origin.X * 1.2;
                        bevelCount++;
                    }
                }
            }
        }

        /// <summary>
        /// Draws a small screen-space sketch of a bevelled edge: a shadowed frame, a cross-section
        /// with a chamfer at the top for the A pair and at the bottom for the B pair, the variable
        /// names, and dimension lines for the angles.
        /// </summary>
        private void DrawBevelDiagram(PieceView pieceView, Vector2 origin, Vector2 size, string label, Edge2D edge2D, Dictionary<CopeEdgeComponent.Component, CopeVariable> variables)
        {
            double offset = 4;
            Size view = Render.Impl.GetViewPortSize();
            double lineWidth = 1.0;

            // Screen Y is converted to count from the bottom of the viewport. For example a height
            // of 400, corner (6, 10) and size (60, 60) give top (6, 390) and bottom (66, 330).
            Vector2 top = new Vector2(origin.X, view.Height - origin.Y);
            Vector2 bot = new Vector2(origin.X + size.X, view.Height - (origin.Y + size.Y));

            // With size 60 the cut area starts 21 pixels in and 6 down, and ends 21 above the
            // bottom: cutTopLeft (27, 384), cutBotRight (65.5, 351), and a total cut height of 33.
            double heightOffset = 0.1 * size.Y;
            double width = 0.35 * size.X;
            double height = 0.35 * size.Y;
            Vector2 cutTopLeft = new Vector2(top.X + width, top.Y - heightOffset);
            Vector2 cutBotRight = new Vector2(bot.X - (lineWidth * 0.5), bot.Y + height);
            double totalCutHeight = cutTopLeft.Y - cutBotRight.Y;

            // The coping face is taken from the first bevel variable of the edge.
            FaceType cutFace = variables.Values.First().GetCopingFace();

            string bevelDepthNameA = "";
            string bevelAngleNameA = "";
            string bevelDepthNameB = "";
            string bevelAngleNameB = "";
            // A name stays empty when its component is not among the edge's variables; an empty
            // depth name removes that chamfer from the sketch.
            if (variables.ContainsKey(CopeEdgeComponent.Component.BevelDepthA))
            {
                string bevelDepthName = variables[CopeEdgeComponent.Component.BevelDepthA].Name;
                string angleDepthName = variables.ContainsKey(CopeEdgeComponent.Component.BevelAngleA) ? variables[CopeEdgeComponent.Component.BevelAngleA].Name : "";
                bevelDepthNameA = bevelDepthName;
                bevelAngleNameA = angleDepthName;
            }
            if (variables.ContainsKey(CopeEdgeComponent.Component.BevelDepthB))
            {
                string bevelDepthName = variables[CopeEdgeComponent.Component.BevelDepthB].Name;
                string angleDepthName = variables.ContainsKey(CopeEdgeComponent.Component.BevelAngleB) ? variables[CopeEdgeComponent.Component.BevelAngleB].Name : "";
                bevelDepthNameB = bevelDepthName;
                bevelAngleNameB = angleDepthName;
            }
            // Each present depth takes 40 percent of the cut height, 13.2 pixels in the example
            // above.
            double cut1Height = bevelDepthNameA.Length == 0 ? 0 : totalCutHeight * 0.4;
            double cut2Height = bevelDepthNameB.Length == 0 ? 0 : totalCutHeight * 0.4;

            // Outline points from top right along the top, down the top chamfer, down the left
            // side, along the bottom chamfer, to bottom right; with no chamfer the chamfer points
            // coincide.
            List<Vector2> points = new List<Vector2>();
            points.Add(new Vector2(cutBotRight.X, cutTopLeft.Y));
            points.Add(new Vector2(cutTopLeft.X + cut1Height, cutTopLeft.Y));
            points.Add(new Vector2(cutTopLeft.X, cutTopLeft.Y - cut1Height));
            points.Add(new Vector2(cutTopLeft.X, cutBotRight.Y + cut2Height));
            points.Add(new Vector2(cutTopLeft.X + cut2Height, cutBotRight.Y));
            points.Add(new Vector2(cutBotRight.X, cutBotRight.Y));

            // 2D overlay state; culling, lighting and the depth function are restored at the end.
            Render.Impl.SetCullFace(RenderConst.CullFace.None);
            Render.Impl.SetLightingEnabled(false);
            Render.Impl.SetDepthFunction(RenderConst.Function.Tolerant);
            Render.Impl.PushScreenSpace(true);

            // The shadow is shifted 4 pixels right and down, since Y grows upward here.
            Vector2 ofsVec = new Vector2(offset, -offset);

            // Draw the shadow behind its frame.
            Render.Impl.SetBlendMode(RenderConst.BlendMode.Transparency);
            Render.Impl.DrawShapeRectangle(top + ofsVec, bot + ofsVec, Color.FromArgb(0x20, 0x00, 0x00, 0x00), 0.0);

            Render.Impl.SetBlendMode(RenderConst.BlendMode.Off);

            Render.Impl.SetLineWidth((float)lineWidth);

            // Near-white frame with a black border drawn over the shadow.
            Render.Impl.DrawShapeRectangle(top, bot, Color.FromArgb(0xFF, 0xFB, 0xFB, 0xFB), 0.0);
            Render.Impl.DrawRectangleBorder(top, bot, Color.Black, 0.0);
            // Represents a cross-sectional view of the shape that the bevel should represent
            Render.Impl.SetLineWidth(1);

            // Two rectangles and two triangles fill the chamfered cross-section before its outline
            // is drawn.
            Render.Impl.DrawShapeRectangle(points[1], points[5], Color.WhiteSmoke, 0.0);
            Render.Impl.DrawShapeRectangle(points[2], new Vector2(points[5].X, points[3].Y), Color.WhiteSmoke, 0.0);
            Render.Impl.DrawTriangle2d(points[2], points[1], new Vector2(points[1].X, points[2].Y), Color.WhiteSmoke);
            Render.Impl.DrawTriangle2d(points[3], new Vector2(points[4].X, points[3].Y), points[4], Color.WhiteSmoke);

            Render.Impl.SetColor(Color.Black);
            // The outline runs from points 0 to 5 and leaves the right side open.
            Render.Impl.DrawLine2d(points[0], points[1]);
            Render.Impl.DrawLine2d(points[1], points[2]);
            Render.Impl.DrawLine2d(points[2], points[3]);
            Render.Impl.DrawLine2d(points[3], points[4]);
            Render.Impl.DrawLine2d(points[4], points[5]);

            Render.Impl.SetColor(Palette.Selected);
            Render.Impl.DrawText(new Vector2((top.X + bot.X) * 0.5, bot.Y + 6), label, Render.TextType.Standard, FontManager.HorizontalAlignment.Centre, FontManager.VerticalAlignment.Top);

            // Angle names sit at 75 percent (A) and 30 percent (B) of the section height, starting
            // at the top chamfer's x.
            double angleALeftX = points[1].X;
            double angleARigthY = points[5].Y + ((points[0].Y - points[5].Y) * 0.75);
            double angleBLeftX = points[1].X;
            double angleBRigthY = points[5].Y + ((points[0].Y - points[5].Y) * 0.3);
            if (bevelAngleNameA.Length != 0)
            {
                // Each name is highlighted when it is the variable being edited.
                Render.Impl.SetColor(mEditVariableName == bevelAngleNameA ? (Palette.HiLighted) : (Palette.Selected));
                Render.Impl.DrawText(new Vector2(angleALeftX, angleARigthY), mUnicodeAngleSymbol + bevelAngleNameA, Render.TextType.Standard, FontManager.HorizontalAlignment.Left, FontManager.VerticalAlignment.Centre);
            }
            if (bevelAngleNameB.Length != 0)
            {
                Render.Impl.SetColor(mEditVariableName == bevelAngleNameB ? (Palette.HiLighted) : (Palette.Selected));
                Render.Impl.DrawText(new Vector2(angleBLeftX, angleBRigthY), mUnicodeAngleSymbol + bevelAngleNameB, Render.TextType.Standard, FontManager.HorizontalAlignment.Left, FontManager.VerticalAlignment.Centre);
            }
            // Depth names are right-aligned at half the cut's inset, at 80 percent (A) and 25
            // percent (B) of the height.
            double depthALeft = top.X + (width * 0.5);
            double depthARight = points[5].Y + ((points[0].Y - points[5].Y) * 0.8);
            double depthBRight = points[5].Y + ((points[0].Y - points[5].Y) * 0.25);
            if (bevelDepthNameA.Length != 0)
            {
                Render.Impl.SetColor(mEditVariableName == bevelDepthNameA ? (Palette.HiLighted) : (Palette.Selected));
                Render.Impl.DrawText(new Vector2(depthALeft, depthARight), bevelDepthNameA, Render.TextType.Standard, FontManager.HorizontalAlignment.Right, FontManager.VerticalAlignment.Centre);
            }
            if (bevelDepthNameB.Length != 0)
            {
                Render.Impl.SetColor(mEditVariableName == bevelDepthNameB ? (Palette.HiLighted) : (Palette.Selected));
                Render.Impl.DrawText(new Vector2(depthALeft, depthBRight), bevelDepthNameB, Render.TextType.Standard, FontManager.HorizontalAlignment.Right, FontManager.VerticalAlignment.Centre);
            }
            // Dimension lines are drawn when the angle name exists: stippled projections from the
            // chamfer's two ends to x = top.X + 0.6 * width, then a solid line joining them; they
            // are highlighted when the matching depth variable is being edited.
            double lineOffs = (top.X + width * 0.6);
            if (bevelAngleNameA.Length != 0)
            {
                Render.Impl.SetColor(mEditVariableName == bevelDepthNameA ? (Palette.HiLighted) : (Palette.Selected));
                Render.Impl.EnableLineDrawState(RenderConst.LineDrawState.Stipple);
                Render.Impl.DrawLine2d(new Vector2(lineOffs, points[1].Y), points[1]);
                Render.Impl.DrawLine2d(new Vector2(lineOffs, points[2].Y), points[2]);
                Render.Impl.DisableLineDrawState(RenderConst.LineDrawState.Stipple);
                Render.Impl.DrawLine2d(new Vector2(lineOffs, points[1].Y), new Vector2(lineOffs, points[2].Y));
            }
            if (bevelAngleNameB.Length != 0)
            {
                Render.Impl.SetColor(mEditVariableName == bevelDepthNameB ? (Palette.HiLighted) : (Palette.Selected));
                Render.Impl.EnableLineDrawState(RenderConst.LineDrawState.Stipple);
                Render.Impl.DrawLine2d(new Vector2(lineOffs, points[3].Y), points[3]);
                Render.Impl.DrawLine2d(new Vector2(lineOffs, points[4].Y), points[4]);
                Render.Impl.DisableLineDrawState(RenderConst.LineDrawState.Stipple);
                Render.Impl.DrawLine2d(new Vector2(lineOffs, points[3].Y), new Vector2(lineOffs, points[4].Y));
            }

            Render.Impl.SetColor(Color.Black);
            Render.Impl.PopScreenSpace();
            Render.Impl.SetLightingEnabled(true);
            Render.Impl.SetCullFace(TALLENEX.Shared.Graphics3D.RenderConst.CullFace.BackFace);
            Render.Impl.SetDepthFunction(RenderConst.Function.Less);
        }

        /// <summary>
        /// Draws a leader line with a cone arrowhead from a point on the variable's edge out to its
        /// label. It loops over the pattern's diagram components, stopping after the first one for
        /// bevel variables.
        /// </summary>
        private void DrawLocationVariable(string label, CopeVariable copeVar, CopeEdgeComponent.Component componentType, double pointLabelDistance, double distanceAlongEdge, FaceType attachLabelToface, FaceType oppositeVarFace, Color color)
        {
            #region draw a line to indicate distance from faces
            PieceView pieceView = copeVar.Cope.PieceView;
            FaceType face1 = copeVar.AllAssociatedFaces[0];
            CopeSide copeSide = copeVar.CopeSide;
            CopeSpan span = copeVar.Pattern.CopePattern.ProfilePatterns[face1].Span;
            Vector3 innerPoint = Vector3.Zero;
            Vector3 outerPoint = innerPoint;
            Vector3 inner = innerPoint;
            Vector3 outer = innerPoint;
            Vector3 end1 = innerPoint;
            Vector3 end2 = innerPoint;
            bool isBevelLabel = componentType == CopeEdgeComponent.Component.BevelAngleA || componentType == CopeEdgeComponent.Component.BevelAngleB ||
                                componentType == CopeEdgeComponent.Component.BevelDepthA || componentType == CopeEdgeComponent.Component.BevelDepthB;

            double textHorzOfs = 0;
            double innerLabelDist = pointLabelDistance;
            double outerLabelDist = pointLabelDistance;
            // Passed as the depth argument when placing the label end, so the label end sits that
            // far off the face plane.
            double lineHorzOfs = -innerLabelDist;
            for (int index = 0; index < copeVar.Pattern.DiagramComponents.Length; index++)
            {
                #region draw for each diagram component
                // Bevel labels use only their first diagram component.
                if (isBevelLabel && index > 0) return;
                string locMeasure = copeVar.Pattern.DiagramComponents[index];
                bool isOpposite = attachLabelToface == oppositeVarFace;
                CopeEdgeComponent vertex1 = copeVar.EdgeComponents[locMeasure];
                // Components with no associated edge draw nothing.
                Edge2D edge = vertex1.FindAssociatedEdge(isOpposite);
                if (edge != null)
                {
                    // The edge is cloned before reversing so the cope's own edge is left
                    // unchanged.
                    if (Cope.CopeEdgesReversed(attachLabelToface, copeVar.CopeSide))
                    {
                        edge = edge.Clone();
                        edge.Reverse();
                    }
                    // The fraction is measured along the edge; callers pass 0.5, the midpoint.
                    Vector2 endPoint = edge.GetPositionAlongEdge(distanceAlongEdge);
                    // The label leans diagonally from the edge. Left and right sides flip X for
                    // the right side and flip Y by span, in opposite senses on the opposite face;
                    // top and bottom sides flip X except on the bottom flange and rear web.
                    Vector2 labelOrientation = new Vector2(1, 0.5);
                    if (Cope.LeftRightSides.Contains(copeSide))
                    {
                        if (copeSide == CopeSide.Right)
                            labelOrientation.X = -labelOrientation.X;
                        if ((isOpposite))
                        {
                            if (span != CopeSpan.Bot)
                                labelOrientation.Y = -labelOrientation.Y;
                        }
                        else
                        {
                            if (span == CopeSpan.Bot)
                                labelOrientation.Y = -labelOrientation.Y;
                        }
                    }
                    else
                    {
                        if (attachLabelToface == FaceType.BotFlange ||
                            attachLabelToface == FaceType.WebRear)
                        {
                        }
                        else
                        {
                            labelOrientation.X = -labelOrientation.X;
                        }
                    }
                    // The edge point is the end point itself because the text offset is 0, and
                    // inner and outer coincide because both use the same distance. For example end
                    // point (100, 50), distance 60 and orientation (-1, 0.5) give (40, 80).
                    Vector2 edgePoint = endPoint + textHorzOfs * labelOrientation;
                    Vector2 innerPos = endPoint + innerLabelDist * labelOrientation;
                    Vector2 outerPos = endPoint + outerLabelDist * labelOrientation;
                    end1 = pieceView.SolidModel.TransformPosProfile2DToWorld3D(attachLabelToface, edgePoint);
                    inner = pieceView.SolidModel.TransformPosProfile2DToWorld3D(attachLabelToface, innerPos, lineHorzOfs);
                    outer = pieceView.SolidModel.TransformPosProfile2DToWorld3D(attachLabelToface, outerPos, lineHorzOfs);
                    end1 = PieceTransformations.StandardPieceRotation * end1;
                    inner = PieceTransformations.StandardPieceRotation * inner;
                    outer = PieceTransformations.StandardPieceRotation * outer;
                    Render.Impl.DrawLine3d(end1, inner);
                    // The arrowhead is a tenth of the leader long and a twentieth wide, placed at
                    // the edge end and pointing back towards it.
                    Vector3 lineNormal = (inner - end1).GetNormalizedCopy();
                    double lineLength = (inner - end1).Length();
                    double arrowLength = lineLength * 0.1;
                    double arrowWidth = lineLength * 0.05;
                    Render.Impl.DrawCone(end1 + (lineNormal * arrowLength), -lineNormal, arrowLength, arrowWidth, color);

                    DrawLabelText(label, outer, end1, inner);
                }
                #endregion
            }
            #endregion
        }

        /// <summary>
        /// Draws a stippled-extension dimension line for a length variable, parallel to the
        /// measured axis and offset from the profile, with the variable name placed beside it.
        /// </summary>
        private void DrawSpanVariable(CopeVariable copeVar, CopeEdgeComponent.Component componentType, double lengthLabelDistance, FaceType attachLabelToface, FaceType oppositeVarFace, Color color)
        {
            #region draw a line to indicate distance from faces
            PieceView pieceView = copeVar.Cope.PieceView;
            FaceType face1 = copeVar.AllAssociatedFaces[0];
            CopeSide copeSide = copeVar.CopeSide;
            CopeSpan span = copeVar.Pattern.CopePattern.ProfilePatterns[face1].Span;
            Vector3 innerPoint = Vector3.Zero;
            Vector3 outerPoint = innerPoint;
            Vector3 inner = innerPoint;
            Vector3 outer = innerPoint;
            Vector3 end1 = innerPoint;
            Vector3 end2 = innerPoint;
            bool isOpposite = attachLabelToface == oppositeVarFace;
            // Each stagger step pushes the line out by one more label distance. For example index
            // 1 and a base of 60 give 120.
            double staggerOffset = copeVar.Pattern.LabelStaggerIndex * GetMaxDiagramLabelDistanceFromPiece();
            lengthLabelDistance += staggerOffset;
            Vector2[] bounds;
            copeVar.GetDiagramComponentBounds(out bounds);
            Vector2 centre = (bounds[0] + bounds[1]) * 0.5;
            Vector2 size = pieceView.GetProfileView(attachLabelToface).ProfileSize;
            double plateDepth = pieceView.GetProfileView(attachLabelToface).PlateDepth;
            // Line Y vectors measure along Y with labels offset towards -X; every other span
            // measures along X with labels towards -Y.
            Vector2 direction = componentType == CopeEdgeComponent.Component.LineYVector ? Vector2.YAxis : Vector2.XAxis;
            Vector2 LabelOrientation = componentType == CopeEdgeComponent.Component.LineYVector ? -Vector2.XAxis : -Vector2.YAxis;
            double lineHorzOfs = lengthLabelDistance;
            double labelOffset = lengthLabelDistance;
            double textHorzOffset = 0;
            double textDepthOffset = 0;
            Vector2[] extensions = { new Vector2(0, 0), new Vector2(0, 0) };
            // A span is treated as vertical when its bounds have no extent along the measured
            // axis, or, when the pattern has no bounds components, when no associated edge runs
            // positively along that axis by more than 0.0001.
            bool isVertical = false;
            if (direction == Vector2.XAxis)
            {
                if (copeVar.Pattern.BoundsComponents != null)
                {
                    isVertical = bounds[1].X - bounds[0].X == 0;
                }
                else
                {
                    isVertical = true;

                    foreach (string locMeasure in copeVar.Pattern.DiagramComponents)
                    {
                        CopeEdgeComponent vertex1 = copeVar.EdgeComponents[locMeasure];
                        Edge2D edge = vertex1.FindAssociatedEdge(false);
                        if (edge != null && edge.DirectionVector.X > 0.0001)
                            isVertical = false;
                    }
                }
            }
            else
            {
                if (copeVar.Pattern.BoundsComponents != null)
                {
                    isVertical = bounds[1].Y - bounds[0].Y == 0;
                }
                else
                {
                    isVertical = true;
                    foreach (string locMeasure in copeVar.Pattern.DiagramComponents)
                    {
                        CopeEdgeComponent vertex1 = copeVar.EdgeComponents[locMeasure];
                        Edge2D edge = vertex1.FindAssociatedEdge(false);
                        if (edge != null && edge.DirectionVector.Y > 0.0001 )
                            isVertical = false;
                    }
                }
            }
            // Vertical spans are widened by a ten-thousandth of the piece length at each end so
            // their bounds are not degenerate. For example a length of 6000 gives plus and minus
            // 0.6.
            if (isVertical)
            {
                double edgeLength = copeVar.Cope.PieceView.PieceLength / 10000.0;
                if (direction == Vector2.XAxis)
                {
                    extensions[0].X = -edgeLength;
                    extensions[1].X = edgeLength;
                }
                else
                {
                    extensions[0].Y = -edgeLength;
                    extensions[1].Y = edgeLength;
                }
            }
            bounds[0] += extensions[0];
            bounds[1] += extensions[1];
            // On left and right sides, X-offset labels flip for the right side, and Y-offset
            // labels flip for bottom spans or when the span's centre is in the upper part of the
            // profile. Flipping to the positive side adds the profile's size so the line clears
            // it.
            if (Cope.LeftRightSides.Contains(copeSide))
            {
                if (LabelOrientation.X != 0)
                {
                    if (copeSide == CopeSide.Right)
                    {
                        LabelOrientation.X = -LabelOrientation.X;
                        textHorzOffset = LabelOrientation.X < 0 ? 0 : pieceView.GetProfileView(attachLabelToface).ProfileSize.X;
                    }
                }
                else
                {
                    // Midpoint height as a fraction of the profile height. For example bounds Y
                    // 200 to 300 in a 400 profile give 0.625, which is above 0.6 and flips the
                    // label upwards.
                    double yOfs = (bounds[0].Y + bounds[1].Y) / size.Y * 0.5;
                    if (span == CopeSpan.Bot || yOfs > 0.6)
                    {
                        LabelOrientation.Y = -LabelOrientation.Y;
                        textHorzOffset = LabelOrientation.Y < 0 ? 0 : pieceView.GetProfileView(attachLabelToface).ProfileSize.Y;
                    }
                }
            }
            else
            {
                // On top and bottom sides, X-offset labels are measured from the span's start with
                // a depth offset of -1; Y-offset labels flip by the profile side on flanges and by
                // a bottom cope side elsewhere, and tees and angles use the cope side on the top
                // flange.
                if (LabelOrientation.X != 0)
                {
                    textHorzOffset = -bounds[0].X;
                    textDepthOffset = -1;
                }
                else
                {
                    bool flippedSide = false;
                    ProfileSide profileSide = Cope.CopeSideToProfileSide(attachLabelToface, copeSide);
                    if (attachLabelToface == FaceType.TopFlange || attachLabelToface == FaceType.BotFlange)
                        flippedSide = profileSide == ProfileSide.Bot;
                    else
                        flippedSide = copeSide == CopeSide.Bot;

                    if (pieceView.OriginalPiece.IsATee())
                    {
                        if (attachLabelToface == FaceType.TopFlange)
                            flippedSide = copeSide == CopeSide.Bot;
                    }
                    else if (pieceView.OriginalPiece.IsAAngle())
                    {
                        if (attachLabelToface == FaceType.TopFlange)
                            flippedSide = copeSide == CopeSide.Bot;
                    }

                    if (flippedSide)
                    {
                        LabelOrientation.Y = -LabelOrientation.Y;
                        textHorzOffset = LabelOrientation.Y < 0 ? 0 : pieceView.GetProfileView(attachLabelToface).ProfileSize.Y;
                    }
                }
            }
            // The flip offset moves both the line and its text.
            labelOffset += textHorzOffset;
            lineHorzOfs += textHorzOffset;
            // Extension lines start from the low bounds corner when the label points negative and
            // from the high corner otherwise.
            Vector2 surfacePos = LabelOrientation.X < 0 || LabelOrientation.Y < 0 ? bounds[0] : bounds[1];
            // ScaleVector2 keeps only the measured coordinate before the offset is added. For
            // example bounds (20, 10) to (80, 40), direction X, orientation -Y and offset 60 give
            // (20, -60) and (80, -60).
            Vector2 end1Prj = ScaleVector2(bounds[0], direction) + (labelOffset * LabelOrientation);
            Vector2 end2Prj = ScaleVector2(bounds[1], direction) + (labelOffset * LabelOrientation);
            // Each extension line runs from its projected end to the point the variable finds
            // along -LabelOrientation within its components.
            Vector2 end1Pos = copeVar.FindNearestIntersectionOfLabelEndWithComponents(direction, end1Prj, surfacePos, -LabelOrientation, extensions);
            Vector2 end2Pos = copeVar.FindNearestIntersectionOfLabelEndWithComponents(direction, end2Prj, surfacePos, -LabelOrientation, extensions);
            Vector2 textPos = ScaleVector2(centre, direction) + (lineHorzOfs * LabelOrientation);
            // Labels on the opposite face are mirrored top to bottom about the profile height.
            if (isOpposite)
            {
                end1Pos.Y = (size.Y) - end1Pos.Y;
                end1Prj.Y = (size.Y) - end1Prj.Y;
                end2Pos.Y = (size.Y) - end2Pos.Y;
                end2Prj.Y = (size.Y) - end2Prj.Y;
                textPos.Y = (size.Y) - textPos.Y;
            }
            // inner and outer are the surface ends of the extension lines; end1 and end2 are the
            // ends of the dimension line itself.
            inner = pieceView.SolidModel.TransformPosProfile2DToWorld3D(attachLabelToface, end1Pos);
            inner = PieceTransformations.StandardPieceRotation * inner;
            end1 = pieceView.SolidModel.TransformPosProfile2DToWorld3D(attachLabelToface, end1Prj);
            end1 = PieceTransformations.StandardPieceRotation * end1;
            end2 = pieceView.SolidModel.TransformPosProfile2DToWorld3D(attachLabelToface, end2Prj);
            end2 = PieceTransformations.StandardPieceRotation * end2;
            outer = pieceView.SolidModel.TransformPosProfile2DToWorld3D(attachLabelToface, end2Pos);
            outer = PieceTransformations.StandardPieceRotation * outer;
            Vector3 textPos3D = pieceView.SolidModel.TransformPosProfile2DToWorld3D(attachLabelToface, textPos, textDepthOffset);
            textPos3D = PieceTransformations.StandardPieceRotation * textPos3D;
            #region Linear
            // Extension lines are stippled and the dimension line is solid at 2 pixels; the width
            // goes back to 1 afterwards.
            Render.Impl.EnableLineDrawState(RenderConst.LineDrawState.Stipple);
            Render.Impl.DrawLine3d(inner, end1);
            Render.Impl.DrawLine3d(end2, outer);
            Render.Impl.SetLineWidth(2);
            Render.Impl.DisableLineDrawState(RenderConst.LineDrawState.Stipple);
            Render.Impl.DrawLine3d(end1, end2);
            Render.Impl.SetLineWidth(1);
            string variableName = copeVar.Name;
            #endregion
            // The name is nudged along the first extension line's direction so it does not sit on
            // the dimension line.
            DrawLabelText(variableName, textPos3D, inner, end1);
            #endregion
        }

        /// <summary>
        /// Draws the label at the given position, shifted along outer minus inner by 40 percent of
        /// the text height. The shift is converted from pixels to world units with the ratio of the
        /// segment's world length to its screen length. For example 100 world units over 50 pixels
        /// gives 2, so a 14-pixel text moves 11.2 units.
        /// </summary>
        private void DrawLabelText(string labelText, Vector3 textPos3D, Vector3 innerPoint3D, Vector3 outerPoint3D)
        {
            Rectangle textRectangle = Render.Impl.GetTextRectangle(textPos3D, labelText, FontManager.HorizontalAlignment.Centre, FontManager.VerticalAlignment.Centre);
            Vector2 textSize = new Vector2(textRectangle.Width, textRectangle.Height);
            System.Drawing.Point innerPoint = Render.Impl.GetClientPosition(innerPoint3D);
            System.Drawing.Point outerPoint = Render.Impl.GetClientPosition(outerPoint3D);
            Vector2 ip = new Vector2(innerPoint.X, innerPoint.Y);
            Vector2 op = new Vector2(outerPoint.X, outerPoint.Y);
            Vector3 dir = outerPoint3D - innerPoint3D;
            Vector2 dir2 = op - ip;
            double length = dir.Length();
            double length2 = dir2.Length();
            double mag = 1;
            // A segment with zero length in either space keeps a ratio of 1.
            if (length2 != 0 && length != 0)
                mag = length / length2;
            textPos3D = textPos3D + (dir.GetNormalizedCopy() * ((textSize.Y * 0.4) * mag));
            Render.Impl.DrawText(textPos3D, labelText, Render.TextType.Standard, FontManager.HorizontalAlignment.Centre, FontManager.VerticalAlignment.Centre);
        }

        /// <summary>
        /// Multiplies component by component; with a unit axis this keeps one coordinate and zeroes
        /// the other.
        /// </summary>
        private Vector2 ScaleVector2(Vector2 a, Vector2 b)
        {
            return new Vector2(a.X * b.X, a.Y * b.Y);
        }

        /// <summary>
        /// Reads the vector's X when the axis has an X component, otherwise its Y.
        /// </summary>
        private double ComponentValue(Vector2 vector, Vector2 axis)
        {
            return axis.X != 0 ? vector.X : vector.Y;
        }

        #region Uncut solid box
        /// <summary>
        /// Draws the uncut piece box as a translucent solid with outline, and only when there are
        /// renderable plates. The depth buffer is cleared to 0 and tested with Greater for the box,
        /// then states are reset and depth is cleared again so the solids drawn next are unaffected
        /// by it.
        /// </summary>
        private void DrawUncutSolidBounds(TALLENEX.Shared.Geometry.Matrix4 transform)
        {
            CamSolids camSolids = mCamControl.SolidUpdater;
            PieceView pieceView = mCamControl.PieceView;
            if (camSolids != null && pieceView != null)
            {
                List<CamSolids.RenderablePlate> renderablePlates = camSolids.RendrablePlates;

                if (renderablePlates != null && renderablePlates.Count > 0)
                {
                    #region Draw the overall dimensions solid

                    Render.Impl.SetLightingEnabled(false);
                    Render.Impl.SetDepthFunction(RenderConst.Function.Greater);
                    Render.Impl.SetClearDepth(0);
                    Render.Impl.ClearBuffer(RenderConst.DrawBufferBit.Depth);
                    TALLENEX.Shared.Geometry.Box b = pieceView.SolidModel.UnCutBounds;
                    b = b.GetTransformedBox(transform);
                    Render.Impl.DrawBoxSolid(b, Color.FromArgb(128, Palette.RemovedMaterialFill));
                    Render.Impl.DrawBoxOutline(b, Color.FromArgb(128, Palette.RemovedMaterialEdges));

                    Render.Impl.ResetRenderStates();
                    Render.Impl.ClearBuffer(RenderConst.DrawBufferBit.Depth);

                    #endregion
                }
            }
        }
        #endregion

        /// <summary>
        /// Draws the scribes of every visible plate as thick, mostly transparent lines, each plate
        /// pushed back with a negative Z offset around its bounding box centre so the scribes stay
        /// on its surface.
        /// </summary>
        private void DrawScribes(TALLENEX.Shared.Geometry.Matrix4 transform)
        {
            CamSolids camSolids = mCamControl.SolidUpdater;
            if (camSolids != null)
            {
                List<CamSolids.RenderablePlate> renderablePlates = camSolids.RendrablePlates;
                if (renderablePlates != null)
                {
                    Render.Impl.SetLineWidth(3);
                    Render.Impl.SetBlendMode(RenderConst.BlendMode.Transparency);
                    for (int i = 0; i < renderablePlates.Count; i++)
                    {
                        if (renderablePlates[i].Visible)
                        {
                            RenderableSolid renderableSolid = renderablePlates[i].RenderableSolid;
                            Render.Impl.SetZOffset(RenderConst.ZOffset.Negative, renderableSolid.GetBoundingBox(transform).Centre);
                            foreach (Scribe s in renderablePlates[i].Scribes)
                            {
                                DrawScribe(renderablePlates[i].PieceView, s, transform, Color.FromArgb(24, Palette.Scribe));
                            }
                        }
                    }
                    Render.Impl.SetBlendMode(RenderConst.BlendMode.Off);
                    Render.Impl.SetLineWidth(1);
                }
            }
        }

        /// <summary>
        /// Draws one scribe slightly off its face: each part's text as vector text within a box,
        /// then its contour as a tessellated polyline.
        /// </summary>
        private void DrawScribe(PieceView pieceView, Scribe scribe, TALLENEX.Shared.Geometry.Matrix4 transform, Color color)
        {
            double ofs = -0.02;
            foreach (var part in scribe.Parts)
            {
                Render.Impl.SetColor(color);
                // Text with a null or empty name, or a name starting with "$", is not drawn.
                if (part.Text != null && !string.IsNullOrEmpty(part.Text.Name) && !part.Text.Name.StartsWith("$"))
                {
                    // Builds a 2D rotation from the text angle in degrees and rotates the text's X
                    // and down axes with it.
                    double angle = part.Text.Angle * (Math.PI / 180);
                    double sin = Math.Sin(angle);
                    double cos = Math.Cos(angle);
                    Matrix2 rotationMat = Matrix2.Identity;
                    rotationMat.M11 = cos;
                    rotationMat.M21 = -sin;
                    rotationMat.M12 = sin;
                    rotationMat.M22 = cos;
                    Vector2 xAxis = rotationMat * Vector2.XAxis;
                    Vector2 negZAxis = rotationMat * -Vector2.YAxis;
                    // Each character is given half the text height in both width and height. For
                    // example "A12" with height 10 gives a 15 by 5 box, placed from the position
                    // shifted by the rotated half-width and full height.
                    double charHeight = part.Text.Height * 0.5;
                    Vector2 size = new Vector2(charHeight * part.Text.Name.Length, charHeight);
                    Vector2 half = rotationMat * new Vector2((size.X * 0.5), size.Y * 1);
                    Vector3 pos = transform * pieceView.SolidModel.TransformPosProfile2DToWorld3D(part.Face, part.Text.Position + half, ofs);
                    Vector3 x2 = transform * pieceView.SolidModel.TransformVectorProfile2DToWorld3D(part.Face, xAxis);
                    Vector3 z2 = transform * pieceView.SolidModel.TransformVectorProfile2DToWorld3D(part.Face, negZAxis);
                    Render.Impl.DrawVectorTextWithinBounds(part.Text.Name, color, pos, size, x2, z2);
                }
                // Contours are placed on the scribe's face, while text uses the part's face.
                if (part.Contour.Edges.Count > 0)
                {
                    var tp = part.Contour.GetTessellatedPoints();
                    var points = tp.Select(x => new Vector2(((float)x.X), ((float)x.Y))).ToArray();
                    var points3d = new List<Vector3>();
                    for (int i = 0; i < points.Length; i++)
                        points3d.Add(transform * pieceView.SolidModel.TransformPosProfile2DToWorld3D(scribe.Face, points[i], ofs));
                    Render.Impl.BeginPrimitive(RenderConst.PrimitiveType.PRMTV_POLYLINE);
                    for (int i = 0; i < points3d.Count; i++)
                        Render.Impl.Vertex3(points3d[i]);
                    Render.Impl.EndPrimitive();
                }
            }
        }

        #region Faces

        /// <summary>
        /// Draws the face solids in two passes: lit fills pushed slightly forward, then unlit
        /// outlines pulled back. Each plate's face type is pushed as a pick name in the first pass,
        /// so picks can tell faces apart.
        /// </summary>
        private void DrawFaceSolids(TALLENEX.Shared.Geometry.Matrix4 transform)
        {
            CamSolids camSolids = mCamControl.SolidUpdater;
            if (camSolids != null)
            {
                List<CamSolids.RenderablePlate> renderablePlates = camSolids.RendrablePlates;
                if (renderablePlates != null && renderablePlates.Count > 0)
                {
                    Render.Impl.SetLightingEnabled(true);
                    Color fillColor = Palette.PieceFill;

                    for (int i = 0; i < renderablePlates.Count; i++)
                    {
                        // The name is pushed and popped for every plate, visible or not, so the
                        // name stack stays balanced.
                        Render.Impl.PushName((uint)renderablePlates[i].FaceType);
                        if (renderablePlates[i].Visible)
                        {
                            RenderableSolid renderableSolid = renderablePlates[i].RenderableSolid;
                            Render.Impl.SetZOffset(RenderConst.ZOffset.Forward, renderableSolid.GetBoundingBox(transform).Centre);
                            renderableSolid.Draw(transform, fillColor, Color.Empty);
                        }
                        Render.Impl.PopName();
                    }
                    Render.Impl.SetLightingEnabled(false);
                    // Outlines are black when no cope is selected and dark grey when one is.
                    Color lineColor = mCamControl.PieceView.Cope.SelectedParameters == null ? Color.Black : Color.DarkGray;
                    Render.Impl.SetLineWidth(1);
                    for (int i = 0; i < renderablePlates.Count; i++)
                    {
                        if (renderablePlates[i].Visible)
                        {
                            RenderableSolid renderableSolid = renderablePlates[i].RenderableSolid;
                            Render.Impl.SetZOffset(RenderConst.ZOffset.Negative, renderableSolid.GetBoundingBox(transform).Centre);
                            renderableSolid.Draw(transform, Color.Empty, lineColor);
                        }
                    }
                }
            }
        }
        #endregion
        #endregion
        #endregion

        #region Cope Edit Events

        /// <summary>
        /// Switches to ISO only when the button becomes checked; unchecking it, as
        /// CAM3DView_MouseDown does, changes nothing.
        /// </summary>
        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox check = sender as CheckBox;
            if (check != null)
            {
                if (check.Checked)
                {
                    SetDiagramViewMode(DiagramViewMode.ISO);
                }
            }
        }

        /// <summary>
        /// Switches to PLAN only when the button becomes checked.
        /// </summary>
        private void checkBox2_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox check = sender as CheckBox;
            if (check != null)
            {
                if (check.Checked)
                {
                    SetDiagramViewMode(DiagramViewMode.PLAN);
                }
            }
        }

        private void acUltraCheckBox1_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void mCopeTypeComboEditor_ValueChanged(object sender, EventArgs e)
        {

        }
        #endregion

        #region Double-image Fix attempts

        private void splitContainer1_Panel1_Paint(object sender, PaintEventArgs e)
        {

        }

        private void RatholeNotch_CheckedChanged(object sender, EventArgs e)
        {

        }

        #region Pattern-Dependent Functionality

        /// <summary>
        /// Switches the selected square notch cope between its rathole and plain variant when the rathole
        /// checkbox changes, keeping the cope's variable values.
        /// </summary>
        private void RatholeNotch_CheckedStateChanged(object sender, EventArgs e)
        {
            // Nothing happens without a PieceView and selected cope parameters, or when the
            // selected pattern is not a square notch.
            if (mCamControl.PieceView != null && mCamControl.PieceView.Cope.SelectedParameters != null)
            {
                //Declared variables
                PieceView pieceView = mCamControl.PieceView;
                Cope cope = mCamControl.PieceView.Cope;
                CopeParameters copeParam = cope.SelectedParameters;
                CopePattern pattern = cope.SelectedPattern;
                CopeSide side = copeParam.CopeSide;
                FaceType face = cope.SelectedFace;
                if (pattern != null && copeParam != null && pattern.IsNotchSquarePattern())
                {
                   
                    // The current variant is read from the pattern ID containing "Rathole", and
                    // the requested one from the checkbox.
                    bool isCurrentPatternRathole = pattern.ID.Contains("Rathole");
                    bool isRequiredPatternRathole = mRatholeNotch.Checked;

                    // Acts only when they differ, so setting the checkbox to match the current
                    // pattern, as UpdateSelectedObject does, is ignored.
                    if (isCurrentPatternRathole != isRequiredPatternRathole)
                    {

                        // Collection of variable name, value pairs for the currently selected cope
                        Dictionary<string, double> variables = new Dictionary<string, double>();
                        //The middle origin of the cope is stored, so that it can be re-applied after applying none-cope.
                        Vector2 copeMidOrigin = copeParam.MidOrigin;
                        // Every variable's value and the mid origin are saved before the cope is
                        // replaced, so they can be reapplied to the new pattern.
                        foreach (var variable in copeParam.Variables.Values)
                            variables.Add(variable.Name, variable.Value);

                        // On a top/bot side the notch cope is first replaced by a none-cope, which is then
                        // selected so the new pattern can be applied in its place.

                        //Check the side of the cope to detect if its a top/bot cope
                        bool isTopBotSide = Cope.TopBotSides.Contains(side);

                        // Set when the none-cope that replaced the notch has been found and selected
                        bool isNoneCopeOppositeSide = false;

                        //If the cope is a top/bot cope...
                        if (isTopBotSide)
                        {
                            // Store the original midfeather cope position
                            Vector2 midfeatherPosition = copeParam.MidOrigin;

                            // Prepare the View to process new Cope edits
                            cope.PrepareToEdit();

                            // Remove the Cope parameters from profile parameters list
                            cope.GetSideParameters(side).CopeParameters.Remove(copeParam);              

                            // Build a new none-cope pattern to replace the removed midfeather/notch cope
                            // This action will automatically add it back to the ProfileParameters list
                            cope.GetSideParameters(side).CopeParameters.First().RebuildMidCopeSequence(true);

                            // Update Cope parameters
                            cope.ResolveEdits(false);

                            // Find the none-cope that occupies the removed mid-notch position
                            double offset = -1;
                            // Picks the none-cut cope on this side with the largest mid origin X
                            // still left of the old notch. For example with the notch at 500 and
                            // none-copes at 120, 480 and 700, the one at 480 is chosen.
                            CopeParameters potentialNonePattern = null;
                            var notchedCopes = cope.GetSideParameters(side).CopeParameters;
                            foreach (CopeParameters param in notchedCopes)
                            {
                                if (param.Pattern.IsNoneCutPattern() && // Found a none-cope pattern
                                    param.MidOrigin.X < copeMidOrigin.X &&
                                    (param.MidOrigin.X > offset))
                                {
                                    potentialNonePattern = param;
                                    offset = param.MidOrigin.X;
                                }
                            }

                            if (potentialNonePattern != null)
                            {
                                // Setup cope
                                cope.SetSelection(side, face, CopeSpan.Mid, potentialNonePattern.UID);                             

                           
                                // The copes are redrawn and this control refreshed so the
                                // none-cope is the selected cope when the new pattern is applied.
                                pieceView.RefreshCopes(null);
                                // Force re-draw
                                UpdateSelectedObject();
                                // Lets the top and bottom path go on to apply the new pattern
                                // below.
                                isNoneCopeOppositeSide = true;

                            }
                            else
                            {
                                // By this point the notch has already been removed from the side's
                                // parameters.
                                throw new Exception("RatholeNotch_CheckedStateChanged: Could not find none cope the occupies removed mid-notch position");
                            }
                        }

                        // Left and right copes switch pattern directly; top and bottom copes only
                        // after their none-cope has been selected.
                        if (!isTopBotSide || isNoneCopeOppositeSide)
                        {
                            int newId = -1;

                            string newName;
                            if (isRequiredPatternRathole)
                            {
                                // The ID is switched by text replacement of the NotchSquare part,
                                // applied as a program edit; -1 comes back when no pattern was
                                // applied.
                                newName = pattern.ID.Replace("NotchSquare", "NotchSquareRathole");
                                newId = ApplyPatternFromID(newName, false, true);
                            }
                            else
                            {
                                newName = pattern.ID.Replace("NotchSquareRathole", "NotchSquare");
                                newId = ApplyPatternFromID(newName, false, true);
                            }

                            // A UID of -1 or an unknown UID leaves newParam null and skips
                            // restoring values.
                            CopeParameters newParam = newId == -1 ? null : cope.GetParametersWithUID(newId);
                            if (newParam != null)
                            {
                                #region Midfeather placement

                                // Set new pattern mid position
                                if (isTopBotSide)
                                    newParam.SetMidPlacement(copeMidOrigin.X, insertNewNonePatternsBetweenCopes: true);

                                #endregion

                                // First pass sets each variable the new pattern shares to zero,
                                // applying and resolving after each one, before the saved values
                                // go back in.
                                foreach (var item in variables)
                                {
                                    string key = item.Key;
                                    double value = item.Value;
                                    // Check that this pattern supports the variable
                                    if (newParam.Variables.ContainsKey(key))
                                    {
                                        // Prepare the View to process new Cope edits
                                        cope.PrepareToEdit();

                                        // Set the variable - first settting it to zero to avoid the scenario where the value given to key is beyond the min/max range allowed for that parameter
                                        newParam.Variables[key].SetValue(0);

                                        // Reapply variables to the cope
                                        newParam.ApplyVariablesToPiece();

                                        // Update the Cope parameters
                                        cope.ResolveEdits(true);
                                    }
                                }

                                // Second pass restores the saved values for the shared variables,
                                // again applying and resolving one at a time; variables the new
                                // pattern lacks are dropped.
                                foreach (var item in variables)
                                {
                                    string key = item.Key;
                                    double value = item.Value;
                                    // Check that this pattern supports the variable
                                    if (newParam.Variables.ContainsKey(key))
                                    {
                                        // Prepare the View to process new Cope edits
                                        cope.PrepareToEdit();

                                        // Set the variable
                                        newParam.Variables[key].SetValue(value);

                                        // Reapply variables to the cope
                                        newParam.ApplyVariablesToPiece();

                                        // Update the Cope parameters
                                        cope.ResolveEdits(true);
                                    }
                                }
                                // Redraws the copes, updates the properties panel, flags the 2D
                                // view and solids for regeneration, and refreshes this control.
                                mCamControl.PieceView.RefreshCopes(null);
                                mCamControl.CamPropertiesControl.UpdateSelectedObject();
                                mCamControl.Invalidate2DAndFlagSolidsForRegeneration();
                                UpdateSelectedObject();
                            }
                        }
                    }
                }
            }
        }

        #region Change Cope Type
        /// <summary>
        /// Applies a pattern to the selected cope and returns its new UID, or -1 when nothing was
        /// applied. On success the properties panel is updated, and with refreshView this control
        /// and the copes are refreshed too.
        /// </summary>
        private int ApplyPatternFromID(string newPatternId, bool isUserEdit, bool refreshView = true)
        {
            int newUID = -1;
            if (mCamControl != null)
            {
                PieceView pieceView = mCamControl.PieceView;
                if (pieceView != null)
                {
                    newUID = pieceView.ApplyNewPatternToSelectedCope(newPatternId, isUserEdit);
                    if (newUID != -1)
                    {
                        mCamControl.CamPropertiesControl.UpdateSelectedObject();
                        if (refreshView)
                        {
                            UpdateSelectedObject();
                            pieceView.RefreshCopes(mCamControl);
                        }
                    }
                }
            }
            return newUID;
        }

        #endregion
        #endregion
        #endregion


        #region Batch Operations

        private void checkBox2_CheckedChanged_1(object sender, EventArgs e)
        {

        }

        private void mBatchActionLabel_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Opens the batch form filled from the current operation; the operation and caption are
        /// replaced only when the dialog returns OK.
        /// </summary>
        private void mBatchActionEditButton_Click(object sender, EventArgs e)
        {
            TALLENEX.Applications.Cam.Forms.BatchOperationForm batchForm = new TALLENEX.Applications.Cam.Forms.BatchOperationForm();
            if (mBatchOperation != null)
            {
                batchForm.PopulateFromBatchOperation(mBatchOperation);
            }
            if (batchForm.ShowDialog() == DialogResult.OK)
            {
                mBatchOperation = batchForm.CreateBatchOperation();
                UpdateBatchOperationTextFromBatchOperation();
            }
        }
        /// <summary>
        /// Runs the batch operation on the current piece, then restores the selection, refreshes
        /// every view and shows the log.
        /// </summary>
        private void mBatchActionRunButton_Click(object sender, EventArgs e)
        {
            if (mCamControl.PieceView != null)
            {
                // Run the batch operation
                FaceType copeFace = mCamControl.PieceView.Cope.SelectedFace;
                CopeSpan copeSpan = mCamControl.PieceView.Cope.SelectedSpan;
                CopeSide copeSide = mCamControl.PieceView.Cope.SelectedSide;
                CopePattern pattern = mCamControl.PieceView.Cope.SelectedPattern;

                List<Tuple<BatchProcessing.BatchProcessor.LogLevel, string>> results;
                // The results list is filled by the run and read below for the message.
                mBatchOperation.Process(out results, mCamControl.PieceView);

                // The selection is set again from the parameters now found for the same side, face
                // and span.
                ProfileParameters param = mCamControl.PieceView.Cope.GetParametersForFace(copeSide, copeFace, copeSpan);
                if (param != null)
                {
                    mCamControl.PieceView.Cope.SetSelection(copeSide, copeFace, copeSpan, param.CopeParameters.UID);
                }
                BatchProcessing.ActionType? actionFirst = null;

                if (mBatchOperation.Actions != null && mBatchOperation.Actions.Count > 0)
                    actionFirst = mBatchOperation.Actions.First<BatchProcessing.BatchAction>().ActionType;


                // Copes are detected again when the first action extends the centre, left or
                // right.
                if (actionFirst.HasValue)
                {
                    if (actionFirst.Value == BatchProcessing.ActionType.ExtendCentre ||
                        actionFirst.Value == BatchProcessing.ActionType.ExtendLeft ||
                        actionFirst.Value == BatchProcessing.ActionType.ExtendRight)
                        mCamControl.PieceView.ReDetectCopes();
                }


                // The properties panel, this control, the copes, the layout, the 2D view and the
                // solids are all refreshed after the run.
                mCamControl.CamPropertiesControl.UpdateSelectedObject();
                UpdateSelectedObject();
                mCamControl.PieceView.RefreshCopes(mCamControl);
                mCamControl.PieceView.RefreshLayout();
                mCamControl.Invalidate2DAndFlagSolidsForRegeneration();

                // Show log messages 
                string lastMessage = results.Count == 0 ? null : results[0].Item1.ToString() + ": " + results[0].Item2 + Environment.NewLine;
                for (int i = 1; i < results.Count; i++)
                {
                    var logResult = results[i];
                    lastMessage += logResult.Item1.ToString() + ": " + logResult.Item2 + Environment.NewLine;
                }
                // The results are shown as one "level: message" line each, and only when there was
                // at least one result.
                if (lastMessage != null)
                {
                    MessageBox.Show(lastMessage, CamViewerStrings.BatchOperationResultsCaption);
                }
            }
        }

        /// <summary>
        /// The group box caption ends with the operation's ToString text.
        /// </summary>
        private void UpdateBatchOperationTextFromBatchOperation()
        {
            mBatchActionGroupBox.Text = CamViewerStrings.BatchOperationsCaption + ": " + mBatchOperation.ToString();
        }
        #endregion
    }
}
