/*
 * Shows the holes of the current piece in an editable grid and keeps the grid, the HoleView
 * objects and the 2D view in step. PopulateGrid builds a fresh UltraDataSource, and each row
 * carries its HoleView in Tag. A cell edit goes through DataSource_CellDataUpdated into the hole;
 * the row is then rewritten from the hole, and OnValueChanged refreshes the piece, saves state and
 * recolours clashing rows. Selection flows both ways between grid and 2D view, and
 * mSelectionChanging stops each side from echoing the other. CamControl must be assigned before
 * OnLoad, or no CamControl events are wired and the grid is not filled on load.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.Linq;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinDataSource;
using TALLENEX.Shared.Geometry;
using TALLENEX.Shared.Utility;
using TALLENEX.Shared.Controls;
using Infragistics.Win.UltraWinToolbars;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;

namespace TALLENEX.Applications.Cam.Controls
{
    public class HolesViewControl : ACGridOptionsControl
    {
        #region HoleColumn enum

        /// <summary>
        /// The first ten members follow the order in which PopulateGrid adds its ten columns, so
        /// casting a member to int gives that column's index.
        /// </summary>
        public enum HoleColumn
        {
            FaceType,
            HoleType,
            Diameter,
            X,
            Y,
            SlotEndX,
            SlotEndY,
            SlotLength,
            SlotHeight,
            SlotAngle,
            RearSide
        }

        #endregion

        #region Private member variables

        /// <summary>
        /// Supplies the PieceView whose holes are listed and raises the file, selection, move,
        /// delete and create events this control follows.
        /// </summary>
        private CamControl mCamControl;
        /// <summary>
        /// Re-entrancy guard, set while selection is pushed from grid to 2D view or back, and while
        /// PopulateGrid rebinds the grid. A handler that finds it set returns at once, so the two
        /// sides do not keep re-triggering each other.
        /// </summary>
        private bool mSelectionChanging;
        private TALLENEX.Shared.Controls.ACUltraGrid mHolesGrid;
        /// <summary>
        /// Editor given to Length columns only when the grid uses imperial units; it edits through
        /// mLengthEditControl and draws through mLengthControl, both via their LengthString
        /// property.
        /// </summary>
        private Infragistics.Win.UltraWinEditors.UltraControlContainerEditor mImperialControlContainer;
        private TALLENEX.Shared.Controls.ACLengthEditControl mLengthEditControl;
        private TALLENEX.Shared.Controls.ACLengthControl mLengthControl;

        #endregion

        #region Constructor/Destructor

        public HolesViewControl()
        {
            InitializeComponent();

            // Attached in the constructor, so it is already in place when PopulateGrid first binds
            // the columns.
            Grid.BeforeColumnHeaderLocalisation += HolesGrid_BeforeColumnHeaderLocalisation;
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Setting this only stores the reference; events are subscribed in OnLoad, so a value
        /// assigned after load is never wired up.
        /// </summary>
        public CamControl CamControl
        {
            get
            {
                return mCamControl;
            }
            set
            {
                mCamControl = value;
            }
        }

        public ACUltraGrid Grid
        {
            get
            {
                return mHolesGrid;
            }
        }

        /// <summary>
        /// Write-only. It passes the inverse to SetGridEditability, so ReadOnly = false can still
        /// leave the grid locked when ShouldBeReadOnly is true.
        /// </summary>
        public bool ReadOnly
        {
            set
            {
                SetGridEditability(!value);
            }
        }

        /// <summary>
        /// True in view-only mode or the limited version; it reads mCamControl, so that must be set
        /// before this is used.
        /// </summary>
        private bool ShouldBeReadOnly
        {
            get
            {
                return mCamControl.ViewOnlyMode || mCamControl.LimitedVersion;
            }
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// CamControl events are wired and the grid filled before the grid's own selection and
        /// activation handlers are attached, so the first fill runs without them.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (mCamControl != null)
            {
                mCamControl.CamFileChanged += CamControl_CamFileChanged;
                mCamControl.SelectionChanged += CamControl_SelectionChanged;
                mCamControl.FeatureMoved += CamControl_FeatureMoved;
                mCamControl.FeatureDeleted += CamControl_FeatureDeleted;
                mCamControl.HoleCreated += CamControl_HoleCreated;

                PopulateGrid();
            }

            mHolesGrid.AfterSelectChange += HolesGrid_AfterSelectChange;
            mHolesGrid.AfterRowActivate += HolesGrid_AfterRowActivate;
            mHolesGrid.BeforeCellActivate += HolesGrid_BeforeCellActivate;

            mGridOptionsToolbarsManager.Toolbars["GridOptions"].Visible = false;

            // Skipped in the designer, where the CamControl state it reads is not there to query.
            if (!DesignMode && mCamControl != null)
            {
                DisableBatchUpdateToolIfReadOnly();
            }
        }

        /// <summary>
        /// Does nothing when the toolbar has no "SelectAll" tool.
        /// </summary>
        public void SetSelectAllToolEnabled(bool enabled)
        {
            ToolBase selectAllTool = this.mGridOptionsToolbarsManager.Tools["SelectAll"];

            if (selectAllTool != null)
            {
                selectAllTool.SharedProps.Enabled = enabled;
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Throws away the old data source and rebuilds every row from PieceView.Holes, so grid
        /// selection and active row are lost. Returns without change when no piece view is loaded.
        /// </summary>
        public void PopulateGrid()
        {
            if (mCamControl.PieceView == null) return;

            // Create the datasource
            UltraDataSource dataSource = new UltraDataSource();
            dataSource.CellDataUpdated += DataSource_CellDataUpdated;
            dataSource.RowDeleted += DataSource_RowDeleted;
            dataSource.RowAdded += DataSource_RowAdded;

            // Create the columns
            UltraDataBand band = dataSource.Band;
            // Column order must match HoleColumn, because every later access indexes columns by
            // casting that enum to int.
            band.Columns.Add(CamViewerStrings.FaceCaption, typeof(FaceType));
            band.Columns.Add(CamViewerStrings.HoleTypeCaption, typeof(HoleType));
            band.Columns.Add(CamViewerStrings.DiameterCaption, typeof(TALLENEX.Shared.Utility.Length));
            band.Columns.Add(CamViewerStrings.XValueCaption, typeof(TALLENEX.Shared.Utility.Length));
            band.Columns.Add(CamViewerStrings.YValueCaption, typeof(TALLENEX.Shared.Utility.Length));
            band.Columns.Add(CamViewerStrings.SlotEndXCaption, typeof(TALLENEX.Shared.Utility.Length));
            band.Columns.Add(CamViewerStrings.SlotEndYCaption, typeof(TALLENEX.Shared.Utility.Length));
            band.Columns.Add(CamViewerStrings.SlotLengthCaption, typeof(TALLENEX.Shared.Utility.Length));
            band.Columns.Add(CamViewerStrings.SlotHeightCaption, typeof(TALLENEX.Shared.Utility.Length));
            band.Columns.Add(CamViewerStrings.SlotAngleCaption, typeof(double));

            // Create the rows
            foreach (HoleView hv in mCamControl.PieceView.Holes)
            {
                UltraDataRow dataRow = dataSource.Rows.Add();
                UpdateRow(dataRow, hv);
            }

            // Binding the new source and clearing the active row can raise activation and
            // selection events; the guard keeps them from changing what is selected in the 2D
            // view.
            mSelectionChanging = true;
            mHolesGrid.DataSource = dataSource;
            mHolesGrid.ActiveRow = null;
            mSelectionChanging = false;
            // DropDownList lets the user pick only values from the list, not type free text.
            mHolesGrid.DisplayLayout.Bands[0].Columns[(int)HoleColumn.FaceType].Style = ColumnStyle.DropDownList;
            mHolesGrid.DisplayLayout.Bands[0].Columns[(int)HoleColumn.HoleType].Style = ColumnStyle.DropDownList;
            mHolesGrid.DisplayLayout.Bands[0].Columns[(int)HoleColumn.SlotAngle].Format = "#0.000";
            mHolesGrid.CreateEnumValueLists();

            // Removes the first entry of the face drop-down list built for the FaceType column, so
            // that face cannot be chosen in the grid.
            ValueList faceValueList = (ValueList) mHolesGrid.DisplayLayout.Bands[0].Columns[(int)HoleColumn.FaceType].ValueList;
            faceValueList.ValueListItems.Remove(0);

            // Runs after binding, because it walks the grid's rows, which only exist once
            // DataSource is set.
            HighlightClashingHoles();
            SetEditorControls();
        }

        /// <summary>
        /// Paints a row red when its hole reports a clash and white otherwise; rows without a
        /// HoleView in Tag keep their current colour.
        /// </summary>
        private void HighlightClashingHoles()
        {
            foreach (UltraGridRow row in mHolesGrid.Rows)
            {
                UltraDataRow udr = row.ListObject as UltraDataRow;

                if (udr != null)
                {
                    HoleView hole = udr.Tag as HoleView;

                    if (hole != null)
                    {
                        if (hole.IsClashing())
                        {
                            row.Appearance.BackColor = Color.Firebrick;
                        }
                        else
                        {
                            row.Appearance.BackColor = Color.White;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes the values of the existing rows in place instead of rebuilding, so row count,
        /// selection and active row stay as they were; rows whose Tag is not a HoleView are
        /// skipped.
        /// </summary>
        public void UpdateGrid()
        {
            UltraDataSource dataSource = mHolesGrid.DataSource as UltraDataSource;

            if (dataSource != null)
            {
                foreach (UltraDataRow dataRow in dataSource.Rows)
                {
                    HoleView hv = dataRow.Tag as HoleView;

                    if (hv != null)
                    {
                        UpdateRow(dataRow, hv);
                    }
                }
            }

            HighlightClashingHoles();
        }

        /// <summary>
        /// Every cell is cleared to DBNull first, so columns that do not apply to this hole type
        /// stay empty; HolesGrid_BeforeCellActivate then refuses to enter those empty cells.
        /// </summary>
        private void UpdateRow(UltraDataRow row, HoleView hole)
        {
            foreach (UltraDataColumn col in row.Band.Columns)
            {
                row[col] = DBNull.Value;
            }

            row[(int)HoleColumn.FaceType] = hole.Face;
            row[(int)HoleColumn.HoleType] = hole.HoleType;

            // A pop mark shows no diameter, and its hole's Diameter is forced to zero, so this
            // call also changes the model.
            if (hole.HoleType != HoleType.PopMark)
            {
                row[(int)HoleColumn.Diameter] = hole.Diameter;
            }
            else
            {
                hole.Diameter = (Length)0.0;
            }

            // The grid shows OutputPosition, not Position; the Y and SlotEndY edit handlers
            // convert back through this output form.
            row[(int)HoleColumn.X] = (Length)hole.OutputPosition.X;
            row[(int)HoleColumn.Y] = (Length)hole.OutputPosition.Y;

            // Slot columns are filled only for Slot and SquareSlot holes; for every other type
            // they stay DBNull from the loop above.
            if (hole.HoleType == HoleType.Slot || hole.HoleType == HoleType.SquareSlot)
            {
                Vector2 slotEnd = hole.SlotEndOutputPosition;

                row[(int)HoleColumn.SlotEndX] = (Length)slotEnd.X;
                row[(int)HoleColumn.SlotEndY] = (Length)slotEnd.Y;
                row[(int)HoleColumn.SlotLength] = (Length)hole.SlotLength;
                row[(int)HoleColumn.SlotHeight] = (Length)hole.SlotHeight;
                row[(int)HoleColumn.SlotAngle] = hole.OutputSlotAngle;
            }

            // Set last; every data-source and grid handler finds the hole for a row through this
            // Tag.
            row.Tag = hole;
        }

        /// <summary>
        /// Called when the user commits the grid's template row. The new hole copies the last hole
        /// in the list, including its Position, so it lands on top of it. With no holes yet it gets
        /// WebFront, Regular, diameter 20 at the origin, with no slot size, depth 0 and head
        /// diameter 20. It is added to the piece and the usual refresh follows.
        /// </summary>
        private void InitializeNewRow(UltraDataRow row)
        {
            HoleView hv;

            // Use the last hole as a model
            HoleView lastHole = mCamControl.PieceView.Holes.LastOrDefault();
            if (lastHole != null)
            {
                hv = new HoleView(mCamControl.PieceView, lastHole.Face, lastHole.HoleType, (double)lastHole.Diameter, lastHole.Position, lastHole.SlotLength, lastHole.SlotHeight, lastHole.SlotAngleRadians, (double)lastHole.Depth, (double)lastHole.HeadDiameter, lastHole.CountersunkBored);
            }
            else
            {
                hv = new HoleView(mCamControl.PieceView, FaceType.WebFront, HoleType.Regular, 20, Vector2.Zero, 0, 0, 0.0, 0.0, 20, false);
            }

            UpdateRow(row, hv);

            mCamControl.PieceView.Holes.Add(hv);
            OnValueChanged();
        }

        /// <summary>
        /// Shared follow-up to every grid edit, add or delete. It refreshes the piece layout,
        /// redraws the 2D view, flags solids for rebuilding and saves state, and only then
        /// recolours clashes, once the piece has been refreshed.
        /// </summary>
        private void OnValueChanged()
        {
            mCamControl.PieceView.RefreshLayout();
            mCamControl.Invalidate2DAndFlagSolidsForRegeneration();
            mCamControl.SaveState();

            HighlightClashingHoles();
        }

        /// <summary>
        /// Clears every hole's selection, then marks the holes of all selected rows and of the
        /// active row, which may not be in Selected.Rows. The guard makes a SelectionChanged raised
        /// in response return at once.
        /// </summary>
        private void ShowSelectedItemsIn2dView()
        {
            if (mSelectionChanging) return;
            mSelectionChanging = true;

            mCamControl.DeselectAllHoles();

            foreach (UltraGridRow selectedRow in mHolesGrid.Selected.Rows)
            {
                if (selectedRow.ListObject != null)
                {
                    HoleView card = ((UltraDataRow)selectedRow.ListObject).Tag as HoleView;
                    if (card != null)
                    {
                        card.Selected = true;
                    }
                }
            }

            if (mHolesGrid.ActiveRow != null && mHolesGrid.ActiveRow.ListObject != null)
            {
                HoleView card = ((UltraDataRow)mHolesGrid.ActiveRow.ListObject).Tag as HoleView;
                if (card != null)
                {
                    card.Selected = true;
                }
            }

            mCamControl.Invalidate();
            mSelectionChanging = false;
        }

        /// <summary>
        /// ReadOnly = true reaches SetGridEditability(false), which locks the grid whatever the
        /// mode.
        /// </summary>
        public void ApplyLimitedVersionChanges()
        {
            ReadOnly = true; // Cannot edit
            DisableBatchUpdateToolIfReadOnly();
        }

        /// <summary>
        /// Only Length columns get an editor, and only when the grid's units are imperial; in
        /// metric the grid's default editor stays.
        /// </summary>
        public void SetEditorControls()
        {
            foreach (UltraGridBand band in mHolesGrid.DisplayLayout.Bands)
            {
                foreach (UltraGridColumn column in band.Columns)
                {
                    if (column.DataType == typeof(Length) && mHolesGrid.Units == UnitsOfMeasurement.Imperial)
                    {
                        column.EditorComponent = mImperialControlContainer;
                    }
                }
            }
        }

        /// <summary>
        /// Editing is on only when the argument is true and ShouldBeReadOnly is false. For example,
        /// with the 2D view shown and a file loaded but the limited version running, normalMode is
        /// false: no updates, deletes or template row, and a click just selects the cell.
        /// </summary>
        internal void SetGridEditability(bool view2dDisplayedAndCamFleLoaded)
        {
            // The user can do anything on the grid if the 2D view is visible and a file is loaded.

            // If this is in limited mode, then don't allow any editing
            bool normalMode = view2dDisplayedAndCamFleLoaded && !ShouldBeReadOnly;

            UltraGridOverride displayLayoutOverride = mHolesGrid.DisplayLayout.Override;
            displayLayoutOverride.AllowUpdate = normalMode ? DefaultableBoolean.True : DefaultableBoolean.False;
            displayLayoutOverride.AllowDelete = normalMode ? DefaultableBoolean.Default : DefaultableBoolean.False;
            displayLayoutOverride.AllowAddNew = normalMode ? AllowAddNew.TemplateOnBottom : AllowAddNew.No;
            displayLayoutOverride.CellClickAction = normalMode ? CellClickAction.EditAndSelectText : CellClickAction.CellSelect;
        }

        /// <summary>
        /// Only ever disables the tool; nothing here enables it again.
        /// </summary>
        private void DisableBatchUpdateToolIfReadOnly()
        {
            if (ShouldBeReadOnly)
            {
                mGridOptionsToolbarsManager.Tools["Batch Update"].SharedProps.Enabled = false;
            }
        }

        #endregion


        #region Grid event handlers

        /// <summary>
        /// Maps the edited column to the matching HoleView property. UpdateRow then rewrites the
        /// whole row from the hole, so derived cells refresh and a hole-type change clears or fills
        /// the slot columns. Does nothing when the row has no hole.
        /// </summary>
        void DataSource_CellDataUpdated(object sender, CellDataUpdatedEventArgs e)
        {
            HoleView hole = (HoleView)e.Row.Tag;

            if (hole != null)
            {
                switch ((HoleColumn)e.Column.Index)
                {
                    case HoleColumn.FaceType:
                        // The position is mirrored only when the current face is shared and the
                        // chosen face is its shared counterpart; otherwise only Face changes.
                        bool isSharedFace = hole.ParentPiece.IsSharedFace(hole.Face);
                        FaceType oldFaceType = FaceTypeFunctions.GetSharedFaceType(hole.Face);
                        FaceType newFaceType = (FaceType)e.NewValue;

                        if (isSharedFace && newFaceType == oldFaceType) // If we're not changing to the opposite side, don't do any transformation
                        {
                            /* In K2, flanges are always defined to be from the centre of the section. If you flip the section from side to 
                             * side, this does not change, so it stops at the same place.  In K3, positions are always referred from the 
                             * same end.  This means you need to change the Y position to flip it from end to end. */

                            Vector2 pos = hole.Position;

                            // On a web face, Y is measured across the section depth, so it is
                            // mirrored: with depth 300, Y 50 becomes 250.
                            if (hole.Face == FaceType.WebRear || hole.Face == FaceType.WebFront)
                            {
                                double depth = hole.ParentPiece.OriginalPiece.Section.Depth;
                                pos.Y = depth - pos.Y;
                            }
                            else if (hole.Face == FaceType.BotFlange || hole.Face == FaceType.TopFlange)
                            {
                                // On a flange, Y is mirrored across the section width: with width
                                // 200, Y 30 becomes 170.
                                double width = hole.ParentPiece.OriginalPiece.Section.Width;
                                pos.Y = width - pos.Y;
                            }

                            // flip the slot angle top-to-bottom
                            hole.SlotAngleRadians = -hole.SlotAngleRadians;

                            // Position is written while the hole still has its old face; Face
                            // changes only after this block.
                            hole.Position = pos;
                        }

                        hole.Face = newFaceType;
                        break;

                    case HoleColumn.HoleType:
                        hole.HoleType = (HoleType)e.NewValue;
                        break;

                    case HoleColumn.Diameter:
                        hole.Diameter = (Length)e.NewValue;
                        break;

                    case HoleColumn.X:
                        // X is stored directly; unlike Y, it is not passed back through
                        // OutputPosition.
                        hole.Position = new Vector2((double)(Length)e.NewValue, hole.Position.Y);
                        break;

                    case HoleColumn.Y:
                        hole.Position = new Vector2(hole.Position.X, (double)(Length)e.NewValue);
                        // so output position will be properly recalculated, if we're on a flange
                        Vector2 newUserPosition = hole.OutputPosition;
                        hole.Position = newUserPosition;
                        break;

                    case HoleColumn.SlotEndX:
                        hole.SlotEndPosition = new Vector2((double)(Length)e.NewValue, hole.SlotEndPosition.Y);
                        break;

                    case HoleColumn.SlotEndY:
                        hole.SlotEndPosition = new Vector2(hole.SlotEndPosition.X, (double)(Length)e.NewValue);
                        // so output position will be properly recalculated, if we're on a flange
                        Vector2 newEndUserPosition = hole.SlotEndOutputPosition;
                        hole.SlotEndPosition = newEndUserPosition;
                        break;

                    case HoleColumn.SlotAngle:
                        // The angle column holds a double, so the new value is unboxed directly
                        // without a Length cast.
                        hole.OutputSlotAngle = (double)e.NewValue;
                        break;

                    case HoleColumn.SlotLength:
                        hole.SlotLength = (double)(Length)e.NewValue;
                        break;

                    case HoleColumn.SlotHeight:
                        hole.SlotHeight = (double)(Length)e.NewValue;
                        break;
                }

                UpdateRow(e.Row, hole);
                OnValueChanged();
            }
        }

        /// <summary>
        /// Removes the hole behind the deleted row from the piece, then runs the usual refresh.
        /// </summary>
        void DataSource_RowDeleted(object sender, RowDeletedEventArgs e)
        {
            HoleView hole = (HoleView)e.Row.Tag;

            if (hole != null)
            {
                mCamControl.PieceView.DeleteHole(hole);
                OnValueChanged();
            }
        }

        /// <summary>
        /// Fires when the user adds a row through the template row at the bottom; InitializeNewRow
        /// creates and registers the hole.
        /// </summary>
        void DataSource_RowAdded(object sender, RowAddedEventArgs e)
        {
            InitializeNewRow(e.Row);
        }
        #endregion

        #region CamControl event handles

        /// <summary>
        /// A new file means a new hole list and maybe a new mode, so the rows are rebuilt and the
        /// batch tool state checked again.
        /// </summary>
        void CamControl_CamFileChanged(object sender, EventArgs e)
        {
            PopulateGrid();

            DisableBatchUpdateToolIfReadOnly();
        }

        /// <summary>
        /// Mirrors the 2D selection into the grid. The active row is cleared first, and the
        /// matching rows are collected and then swapped into Selected.Rows in one AddRange. The
        /// data-row enumerator also reaches rows nested under group-by rows.
        /// </summary>
        void CamControl_SelectionChanged(object sender, EventArgs e)
        {
            if (mSelectionChanging) return;
            mSelectionChanging = true;

            mHolesGrid.ActiveRow = null;

            List<UltraGridRow> rowsToSelect = new List<UltraGridRow>();

            // Select all the rows matching the DrillFeatureViews selected in the 2d view
            foreach (UltraGridRow row in mHolesGrid.Rows.GetRowEnumerator(GridRowType.DataRow, null, null))
            {
                HoleView card = ((UltraDataRow)row.ListObject).Tag as HoleView;

                if (card != null && card.Selected)
                {
                    rowsToSelect.Add(row);
                }
            }

            mHolesGrid.Selected.Rows.Clear();
            mHolesGrid.Selected.Rows.AddRange(rowsToSelect.ToArray());

            mSelectionChanging = false;
        }

        /// <summary>
        /// A move changes positions but not the number of holes, so an in-place update is enough.
        /// </summary>
        void CamControl_FeatureMoved(object sender, FeatureEventArgs e)
        {
            UpdateGrid();
        }

        /// <summary>
        /// Deletion and creation change the number of holes, so these two handlers rebuild the
        /// grid.
        /// </summary>
        void CamControl_FeatureDeleted(object sender, FeatureEventArgs e)
        {
            PopulateGrid();
        }

        void CamControl_HoleCreated(object sender, EventArgs e)
        {
            PopulateGrid();
        }
        #endregion

        #region Grid event handlers
        void HolesGrid_AfterSelectChange(object sender, AfterSelectChangeEventArgs e)
        {
            ShowSelectedItemsIn2dView();
        }

        /// <summary>
        /// Activating a row also selects it before the selection is pushed to the 2D view.
        /// </summary>
        void HolesGrid_AfterRowActivate(object sender, EventArgs e)
        {
            mHolesGrid.ActiveRow.Selected = true;

            ShowSelectedItemsIn2dView();
        }

        void HolesGrid_BeforeCellActivate(object sender, CancelableCellEventArgs e)
        {
            // If the cell is empty, cancel editting
            if (e.Cell.Value == DBNull.Value)
            {
                e.Cancel = true;
            }
        }

        void HolesGrid_BeforeColumnHeaderLocalisation(object sender, BeforeColumnLocalisationEventArgs e)
        {
            // Skip localisation of this grid as we localise it manually by offering different languages.
            e.SkipLocalisation = true;
        }
        #endregion

        #region Toolbar event handlers

        /// <summary>
        /// Only the "Batch Update" key is handled here, and only when at least one row is selected.
        /// </summary>
        private void GridOptionsToolbarsManager_ToolClick(object sender, ToolClickEventArgs e)
        {
            // Grid Options
            switch (e.Tool.Key)
            {
                case "Batch Update":
                    if (mHolesGrid.Selected.Rows.Count > 0)
                    {
                        mHolesGrid.BatchUpdate();
                    }
                    break;
            }
        }

        #endregion

        #region Component designer

        /// <summary>
        /// Owns mImperialControlContainer, which is created with this container and disposed with
        /// it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets up the toolbar, whose GridOptionsDropDown menu holds the grid tools including
        /// SelectAll and Batch Update, then the grid's appearance, and an imperial editor that
        /// pairs an edit control and a display control through their LengthString property.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar2 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("GridToolbar");
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HolesViewControl));
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool1 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("GridOptionsDropDown");
            Infragistics.Win.Appearance appearance49 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool10 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Batch Update");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool11 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("GridOptionsDropDown");
            Infragistics.Win.UltraWinToolbars.ButtonTool SelectAllTool11 = new Infragistics.Win.UltraWinToolbars.ButtonTool("SelectAll");
            Infragistics.Win.UltraWinToolbars.ButtonTool ExpandAllTool11 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ExpandAll");
            Infragistics.Win.UltraWinToolbars.ButtonTool CollapseAllTool11 = new Infragistics.Win.UltraWinToolbars.ButtonTool("CollapseAll");
            Infragistics.Win.UltraWinToolbars.ButtonTool PrintPreviewTool11 = new Infragistics.Win.UltraWinToolbars.ButtonTool("PrintPreview");
            Infragistics.Win.UltraWinToolbars.ButtonTool ButtonTool11 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Export");
            Infragistics.Win.UltraWinToolbars.ButtonTool ButtonTool12 = new Infragistics.Win.UltraWinToolbars.ButtonTool("CopyToClipboard");
            Infragistics.Win.UltraWinToolbars.StateButtonTool AutoFitTool11 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("AutoFitColumns", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool GroupByTool11 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("GroupBy", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool FilterTool11 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("FilterColumns", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool RowSummariesTool11 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("RowSummaries", "");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ShowHideColumns");
            Infragistics.Win.UltraWinToolbars.ButtonTool ResetGridLayoutTool11 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ResetGridLayout");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("ResetSortOrder");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Batch Update");
            Infragistics.Win.Appearance appearance50 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance51 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance52 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance53 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance54 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance55 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance56 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance57 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance58 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance59 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance60 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance61 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance62 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance63 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinScrollBar.ScrollBarLook scrollBarLook2 = new Infragistics.Win.UltraWinScrollBar.ScrollBarLook();
            Infragistics.Win.Appearance appearance64 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance65 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance66 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance67 = new Infragistics.Win.Appearance();
            this.mHolesGrid = new TALLENEX.Shared.Controls.ACUltraGrid();
            this.mImperialControlContainer = new Infragistics.Win.UltraWinEditors.UltraControlContainerEditor(this.components);
            this.mLengthEditControl = new TALLENEX.Shared.Controls.ACLengthEditControl();
            this.mLengthControl = new TALLENEX.Shared.Controls.ACLengthControl();
            ((System.ComponentModel.ISupportInitialize)(this.mGridOptionsToolbarsManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mHolesGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mImperialControlContainer)).BeginInit();
            this.SuspendLayout();
            // 
            // mGridOptionsToolbarsManager
            // 
            this.mGridOptionsToolbarsManager.DesignerFlags = 0;
            this.mGridOptionsToolbarsManager.MenuSettings.ForceSerialization = true;
            ultraToolbar2.DockedColumn = 0;
            ultraToolbar2.DockedRow = 0;
            ultraToolbar2.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            popupMenuTool1});
            ultraToolbar2.Settings.FillEntireRow = Infragistics.Win.DefaultableBoolean.True;
            resources.ApplyResources(ultraToolbar2, "ultraToolbar2");
            this.mGridOptionsToolbarsManager.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            ultraToolbar2});
            this.mGridOptionsToolbarsManager.ToolbarSettings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            this.mGridOptionsToolbarsManager.ToolbarSettings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
            this.mGridOptionsToolbarsManager.ToolbarSettings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            appearance49.BackColor = System.Drawing.Color.Transparent;
            this.mGridOptionsToolbarsManager.ToolbarSettings.Appearance = appearance49;
            this.mGridOptionsToolbarsManager.ToolbarSettings.GrabHandleStyle = Infragistics.Win.UltraWinToolbars.GrabHandleStyle.None;
            resources.ApplyResources(buttonTool10.SharedPropsInternal, "buttonTool1.SharedPropsInternal");
            buttonTool10.ForceApplyResources = "SharedPropsInternal";
            resources.ApplyResources(popupMenuTool11.SharedPropsInternal, "popupMenuTool1.SharedPropsInternal");
            PrintPreviewTool11.InstanceProps.IsFirstInGroup = true;
            AutoFitTool11.InstanceProps.IsFirstInGroup = true;
            buttonTool1.InstanceProps.IsFirstInGroup = true;
            buttonTool3.InstanceProps.IsFirstInGroup = true;
            popupMenuTool11.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            SelectAllTool11,
            ExpandAllTool11,
            CollapseAllTool11,
            PrintPreviewTool11,
            ButtonTool11,
            ButtonTool12,
            AutoFitTool11,
            GroupByTool11,
            FilterTool11,
            RowSummariesTool11,
            buttonTool1,
            ResetGridLayoutTool11,
            buttonTool2,
            buttonTool3});
            popupMenuTool11.ForceApplyResources = "SharedPropsInternal";
            this.mGridOptionsToolbarsManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool10,
            popupMenuTool11});
            this.mGridOptionsToolbarsManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.GridOptionsToolbarsManager_ToolClick);
            // 
            // mHolesGrid
            // 
            this.mHolesGrid.AllowRightClickRowSelection = true;
            this.mHolesGrid.BindingColumnName = null;
            appearance50.BackColor = System.Drawing.Color.White;
            this.mHolesGrid.DisplayLayout.Appearance = appearance50;
            this.mHolesGrid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            this.mHolesGrid.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.mHolesGrid.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance51.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance51.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance51.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance51.BorderColor = System.Drawing.SystemColors.Window;
            this.mHolesGrid.DisplayLayout.GroupByBox.Appearance = appearance51;
            appearance52.ForeColor = System.Drawing.SystemColors.GrayText;
            this.mHolesGrid.DisplayLayout.GroupByBox.BandLabelAppearance = appearance52;
            this.mHolesGrid.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.mHolesGrid.DisplayLayout.GroupByBox.Hidden = true;
            appearance53.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance53.BackColor2 = System.Drawing.SystemColors.Control;
            appearance53.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance53.ForeColor = System.Drawing.SystemColors.GrayText;
            this.mHolesGrid.DisplayLayout.GroupByBox.PromptAppearance = appearance53;
            this.mHolesGrid.DisplayLayout.MaxRowScrollRegions = 1;
            appearance54.BackColor = System.Drawing.SystemColors.Window;
            appearance54.ForeColor = System.Drawing.SystemColors.ControlText;
            this.mHolesGrid.DisplayLayout.Override.ActiveCellAppearance = appearance54;
            appearance55.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(248)))), ((int)(((byte)(205)))), ((int)(((byte)(78)))));
            appearance55.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(246)))), ((int)(((byte)(117)))));
            appearance55.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance55.FontData.Name = ((string)(resources.GetObject("resource.Name")));
            appearance55.FontData.SizeInPoints = ((float)(resources.GetObject("resource.SizeInPoints")));
            appearance55.ForeColor = System.Drawing.Color.Black;
            this.mHolesGrid.DisplayLayout.Override.ActiveCellColumnHeaderAppearance = appearance55;
            appearance56.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(248)))), ((int)(((byte)(205)))), ((int)(((byte)(78)))));
            appearance56.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(246)))), ((int)(((byte)(117)))));
            appearance56.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            this.mHolesGrid.DisplayLayout.Override.ActiveCellRowSelectorAppearance = appearance56;
            this.mHolesGrid.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.TemplateOnBottom;
            this.mHolesGrid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.True;
            this.mHolesGrid.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.True;
            this.mHolesGrid.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.mHolesGrid.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance57.BackColor = System.Drawing.SystemColors.Window;
            this.mHolesGrid.DisplayLayout.Override.CardAreaAppearance = appearance57;
            appearance58.BorderColor = System.Drawing.Color.Silver;
            appearance58.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.mHolesGrid.DisplayLayout.Override.CellAppearance = appearance58;
            this.mHolesGrid.DisplayLayout.Override.CellPadding = 0;
            appearance59.BackColor = System.Drawing.SystemColors.Control;
            appearance59.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance59.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance59.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance59.BorderColor = System.Drawing.SystemColors.Window;
            this.mHolesGrid.DisplayLayout.Override.GroupByRowAppearance = appearance59;
            appearance60.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(157)))), ((int)(((byte)(196)))), ((int)(((byte)(242)))));
            appearance60.FontData.Name = ((string)(resources.GetObject("resource.Name1")));
            appearance60.FontData.SizeInPoints = ((float)(resources.GetObject("resource.SizeInPoints1")));
            appearance60.ForeColor = System.Drawing.Color.Black;
            this.mHolesGrid.DisplayLayout.Override.HeaderAppearance = appearance60;
            this.mHolesGrid.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.Standard;
            this.mHolesGrid.DisplayLayout.Override.HotTrackHeaderAppearance = appearance55;
            this.mHolesGrid.DisplayLayout.Override.HotTrackRowSelectorAppearance = appearance56;
            appearance61.BackColor = System.Drawing.SystemColors.Window;
            appearance61.BorderColor = System.Drawing.Color.Silver;
            this.mHolesGrid.DisplayLayout.Override.RowAppearance = appearance61;
            appearance62.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(157)))), ((int)(((byte)(196)))), ((int)(((byte)(242)))));
            this.mHolesGrid.DisplayLayout.Override.RowSelectorAppearance = appearance62;
            this.mHolesGrid.DisplayLayout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.Fixed;
            appearance63.BackColor = System.Drawing.SystemColors.ControlLight;
            this.mHolesGrid.DisplayLayout.Override.TemplateAddRowAppearance = appearance63;
            appearance64.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(157)))), ((int)(((byte)(196)))), ((int)(((byte)(242)))));
            appearance64.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(126)))), ((int)(((byte)(165)))), ((int)(((byte)(211)))));
            scrollBarLook2.Appearance = appearance64;
            appearance65.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(157)))), ((int)(((byte)(196)))), ((int)(((byte)(242)))));
            appearance65.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(157)))), ((int)(((byte)(196)))), ((int)(((byte)(242)))));
            appearance65.BackColorDisabled = System.Drawing.Color.FromArgb(((int)(((byte)(176)))), ((int)(((byte)(215)))), ((int)(((byte)(255)))));
            scrollBarLook2.ButtonAppearance = appearance65;
            appearance66.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(157)))), ((int)(((byte)(196)))), ((int)(((byte)(242)))));
            appearance66.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(157)))), ((int)(((byte)(196)))), ((int)(((byte)(242)))));
            appearance66.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(126)))), ((int)(((byte)(165)))), ((int)(((byte)(211)))));
            scrollBarLook2.ThumbAppearance = appearance66;
            appearance67.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(166)))), ((int)(((byte)(205)))), ((int)(((byte)(255)))));
            appearance67.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(166)))), ((int)(((byte)(205)))), ((int)(((byte)(255)))));
            scrollBarLook2.TrackAppearance = appearance67;
            scrollBarLook2.ViewStyle = Infragistics.Win.UltraWinScrollBar.ScrollBarViewStyle.Office2007;
            this.mHolesGrid.DisplayLayout.ScrollBarLook = scrollBarLook2;
            this.mHolesGrid.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.mHolesGrid.DisplayLayout.TabNavigation = Infragistics.Win.UltraWinGrid.TabNavigation.NextControl;
            this.mHolesGrid.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            resources.ApplyResources(this.mHolesGrid, "mHolesGrid");
            this.mHolesGrid.EnableEventHandlers = true;
            this.mHolesGrid.ExcludeColumns = null;
            this.mHolesGrid.GridAutoResize = false;
            this.mHolesGrid.GridTranslate = true;
            this.mHolesGrid.InchesDisplayStyle = TALLENEX.Shared.Utility.InchDisplayStyle.Decimal;
            this.mHolesGrid.Name = "mHolesGrid";
            // 
            // mImperialControlContainer
            // 
            this.mImperialControlContainer.ContainingControl = this;
            this.mImperialControlContainer.EditingControl = this.mLengthEditControl;
            this.mImperialControlContainer.EditingControlPropertyName = "LengthString";
            this.mImperialControlContainer.Name = "mImperialControlContainer";
            this.mImperialControlContainer.RenderingControl = this.mLengthControl;
            this.mImperialControlContainer.RenderingControlPropertyName = "LengthString";
            // 
            // mLengthEditControl
            // 
            this.mLengthEditControl.BackColor = System.Drawing.Color.Transparent;
            this.mLengthEditControl.InchDisplayStyle = TALLENEX.Shared.Utility.InchDisplayStyle.Decimal;
            resources.ApplyResources(this.mLengthEditControl, "mLengthEditControl");
            this.mLengthEditControl.Name = "mLengthEditControl";
            // 
            // mLengthControl
            // 
            this.mLengthControl.BackColor = System.Drawing.Color.Transparent;
            this.mLengthControl.InchDisplayStyle = TALLENEX.Shared.Utility.InchDisplayStyle.Decimal;
            this.mLengthControl.LengthString = "";
            resources.ApplyResources(this.mLengthControl, "mLengthControl");
            this.mLengthControl.Name = "mLengthControl";
            // 
            // HolesViewControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BoundGrid = this.mHolesGrid;
            this.Controls.Add(this.mLengthEditControl);
            this.Controls.Add(this.mLengthControl);
            this.Controls.Add(this.mHolesGrid);
            this.FormBackgroundStyle = TALLENEX.Shared.Controls.BaseControls.BaseControl.BackgroundStyle.Office2007;
            this.Name = "HolesViewControl";
            this.Controls.SetChildIndex(this.mHolesGrid, 0);
            this.Controls.SetChildIndex(this.mLengthControl, 0);
            this.Controls.SetChildIndex(this.mLengthEditControl, 0);
            ((System.ComponentModel.ISupportInitialize)(this.mGridOptionsToolbarsManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mHolesGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mImperialControlContainer)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
