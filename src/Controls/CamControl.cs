/*
 * Shows a loaded piece in a two-dimensional view, turns toolbar and context-menu clicks into edits
 * of the piece, and keeps undo snapshots, sibling panes and the solid model in step with those
 * edits. LoadCamFile hands a new PieceView to the property setter, which pairs it with a CamSolids
 * updater, and OnCamFileChanged then applies units, builds a fresh UndoManager and fits the view.
 * Editing methods change the piece's collections first and then call OnFeaturesMoved,
 * OnFeaturesDeleted or OnHoleCreated, which repaint, flag the solids for rebuilding, raise an
 * event and take an undo snapshot. The edit panes are reached on a CamContainerControl three
 * parents up. The context menu is rebuilt on each opening from the active user tool and the
 * current selection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using TALLENEX.Applications.Cam.Forms;
using TALLENEX.Shared.Geometry;
using TALLENEX.Shared.StruCad;
using TALLENEX.Shared.Utility;
using TALLENEX.Shared.Controls.Forms;
using TALLENEX.StruCam;
using Infragistics.Win.UltraWinTree;
using TALLENEX.Applications.Cam.Controls;
using TALLENEX.Shared.Controls;
using System.Drawing.Printing;

namespace TALLENEX.Applications.Cam.Controls
{
    public partial class CamControl : View2DControl, IUnitsProvider
    {

        #region Fields

        /// <summary>
        /// Hit tolerance in client units; ScaledPickTolerance divides it by ViewScale, so at a view
        /// scale of 3 a measurement is found within 5 drawing units of the cursor.
        /// </summary>
        private const double PickTolerance = 15f;

        /// <summary>
        /// Null until a file loads successfully. Many editing methods read it without a null check,
        /// so they may only run once a piece is loaded.
        /// </summary>
        private PieceView mPieceView = null;
        /// <summary>
        /// Client-coordinate cursor position recorded when the context menu opens. AddCutPoint and
        /// DeleteMeasurement act on this point, not on where the cursor is when the item is
        /// clicked.
        /// </summary>
        private Point mContextMenuClickPoint;
        /// <summary>
        /// Changes only when LoadCamFile gets back a piece, so a failed load keeps the previous
        /// name.
        /// </summary>
        private string mLoadedFileName = String.Empty;
        /// <summary>
        /// Replaced with a new manager for every loaded piece in OnCamFileChanged, so undo history
        /// never carries over between files. Null before the first load; Undo, Redo, CanUndo and
        /// SaveState all check for that.
        /// </summary>
        private UndoManager mUndoManager;
        /// <summary>
        /// Pushed to the piece view whenever it is set and again after each load, so a newly loaded
        /// piece always uses the control's units.
        /// </summary>
        private UnitsOfMeasurement mUnits = UnitsOfMeasurement.Imperial;
        /// <summary>
        /// Default of 16 is handed to the piece view along with the units.
        /// </summary>
        private int mImperialPrecision = 16;
        /// <summary>
        /// Read by LoadCamFile at load time and on every context-menu opening, where it limits the
        /// menu to viewing, measuring and printing items.
        /// </summary>
        private bool mViewOnlyMode;
        /// <summary>
        /// Only stored and returned here; nothing in this control branches on it.
        /// </summary>
        private DisplayMode mMode = DisplayMode.StruCad;
        /// <summary>
        /// Refreshed from the parent CamForm on every load and reset to false when the control is
        /// not inside one.
        /// </summary>
        private bool mLimitedVersion = false;
        /// <summary>
        /// Created and cleared together with mPieceView by the PieceView setter; it is null exactly
        /// when no piece is set.
        /// </summary>
        private CamSolids mSolidUpdater = null;

        /// <summary>
        /// Each flag makes the first showing of its pane widen it to a share of this control's
        /// width. Later showings keep whatever size the user gave the pane.
        /// </summary>
        private bool mHasSetCopeEditControlDefaultSize = false;
        private bool mHasSetChopExtendControlDefaultSize = false;
        private bool mHasSetHoleEditControlDefaultSize = false;

        #endregion

        /// <summary>
        /// List of StruCAM tools that can be accessed when the Stru* software is in
        /// limited or strucam version mode.
        /// </summary>
        private static readonly List<string> LimitedVersionTools = new List<string>()
			{
				"CutProperties",
				"DeleteMeasurement",
				"MeasureAligned",
				"MeasureHorizontal",
				"MeasureVertical"
			};

        #region Required Overrides / Interfaces

        /// <summary>
        /// The selection tool is made active before any piece exists, so mActiveUserTool is never
        /// null once construction ends.
        /// </summary>
        public CamControl()
        {
            this.InitializeComponent();


            // select selection tool
            SelectUserTool(new SelectionTool());
            // The "ContextMenu" popup is created in InitializeComponent and attached to this
            // control there, so the handler can only be hooked after that call. It runs on every
            // opening to decide which items appear.
            this.mToolbarsManager.Tools["ContextMenu"].BeforeToolDropdown += this.ContextMenu_BeforeToolDropdown;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Assigning the piece, even the one already shown, always makes a new CamSolids for it;
        /// assigning null drops the updater as well.
        /// </summary>
        public PieceView PieceView
        {
            get => mPieceView;
            set
            {
                mPieceView = value;
                if (this.mPieceView != null)
                {
                    this.mSolidUpdater = new CamSolids(this.mPieceView);
                }
                else
                {
                    this.mSolidUpdater = null;
                }
            }
        }

        /// <summary>
        /// The edit panes belong to the CamContainerControl three levels up. Each of these
        /// properties returns null when the control is not hosted that way, because the last step
        /// is an 'as' cast that turns a missing or different grandparent's parent into null.
        /// </summary>
        public CopeEditControl CopeEditControl
        {
            get
            {
                if (this.Parent != null && this.Parent.Parent != null)
                {
                    CamContainerControl parentControl = this.Parent.Parent.Parent as CamContainerControl;
                    if (parentControl != null)
                    {
                        return parentControl.CopeEditControl;
                    }
                }
                return null;
            }
        }

        public ChopExtendControl ChopExtendControl
        {
            get
            {
                if (this.Parent != null && this.Parent.Parent != null)
                {
                    CamContainerControl parentControl = this.Parent.Parent.Parent as CamContainerControl;
                    if (parentControl != null)
                    {
                        return parentControl.ChopExtendControl;
                    }
                }
                return null;
            }
        }

        public HoleEditControl HoleEditControl
        {
            get
            {
                if (this.Parent != null && this.Parent.Parent != null)
                {
                    CamContainerControl parentControl = this.Parent.Parent.Parent as CamContainerControl;
                    if (parentControl != null)
                    {
                        return parentControl.HoleEditControl;
                    }
                }
                return null;
            }
        }

        public HolesViewControl HolesViewControl
        {
            get
            {
                if (this.Parent != null && this.Parent.Parent != null)
                {
                    CamContainerControl parentControl = this.Parent.Parent.Parent as CamContainerControl;
                    if (parentControl != null)
                    {
                        return parentControl.HolesViewControl;
                    }
                }
                return null;
            }
        }

        public CamPropertiesControl CamPropertiesControl
        {
            get
            {
                if (this.Parent != null && this.Parent.Parent != null)
                {
                    CamContainerControl parentControl = this.Parent.Parent.Parent as CamContainerControl;
                    if (parentControl != null)
                    {
                        return parentControl.CamPropertiesControl;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Empty until a load succeeds.
        /// </summary>
        public string LoadedFileName { get => mLoadedFileName; }

        /// <summary>
        /// Setting the units repaints at once. When no piece is loaded the value is kept and
        /// applied on the next load.
        /// </summary>
        public UnitsOfMeasurement Units
        {
            get => mUnits;
            set
            {
                mUnits = value;
                if (this.mPieceView != null)
                    this.mPieceView.Units = value;
                this.Invalidate();
            }
        }

        public int ImperialPrecision
        {
            get => mImperialPrecision;
            set
            {
                this.mImperialPrecision = value;
                if (this.mPieceView != null)
                    this.mPieceView.ImperialPrecision = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// The control only provides length units and imperial precision. Reading any of these
        /// other IUnitsProvider members throws NotSupportedException.
        /// </summary>
        public UnitsOfMass UnitsOfMass => throw new NotSupportedException();

        public UnitsOfArea UnitsOfArea => throw new NotSupportedException();

        public UnitsOfVolume UnitsOfVolume => throw new NotSupportedException();

        public UnitsOfNthPower UnitsOfNthPower => throw new NotSupportedException();

        public InchDisplayStyle InchesDisplayStyle => throw new NotSupportedException();

        /// <summary>
        /// Converts the fixed client tolerance into drawing units; zooming in (a larger ViewScale)
        /// shrinks it. At ViewScale 0.5, for example, it becomes 30.
        /// </summary>
        private double ScaledPickTolerance => PickTolerance / this.ViewScale;

        /// <summary>
        /// Both are false before any file is loaded, because the manager is created per piece.
        /// </summary>
        public bool CanUndo => this.mUndoManager != null && mUndoManager.CanUndo;
        public bool CanRedo => this.mUndoManager != null && mUndoManager.CanRedo;

        /// <summary>
        /// LoadCamFile passes this value to PieceView.LoadCamFile, and
        /// ContextMenu_BeforeToolDropdown and ShouldEdittingToolsBeOn read it each time they run.
        /// </summary>
        public bool ViewOnlyMode
        {
            get => mViewOnlyMode;
            set => mViewOnlyMode = value;
        }

        /// <summary>
        /// Both keys are StateButtonTools registered with the toolbars manager in
        /// InitializeComponent, so the casts hold as long as those tools keep their types and keys.
        /// </summary>
        public bool HolesGridChecked => ((StateButtonTool)mToolbarsManager.Tools["HolesGrid"]).Checked;
        public bool CutsGridChecked => ((StateButtonTool)mToolbarsManager.Tools["CutsGrid"]).Checked;

        /// <summary>
        /// Gets or sets whether the control is in StruCAD, StruCAM, or StruLink mode.
        /// </summary>
        public DisplayMode Mode
        {
            get => mMode;
            set => mMode = value;
        }

        public UndoManager UndoManager
        {
            get => this.mUndoManager;
            set => this.mUndoManager = value;
        }

        public bool LimitedVersion => this.mLimitedVersion;
        internal CamSolids SolidUpdater => this.mSolidUpdater;

        /// <summary>
        /// Fixed at true; there is no condition behind it.
        /// </summary>
        internal bool ShouldCutToolsBeEnabled => true;

        /// <summary>
        /// Exposes the base class field that SelectUserTool assigns.
        /// </summary>
        internal UserTool ActiveUserTool => this.mActiveUserTool;

        #endregion

        #region Public Events

        /// <summary>
        /// CamFileChanged fires at the end of OnCamFileChanged, after the view has been fitted and
        /// the selection tool restored.
        /// </summary>
        public event EventHandler CamFileChanged;
        public event EventHandler SelectionChanged;
        public event EventHandler<FeatureEventArgs> FeatureMoved;
        public event EventHandler<FeatureEventArgs> FeatureDeleted;
        public event EventHandler HoleCreated;
        public event EventHandler CutPointAdded;
        public event EventHandler UndoStateChanged;
        public event EventHandler GridPanelChanged;
        public event EventHandler ScribeCreated;
        public event EventHandler ScribePointAdded;
        public event EventHandler ScribePartAdded;
        #endregion

        /// <summary>
        /// Invalidate the associated Solid Model window (if one exists).
        /// </summary>
        public bool Invalidate3DView()
        {
            // Returns true only when the grandparent's parent is a CamContainerControl that was
            // asked to repaint its 3D view.
            bool update3dView = false;
            if (this.Parent != null && this.Parent.Parent != null && this.Parent.Parent.Parent != null)
            {
                CamContainerControl parentControl = this.Parent.Parent.Parent as CamContainerControl;
                if (parentControl != null)
                {
                    parentControl.Invalidate3DView();
                    update3dView = true;
                }
            }
            else
            {
                // This can happen if the View3D is closed.
            }
            return update3dView;
        }

        public void LoadCamFile(string filename)
        {
            // A file that fails to load leaves the loaded piece and its name as they were, so
            // the panes and tools that show them stay true.
            PieceView pieceView = PieceView.LoadCamFile(filename, this.ViewOnlyMode, true);
            if (pieceView != null)
            {
                mLoadedFileName = filename;
                // The setter has to run before OnCamFileChanged, because that method uses the
                // CamSolids instance the setter creates without checking it for null.
                this.PieceView = pieceView;
                OnCamFileChanged();
            }
        }


        #region Drawing Code

        /// <summary>
        /// The control's current offset and scale are copied into the piece view on every paint, so
        /// the piece always draws with the same transform as the snapping and picking code.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (this.mPieceView != null)
            {
                this.mPieceView.ViewOffset = this.ViewOffset;
                this.mPieceView.ViewScale = this.ViewScale;
                DrawComponentParts drawWhat = DrawComponentParts.All;
                // DrawComponentParts values are subtracted from All. Each subtraction removes a
                // part only while All contains that part's flag. With the cope editor active,
                // stamps, scribes and holes are left out. Otherwise only the cope labels are left
                // out.
                if (this.ActiveUserTool is CopeEditTool)
                {
                    drawWhat = drawWhat -
                               (int)DrawComponentParts.Stamps -
                               (int)DrawComponentParts.Scribes -
                               (int)DrawComponentParts.Holes;
                }
                else
                {
                    drawWhat = drawWhat -
                               (int)DrawComponentParts.CopeLabels;
                }

                this.mPieceView.DrawPiece(e.Graphics, drawWhat, this.Width, this.Height);

            }


            // draw user tool
            if (mActiveUserTool != null)
            {
                // The active tool draws after the piece, so rubber bands and snap marks appear on
                // top of it.
                mActiveUserTool.Draw(e.Graphics);
            }

        }

        /// <summary>
        /// The icon is shifted by 8 in each direction, which centres a 16-by-16 image on the point.
        /// A point at (100, 50) draws the icon at (92, 42); an image of another size would sit off
        /// centre.
        /// </summary>
        private void DrawSnapIcon(Graphics graphics, Image image, Point point)
        {
            Rectangle rect = new Rectangle(point.X, point.Y, image.Width, image.Height);
            rect.X -= 8; // central
            rect.Y -= 8; // central
            graphics.DrawImage(image, rect);
        }
        /// <summary>
        /// Draws in client coordinates, because the transform is reset first, and draws nothing
        /// when the query found no snap position. Red marks axis snaps and horizontal references,
        /// green vertical references, blue perpendicular references.
        /// </summary>
        public void DrawSnapQueryResult(Graphics graphics, SnapQuery snapQuery)
        {
            graphics.ResetTransform();
            if (!snapQuery.SnapPosition.HasValue)
                return;

            // A pen width of 0 makes GDI+ draw one-pixel lines at any scale; the using blocks
            // dispose the three pens after drawing.
            using (Pen redPen = new Pen(Color.Red, 0))
            using (Pen greenPen = new Pen(Color.Green, 0))
            using (Pen bluePen = new Pen(Color.Blue, 0))
            {
                redPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                greenPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                bluePen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                // Drawing points pass through the piece's shrink mapping on X before the base
                // transform, in the same way as every other conversion in this control.
                Point snapPos = DrawingPointToClient(snapQuery.SnapPosition.Value);


                // An axis snap with a known starting point is shown as a line back to that start.
                // The other types get an icon matching the type, and types not listed get no
                // marker at the snap point itself.
                if (snapQuery.OriginalPosition.HasValue && snapQuery.SnapType == SnapType.AlongAxes)
                {
                    Point originalPos = DrawingPointToClient(snapQuery.OriginalPosition.Value);
                    // Draw a line from original pos to snap pos
                    graphics.DrawLine(redPen, originalPos, snapPos);
                }
                else if (snapQuery.SnapType == SnapType.Vertex || snapQuery.SnapType == SnapType.End || snapQuery.SnapType == SnapType.Hole || snapQuery.SnapType == SnapType.EdgeIntersection)
                {
                    // draw a circle with crosshair at snap pos use the vertex cur as the overlay
                    this.DrawSnapIcon(graphics, StruCadImages.SnapVertex16, snapPos);
                }
                else if (snapQuery.SnapType == SnapType.Edge || snapQuery.SnapType == SnapType.EdgePerpendicular)
                {
                    // draw a semicircle with crosshair at snap pos use the vertex cur as the overlay
                    this.DrawSnapIcon(graphics, StruCadImages.SnapNear16, snapPos);
                }
                else if (snapQuery.SnapType == SnapType.MidPoint)
                {
                    // draw a triangle at snap pos
                    this.DrawSnapIcon(graphics, StruCadImages.SnapMidpoint16, snapPos);
                }



                if (snapQuery.PerpendicularReference.HasValue)
                {
                    Point referencePos = DrawingPointToClient(snapQuery.PerpendicularReference.Value);
                    // Draw a line from ref pos to snap pos
                    graphics.DrawLine(bluePen, referencePos, snapPos);
                    this.DrawSnapIcon(graphics, StruCadImages.SnapReference16, referencePos);
                }
                if (snapQuery.HorizontalReference.HasValue)
                {
                    Point referencePos = DrawingPointToClient(snapQuery.HorizontalReference.Value);
                    // Draw a line from ref pos to snap pos
                    graphics.DrawLine(redPen, referencePos, snapPos);
                    this.DrawSnapIcon(graphics, StruCadImages.SnapReference16, referencePos);
                }
                if (snapQuery.VerticalReference.HasValue)
                {
                    Point referencePos = DrawingPointToClient(snapQuery.VerticalReference.Value);
                    // Draw a line from ref pos to snap pos
                    graphics.DrawLine(greenPen, referencePos, snapPos);
                    this.DrawSnapIcon(graphics, StruCadImages.SnapReference16, referencePos);
                }
                // The origin marker is drawn after the reference lines, so it stays visible where
                // they cross it.
                if (snapQuery.OriginalPosition.HasValue)
                {
                    Point originalPos = DrawingPointToClient(snapQuery.OriginalPosition.Value);
                    DrawSnapIcon(graphics, StruCadImages.SnapOrigin16, originalPos);
                }
            }
        }
        #endregion

        /// <summary>
        /// Clears the piece's border rectangle before fitting to its drawing bounds. Does nothing
        /// while no piece is loaded.
        /// </summary>
        public void FitView()
        {
            if (mPieceView != null)
            {
                mPieceView.BorderRect = null;
                FitView(mPieceView.DrawingBounds);
            }
        }

        /// <summary>
        /// Every resize refits the whole piece, so a zoom or pan chosen by the user is lost when
        /// the control changes size.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            this.FitView();
        }

        #region Event Handlers

        /// <summary>
        /// Order matters. Units go to the new piece before anything reads them. The new UndoManager
        /// is announced through OnUndoStateChanged so listeners drop their old undo state. The
        /// solids are flagged as edited and, when the 3D view is showing, rebuilt at once.
        /// </summary>
        private void OnCamFileChanged()
        {
            if (mPieceView != null)
            {
                mPieceView.Units = this.mUnits;
                mPieceView.ImperialPrecision = this.mImperialPrecision;
                mUndoManager = new UndoManager(mPieceView);
                this.OnUndoStateChanged();

                CamForm camForm = this.ParentForm as CamForm;
                mLimitedVersion = false;
                bool is3DViewActive = false;
                if (camForm != null)
                {
                    mLimitedVersion = camForm.LimitedVersion;
                    is3DViewActive = camForm.Is3DViewActive;
                }

                CamSolids solidUpdater = this.mSolidUpdater;
                // Uses the updater that the PieceView setter just made, which is non-null whenever
                // mPieceView is.
                solidUpdater.FlagPieceEdited();
                if (is3DViewActive)
                {
                    solidUpdater.EnsureBRepsAreCurrent();
                }

                FitView();
            }

            // Compares the exact type, so a tool derived from SelectionTool is also replaced by a
            // plain SelectionTool after a load.
            if (mActiveUserTool.GetType() != typeof(SelectionTool))
            {
                SelectUserTool(new SelectionTool());
            }
            if (CamFileChanged != null)
            {
                CamFileChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Clears both front and rear selection on every hole and raises SelectionChanged only if
        /// at least one flag was set. Needs a loaded piece.
        /// </summary>
        public void DeselectAllHoles()
        {
            bool selectionChanged = false;
            foreach (HoleView holeView in mPieceView.Holes)
            {
                if (holeView.Selected)
                {
                    holeView.Selected = false;
                    selectionChanged = true;
                }
                if (holeView.RearSelected)
                {
                    holeView.RearSelected = false;
                    selectionChanged = true;
                }
            }
            if (selectionChanged)
            {
                OnSelectionChanged();
            }
        }
        public void DeselectAllCuts()
        {
        }

        /// <summary>
        /// Returns whether anything was selected.
        /// </summary>
        public bool DeselectEverything()
        {
            // Reports whether any feature or rear hole was selected, but does not raise
            // SelectionChanged; OnPick and the Escape key do that. The array and grouping flags
            // and the cope selection are cleared as well but do not count toward the result.
            // Returns false when no piece is loaded.
            bool anythingWasSelected = false;
            if (mPieceView != null)
            {
                foreach (HoleView hole in mPieceView.Holes)
                {
                    hole.SelectedArray = false;
                    hole.WasSelectedDueToGrouping = false;
                }
                foreach (ISelectable item in mPieceView.GetSelectedFeatures())
                {
                    anythingWasSelected = true;
                    item.Selected = false;
                }
                foreach (HoleView hole in mPieceView.Holes.Where(x => x.RearSelected))
                {
                    anythingWasSelected = true;
                    hole.RearSelected = false;
                }
                mPieceView.Cope.ClearSelection();
            }

            return anythingWasSelected;
        }

        /// <summary>
        /// Each feature is placed at its recorded start plus the whole offset, so repeated preview
        /// calls do not add up. A start of (10, 0) with offset (5, 2) gives (15, 2); a later call
        /// with offset (6, 2) gives (16, 2), not (21, 4). Preview calls skip the undo snapshot.
        /// </summary>
        public void MoveSelected(List<Pair<ISelectable, Vector2>> selectedPositions, Vector2 offset, bool preview)
        {
            foreach (Pair<ISelectable, Vector2> pair in selectedPositions)
            {
                pair.First.Position = pair.Second + offset;
            }
            OnFeaturesMoved(selectedPositions.Select(x => x.First).ToList(), preview);
        }

        /// <summary>
        /// Used after whole-piece rotations and mirrors. Every feature is reported as moved and one
        /// undo snapshot is taken.
        /// </summary>
        public void OnAllFeaturesMoved()
        {
            this.OnFeaturesMoved(this.mPieceView.GetAllFeatures().ToList(), false);
        }

        /// <summary>
        /// Refresh repaints synchronously rather than queueing a repaint, so drag previews follow
        /// the mouse. Only the final, non-preview call saves an undo state, so a drag becomes one
        /// undo step.
        /// </summary>
        private void OnFeaturesMoved(List<ISelectable> features, bool preview)
        {
            mPieceView.RefreshLayout();
            this.Refresh();

            if (this.mSolidUpdater != null)
            {
                this.mSolidUpdater.FlagPieceEdited();
            }
            if (FeatureMoved != null)
            {
                FeatureMoved(this, new FeatureEventArgs(features));
            }
            if (!preview)
            {
                SaveState();
            }
        }


        /// <summary>
        /// Window zoom and window selection are temporary tools. mPrevUserTool keeps the tool
        /// active before the first of them and is not overwritten when several follow in a row. Any
        /// other tool clears it. ParentControl is set before OnUserToolChanged updates the toolbar.
        /// </summary>
        public void SelectUserTool(UserTool userTool)
        {
            UserTool prevUserTool = mActiveUserTool;
            if (userTool is WindowInTool || userTool is SelectionWindowTool)
            {
                if (mPrevUserTool == null)
                {
                    mPrevUserTool = mActiveUserTool;
                }
            }
            else
            {
                mPrevUserTool = null;
            }
            mActiveUserTool = userTool;
            userTool.ParentControl = this;

            OnUserToolChanged(prevUserTool, mActiveUserTool);
        }

        /// <summary>
        /// Selects the features inside the client rectangle according to the modifier, front
        /// features first and rear holes second, and raises SelectionChanged once at the end if
        /// anything changed.
        /// </summary>
        protected override void OnPick(Rectangle rect, PickType pickType, SelectionModifier selectionModifier)
        {
            if (this.mPieceView == null)
                return;

            bool somethingChanged = false;
            bool breakOutOfWhileLoop = false;
            if (selectionModifier == SelectionModifier.Replace)
            {
                somethingChanged = this.DeselectEverything();
            }

            // Both corners are converted together so that the un-shrinking of X applies to the
            // rectangle's corners.
            PointF[] pointArray = new PointF[] { rect.Location, new PointF(rect.Right, rect.Bottom) };
            PointsToDrawing(pointArray);
            RectangleF drawingRect = new RectangleF(pointArray[0].X, pointArray[0].Y, pointArray[1].X - pointArray[0].X, pointArray[1].Y - pointArray[0].Y);

            // Already-selected features are ordered first, so on a single click over overlapping
            // features Toggle clears the selected one, and a plain add finds nothing new to select
            // and stops.
            IEnumerable<ISelectable> pickableFeatures = mPieceView.PickFeatures(this, drawingRect, pickType).OrderByDescending(x => x.Selected);

            bool clickIsSinglePoint = (pickType == PickType.Point);
            if (clickIsSinglePoint)
            {
                // A single click on a grouped hole selects its whole group. Clearing
                // clickIsSinglePoint turns the click into an area pick, so the loop below walks
                // every hole in the group instead of stopping after the first.
                if (pickableFeatures.Count() > 0)
                {
                    HoleView hole = pickableFeatures.First() as HoleView;
                    if (hole != null && hole.Group != null)
                    {
                        clickIsSinglePoint = false;

                        IEnumerable<HoleView> x = mPieceView.GetAllHolesInGroup(hole.Group);

                        pickableFeatures = x.AsEnumerable<HoleView>();
                    }

                }

            }

            foreach (ISelectable item in pickableFeatures)
            {
                if (selectionModifier == SelectionModifier.Toggle)
                {
                    item.Selected = !item.Selected;
                    somethingChanged = true;
                }
                else
                {
                    if (!item.Selected)
                    {
                        item.Selected = true;
                        somethingChanged = true;
                    }
                }
                // On a single click only the first feature is handled. The flag then tells the
                // rear-hole pass to skip.
                if (clickIsSinglePoint)
                {
                    breakOutOfWhileLoop = true;
                    break;
                }
            }

            // Rear holes are tried on area picks, and on single clicks that hit no front feature.
            // Front and rear choices never both happen for one click.
            if (!(breakOutOfWhileLoop && clickIsSinglePoint))
            {
                IEnumerable<ISelectable> rearHoles = mPieceView.PickRearHoles(drawingRect, pickType).OrderByDescending(x => x.RearSelected);
                // Same group widening as for front holes, applied to the rear selection flags.
                if (clickIsSinglePoint && rearHoles.Count() > 0)
                {
                    HoleView hole = rearHoles.First() as HoleView;
                    if (hole != null && hole.Group != null)
                    {
                        clickIsSinglePoint = false;

                        IEnumerable<HoleView> y = mPieceView.GetAllHolesInGroup(hole.Group);

                        rearHoles = y.AsEnumerable<HoleView>();
                    }

                }

                foreach (HoleView rh in rearHoles)
                {
                    if (selectionModifier == SelectionModifier.Toggle)
                    {
                        rh.RearSelected = !rh.RearSelected;
                        somethingChanged = true;
                    }
                    else
                    {
                        if (!rh.RearSelected)
                        {
                            rh.RearSelected = true;
                            somethingChanged = true;
                        }
                    }
                    if (clickIsSinglePoint)
                    {
                        breakOutOfWhileLoop = true;
                        break;
                    }
                }
            }

            if (somethingChanged)
            {
                OnSelectionChanged();
            }
        }

        /// <summary>
        /// Repaints before notifying, so listeners that read the view see the new selection state.
        /// </summary>
        public void OnSelectionChanged()
        {
            this.Invalidate();
            if (SelectionChanged != null)
            {
                SelectionChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Callers take the features out of the piece first, so the undo snapshot taken last
        /// already lacks them.
        /// </summary>
        public void OnFeaturesDeleted(List<ISelectable> features)
        {
            this.Invalidate2DAndFlagSolidsForRegeneration();
            if (FeatureDeleted != null)
            {
                FeatureDeleted(this, new FeatureEventArgs(features));
            }
            SaveState();
        }
        /// <summary>
        /// Passing false lets a caller add several holes and take one snapshot itself. The layout
        /// is refreshed after listeners have been told.
        /// </summary>
        public void OnHoleCreated(bool saveState = true)
        {
            this.Invalidate2DAndFlagSolidsForRegeneration();
            if (HoleCreated != null)
            {
                HoleCreated(this, new EventArgs());
            }
            mPieceView.RefreshLayout();
            if (saveState) SaveState();

        }

        public void OnScribeCreated()
        {
            this.Invalidate2DAndFlagSolidsForRegeneration();
            if (ScribeCreated != null)
            {
                ScribeCreated(this, new EventArgs());
            }
            SaveState();
        }

        public void OnScribePointAdded()
        {
            this.Invalidate2DAndFlagSolidsForRegeneration();
            if (ScribePointAdded != null)
            {
                ScribePointAdded(this, new EventArgs());
            }
            SaveState();
        }

        public void OnScribePartAdded()
        {
            this.Invalidate2DAndFlagSolidsForRegeneration();
            if (ScribePartAdded != null)
            {
                ScribePartAdded(this, new EventArgs());
            }
            SaveState();
        }

        /// <summary>
        /// Raised after every snapshot, undo and redo, and when a new manager is created for a
        /// loaded piece.
        /// </summary>
        public void OnUndoStateChanged()
        {
            if (UndoStateChanged != null)
            {
                UndoStateChanged(this, new EventArgs());
            }
        }

        #endregion

        /// <summary>
        /// Both outputs always hold the same value. With a piece loaded they are true only when the
        /// 2D view has focus and the control is not view-only. Without a piece the focus argument
        /// is ignored, so (false, not view-only) still gives true.
        /// </summary>
        internal void ShouldEdittingToolsBeOn(bool focusOn2D, out bool shouldAddCutToolsBeEnabled, out bool shouldNonCutEdittingToolsBeEnabled)
        {

            if (mPieceView != null)
            {
                shouldNonCutEdittingToolsBeEnabled = focusOn2D && !mViewOnlyMode;
                shouldAddCutToolsBeEnabled = shouldNonCutEdittingToolsBeEnabled;
            }
            else
            {
                shouldNonCutEdittingToolsBeEnabled = !mViewOnlyMode;
                shouldAddCutToolsBeEnabled = !mViewOnlyMode;

            }
        }

        #region Dock Pane control visibility

        /// <summary>
        /// Unlike the pane properties, this reads Parent.Parent.Parent directly, so it needs the
        /// control to have at least two parents. The first showing widens the pane to the larger of
        /// 40% of this control's width and its current width: at 1000 wide with a 300-wide pane,
        /// the pane becomes 400.
        /// </summary>
        internal void ShowCopeEditControl()
        {
            CamContainerControl parentControl = this.Parent.Parent.Parent as CamContainerControl;
            if (parentControl != null)
            {
                parentControl.DockManager.PaneFromControl(parentControl.CopeEditControl).Show();

                if (!this.mHasSetCopeEditControlDefaultSize)
                {
                    Size ds = parentControl.DockManager.PaneFromControl(parentControl.CopeEditControl).DockAreaPane.Size;
                    Size newSize = new Size((int)Math.Max(this.Size.Width * 0.4, ds.Width), this.Size.Height);
                    parentControl.DockManager.PaneFromControl(parentControl.CopeEditControl).DockAreaPane.Size = newSize;
                    this.mHasSetCopeEditControlDefaultSize = true;
                }
            }
        }

        /// <summary>
        /// Closing also clears the cope editor's selection, so reopening it starts with nothing
        /// chosen.
        /// </summary>
        internal void CloseCopeEditControl()
        {
            CamContainerControl parentControl = this.Parent.Parent.Parent as CamContainerControl;
            if (parentControl != null)
            {
                parentControl.DockManager.PaneFromControl(parentControl.CopeEditControl).Close();
                parentControl.CopeEditControl.ClearSelection();
            }
        }

        /// <summary>
        /// The pane loads its values from the active tool after it is shown. The first showing gets
        /// at least 30% of this control's width.
        /// </summary>
        internal void ShowChopExtendControl()
        {
            CamContainerControl parentControl = this.Parent.Parent.Parent as CamContainerControl;
            if (parentControl != null)
            {
                parentControl.DockManager.PaneFromControl(parentControl.ChopExtendControl).Show();
                parentControl.ChopExtendControl.FetchValuesFromTool();

                if (!this.mHasSetChopExtendControlDefaultSize)
                {
                    Size ds = parentControl.DockManager.PaneFromControl(parentControl.ChopExtendControl).DockAreaPane.Size;
                    Size newSize = new Size((int)Math.Max(this.Size.Width * 0.3, ds.Width), this.Size.Height);
                    parentControl.DockManager.PaneFromControl(parentControl.ChopExtendControl).DockAreaPane.Size = newSize;
                    this.mHasSetChopExtendControlDefaultSize = true;
                }
            }
        }

        /// <summary>
        /// Closing takes an undo snapshot, so edits made through the pane become one undo step.
        /// </summary>
        internal void CloseChopExtendControl()
        {
            CamContainerControl parentControl = this.Parent.Parent.Parent as CamContainerControl;
            if (parentControl != null)
            {
                parentControl.DockManager.PaneFromControl(parentControl.ChopExtendControl).Close();
                SaveState();
            }
        }

        /// <summary>
        /// Starts the hole editor with a default regular hole at the origin of the front web face.
        /// Its depth is half the web plate depth (a plate depth of 10 gives 5), and its head
        /// diameter equals its diameter. Needs a loaded piece.
        /// </summary>
        internal void ShowHoleEditControl()
        {
            CamContainerControl parentControl = this.Parent.Parent.Parent as CamContainerControl;
            if (parentControl != null)
            {
                // create default hole view
                Vector2 position = new Vector2(0d, 0d);
                HoleType holeType = HoleType.Regular;
                double diameter = HoleViewGroup._defaultHoleDiameter;
                double xGap = HoleViewGroup._defaultHoleSpacingX;
                double yGap = HoleViewGroup._defaultHoleSpacingY;
                double slotLength = 0;
                double slotHeight = 0;
                double slotAngleRadians = 0;
                FaceType face = FaceType.WebFront;
                double depth = mPieceView.GetProfileView(face).PlateDepth * 0.5;
                double holeHeadDiameter = diameter;
                bool countersunkBored = false;
                HoleView holeView = new HoleView(mPieceView, face, holeType, diameter, position, slotLength, slotHeight, slotAngleRadians, depth, holeHeadDiameter, countersunkBored);
                holeView.Units = Units;
                holeView.ImperialPrecision = ImperialPrecision;

                parentControl.DockManager.PaneFromControl(parentControl.HoleEditControl).Show();
                parentControl.HoleEditControl.CreateNewHoleGroup(holeView, null);

                if (!this.mHasSetHoleEditControlDefaultSize)
                {
                    Size ds = parentControl.DockManager.PaneFromControl(parentControl.HoleEditControl).DockAreaPane.Size;
                    Size newSize = new Size((int)Math.Max(this.Size.Width * 0.3, ds.Width), this.Size.Height);
                    parentControl.DockManager.PaneFromControl(parentControl.HoleEditControl).DockAreaPane.Size = newSize;
                    this.mHasSetHoleEditControlDefaultSize = true;
                }
            }
        }

        /// <summary>
        /// Closing the hole editor saves the piece state for undo; the holes view pane does the
        /// same when closed.
        /// </summary>
        internal void CloseHoleEditControl()
        {
            CamContainerControl parentControl = this.Parent.Parent.Parent as CamContainerControl;
            if (parentControl != null)
            {
                parentControl.DockManager.PaneFromControl(parentControl.HoleEditControl).Close();
                SaveState();
            }
        }

        internal void ShowHolesViewControl()
        {
            CamContainerControl parentControl = this.Parent.Parent.Parent as CamContainerControl;
            if (parentControl != null)
            {
                parentControl.DockManager.PaneFromControl(parentControl.HolesViewControl).Show();
            }
        }

        internal void CloseHolesViewControl()
        {
            CamContainerControl parentControl = this.Parent.Parent.Parent as CamContainerControl;
            if (parentControl != null)
            {
                parentControl.DockManager.PaneFromControl(parentControl.HolesViewControl).Close();
                SaveState();
            }
        }

        #endregion
        #region Scribe deletion methods
        /// <summary>
        /// Each part is removed from its own scribe, and a scribe left with no parts is taken off
        /// the piece. One deletion notice and one undo snapshot cover the whole list; an empty list
        /// changes nothing.
        /// </summary>
        private void DeleteScribeParts(List<ScribePart> scribeParts)
        {
            foreach (ScribePart scribePart in scribeParts)
            {
                var scribe = scribePart.ParentScribe;
                scribe.Parts.Remove(scribePart);

                if (scribe.Parts.Count == 0)
                {
                    scribe.ParentPiece.Scribes.Remove(scribe);
                }
            }
            if (scribeParts.Count > 0)
            {
                this.OnFeaturesDeleted(scribeParts.Cast<ISelectable>().ToList());
                this.OnSelectionChanged();
            }
        }

        private void DeleteSelectedScribes()
        {
            // Parts are gathered before RemoveAll, because the removed scribes can no longer be
            // found afterwards. Listeners are told only when at least one scribe was removed.
            List<ScribePart> scribePartsToDelete = mPieceView.Scribes.Where(x => x.Selected).SelectMany(y => y.Parts).ToList();
            List<ScribeText> scribeTextsToDelete = mPieceView.Scribes.Where(x => x.Selected).Select(y => y.Text).ToList();
            if (mPieceView.Scribes.RemoveAll(x => x.Selected) > 0)
            {
                List<ISelectable> allScribePartsToDelete = new List<ISelectable>();
                allScribePartsToDelete.AddRange(scribePartsToDelete.Cast<ISelectable>().ToList());
                this.OnFeaturesDeleted(allScribePartsToDelete);
                this.OnSelectionChanged();
            }
        }

        /// <summary>
        /// The first selected part that carries text is edited through a clone, so Cancel leaves
        /// the text unchanged and OK copies the clone back.
        /// </summary>
        private void ScribeTextProperties()
        {
            ScribePart scribePart = this.mPieceView.GetSelectedFeatures().OfType<ScribePart>().Where(x => x.Text != null).FirstOrDefault();
            if (scribePart != null)
            {
                var clone = (ScribeText)scribePart.Text.Clone(scribePart);

                using (Forms.PropertiesForm propertiesForm = new Forms.PropertiesForm(this, clone))
                {
                    if (propertiesForm.ShowDialog(this) == DialogResult.OK)
                    {
                        scribePart.Text.CopyFrom(clone);
                        OnSelectionChanged();
                    }
                }
            }
        }

        private void ScribeGroupProperties()
        {
            // Weld marking data is looked for first; layout marking data is only tried when no
            // selected part belongs to a weld-marked scribe.
            ScribePart scribePart = this.mPieceView.GetSelectedFeatures().OfType<ScribePart>().Where(x => x.ParentScribe.GroupData != null && x.ParentScribe.GroupData is ScribeWWeldMarkingData).FirstOrDefault();
            if (scribePart != null)
            {
                Scribe scribe = scribePart.ParentScribe;
                if (scribe != null)
                {
                    ScribeWWeldMarkingData scribeData = scribe.GroupData as ScribeWWeldMarkingData;
                    if (scribeData != null)
                    {
                        var clone = scribeData.Clone() as ScribeWWeldMarkingData;

                        using (Forms.PropertiesForm propertiesForm = new Forms.PropertiesForm(this, clone))
                        {
                            if (propertiesForm.ShowDialog(this) == DialogResult.OK)
                            {
                            }
                        }
                    }
                }
            }
            else
            {
                scribePart = this.mPieceView.GetSelectedFeatures().OfType<ScribePart>().Where(x => x.ParentScribe.GroupData != null && x.ParentScribe.GroupData is ScribeLayoutMarkingData).FirstOrDefault();
                if (scribePart != null)
                {
                    Scribe scribe = scribePart.ParentScribe;
                    if (scribe != null)
                    {
                        ScribeLayoutMarkingData scribeData = scribe.GroupData as ScribeLayoutMarkingData;
                        if (scribeData != null)
                        {
                            var clone = scribeData.Clone() as ScribeLayoutMarkingData;

                            using (Forms.PropertiesForm propertiesForm = new Forms.PropertiesForm(this, clone))
                            {
                                if (propertiesForm.ShowDialog(this) == DialogResult.OK)
                                {
                                }
                            }
                        }
                    }
                }
            }
        }

        private void DeleteSelectedScribeParts()
        {
            // Gathers selected parts from every scribe on the piece, whether or not their scribe
            // is selected.
            List<ScribePart> scribePartsToDelete = mPieceView.Scribes.SelectMany(x => x.Parts).Where(y => y.Selected).ToList();

            this.DeleteScribeParts(scribePartsToDelete);
        }

        #endregion

        /// <summary>
        /// If any selected hole belongs to a partly selected group, the user must confirm; Cancel
        /// leaves the piece untouched. On OK the holes returned for dissolving lose their group
        /// before every selected hole is removed. Listeners are told only when the returned delete
        /// list is not empty.
        /// </summary>
        private void DeleteSelectedHoles()
        {
            int numberOfHolesInPartialGroups;
            int tmpNumPartialGroups;
            int numberOfHolesInGroup1;
            List<HoleView> partialGroupHolesToDissolve;
            List<HoleView> holesToDelete = mPieceView.GetSelectedHolesIdentifyingPartialGroupSelection(out numberOfHolesInPartialGroups, out tmpNumPartialGroups, out numberOfHolesInGroup1, out partialGroupHolesToDissolve);
            if (numberOfHolesInPartialGroups != 0)
            {
                if (MessageBox.Show(CamViewerStrings.DeleteToolUnGroupHolesCaption, CamViewerStrings.WarningCaption, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
                {
                    return;
                }

                foreach (HoleView holeView in partialGroupHolesToDissolve) holeView.Group = null;

            }

            mPieceView.Holes.RemoveAll(x => x.Selected);
            if (holesToDelete.Count != 0)
            {
                List<ISelectable> selection = holesToDelete.Cast<ISelectable>().ToList();
                this.OnFeaturesDeleted(selection);
                this.OnSelectionChanged();
            }
        }

        /// <summary>
        /// Only with the new hole edit tool. Clears holes that were selected solely through their
        /// group and always raises SelectionChanged, even when none were cleared.
        /// </summary>
        private void DeselectRelatedGroupHoles()
        {
            if (CamForm.UseNewHoleEditTool)
            {
                List<ISelectable> selection = mPieceView.GetSelectedFeatures().ToList();
                List<HoleView> holesToDelete = new List<HoleView>();
                foreach (ISelectable ss in selection)
                {
                    if (ss is HoleView)
                    {
                        HoleView hv = ss as HoleView;
                        if (hv.WasSelectedDueToGrouping)
                        {
                            hv.Selected = false;
                            hv.SelectedArray = false;
                            hv.WasSelectedDueToGrouping = false;
                        }
                    }

                }
                this.OnSelectionChanged();
            }
        }

        /// <summary>
        /// The new path takes an undo snapshot and a cancel snapshot before anything changes. When
        /// the selected holes form a detectable group, they are removed from the piece and rebuilt
        /// by the edit tool in the editor pane. The old path edits a clone of the first selected
        /// hole.
        /// </summary>
        private void EditHoleProperties()
        {
            if (CamForm.UseNewHoleEditTool)
            {
                this.SaveState();
                this.HoleEditControl.SavePieceStateForCancelWhenEditingExistingHoleProperties();
                HoleEditTool editTool = new HoleEditTool();
                editTool.ParentControl = this;

                List<ISelectable> selection = mPieceView.GetSelectedFeatures().ToList();
                List<HoleView> holesToEdit = new List<HoleView>();
                foreach (ISelectable ss in selection)
                {
                    if (ss is HoleView) holesToEdit.Add(ss as HoleView);

                }

                HoleViewGroup group;
                Vector2 offset;
                FaceType face;

                if (editTool.DetectHoleArrayGroupsFromHoleList(holesToEdit, this.mPieceView, out group, out face, out offset))
                {
                    int numberOfHolesInPartialGroups;
                    int tmpNumPartialGroups;
                    int numberOfHolesInGroup1;
                    List<HoleView> partialGroupHolesToDissolve;
                    List<HoleView> holesToDelete = mPieceView.GetSelectedHolesIdentifyingPartialGroupSelection(out numberOfHolesInPartialGroups, out tmpNumPartialGroups, out numberOfHolesInGroup1, out partialGroupHolesToDissolve);
                    // With P the holes in partial groups, T the partial-group count and G1 the
                    // holes in the first group: P=0, T=0 gives no prompt; P=0, T=1, G1=0 gives
                    // none; P=0, T=1, G1=3 prompts; P=0, T=2 prompts.
                    if (!(numberOfHolesInPartialGroups == 0 && tmpNumPartialGroups <= 1) || (numberOfHolesInGroup1 > 0 && (numberOfHolesInPartialGroups != 0 || tmpNumPartialGroups != 0)))
                    {
                        if (MessageBox.Show(CamViewerStrings.EditHolesUnGroupHolesCaption, CamViewerStrings.WarningCaption, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
                        {
                            return;
                        }

                        foreach (HoleView holeView in partialGroupHolesToDissolve) holeView.Group = null;
                    }
                    // The selected holes leave the piece here, and the edit tool recreates them as
                    // the detected group on the next lines.
                    this.PieceView.Holes.RemoveAll(x => x.Selected);
                    SelectUserTool(editTool);
                    editTool.CreateDetectedHoleGroups(group, face, offset);
                    this.HoleEditControl.EditSelectedHolePropertiesMode();
                }
            }
            else
            {
                HoleView hole = mPieceView.Holes.Where(x => x.Selected).FirstOrDefault();
                if (hole != null)
                {
                    List<ISelectable> holesSelectedForDeleteWhenMovementIsCompleted = new List<ISelectable>();
                    holesSelectedForDeleteWhenMovementIsCompleted.Add(hole);
                    var clone = hole.Clone();

                    using (Forms.PropertiesForm propertiesForm = new Forms.PropertiesForm(this, clone))
                    {
                        // On OK the original is removed and reported, then the clone is added and
                        // reported, so this edit takes two undo snapshots.
                        if (propertiesForm.ShowDialog(this) == DialogResult.OK)
                        {
                            mPieceView.Holes.Remove(hole);
                            this.OnFeaturesDeleted(holesSelectedForDeleteWhenMovementIsCompleted);
                            mPieceView.Holes.Add(clone);
                            this.OnHoleCreated();
                            this.OnSelectionChanged();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets every front hole's Selected flag and repaints; rear selection is left as it is.
        /// </summary>
        private void DimensionAll()
        {
            foreach (HoleView hole in mPieceView.Holes)
            {
                hole.Selected = true;
            }
            this.OnSelectionChanged();
        }

        /// <summary>
        /// Clears both front and rear selection on every hole.
        /// </summary>
        private void UndimensionAll()
        {
            foreach (HoleView hole in mPieceView.Holes)
            {
                hole.Selected = false;
                hole.RearSelected = false;
            }
            this.OnSelectionChanged();
        }

        /// <summary>
        /// Each copy starts at its original's position and takes over the selection from it, then
        /// the move tool is made active so the copies can be placed. OnHoleCreated takes one
        /// snapshot for all copies.
        /// </summary>
        private void DuplicateHoles()
        {
            List<ISelectable> selection = mPieceView.Holes.Where(x => x.Selected).Cast<ISelectable>().ToList();
            foreach (HoleView holeView in selection)
            {
                HoleView newHole = new HoleView(mPieceView, holeView.Face, holeView.HoleType, holeView.Diameter, holeView.Position,
                  holeView.SlotLength, holeView.SlotHeight, holeView.SlotAngleRadians, holeView.Depth, holeView.HeadDiameter, holeView.CountersunkBored);
                newHole.Selected = true;
                mPieceView.Holes.Add(newHole);
                holeView.Selected = false;
            }
            this.OnHoleCreated();

            this.OnSelectionChanged();
            this.SelectUserTool(new MoveRelativeTool());
        }

        /// <summary>
        /// Copies every selected hole into a rows by columns grid, skipping the original's own
        /// cell. With 2 rows, 3 columns, column spacing 50 and row spacing 30, five copies go to
        /// offsets (50,0), (100,0), (0,30), (50,30) and (100,30). With 1 by 1 no copies are made
        /// and the original stays selected. Cancel changes nothing.
        /// </summary>
        private void ArrayCopyHoles()
        {
            using (ArrayCopyForm arrayForm = new ArrayCopyForm(this))
            {
                if (arrayForm.ShowDialog(this) == DialogResult.OK)
                {
                    int rows = arrayForm.NumRows;
                    int cols = arrayForm.NumColumns;
                    double rowSpacing = arrayForm.RowSpacing;
                    double colSpacing = arrayForm.ColumnSpacing;
                    List<ISelectable> selection = mPieceView.Holes.Where(x => x.Selected).Cast<ISelectable>().ToList();
                    foreach (HoleView holeView in selection)
                    {
                        for (int row = 0; row < rows; row++)
                        {
                            for (int col = 0; col < cols; col++)
                            {
                                if (row != 0 || col != 0)
                                {
                                    Vector2 offset = new Vector2(col * colSpacing, row * rowSpacing);
                                    HoleView newHole = new HoleView(mPieceView, holeView.Face, holeView.HoleType, holeView.Diameter, holeView.Position + offset,
                                      holeView.SlotLength, holeView.SlotHeight, holeView.SlotAngleRadians, holeView.Depth, holeView.HeadDiameter, holeView.CountersunkBored);
                                    newHole.Selected = true;
                                    mPieceView.Holes.Add(newHole);
                                    holeView.Selected = false;
                                }
                            }
                        }
                    }
                    this.OnHoleCreated();
                    this.OnSelectionChanged();
                }
            }
        }

        private void EditCutProperties()
        {
        }

        private void DeleteSelectedCuts()
        {
        }
        private void DeleteAllCuts()
        {
        }

        private void DeleteSelectedCutPoint()
        {
        }

        /// <summary>
        /// GetMouseOverType only ever returns Measurement or Profile.
        /// </summary>
        private enum MouseOverType
        {
            None,
            Profile,
            Hole,
            CutPoint,
            CutEdge,
            Measurement,
        }

        /// <summary>
        /// Needs a loaded piece. Any point not near a measurement counts as Profile.
        /// </summary>
        private MouseOverType GetMouseOverType(Point point)
        {
            // pick tolerance
            double tolerance = this.ScaledPickTolerance;

            // current pos
            Vector2 pos = (Vector2)PointToDrawing(point);

            Measurement meas;
            if (mPieceView.GetMeasurement(pos, tolerance, out meas))
            {
                return MouseOverType.Measurement;
            }

            // nothing
            return MouseOverType.Profile;
        }

        private void AddCutPoint(Point point)
        {
        }

        /// <summary>
        /// Removes the measurement nearest the given client point within the scaled tolerance. The
        /// removal and its snapshot happen only when one is found.
        /// </summary>
        private void DeleteMeasurement(Point point)
        {
            Measurement meas;
            double tolerance = this.ScaledPickTolerance;
            if (mPieceView.GetMeasurement((Vector2)PointToDrawing(point), tolerance, out meas))
            {
                DeleteMeasurement(meas);
                this.Invalidate();
            }
        }

        /// <summary>
        /// Drawing X is shrunk by the piece view before the base transform; PointToDrawing and
        /// PointsToDrawing undo this, so the mappings must stay inverses of each other. Y is
        /// unchanged. This method and PointsToDrawing need a loaded piece; PointToDrawing skips the
        /// X step when there is none.
        /// </summary>
        public override Point DrawingPointToClient(PointF point)
        {
            point.X = (float)this.mPieceView.GetShrunkPosition(point.X);
            return base.DrawingPointToClient(point);
        }

        public override PointF PointToDrawing(Point point)
        {
            PointF p = base.PointToDrawing(point);
            if (this.mPieceView != null)
                p.X = (float)this.mPieceView.GetUnshrunkPosition(p.X);
            return p;
        }

        public override void PointsToDrawing(PointF[] points)
        {
            base.PointsToDrawing(points);
            for (int i = 0; i < points.Length; i++)
            {
                points[i].X = (float)this.mPieceView.GetUnshrunkPosition(points[i].X);
            }
        }

        /// <summary>
        /// Each selected slot or square slot becomes one regular hole of the same diameter at the
        /// slot's midpoint: a slot from (100, 20) to (160, 20) gives a hole at (130, 20). The set
        /// is built first so RemoveAll removes only the original slots. The new holes are selected.
        /// </summary>
        private void ConvertSlotToCentralHole()
        {
            HashSet<HoleView> slotHoles = new HashSet<HoleView>(mPieceView.Holes.Where(x => x.Selected == true &&
                                                                                            (x.HoleType == HoleType.Slot ||
                                                                                             x.HoleType == HoleType.SquareSlot)));

            foreach (HoleView holeView in slotHoles)
            {
                Vector2 position = 0.5 * (holeView.Position + holeView.SlotEndPosition);
                HoleView newHole = new HoleView(mPieceView, holeView.Face, HoleType.Regular, holeView.Diameter, position,
                  0, 0, 0, holeView.Depth, holeView.HeadDiameter, holeView.CountersunkBored);
                newHole.Selected = true;
                mPieceView.Holes.Add(newHole);
            }

            mPieceView.Holes.RemoveAll(x => slotHoles.Contains(x));

            this.OnHoleCreated();
        }

        /// <summary>
        /// Each selected slot becomes two regular holes, one at its start and one at its end, both
        /// selected. The set of originals is fixed before removal, as in the central-hole
        /// conversion.
        /// </summary>
        private void ConvertSlotToTwoEndHoles()
        {
            HashSet<HoleView> slotHoles = new HashSet<HoleView>(mPieceView.Holes.Where(x => x.Selected == true &&
                                                                                            (x.HoleType == HoleType.Slot || x.HoleType == HoleType.SquareSlot)));
            foreach (HoleView holeView in slotHoles)
            {
                HoleView newHole1 = new HoleView(mPieceView, holeView.Face, HoleType.Regular, holeView.Diameter, holeView.Position,
                  0, 0, 0, holeView.Depth, holeView.HeadDiameter, holeView.CountersunkBored);
                HoleView newHole2 = new HoleView(mPieceView, holeView.Face, HoleType.Regular, holeView.Diameter, holeView.SlotEndPosition,
                  0, 0, 0, holeView.Depth, holeView.HeadDiameter, holeView.CountersunkBored);
                newHole1.Selected = true;
                newHole2.Selected = true;
                mPieceView.Holes.Add(newHole1);
                mPieceView.Holes.Add(newHole2);
            }

            mPieceView.Holes.RemoveAll(x => slotHoles.Contains(x));

            this.OnHoleCreated();
        }

        private enum MirrorDirection
        {
            Horizontally, // Reflection about the y-axis.
            Vertically, // Reflection about the x-axis.
            Rotate180,
        }

        /// <summary>
        /// Positions are reflected within the face's profile size. With a size of (1000, 200), the
        /// point (100, 50) goes to (900, 50) horizontally, (100, 150) vertically and (900, 150) for
        /// Rotate180, which applies both reflections.
        /// </summary>
        private Vector2 MirrorPosition(Vector2 position, Vector2 profileSize, MirrorDirection mirrorDirection)
        {
            if (mirrorDirection == MirrorDirection.Horizontally || mirrorDirection == MirrorDirection.Rotate180)
                position.X = profileSize.X - position.X;
            if (mirrorDirection == MirrorDirection.Vertically || mirrorDirection == MirrorDirection.Rotate180)
                position.Y = profileSize.Y - position.Y;
            return position;
        }

        private void MirrorSelected(MirrorDirection mirrorDirection)
        {
            IEnumerable<HoleView> selectedHoles = this.mPieceView.Holes.Where(x => x.Selected);
            foreach (HoleView hole in selectedHoles)
            {
                ProfileView profileView = this.mPieceView.GetProfileView(hole.Face);
                hole.Position = MirrorPosition(hole.Position, profileView.ProfileSize, mirrorDirection);
                // Slot angles are in radians: a vertical mirror negates the angle, a horizontal
                // one gives π minus it, and a half turn adds π. An angle of π/6 becomes 5π/6 after
                // a horizontal mirror.
                if (mirrorDirection == MirrorDirection.Vertically)
                {
                    hole.SlotAngleRadians = -hole.SlotAngleRadians;
                }
                else if (mirrorDirection == MirrorDirection.Horizontally)
                {
                    hole.SlotAngleRadians = Math.PI - hole.SlotAngleRadians;
                }
                else if (mirrorDirection == MirrorDirection.Rotate180)
                {
                    hole.SlotAngleRadians = Math.PI + hole.SlotAngleRadians;
                }
            }

            IEnumerable<Scribe> selectedScribes = this.mPieceView.Scribes.Where(x => x.Selected);
            foreach (Scribe scribe in selectedScribes)
            {
                ProfileView profileView = this.mPieceView.GetProfileView(scribe.Face);
                if (scribe.Text != null)
                {
                    scribe.Text.Position = MirrorPosition(scribe.Text.Position, profileView.ProfileSize, mirrorDirection);
                    // Scribe text angles follow the same rules as slot angles, but in degrees, so
                    // 180 stands where π stands for slots.
                    if (mirrorDirection == MirrorDirection.Vertically)
                    {
                        scribe.Text.Angle = -scribe.Text.Angle;
                    }
                    else if (mirrorDirection == MirrorDirection.Horizontally)
                    {
                        scribe.Text.Angle = 180 - scribe.Text.Angle;
                    }
                    else if (mirrorDirection == MirrorDirection.Rotate180)
                    {
                        scribe.Text.Angle = 180 + scribe.Text.Angle;
                    }
                }
                foreach (ScribePart scribePart in scribe.Parts)
                {
                    // Rotate180 flips the contour on both axes.
                    if (mirrorDirection == MirrorDirection.Horizontally || mirrorDirection == MirrorDirection.Rotate180)
                        ((TALLENEX.StruCam.Contour)scribePart.Contour).FlipInFaceXAxis(false);
                    if (mirrorDirection == MirrorDirection.Vertically || mirrorDirection == MirrorDirection.Rotate180)
                        ((TALLENEX.StruCam.Contour)scribePart.Contour).FlipInFaceYAxis(false);

                    // A single reflection reverses the order in which a contour is traversed, so
                    // the two mirrors also reverse the direction. Rotate180 is two reflections and
                    // keeps the direction.
                    if (mirrorDirection != MirrorDirection.Rotate180)
                    {
                        ((TALLENEX.StruCam.Contour)scribePart.Contour).FlipDirection();
                    }
                }
            }

            // One notification and one undo snapshot cover every mirrored hole and scribe.
            this.OnFeaturesMoved(this.mPieceView.GetSelectedFeatures().ToList(), false);
        }
        public void AddMeasurement(Measurement measurement)
        {
            mPieceView.Measurements.Add(measurement);
            SaveState();
        }

        /// <summary>
        /// Returns false and takes no snapshot when the measurement was not in the piece.
        /// </summary>
        public bool DeleteMeasurement(Measurement measurement)
        {
            bool result = mPieceView.Measurements.Remove(measurement);
            if (result)
            {
                SaveState();
            }
            return result;
        }

        #region Undo / Redo

        public bool Undo()
        {
            // The chop/extend tool rebuilds the piece from its own snapshot, which a state
            // restored under it would lose, so undo and redo wait until it is closed.
            if (mUndoManager == null || mActiveUserTool is ChopExtendTool)
                return false;
            // On success, listeners are told and the view and solids are refreshed; a failed undo
            // changes nothing.
            bool result = mUndoManager.Undo();
            if (result)
            {
                this.OnUndoStateChanged();
                this.Invalidate2DAndFlagSolidsForRegeneration();
            }
            return result;
        }

        public bool Redo()
        {
            if (mUndoManager == null || mActiveUserTool is ChopExtendTool)
                return false;
            bool result = mUndoManager.Redo();
            if (result)
            {
                this.OnUndoStateChanged();
                this.Invalidate2DAndFlagSolidsForRegeneration();
            }
            return result;
        }

        /// <summary>
        /// UndoStateChanged is raised even without a manager, so listeners can refresh their
        /// buttons in either case.
        /// </summary>
        public void SaveState()
        {
            if (this.mUndoManager != null) this.mUndoManager.SaveState();
            this.OnUndoStateChanged();
        }

        /// <summary>
        /// Repaints the 2D view and, when a piece is loaded, marks its solids as needing to be
        /// rebuilt.
        /// </summary>
        public void Invalidate2DAndFlagSolidsForRegeneration()
        {
            this.Invalidate();

            if (this.mSolidUpdater != null)
            {
                this.mSolidUpdater.FlagPieceEdited();
            }
        }
        #endregion

        #region Printing

        /// <summary>
        /// Pages are landscape when the drawing is wider than tall: bounds of 1200 by 300 print
        /// landscape, while a square drawing prints portrait.
        /// </summary>
        private CamPrintDocument GetPrintDocument()
        {
            CamPrintDocument printDocument = new CamPrintDocument(this.mPieceView);

            if (this.mPieceView.DrawingBounds.Width > this.mPieceView.DrawingBounds.Height)
            {
                printDocument.DefaultPageSettings.Landscape = true;
            }

            return printDocument;
        }

        /// <summary>
        /// Prints only when the dialog returns OK.
        /// </summary>
        public void Print()
        {
            CamPrintDocument printDocument = this.GetPrintDocument();

            PrintDialog dialog = new PrintDialog();
            dialog.Document = printDocument;
            dialog.UseEXDialog = true;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                printDocument.Print();
            }
        }

        public void QuickPrint()
        {
            CamPrintDocument printDocument = this.GetPrintDocument();
            printDocument.Print();
        }

        /// <summary>
        /// Prints at once with the given printer settings in place of the document's own.
        /// </summary>
        public void QuickPrint(PrinterSettings settings)
        {
            CamPrintDocument printDocument = this.GetPrintDocument();
            printDocument.PrinterSettings = settings;
            printDocument.Print();
        }

        /// <summary>
        /// A print preview provided by the shell is used when the ribbon form has one; otherwise
        /// the library's own preview dialog is opened.
        /// </summary>
        public void PrintPreview()
        {
            bool UsedPrintPreviewInterface = false;
            BaseRibbonForm ribbonForm = this.ParentForm as BaseRibbonForm;
            if (ribbonForm != null )
            {
                IShellInterface shell = ribbonForm.ShellForm as IShellInterface;
                if (shell != null)
                {
                    IPrintPreviewInterface previewProvider = shell.GetApplicationInterface<IPrintPreviewInterface>();
                    previewProvider.ShowPrintPreview(this.GetPrintDocument());
                    UsedPrintPreviewInterface = true;
                }
            }

            if (!UsedPrintPreviewInterface)
            {
                Infragistics.Win.Printing.UltraPrintPreviewDialog dialog = new Infragistics.Win.Printing.UltraPrintPreviewDialog();
                dialog.Document = this.GetPrintDocument();
                dialog.ShowDialog(this);
            }
        }

        #endregion

        /// <summary>
        /// Keeps the "Tools" option set's pressed button in step with the active tool. Selection
        /// matches only the exact SelectionTool type, while the others also match derived types.
        /// Any other tool returns early and leaves the pressed button unchanged.
        /// </summary>
        protected override void OnUserToolChanged(UserTool prevUserTool, UserTool newUserTool)
        {
            base.OnUserToolChanged(prevUserTool, newUserTool);

            if (mToolbarsManager != null)
            {
                OptionSet optionSet = mToolbarsManager.OptionSets["Tools"];
                string key;
                if (newUserTool.GetType() == typeof(SelectionTool))
                {
                    key = "Select";
                }
                else if (newUserTool is PanTool)
                {
                    key = "Pan";
                }
                else if (newUserTool is ZoomTool)
                {
                    key = "Zoom";
                }
                else if (newUserTool is WindowInTool)
                {
                    key = "WindowZoom";
                }
                else if (newUserTool is MeasureTool)
                {
                    key = "Measure";
                }
                else if (newUserTool is RotateTool)
                {
                    key = "Rotate";
                }
                else
                {
                    return;
                }
                optionSet.SelectedTool = (StateButtonTool)optionSet.Tools[key];
            }
        }

        /// <summary>
        /// Raised for both grid buttons; listeners read HolesGridChecked and CutsGridChecked to see
        /// which grids are on.
        /// </summary>
        private void OnGridPanelChanged()
        {
            if (GridPanelChanged != null)
            {
                GridPanelChanged(this, new EventArgs());
            }
        }
        #region Apply Changes To Piece View

        /// <summary>
        /// Each whole-piece change is done by the piece view, then every feature is reported as
        /// moved with one undo snapshot.
        /// </summary>
        public void RotateAboutMemberAxis()
        {
            this.mPieceView.RotateAboutMemberAxis();
            this.OnAllFeaturesMoved();
        }

        public void RotateInFlangePlane()
        {
            this.mPieceView.RotateInFlangePlane();
            this.OnAllFeaturesMoved();
        }

        public void RotateInWebPlane()
        {
            this.mPieceView.RotateInWebPlane();
            this.OnAllFeaturesMoved();
        }

        public void MirrorHorizontal()
        {
            this.mPieceView.MirrorHorizontal();
            this.OnAllFeaturesMoved();
        }

        #endregion
        /// <summary>
        /// Disables every root tool whose key is not in LimitedVersionTools. Shared properties
        /// reach every instance of a tool, context-menu entries included. Nothing here enables
        /// tools again.
        /// </summary>
        public void ApplyLimitedVersionChanges()
        {
            foreach (ToolBase tb in this.mToolbarsManager.Tools)
            {
                if (!CamControl.LimitedVersionTools.Contains(tb.Key))
                {
                    tb.SharedProps.Enabled = false;
                }
            }
        }

        /// <summary>
        /// The text is dropped when the control is not inside a CamForm.
        /// </summary>
        public void SetStatusText(string status)
        {
            CamForm camForm = this.ParentForm as CamForm;
            if (camForm != null)
            {
                camForm.SetStatusText(status);
            }
        }

        /// <summary>
        /// Copies the window's own rendering into a 24-bit bitmap through its device context and
        /// draws that bitmap. The context is released before the Graphics is flushed or the bitmap
        /// used, since GDI+ blocks a Graphics while its handle is out.
        /// </summary>
        protected override void OnPrint(PaintEventArgs e)
        {
            using (Bitmap bmp = new Bitmap(this.Width, this.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb))
            {

                using (Graphics g = Graphics.FromImage(bmp))
                {
                    IntPtr hdc = g.GetHdc();
                    FileOpener.PrintWindow(this.Handle, hdc, 0);
                    g.ReleaseHdc(hdc);
                    g.Flush();

                    e.Graphics.DrawImageUnscaled(bmp, Point.Empty);
                }
            }
        }

        /// <summary>
        /// Only file drops are accepted; other data leaves the effect at None.
        /// </summary>
        private void CamControl_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop, false))
            {
                e.Effect = DragDropEffects.All;
            }
        }

        /// <summary>
        /// Only the first dropped file is loaded; the rest are ignored.
        /// </summary>
        private void CamControl_DragDrop(object sender, DragEventArgs e)
        {
            string[] data = (string[])e.Data.GetData(DataFormats.FileDrop);
            if (data != null)
            {
                if (data.Length > 0)
                {
                    this.LoadCamFile(data[0]);
                }
            }
        }

        private void CamControl_DragOver(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.Move;
        }

        /// <summary>
        /// Dispatches on the tool key. Keys with no case here, such as EditCope or the cut items,
        /// do nothing in this handler.
        /// </summary>
        private void ToolbarsManager_ToolClick(object sender, ToolClickEventArgs e)
        {
            switch (e.Tool.Key)
            {
                case "DeleteHole":
                    DeleteSelectedHoles();
                    break;
                case "CopyRelativeTo":
                    DuplicateHoles();
                    break;
                case "ArrayCopyHole":
                    ArrayCopyHoles();
                    break;
                case "DeleteCutPoint":
                    DeleteSelectedCutPoint();
                    break;
                case "AddCutPoint":
                    // Both use the point recorded when the menu opened, not where the cursor is
                    // now.
                    AddCutPoint(mContextMenuClickPoint);
                    break;
                case "DeleteMeasurement":
                    DeleteMeasurement(mContextMenuClickPoint);
                    break;
                case "ConvertSlottoTwoEndHoles":
                    ConvertSlotToTwoEndHoles();
                    break;
                case "ConvertSlottoCentralHole":
                    ConvertSlotToCentralHole();
                    break;
                case "MirrorVertically":
                    this.MirrorSelected(MirrorDirection.Vertically);
                    break;
                case "MirrorHorizontally":
                    this.MirrorSelected(MirrorDirection.Horizontally);
                    break;
                case "Rotate180":
                    this.MirrorSelected(MirrorDirection.Rotate180);
                    break;
                case "MoveRelative":
                    this.SelectUserTool(new MoveRelativeTool());
                    break;
                case "DeleteScribe":
                    DeleteSelectedScribes();
                    break;
                case "DeleteScribePart":
                    DeleteSelectedScribeParts();
                    break;
                case "ScribeTextProperties":
                    ScribeTextProperties();
                    break;
                case "ScribeGroupProperties":
                    ScribeGroupProperties();
                    break;

                case "Print":
                    this.Print();
                    break;
                case "QuickPrint":
                    this.QuickPrint();
                    break;
                case "PrintPreview":
                    this.PrintPreview();
                    break;

                case "Pan":
                    SelectUserTool(new PanTool());
                    break;
                case "Zoom":
                    SelectUserTool(new ZoomTool());
                    break;
                case "FitView":
                    FitView();
                    break;
                case "WindowZoom":
                    SelectUserTool(new WindowInTool());
                    break;
                case "Select":
                    SelectUserTool(new SelectionTool());
                    break;
                case "Measure":
                    SelectUserTool(new MeasureTool());
                    break;
                case "HolesGrid":
                    this.OnGridPanelChanged();
                    break;
                case "CutsGrid":
                    this.OnGridPanelChanged();
                    break;
                case "StartNewScribe":
                    // Only acts while a scribe line tool is active.
                    if (this.mActiveUserTool is ScribeLineTool)
                    {
                        ScribeLineTool slt = (ScribeLineTool)this.mActiveUserTool;
                        slt.StartNewScribe();
                    }
                    break;
                case "FromLastPoint":
                    if (this.mActiveUserTool != null)
                    {
                        this.mActiveUserTool.SetCoordInputMode(CoordInputMode.RelativeLast);
                    }
                    break;
                case "FromSnapPoint":
                    if (this.mActiveUserTool != null)
                    {
                        this.mActiveUserTool.SetCoordInputMode(CoordInputMode.RelativeSnap);
                    }
                    break;
                case "FromLineIntersectionPoint":
                    if (this.mActiveUserTool != null)
                    {
                        this.mActiveUserTool.SetCoordInputMode(CoordInputMode.RelativeLint);
                    }
                    break;
                case "HoleProperties":
                    EditHoleProperties();
                    break;
                case "DeselectRelatedGroupHoles":
                    DeselectRelatedGroupHoles();
                    break;
                case "DimensionAll":
                    DimensionAll();
                    break;
                case "UndimensionAll":
                    UndimensionAll();
                    break;
                case "MeasureAligned":
                    // The casts rely on these items appearing only while a MeasureTool is active,
                    // which is the only case where the context menu shows them.
                    if (((StateButtonTool)e.Tool).Checked)
                    {
                        ((MeasureTool)mActiveUserTool).MeasurementType = MeasurementType.Aligned;
                    }
                    break;
                case "MeasureHorizontal":
                    if (((StateButtonTool)e.Tool).Checked)
                    {
                        ((MeasureTool)mActiveUserTool).MeasurementType = MeasurementType.Horizontal;
                    }
                    break;
                case "MeasureVertical":
                    if (((StateButtonTool)e.Tool).Checked)
                    {
                        ((MeasureTool)mActiveUserTool).MeasurementType = MeasurementType.Vertical;
                    }
                    break;
            }
        }

        /// <summary>
        /// Cancelled while no piece is loaded. Every item is hidden, then items are shown according
        /// to view-only mode, the active tool and the selection. The menu is cancelled if nothing
        /// ends up visible.
        /// </summary>
        private void ContextMenu_BeforeToolDropdown(object sender, BeforeToolDropdownEventArgs e)
        {
            if (this.mPieceView == null)
            {
                e.Cancel = true;
            }
            else
            {
                mContextMenuClickPoint = this.PointToClient(Cursor.Position);
                PopupMenuTool popupMenu = (PopupMenuTool)sender;

                foreach (ToolBase toolBase in popupMenu.Tools)
                {
                    toolBase.InstanceProps.Visible = DefaultableBoolean.False;
                }

                // View-only mode shows navigation, measuring, printing and the dimension items.
                // The tool-based branches below still run, so a measure or scribe tool can add its
                // own items.
                if (mViewOnlyMode)
                {
                    popupMenu.Tools["Pan"].InstanceProps.Visible = DefaultableBoolean.True;
                    popupMenu.Tools["Zoom"].InstanceProps.Visible = DefaultableBoolean.True;
                    popupMenu.Tools["FitView"].InstanceProps.Visible = DefaultableBoolean.True;
                    popupMenu.Tools["WindowZoom"].InstanceProps.Visible = DefaultableBoolean.True;
                    popupMenu.Tools["Select"].InstanceProps.Visible = DefaultableBoolean.True;
                    popupMenu.Tools["Measure"].InstanceProps.Visible = DefaultableBoolean.True;
                    popupMenu.Tools["HolesGrid"].InstanceProps.Visible = DefaultableBoolean.True;
                    popupMenu.Tools["Print"].InstanceProps.Visible = DefaultableBoolean.True;
                    popupMenu.Tools["QuickPrint"].InstanceProps.Visible = DefaultableBoolean.True;
                    popupMenu.Tools["PrintPreview"].InstanceProps.Visible = DefaultableBoolean.True;

                    popupMenu.Tools["DimensionAll"].InstanceProps.Visible = DefaultableBoolean.True;
                    popupMenu.Tools["UndimensionAll"].InstanceProps.Visible = DefaultableBoolean.True;
                }

                // 'is' also matches tools derived from SelectionTool. Editing items appear only
                // when the control is not view-only.
                if (mActiveUserTool is SelectionTool && !mViewOnlyMode)
                {
                    // Group and text properties need exactly one qualifying scribe part. Deleting
                    // scribes needs at least one scribe part.
                    List<ISelectable> selection = mPieceView.GetSelectedFeatures().ToList();
                    int numSelected = selection.Count;
                    int numScribePartsSelected = selection.OfType<ScribePart>().Count();
                    int numScribeTextsSelected = selection.OfType<ScribePart>().Where(x => x.Text != null).Count();
                    int numScribesCreatedByToolButNotSelectedByUser = selection.OfType<ScribePart>().Where(x => x.ParentScribe.GroupData != null).Count();
                    int numHolesSelected = selection.OfType<HoleView>().Count();
                    int numHolesSelectedDueToGrouping = selection.OfType<HoleView>().Where(x => x.WasSelectedDueToGrouping).Count();
                    int numSlotsSelected = selection.OfType<HoleView>().Where(x => x.HoleType == HoleType.Slot || x.HoleType == HoleType.SquareSlot).Count();
                    MouseOverType mot = GetMouseOverType(mContextMenuClickPoint);
                    if (numScribesCreatedByToolButNotSelectedByUser == 1)
                    {
                        popupMenu.Tools["ScribeGroupProperties"].InstanceProps.Visible = DefaultableBoolean.True;
                    }
                    if (numScribeTextsSelected == 1)
                    {
                        popupMenu.Tools["ScribeTextProperties"].InstanceProps.Visible = DefaultableBoolean.True;
                    }
                    if (numScribePartsSelected > 0 || numScribeTextsSelected > 0)
                    {
                        popupMenu.Tools["DeleteScribe"].InstanceProps.Visible = DefaultableBoolean.True;
                        if (numScribePartsSelected > 0)
                            popupMenu.Tools["DeleteScribePart"].InstanceProps.Visible = DefaultableBoolean.True;
                    }
                    if (numHolesSelected > 0)
                    {
                        popupMenu.Tools["DeleteHole"].InstanceProps.Visible = DefaultableBoolean.True;
                        popupMenu.Tools["CopyRelativeTo"].InstanceProps.Visible = DefaultableBoolean.True;
                        popupMenu.Tools["ArrayCopyHole"].InstanceProps.Visible = DefaultableBoolean.True;

                        // The old path allows properties for exactly one hole. The new path allows
                        // them whenever the selected holes form a detectable group, found with a
                        // throwaway edit tool.
                        if (!CamForm.UseNewHoleEditTool)
                        {
                            if (numHolesSelected == 1)
                                popupMenu.Tools["HoleProperties"].InstanceProps.Visible = DefaultableBoolean.True;
                        }
                        else
                        {
                            HoleEditTool editTool = new HoleEditTool();
                            editTool.ParentControl = this;

                            HoleViewGroup grp;
                            Vector2 offset;
                            FaceType face;
                            List<HoleView> holesToEdit = new List<HoleView>();
                            foreach (ISelectable ss in selection)
                            {
                                if (ss is HoleView) holesToEdit.Add(ss as HoleView);

                            }
                            bool canGroupHolesCanGroupAndTheyWouldFormAUniquelyDefinedGroup = editTool.DetectHoleArrayGroupsFromHoleList(holesToEdit, this.mPieceView, out grp, out face, out offset);
                            if (canGroupHolesCanGroupAndTheyWouldFormAUniquelyDefinedGroup)
                            {
                                popupMenu.Tools["HoleProperties"].InstanceProps.Visible = DefaultableBoolean.True;
                            }

                            if (numHolesSelectedDueToGrouping > 0)
                            {
                                popupMenu.Tools["DeselectRelatedGroupHoles"].InstanceProps.Visible = DefaultableBoolean.True;
                            }
                        }
                    }
                    if (numSlotsSelected > 0)
                    {
                        popupMenu.Tools["ConvertSlottoTwoEndHoles"].InstanceProps.Visible = DefaultableBoolean.True;
                        popupMenu.Tools["ConvertSlottoCentralHole"].InstanceProps.Visible = DefaultableBoolean.True;
                    }
                    // With nothing selected, the only editing item left is deleting a measurement
                    // under the cursor. With a selection, move, mirror and rotate are offered.
                    if (numSelected == 0)
                    {
                        if (mot == MouseOverType.Measurement)
                        {
                            popupMenu.Tools["DeleteMeasurement"].InstanceProps.Visible = DefaultableBoolean.True;
                        }
                    }
                    else
                    {
                        // The selected holes and scribes can be moved, mirrored or turned within
                        // their faces.
                        foreach (string key in new[] { "MoveRelative", "MirrorVertically", "MirrorHorizontally", "Rotate180" })
                            popupMenu.Tools[key].InstanceProps.Visible = DefaultableBoolean.True;
                    }
                }
                else if (mActiveUserTool is MeasureTool)
                {
                    popupMenu.Tools["MeasureAligned"].InstanceProps.Visible = DefaultableBoolean.True;
                    popupMenu.Tools["MeasureHorizontal"].InstanceProps.Visible = DefaultableBoolean.True;
                    popupMenu.Tools["MeasureVertical"].InstanceProps.Visible = DefaultableBoolean.True;
                    // Only the button for the tool's current measurement type is checked, so the
                    // three behave as one choice.
                    switch (((MeasureTool)mActiveUserTool).MeasurementType)
                    {
                        case MeasurementType.Aligned:
                            ((StateButtonTool)popupMenu.Tools["MeasureAligned"]).Checked = true;
                            ((StateButtonTool)popupMenu.Tools["MeasureHorizontal"]).Checked = false;
                            ((StateButtonTool)popupMenu.Tools["MeasureVertical"]).Checked = false;
                            break;
                        case MeasurementType.Horizontal:
                            ((StateButtonTool)popupMenu.Tools["MeasureAligned"]).Checked = false;
                            ((StateButtonTool)popupMenu.Tools["MeasureHorizontal"]).Checked = true;
                            ((StateButtonTool)popupMenu.Tools["MeasureVertical"]).Checked = false;
                            break;
                        case MeasurementType.Vertical:
                            ((StateButtonTool)popupMenu.Tools["MeasureAligned"]).Checked = false;
                            ((StateButtonTool)popupMenu.Tools["MeasureHorizontal"]).Checked = false;
                            ((StateButtonTool)popupMenu.Tools["MeasureVertical"]).Checked = true;
                            break;
                    }

                    MouseOverType mot = GetMouseOverType(mContextMenuClickPoint);
                    if (mot == MouseOverType.Measurement)
                    {
                        popupMenu.Tools["DeleteMeasurement"].InstanceProps.Visible = DefaultableBoolean.True;
                    }
                }
                else if (mActiveUserTool is ScribeLineTool)
                {
                    popupMenu.Tools["StartNewScribe"].InstanceProps.Visible = DefaultableBoolean.True;
                    popupMenu.Tools["EnterRelativeCoordinates"].InstanceProps.Visible = DefaultableBoolean.True;
                    PopupMenuTool parentTool = (PopupMenuTool)popupMenu.Tools["EnterRelativeCoordinates"];
                    // "From last point" appears only once the tool has a last point; the other
                    // relative-coordinate choices stay as the dropdown left them.
                    if (mActiveUserTool.HaveLastPoint())
                    {
                        parentTool.Tools["FromLastPoint"].InstanceProps.Visible = DefaultableBoolean.True;
                    }
                    else
                    {
                        parentTool.Tools["FromLastPoint"].InstanceProps.Visible = DefaultableBoolean.False;
                    }
                }
                else if (mActiveUserTool is ScribeShapeTool
                    || mActiveUserTool is AddHoleTool
                    || mActiveUserTool is HoleEditTool)
                {
                    popupMenu.Tools["EnterRelativeCoordinates"].InstanceProps.Visible = DefaultableBoolean.True;
                    PopupMenuTool parentTool = (PopupMenuTool)popupMenu.Tools["EnterRelativeCoordinates"];
                    if (mActiveUserTool.HaveLastPoint())
                    {
                        parentTool.Tools["FromLastPoint"].InstanceProps.Visible = DefaultableBoolean.True;
                    }
                    else
                    {
                        parentTool.Tools["FromLastPoint"].InstanceProps.Visible = DefaultableBoolean.False;
                    }
                }

                // An empty menu is cancelled rather than shown as a bare popup.
                if (popupMenu.Tools.Cast<ToolBase>().Where(x => x.VisibleResolved).Count() == 0)
                {
                    e.Cancel = true;
                }
            }
        }

        #region CamControl Events

        private void CamControl_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control)
            {
                // Through the container when there is one, as the Undo and Redo buttons go, so
                // that its panes show the piece restored.
                CamContainerControl container = (this.Parent != null && this.Parent.Parent != null) ? this.Parent.Parent.Parent as CamContainerControl : null;
                // Ctrl+Z undoes; Ctrl+Shift+Z and Ctrl+Y redo.
                if (e.KeyCode == Keys.Z)
                {
                    if (e.Shift)
                    {
                        if (container != null) container.Redo(); else Redo();
                    }
                    else
                    {
                        if (container != null) container.Undo(); else Undo();
                    }
                }
                else if (e.KeyCode == Keys.Y)
                {
                    if (container != null) container.Redo(); else Redo();
                }
            }
            else
            {
                // Escape first tries to restore an earlier tool. Failing that, any tool other than
                // plain selection is swapped for it. Already in selection, it clears the selection
                // and raises SelectionChanged only if something was selected.
                if (e.KeyCode == Keys.Escape)
                {
                    if (this.RestorePreviousTool())
                    {

                    }
                    else
                    {
                        if (!(this.mActiveUserTool.GetType() == typeof(SelectionTool)))
                        {
                            SelectUserTool(new SelectionTool());
                        }
                        else
                        {
                            if (this.DeselectEverything())
                            {
                                this.OnSelectionChanged();
                            }
                        }
                    }
                }
            }
        }

        #endregion
    }
}
