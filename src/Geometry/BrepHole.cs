/*
 * Bundles a solid body, its hole view and a clash flag into one record whose three values are
 * fixed at construction and only read afterwards.
 */
using TALLENEX.Shared.Geometry;
using TALLENEX.Shared.Graphics3D;
using TALLENEX.Shared.Utility;
using TALLENEX.Shared.Geometry.SolidModel;

namespace TALLENEX.Applications.Cam.Geometry
{
    public class BrepHole
    {
        private BrepSolid mSolid = null;
        private HoleView mHoleView = null;
        private bool mClashing = false;

        /// <summary>
        /// Stores the arguments as given, with no null checks, so any property may return null.
        /// </summary>
        public BrepHole(BrepSolid solid, HoleView holeView, bool clashing)
        {
            mSolid = solid;
            mHoleView = holeView;
            mClashing = clashing;
        }

        public BrepSolid BrepSolid
        {
            get { return mSolid; }
        }

        public HoleView HoleView
        {
            get { return mHoleView; }
        }

        public bool IsClashing
        {
            get { return mClashing; }
        }
    }
}
