/*
 * Supports PieceView with helpers that turn shapes into X-extent intervals and that list scribe
 * parts and holes as selectable features, plus three small data types. Each GetEdgeIntervals
 * overload lazily yields one (minX, maxX) pair per qualifying edge. The feature enumerators also
 * run lazily: first every part of each scribe in mScribes order, then each hole in mHoles.
 * DrawSection and InternalPlateDimension are plain value holders. PieceViewDebugRenderPrimitive
 * records one shape, whose kind is fixed by the constructor used.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using TALLENEX.Shared.Geometry;
using TALLENEX.Applications.Cam.Geometry;
using TALLENEX.Shared.Utility;
using Infragistics.Win.UltraWinGrid;
using TALLENEX.Shared.StruCad;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using TALLENEX.Shared.Controls.UltraWinGrid;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinTree;
using TALLENEX.Applications.Cam.Controls;

namespace TALLENEX.Applications.Cam
{
    public partial class PieceView : IUnitsProvider
    {
        /// <summary>
        /// Walks every edge of every loop of every face and yields the edge's X span with its
        /// smaller end first, so an edge from (5,2) to (1,7) gives (1,5).
        /// </summary>
        private IEnumerable<Pair<float, float>> GetEdgeIntervals(Geometry.Solid2D solid)
        {
            foreach (Face2D face in solid.Faces)
            {
                foreach (Loop2D loop in face.Loops)
                {
                    foreach (Edge2D edge in loop.Edges)
                    {
                        Vector2 p0 = edge.StartVertex.Position;
                        Vector2 p1 = edge.EndVertex.Position;

                        // Skips edges whose endpoints differ in Y by 0.001 or less, so
                        // near-horizontal edges yield nothing; an edge from (0,3) to (10,3.0005)
                        // is dropped.
                        if (!(Math.Abs(p0.Y - p1.Y) > 0.001)) continue;

                        yield return new Pair<float, float>(
                            (float)Math.Min(p0.X, p1.X),
                            (float)Math.Max(p0.X, p1.X));
                    }
                }
            }
        }
        /// <summary>
        /// Treats the array as a closed polygon and, unlike the solid overload, keeps horizontal
        /// edges too; n points give n intervals.
        /// </summary>
        private IEnumerable<Pair<float, float>> GetEdgeIntervals(PointF[] points)
        {
            for (int i0 = 0; i0 < points.Length; i0++)
            {
                // The modulo wraps the last point back to index 0 to close the shape; with four
                // points, i0 = 3 pairs with i1 = 0. An empty array never enters the loop, so no
                // modulo by zero occurs, and a single point yields (x, x).
                int i1 = (i0 + 1) % points.Length;
                PointF p0 = points[i0];
                PointF p1 = points[i1];
                yield return new Pair<float, float>(Math.Min(p0.X, p1.X), Math.Max(p0.X, p1.X));
            }
        }

        /// <summary>
        /// Selection is read while the caller enumerates, not when this is called, so changes made
        /// mid-iteration affect what is yielded.
        /// </summary>
        internal IEnumerable<ISelectable> GetSelectedFeatures()
        {
            foreach (Scribe scribe in mScribes)
            {
                foreach (ScribePart scribePart in scribe.Parts)
                {
                    if (scribePart.Selected == true)
                    {
                        yield return scribePart;
                    }
                }
            }

            foreach (HoleView hole in mHoles)
            {
                if (hole.Selected == true)
                {
                    yield return hole;
                }
            }
        }
        /// <summary>
        /// Same order as GetSelectedFeatures: all scribe parts first, then all holes.
        /// </summary>
        internal IEnumerable<ISelectable> GetAllFeatures()
        {
            foreach (Scribe scribe in mScribes)
            {
                foreach (ScribePart scribePart in scribe.Parts)
                {
                    yield return scribePart;
                }
            }

            foreach (HoleView hole in mHoles)
            {
                yield return hole;
            }
        }

    }

    public struct DrawSection
    {
        public float Start;
        public float End;
        public float Offset;

        /// <summary>
        /// Both bounds are inclusive and only X is tested; Offset plays no part.
        /// </summary>
        private bool PointInSection(PointF point)
        {
            if (point.X >= Start && point.X <= End)
            {
                return true;
            }

            return false;
        }
    }
    /// <summary>
    /// Fields are set only in the constructor and exposed through read-only properties, so an
    /// instance cannot change after creation.
    /// </summary>
    public class InternalPlateDimension
    {
        public enum LocationOnFace
        {
            Top,
            Mid,
            Bot
        }

        private double mOriginY;
        private double mSizeY;
        private LocationOnFace mLocation;

        public InternalPlateDimension(double originY, double sizeY, LocationOnFace location)
        {
            mOriginY = originY;
            mSizeY = sizeY;
            mLocation = location;
        }

        public double OriginY
        {
            get { return mOriginY; }
        }
        public double SizeY
        {
            get { return mSizeY; }
        }
        public LocationOnFace Location
        {
            get { return mLocation; }
        }
    }
    /// <summary>
    /// Only the fields that belong to shapeType hold meaningful values; the other fields keep their
    /// defaults, so readers should switch on shapeType before using any geometry property.
    /// </summary>
    public class PieceViewDebugRenderPrimitive
    {
        private System.Drawing.RectangleF mRectangle;
        private TALLENEX.Shared.Geometry.Vector2 mCircleOrigin;
        private double mCircleRadius;
        private TALLENEX.Shared.Geometry.Vector2 mLineStart;
        private TALLENEX.Shared.Geometry.Vector2 mLineEnd;
        private List<TALLENEX.Shared.Geometry.Vector2> mPoly;
        private System.Drawing.Color mColor = System.Drawing.Color.Black;

        public enum ShapeType
        {
            Unknown,
            Rectangle,
            Circle,
            Line,
            Poly
        }
        /// <summary>
        /// Each of the four constructors overwrites this, so Unknown is seen only if a constructor
        /// that doesn't set it is added.
        /// </summary>
        private ShapeType mShapeType = ShapeType.Unknown;

        public PieceViewDebugRenderPrimitive(System.Drawing.Color color, System.Drawing.RectangleF rect)
        {
            mColor = color;
            mShapeType = ShapeType.Rectangle;
            mRectangle = rect;
        }
        public PieceViewDebugRenderPrimitive(System.Drawing.Color color, TALLENEX.Shared.Geometry.Vector2 origin, double radius)
        {
            mColor = color;
            mShapeType = ShapeType.Circle;
            mCircleOrigin = origin;
            mCircleRadius = radius;
        }
        public PieceViewDebugRenderPrimitive(System.Drawing.Color color, TALLENEX.Shared.Geometry.Vector2 lineStart, TALLENEX.Shared.Geometry.Vector2 lineEnd)
        {
            mColor = color;
            mShapeType = ShapeType.Line;
            mLineStart = lineStart;
            mLineEnd = lineEnd;
        }
        public PieceViewDebugRenderPrimitive(System.Drawing.Color color, List<TALLENEX.Shared.Geometry.Vector2> poly)
        {
            mColor = color;
            mShapeType = ShapeType.Poly;
            // The list is stored by reference, so later changes to the caller's list show up
            // through poly.
            mPoly = poly;
        }

        public ShapeType shapeType { get { return mShapeType; } }
        public System.Drawing.Color color { get { return mColor; } }
        public System.Drawing.RectangleF rectangle { get { return mRectangle; } }
        public TALLENEX.Shared.Geometry.Vector2 circleOrigin { get { return mCircleOrigin; } }
        public double circleRadius { get { return mCircleRadius; } }
        public TALLENEX.Shared.Geometry.Vector2 lineStart { get { return mLineStart; } }
        public TALLENEX.Shared.Geometry.Vector2 lineEnd { get { return mLineEnd; } }
        public List<TALLENEX.Shared.Geometry.Vector2> poly { get { return mPoly; } }
    }
}
