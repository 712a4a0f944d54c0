using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TALLENEX.Shared.Geometry;
using TALLENEX.DSTV;
using TALLENEX.Shared.Graphics3D;
using TALLENEX.Shared.Geometry.SolidModel;
using TALLENEX.DstvReader;



namespace TALLENEX.Applications.Cam.Controls
{
    /// <summary>
    /// A user control that shows a steel section loaded from DSTV data. It sweeps the profile's
    /// cross-section into a solid and draws it in a hosted View3DControl, either face-on with
    /// measurements (2D) or lit and rotatable (3D). Setup is deferred to the first draw event, and
    /// three flags record which parts still need to be rebuilt.
    /// </summary>
    public class SectionViewer : UserControl
    {
        /// <summary>
        /// Created in the constructor unless DesignMode is true. It stays null if construction of
        /// View3DControl throws.
        /// </summary>
        private View3DControl CAM3DView;
        private Background mBackground;
        /// <summary>
        /// Measurement overlay drawn only in the 2D view. It depends on the current 2D camera's
        /// scale, so it is rebuilt whenever that camera is created or rescaled.
        /// </summary>
        private DSTVFaceMeasurements mFaceMeasurements;
        private RenderableSolid mRenderableSolid;
        /// <summary>
        /// Cross-section face produced by one of the Construct calls in InitDSTV and then swept
        /// along the member length.
        /// </summary>
        private Face mFace;
        
        private Camera m2DCamera;
        /// <summary>
        /// Identity in the 2D view and PieceTransformations.StandardPieceRotation in the 3D view.
        /// It is reassigned on every draw.
        /// </summary>
        private Matrix4 mTransMatrix;

        private Camera m3DCamera;
        /// <summary>
        /// Directional lights applied in both views. InitLightingRig rebuilds the list.
        /// </summary>
        private List<Light> mLightingRig = new List<Light>();

        /// <summary>
        /// Last mouse position, used to turn successive MouseMove events into a horizontal drag
        /// delta.
        /// </summary>
        private Point mLastMouseLocation;
        /// <summary>
        /// Set once after the first full initialisation. Afterwards LoadDSTV clears only the DSTV
        /// and camera flags.
        /// </summary>
        private bool m3DInitialised = false;
        /// <summary>
        /// Cleared by LoadDSTV so the next draw rebuilds the face, solid and measurements from the
        /// new data.
        /// </summary>
        private bool mDstvInitialised = false;
        /// <summary>
        /// Cleared by LoadDSTV only when resetCamera is true. Otherwise the existing cameras keep
        /// their view.
        /// </summary>
        private bool mCamerasInitialised = false;

        /// <summary>
        /// InitDSTV and InitCameras read this data's Header, so it must be set through LoadDSTV
        /// before the first draw. If it is not, the draw event catches the exception and reports
        /// Failed.
        /// </summary>
        private DstvData mCamData;

        /// <summary>
        /// Chooses between the 3D lit path and the 2D path with measurements in
        /// CAM3DView_DrawEvent.
        /// </summary>
        private bool mView3D = false;
        private bool mRotate2DView = false;
        /// <summary>
        /// Built in InitializeComponent and added to Controls before the 3D view, which is then
        /// brought in front of it.
        /// </summary>
        private CamControl mCamControl;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Initializes a new instance of the SectionViewer class
        /// </summary>
        public SectionViewer()
        {
            // Runs first so mCamControl is already in Controls when the 3D view is added and
            // brought to the front.
            InitializeComponent();

            if (!DesignMode)
            {
                CreateView3DControl();
            }

            mLastMouseLocation = new Point(0, 0);
        }

        /// <summary>
        /// Returns false only when the View3DControl constructor throws. If the view already
        /// exists, nothing is done and true is returned.
        /// </summary>
        private bool CreateView3DControl()
        {
            bool viewCreated = true;

            View3DControl.SingleTabMode = true;

            if (CAM3DView == null)
            {
                try
                {
                    // The render API comes from the application's settings.
                    CAM3DView = new View3DControl(Properties.Settings.Default.RenderAPI, false);

                }
                catch (Exception ex)
                {
                    // On failure the error is shown to the user and the control carries on with no
                    // 3D view.
                    string message = "";
                    MessageBox.Show(ex.Message + message, "Failed to create 3D view.", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    CAM3DView = null;
                    viewCreated = false;
                }

                if (CAM3DView != null)
                {
                    Controls.Add(CAM3DView);
					// Set through the Render type rather than on this view instance.
					Render.CurrentDrawMode = Render.DrawMode.Wireframe;

					CAM3DView.Name = "CAM3DView";
                    // The draw handler performs all deferred initialisation as well as the
                    // rendering.
                    CAM3DView.DrawEvent += CAM3DView_DrawEvent;
                    CAM3DView.MouseMove += CAM3DView_MouseMove;
                    CAM3DView.BackColor = Color.DarkBlue;
                    CAM3DView.DrawFullDetailAfterDelay = true;
                    CAM3DView.DrawLogo = false;
                    CAM3DView.MouseHoverEnabled = false;
                    CAM3DView.MouseHoverTime = 400;
                    CAM3DView.Dock = DockStyle.Fill;

                    //draw on top of 3Dview
                    CAM3DView.BringToFront();
                    // Assigned here so the draw event, which calls Background.Draw on every frame,
                    // has a background to draw.
                    Background = new SolidBackground(Color.CornflowerBlue);
                }
            }
            return viewCreated;
        }

        /// <summary>
        /// Order matters: InitCameras frames the 3D camera on mRenderableSolid, so InitDSTV must
        /// run first. On this first pass m2DCamera is still null, so the measurements are built by
        /// InitCameras instead.
        /// </summary>
        private void Initialise3D(View3DControl view3DControl)
        {
            InitDSTV();

            InitCameras();

            InitLightingRig();

            m3DInitialised = true;
        }

        private void InitDSTV()
        {
            DstvHeader header = mCamData.Header;

            // This empty solid is replaced through the out parameter of Sweep.SweepFace.
            BrepSolid brepSolid = new BrepSolid();

            //Create a cross-section from the data we have
            switch (header.Shape)
            {
                case DstvUtility.Shape.I:
                    Construct.MakeIShapeFace(header.ProfileHeight, header.FlangeWidth, header.FlangeThickness, header.WebThickness, header.RootRadius, 0, 0, out mFace);
                    break;
                case DstvUtility.Shape.RHS:
                    Construct.MakeRectangleFace(header.ProfileHeight, header.WebThickness, out mFace);
                    break;
                case DstvUtility.Shape.C:
                    Construct.MakeCShapeFace(header.ProfileHeight, header.FlangeWidth, header.WebThickness, header.FlangeThickness, header.RootRadius, out mFace);
                    break;
                case DstvUtility.Shape.L:
                    Construct.MakeLShapeFace(header.ProfileHeight, header.FlangeWidth, header.WebThickness, header.RootRadius, 0, 0, out mFace);
                    break;
                case DstvUtility.Shape.BoxSection:
                    // Width is passed before height here, unlike most other shapes, and RootRadius
                    // fills both radius arguments.
                    Construct.MakeRectangleHollowFace(header.FlangeWidth, header.ProfileHeight, header.WebThickness, header.RootRadius, header.RootRadius, out mFace);
                    break;
                case DstvUtility.Shape.CHS:
                    // ProfileHeight is treated as a diameter: a ProfileHeight of 200 gives a
                    // radius of 100.
                    Construct.MakeCircleHollowFace(header.ProfileHeight / 2, header.WebThickness, out mFace);
                    break;
                case DstvUtility.Shape.Round:
                    Construct.MakeCircleFace(header.ProfileHeight / 2, out mFace);
                    break;
                case DstvUtility.Shape.T:
                    Construct.MakeTShapeFace(header.FlangeWidth, header.ProfileHeight, header.FlangeThickness, header.WebThickness, header.RootRadius, 0, 0, 0, 0, out mFace);
                    break;
                case DstvUtility.Shape.U:
                    Construct.MakeUShapeFace(header.ProfileHeight, header.FlangeWidth, header.WebThickness, header.FlangeThickness, header.RootRadius, 0, 0, out mFace);
                    break;
            }


          
			// The face lies in the XY plane and is extruded along +Z by the member length to form
			// the solid.
			Sweep.SweepFace(mFace, new Vector3(0, 0, header.Length), out brepSolid);



			mRenderableSolid = RenderableSolid.FromBrepSolid(brepSolid, false);
			// m2DCamera is null only before the first InitCameras call. On a reload that keeps the
			// cameras, this block rescales the existing 2D camera to the new profile and rebuilds
			// the measurements.
			if (m2DCamera != null)
			{
                // The larger half-dimension fills 75% of the scale. For example, height 300 and
                // width 150 give max(150, 75) / 0.75 = 200.
                m2DCamera.SetScale(Math.Max(header.ProfileHeight / 2, header.FlangeWidth / 2) / 0.75, false);
				// X is divided by the control's Height and Y by its Width, and Z is zeroed. With
				// scale 200 on a 298×268 control, this gives X ≈ 0.746 and Y ≈ 0.671.
				mFaceMeasurements = new DSTVFaceMeasurements(mCamData, Matrix4.ScaleMatrix(new Vector3(m2DCamera.Scale / Height, m2DCamera.Scale / Width, 0)), m2DCamera);

                //Set the default font to be used on all draw calls that involve text drawing.
                Render.Impl.SetFontAndSize("Tahoma", 11);

            }
			mDstvInitialised = true;
        }

        /// <summary>
        /// Sets up 2D and 3D cameras for the view controller.
        /// </summary>
        private void InitCameras()
        {
            // Cameras are sized from the same header that shaped the solid.
            DstvHeader header = mCamData.Header;

            // A new camera is created on every call, so resetting the cameras discards any zoom or
            // pan.
            m2DCamera = Render.Factory.CreateCamera();


            //init the 2D cam
            m2DCamera.Initialize(CAM3DView.Width, CAM3DView.Height, new Box(new Vector3(-Math.Max(header.ProfileHeight, header.FlangeWidth) / 2, -Math.Max(header.ProfileHeight, header.FlangeWidth) / 2, 0), new Vector3(Math.Max(header.ProfileHeight, header.FlangeWidth) / 2, Math.Max(header.ProfileHeight, header.FlangeWidth) / 2, 0)));
            // Aligns the camera with the world axes so the swept section is seen face-on.
            m2DCamera.SetRotation(Quaternion.AxesRotation(Vector3.XAxis, Vector3.YAxis, Vector3.ZAxis), false);

            m2DCamera.SetScale(Math.Max(header.ProfileHeight / 2, header.FlangeWidth / 2) / 0.75,false);

            m3DCamera = Render.Factory.CreateCamera();
            // Framed on the solid's bounding box under the same rotation used to draw it in 3D.
            // This is why mRenderableSolid must already exist.
            m3DCamera.Initialize(CAM3DView.Width, CAM3DView.Height, mRenderableSolid.GetBoundingBox(PieceTransformations.StandardPieceRotation));

            // Sets the starting camera. The draw event reassigns the camera on every frame anyway.
            if (View3D)
            {
                CAM3DView.Camera = m3DCamera;
                mTransMatrix = PieceTransformations.StandardPieceRotation;
            }
            else
            {
                CAM3DView.Camera = m2DCamera;
                mTransMatrix = Matrix4.Identity;
            }

            // Rebuilt here because the 2D camera it refers to has just been replaced.
            mFaceMeasurements = new DSTVFaceMeasurements(mCamData, Matrix4.ScaleMatrix(new Vector3(m2DCamera.Scale / Height, m2DCamera.Scale / Width, 0)), m2DCamera);

            //Set the default font to be used on all draw calls that involve text drawing.
            Render.Impl.SetFontAndSize("Tahoma", 11);

            mCamerasInitialised = true;
        }

        /// <summary>
        /// Defines lights and lighting rig.
        /// </summary>
        private void InitLightingRig()
        {
            // Cleared first so repeated calls do not add duplicate lights.
            mLightingRig.Clear();

            // Each light is added only if the factory returns one, so the rig may end up with
            // fewer than four lights.
            DirectionalLight l1 = Render.Factory.CreateDirectionalLight();
            if (l1 != null)
            {
                l1.Pitch = 25;
                l1.Yaw = -120;
                l1.DiffuseColor = Color.AntiqueWhite;
                l1.SpecularColor = Color.AntiqueWhite;
                // l1 is the only light that casts shadows, and it has the brightest colour.
                l1.CastShadows = true;
                l1.LensFlare = false;
                mLightingRig.Add(l1);
            }

            DirectionalLight l2 = Render.Factory.CreateDirectionalLight();
            if (l2 != null)
            {
                l2.Pitch = 0;
                l2.Yaw = -30;
                l2.DiffuseColor = Color.FromArgb(140, 140, 120);
                l2.SpecularColor = Color.FromArgb(180, 180, 140);
                mLightingRig.Add(l2);
            }

            // l3 and l4 share the same dim colour and have no specular, differing only in yaw.
            DirectionalLight l3 = Render.Factory.CreateDirectionalLight();
            if (l3 != null)
            {
                l3.Pitch = -25;
                l3.Yaw = 60;
                l3.DiffuseColor = Color.FromArgb(60, 60, 80);
                l3.SpecularColor = Color.Black;
                mLightingRig.Add(l3);
            }
            DirectionalLight l4 = Render.Factory.CreateDirectionalLight();
            if (l4 != null)
            {
                l4.Pitch = -25;
                l4.Yaw = 120;
                l4.DiffuseColor = Color.FromArgb(60, 60, 80);
                l4.SpecularColor = Color.Black;
                mLightingRig.Add(l4);
            }
        }

        /// <summary>
        /// Loads the given DSTV file
        /// </summary>
        public void LoadDSTV(string fileName, bool resetCamera)
        {
            // Exceptions from reading or processing the file propagate to the caller, and the
            // current data is left unchanged.
            TALLENEX.DstvReader.Reader reader = new TALLENEX.DstvReader.Reader();
            reader.Read(fileName);

            LoadDSTV(reader.ProcessAsDstvFile(), resetCamera);
        }

        /// <summary>
        /// Before the first draw this only stores the data, since the deferred initialisation will
        /// read it.
        /// </summary>
        public void LoadDSTV(DstvData data, bool resetCamera)
        {
            mCamData = data;

            if (m3DInitialised)
            {
                mDstvInitialised = false;    //initialisation was done, so force a re-init...
                // Example: with resetCamera false and the cameras already set up, the flag stays
                // true. With resetCamera true it becomes false, and InitCameras recreates both
                // cameras on the next draw.
                mCamerasInitialised = !resetCamera && mCamerasInitialised;
                // Invalidating raises the draw event, where the cleared parts are rebuilt.
                CAM3DView.Invalidate();      //refresh display
            }
        }

        protected void CAM3DView_MouseMove(object sender, MouseEventArgs e)
        {
            // Skipped while a RotateTool is active. Because the draw event selects a RotateTool in
            // 3D mode, this branch normally runs only in the 2D view.
            if (Rotate2DView && e.Button == MouseButtons.Left && (CAM3DView.CurrentUserTool == null || CAM3DView.CurrentUserTool.GetType() != typeof(TALLENEX.Shared.Graphics3D.UserTools.RotateTool)))
            {
                // Only horizontal motion rotates the view. Moving from X 100 to X 112 gives (12,
                // 0).
                Point location = new Point(e.Location.X - mLastMouseLocation.X, 0);

                CAM3DView.Camera.Rotate(location, ClientRectangle);

                CAM3DView.Invalidate();
            }
            // Updated on every move, including moves without a button held, so a drag's first
            // delta is measured from the last hover point.
            mLastMouseLocation = e.Location;
        }


        /// <summary>
        /// Paints the 3D view.
        /// </summary>
        /// <param name="view3DControl">The calling control</param>
        /// <returns>View3DControl.DrawResult - our paint succeeded</returns>
        private View3DControl.DrawResult CAM3DView_DrawEvent(View3DControl view3DControl)
        {

            //--Check it all initialised...
            try
            {
                // Effects are stopped before any initialisation or drawing for this frame.
                Render.EffectsManager.Stop();

                // On the first draw Initialise3D builds everything. Later draws rebuild only what
                // LoadDSTV flagged.
                if (!m3DInitialised)
                {
                    Initialise3D(view3DControl);
                }

                if (!mDstvInitialised)
                {
                    InitDSTV();
                }
                if (!mCamerasInitialised)
                {
                    InitCameras();
                }

                Background.Draw(view3DControl);

                // The view cube is shown only in the 3D view.
                view3DControl.EnableViewCube = View3D;
                view3DControl.ViewCubePosition = Render.AxisPosition.TopRight;

                //turn on effects
                bool effectsOn = (Render.EffectsManager.PushActiveProgram(EffectsManager.ProgramId.Standard) != null);

                if (mView3D)
                {
                    // A new RotateTool is created only when a RotateTool is not already the
                    // current tool, so an active rotation is not interrupted on redraw.
                    if (view3DControl.CurrentUserTool == null || view3DControl.CurrentUserTool.GetType() != typeof(TALLENEX.Shared.Graphics3D.UserTools.RotateTool))
                        CAM3DView.SelectUserTool(new TALLENEX.Shared.Graphics3D.UserTools.RotateTool(CAM3DView));
                    // The camera and transform are reassigned on every frame, so toggling View3D
                    // takes effect on the next draw without re-initialising.
                    view3DControl.Camera = m3DCamera;
                    mTransMatrix = PieceTransformations.StandardPieceRotation;

                    //draw lighting rig
                    Render.Impl.SetLightingEnabled(true);
                    Render.Impl.ApplyMaterial(null, 1.0, null, Color.FromArgb(255, 60, 60, 60), 96);
                    Render.Impl.ApplyLightingRig(mLightingRig, Color.FromArgb(32, 32, 32));
                    mRenderableSolid.Draw(mTransMatrix, Color.Gray, Color.Gray);

                    if (effectsOn) Render.EffectsManager.PopActiveProgram();
                }
                else
                {
                    // The 2D view uses a ZoomTool in place of rotation.
                    if (view3DControl.CurrentUserTool == null || view3DControl.CurrentUserTool.GetType() != typeof(TALLENEX.Shared.Graphics3D.UserTools.ZoomTool))
                        CAM3DView.SelectUserTool(new TALLENEX.Shared.Graphics3D.UserTools.ZoomTool(CAM3DView));
                    view3DControl.Camera = m2DCamera;
                    mTransMatrix = Matrix4.Identity;

                    //draw lighting rig
                    Render.Impl.SetLightingEnabled(true);
                    Render.Impl.ApplyMaterial(null, 1.0, null, Color.FromArgb(255, 60, 60, 60), 96);
                    Render.Impl.ApplyLightingRig(mLightingRig, Color.FromArgb(32, 32, 32));

                    mRenderableSolid.Draw(mTransMatrix, Color.Gray, Color.Gray);
                    // Drawn after the solid so the measurements appear over the section.
                    mFaceMeasurements.Draw();

                    if (effectsOn) Render.EffectsManager.PopActiveProgram();
                }


                return View3DControl.DrawResult.Success;
            }
            catch
            {
                // Any exception, from initialisation or drawing, is reported to View3DControl as a
                // failed draw rather than thrown.
                return View3DControl.DrawResult.Failed;
            }
        }

        /// <summary>
        /// Captures the control's window through FileOpener.PrintWindow into an off-screen 24-bit
        /// bitmap of the control's size, then copies it unscaled to the print surface at the
        /// origin.
        /// </summary>
        protected override void OnPrint(PaintEventArgs e)
        {
            using (Bitmap b = new Bitmap(Width, Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb))
            {
                using (Graphics g = Graphics.FromImage(b))
                {
                    IntPtr hdc = g.GetHdc();
                    TALLENEX.Shared.Utility.FileOpener.PrintWindow(Handle, hdc, 0);
                    // The HDC must be released before g is used again, such as by Flush, because
                    // GDI+ rejects calls on a Graphics whose HDC is held.
                    g.ReleaseHdc(hdc);
                    g.Flush();

                    e.Graphics.DrawImageUnscaled(b, Point.Empty);
                }
            }

        }

        /// <summary>
        /// Switching the mode invalidates the view so the next draw swaps the camera, tool and
        /// transform.
        /// </summary>
        public bool View3D
        {
            get
            {
                return mView3D;
            }
            set
            {
                mView3D = value;
                CAM3DView.Invalidate();
            }
        }

        /// <summary>
        /// Gets and sets the background to be used for this view.
        /// </summary>
        public Background Background
        {
            get { return mBackground; }
            // Setting this does not redraw, so a new background appears on the next draw. It must
            // not be null, since every draw calls Draw on it.
            set { mBackground = value; }
        }

        /// <summary>
        /// Gets and sets whether the camera will rotate with the mouse in the 2D view.
        /// Default is false.
        /// </summary>
        public bool Rotate2DView
        {
            // Read on each MouseMove of the 3D view. No redraw is needed when it changes.
            get { return mRotate2DView; }
            set { mRotate2DView = value; }
        }



        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container. The child controls in Controls are
            // disposed by the base class.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SectionViewer));
            this.mCamControl = new TALLENEX.Applications.Cam.Controls.CamControl();
            this.SuspendLayout();
            // 
            // mCamControl
            // 
            this.mCamControl.AllowDrop = true;
            this.mCamControl.BackColor = System.Drawing.Color.White;
            this.mCamControl.ImperialPrecision = 16;
            this.mCamControl.Location = new System.Drawing.Point(0, 0);
            this.mCamControl.Mode = TALLENEX.Applications.Cam.Controls.DisplayMode.StruCad;
            this.mCamControl.Name = "mCamControl";
            this.mCamControl.PieceView = null;
            this.mCamControl.Size = new System.Drawing.Size(298, 268);
            this.mCamControl.TabIndex = 0;
            this.mCamControl.UndoManager = null;
            this.mCamControl.Units = TALLENEX.Shared.Utility.UnitsOfMeasurement.Millimetres;
            this.mCamControl.ViewOffset = ((System.Drawing.PointF)(resources.GetObject("mCamControl.ViewOffset")));
            this.mCamControl.ViewOnlyMode = false;
            this.mCamControl.ViewScale = 1F;
            // 
            // SectionViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mCamControl);
            this.Name = "SectionViewer";
            this.Size = new System.Drawing.Size(298, 268);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
