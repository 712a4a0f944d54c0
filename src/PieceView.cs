/*
 * Builds an editable, drawable model of one steel piece from its `Piece` data. The constructor
 * first adjusts the section where needed. Channels and angles get their own preparation. A DSTV
 * "UB" whose two web profiles differ in height is rewritten as an eight-parameter "ASB". Then
 * `PopulateFromPiece` builds per-face `ProfileView`s, bends, a drilled 3D solid, shortened
 * sections and layout, and finally initialises copes. Cope setup converts header mitres,
 * auto-detects the remaining sides and applies the result, then tries a cope comment block and
 * rolls back if its geometry differs. View scale and offset drive the view transform, snap
 * tolerance and dash patterns.
 */
namespace TALLENEX.Applications.Cam
{
	using System;
	using System.Diagnostics;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Collections.Generic;
	using System.Windows.Forms;
	using System.Linq;
	using TALLENEX.Applications.Cam.Controls;
	using TALLENEX.Applications.Cam.Geometry;
	using TALLENEX.DSTV;
	using TALLENEX.StruCam;
    using TALLENEX.Shared.Geometry;
    using TALLENEX.Shared.Utility;

    public partial class PieceView : IUnitsProvider
	{
		private const float DistanceBetweenSections = 50f;
		/// <summary>
		/// Tolerance in screen units. `ScaledSnapTolerance` divides it by the view scale, so at
		/// scale 2 the tolerance is 25 drawing units.
		/// </summary>
		private const double SnapTolerance = 50d;

		private RectangleF mDrawingBounds;
		private float mDrawingScale;
		private List<ProfileView> mProfileViews = new List<ProfileView>();
		private Piece mOriginalPiece;
		/// <summary>
		/// A scale of 1 with an empty offset makes `ViewTransform` the identity until the view is
		/// zoomed or panned.
		/// </summary>
		private float mViewScale = 1f;
		private PointF mViewOffset = PointF.Empty;
		private List<DrawSection> mDrawSections = new List<DrawSection>();
		private Font mDrawFont;
		private FontFamily mFontFamily = FontFamily.GenericSansSerif;
		private DrawSection mActiveDrawSection;
		private UnitsOfMeasurement mUnits = default(UnitsOfMeasurement);
		private int mImperialPrecision = 16;
		private DisplayMode mMode = DisplayMode.StruCad;
		private List<Measurement> mMeasurements = new List<Measurement>();
		private List<Scribe> mScribes = new List<Scribe>();
		private List<Split> mSplits = new List<Split>();
		private bool mBaseline = true;
		private ShapeType mShapeType;
		private float mRootRadius;
		private float mDistanceFromEdgeCoefficient = 1.25f;
		private double mPieceLength;
		private float mDesiredDisplayLength;
		private bool mDisableShortenedSections;
		private List<HoleView> mHoles = new List<HoleView>();
		private List<BendView> mBends = new List<BendView>();
		private Solid3D mSolid3D;
		private bool mDisplayLimits;
		private bool mDisplaySectionLines;
		private bool mDisplayAllFaces;
		private bool mFirstAngleProjection;
		private SnapsManager mSnapsManager;
		private double mFaceIndicatorOffset;
		private string mStampText = string.Empty;
		private Vector2 mStampPosition;
		private FaceType mStampFace;
		private double mStampTextAngle;
        private bool mViewOnlyMode = false;
        private RectangleF? mBorderRect = null;
        private Cope mCope = null;
        private CopeCommentBlock mCopeCommentBlock = null;
        private bool mWriteCopeCommentBlock = false;

        private Dictionary<Face, List<PieceViewDebugRenderPrimitive>> mDebugRenderPrimitives; // usually NULL!

		public PieceView(Piece piece, CopeCommentBlock copeCommentBlock, DisplayMode mode, bool viewOnlyMode)
		{
			this.mMode = mode;
			this.mViewOnlyMode = viewOnlyMode;
			this.mSnapsManager = new SnapsManager(this);
			this.mDisableShortenedSections = false;
			this.mOriginalPiece = piece;
            this.mCopeCommentBlock = copeCommentBlock;
            // `AttemptToMatchCopeCommentBlock` checks the same null and `Valid` conditions, so
            // this flag starts true only when a block could actually be applied.
            this.mWriteCopeCommentBlock = (this.mCopeCommentBlock != null && this.mCopeCommentBlock.Valid);
			// The DSTV UB rewrite below is only tried when the piece is neither a channel nor an
			// angle.
			if (this.mOriginalPiece.IsAChannel())
			{
				this.PrepareChannel(this.mOriginalPiece);
			}
			else if (this.mOriginalPiece.IsAAngle())
			{
				this.PrepareAngle(this.mOriginalPiece);
			}
			else if (((this.mOriginalPiece.Section.Shape.ToUpper() == "UB") && (mode == DisplayMode.Dstv))	&& ((this.mOriginalPiece.GetProfile(Face.WebRear) != null) && (this.mOriginalPiece.GetProfile(Face.WebFront) != null)))
			{
				//UB in DSTV format is drawn "upside down" (rear face first?)
				//Solution is to alter this parameter to steel (model it as an ASB).
				//its an ugly solution but it avoids changing all the functions that depend on the format....
				
				Profile webFrontProfile = this.mOriginalPiece.GetProfile(Face.WebFront);
				Profile webRearProfile = this.mOriginalPiece.GetProfile(Face.WebRear);

				// The heights of the front and rear web profile bounds are compared to decide
				// whether the section must be remodelled.
				Vector2 webFrontProfileSize = GetProfileBoundsSize(webFrontProfile);
				Vector2 webRearProfileSize = GetProfileBoundsSize(webRearProfile);

				// Only a height difference above 1 triggers the rewrite: a front web of 300 and a
				// rear web of 298 differ by 2 and are remodelled, while 300 and 299.5 are left
				// alone.
				if (System.Math.Abs(webFrontProfileSize.Y - webRearProfileSize.Y ) > 1)
				{
					// The old parameters are copied before clearing because the rebuilt list reads
					// indices 0, 2, 3 and 4, so at least five entries are required. The new list
					// is p0, front height, rear height, p2, p2, p3, p4, p4.
					List<double> prevParam = new List<double>(this.mOriginalPiece.Section.Parameters);
					this.mOriginalPiece.Section.Parameters.Clear();
					this.mOriginalPiece.Section.Parameters.Add(prevParam[0]);
					this.mOriginalPiece.Section.Parameters.Add( webFrontProfileSize.Y );
					this.mOriginalPiece.Section.Parameters.Add(webRearProfileSize.Y);
					this.mOriginalPiece.Section.Parameters.Add(prevParam[2]);
					this.mOriginalPiece.Section.Parameters.Add(prevParam[2]);
					this.mOriginalPiece.Section.Parameters.Add(prevParam[3]);
					this.mOriginalPiece.Section.Parameters.Add(prevParam[4]);
					this.mOriginalPiece.Section.Parameters.Add(prevParam[4]);
					// The shape code changes together with the parameters, so
					// `GetShapeTypeFromCode` in `PopulateFromPiece` sees the rewritten section.
					this.mOriginalPiece.Section.Shape = "ASB";
					
				}
			}
			// Runs after all section adjustments because shape type, root radius and profile views
			// are all read from the section here.
			this.PopulateFromPiece();


            // Debug primitives collected statically during construction are copied per face into
            // this instance. The static collection is then cleared, so the next view starts empty.
            if (PieceView.ms_ConstructDebugRenderPrimitives != null)
            {
                this.mDebugRenderPrimitives = new Dictionary<Face, List<PieceViewDebugRenderPrimitive>>();

                foreach (var kvp in PieceView.ms_ConstructDebugRenderPrimitives)
                {
                    List<PieceViewDebugRenderPrimitive> prims = new List<PieceViewDebugRenderPrimitive>();
                    prims.AddRange(kvp.Value);
                    this.mDebugRenderPrimitives.Add(kvp.Key, prims);
                }

                PieceView.ms_ConstructDebugRenderPrimitives.Clear();
            }
        }

        internal RectangleF DrawingBounds
		{
			get
			{
				return this.mDrawingBounds;
			}
		}


		internal float DrawingScale
		{
			get
			{
				return this.mDrawingScale;
			}
		}
        
        public ShapeType ShapeType
		{
			get
			{
				return this.mShapeType;
			}
		}

		internal List<ProfileView> ProfileViews
		{
			get
			{
				return this.mProfileViews;
			}
		}

        public DrawSection ActiveDrawSection
		{
			get
			{
				return this.mActiveDrawSection;
			}
		}

		public Piece OriginalPiece
		{
			get
			{
				return this.mOriginalPiece;
			}
		}

		public double PieceLength
		{
			get
			{
				return this.mPieceLength;
			}
		}

		public double RootRadius
		{
			get
			{
				return this.mRootRadius;
			}
		}

		public float DesiredDisplayLength
		{
			get
			{
				return this.mDesiredDisplayLength;
			}
		}

		public bool DisableShortenedSections
		{
			get
			{
				return this.mDisableShortenedSections;
			}
			set
			{
				this.mDisableShortenedSections = value;
			}
		}

		/// <summary>
		/// Scale is set first and `Translate` is prepended, so a point is shifted before it is
		/// scaled: offset (100,50), scale 2 maps (110,60) to (20,20).
		/// </summary>
		internal Matrix ViewTransform
		{
			get
			{
				Matrix matrix = new Matrix();
				matrix.Scale(this.mViewScale, this.mViewScale);
				matrix.Translate(-this.mViewOffset.X, -this.mViewOffset.Y);
				return matrix;
			}
		}

		internal float ViewScale
		{
			get
			{
				return this.mViewScale;
			}
			set
			{
				this.mViewScale = value;
			}
		}

		internal PointF ViewOffset
		{
			get
			{
				return this.mViewOffset;
			}
			set
			{
				this.mViewOffset = value;
			}
		}

		internal double ScaledSnapTolerance
		{
			get
			{
				return SnapTolerance / (double)this.ViewScale;
			}
		}

		/// <summary>
		/// Each length is divided by `ViewScale`, cancelling the scaling applied by
		/// `ViewTransform`, so the pattern keeps its on-screen size; at scale 2 this gives {0.5,
		/// 0.5}.
		/// </summary>
		internal float[] DotPattern
		{
			get
			{
				return new float[]
				{
					1f / this.ViewScale,
					1f / this.ViewScale
				};
			}
		}

		internal float[] DashPattern
		{
			get
			{
				return new float[]
				{
					6f / this.ViewScale,
					3f / this.ViewScale
				};
			}
		}


		/// <summary>
		/// Four entries: dash 10, gap 4, dot 3, gap 4, all scaled down by the view scale.
		/// </summary>
		internal float[] DashDotPattern
		{
			get
			{
				return new float[]
				{
					10f  / this.ViewScale,
					4f  / this.ViewScale,
					3f  / this.ViewScale,
					4f  / this.ViewScale
				};
			}
		}


		/// <summary>
		/// Long dash 20, gap 3, short dash 4, gap 3; at scale 2 the pattern becomes {10, 1.5, 2,
		/// 1.5}.
		/// </summary>
		internal float[] ChainPattern
		{
			get
			{
				return new float[]
				{
					20f / this.ViewScale,
					3f  / this.ViewScale,
					4f  / this.ViewScale,
					3f  / this.ViewScale
				};
			}
		}

		/// <summary>
		/// Setting the family rebuilds the font through `UpdateFont`, so `DrawFont` follows the new
		/// family.
		/// </summary>
		internal FontFamily FontFamily
		{
			get
			{
				return this.mFontFamily;
			}
			set
			{
				this.mFontFamily = value;
				this.UpdateFont();
			}
		}

		internal Font DrawFont
		{
			get
			{
				return this.mDrawFont;
			}
		}

		public UnitsOfMeasurement Units
		{
			get
			{
				return this.mUnits;
			}
			set
			{
				this.mUnits = value;
			}
		}

		public int ImperialPrecision
		{
			get
			{
				return this.mImperialPrecision;
			}
			set
			{
				this.mImperialPrecision = value;
			}
		}

		public bool Baseline
		{
			get
			{
				return this.mBaseline;
			}
			set
			{
				this.mBaseline = value;
			}
		}

		public DisplayMode Mode
		{
			get
			{
				return this.mMode;
			}
			set
			{
				this.mMode = value;
			}
		}

        public Cope Cope
        {
            get
            {
                return mCope;
            }
        }
        public bool WriteCopeCommentBlock
        {
            get
            {
                return mWriteCopeCommentBlock;
            }
            set
            {
                mWriteCopeCommentBlock = value;
            }
        }

        public bool DisplayLimits
		{
			get
			{
				return this.mDisplayLimits;
			}
			set
			{
				this.mDisplayLimits = value;
			}
		}

		public bool DisplaySectionLines
		{
			get
			{
				return this.mDisplaySectionLines;
			}
			set
			{
				this.mDisplaySectionLines = value;
			}
		}

		public bool DisplayAllFaces
		{
			get
			{
				return this.mDisplayAllFaces;
			}
			set
			{
				this.mDisplayAllFaces = value;
			}
		}

		public bool FirstAngleProjection
		{
			get
			{
				return this.mFirstAngleProjection;
			}
			set
			{
				this.mFirstAngleProjection = value;
			}
		}

		public float DistanceFromEdgeCoefficient
		{
			get
			{
				return this.mDistanceFromEdgeCoefficient;
			}
			set
			{
				this.mDistanceFromEdgeCoefficient = value;
			}
		}
		public SnapsManager SnapsManager
		{
			get
			{
				return this.mSnapsManager;
			}
		}

		internal List<Scribe> Scribes
		{
			get
			{
				return this.mScribes;
			}
		}

		internal List<Split> Splits
		{
			get
			{
				return this.mSplits;
			}
		}

		public List<HoleView> Holes
		{
			get
			{
				return this.mHoles;
			}
		}
		/// <summary>
		/// Bends are exposed only as an enumerable, so callers cannot add or remove them;
		/// `HasBends` reads the list count directly.
		/// </summary>
		public IEnumerable<BendView> Bends
		{
			get
			{
				return this.mBends.AsEnumerable<BendView>();
			}
		}
        public bool HasBends { get { return mBends.Count > 0; } }

		internal List<Measurement> Measurements
		{
			get
			{
				return this.mMeasurements;
			}
		}
		internal double FaceIndicatorOffset
		{
			get
			{
				return this.mFaceIndicatorOffset;
			}
			set
			{
				this.mFaceIndicatorOffset = value;
			}
		}

		internal Vector2 StampPosition
		{
			get
			{
				return this.mStampPosition;
			}
			set
			{
				this.mStampPosition = value;
			}
		}
		
		internal string StampText
		{
			get
			{
				return this.mStampText;
			}
			set
			{
				this.mStampText = value;
			}
		}

		internal FaceType StampFace
		{
			get
			{
				return this.mStampFace;
			}
			set
			{
				this.mStampFace = value;
			}
		}

		internal double StampTextAngle
		{
			get
			{
				return this.mStampTextAngle;
			}
			set
			{
				this.mStampTextAngle = value;
			}
		}

        internal bool ViewOnlyMode
        {
            get
            {
                return mViewOnlyMode;
            }
            set
            {
                mViewOnlyMode = value;
            }
        }

		internal System.Nullable<RectangleF> BorderRect
		{
			get
			{
				return mBorderRect;
			}
			set
			{
				mBorderRect = value;
			}
		}

		internal Solid3D SolidModel
		{
			get {
				return this.mSolid3D;
			}
		}

		/// <summary>
		/// `mSolid3D` is created in `PopulateFromPiece`, which the constructor always calls, so
		/// these accessors read the drilled solid.
		/// </summary>
		internal List<BrepHole> DrillHoleSolids {
			get {
			  return this.mSolid3D.BrepHoles;
			}
		}

		internal List<BrepPlate> FaceSolids {
			get {
				return this.mSolid3D.BrepPlates;
			}
		}

        /// <summary>
        /// Requires `mDebugRenderPrimitives` to exist, which is the case only when the static debug
        /// collection was non-null at construction. Appends to the face's list or starts a new one
        /// for that face.
        /// </summary>
        public void AddDebugRenderPrimitive(Face face, PieceViewDebugRenderPrimitive debugPrim)
        {
            if (mDebugRenderPrimitives.ContainsKey(face))
                mDebugRenderPrimitives[face].Add(debugPrim);
            else
                mDebugRenderPrimitives.Add
                (
                    face, new List<PieceViewDebugRenderPrimitive>() {debugPrim}
                );
        }

        /// <summary>
        /// Runs each profile view's debug test, then re-lays out the drawing so the results are
        /// redrawn.
        /// </summary>
        public void Debug_OnToggleButton(CamControl camControl)
        {
            foreach (var profView in this.mProfileViews)
            {
                profView.DebugTest();
            }

            RefreshLayout();
        }

        /// <summary>
        /// The order matters. Shape type must be known before `ConstructProfileViews` branches on
        /// it. The solid is built from the finished profile views and drilled with the holes they
        /// produced. Copes come last because they work on the profile geometry.
        /// </summary>
        private void PopulateFromPiece()
		{
			this.mPieceLength = this.mOriginalPiece.Length;
			// A zero length is replaced by 1000, so the rest of the build always works with a
			// non-zero length.
			if (this.mPieceLength == 0.0)
			{
				this.mPieceLength = 1000.0;
			}
			this.mShapeType = PieceView.GetShapeTypeFromCode(this.mOriginalPiece.Section.Shape);
			this.mRootRadius = (float)this.mOriginalPiece.Section.RootRadius;
            
            this.ConstructProfileViews();
			this.ConstructBends();

			this.mSolid3D = new Solid3D();
			this.mSolid3D.PieceView = this;
			this.mSolid3D.CreateSolidFromProfileViews(this.mOriginalPiece, this.mProfileViews);
            this.mSolid3D.DrillTheSolid(this.Holes);

            // The shortened-section input is twice the summed face heights; faces of 10, 300, 10
            // and 300 give 620 × 2 = 1240.
            float totalFaceHeight = (float)this.mProfileViews.Sum(x => x.ProfileSize.Y);
            this.CalculateShortenedSections(totalFaceHeight * 2f);
            this.CalculateLayout();

            InitializeCopes(false);
        }

		/// <summary>
		/// Circular sections get a single synthetic `WebFront` view. Every other shape groups the
		/// piece's profiles into one view per face, then builds geometry for the four faces in a
		/// fixed order, borrowing from a shared face where that face has more profiles.
		/// </summary>
		private void ConstructProfileViews()
		{
			mProfileViews.Clear();

			Section section = this.mOriginalPiece.Section;
			float maxFaceLength;
			// `Parameters[0]` is taken as the diameter and `Parameters[1]` as the wall thickness;
			// zero values throw below.
			if (this.mShapeType == ShapeType.CircularHollowSection || this.mShapeType == ShapeType.CircularSection)
			{
				double pieceLength = this.mPieceLength;
				float diameter = (float)section.Parameters[0];
				float wallThickness = (float)section.Parameters[1];
				if (pieceLength == 0.0)
				{
					throw new Exception(CamViewerStrings.ErrorPieceLengthZero);
				}
				if ((double)diameter == 0.0)
				{
					throw new Exception(CamViewerStrings.ErrorPieceDiameterZero);
				}
				if (this.mShapeType == ShapeType.CircularHollowSection && wallThickness == 0f)
				{
					throw new Exception(CamViewerStrings.ErrorPieceThicknessZero);
				}
				// The face is a plain rectangle, piece length by diameter, with eight default
				// bevels and one external contour.
				ProfileView item = new ProfileView(this, FaceType.WebFront);
				item.ProfileSize = new Vector2(pieceLength, (double)diameter);
				List<List<Vector2>> profilePoints = new List<List<Vector2>>();
				List<List<Bevel2D>> profileBevels = new List<List<Bevel2D>>();
				List<Profile.ProfileType> profileTypes = new List<Profile.ProfileType>();
				List<ScribeType> scribeTypes = new List<ScribeType>();
				profilePoints.Add(new List<Vector2>
				{
					new Vector2(0.0, 0.0),
					new Vector2(0.0, (double)diameter),
					new Vector2(pieceLength, (double)diameter),
					new Vector2(pieceLength, 0.0)
				});
				profileBevels.Add(new List<Bevel2D>
				{
					new Bevel2D(),
					new Bevel2D(),
					new Bevel2D(),
					new Bevel2D(),
					new Bevel2D(),
					new Bevel2D(),
					new Bevel2D(),
					new Bevel2D()
				});
				profileTypes.Add(Profile.ProfileType.External);
				scribeTypes.Add(ScribeType.WebFront);
				item.ConstructFaceGeometry(profilePoints, profileBevels, profileTypes, scribeTypes);
				// Hollow sections mark the wall bands at both edges: a diameter of 100 with a wall
				// of 5 gives bands 0–5 and 95–100.
				if (this.mShapeType == ShapeType.CircularHollowSection)
				{
					item.AddInternalPlateMarkers(InternalFaceType.WebFront, 0.0, InternalFaceType.WebRear, (double)wallThickness);
					item.AddInternalPlateMarkers(InternalFaceType.WebRear, (double)(diameter - wallThickness), InternalFaceType.WebFront, (double)diameter);
				}
				// Internal plates are hidden and a single centre line is placed at half the
				// diameter.
				item.InternalPlatesVisible = false;
				item.CentreLines.Add(diameter / 2f);
				this.mProfileViews.Add(item);
			}
			else
			{
				foreach (Profile profile in this.mOriginalPiece.Profiles)
				{
					FaceType faceType = PieceView.ConvertFaceType(profile.Face);
                    // A flat-section profile with the default face is treated as `WebRear`, and
                    // the section width is overwritten with the web thickness.
                    if (this.mShapeType == ShapeType.FlatSection && profile.Face == default(Face))
                    {
						faceType = FaceType.WebRear;
						section.Width = section.WebThickness;
					}
					// When a view for this face already exists, its size grows to the larger of
					// each dimension. A new view always takes the piece length as its X size.
					Vector2 profileSize = this.GetDefaultProfileSize(profile);
					ProfileView profileView = this.GetProfileView(faceType);
					if (profileView != null)
					{
						Vector2 viewSize = profileView.ProfileSize;
						viewSize.X = Math.Max(profileSize.X, viewSize.X);
						viewSize.Y = Math.Max(profileSize.Y, viewSize.Y);
						profileView.ProfileSize = viewSize;
					}
					else
					{
						profileSize.X = mPieceLength;
						profileView = new ProfileView(this, faceType);
						profileView.ProfileSize = profileSize;
						this.mProfileViews.Add(profileView);
					}
					if (profileSize.X == 0.0)
					{
						throw new Exception(CamViewerStrings.ErrorPieceLengthZero);
					}
					// The error message ends with the face caption, or with nothing if the face is
					// none of the four named faces.
					if (profileSize.Y == 0.0)
					{
						string faceCaption = "";
						if (faceType == FaceType.WebFront) faceCaption = CamViewerStrings.WebFrontCaption; else
							if (faceType == FaceType.WebRear) faceCaption = CamViewerStrings.WebRearCaption; else
								if (faceType == FaceType.TopFlange) faceCaption = CamViewerStrings.TopFlangeCaption; else
									if (faceType == FaceType.BotFlange) faceCaption = CamViewerStrings.BottomFlangeCaption;
						throw new Exception(CamViewerStrings.ErrorFaceHeightZero + faceCaption);
					}
					profileView.AddProfile(profile);
				}
				// Faces are processed top flange, web front, bottom flange, web rear; later steps
				// see the views in the order they were added.
				FaceType[] faceOrder = new FaceType[]
				{
					FaceType.TopFlange,
					FaceType.WebFront,
					FaceType.BotFlange,
					FaceType.WebRear
				};
				FaceType[] faces = faceOrder;
				for (int i = 0; i < faces.Length; i++)
				{
					FaceType currentFace = faces[i];
					List<List<Vector2>> facePoints = new List<List<Vector2>>();
					List<List<Bevel2D>> faceBevels = new List<List<Bevel2D>>();
					List<Profile.ProfileType> faceProfileTypes = new List<Profile.ProfileType>();
					List<ScribeType> faceScribeTypes = new List<ScribeType>();
					ProfileView outProfileView = GetProfileView(currentFace);
					FaceType lookForFace = FaceType.Unknown;
					ProfileView outSharedProfileView = null;
					// A shared face can take its contours from its counterpart, as given by
					// `GetSharedFaceType`.
					bool isSharedFace = IsSharedFace(currentFace);
					if (isSharedFace)
					{
						lookForFace = FaceTypeFunctions.GetSharedFaceType(currentFace);
						outSharedProfileView = GetProfileView(lookForFace);
					}
					int profileCount = ((outProfileView != null) ? outProfileView.Profiles.Count : 0);
					int sharedProfileCount = ((outSharedProfileView != null) ? outSharedProfileView.Profiles.Count : 0);
					// The counterpart is used only when it has strictly more profiles: one own
					// profile against three on the counterpart uses the counterpart, while a tie
					// keeps the own face.
					bool useSharedFace = sharedProfileCount > profileCount;
					if (outProfileView != null && !useSharedFace)
					{
						this.GatherStruCamProfileData(currentFace, outProfileView.Profiles, outProfileView.ProfileSize.Y, out facePoints, out faceBevels, out faceProfileTypes, out faceScribeTypes);
					}
					else
					{
						if (isSharedFace && outSharedProfileView != null)
						{
							// The own view is discarded, and a fresh view is sized as an undefined
							// face and filled from the counterpart's profiles.
							if (useSharedFace && mProfileViews.Contains(outProfileView))
							{
								mProfileViews.Remove(outProfileView);
							}
							outProfileView = new ProfileView(this, currentFace);
							outProfileView.ProfileSize = this.GetProfileSizeForUndefinedFace(currentFace);
							this.GatherStruCamProfileData(currentFace, outSharedProfileView.Profiles, outSharedProfileView.ProfileSize.Y, out facePoints, out faceBevels, out faceProfileTypes, out faceScribeTypes);
							// Borrowed bevels are mirrored across the plate thickness: web
							// thickness for web faces, flange thickness otherwise.
							for (int j = 0; j < faceBevels.Count; j++)
							{
								List<Bevel2D> contourBevels = faceBevels[j];
								double wtotal;
								switch (currentFace)
								{
									case FaceType.WebFront:
									case FaceType.WebRear:
										wtotal = mOriginalPiece.Section.WebThickness;
										break;
									default:
										wtotal = mOriginalPiece.Section.FlangeThickness;
										break;
								}
								for (int k = 0; k < contourBevels.Count; k++)
								{
									contourBevels[k].FlipSides(wtotal);
								}
							}
							mProfileViews.Add(outProfileView);
						}
						// With neither an own view nor a counterpart, an empty view with the
						// default size is added, so every face in the order ends up with a view.
						if (outProfileView == null)
						{
							outProfileView = new ProfileView(this, currentFace);
							outProfileView.ProfileSize = this.GetProfileSizeForUndefinedFace(currentFace);
							this.GatherStruCamProfileData(currentFace, outProfileView.Profiles, outProfileView.ProfileSize.Y, out facePoints, out faceBevels, out faceProfileTypes, out faceScribeTypes);
							mProfileViews.Add(outProfileView);
						}
					}
					// For faces where `FlipOrigin` holds, the origin marker moves to the top edge,
					// at the view's height.
					if (this.FlipOrigin(currentFace)) outProfileView.OriginMarker = new PointF(0f, (float)outProfileView.ProfileSize.Y);
					outProfileView.ConstructFaceGeometry(facePoints, faceBevels, faceProfileTypes, faceScribeTypes);
					outProfileView.ConstructProfileInternalLines(this.mOriginalPiece.Section, this.mShapeType, this.mRootRadius);
				}
				this.ConstructScribes();
				this.ConstructSplits();
				this.ConstructHoles();

				// After this loop every profile in every view winds clockwise.
				foreach (var prof_view in this.mProfileViews)
				{
					foreach(var profile in prof_view.Profiles)
					{
						if (profile.ContourDirection == Profile.WindingOrder.CounterClockwise)
						{
							profile.SetRotation(Profile.WindingOrder.Clockwise);
						}
					}
				}
			}
			// Dummy profiles are set for both circular and non-circular pieces.
			this.SetDummyProfiles();
			maxFaceLength = (float)this.mProfileViews.Max(x => x.ProfileSize.X);
		}

        /// <summary>
        /// With `isRedetecting` false, header mitres are converted first and only sides still
        /// without parameters are auto-detected; the comment block is then tried. With it true, all
        /// four sides are re-detected and mitres and the comment block are skipped.
        /// </summary>
        private void InitializeCopes(bool isRedetecting)
        {
            mCope = new Cope(this, true);

            string dstvShapeCode;
            TALLENEX.DSTV.DstvUtility.ConvertToDSTVShapeCode(this.mOriginalPiece.Section.Shape, out dstvShapeCode);
            // DSTV codes "RO" and "RU" skip the header mitre conversion below.
            bool isRectHollowSect = (dstvShapeCode == "RO" || dstvShapeCode == "RU");

            // these also apply to RHS
            if (!isRectHollowSect)
            {
                // CNC Cut&Kapp provides mitre info. This is distinct from LRFD
                // style mitres left/right/top/bottom which are "up standing, outside faces" as defined in DSTV.

                // This function takes CC faces and converts them to canonical face/direction sides:
                // e.g. length bevel on web front top flange to TopLeft of the top flange.
                // i.e. use this information to generate cope info for the 4 canonical cope sides.
                if (!isRedetecting)
                {
                    ConvertHeaderMitresToCopes();
                }
            }

            // Take any remaining conversions for relevant sides that do not have them specified,
            // through the auto-detection routine.
            if ( isRedetecting || mCope.GetSideParameters(CopeSide.Left).NumCopeParameters == 0 )
                AutoDetectCopeFromContours(CopeSide.Left);
            if ( isRedetecting || mCope.GetSideParameters(CopeSide.Right).NumCopeParameters == 0 )
                AutoDetectCopeFromContours(CopeSide.Right);
            if ( isRedetecting || mCope.GetSideParameters(CopeSide.Top).NumCopeParameters == 0 )
                AutoDetectCopeFromContours(CopeSide.Top);
            if ( isRedetecting || mCope.GetSideParameters(CopeSide.Bot).NumCopeParameters == 0 )
                AutoDetectCopeFromContours(CopeSide.Bot);
            
            // this applies all the cope data to intersecting profiles.
            RefreshCopes(null);

            // Only the first detection tries the comment block, so re-detection never overrides
            // detected copes with it.
            if (!isRedetecting)
            {
                AttemptToMatchCopeCommentBlock();
            }
        }

        /// <summary>
        /// Returns true only when a valid block exists, the cope is editable, and the block's
        /// geometry matches the detected geometry on every face. On a mismatch the detected solids
        /// and cope state are restored.
        /// </summary>
        private bool AttemptToMatchCopeCommentBlock()
        {
            bool foundAndMatched = false;

            if (mCopeCommentBlock != null && mCopeCommentBlock.Valid && mCope.Editable)
            {
                // Clones are taken so the detected geometry survives `ApplyCommentBlockCopes` and
                // can be restored on a mismatch.
                Dictionary<FaceType, Solid2D> akCopeSolids = new Dictionary<FaceType, Solid2D>();
                foreach (var profView in mProfileViews)
                    akCopeSolids[profView.FaceType] = (profView.SolidGeometry == null) ? null : profView.SolidGeometry.Clone();

                Cope prevCopeState = mCope.Clone();

                ApplyCommentBlockCopes();

                Dictionary<FaceType, Solid2D> commentBlockCopeSolids = new Dictionary<FaceType, Solid2D>();
                // These are the live solids, not clones; on a match they stay in place as the
                // applied result.
                foreach (var profView in mProfileViews)
                    commentBlockCopeSolids[profView.FaceType] = (profView.SolidGeometry == null) ? null : profView.SolidGeometry;

                foundAndMatched = true;
                // Edges are compared within 0.02, in any order, and zero-length edges are ignored.
                double threshold = 0.02;
                foreach (var faceType in akCopeSolids.Keys)
                {
                    bool akNull = akCopeSolids[faceType] == null;
                    bool commentNull = commentBlockCopeSolids[faceType] == null;
                    // Faces with no solid on both sides count as matching, while a solid on only
                    // one side is a mismatch.
                    if ( !akNull && !commentNull )
                    {
                        if (!akCopeSolids[faceType].EdgesMatchInAnyOrder_IgnoreZeroLengthEdges(commentBlockCopeSolids[faceType], threshold))
                        {
                            foundAndMatched = false;
                            break;
                        }
                    }
                    else if (akNull != commentNull)
                    {
                        foundAndMatched = false;
                        break;
                    }
                }

                if (foundAndMatched)
                {
                    if (TALLENEX.Applications.Cam.Cope.DebugTextEnabled)
                    {
                        Debug.WriteLine("CopeCommentBlock found, matches AK data, applying.");
                    }
                }
                else
                {
                    if (TALLENEX.Applications.Cam.Cope.DebugTextEnabled)
                    {
                        Debug.WriteLine("CopeCommentBlock found, but does not match AK data, ignoring.");
                    }

                    // Rollback puts back each face's cloned solid and the cloned cope state taken
                    // before the block was applied.
                    foreach (var profView in mProfileViews)
                        profView.SolidGeometry = akCopeSolids[profView.FaceType];

                    mCope = prevCopeState;
                }

                // Runs on both outcomes so profiles reflect whichever cope state was kept.
                RefreshCopes(null);
            }

            return foundAndMatched;

        }

        /// <summary>
        /// Returns the bands near internal plates that a tool must avoid on one DSTV face. A top
        /// band starts at 0 and a bottom band ends at the face height, each as wide as the safety
        /// zone. Thickness 10, root radius 8, tool diameter 20 and margin 2 give a zone of 22, so
        /// on a 200-high face the bottom band is 178–200.
        /// </summary>
        public static List<InternalPlateDimension> GetToolAndInternalPlateClashDimensionsForDSTVFace(DstvUtility.Shape dstvShape, Face faceInDstv, double faceHeight, double flangeThickness, double webThickness, double rootRadius, double toolSafetyMargin, double toolDiameter)
        {
            List<InternalPlateDimension> retVal = new List<InternalPlateDimension>();

            // Flange faces use the flange thickness; every other face uses the web thickness.
            double relevantMemberThickness = (faceInDstv == Face.TopFlange || faceInDstv == Face.BottomFlange) ? flangeThickness : webThickness;
            double topDistToIP = GetInternalPlateSafetyZoneSizeForTool(dstvShape, relevantMemberThickness, rootRadius, toolSafetyMargin, toolDiameter);
            double topStart = 0;//top so always zero
            double botStart = (faceHeight - topDistToIP);//we id by the start

            // Shapes not listed below, and faces not matched inside a case, produce an empty list.
            switch (dstvShape)
            {
                case DstvUtility.Shape.ASB:
                    retVal.Add(new InternalPlateDimension(topStart, topDistToIP, InternalPlateDimension.LocationOnFace.Top));
                    retVal.Add(new InternalPlateDimension(botStart, topDistToIP, InternalPlateDimension.LocationOnFace.Bot));
                    break;
                case DstvUtility.Shape.ChannelSection:
                    if (faceInDstv == Face.TopFlange || faceInDstv == Face.BottomFlange)
                    {
                        retVal.Add(new InternalPlateDimension(topStart, topDistToIP, InternalPlateDimension.LocationOnFace.Top));
                        retVal.Add(new InternalPlateDimension(botStart, topDistToIP, InternalPlateDimension.LocationOnFace.Bot));
                    }
                    break;
                case DstvUtility.Shape.UB:
                    if (faceInDstv == Face.TopFlange)
                    {
                        retVal.Add(new InternalPlateDimension(topStart, topDistToIP, InternalPlateDimension.LocationOnFace.Top));
                        retVal.Add(new InternalPlateDimension(botStart, topDistToIP, InternalPlateDimension.LocationOnFace.Bot));
                    }
                    break;
                // Angles get a top band on `WebRear` and a bottom band on `TopFlange`.
                case DstvUtility.Shape.Angle:
                    if (faceInDstv == Face.WebRear)
                    {
                        retVal.Add(new InternalPlateDimension(topStart, topDistToIP, InternalPlateDimension.LocationOnFace.Top));
                    }
                    else if (faceInDstv == Face.TopFlange)
                    {
                        retVal.Add(new InternalPlateDimension(botStart, topDistToIP, InternalPlateDimension.LocationOnFace.Bot));
                    }
                    break;
                case DstvUtility.Shape.I:
                    if (faceInDstv == Face.TopFlange)
                    {
                        // The middle band is the zone beyond the plate on each side plus the plate
                        // itself, centred on the face. A zone of 22 with a thickness of 10 gives
                        // 34, and on a face of 200 the band runs 83–117.
                        double limit = (topDistToIP - relevantMemberThickness) * 2 + relevantMemberThickness;
                        double midStart = ((float)(faceHeight * 0.5)) - limit * 0.5;
                        retVal.Add(new InternalPlateDimension(midStart, limit, InternalPlateDimension.LocationOnFace.Mid));
                    }
                    else if (faceInDstv == Face.WebFront)
                    {
                        retVal.Add(new InternalPlateDimension(topStart, topDistToIP, InternalPlateDimension.LocationOnFace.Top));
                    }
                    else if (faceInDstv == Face.WebRear)
                    {
                        retVal.Add(new InternalPlateDimension(botStart, topDistToIP, InternalPlateDimension.LocationOnFace.Bot));
                    }
                    break;
            }
            return retVal;
        }

        /// <summary>
        /// ASB uses only root radius plus margin: 8 + 2 = 10. Other shapes add plate thickness to
        /// the larger of root radius and tool radius plus margin: 10 + max(8, 10) + 2 = 22.
        /// </summary>
        private static double GetInternalPlateSafetyZoneSizeForTool(DstvUtility.Shape dstvShape, double internalPlateThickness, double rootRadius, double toolSafetyMargin, double toolDiameter)
        {
            if (dstvShape == DstvUtility.Shape.ASB) return rootRadius + toolSafetyMargin;
            double contactRadius = Math.Max(rootRadius, toolDiameter * 0.5);

            return internalPlateThickness + contactRadius + toolSafetyMargin;
        }

    }
}
