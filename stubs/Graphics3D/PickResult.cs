// Stand-in for the 3D renderer's picking results (TALLENEX.Shared.Graphics3D): PickResult, the tree
// of name-stack hits, and PickResultEventArgs, which hands one to the program.
namespace TALLENEX.Shared.Graphics3D
{
    using System.Collections.Generic;
    using TALLENEX.Shared.Geometry;

    /// <summary>
    /// The hits of a pick under one name. Children is indexed by the next name pushed under this
    /// one; names that were not hit have a null entry. MinDepth is the nearest hit at or under this
    /// name, from 0 at the near plane to 1 at the far plane.
    /// </summary>
    public class PickResult
    {
        private List<PickResult> mChildren = new List<PickResult>();
        private double mMinDepth = double.PositiveInfinity;

        public List<PickResult> Children
        {
            get { return mChildren; }
        }

        public double MinDepth
        {
            get { return mMinDepth; }
        }

        /// <summary>
        /// The name (the index into Children) of the nearest child hit, or -1 when no child was
        /// hit.
        /// </summary>
        public int GetMinDepthChild()
        {
            int nearest = -1;
            for (int i = 0; i < mChildren.Count; i++)
            {
                if (mChildren[i] != null && (nearest < 0 || mChildren[i].mMinDepth < mChildren[nearest].mMinDepth))
                {
                    nearest = i;
                }
            }
            return nearest;
        }

        /// <summary>
        /// Records a hit at a depth under the given names, outermost first.
        /// </summary>
        internal void AddHit(IList<uint> names, double depth)
        {
            PickResult node = this;
            node.Include(depth);
            foreach (uint name in names)
            {
                int index = (int)name;
                while (node.mChildren.Count <= index)
                {
                    node.mChildren.Add(null);
                }
                if (node.mChildren[index] == null)
                {
                    node.mChildren[index] = new PickResult();
                }
                node = node.mChildren[index];
                node.Include(depth);
            }
        }

        internal bool HasHits
        {
            get { return !double.IsPositiveInfinity(mMinDepth); }
        }

        private void Include(double depth)
        {
            if (depth < mMinDepth)
            {
                mMinDepth = depth;
            }
        }
    }

    /// <summary>
    /// A pick's result for the program's pick handler. For a world pick the handler sets
    /// PickLocation, which the view's Pick then returns.
    /// </summary>
    public class PickResultEventArgs : System.EventArgs
    {
        private PickResult mPickResult;
        private View3DControl.PickType mPickType;

        internal PickResultEventArgs(PickResult pickResult, View3DControl.PickType pickType)
        {
            mPickResult = pickResult;
            mPickType = pickType;
        }

        public PickResult PickResult
        {
            get { return mPickResult; }
        }

        public View3DControl.PickType PickType
        {
            get { return mPickType; }
        }

        /// <summary>
        /// The world position of the pick, when the handler has worked one out.
        /// </summary>
        public Vector3? PickLocation { get; set; }
    }
}
