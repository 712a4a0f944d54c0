// Stand-in for the solid-modelling kernel's Face (TALLENEX.Shared.Geometry.SolidModel): a bounded
// piece of a surface.
namespace TALLENEX.Shared.Geometry.SolidModel
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A piece of a surface bounded by loops: the outer boundary first, then any holes.
    /// </summary>
    public class Face
    {
        private Surface mSurface;
        private List<Loop> mLoops;
        private Shell mShell;

        /// <summary>
        /// Creates a face on a surface. The outer loop is expected at index 0.
        /// </summary>
        public Face(Surface surface, Loop[] loops)
        {
            mSurface = surface;
            mLoops = new List<Loop>(loops);
        }

        public Surface Surface
        {
            get { return mSurface; }
        }

        /// <summary>
        /// True unless the face lies on a plane.
        /// </summary>
        public bool HasCurvedSurface
        {
            get { return !(mSurface is Plane); }
        }

        public List<Loop> LoopList
        {
            get { return mLoops; }
        }

        /// <summary>
        /// The solid the face belongs to, through its shell and lump; null until the face is part
        /// of a solid.
        /// </summary>
        public BrepSolid ParentSolid
        {
            get
            {
                if (mShell == null || mShell.Lump == null)
                {
                    return null;
                }
                return mShell.Lump.Solid;
            }
        }

        internal Shell Shell
        {
            get { return mShell; }
            set { mShell = value; }
        }

        /// <summary>
        /// The box round the face's boundary. Curved edges are followed along their polygon.
        /// </summary>
        public Box GetBoundingBox()
        {
            Box box = new Box();
            foreach (Loop loop in mLoops)
            {
                foreach (Vector3 p in loop.GetLoopFacets())
                {
                    box.Expand(new Box(p, p));
                }
            }
            return box;
        }

        /// <summary>
        /// Turns the face over: the surface normal flips and every loop runs the other way.
        /// </summary>
        internal void Reverse()
        {
            mSurface.Reverse();
            for (int i = 0; i < mLoops.Count; i++)
            {
                Loop loop = mLoops[i];
                List<Coedge> reversed = new List<Coedge>();
                for (int j = loop.CoedgeList.Count - 1; j >= 0; j--)
                {
                    Coedge coedge = loop.CoedgeList[j];
                    Coedge.Direction direction = (coedge.Orientation == Coedge.Direction.Forward) ? Coedge.Direction.Reversed : Coedge.Direction.Forward;
                    reversed.Add(new Coedge(null, coedge.Edge, direction));
                }
                mLoops[i] = new Loop(reversed.ToArray());
            }
        }
    }
}
