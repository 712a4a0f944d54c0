// Stand-in for the bridge to the external B-rep kernel (namespace BREP_Conversion) that
// _3DTools/BREP_Boolean_Subtract.cs sends solids through for Boolean subtraction. The containers
// are plain; the subtraction itself is not rebuilt: it answers only when no cut reaches the master
// (the master is then the result) and throws NotSupportedException otherwise, which the caller
// catches and treats as a failed cut.
namespace BREP_Conversion
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A point, read back through X(), Y() and Z().
    /// </summary>
    public class LorviVia_BREP_Vector3
    {
        private double mX;
        private double mY;
        private double mZ;

        public LorviVia_BREP_Vector3(double x, double y, double z)
        {
            mX = x;
            mY = y;
            mZ = z;
        }

        public double X()
        {
            return mX;
        }

        public double Y()
        {
            return mY;
        }

        public double Z()
        {
            return mZ;
        }
    }

    /// <summary>
    /// A face's plane: the points p with normal . p == distance.
    /// </summary>
    public class LorviVia_BREP_Surface
    {
        private float mNormalX;
        private float mNormalY;
        private float mNormalZ;
        private float mDistance;

        public LorviVia_BREP_Surface(float normalX, float normalY, float normalZ, float distance)
        {
            mNormalX = normalX;
            mNormalY = normalY;
            mNormalZ = normalZ;
            mDistance = distance;
        }

        public double NormalX()
        {
            return mNormalX;
        }

        public double NormalY()
        {
            return mNormalY;
        }

        public double NormalZ()
        {
            return mNormalZ;
        }

        public double Distance()
        {
            return mDistance;
        }
    }

    /// <summary>
    /// A straight edge. A solid sent in gives each edge its end points; a result gives the
    /// numbers of its ends in the result's vertex table instead.
    /// </summary>
    public class LorviVia_BREP_Edge
    {
        private LorviVia_BREP_Vector3 mStart;
        private LorviVia_BREP_Vector3 mEnd;
        private int mStartIndex = -1;
        private int mEndIndex = -1;

        public LorviVia_BREP_Edge(LorviVia_BREP_Vector3 start, LorviVia_BREP_Vector3 end)
        {
            mStart = start;
            mEnd = end;
        }

        internal LorviVia_BREP_Edge(int startIndex, int endIndex)
        {
            mStartIndex = startIndex;
            mEndIndex = endIndex;
        }

        internal LorviVia_BREP_Vector3 Start
        {
            get { return mStart; }
        }

        internal LorviVia_BREP_Vector3 End
        {
            get { return mEnd; }
        }

        /// <summary>
        /// The start's number in the result's vertex table; -1 on an edge that was sent in.
        /// </summary>
        public int StartVertexIndex()
        {
            return mStartIndex;
        }

        /// <summary>
        /// The end's number in the result's vertex table; -1 on an edge that was sent in.
        /// </summary>
        public int EndVertexIndex()
        {
            return mEndIndex;
        }
    }

    /// <summary>
    /// A loop's use of an edge, along it or against it.
    /// </summary>
    public class LorviVia_BREP_CoEdge
    {
        private LorviVia_BREP_Edge mEdge;
        private bool mForward;

        public LorviVia_BREP_CoEdge(LorviVia_BREP_Edge edge, bool forward)
        {
            mEdge = edge;
            mForward = forward;
        }

        public LorviVia_BREP_Edge Edge()
        {
            return mEdge;
        }

        internal bool Forward
        {
            get { return mForward; }
        }
    }

    public class LorviVia_BREP_Loop
    {
        private List<LorviVia_BREP_CoEdge> mCoEdges = new List<LorviVia_BREP_CoEdge>();

        public void AddCoEdge(LorviVia_BREP_CoEdge coEdge)
        {
            mCoEdges.Add(coEdge);
        }

        public List<LorviVia_BREP_CoEdge> CoEdges()
        {
            return mCoEdges;
        }
    }

    public class LorviVia_BREP_Face
    {
        private LorviVia_BREP_Surface mSurface;
        private List<LorviVia_BREP_Loop> mLoops;

        public LorviVia_BREP_Face(LorviVia_BREP_Surface surface, List<LorviVia_BREP_Loop> loops)
        {
            mSurface = surface;
            mLoops = loops;
        }

        public LorviVia_BREP_Surface GetSurface()
        {
            return mSurface;
        }

        public List<LorviVia_BREP_Loop> Loops()
        {
            return mLoops;
        }
    }

    public class LorviVia_BREP_Shell
    {
        private List<LorviVia_BREP_Face> mFaces = new List<LorviVia_BREP_Face>();

        public void AddFace(LorviVia_BREP_Face face)
        {
            mFaces.Add(face);
        }

        public List<LorviVia_BREP_Face> Faces()
        {
            return mFaces;
        }
    }

    public class LorviVia_BREP_Lump
    {
        private List<LorviVia_BREP_Shell> mShells = new List<LorviVia_BREP_Shell>();

        public void AddShell(LorviVia_BREP_Shell shell)
        {
            mShells.Add(shell);
        }

        public List<LorviVia_BREP_Shell> Shells()
        {
            return mShells;
        }
    }

    /// <summary>
    /// A solid: its lumps and, for a result, the table of vertex positions its edges number into.
    /// </summary>
    public class LorviVia_BREP
    {
        private List<LorviVia_BREP_Lump> mLumps = new List<LorviVia_BREP_Lump>();
        private List<LorviVia_BREP_Vector3> mVertexPositions = new List<LorviVia_BREP_Vector3>();

        public void AddLump(LorviVia_BREP_Lump lump)
        {
            mLumps.Add(lump);
        }

        public List<LorviVia_BREP_Lump> Lumps()
        {
            return mLumps;
        }

        /// <summary>
        /// The shared vertex table of a result; empty on a solid that was sent in.
        /// </summary>
        public List<LorviVia_BREP_Vector3> VertexPositions()
        {
            return mVertexPositions;
        }
    }

    /// <summary>
    /// Boolean operations on solids.
    /// </summary>
    public static class BREPOperations
    {
        /// <summary>
        /// The master with the cuts taken away. The stand-in answers only when no cut's box meets
        /// the master's box, returning the master unchanged in result form; any real cut throws
        /// NotSupportedException.
        /// </summary>
        public static LorviVia_BREP SubtractBREPFromBREP(LorviVia_BREP master, List<LorviVia_BREP> cuts)
        {
            if (master == null)
            {
                throw new ArgumentNullException("master");
            }
            double[] masterBox = Bounds(master);
            foreach (LorviVia_BREP cut in cuts ?? new List<LorviVia_BREP>())
            {
                double[] cutBox = Bounds(cut);
                if (Overlap(masterBox, cutBox))
                {
                    throw new NotSupportedException("Boolean subtraction of overlapping solids is not available in this build.");
                }
            }
            return ToResult(master);
        }

        /// <summary>
        /// The box of every edge end: min X, Y, Z then max X, Y, Z; an empty solid gives an empty
        /// box.
        /// </summary>
        private static double[] Bounds(LorviVia_BREP solid)
        {
            double[] box = { double.PositiveInfinity, double.PositiveInfinity, double.PositiveInfinity, double.NegativeInfinity, double.NegativeInfinity, double.NegativeInfinity };
            foreach (LorviVia_BREP_Lump lump in solid.Lumps())
            {
                foreach (LorviVia_BREP_Shell shell in lump.Shells())
                {
                    foreach (LorviVia_BREP_Face face in shell.Faces())
                    {
                        foreach (LorviVia_BREP_Loop loop in face.Loops())
                        {
                            foreach (LorviVia_BREP_CoEdge coEdge in loop.CoEdges())
                            {
                                Include(box, coEdge.Edge().Start);
                                Include(box, coEdge.Edge().End);
                            }
                        }
                    }
                }
            }
            return box;
        }

        private static void Include(double[] box, LorviVia_BREP_Vector3 p)
        {
            if (p == null)
            {
                return;
            }
            box[0] = Math.Min(box[0], p.X());
            box[1] = Math.Min(box[1], p.Y());
            box[2] = Math.Min(box[2], p.Z());
            box[3] = Math.Max(box[3], p.X());
            box[4] = Math.Max(box[4], p.Y());
            box[5] = Math.Max(box[5], p.Z());
        }

        private static bool Overlap(double[] a, double[] b)
        {
            for (int axis = 0; axis < 3; axis++)
            {
                if (a[axis + 3] < b[axis] || b[axis + 3] < a[axis])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// A copy of a solid sent in, in result form: equal positions share one entry of the
        /// vertex table and each edge runs the way its coedge does.
        /// </summary>
        private static LorviVia_BREP ToResult(LorviVia_BREP solid)
        {
            LorviVia_BREP result = new LorviVia_BREP();
            Dictionary<Tuple<double, double, double>, int> table = new Dictionary<Tuple<double, double, double>, int>();
            foreach (LorviVia_BREP_Lump lump in solid.Lumps())
            {
                LorviVia_BREP_Lump newLump = new LorviVia_BREP_Lump();
                foreach (LorviVia_BREP_Shell shell in lump.Shells())
                {
                    LorviVia_BREP_Shell newShell = new LorviVia_BREP_Shell();
                    foreach (LorviVia_BREP_Face face in shell.Faces())
                    {
                        List<LorviVia_BREP_Loop> loops = new List<LorviVia_BREP_Loop>();
                        foreach (LorviVia_BREP_Loop loop in face.Loops())
                        {
                            LorviVia_BREP_Loop newLoop = new LorviVia_BREP_Loop();
                            foreach (LorviVia_BREP_CoEdge coEdge in loop.CoEdges())
                            {
                                LorviVia_BREP_Vector3 from = coEdge.Forward ? coEdge.Edge().Start : coEdge.Edge().End;
                                LorviVia_BREP_Vector3 to = coEdge.Forward ? coEdge.Edge().End : coEdge.Edge().Start;
                                LorviVia_BREP_Edge edge = new LorviVia_BREP_Edge(IndexOf(result, table, from), IndexOf(result, table, to));
                                newLoop.AddCoEdge(new LorviVia_BREP_CoEdge(edge, true));
                            }
                            loops.Add(newLoop);
                        }
                        newShell.AddFace(new LorviVia_BREP_Face(face.GetSurface(), loops));
                    }
                    newLump.AddShell(newShell);
                }
                result.AddLump(newLump);
            }
            return result;
        }

        private static int IndexOf(LorviVia_BREP result, Dictionary<Tuple<double, double, double>, int> table, LorviVia_BREP_Vector3 p)
        {
            Tuple<double, double, double> key = Tuple.Create(p.X(), p.Y(), p.Z());
            int index;
            if (!table.TryGetValue(key, out index))
            {
                index = result.VertexPositions().Count;
                result.VertexPositions().Add(new LorviVia_BREP_Vector3(p.X(), p.Y(), p.Z()));
                table.Add(key, index);
            }
            return index;
        }
    }
}
