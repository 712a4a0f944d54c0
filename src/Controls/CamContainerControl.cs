/*
 * Hosts a CAM piece editor as a two-tab view: a 2D CamControl on the "2D" tab and a 3D
 * View3DControl on the "3D" tab, with the holes grid, properties, cope, chop/extend and hole-edit
 * panels docked around them. Every docked panel is bound to the same CamControl, and the container
 * refreshes all of them after undo and redo. The 3D side draws through the view's draw event. It
 * initialises lazily on the first draw that has a piece, and that state is reset whenever the CAM
 * file changes. A measuring mode stores start, end and drag points in the piece frame and draws
 * them as a dimension arrow. Those points come from a plain world-position pick, or from a custom
 * pick pass that draws snap geometry under nested pick names and decodes the nearest hit.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinDock;
using TALLENEX.Shared.Graphics3D;
using TALLENEX.Shared.Geometry;
using TALLENEX.Shared.StruCad.Constants;
using TALLENEX.StruCam;
using TALLENEX.Applications.Cam.Controls;
using TALLENEX.Applications.Cam.Forms;
using TALLENEX.Shared.Utility;
using TALLENEX.Shared.StruCad;

using Infragistics.Win.UltraWinTabControl;

namespace TALLENEX.Applications.Cam.Controls
{
	/// <summary>
	/// The container owns no piece data of its own: every query about the piece, its solids or its
	/// snaps goes through mCamControl (PieceView, SolidUpdater), and the 3D view is rebuilt from
	/// those each frame.
	/// </summary>
	public class CamContainerControl : UserControl
	{

		#region variables



		/// <summary>
		/// Camera flags read only in CAM3DView_MouseMove, where a left-button drag with a flag set
		/// pans, zooms or rotates the camera directly, alongside whatever user tool the view has
		/// selected.
		/// </summary>
		bool mMeasureToolEnabled = false;
		bool mRotateToolEnabled = false;
		bool mMoveToolEnabled = false;
		bool mZoomToolEnabled = false;


		/// <summary>
		/// Created in Initialise3D and drawn first in each frame; it stays null until the first
		/// frame that has a piece.
		/// </summary>
		Background mBackground;
		/// <summary>
		/// False until the first draw that finds a PieceView, and set back to false by
		/// CamControl_CamFileChanged, so the next frame redoes the camera fit, lighting rig and
		/// snaps-manager lookup for the new piece.
		/// </summary>
		bool m3DInitialised = false;
		/// <summary>
		/// Refilled by InitLightingRig and passed to ApplyLightingRig in every frame; it holds
		/// between zero and four lights, depending on what the render factory returns.
		/// </summary>
		List<Light> mLightingRig = new List<Light>();


		// measuring
		Vector3 mMeasureStartPos;
		/// <summary>
		/// The measure points are kept in the unrotated piece frame, and DrawArrow multiplies them
		/// by StandardPieceRotation when drawing. A start point of exactly Vector3.Zero is read as
		/// "no measurement", so every reset sets all three points back to zero.
		/// </summary>
		Vector3 mMeasureEndPos;
		Vector3 mMeasureDragPos;

		/// <summary>
		/// True between the first and second measuring click; while true, the arrow follows
		/// mMeasureDragPos and the pick pass also emits face triangles for perpendicular snapping.
		/// </summary>
		bool mMeasuringActive;


		/// <summary>
		/// Taken from PieceView in Initialise3D, so it is null until the first 3D frame with a
		/// piece; the mouse and pick handlers read it whenever the measure tool is on.
		/// </summary>
		SnapsManager mSnapsManager;

		/// <summary>
		/// Set true during a left-button drag and cleared on mouse up.
		/// </summary>
		bool mShowFaceLabels = false;
		/// <summary>
		/// Container for components that need disposing; the dock manager is created with it, so
		/// Dispose releases the dock manager too.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Not created by InitializeComponent: CreateView3DControl builds it in code and parents it
		/// to the "3D" tab page.
		/// </summary>
		private View3DControl CAM3DView;
		private Infragistics.Win.UltraWinDock.UltraDockManager mDockManager;
		private HolesViewControl mHolesViewControl;
		private CamControl mCamControl;
		private Infragistics.Win.UltraWinDock.AutoHideControl _CamContainerControlAutoHideControl;
		private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea1;
		private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow1;
		private Infragistics.Win.UltraWinDock.UnpinnedTabArea _CamContainerControlUnpinnedTabAreaTop;
		private Infragistics.Win.UltraWinDock.UnpinnedTabArea _CamContainerControlUnpinnedTabAreaBottom;
		private Infragistics.Win.UltraWinDock.UnpinnedTabArea _CamContainerControlUnpinnedTabAreaLeft;
		private Infragistics.Win.UltraWinDock.UnpinnedTabArea _CamContainerControlUnpinnedTabAreaRight;
		private CamPropertiesControl mCamPropertiesControl;
		private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea3;
		private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow3;
		/// <summary>
		/// Tab strip whose tab keys "2D" and "3D" are what IsTab3DView compares against.
		/// </summary>
		private Infragistics.Win.UltraWinTabControl.UltraTabControl DisplaysTab;
		private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl2;
		private CopeEditControl mCopeEditControl;
		private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea2;
		private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow2;
		private ChopExtendControl mChopExtendControl;
		private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea4;
		private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow4;
		private HoleEditControl mHoleEditControl;
		private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea5;
		private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow5;
		#endregion

		/// <summary>
		/// The order matters. InitializeComponent must create the child panels and tab pages before
		/// CreateView3DControl can parent the 3D view. The view must exist before the handler
		/// subscriptions at the end of this constructor dereference it.
		/// </summary>
		public CamContainerControl()
		{
			// Builds the panels, the dock layout and the two tabs.
			InitializeComponent();

			// Creates the 3D view and adds it to the "3D" tab.
			CreateView3DControl();

			// To get Holes grid gridlines populating correctly
			mHolesViewControl.CamControl = mCamControl;
			mHolesViewControl.Enabled = false;

			// To get Properties grid gridlines populating correctly
			mCamPropertiesControl.CamControl = mCamControl;
			mCamPropertiesControl.Enabled = false;

			// To get Cope grid gridlines populating correctly
			mCopeEditControl.CamControl = mCamControl;
			mCopeEditControl.Enabled = false;

			// Same binding as the panels above: the panel shares the editor's state and stays
			// disabled until CamControl_CamFileChanged enables it.
			mChopExtendControl.CamControl = mCamControl;
			mChopExtendControl.Enabled = false;

            mHoleEditControl.CamControl = mCamControl;
            mHoleEditControl.Enabled = false;

			// The cope, chop/extend and hole-edit panes start closed, so only the holes grid and
			// properties panes are visible at first.
			DockManager.PaneFromControl(this.CopeEditControl).Close();
			DockManager.PaneFromControl(this.ChopExtendControl).Close();
            DockManager.PaneFromControl(this.HoleEditControl).Close();

		    // GridPanelChanged shows or closes the holes pane; CamFileChanged enables the panels
		    // and forces 3D re-initialisation.
		    mCamControl.GridPanelChanged += CamControl_GridPanelChanged;
            mCamControl.CamFileChanged += CamControl_CamFileChanged;

		    // The colour table event is static, so the unpinned tab area is recoloured whenever
		    // the application-wide colour scheme changes.
		    Infragistics.Win.Office2007ColorTable.ColorSchemeChanged += new EventHandler(Office2007ColorTable_ColorSchemeChanged);

			// Rotation is the default 3D tool; Escape in CAM3DView_KeyDown also falls back to it.
			CAM3DView.SelectUserTool(new TALLENEX.Shared.Graphics3D.UserTools.RotateTool(CAM3DView));

			// The mouse handlers drive measuring and the flag-based camera moves.
			CAM3DView.MouseMove += CAM3DView_MouseMove;
			CAM3DView.MouseUp += CAM3DView_MouseUp;
			CAM3DView.MouseDown += CAM3DView_MouseDown;

			// These two handlers serve the plain Pick calls (PickWorldMatrix) used for measuring
			// when no snaps are enabled; snap picks pass their own draw and result callbacks to
			// CustomPick.
			CAM3DView.PickDrawEvent += CAM3DView_PickDrawEvent;
			CAM3DView.PickResultEvent += CAM3DView_PickResultEvent;
			
			// Return, Escape and End are handled in CAM3DView_KeyDown.
			CAM3DView.KeyDown += CAM3DView_KeyDown;
		}

		/// <summary>
		/// Creates the 3D view only when none exists, so calling it again is harmless. It returns
		/// false only when the View3DControl constructor throws, after showing the exception
		/// message; in that case the field stays null.
		/// </summary>
		private bool CreateView3DControl()
		{
			bool successful = true;

			if ((CAM3DView == null))
			{
				try
				{
					// The render back end is chosen from the application settings; the second
					// argument is passed as false.
					CAM3DView = new View3DControl(Properties.Settings.Default.RenderAPI, false);
				}
				catch (Exception ex)
				{
					string s = "";
					MessageBox.Show(ex.Message + s, "Failed to create 3D view.", MessageBoxButtons.OK, MessageBoxIcon.Error);

					CAM3DView = null;
					successful = false;
				}

				if (CAM3DView != null)
				{
					// The view goes onto the second tab page, which InitializeComponent registers
					// under the key "3D".
					ultraTabPageControl2.Controls.Add(CAM3DView);

					// Sets the static draw mode on Render, which holds for all rendering and not
					// only for this view; Initialise3D sets it again.
					Render.CurrentDrawMode = Render.DrawMode.DrawLayer;

					CAM3DView.Name = "CAM3DView";
					// DrawEvent does all the 3D drawing; IdleEvent always reports success.
					CAM3DView.DrawEvent += CAM3DView_DrawEvent;
					CAM3DView.IdleEvent += CAM3DView_IdleEvent;

					CAM3DView.BackColor = Color.DarkBlue;
					// These settings tune the view's detail redraw, logo and hover behaviour; a
					// hover time of 400 is set although hover is disabled.
					CAM3DView.DrawFullDetailAfterDelay = true;
					CAM3DView.DrawLogo = false;
					CAM3DView.MouseHoverEnabled = false;
					CAM3DView.MouseHoverTime = 400;

					CAM3DView.Dock = DockStyle.Fill;
				}
			}

			return successful;
		}

		/// <summary>
		/// Turning the tool off discards any measurement in progress or already shown. Turning it
		/// on selects the selection tool in place of a camera tool; the measuring clicks themselves
		/// are handled in CAM3DView_MouseDown.
		/// </summary>
		public bool MeasureToolEnabled
		{
			get
			{
				return mMeasureToolEnabled;
			}
			set
			{

				// Reset to the "no measurement" state that DrawArrow checks through
				// mMeasureStartPos == Vector3.Zero.
				if (value == false)
				{
					mMeasureStartPos = Vector3.Zero;
					mMeasureEndPos = Vector3.Zero;
					mMeasureDragPos = Vector3.Zero;
					mMeasuringActive = false;
				}
				else
				{

					CAM3DView.SelectUserTool(new TALLENEX.Shared.Graphics3D.UserTools.SelectionTool(CAM3DView));

				}
				mMeasureToolEnabled = value;
			}
		}

		/// <summary>
		/// Write-only. Only true does anything: it selects the pan tool and switches measuring off,
		/// which also clears the measurement. Assigning false is ignored.
		/// </summary>
		public bool MoveToolEnabled
		{
			set
			{
				if (value == true)
				{

					CAM3DView.SelectUserTool(new TALLENEX.Shared.Graphics3D.UserTools.PanTool(CAM3DView));
					MeasureToolEnabled = false;

				}
			}
		}

		/// <summary>
		/// Write-only. Only true does anything: it selects the zoom tool and switches measuring
		/// off, clearing any measurement.
		/// </summary>
		public bool ZoomToolEnabled
		{
			set
			{
				if (value == true)
				{

					CAM3DView.SelectUserTool(new TALLENEX.Shared.Graphics3D.UserTools.ZoomTool(CAM3DView));
					MeasureToolEnabled = false;

				}
			}
		}

		/// <summary>
		/// Write-only. Only true does anything: it selects the rotate tool and switches measuring
		/// off, clearing any measurement.
		/// </summary>
		public bool RotateToolEnabled
		{
			set
			{
				if (value == true)
				{
					CAM3DView.SelectUserTool(new TALLENEX.Shared.Graphics3D.UserTools.RotateTool(CAM3DView));
					MeasureToolEnabled = false;
				}
			}
		}

		#region properties

		/// <summary>
		/// The editor that every docked panel is bound to in the constructor; undo, redo, 3D
		/// drawing and picking all read their piece data from it.
		/// </summary>
		public CamControl CamControl
		{
			get
			{
				return mCamControl;
			}
		}

		public CamPropertiesControl CamPropertiesControl
		{
			get
			{
				return mCamPropertiesControl;
			}
		}

		public HolesViewControl HolesViewControl
		{
			get
			{
				return mHolesViewControl;
			}
		}

		public CopeEditControl CopeEditControl
		{
			get
			{
				return mCopeEditControl;
			}
		}
		
		public ChopExtendControl ChopExtendControl
		{
			get
			{
				return mChopExtendControl;
			}
		}

        public HoleEditControl HoleEditControl
        {
            get
            {
                return mHoleEditControl;
            }
        }

		#endregion

		#region functions

		/// <summary>
		/// Pushes the unit system to the 2D editor and the holes grid, then rebuilds the grid's
		/// editors. If a hole group is loaded in the hole-edit panel, each component and the group
		/// itself get the new units before the panel and its property grid are redrawn. With no
		/// hole group loaded, that panel is left untouched.
		/// </summary>
		public UnitsOfMeasurement Units
		{
			set
			{
				mCamControl.Units = value;
				mHolesViewControl.Grid.Units = value;
				mHolesViewControl.SetEditorControls();
				if (mHoleEditControl.HoleGroupProperties != null)
				{
					foreach (HoleArrayComponent harc in mHoleEditControl.HoleGroupProperties.ComponentsCollection)
					{
						harc.Units = value;
					}

					mHoleEditControl.HoleGroupProperties.Units = value;
					mHoleEditControl.Refresh();
					mHoleEditControl.RefreshPropertyGrid();
					mHoleEditControl.Update();
				}
			}
		}

        public DisplayMode Mode
        {
            set { mCamControl.Mode = value; }
        }

	    /// <summary>
	    /// Forwards the precision to both the editor and the holes grid so they show imperial
	    /// fractions the same way; the designer starts the editor at 16.
	    /// </summary>
	    public int ImperialPrecision
		{
			set
			{
				mCamControl.ImperialPrecision = value;
                mHolesViewControl.Grid.ImperialPrecision = value;
			}
		}

		public UltraDockManager DockManager
		{
			get { return mDockManager; }
		}

		/// <summary>
		/// Turning view-only on makes the holes grid read-only and hides every docked pane. Turning
		/// it off only clears the two flags; it does not show the panes again.
		/// </summary>
		public bool ViewOnlyMode
		{
			get { return mCamControl.ViewOnlyMode; }
			set 
			{
			    mCamControl.ViewOnlyMode = value;
			    mHolesViewControl.ReadOnly = value;

                if (value)
                    mDockManager.HideAll();
                       
			}
		}

		/// <summary>
		/// True only when the active tab's key is "3D"; with no active tab it is false.
		/// </summary>
		internal bool Is3DViewActive
		{
			get
			{
				return IsTab3DView(DisplaysTab.ActiveTab);
			}
		}

		/// <summary>
		/// Keeps the holes pane in step with the editor's holes-grid check state, closing the pane
		/// rather than disabling it.
		/// </summary>
		void CamControl_GridPanelChanged(object sender, EventArgs e)
		{
		    if (mCamControl.HolesGridChecked)
		        mDockManager.PaneFromControl(mHolesViewControl).Show();
		    else
                mDockManager.PaneFromControl(mHolesViewControl).Close();
			
		}

		/// <summary>
		/// Passes the limited-version restrictions to the properties panel, the holes panel and the
		/// editor, in that order.
		/// </summary>
		public void ApplyLimitedVersionChanges()
		{
			mCamPropertiesControl.ApplyLimitedVersionChanges();
			mHolesViewControl.ApplyLimitedVersionChanges();
			mCamControl.ApplyLimitedVersionChanges();
		}

		/// <summary>
		/// Undo is refused while the chop/extend tool is active: a warning is shown and false is
		/// returned. On success the holes grid, properties and cope panels are refreshed. The 2D
		/// view is invalidated, the solids are flagged for regeneration, and both 3D views are
		/// redrawn, so every panel shows the restored state.
		/// </summary>
		public bool Undo()
		{
			bool successful = false;

			// Can't do undo while the user tool is chopextend.
			if (mCamControl.ActiveUserTool is ChopExtendTool)
			{
				// Display error message
				MessageBox.Show(CamViewerStrings.UndoFailedCloseChopExtendTool, CamViewerStrings.WarningCaption, 
								MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			else
			{

				successful = mCamControl.Undo();
				if (successful)
				{
					mHolesViewControl.PopulateGrid();
					mCamPropertiesControl.UpdateSelectedObject();
					mCopeEditControl.UpdateSelectedObject(false);
					mCamControl.Invalidate2DAndFlagSolidsForRegeneration();
					Invalidate3DView();
				}
			}
			return successful;
		}

        /// <summary>
        /// Same refresh chain as Undo after a successful redo, but with no guard for the
        /// chop/extend tool; false from the editor leaves all panels untouched.
        /// </summary>
        public bool Redo()
        {
            bool successful = false;

            successful = mCamControl.Redo();
            if (successful)
            {
                mHolesViewControl.PopulateGrid();
                mCamPropertiesControl.UpdateSelectedObject();
                mCopeEditControl.UpdateSelectedObject(false);
                mCamControl.Invalidate2DAndFlagSolidsForRegeneration();
                Invalidate3DView();
            }

            return successful;
        }

		/// <summary>
		/// Called from the draw event only when a PieceView exists. It sets the background and
		/// ambient light, and takes the snaps manager from the piece. When solids also exist it
		/// points the camera at the uncut piece bounds, rotated the same way the solids are drawn.
		/// The lighting rig is rebuilt every time, and the method finishes by marking 3D as
		/// initialised.
		/// </summary>
		void Initialise3D(View3DControl view3DControl)
		{

			mBackground = new SolidBackground(Color.CornflowerBlue);
		    Render.CurrentDrawMode = Render.DrawMode.DrawLayer;
			CAM3DView.BringToFront();
			CAM3DView.Visible = true;

			// A dark grey ambient light, so faces that no directional light reaches are still
			// visible.
			Render.Impl.SetAmbientLight(Color.FromArgb(64, 64, 64));

            PieceView pieceView = mCamControl.PieceView;
            if (pieceView != null)
            {
                mSnapsManager = pieceView.SnapsManager;
                CamSolids camSolids = mCamControl.SolidUpdater;
                if (camSolids != null)
                {
                    // Bounds are rotated by StandardPieceRotation because every solid is drawn
                    // through that same transform; unrotated bounds would frame the wrong region.
                    CAM3DView.InitializeCamera(pieceView.SolidModel.UnCutBounds.GetTransformedBox(PieceTransformations.StandardPieceRotation));
                }
            }
			

			// The rig is rebuilt here rather than in the constructor, so it comes from the render
			// factory in use when the first frame is drawn.
			InitLightingRig();

			m3DInitialised = true;
		}

		/// <summary>
		/// Prints the control by capturing its window into a 24-bit bitmap through
		/// FileOpener.PrintWindow and drawing that bitmap unscaled at the top-left of the print
		/// surface.
		/// </summary>
		protected override void OnPrint(PaintEventArgs e)
		{
			// Create a Bitmap the same size as this window and make a Graphics object from it
			using (Bitmap bmp = new Bitmap(this.Width, this.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb))
			{
				using (Graphics g = Graphics.FromImage(bmp))
				{
					// The device context must be released before the Graphics object or the bitmap
					// is used again; GDI+ refuses Graphics calls while an HDC obtained from it is
					// still held.
					IntPtr hdc = g.GetHdc();
					FileOpener.PrintWindow(this.Handle, hdc, 0);
					g.ReleaseHdc(hdc);
					g.Flush();
					e.Graphics.DrawImageUnscaled(bmp, Point.Empty);
				}
			}
		}

		/// <summary>
		/// A new file makes every panel usable, since the constructor left them disabled. The
		/// native memory of the current solid updater is freed, and m3DInitialised is cleared so
		/// that the next 3D frame re-runs Initialise3D: camera fit, snaps manager and lights for
		/// the new piece.
		/// </summary>
		void CamControl_CamFileChanged(object sender, EventArgs e)
		{
		    mHolesViewControl.Enabled = true;
            mCamPropertiesControl.Enabled = true;
            mCopeEditControl.Enabled = true;
            mChopExtendControl.Enabled = true;
            mHoleEditControl.Enabled = true;

		    CamSolids camSolids = mCamControl.SolidUpdater;
		    if (camSolids != null)
		    {
		        camSolids.DisposeNativeMemory();
		    }
            m3DInitialised = false;
		}

		/// <summary>
		/// Matches the unpinned tab strip to the footer colour of the active scheme; Blue and
		/// Default share one colour, and any other scheme leaves the colour as it was.
		/// </summary>
		private void Office2007ColorTable_ColorSchemeChanged(object sender, EventArgs e)
		{
			switch (Infragistics.Win.Office2007ColorTable.ColorScheme)
			{
				case Infragistics.Win.Office2007ColorScheme.Black:
					mDockManager.UnpinnedTabAreaAppearance.BackColor = UserInterface.DefaultBlackFooterColour;
					break;
				case Infragistics.Win.Office2007ColorScheme.Blue:
				case Infragistics.Win.Office2007ColorScheme.Default:
					mDockManager.UnpinnedTabAreaAppearance.BackColor = UserInterface.DefaultBlueFooterColour;
					break;
				case Infragistics.Win.Office2007ColorScheme.Silver:
					mDockManager.UnpinnedTabAreaAppearance.BackColor = UserInterface.DefaultSilverFooterColour;
					break;
			}
		}

		/// <summary>
		/// Called inside the lit pass of the draw event, only when solids exist, and draws nothing
		/// unless the measure tool is on. While measuring, a black double arrow runs from start to
		/// the cursor's drag point. After the second click, a red arrow of width 1.0 runs from
		/// start to end. Both carry their length formatted to three decimals.
		/// </summary>
		public void DrawArrow(View3DControl view3DControl)
		{

			if (!mMeasureToolEnabled)
				return;

			// Measure points are stored in the piece frame, so each point is rotated here the same
			// way the solids are.
			var yTo3DMatrix = PieceTransformations.StandardPieceRotation;
			

			// show last measure
			if (mMeasuringActive)
			{


				// Depth testing is switched off so the arrow shows even where the solid is in
				// front of it; it is switched back on after drawing.
				Render.Impl.DisableDepthStencilState(RenderConst.DepthStencilState.DSS_Depth);

				Vector3 arrowStart = yTo3DMatrix * mMeasureStartPos;
				Vector3 arrowEnd = yTo3DMatrix * mMeasureDragPos;


				Render.Impl.DrawLineWithArrowHead(arrowStart, arrowEnd, TALLENEX.Shared.Graphics3D.Render.ArrowHeadStyle.ArrowHead, TALLENEX.Shared.Graphics3D.Render.ArrowHeadStyle.ArrowHead, Color.Black);


				// The label sits at the midpoint. For start (0,0,0) and drag (300,400,0), distance
				// is (300,400,0), its length 500 is shown as "500.000", and the text is placed at
				// (150,200,0) before rotation.
				Vector3 distance = mMeasureDragPos - mMeasureStartPos;
				Vector3 textPosition = mMeasureStartPos + distance / 2;
				textPosition = yTo3DMatrix * textPosition;


				Render.Impl.DrawTextWithBox(textPosition, distance.Length().ToString("N3"), FontManager.HorizontalAlignment.Centre,
						FontManager.VerticalAlignment.Centre, Color.Black, Color.White, Color.Black, false);

				Render.Impl.EnableDepthStencilState(RenderConst.DepthStencilState.DSS_Depth);

			}
			else
			{

				// A start point of exactly Vector3.Zero means there is no finished measurement, so
				// a measurement starting at the origin is not drawn.
				if (mMeasureStartPos != Vector3.Zero)
				{

					Render.Impl.DisableDepthStencilState(RenderConst.DepthStencilState.DSS_Depth);

					Vector3 arrowStart = yTo3DMatrix * mMeasureStartPos;
					Vector3 arrowEnd = yTo3DMatrix * mMeasureEndPos;

					Render.Impl.DrawLineWithArrowHead(arrowStart, arrowEnd, Render.ArrowHeadStyle.ArrowHead, Render.ArrowHeadStyle.ArrowHead, Color.Red, 1.0f);

					Vector3 distance = mMeasureEndPos - mMeasureStartPos;
					Vector3 textPosition = mMeasureStartPos + distance / 2;
					textPosition = yTo3DMatrix * textPosition;

					// In this branch depth testing is restored before the label is drawn, unlike
					// the live branch, where the label is drawn with depth off.
					Render.Impl.EnableDepthStencilState(RenderConst.DepthStencilState.DSS_Depth);

					Render.Impl.DrawTextWithBox(textPosition, distance.Length().ToString("N3"), FontManager.HorizontalAlignment.Centre,
						FontManager.VerticalAlignment.Centre, Color.Black, Color.White, Color.Black, false);

				}

			}

		}

		/// <summary>
		/// Clears any measurement without switching the measure flag off, then selects the
		/// window-zoom tool.
		/// </summary>
		public void EnableZoomToWindow()
		{
			mMeasureStartPos = Vector3.Zero;
			mMeasureEndPos = Vector3.Zero;
			mMeasureDragPos = Vector3.Zero;
			mMeasuringActive = false;

			CAM3DView.SelectUserTool(new TALLENEX.Shared.Graphics3D.UserTools.WindowInTool(CAM3DView));

		}


		/// <summary>
		/// Does nothing until solids exist. Otherwise it clears any measurement and fits the camera
		/// to the uncut bounds rotated into draw space, the same box Initialise3D uses.
		/// </summary>
		public void FitToView()
		{
			CamSolids camSolids = mCamControl.SolidUpdater;
			if (camSolids != null)
			{
				mMeasureStartPos = Vector3.Zero;
				mMeasureEndPos = Vector3.Zero;
				mMeasureDragPos = Vector3.Zero;
				mMeasuringActive = false;

                PieceView pv = mCamControl.PieceView;
                if (pv != null)
                {
                    CAM3DView.Camera.FitBox(pv.SolidModel.UnCutBounds.GetTransformedBox(PieceTransformations.StandardPieceRotation), true);
                }
			}
		}

		/// <summary>
		/// Both 3D views are redrawn, since the cope panel keeps a 3D view of its own over the same
		/// piece.
		/// </summary>
		internal void Invalidate3DView()
		{
			CAM3DView.Invalidate();
			mCopeEditControl.Invalidate3DView();
		}

		/// <summary>
		/// Draw order: stop effects, initialise lazily, draw the background, then draw the solids
		/// and the arrow under the pushed Phong program and lighting. After the program is popped
		/// come scribes and the dimension grid, then the axis and view-cube placement. Any
		/// exception makes the frame report Failed, and no PieceView also returns Failed before
		/// anything is drawn.
		/// </summary>
		View3DControl.DrawResult CAM3DView_DrawEvent(View3DControl view3DControl)
		{
			Render.EffectsManager.Stop();

			// Once only intial 3D stuff here so that plate data is initialised correctly
			if (!m3DInitialised)
			{
                if (mCamControl.PieceView == null)
                {
                    // Nothing can be drawn or initialised without a piece; m3DInitialised stays
                    // false so the next frame tries again.
                    return View3DControl.DrawResult.Failed;
                }
				Initialise3D(view3DControl);
			}

			try
			{

				// Draw the background
				if (mBackground != null)
				{
					mBackground.Draw(view3DControl);
				}

				// The push can return null; the program is popped later only if it was pushed.
				bool pushedActiveEffects = Render.EffectsManager.PushActiveProgram(EffectsManager.ProgramId.Ubershader_Fvf_Phong_LightOneSided) != null;

			    Render.Impl.SetLightingEnabled(true);
                // One grey-brown material with shininess 96 applies to everything drawn in the lit
                // pass.
                Render.Impl.ApplyMaterial(null, 1.0, null, Color.FromArgb(255, 80, 80, 60), 96);

				Render.Impl.ApplyLightingRig(mLightingRig, Color.FromArgb(32, 32, 32));

				var yTo3DMatrix = PieceTransformations.StandardPieceRotation;

				CamSolids camSolids = mCamControl.SolidUpdater;
				RenderableSolid renderSolid = null;

				if (camSolids != null)
				{
					// Fills first, then the measuring arrow, so the arrow is drawn over the solids
					// while the lit program is active.
					DrawFaceSolids(yTo3DMatrix);

					DrawArrow(view3DControl);
				}

				if (pushedActiveEffects)
					Render.EffectsManager.PopActiveProgram();

				
				// Scribes and the grid are drawn after the lit program is popped, so they are not
				// shaded; both switch lighting off or blend as they need.
				DrawScribes(yTo3DMatrix);

				DrawGrid(yTo3DMatrix);


				Render.Impl.ResetRenderStates();
				// The axis triad goes bottom-left and the view cube bottom-right, so they do not
				// overlap.
				Render.Impl.DrawAxis(Render.AxisPosition.BottomLeft, 1);
			    view3DControl.ViewCubePosition = Render.AxisPosition.BottomRight;
				return View3DControl.DrawResult.Success;
			}
			catch
			{
				return View3DControl.DrawResult.Failed;
			}

		}




		/// <summary>
		/// Length step used to split edges into pickable segments in Custom_PickDrawEvent; the
		/// segment's start offset is its pick name, so edge snaps land on multiples of 10 along an
		/// edge.
		/// </summary>
		const int kGridGap = 10;
		/// <summary>
		/// Draws a dimension frame on the piece's main face. It shows a rectangle of length by
		/// profile size, dashed centre lines, and fading ticks at the mid-edges and corners. An
		/// "overall length" caption with arrows sits beside one long side. All sizes scale with the
		/// piece, so the frame looks alike for short and long members.
		/// </summary>
		void DrawGrid(Matrix4 pieceTransform)
		{
			PieceView pieceView = mCamControl.PieceView;

            if (pieceView != null)
            {

                CamSolids camSolids = mCamControl.SolidUpdater;
                // Union of the bounding boxes of all plates in draw space. Only its minimum Z or X
                // is used, to lay the frame flat against the solid.
                Box profileBounds = new Box();

                List<CamSolids.RenderablePlate> Plates = camSolids.RendrablePlates;
                if (Plates != null)
                {
                    foreach (CamSolids.RenderablePlate p in Plates)
                    {
                        Box b = p.RenderableSolid.GetBoundingBox(pieceTransform);
                        profileBounds.Expand(b);
                    }
                }


                Color gridLineColor = Color.DarkBlue;

                double pieceLength = pieceView.PieceLength;
                // Tees measure across the section width on the flange; other shapes use the
                // depth on the web front.
                double profileSize = pieceView.ShapeType == ShapeType.TeeSection ? pieceView.OriginalPiece.Section.Width : pieceView.OriginalPiece.Section.Depth;
                FaceType liveFace = pieceView.ShapeType == ShapeType.TeeSection ? FaceType.TopFlange : FaceType.WebFront;

                // Gap and margin scale with length plus profile size. For a 6000 long piece with a
                // 300 profile, arrowGap is 630 and arrowMargin is 315.
                double arrowGap = (pieceLength + profileSize) * 0.1;
                double arrowMargin = (pieceLength + profileSize) * 0.05;

                // Corners are given in the face's 2D profile coordinates, with x along the length
                // and y across the profile. tl and tr are at x = 0, and bl and br at x =
                // pieceLength; the two axis vectors point across the profile (negative y) and
                // along the length.
                Vector3 tl = pieceView.SolidModel.TransformPosProfile2DToWorld3D(liveFace, new Vector2(0, 0));     // TopLeft
                Vector3 tr = pieceView.SolidModel.TransformPosProfile2DToWorld3D(liveFace, new Vector2(0, profileSize));  // TopRight    
                Vector3 bl = pieceView.SolidModel.TransformPosProfile2DToWorld3D(liveFace, new Vector2(pieceLength, 0));   // BottomLeft  
                Vector3 br = pieceView.SolidModel.TransformPosProfile2DToWorld3D(liveFace, new Vector2(pieceLength, profileSize));      // BottomRight 
                Vector3 tlOtherAxis = pieceView.SolidModel.TransformVectorProfile2DToWorld3D(liveFace, new Vector2(0, -1));
                Vector3 blOtherAxis = pieceView.SolidModel.TransformVectorProfile2DToWorld3D(liveFace, new Vector2(1, 0));

                // Everything is moved into draw space with the same transform as the solids before
                // the frame is flattened.
                tlOtherAxis = pieceTransform * tlOtherAxis;
                blOtherAxis = pieceTransform * blOtherAxis;
                tl = pieceTransform * tl;
                bl = pieceTransform * bl;
                tr = pieceTransform * tr;
                br = pieceTransform * br;

                // On the web face all four corners are pushed to the plates' minimum Z; on a
                // flange face they are pushed to the minimum X, so the frame lies in one plane at
                // the edge of the solid.
                if (liveFace == FaceType.WebFront)
                {
                    double minZ = profileBounds.MinPoint.Z;
                    tl.Z = minZ;
                    tr.Z = minZ;
                    bl.Z = minZ;
                    br.Z = minZ;
                }
                else // flange face
                {
                    double minX = profileBounds.MinPoint.X;
                    tl.X = minX;
                    tr.X = minX;
                    bl.X = minX;
                    br.X = minX;
                }

                // The gap is applied along each axis. Every tick below points away from the
                // rectangle: plus outer at the x = 0 side of tl and bl, minus outer at tr and br;
                // minus inner at the x = 0 corners tl and tr, plus inner at bl and br.
                Vector3 outerArrowGap = tlOtherAxis * arrowGap;
                Vector3 innerArrowGap = blOtherAxis * arrowGap;

                Vector3 outerArrowMargin = tlOtherAxis * arrowMargin;
                Vector3 innerRowMargin = blOtherAxis * arrowMargin;

                Render.Impl.SetLightingEnabled(false);
                Render.Impl.SetColor(gridLineColor);
                
                // Orients the caption to the camera. Up runs along the length axis, and forward is
                // the across-profile axis signed by the camera's Forward.Z (Forward.X for tees).
                // Roll is atan2(Forward.X, Forward.Y) in degrees and is negated for channels and
                // angles. A roll of zero or more flips both vectors: forward (1,1,-1) gives roll
                // 45, so the text flips unless the piece is a channel or angle.
                Vector3 upVector = blOtherAxis;
                Vector3 fwdVector = CAM3DView.Camera.Forward.Z < 0 ? tlOtherAxis : -tlOtherAxis;
                double rollDegree = Math.Atan2(CAM3DView.Camera.Forward.X, CAM3DView.Camera.Forward.Y) * (180 / Math.PI);

                if (pieceView.OriginalPiece.IsAChannel() || pieceView.OriginalPiece.IsAAngle())
                {
                    rollDegree = -rollDegree;
                }
                else if (pieceView.OriginalPiece.IsATee())
                {
                    fwdVector = CAM3DView.Camera.Forward.X < 0 ? tlOtherAxis : -tlOtherAxis;
                }

                if (rollDegree >= 0)
                {
                    upVector = -upVector;
                    fwdVector = -fwdVector;
                }


                // The caption is centred half an outer gap beyond the tr–br side. Its box is half
                // the piece long and arrowMargin high, so for length 6000 it is 3000 by 315.
                string txt = string.Format(CamViewerStrings.OverallLength, pieceView.OriginalPiece.Section.StockSize, pieceView.GetLengthString(pieceLength));
                Vector3 tm = (tr + br) * 0.5 - outerArrowGap * 0.5;
                double width = pieceLength * 0.5;
                double height = arrowMargin;

                Render.Impl.DrawVectorTextWithinBounds(txt, gridLineColor, tm, new Vector2(width, height), upVector, fwdVector);

                // arrows
                Render.Impl.DrawLineWithArrowHead(tm - blOtherAxis * width * 0.6, tr - outerArrowGap * 0.5,
                    TALLENEX.Shared.Graphics3D.Render.ArrowHeadStyle.None, TALLENEX.Shared.Graphics3D.Render.ArrowHeadStyle.Open, gridLineColor);

                // Paired with the previous call. The two dimension lines start 0.6 × width either
                // side of the caption centre, just outside its half-width of 0.5 × width (1800 vs
                // 1500 for a 6000 piece), and end with open heads at the two ends of that side.
                Render.Impl.DrawLineWithArrowHead(tm + blOtherAxis * width * 0.6, br - outerArrowGap * 0.5,
                    TALLENEX.Shared.Graphics3D.Render.ArrowHeadStyle.None, TALLENEX.Shared.Graphics3D.Render.ArrowHeadStyle.Open, gridLineColor);

                // Grid Lines
                Render.Impl.DrawLine3d(tl, tr);
                // The rectangle outline is drawn solid, before stippling is enabled.
                Render.Impl.DrawLine3d(tr, br);
                Render.Impl.DrawLine3d(br, bl);
                Render.Impl.DrawLine3d(bl, tl);

                // The stipple pattern dashes the two centre lines, which join opposite mid-edges.
                Render.Impl.SetLineStipplePattern(1, 0x9999);
                Render.Impl.EnableLineDrawState(RenderConst.LineDrawState.Stipple);
                Render.Impl.DrawLine3d((tl + tr) * 0.5, (bl + br) * 0.5);
                Render.Impl.DrawLine3d((tr + br) * 0.5, (tl + bl) * 0.5);

                // With modulate blending and an alpha-0 copy of the line colour, each tick below
                // fades from full colour at the frame to transparent at its outer end. PRMTV_LINES
                // uses vertices in pairs, so every colour/vertex pair after the first starts or
                // ends a segment.
                Render.Impl.SetBlendMode(RenderConst.BlendMode.BM_MODULATE);
                Color transparentGridLineColour = Color.FromArgb(0, gridLineColor.R, gridLineColor.G, gridLineColor.B);

                Render.Impl.BeginPrimitive(RenderConst.PrimitiveType.PRMTV_LINES);

                // middle line part 1   
                Render.Impl.SetColor(gridLineColor);
                // Four ticks continue the centre lines past the frame by arrowMargin, each outward
                // from the mid-point of its side.
                Render.Impl.Vertex3(((tl + tr) * 0.5));

                Render.Impl.SetColor(transparentGridLineColour);
                Render.Impl.Vertex3(((tl + tr) * 0.5) - innerRowMargin);

                // middle line part 2
                Render.Impl.SetColor(gridLineColor);
                Render.Impl.Vertex3((bl + br) * 0.5);

                Render.Impl.SetColor(transparentGridLineColour);
                Render.Impl.Vertex3((bl + br) * 0.5 + innerRowMargin);

                // middle line part 3
                Render.Impl.SetColor(gridLineColor);
                Render.Impl.Vertex3((tl + bl) * 0.5);

                Render.Impl.SetColor(transparentGridLineColour);
                Render.Impl.Vertex3((tl + bl) * 0.5 + outerArrowMargin);

                // middle line part 4
                Render.Impl.SetColor(gridLineColor);
                Render.Impl.Vertex3((br + tr) * 0.5);

                Render.Impl.SetColor(transparentGridLineColour);
                Render.Impl.Vertex3((br + tr) * 0.5 - outerArrowMargin);

                Render.Impl.EndPrimitive();


                // Stipple is switched off here so the corner ticks are drawn solid.
                Render.Impl.DisableLineDrawState(RenderConst.LineDrawState.Stipple);

                // crosses on corners
                Render.Impl.BeginPrimitive(RenderConst.PrimitiveType.PRMTV_LINES);

                // Each corner gets two fading ticks of length arrowGap, one along each axis, both
                // pointing away from the rectangle.
                Render.Impl.SetColor(gridLineColor);
                Render.Impl.Vertex3(tl);

                Render.Impl.SetColor(transparentGridLineColour);
                Render.Impl.Vertex3(tl + outerArrowGap);

                Render.Impl.SetColor(gridLineColor);
                Render.Impl.Vertex3(tl);

                Render.Impl.SetColor(transparentGridLineColour);
                Render.Impl.Vertex3(tl - innerArrowGap);

                Render.Impl.SetColor(gridLineColor);
                Render.Impl.Vertex3(tr);

                Render.Impl.SetColor(transparentGridLineColour);
                Render.Impl.Vertex3(tr - outerArrowGap);

                Render.Impl.SetColor(gridLineColor);
                Render.Impl.Vertex3(tr);

                Render.Impl.SetColor(transparentGridLineColour);
                Render.Impl.Vertex3(tr - innerArrowGap);

                Render.Impl.SetColor(gridLineColor);
                Render.Impl.Vertex3(bl);

                Render.Impl.SetColor(transparentGridLineColour);
                Render.Impl.Vertex3(bl + outerArrowGap);

                Render.Impl.SetColor(gridLineColor);
                Render.Impl.Vertex3(bl);

                Render.Impl.SetColor(transparentGridLineColour);
                Render.Impl.Vertex3(bl + innerArrowGap);

                Render.Impl.SetColor(gridLineColor);
                Render.Impl.Vertex3(br);

                Render.Impl.SetColor(transparentGridLineColour);
                Render.Impl.Vertex3(br - outerArrowGap);

                Render.Impl.SetColor(gridLineColor);
                Render.Impl.Vertex3(br);

                Render.Impl.SetColor(transparentGridLineColour);
                Render.Impl.Vertex3(br + innerArrowGap);

                Render.Impl.EndPrimitive();

                // Blend mode, colour and lighting are restored for whatever is drawn after the
                // grid.
                Render.Impl.SetBlendMode(RenderConst.BlendMode.BM_NORMAL);
                Render.Impl.SetColor(Color.Black);
                Render.Impl.SetLightingEnabled(true);
            }
		}

		/// <summary>
		/// Draws visible plates in two passes: all fills first, then all edges at line width 2.
		/// Each pass has its own depth offset, which lets the black edges show on top of the filled
		/// faces. Hidden plates are skipped in both passes.
		/// </summary>
		void DrawFaceSolids(Matrix4 transform)
		{
			CamSolids camSolids = mCamControl.SolidUpdater;

			if (camSolids != null)
			{
				List<CamSolids.RenderablePlate> plates = camSolids.RendrablePlates;
				if (plates != null)
				{
					Color fillColour = Color.FromArgb(255, Color.AntiqueWhite);					

					for (int i = 0; i < plates.Count; ++i)
					{
						if (plates[i].Visible)
						{
							RenderableSolid renderSolid = plates[i].RenderableSolid;
							// The depth offset is keyed on each solid's draw-space bounding-box
							// centre.
							Render.Impl.SetZOffset(RenderConst.ZOffset.PushFilled, renderSolid.GetBoundingBox(transform).Centre);
							renderSolid.Draw(transform, fillColour, Color.Empty);
						}
					}

					Color edgeColour = Color.FromArgb(255, Color.Black);
					// The width stays at 2 after this method; DrawScribes sets its own width and
					// then resets to 1.
					Render.Impl.SetLineWidth(2.0f);
					for (int i = 0; i < plates.Count; ++i)
					{
						if (plates[i].Visible)
						{
							RenderableSolid renderSolid = plates[i].RenderableSolid;
							Render.Impl.SetZOffset(RenderConst.ZOffset.PushEdges2, renderSolid.GetBoundingBox(transform).Centre);
							renderSolid.Draw(transform, Color.Empty, edgeColour);
						}
					}
				}
			}
		}

		/// <summary>
		/// Draws the scribes of visible plates with 3-wide lines and modulate blending in the
		/// palette's scribe colour, then restores normal blending and width 1.
		/// </summary>
		void DrawScribes(Matrix4 transform)
		{

			CamSolids camSolids = mCamControl.SolidUpdater;

			if (camSolids != null)
			{
				List<CamSolids.RenderablePlate> plates = camSolids.RendrablePlates;
				if (plates != null)
				{
					Render.Impl.SetLineWidth(3.0f);

					Render.Impl.SetBlendMode(RenderConst.BlendMode.BM_MODULATE);

					for (int i = 0; i < plates.Count; ++i)
					{
						if (plates[i].Visible)
						{
							RenderableSolid renderSolid = plates[i].RenderableSolid;
							Render.Impl.SetZOffset(RenderConst.ZOffset.PushEdges2, renderSolid.GetBoundingBox(transform).Centre);
							foreach (Scribe scribe in plates[i].Scribes)
							{
								DrawScribe(plates[i].PieceView, scribe, transform, Palette.Scribe);
							}
						}
					}

					Render.Impl.SetBlendMode(RenderConst.BlendMode.BM_NORMAL);
					Render.Impl.SetLineWidth(1.0f);
				}
			}
		}

		/// <summary>
		/// Draws one scribe. Each part may carry a text label, skipped when it is null, empty or
		/// starts with "$", and a contour drawn as a polyline. Both are lifted off the face by
		/// scribeOffset through the profile-to-world transform and then moved into draw space.
		/// </summary>
		void DrawScribe(PieceView pieceView, Scribe scribe, Matrix4 transform, Color color)
		{

			const double scribeOffset = -0.02;

			// Scribe text
			foreach (ScribePart scribePart in scribe.Parts)
			{
				Render.Impl.SetColor(color);

				if (scribePart.Text != null && !string.IsNullOrEmpty(scribePart.Text.Name) && !scribePart.Text.Name.StartsWith("$"))
				{
					// Builds a 2D rotation from the label angle in degrees; up is the rotated +X
					// and right is the rotated −Y of profile space.
					double a = scribePart.Text.Angle * (System.Math.PI / 180);

					double sin = System.Math.Sin(a);
					double cos = System.Math.Cos(a);
					Matrix2 rotate = Matrix2.Identity;
					rotate.M11 = cos;
					rotate.M21 = -sin;
					rotate.M12 = sin;
					rotate.M22 = cos;

					Vector2 upVector = rotate * Vector2.XAxis;
					Vector2 right = rotate * -Vector2.YAxis;

					// Characters are treated as half the text height wide and tall. For "A12" at
					// height 20, charWidth is 10, the box is 30 by 10, and the anchor is shifted
					// by the rotated (15,10) from the text position.
					double charWidth = scribePart.Text.Height * 0.5d;

					Vector2 size = new Vector2(charWidth * scribePart.Text.Name.Length, charWidth);
					Vector2 centreOfString = rotate * new Vector2(size.X * 0.5, size.Y * 1);

					var pos = transform * pieceView.SolidModel.TransformPosProfile2DToWorld3D(scribePart.Face, scribePart.Text.Position + centreOfString, scribeOffset);

					Vector3 upVector3 = transform * pieceView.SolidModel.TransformVectorProfile2DToWorld3D(scribePart.Face, upVector);
					Vector3 right3 = transform * pieceView.SolidModel.TransformVectorProfile2DToWorld3D(scribePart.Face, right);

					Render.Impl.DrawVectorTextWithinBounds(scribePart.Text.Name, color, pos, size, upVector3, right3);
                }

                // The contour is cast to the CAM contour type to reach its edges and tessellation;
                // a part with no edges draws text only.
                if (((TALLENEX.StruCam.Contour)scribePart.Contour).Edges.Count > 0)
                {
					// Scribe lines
                    List<Vector2> points = ((TALLENEX.StruCam.Contour)scribePart.Contour).GetTessellatedPoints();
                    // Coordinates pass through float and back, so the polyline points carry float
                    // precision.
                    Vector2[] lines = points.Select(x => new Vector2((float)x.X, (float)x.Y)).ToArray();
                    List<Vector3> scribedrawlines = new List<Vector3>();
                    for (int i = 0; i < lines.Length; ++i)
                        scribedrawlines.Add(transform * pieceView.SolidModel.TransformPosProfile2DToWorld3D(scribe.Face, lines[i], scribeOffset));

					// Each part is its own polyline primitive, so separate parts are never joined
					// by a line.
					Render.Impl.BeginPrimitive(RenderConst.PrimitiveType.PRMTV_POLYLINE);
                    for (int i = 0; i < scribedrawlines.Count; ++i)
                        Render.Impl.Vertex3(scribedrawlines[i]);
					Render.Impl.EndPrimitive();
				}
			}
		}

		/// <summary>
		/// Draws the solver's clashing holes as red fills with half-transparent black edges under
		/// modulate blending, then restores normal blending; with no solids or no clash list it
		/// draws nothing.
		/// </summary>
		void DrawHoleSolids(Matrix4 transform)
		{
			CamSolids camSolids = mCamControl.SolidUpdater;

			if (camSolids != null)
			{
				Render.Impl.SetBlendMode(RenderConst.BlendMode.BM_MODULATE);

				Color clashingHoleFillColour = Color.FromArgb(255, Color.Red);
				Color clashingHoleEdgeColour = Color.FromArgb(128, Color.Black);
				List<RenderableSolid> clashingHoles = camSolids.RenderableSolidsClashingHoles;
				if (clashingHoles != null)
				{
					for (int i = 0; i < clashingHoles.Count; ++i)
					{
						clashingHoles[i].Draw(transform, clashingHoleFillColour, clashingHoleEdgeColour);
					}
				}
				Render.Impl.SetBlendMode(RenderConst.BlendMode.BM_NORMAL);
			}
		}

		/// <summary>
		/// Rebuilds the rig from scratch, so calling it again does not add duplicate lights. Up to
		/// four directional lights are created, and any the factory returns as null is skipped.
		/// Only the first light, warm white at pitch 25 and yaw −120, casts shadows. The second is
		/// a dimmer warm light, and the last two are dim bluish lights at pitch −25 with yaws 60
		/// and 120.
		/// </summary>
		void InitLightingRig()
		{
			mLightingRig.Clear();

			DirectionalLight dlight0 = Render.Factory.CreateDirectionalLight();
			if (dlight0 != null)
            {
				dlight0.Pitch = 25.0;
                dlight0.Yaw = -120.0;
                dlight0.DiffuseColor = Color.AntiqueWhite;
                dlight0.SpecularColor = Color.AntiqueWhite;
				dlight0.CastShadows = true;
				dlight0.LensFlare = false;
				mLightingRig.Add(dlight0);
			}

			DirectionalLight dlight1 = Render.Factory.CreateDirectionalLight();
			if (dlight1 != null)
			{
				dlight1.Pitch = 0.0;
				dlight1.Yaw = -30.0;
				dlight1.DiffuseColor = Color.FromArgb(140, 140, 120);
				dlight1.SpecularColor = Color.FromArgb(180, 180, 140);
				mLightingRig.Add(dlight1);
			}

			DirectionalLight dlight2 = Render.Factory.CreateDirectionalLight();
			if (dlight2 != null)
			{
				dlight2.Pitch = -25.0;
				dlight2.Yaw = 60.0;
				dlight2.DiffuseColor = Color.FromArgb(60, 60, 80);
				dlight2.SpecularColor = Color.Black;
				mLightingRig.Add(dlight2);
			}

			DirectionalLight dlight3 = Render.Factory.CreateDirectionalLight();
			if (dlight3 != null)
			{
				dlight3.Pitch = -25.0;
				dlight3.Yaw = 120.0;
				dlight3.DiffuseColor = Color.FromArgb(60, 60, 80);
				dlight3.SpecularColor = Color.Black;
				mLightingRig.Add(dlight3);
			}
		}

		/// <summary>
		/// The view has no idle work to do, so every idle tick reports success.
		/// </summary>
		View3DControl.IdleResult CAM3DView_IdleEvent(View3DControl view3DControl)
		{
			return View3DControl.IdleResult.Successful;
		}

		/// <summary>
		/// Return runs the piece view's debug toggle and then refreshes a CamContainerControl found
		/// three parents up, if there is one. Escape cancels the tool's action in progress, else
		/// restores the previous tool. If neither applies it redraws when the rotate tool is active
		/// and otherwise selects rotation. End is swallowed with no action.
		/// </summary>
		void CAM3DView_KeyDown(object sender, KeyEventArgs e)
		{
			View3DControl v = (View3DControl)sender;
			if (e.KeyCode == Keys.Return)
			{
				if (mCamControl.PieceView != null)
				{
					mCamControl.PieceView.Debug_OnToggleButton(mCamControl);
					// Only this.Parent and this.Parent.Parent are null-checked; the third-level
					// parent is tested with "as", so any other type gives null and the refresh is
					// skipped.
					CamContainerControl camContainerControl = (this.Parent != null && this.Parent.Parent != null) ? this.Parent.Parent.Parent as CamContainerControl : null;
					if (camContainerControl != null)
					{
						camContainerControl.HolesViewControl.PopulateGrid();
						camContainerControl.CamPropertiesControl.UpdateSelectedObject();
						camContainerControl.CamControl.FitView();
					}
				}
			}
			if (e.KeyCode == Keys.Escape)
			{
				if (!v.CancelToolAction())
				{
					if (!v.RestorePreviousTool())
					{
						if (v.CurrentUserTool.GetType() == typeof(TALLENEX.Shared.Graphics3D.UserTools.RotateTool))
						{
							v.Invalidate();
						}
						else
						{
							v.SelectUserTool(new TALLENEX.Shared.Graphics3D.UserTools.RotateTool(v));
						}
					}
				}
				e.Handled = true;
			}
			else if (e.KeyCode == Keys.End)
			{
				e.Handled = true;
			}
		}

        /// <summary>
        /// Pushed as pick names by Custom_PickDrawEvent and read back by casting in both
        /// pick-result handlers. Model (0) names the whole solid group and Edge starts at 1, so the
        /// rest follow as 2 to 6. Changing the order breaks the decoding in both handlers at once.
        /// </summary>
        enum SnapGroupType
        {
            Model = 0,
            Edge = 1,
            Vertex,
            MidPoint,
            Hole,
            End,
            Face,
        };

        /// <summary>
        /// Draws pickable snap geometry under a name stack of Model, then plate index, group, item
        /// and, for edges, a segment offset. The pick-result handlers walk that same path. Geometry
        /// is drawn under StandardPieceRotation like the visible solids, and only snap types
        /// enabled in the snaps manager are emitted.
        /// </summary>
        void Custom_PickDrawEvent()
        {

            Render.Impl.PushMatrix();

            Render.Impl.SetLineWidth(1.0f);
            Render.Impl.MultMatrix(PieceTransformations.StandardPieceRotation);

            int i;
            CamSolids camSolids = mCamControl.SolidUpdater;

            if (camSolids != null)
            {
                // Solid Model
                Render.Impl.PushName((uint)SnapGroupType.Model);

                for (int index = 0; index < camSolids.RendrablePlates.Count; ++index)
                {

                    Render.Impl.PushName((uint)index);
                    RenderableSolid renderSolid = camSolids.RendrablePlates[index].RenderableSolid;

                    // edges
                    if (mSnapsManager.IsSnapEnabled(SnapFlags.Edge))
                    {
                        Render.Impl.PushName((uint)SnapGroupType.Edge);

                        // Edges are stored as vertex pairs, so edge i runs from vertex 2i to 2i+1.
                        // It is named 2i, so the handler can read both ends straight from the
                        // name.
                        for (i = 0; i < renderSolid.NumEdgeVertices / 2; i++)
                        {
                            double dist = (renderSolid.GetEdgeVertex(i * 2 + 1) - renderSolid.GetEdgeVertex(i * 2)).Length();

                            Vector3 lineDir = renderSolid.GetEdgeVertex(i * 2 + 1) - renderSolid.GetEdgeVertex(i * 2);
                            lineDir.Normalize();

                            Render.Impl.PushName((uint)(i * 2));

                            // Each edge is cut into kGridGap-long pieces named by their start
                            // offset j; for a 35 long edge j takes 0, 10, 20 and 30.
                            for (int j = 0; j < dist; j+= kGridGap)
                            {
                                Render.Impl.PushName((uint)j);
                                Render.Impl.DrawLine3d(renderSolid.GetEdgeVertex(i * 2) + j * lineDir, renderSolid.GetEdgeVertex(i * 2) + (j + kGridGap) * lineDir);
                                Render.Impl.PopName();
                            }

                            Render.Impl.PopName();
                        }

                        Render.Impl.PopName();
                    }

                    // Vertices
                    if (mSnapsManager.IsSnapEnabled(SnapFlags.Vertex))
                    {
                        Render.Impl.PushName((uint)SnapGroupType.Vertex);

                        for (i = 0; i < renderSolid.NumVertices; i++)
                        {
                            Render.Impl.PushName((uint)i);
                            Render.Impl.DrawPoint(renderSolid.GetVertexPos((uint)i));
                            Render.Impl.PopName();
                        }

                        Render.Impl.PopName();
                    }

                    // Holes
                    if (mSnapsManager.IsSnapEnabled(SnapFlags.Hole))
                    {
                        // This group is emitted inside every plate's name, and it holds all holes,
                        // not just those of this plate.
                        Render.Impl.PushName((uint)SnapGroupType.Hole);

                        List<RenderableSolid> holes = camSolids.RenderableSolidsHoles;
                        for (i = 0; i < holes.Count; i++)
                        {
                            Render.Impl.PushName((uint)i);
                            holes[i].Draw(Matrix4.Identity, Color.Black, Color.Empty);
                            Render.Impl.PopName();
                        }

                        Render.Impl.PopName();
                    }

                    // mid points
                    if (mSnapsManager.IsSnapEnabled(SnapFlags.MidPoint))
                    {
                        Render.Impl.PushName((uint)SnapGroupType.MidPoint);

                        // Middle half of edge i, from 25% to 75% of its length, named by the edge
                        // number i.
                        for (i = 0; i < renderSolid.NumEdgeVertices / 2; i++)
                        {
                            Render.Impl.PushName((uint)i);
                            double dist = (renderSolid.GetEdgeVertex(i * 2 + 1) - renderSolid.GetEdgeVertex(i * 2)).Length();

                            Vector3 lineDir = renderSolid.GetEdgeVertex(i * 2 + 1) - renderSolid.GetEdgeVertex(i * 2);
                            lineDir.Normalize();

                            Render.Impl.DrawLine3d(renderSolid.GetEdgeVertex(i * 2) + lineDir * (dist * 0.25), renderSolid.GetEdgeVertex(i * 2) + lineDir * (dist * 0.75));

                            Render.Impl.PopName();
                        }

                        Render.Impl.PopName();

                    }

                    // End points
                    if (mSnapsManager.IsSnapEnabled(SnapFlags.End))
                    {
                        Render.Impl.PushName((uint)SnapGroupType.End);

                        // The outer quarters of each edge, named by the vertex they touch (2i and
                        // 2i+1). Together with the midpoint span they cover the edge without
                        // overlap.
                        for (i = 0; i < renderSolid.NumEdgeVertices / 2; i++)
                        {
                            Render.Impl.PushName((uint)(i * 2));
                            double dist = (renderSolid.GetEdgeVertex(i * 2 + 1) - renderSolid.GetEdgeVertex(i * 2)).Length();

                            Vector3 lineDir = renderSolid.GetEdgeVertex(i * 2 + 1) - renderSolid.GetEdgeVertex(i * 2);
                            lineDir.Normalize();

                            Render.Impl.DrawLine3d(renderSolid.GetEdgeVertex(i * 2), renderSolid.GetEdgeVertex(i * 2) + lineDir * (dist * 0.25));
                            Render.Impl.PopName();
                            Render.Impl.PushName((uint)(i * 2 + 1));
                            Render.Impl.DrawLine3d(renderSolid.GetEdgeVertex(i * 2) + lineDir * (dist * 0.75), renderSolid.GetEdgeVertex(i * 2 + 1));
                            Render.Impl.PopName();
                        }

                        Render.Impl.PopName();
                    }

                    // Perpendicular
                    if (mMeasuringActive)
                    {
                        if (mSnapsManager.IsSnapEnabled(SnapFlags.EdgePerpendicular))
                        {
                            Render.Impl.PushName((uint)SnapGroupType.Face);

                            List<uint> tfIndicesList = renderSolid.GetSafeIndicesList();

                            for (i = 0; i < tfIndicesList.Count(); i += 3)
                            {
                                Render.Impl.PushName((uint)i);

                                Render.Impl.BeginPrimitive(RenderConst.PrimitiveType.PRMTV_TRIANGLES);
                                Vector3 pos = renderSolid.GetVertexPos(tfIndicesList[i]);
                                Render.Impl.Vertex3(pos.X, pos.Y, pos.Z);
                                pos = renderSolid.GetVertexPos(tfIndicesList[i + 1]);
                                Render.Impl.Vertex3(pos.X, pos.Y, pos.Z);
                                pos = renderSolid.GetVertexPos(tfIndicesList[i + 2]);
                                Render.Impl.Vertex3(pos.X, pos.Y, pos.Z);
                                Render.Impl.EndPrimitive();

                                Render.Impl.PopName();
                            }

                            Render.Impl.PopName();
                        }
                    }

                    Render.Impl.PopName();
                }

                Render.Impl.PopName();
            }

            Render.Impl.PopMatrix();
        }

        /// <summary>
        /// Runs on each mouse move while measuring with snaps on, and moves only mMeasureDragPos.
        /// The start and end points and mMeasuringActive are left alone, so the live arrow tracks
        /// the nearest snap.
        /// </summary>
        void Custom_PickResultMoveEvent(PickResultEventArgs eventArgs)
        {
            PickResult pickResult = eventArgs.PickResult;
            CamSolids camSolids = mCamControl.SolidUpdater;

            Vector3 secondPos;  // for keeping mid point loaction
            if ((pickResult.Children.Count > 0) && (camSolids != null))
            {
                // Children[0] is the Model group, and GetMinDepthChild picks the nearest plate; a
                // result of −1 or one outside the plate list stops the decoding.
                pickResult = pickResult.Children[0];
                int pickGroup = pickResult.GetMinDepthChild();
                if ((pickGroup != -1) && (pickGroup < camSolids.RendrablePlates.Count))
                {
                    RenderableSolid renderSolid = camSolids.RendrablePlates[pickGroup].RenderableSolid;
                    if (renderSolid != null)
                    {
                        pickResult = pickResult.Children[pickGroup];
                        int group = pickResult.GetMinDepthChild();
                        // Steps down past the group name to the item names under it.
                        pickResult = pickResult.Children[group];

                        switch ((SnapGroupType)group)
                        {
                            case SnapGroupType.Edge:
                                {
                                    int index = pickResult.GetMinDepthChild();

                                    pickResult = pickResult.Children[pickResult.GetMinDepthChild()];
                                    int childIndex = pickResult.GetMinDepthChild();

                                    // The snap lands on the start of the picked segment: for an
                                    // edge from (0,0,0) to (50,0,0) and segment 20, the drag point
                                    // is (20,0,0).
                                    secondPos = renderSolid.GetEdgeVertex(index + 1) - renderSolid.GetEdgeVertex(index);
                                    secondPos.Normalize();
                                    mMeasureDragPos = renderSolid.GetEdgeVertex(index) + secondPos * (double)childIndex;
                                    CAM3DView.Invalidate();
                                }
                                break;
                            case SnapGroupType.Vertex:
                                {
                                    uint index = (uint)pickResult.GetMinDepthChild();
                                    mMeasureDragPos = renderSolid.GetVertexPos(index);
                                    CAM3DView.Invalidate();
                                }
                                break;
                            case SnapGroupType.MidPoint:
                                {
                                    uint index = (uint)pickResult.GetMinDepthChild();
                                    double dist = (renderSolid.GetEdgeVertex((int)index * 2 + 1) - renderSolid.GetEdgeVertex((int)index * 2)).Length();

                                    secondPos = renderSolid.GetEdgeVertex((int)index * 2 + 1) - renderSolid.GetEdgeVertex((int)index * 2);
                                    secondPos.Normalize();
                                    // Halfway along edge index, which runs from vertex 2·index to
                                    // 2·index+1.
                                    mMeasureDragPos = renderSolid.GetEdgeVertex((int)index * 2) + secondPos * (dist / 2);
                                    CAM3DView.Invalidate();
                                }
                                break;
                            case SnapGroupType.Hole:
                                {
                                    uint index = (uint)pickResult.GetMinDepthChild();
                                    List<RenderableSolid> holes = camSolids.RenderableSolidsHoles;
                                    // The hole snap uses the centre of the hole solid's
                                    // untransformed bounding box.
                                    Box boundingBox = holes[(int)index].GetBoundingBox(Matrix4.Identity);
                                    mMeasureDragPos = boundingBox.Centre;
                                    CAM3DView.Invalidate();
                                }
                                break;
                            case SnapGroupType.End:
                                {
                                    uint index = (uint)pickResult.GetMinDepthChild();
                                    mMeasureDragPos = renderSolid.GetEdgeVertex((int)index);
                                    CAM3DView.Invalidate();
                                }
                                break;
                            case SnapGroupType.Face:
                                {
                                    uint startingindices = (uint)pickResult.GetMinDepthChild();
                                    // Projects the start point onto the plane of the picked
                                    // triangle, so the arrow measures perpendicular distance to
                                    // that face; if no point comes back, the drag point keeps its
                                    // last value.
                                    Vector3? endpt = GetPerpendicular3DCoord(pickGroup, startingindices, mMeasureStartPos);

                                    if (endpt.HasValue)
                                        mMeasureDragPos = endpt.Value;
                                    CAM3DView.Invalidate();
                                }
                                break;
                            default:
                                break;

                        }
                    }
                }

            }

        }

        /// <summary>
        /// The triangle offset is read from the index list of the picked plate, plateIndex.
        /// Returns null when there are no solids or the triangle's plane is not met.
        /// </summary>
        Vector3? GetPerpendicular3DCoord(int plateIndex, uint startingindices, Vector3 startpoint)
        {
            CamSolids camSolids = mCamControl.SolidUpdater;

            if (camSolids != null)
            {
                // The loop body runs once, for plateIndex only.
                for (int index = plateIndex; index == plateIndex; ++index)
                {
                    RenderableSolid renderSolid = camSolids.RendrablePlates[index].RenderableSolid;
                    if (renderSolid != null)
                    {
                        List<uint> tfIndicesList = renderSolid.GetSafeIndicesList();

                        // startingindices is the triangle's offset in the index list, the name
                        // given to it in Custom_PickDrawEvent, so the triangle's three corners are
                        // read at that offset and the next two.
                        Vector3 t1 = renderSolid.GetVertexPos(tfIndicesList[(int)startingindices]);
                        Vector3 t2 = renderSolid.GetVertexPos(tfIndicesList[(int)startingindices + 1]);
                        Vector3 t3 = renderSolid.GetVertexPos(tfIndicesList[(int)startingindices + 2]);

                        // Normal for the triangle
                        Vector3 N = GetTriangleNormal(t1, t2, t3);

                        // Plane for the triangle
                        Plane trianglePlane = new Plane(t1, t2, t3);

                        // A ray for the normal
                        Ray normalRay = new Ray(startpoint, N);

                        double position; Vector3 End_Pt;
                        // Casts a ray from the start point along the normal and returns start +
                        // position·N. For a start point 10 above a triangle in z = 0 whose normal
                        // is (0,0,−1), a position of 10 gives the foot of the perpendicular at z =
                        // 0.
                        if (trianglePlane.GetIntersection(normalRay, out End_Pt, out position))
                        {
                            return startpoint + position * N;
                        }
                    }
                }
            }

            return null;
        }

		/// <summary>
		/// Handles measuring clicks only, with the left button. With any snap enabled, it runs a
		/// custom pick in a 15 by 15 box around the cursor and leaves the state change to
		/// Custom_PickResultEvent. Otherwise it picks a world position directly. Either way the
		/// first click starts a measurement and the second ends it.
		/// </summary>
		void CAM3DView_MouseDown(object sender, MouseEventArgs e)
		{
			Point mousePosition = new Point(e.X, e.Y);
			// The Y coordinate is flipped so it is measured from the bottom of the client area, as
			// the pick calls expect.
			mousePosition.Y = CAM3DView.ClientRectangle.Height - mousePosition.Y;

			if (mMeasureToolEnabled)
			{

				if (e.Button ==  MouseButtons.Left)
				{
					if (mSnapsManager.EnabledSnaps != SnapFlags.None)
					{
                        Vector2 boxSize = new Vector2(15, 15);
						CAM3DView.CustomPick(new Vector2(mousePosition.X, mousePosition.Y), boxSize, Custom_PickDrawEvent, Custom_PickResultEvent);
					}
					else
					{

						// Through CAM3DView_PickResultEvent, a PickWorldMatrix pick yields the
						// world position at the nearest hit's depth, or null when nothing is hit.
						var hitPosition = CAM3DView.Pick(new Vector2(mousePosition.X, mousePosition.Y), View3DControl.PickType.PickWorldMatrix);

						if (hitPosition != null)
						{
							var yTo3DMatrix = Matrix4.Identity;

							// The world hit is turned by −90° about X before it is stored, putting
							// it into the piece frame that DrawArrow rotates back out of.
							Matrix3 rotation = Matrix3.EulerAnglesXYZ(-System.Math.PI / 2, 0, 0);
							yTo3DMatrix.Matrix3 *= rotation;


							if (mMeasuringActive)
							{
								mMeasureEndPos = yTo3DMatrix * hitPosition.Value;
								mMeasuringActive = false;
							}
							else
							{
								// On the first click end is set equal to start, so the pair is
								// never left holding stale values from an earlier measurement.
								mMeasureStartPos = yTo3DMatrix * hitPosition.Value;
								mMeasuringActive = true;
								mMeasureEndPos = yTo3DMatrix * hitPosition.Value;
							}

							CAM3DView.Invalidate();
						}
					}
				}

			}

		}

		void CAM3DView_MouseUp(object sender, MouseEventArgs e)
		{
			mShowFaceLabels = false;
		}

		/// <summary>
		/// While measuring, the drag point follows the cursor: through a direct world pick when no
		/// snaps are enabled, or through a snap pick otherwise. Independently, a left-button drag
		/// applies camera pan, zoom or rotate for whichever of those flags is set.
		/// </summary>
		void CAM3DView_MouseMove(object sender, MouseEventArgs e)
		{

			if (mMeasureToolEnabled)
			{

				if (mMeasuringActive)
				{
					if (mSnapsManager.EnabledSnaps == SnapFlags.None)
					{
						Point mousePosition = new Point(e.X, e.Y);
						mousePosition.Y = CAM3DView.ClientRectangle.Height - mousePosition.Y;

						var hitPosition = CAM3DView.Pick(new Vector2(mousePosition.X, mousePosition.Y), View3DControl.PickType.PickWorldMatrix);

						if (hitPosition != null)
						{
							var yTo3DMatrix = Matrix4.Identity;

							Matrix3 rotation = Matrix3.EulerAnglesXYZ(-System.Math.PI / 2, 0, 0);
							yTo3DMatrix.Matrix3 *= rotation;

							mMeasureDragPos = yTo3DMatrix * hitPosition.Value;
							CAM3DView.Invalidate();
						}
					}
					else
					{
						Point mousePosition = new Point(e.X, e.Y);
						mousePosition.Y = CAM3DView.ClientRectangle.Height - mousePosition.Y;

						PickPosition(mousePosition);
					}
				}

			}

			if (e.Button == MouseButtons.Left)
			{
				mShowFaceLabels = true;

				if (mMoveToolEnabled)
				{
					CAM3DView.Camera.Pan(new Point(e.X, e.Y), CAM3DView.ClientRectangle);
				}
				if (mZoomToolEnabled)
				{
					CAM3DView.Camera.Zoom(e.Y, CAM3DView.ClientRectangle.Height);
				}
				if (mRotateToolEnabled)
				{
					CAM3DView.Camera.Rotate(new Point(e.X, e.Y), CAM3DView.ClientRectangle);
				}
			}
		}

		/// <summary>
		/// Unit normal of (t2 − t1) × (t3 − t1); its sign follows the winding order of the three
		/// points.
		/// </summary>
		Vector3 GetTriangleNormal( Vector3 t1, Vector3 t2, Vector3 t3)
		{
			Vector3 a = t2 - t1;
			Vector3 b = t3 - t1;

			Vector3 n = CrossProduct(a, b);
			n.Normalize();

			return n;
		}

		/// <summary>
		/// Standard right-handed cross product: (1,0,0) × (0,1,0) gives x = 0, y = 0, z = 1.
		/// </summary>
		Vector3 CrossProduct(Vector3 one, Vector3 two)
		{
			double x = one.Y * two.Z - two.Y * one.Z;
			double y = one.Z * two.X - two.Z * one.X;
			double z = one.X * two.Y - two.X * one.Y;

			return new Vector3(x, y, z);
		}

		/// <summary>
		/// Click counterpart of Custom_PickResultMoveEvent. It decodes the same name path, but sets
		/// mMeasureStartPos on the first click and mMeasureEndPos on the second, and flips
		/// mMeasuringActive each time. The edge, vertex, midpoint, hole and end positions are
		/// computed as in the move handler.
		/// </summary>
		void Custom_PickResultEvent(PickResultEventArgs eventArgs)
		{
			PickResult pickResult = eventArgs.PickResult;
			CamSolids camSolids = mCamControl.SolidUpdater;

			Vector3 secondPos;  // for mid points
			if ((pickResult.Children.Count > 0) && (camSolids != null))
			{
				// Children[0] is the Model group; the nearest plate must lie in the plate list
				// before its solid is read.
				pickResult = pickResult.Children[0];
				int pickGroup = pickResult.GetMinDepthChild();
				if ((pickGroup != -1) && (pickGroup < camSolids.RendrablePlates.Count))
				{
					RenderableSolid renderSolid = camSolids.RendrablePlates[pickGroup].RenderableSolid;
					if (renderSolid != null)
					{
						pickResult = pickResult.Children[pickGroup];
						int group = pickResult.GetMinDepthChild();
						// Steps down past the group name to the item names under it.
						pickResult = pickResult.Children[group];

						switch ((SnapGroupType)group)
						{
							case SnapGroupType.Edge:
								{
									int index = pickResult.GetMinDepthChild();

									pickResult = pickResult.Children[pickResult.GetMinDepthChild()];
									int childIndex = pickResult.GetMinDepthChild();

									secondPos = renderSolid.GetEdgeVertex(index + 1) - renderSolid.GetEdgeVertex(index);
									secondPos.Normalize();


									// The same snapped point becomes the start when no measurement
									// is running, and the end, closing the measurement, when one
									// is.
									if (!mMeasuringActive)
									{
										mMeasureStartPos = renderSolid.GetEdgeVertex(index) + secondPos * (double)(childIndex);
										mMeasuringActive = true;
									}
									else
									{
										mMeasureEndPos = renderSolid.GetEdgeVertex(index) + secondPos * (double)(childIndex);
										mMeasuringActive = false;
									}

									CAM3DView.Invalidate();
								}
								break;
							case SnapGroupType.Vertex:
								{
									uint index = (uint)pickResult.GetMinDepthChild();

									if (!mMeasuringActive)
									{
										mMeasureStartPos = renderSolid.GetVertexPos(index);
										mMeasuringActive = true;
									}
									else
									{
										mMeasureEndPos = renderSolid.GetVertexPos(index);
										mMeasuringActive = false;
									}

									CAM3DView.Invalidate();
								}
								break;
							case SnapGroupType.MidPoint:
								{
									uint index = (uint)pickResult.GetMinDepthChild();
									double dist = (renderSolid.GetEdgeVertex((int)index * 2 + 1) - renderSolid.GetEdgeVertex((int)index * 2)).Length();

	
									secondPos = renderSolid.GetEdgeVertex((int)index * 2 + 1) - renderSolid.GetEdgeVertex((int)index * 2);
									secondPos.Normalize();

									if (!mMeasuringActive)
									{
										mMeasureStartPos = renderSolid.GetEdgeVertex((int)index * 2) + secondPos * (dist / 2);
										mMeasuringActive = true;
									}
									else
									{
										mMeasureEndPos = renderSolid.GetEdgeVertex((int)index * 2) + secondPos * (dist / 2);
										mMeasuringActive = false;
									}

									CAM3DView.Invalidate();
								}
								break;
							case SnapGroupType.Hole:
								{
									uint index = (uint)pickResult.GetMinDepthChild();
									List<RenderableSolid> holes = camSolids.RenderableSolidsHoles;
									Box boundingBox = holes[(int)index].GetBoundingBox(Matrix4.Identity);

									if (!mMeasuringActive)
									{
										mMeasureStartPos = boundingBox.Centre;
										mMeasuringActive = true;
									}
									else
									{
										mMeasureEndPos = boundingBox.Centre;
										mMeasuringActive = false;
									}

									CAM3DView.Invalidate();
								}
								break;
							case SnapGroupType.End:
								{
									uint index = (uint)pickResult.GetMinDepthChild();

									if (!mMeasuringActive)
									{
										mMeasureStartPos = renderSolid.GetEdgeVertex((int)index);
										mMeasuringActive = true;
									}
									else
									{
										mMeasureEndPos = renderSolid.GetEdgeVertex((int)index);
										mMeasuringActive = false;
									}

									CAM3DView.Invalidate();
								}
								break;
							default:
								break;

						}
					}
				}

			}

		}

		/// <summary>
		/// Move-time snap pick using the same 15 by 15 box as the click pick, with results going to
		/// Custom_PickResultMoveEvent.
		/// </summary>
		void PickPosition(Point pickPoint)
		{
            var boxSize = new Vector2(15, 15);

            CAM3DView.CustomPick(new Vector2(pickPoint.X, pickPoint.Y), boxSize, Custom_PickDrawEvent, Custom_PickResultMoveEvent);
            
		}

		/// <summary>
		/// Only world-position picks are answered: the pick location is the camera's world point at
		/// the minimum hit depth; other pick types are left unchanged.
		/// </summary>
		private void CAM3DView_PickResultEvent(PickResultEventArgs eventArgs)
		{
			View3DControl.PickType pickType = eventArgs.PickType;

			if (pickType != View3DControl.PickType.PickWorldMatrix)
				return;

			eventArgs.PickLocation = CAM3DView.Camera.GetWorldPickPosition(eventArgs.PickResult.MinDepth);
		}

		// Buffer for trying to get here the correct object as an index for the plate,
		// withouth that I would get in some situations holes are not being recognized
		private void CAM3DView_PickDrawEvent()
		{
			// Every plate is drawn under the same name 1 with the standard rotation, so this pass
			// yields hit depth only, not which plate was hit.
			CamSolids camSolids = mCamControl.SolidUpdater;
			if (camSolids != null)
			{
				for (int index = 0; index < camSolids.RendrablePlates.Count; ++index)
				{
					RenderableSolid renderSolid = camSolids.RendrablePlates[index].RenderableSolid;
					if (renderSolid != null)
					{
						// Here I want to add 1u
						Render.Impl.PushName(1u);
						renderSolid.Draw(PieceTransformations.StandardPieceRotation, Color.Black, Color.Empty);
						Render.Impl.PopName();
					}
				}
			}
		}

		/// <summary>
		/// is2DView holds IsTab3DView, so it is true when the 3D tab is selected. The holes grid is
		/// editable, and the form's tool buttons enabled, only on the 2D tab with a piece loaded.
		/// Switching to 3D with a piece makes the solid updater bring its B-reps up to date before
		/// drawing.
		/// </summary>
		private void DisplaysTab_SelectedTabChanged(object sender, SelectedTabChangedEventArgs e)
		{
			TALLENEX.Shared.Controls.ACUltraGrid grid = mHolesViewControl.Grid;

			bool is2DView = IsTab3DView(e.Tab);
			bool hasPiece = mCamControl.PieceView != null;
			mHolesViewControl.SetGridEditability(!is2DView && hasPiece);

			if (hasPiece)
			{
                //// If the 3D view is opened we generate the Solids for the 3D view
                if (is2DView)
                {
                    CamSolids camSolids = mCamControl.SolidUpdater;
                    if (camSolids != null)
                    {
                        camSolids.EnsureBRepsAreCurrent();
                    }
				}

				Forms.CamForm camF = ParentForm as Forms.CamForm;
			    if (camF != null) camF.UpdateToolButtonsEnability(!is2DView && hasPiece);
			}
		}

		/// <summary>
		/// Compares the tab key with "3D", the key given to the second tab in InitializeComponent;
		/// a null tab counts as not 3D.
		/// </summary>
		private static bool IsTab3DView(UltraTab tab)
		{
			if (tab != null)
			{
				string key = tab.Key;
				return key == "3D";
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Attached in InitializeComponent; it takes no action, so every dock change goes ahead.
		/// </summary>
		private void mDockManager_BeforeDockChange(object sender, BeforeDockChangeEventArgs e)
		{
		}

		/// <summary>
		/// Disposing the components container also disposes the dock manager, which was created
		/// with it.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the child panels, five dock areas and the two tabs while layout is suspended.
		/// Holes are docked top, properties left, and cope, chop/extend and hole edit right, with
		/// the cope area closed. The editor goes on the "2D" tab. The "3D" tab page stays empty
		/// here; CreateView3DControl fills it.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CamContainerControl));
			Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane1 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedTop, new System.Guid("6a084c44-4d96-4e67-83c1-98d91eded7a3"));
			Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane1 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("cdc526ed-d71d-4cdf-8b42-56e5c6ef95f0"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("6a084c44-4d96-4e67-83c1-98d91eded7a3"), -1);
			Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane2 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedLeft, new System.Guid("a2db6a6a-1e9d-4aaa-83e0-59e44024db5c"));
			Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane2 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("9adc02bb-7e60-46a7-9623-62343ebcb71e"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("a2db6a6a-1e9d-4aaa-83e0-59e44024db5c"), -1);
			Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane3 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedRight, new System.Guid("40fe3e25-805b-4ed3-b772-7b1201710dae"));
			Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane3 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("18c8ba62-9447-4535-a0af-dc8c269b7c4c"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("40fe3e25-805b-4ed3-b772-7b1201710dae"), -1);
			Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane4 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedRight, new System.Guid("ef5b7e4c-2786-426f-af91-967e7e860b17"));
			Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane4 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("0ed067db-75f7-48f2-9cea-e4df2469bf86"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("ef5b7e4c-2786-426f-af91-967e7e860b17"), -1);
			Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane5 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedRight, new System.Guid("8012b2a8-d3e0-4517-ade7-d884b102435b"));
			Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane5 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("65ec160d-2823-4f21-8db2-9d4a599c341c"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("8012b2a8-d3e0-4517-ade7-d884b102435b"), -1);
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			this.mHolesViewControl = new TALLENEX.Applications.Cam.Controls.HolesViewControl();
			this.mCamPropertiesControl = new TALLENEX.Applications.Cam.Controls.CamPropertiesControl();
			this.mCopeEditControl = new TALLENEX.Applications.Cam.Controls.CopeEditControl();
			this.mChopExtendControl = new TALLENEX.Applications.Cam.Controls.ChopExtendControl();
			this.mHoleEditControl = new TALLENEX.Applications.Cam.Controls.HoleEditControl();
			this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.mCamControl = new TALLENEX.Applications.Cam.Controls.CamControl();
			this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.mDockManager = new Infragistics.Win.UltraWinDock.UltraDockManager(this.components);
			this._CamContainerControlUnpinnedTabAreaLeft = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
			this._CamContainerControlUnpinnedTabAreaRight = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
			this._CamContainerControlUnpinnedTabAreaTop = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
			this._CamContainerControlUnpinnedTabAreaBottom = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
			this._CamContainerControlAutoHideControl = new Infragistics.Win.UltraWinDock.AutoHideControl();
			this.windowDockingArea1 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
			this.dockableWindow4 = new Infragistics.Win.UltraWinDock.DockableWindow();
			this.dockableWindow1 = new Infragistics.Win.UltraWinDock.DockableWindow();
			this.windowDockingArea3 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
			this.dockableWindow2 = new Infragistics.Win.UltraWinDock.DockableWindow();
			this.dockableWindow3 = new Infragistics.Win.UltraWinDock.DockableWindow();
			this.DisplaysTab = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
			this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
			this.windowDockingArea2 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
			this.windowDockingArea4 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
			this.windowDockingArea5 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
			this.dockableWindow5 = new Infragistics.Win.UltraWinDock.DockableWindow();
			this.ultraTabPageControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.mDockManager)).BeginInit();
			this.windowDockingArea1.SuspendLayout();
			this.dockableWindow4.SuspendLayout();
			this.dockableWindow1.SuspendLayout();
			this.windowDockingArea3.SuspendLayout();
			this.dockableWindow2.SuspendLayout();
			this.dockableWindow3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.DisplaysTab)).BeginInit();
			this.DisplaysTab.SuspendLayout();
			this.windowDockingArea2.SuspendLayout();
			this.windowDockingArea4.SuspendLayout();
			this.windowDockingArea5.SuspendLayout();
			this.dockableWindow5.SuspendLayout();
			this.SuspendLayout();
			// 
			// mHolesViewControl
			// 
			this.mHolesViewControl.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.mHolesViewControl, "mHolesViewControl");
			this.mHolesViewControl.CamControl = null;
			this.mHolesViewControl.ContextHelpID = 0;
			this.mHolesViewControl.FormBackgroundStyle = TALLENEX.Shared.Controls.BaseControls.BaseControl.BackgroundStyle.Office2007Blue;
			this.mHolesViewControl.Name = "mHolesViewControl";
			this.mHolesViewControl.ResetGridLayoutsVisible = false;
			this.mHolesViewControl.TransparentBackground = false;
			// 
			// mCamPropertiesControl
			// 
			this.mCamPropertiesControl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(219)))), ((int)(((byte)(255)))));
			resources.ApplyResources(this.mCamPropertiesControl, "mCamPropertiesControl");
			this.mCamPropertiesControl.CamControl = null;
			this.mCamPropertiesControl.ContextHelpID = 0;
			this.mCamPropertiesControl.FormBackgroundStyle = TALLENEX.Shared.Controls.BaseControls.BaseControl.BackgroundStyle.Silver;
			this.mCamPropertiesControl.Name = "mCamPropertiesControl";
			this.mCamPropertiesControl.PropertiesChanged = false;
			this.mCamPropertiesControl.TransparentBackground = false;
			// 
			// mCopeEditControl
			// 
			this.mCopeEditControl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(219)))), ((int)(((byte)(255)))));
			resources.ApplyResources(this.mCopeEditControl, "mCopeEditControl");
			this.mCopeEditControl.CamControl = null;
			this.mCopeEditControl.ContextHelpID = 0;
			this.mCopeEditControl.FormBackgroundStyle = TALLENEX.Shared.Controls.BaseControls.BaseControl.BackgroundStyle.Silver;
			this.mCopeEditControl.Name = "mCopeEditControl";
			this.mCopeEditControl.TransparentBackground = false;
			// 
			// mChopExtendControl
			// 
			this.mChopExtendControl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(219)))), ((int)(((byte)(255)))));
			resources.ApplyResources(this.mChopExtendControl, "mChopExtendControl");
			this.mChopExtendControl.CamControl = null;
			this.mChopExtendControl.ContextHelpID = 0;
			this.mChopExtendControl.FormBackgroundStyle = TALLENEX.Shared.Controls.BaseControls.BaseControl.BackgroundStyle.Silver;
			this.mChopExtendControl.Name = "mChopExtendControl";
			this.mChopExtendControl.TransparentBackground = false;
			// 
			// mHoleEditControl
			// 
			this.mHoleEditControl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(219)))), ((int)(((byte)(255)))));
			resources.ApplyResources(this.mHoleEditControl, "mHoleEditControl");
			this.mHoleEditControl.CamControl = null;
			this.mHoleEditControl.ContextHelpID = 0;
			this.mHoleEditControl.FormBackgroundStyle = TALLENEX.Shared.Controls.BaseControls.BaseControl.BackgroundStyle.Silver;
			this.mHoleEditControl.HoleGroupProperties = null;
			this.mHoleEditControl.Name = "mHoleEditControl";
			this.mHoleEditControl.TransparentBackground = false;
			// 
			// ultraTabPageControl1
			// 
			this.ultraTabPageControl1.Controls.Add(this.mCamControl);
			resources.ApplyResources(this.ultraTabPageControl1, "ultraTabPageControl1");
			this.ultraTabPageControl1.Name = "ultraTabPageControl1";
			// 
			// mCamControl
			// 
			this.mCamControl.AllowDrop = true;
			this.mCamControl.BackColor = System.Drawing.Color.White;
			resources.ApplyResources(this.mCamControl, "mCamControl");
			this.mCamControl.ImperialPrecision = 16;
			this.mCamControl.Mode = TALLENEX.Applications.Cam.Controls.DisplayMode.StruCad;
			this.mCamControl.Name = "mCamControl";
			this.mCamControl.PieceView = null;
			this.mCamControl.UndoManager = null;
			this.mCamControl.Units = TALLENEX.Shared.Utility.UnitsOfMeasurement.Millimetres;
			this.mCamControl.ViewOffset = ((System.Drawing.PointF)(resources.GetObject("mCamControl.ViewOffset")));
			this.mCamControl.ViewOnlyMode = false;
			this.mCamControl.ViewScale = 0.1279632F;
			// 
			// ultraTabPageControl2
			// 
			resources.ApplyResources(this.ultraTabPageControl2, "ultraTabPageControl2");
			this.ultraTabPageControl2.Name = "ultraTabPageControl2";
			// 
			// mDockManager
			// 
			this.mDockManager.AnimationEnabled = false;
			this.mDockManager.BorderStyleUnpinnedTabArea = Infragistics.Win.UIElementBorderStyle.RoundedSoft;
			this.mDockManager.CaptionButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2007RibbonCaptionButton;
			this.mDockManager.CaptionStyle = Infragistics.Win.UltraWinDock.CaptionStyle.Office2013Single;
			this.mDockManager.CompressUnpinnedTabs = false;
			dockAreaPane1.ChildPaneStyle = Infragistics.Win.UltraWinDock.ChildPaneStyle.TabGroup;
			dockAreaPane1.DockedBefore = new System.Guid("a2db6a6a-1e9d-4aaa-83e0-59e44024db5c");
			dockableControlPane1.Control = this.mHolesViewControl;
			dockableControlPane1.OriginalControlBounds = new System.Drawing.Rectangle(337, 159, 439, 326);
			dockableControlPane1.Size = new System.Drawing.Size(100, 100);
			resources.ApplyResources(dockableControlPane1, "dockableControlPane1");
			dockAreaPane1.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane1});
			dockAreaPane1.Size = new System.Drawing.Size(850, 113);
			dockAreaPane2.ChildPaneStyle = Infragistics.Win.UltraWinDock.ChildPaneStyle.TabGroup;
			dockAreaPane2.DockedBefore = new System.Guid("40fe3e25-805b-4ed3-b772-7b1201710dae");
			dockableControlPane2.Control = this.mCamPropertiesControl;
			dockableControlPane2.OriginalControlBounds = new System.Drawing.Rectangle(88, 45, 276, 347);
			dockableControlPane2.Size = new System.Drawing.Size(100, 100);
			resources.ApplyResources(dockableControlPane2, "dockableControlPane2");
			dockAreaPane2.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane2});
			dockAreaPane2.Size = new System.Drawing.Size(250, 367);
			dockAreaPane3.Closed = true;
			dockAreaPane3.DockedBefore = new System.Guid("ef5b7e4c-2786-426f-af91-967e7e860b17");
			dockableControlPane3.Control = this.mCopeEditControl;
			dockableControlPane3.OriginalControlBounds = new System.Drawing.Rectangle(163, 179, 286, 455);
			dockableControlPane3.Size = new System.Drawing.Size(100, 100);
			resources.ApplyResources(dockableControlPane3, "dockableControlPane3");
			dockAreaPane3.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane3});
			dockAreaPane3.Size = new System.Drawing.Size(260, 367);
			dockAreaPane4.DockedBefore = new System.Guid("8012b2a8-d3e0-4517-ade7-d884b102435b");
			dockableControlPane4.Control = this.mChopExtendControl;
			dockableControlPane4.OriginalControlBounds = new System.Drawing.Rectangle(486, 3, 276, 355);
			dockableControlPane4.Size = new System.Drawing.Size(100, 100);
			resources.ApplyResources(dockableControlPane4, "dockableControlPane4");
			dockAreaPane4.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane4});
			dockAreaPane4.Size = new System.Drawing.Size(95, 367);
			dockAreaPane5.ChildPaneStyle = Infragistics.Win.UltraWinDock.ChildPaneStyle.TabGroup;
			dockableControlPane5.Control = this.mHoleEditControl;
			dockableControlPane5.OriginalControlBounds = new System.Drawing.Rectangle(207, 201, 286, 580);
			dockableControlPane5.Size = new System.Drawing.Size(100, 100);
			resources.ApplyResources(dockableControlPane5, "dockableControlPane5");
			dockAreaPane5.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane5});
			dockAreaPane5.Size = new System.Drawing.Size(95, 367);
			this.mDockManager.DockAreas.AddRange(new Infragistics.Win.UltraWinDock.DockAreaPane[] {
            dockAreaPane1,
            dockAreaPane2,
            dockAreaPane3,
            dockAreaPane4,
            dockAreaPane5});
			this.mDockManager.DragIndicatorStyle = Infragistics.Win.UltraWinDock.DragIndicatorStyle.VS2010;
			this.mDockManager.DragWindowStyle = Infragistics.Win.UltraWinDock.DragWindowStyle.VS2013;
			this.mDockManager.HostControl = this;
			this.mDockManager.ShowCloseButton = false;
			this.mDockManager.ShowMenuButton = Infragistics.Win.DefaultableBoolean.False;
			this.mDockManager.UnpinnedTabStyle = Infragistics.Win.UltraWinTabs.TabStyle.VisualStudio2013;
			this.mDockManager.WindowStyle = Infragistics.Win.UltraWinDock.WindowStyle.VisualStudio2013;
			this.mDockManager.BeforeDockChange += new Infragistics.Win.UltraWinDock.BeforeDockChangeEventHandler(this.mDockManager_BeforeDockChange);
			// 
			// _CamContainerControlUnpinnedTabAreaLeft
			// 
			resources.ApplyResources(this._CamContainerControlUnpinnedTabAreaLeft, "_CamContainerControlUnpinnedTabAreaLeft");
			this._CamContainerControlUnpinnedTabAreaLeft.Name = "_CamContainerControlUnpinnedTabAreaLeft";
			this._CamContainerControlUnpinnedTabAreaLeft.Owner = this.mDockManager;
			// 
			// _CamContainerControlUnpinnedTabAreaRight
			// 
			resources.ApplyResources(this._CamContainerControlUnpinnedTabAreaRight, "_CamContainerControlUnpinnedTabAreaRight");
			this._CamContainerControlUnpinnedTabAreaRight.Name = "_CamContainerControlUnpinnedTabAreaRight";
			this._CamContainerControlUnpinnedTabAreaRight.Owner = this.mDockManager;
			// 
			// _CamContainerControlUnpinnedTabAreaTop
			// 
			resources.ApplyResources(this._CamContainerControlUnpinnedTabAreaTop, "_CamContainerControlUnpinnedTabAreaTop");
			this._CamContainerControlUnpinnedTabAreaTop.Name = "_CamContainerControlUnpinnedTabAreaTop";
			this._CamContainerControlUnpinnedTabAreaTop.Owner = this.mDockManager;
			// 
			// _CamContainerControlUnpinnedTabAreaBottom
			// 
			resources.ApplyResources(this._CamContainerControlUnpinnedTabAreaBottom, "_CamContainerControlUnpinnedTabAreaBottom");
			this._CamContainerControlUnpinnedTabAreaBottom.Name = "_CamContainerControlUnpinnedTabAreaBottom";
			this._CamContainerControlUnpinnedTabAreaBottom.Owner = this.mDockManager;
			// 
			// _CamContainerControlAutoHideControl
			// 
			resources.ApplyResources(this._CamContainerControlAutoHideControl, "_CamContainerControlAutoHideControl");
			this._CamContainerControlAutoHideControl.Name = "_CamContainerControlAutoHideControl";
			this._CamContainerControlAutoHideControl.Owner = this.mDockManager;
			// 
			// windowDockingArea1
			// 
			this.windowDockingArea1.Controls.Add(this.dockableWindow4);
			resources.ApplyResources(this.windowDockingArea1, "windowDockingArea1");
			this.windowDockingArea1.Name = "windowDockingArea1";
			this.windowDockingArea1.Owner = this.mDockManager;
			// 
			// dockableWindow4
			// 
			this.dockableWindow4.Controls.Add(this.mHolesViewControl);
			resources.ApplyResources(this.dockableWindow4, "dockableWindow4");
			this.dockableWindow4.Name = "dockableWindow4";
			this.dockableWindow4.Owner = this.mDockManager;
			// 
			// dockableWindow1
			// 
			this.dockableWindow1.Controls.Add(this.mCamPropertiesControl);
			resources.ApplyResources(this.dockableWindow1, "dockableWindow1");
			this.dockableWindow1.Name = "dockableWindow1";
			this.dockableWindow1.Owner = this.mDockManager;
			// 
			// windowDockingArea3
			// 
			this.windowDockingArea3.Controls.Add(this.dockableWindow1);
			resources.ApplyResources(this.windowDockingArea3, "windowDockingArea3");
			this.windowDockingArea3.Name = "windowDockingArea3";
			this.windowDockingArea3.Owner = this.mDockManager;
			// 
			// dockableWindow2
			// 
			this.dockableWindow2.Controls.Add(this.mCopeEditControl);
			resources.ApplyResources(this.dockableWindow2, "dockableWindow2");
			this.dockableWindow2.Name = "dockableWindow2";
			this.dockableWindow2.Owner = this.mDockManager;
			// 
			// dockableWindow3
			// 
			this.dockableWindow3.Controls.Add(this.mChopExtendControl);
			resources.ApplyResources(this.dockableWindow3, "dockableWindow3");
			this.dockableWindow3.Name = "dockableWindow3";
			this.dockableWindow3.Owner = this.mDockManager;
			// 
			// DisplaysTab
			// 
			this.DisplaysTab.Controls.Add(this.ultraTabSharedControlsPage1);
			this.DisplaysTab.Controls.Add(this.ultraTabPageControl1);
			this.DisplaysTab.Controls.Add(this.ultraTabPageControl2);
			resources.ApplyResources(this.DisplaysTab, "DisplaysTab");
			this.DisplaysTab.Name = "DisplaysTab";
			this.DisplaysTab.SharedControlsPage = this.ultraTabSharedControlsPage1;
			this.DisplaysTab.Style = Infragistics.Win.UltraWinTabControl.UltraTabControlStyle.Office2013;
			ultraTab1.Key = "2D";
			ultraTab1.TabPage = this.ultraTabPageControl1;
			resources.ApplyResources(ultraTab1, "ultraTab1");
			ultraTab1.ForceApplyResources = "";
			ultraTab2.Key = "3D";
			ultraTab2.TabPage = this.ultraTabPageControl2;
			resources.ApplyResources(ultraTab2, "ultraTab2");
			ultraTab2.ForceApplyResources = "";
			this.DisplaysTab.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2});
			this.DisplaysTab.TabsPerRow = 2;
			this.DisplaysTab.SelectedTabChanged += new Infragistics.Win.UltraWinTabControl.SelectedTabChangedEventHandler(this.DisplaysTab_SelectedTabChanged);
			// 
			// ultraTabSharedControlsPage1
			// 
			resources.ApplyResources(this.ultraTabSharedControlsPage1, "ultraTabSharedControlsPage1");
			this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
			// 
			// windowDockingArea2
			// 
			this.windowDockingArea2.Controls.Add(this.dockableWindow2);
			resources.ApplyResources(this.windowDockingArea2, "windowDockingArea2");
			this.windowDockingArea2.Name = "windowDockingArea2";
			this.windowDockingArea2.Owner = this.mDockManager;
			// 
			// windowDockingArea4
			// 
			this.windowDockingArea4.Controls.Add(this.dockableWindow3);
			resources.ApplyResources(this.windowDockingArea4, "windowDockingArea4");
			this.windowDockingArea4.Name = "windowDockingArea4";
			this.windowDockingArea4.Owner = this.mDockManager;
			// 
			// windowDockingArea5
			// 
			this.windowDockingArea5.Controls.Add(this.dockableWindow5);
			resources.ApplyResources(this.windowDockingArea5, "windowDockingArea5");
			this.windowDockingArea5.Name = "windowDockingArea5";
			this.windowDockingArea5.Owner = this.mDockManager;
			// 
			// dockableWindow5
			// 
			this.dockableWindow5.Controls.Add(this.mHoleEditControl);
			resources.ApplyResources(this.dockableWindow5, "dockableWindow5");
			this.dockableWindow5.Name = "dockableWindow5";
			this.dockableWindow5.Owner = this.mDockManager;
			// 
			// CamContainerControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._CamContainerControlAutoHideControl);
			this.Controls.Add(this.DisplaysTab);
			this.Controls.Add(this.windowDockingArea2);
			this.Controls.Add(this.windowDockingArea5);
			this.Controls.Add(this.windowDockingArea4);
			this.Controls.Add(this.windowDockingArea3);
			this.Controls.Add(this.windowDockingArea1);
			this.Controls.Add(this._CamContainerControlUnpinnedTabAreaTop);
			this.Controls.Add(this._CamContainerControlUnpinnedTabAreaBottom);
			this.Controls.Add(this._CamContainerControlUnpinnedTabAreaLeft);
			this.Controls.Add(this._CamContainerControlUnpinnedTabAreaRight);
			this.Name = "CamContainerControl";
			this.ultraTabPageControl1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.mDockManager)).EndInit();
			this.windowDockingArea1.ResumeLayout(false);
			this.dockableWindow4.ResumeLayout(false);
			this.dockableWindow1.ResumeLayout(false);
			this.windowDockingArea3.ResumeLayout(false);
			this.dockableWindow2.ResumeLayout(false);
			this.dockableWindow3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.DisplaysTab)).EndInit();
			this.DisplaysTab.ResumeLayout(false);
			this.windowDockingArea2.ResumeLayout(false);
			this.windowDockingArea4.ResumeLayout(false);
			this.windowDockingArea5.ResumeLayout(false);
			this.dockableWindow5.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
