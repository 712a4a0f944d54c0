namespace TALLENEX.StruCam
{
    using System;
    using System.Collections.Generic;
    using TALLENEX.Shared.Geometry;

    /// <summary>
    /// A straight edge of a contour, from Start to End in face coordinates.
    /// </summary>
    [Serializable]
    public class ContourEdge
    {
        #region Data

        // The ends are kept as numbers so that a piece serializes on its own.
        private double mStartX;
        private double mStartY;
        private double mEndX;
        private double mEndY;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates an edge from start to end.
        /// </summary>
        public ContourEdge(Vector2 start, Vector2 end)
        {
            Start = start;
            End = end;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The start of the edge.
        /// </summary>
        public Vector2 Start
        {
            get { return new Vector2(mStartX, mStartY); }
            set
            {
                mStartX = value.X;
                mStartY = value.Y;
            }
        }

        /// <summary>
        /// The end of the edge.
        /// </summary>
        public Vector2 End
        {
            get { return new Vector2(mEndX, mEndY); }
            set
            {
                mEndX = value.X;
                mEndY = value.Y;
            }
        }

        /// <summary>
        /// The vector from Start to End (not normalised; its length is the chord length).
        /// </summary>
        public Vector2 DirectionVector
        {
            get { return End - Start; }
        }

        /// <summary>
        /// True for an arc edge.
        /// </summary>
        public virtual bool IsArc
        {
            get { return false; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The point a fraction of the way along the edge: 0 gives Start, 1 gives End.
        /// </summary>
        public virtual Vector2 GetPositionAlongEdge(double fraction)
        {
            return Start + fraction * DirectionVector;
        }

        /// <summary>
        /// A copy of the edge.
        /// </summary>
        public virtual ContourEdge Clone()
        {
            return new ContourEdge(Start, End);
        }

        /// <summary>
        /// Swaps Start and End, so the edge runs the other way along the same path.
        /// </summary>
        public virtual void FlipDirection()
        {
            Vector2 start = Start;
            Start = End;
            End = start;
        }

        /// <summary>
        /// Mirrors the edge in the line X = length / 2, so X becomes length - X.
        /// </summary>
        public virtual void MirrorX(double length)
        {
            mStartX = length - mStartX;
            mEndX = length - mEndX;
        }

        /// <summary>
        /// Mirrors the edge in the line Y = height / 2, so Y becomes height - Y.
        /// </summary>
        public virtual void MirrorY(double height)
        {
            mStartY = height - mStartY;
            mEndY = height - mEndY;
        }

        /// <summary>
        /// The points that trace the edge from Start to End, Start included.
        /// </summary>
        public virtual List<Vector2> GetTessellatedPoints()
        {
            return new List<Vector2>() { Start, End };
        }

        #endregion
    }
}
