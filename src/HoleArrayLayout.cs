/*
 * Stores the layout of one entry that is either a hole array or a gap, told apart by the Type held
 * in ArrayType. For a hole array the Bounds are derived from HolePositions by RecalculateBounds;
 * for a gap they are set directly with SetGapBounds. Each of these two methods throws when
 * ArrayType does not match it, so ArrayType has to be assigned before either is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using TALLENEX.Shared.Geometry;
using System.Drawing;

using TALLENEX.Applications.Cam.Controls;

namespace TALLENEX.Applications.Cam
{
    public class HoleArrayLayout
    {
        
        public Type ArrayType
        {
            get { return mArrayType; }
            set { mArrayType = value; }
        }

        public List<Vector2> HolePositions
        {
            get { return mHolePositions; }
            set { mHolePositions = value; }
        }

        public RectangleF Bounds
        {
            get { return mBounds; }
            set { mBounds = value; }
        }

        /// <summary>
        /// Builds the axis-aligned box around all hole centres, e.g. holes (1,2) and (4,0) give
        /// origin (1,0), width 3 and height 2. An empty list leaves RectangleF.Empty, and a single
        /// hole gives a zero-size box at that hole.
        /// </summary>
        public void RecalculateBounds()
        {
            if (mArrayType != typeof(HoleArray))
            {
                throw new Exception("HoleArrayLayout: RecalculateBounds called on gap!");
            }

            mBounds = RectangleF.Empty;
            if (mHolePositions.Count > 0)
            {
                Vector2 minValues;
                Vector2 maxValues;

                // Seeding both extremes with the first hole lets the loop start at index 1.
                minValues = maxValues = mHolePositions[0];

                for (int i = 1; i < mHolePositions.Count; i++)
                {
                    Vector2 holePos = mHolePositions[i];
                    minValues.X = Math.Min(minValues.X, holePos.X);
                    minValues.Y = Math.Min(minValues.Y, holePos.Y);
                    maxValues.X = Math.Max(maxValues.X, holePos.X);
                    maxValues.Y = Math.Max(maxValues.Y, holePos.Y);
                }

                mBounds = new RectangleF((float)minValues.X, (float)minValues.Y,
                    (float)(maxValues.X - minValues.X), (float)(maxValues.Y - minValues.Y));
            }
        }

        public void SetGapBounds(Vector2 origin, Vector2 size)
        {
            if (mArrayType != typeof(HoleArrayGap))
            {
                throw new Exception("HoleArrayLayout: SetGapBounds called on hole array!");
            }

            mBounds = new RectangleF((float)origin.X, (float)origin.Y, (float)size.X, (float)size.Y);
        }

        /// <summary>
        /// Starts as null, so both bound-setting methods throw until a type is assigned.
        /// </summary>
        Type mArrayType = null;
        List<Vector2> mHolePositions = new List<Vector2>();
        RectangleF mBounds = RectangleF.Empty;
    }
}
