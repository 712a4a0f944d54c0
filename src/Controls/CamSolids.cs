namespace TALLENEX.Applications.Cam.Controls
{
    using System.Collections.Generic;
    using TALLENEX.Applications.Cam.Geometry;
    using TALLENEX.Shared.Graphics3D;

    /// <summary>
    /// Keeps the 3D meshes of a piece in step with its edits. An edit only flags the solids for
    /// regeneration; the meshes are rebuilt from the piece, through its Solid3D, the next time
    /// EnsureBRepsAreCurrent runs or the 3D drawing asks for them. So a piece edited while only
    /// the 2D view is showing costs no 3D work.
    /// </summary>
    public class CamSolids
    {
        #region Nested types

        /// <summary>
        /// The mesh of one face's plate of the piece, with the scribes drawn on it.
        /// </summary>
        public class RenderablePlate
        {
            private PieceView mPieceView;
            private FaceType mFaceType;
            private RenderableSolid mRenderableSolid;
            private List<Scribe> mScribes;

            internal RenderablePlate(PieceView pieceView, FaceType faceType, RenderableSolid renderableSolid, List<Scribe> scribes)
            {
                mPieceView = pieceView;
                mFaceType = faceType;
                mRenderableSolid = renderableSolid;
                mScribes = scribes;
                Visible = true;
            }

            public PieceView PieceView
            {
                get { return mPieceView; }
            }

            /// <summary>
            /// The face whose outline the plate was swept from.
            /// </summary>
            public FaceType FaceType
            {
                get { return mFaceType; }
            }

            public RenderableSolid RenderableSolid
            {
                get { return mRenderableSolid; }
            }

            /// <summary>
            /// The piece's scribes on this plate: those on its face and, where the piece has no
            /// plate of its own for the rear web, those on the rear of the front web's plate.
            /// </summary>
            public List<Scribe> Scribes
            {
                get { return mScribes; }
            }

            /// <summary>
            /// Whether the plate is drawn; plates start visible.
            /// </summary>
            public bool Visible { get; set; }
        }

        #endregion

        #region Fields

        private PieceView mPieceView;
        private bool mRegenerate = true;
        private List<RenderablePlate> mRenderablePlates = new List<RenderablePlate>();
        private List<RenderableSolid> mRenderableSolidsHoles = new List<RenderableSolid>();
        private List<RenderableSolid> mRenderableSolidsClashingHoles = new List<RenderableSolid>();

        #endregion

        /// <summary>
        /// An updater for one piece. Nothing is built until the meshes are first needed.
        /// </summary>
        public CamSolids(PieceView pieceView)
        {
            mPieceView = pieceView;
        }

        #region Properties

        /// <summary>
        /// One mesh per plate of the piece, rebuilt first if the piece was edited since the last
        /// build.
        /// </summary>
        public List<RenderablePlate> RendrablePlates
        {
            get
            {
                EnsureBRepsAreCurrent();
                return mRenderablePlates;
            }
        }

        /// <summary>
        /// The meshes of every hole drilled in the piece, rebuilt first if need be.
        /// </summary>
        public List<RenderableSolid> RenderableSolidsHoles
        {
            get
            {
                EnsureBRepsAreCurrent();
                return mRenderableSolidsHoles;
            }
        }

        /// <summary>
        /// The meshes of the holes whose centre lines clash, a subset of RenderableSolidsHoles.
        /// </summary>
        public List<RenderableSolid> RenderableSolidsClashingHoles
        {
            get
            {
                EnsureBRepsAreCurrent();
                return mRenderableSolidsClashingHoles;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Marks the solids as out of date with the piece.
        /// </summary>
        public void FlagPieceEdited()
        {
            mRegenerate = true;
        }

        /// <summary>
        /// If the piece was edited since the last build, rebuilds its solids from its current
        /// profile views and holes and turns them into meshes: one per plate, one per hole.
        /// </summary>
        public void EnsureBRepsAreCurrent()
        {
            if (!mRegenerate)
            {
                return;
            }
            ReleaseMeshes();
            mPieceView.UpdateSolidsWithCurrentEdits();

            List<BrepPlate> plates = mPieceView.FaceSolids;
            bool hasRearWebPlate = plates.Exists(x => x.FaceType == FaceType.WebRear);
            foreach (BrepPlate plate in plates)
            {
                List<Scribe> scribes = new List<Scribe>();
                foreach (Scribe scribe in mPieceView.Scribes)
                {
                    bool onRearOfThisWeb = !hasRearWebPlate && plate.FaceType == FaceType.WebFront && scribe.Face == FaceType.WebRear;
                    if (scribe.Face == plate.FaceType || onRearOfThisWeb)
                    {
                        scribes.Add(scribe);
                    }
                }
                RenderableSolid mesh = RenderableSolid.FromBrepSolid(plate.BrepSolid, false);
                mRenderablePlates.Add(new RenderablePlate(mPieceView, plate.FaceType, mesh, scribes));
            }

            List<BrepHole> holes = mPieceView.DrillHoleSolids;
            if (holes != null)
            {
                foreach (BrepHole hole in holes)
                {
                    RenderableSolid mesh = RenderableSolid.FromBrepSolid(hole.BrepSolid, false);
                    mRenderableSolidsHoles.Add(mesh);
                    if (hole.IsClashing)
                    {
                        mRenderableSolidsClashingHoles.Add(mesh);
                    }
                }
            }
            mRegenerate = false;
        }

        /// <summary>
        /// Lets go of every mesh. The solids count as out of date, so the next use rebuilds them.
        /// </summary>
        public void DisposeNativeMemory()
        {
            ReleaseMeshes();
            mRegenerate = true;
        }

        private void ReleaseMeshes()
        {
            mRenderablePlates.Clear();
            mRenderableSolidsHoles.Clear();
            mRenderableSolidsClashingHoles.Clear();
        }

        #endregion
    }
}
