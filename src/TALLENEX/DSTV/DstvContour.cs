namespace TALLENEX.DSTV
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    /// <summary>
    /// One contour of an AK, IK, KO or PU block: a face and its points. AK and IK contours are
    /// closed, their last point repeating the first; KO and PU marking lines are open.
    /// </summary>
    /// <remarks>
    /// The first line of a contour holds its face letter, the others leave it out. Each line
    /// holds x (a reference letter may follow it), y and a radius, and in AK and IK contours
    /// optionally the two bevels (angle and depth each). A radius and the bevels belong to the
    /// stretch from the point before to the point on the line: a radius above 0 makes that
    /// stretch an arc turning anticlockwise, below 0 clockwise, never more than a half circle.
    /// </remarks>
    [Serializable]
    public class DstvContour
    {
        #region Enumerations

        /// <summary>
        /// The block a contour comes from.
        /// </summary>
        public enum ContourKind
        {
            /// <summary>
            /// An outer contour (AK).
            /// </summary>
            Outer = 0,

            /// <summary>
            /// An inner contour, a cut-out (IK).
            /// </summary>
            Inner,

            /// <summary>
            /// A marking line made with a punch or scribe (KO).
            /// </summary>
            PunchMarking,

            /// <summary>
            /// A marking line made with powder (PU).
            /// </summary>
            PowderMarking
        }

        #endregion

        #region Data

        private List<DstvContourPoint> mPoints = new List<DstvContourPoint>();

        #endregion

        #region Properties

        /// <summary>
        /// The block the contour comes from.
        /// </summary>
        public ContourKind Kind { get; set; }

        /// <summary>
        /// The face letter: o, u, v or h.
        /// </summary>
        public char Face { get; set; } = 'v';

        /// <summary>
        /// The points in order.
        /// </summary>
        public List<DstvContourPoint> Points
        {
            get { return mPoints; }
        }

        /// <summary>
        /// The name of the block the contour belongs in.
        /// </summary>
        public string BlockName
        {
            get
            {
                switch (Kind)
                {
                    case ContourKind.Inner: return "IK";
                    case ContourKind.PunchMarking: return "KO";
                    case ContourKind.PowderMarking: return "PU";
                    default: return "AK";
                }
            }
        }

        #endregion

        #region Reading and writing

        /// <summary>
        /// Reads one contour line: a new contour's first point when the line starts with a face
        /// letter, otherwise the next point of the given contour.
        /// </summary>
        internal static DstvContourPoint ParsePoint(string[] fields, int lineNumber, out char face)
        {
            face = '\0';
            int first = 0;
            if (fields.Length > 0 && DstvText.IsFaceLetter(fields[0]))
            {
                face = char.ToLowerInvariant(fields[0][0]);
                first = 1;
            }
            if (fields.Length < first + 2)
            {
                throw DstvText.Error(lineNumber, "a contour point needs x and y.");
            }

            DstvContourPoint point = new DstvContourPoint();
            string letters;
            point.X = DstvText.ParseValue(fields[first], "contour x", lineNumber, out letters);
            point.Reference = DstvText.ParseReference(letters);
            point.Y = DstvText.ParseValue(fields[first + 1], "contour y", lineNumber, out letters);
            if (point.Reference == '\0')
            {
                point.Reference = DstvText.ParseReference(letters);
            }
            point.Radius = DstvText.OptionalNumber(fields, first + 2, "contour radius", lineNumber);
            point.FirstBevelAngle = DstvText.OptionalNumber(fields, first + 3, "bevel angle", lineNumber);
            point.FirstBevelDepth = DstvText.OptionalNumber(fields, first + 4, "bevel depth", lineNumber);
            point.SecondBevelAngle = DstvText.OptionalNumber(fields, first + 5, "bevel angle", lineNumber);
            point.SecondBevelDepth = DstvText.OptionalNumber(fields, first + 6, "bevel depth", lineNumber);
            return point;
        }

        /// <summary>
        /// The lines of the contour; with bevels, every line holds the two bevels.
        /// </summary>
        internal IEnumerable<string> ToLines(bool withBevels)
        {
            for (int i = 0; i < mPoints.Count; i++)
            {
                DstvContourPoint point = mPoints[i];
                StringBuilder line = new StringBuilder();
                line.Append("  ").Append(i == 0 ? Face : ' ').Append(' ');
                line.Append(DstvText.Coordinate(point.X, point.Reference));
                line.Append(DstvText.Number(point.Y));
                line.Append(DstvText.Number(point.Radius));
                if (withBevels)
                {
                    line.Append(DstvText.Number(point.FirstBevelAngle));
                    line.Append(DstvText.Number(point.FirstBevelDepth));
                    line.Append(DstvText.Number(point.SecondBevelAngle));
                    line.Append(DstvText.Number(point.SecondBevelDepth));
                }
                yield return line.ToString();
            }
        }

        #endregion
    }

    /// <summary>
    /// One point of a DSTV contour, with the radius and bevels of the stretch that ends at it.
    /// </summary>
    [Serializable]
    public class DstvContourPoint
    {
        /// <summary>
        /// X along the piece.
        /// </summary>
        public double X { get; set; }

        /// <summary>
        /// Y across the face, measured from the edge or middle the reference gives.
        /// </summary>
        public double Y { get; set; }

        /// <summary>
        /// The dimension reference of Y: o (top edge), u (bottom edge), m (middle), or '\0' for
        /// none.
        /// </summary>
        public char Reference { get; set; }

        /// <summary>
        /// The radius of the arc from the point before to this one: above 0 anticlockwise, below 0
        /// clockwise; 0 for a straight stretch.
        /// </summary>
        public double Radius { get; set; }

        /// <summary>
        /// The angle in degrees of the first bevel of the stretch; 0 for none.
        /// </summary>
        public double FirstBevelAngle { get; set; }

        /// <summary>
        /// The depth of the first bevel.
        /// </summary>
        public double FirstBevelDepth { get; set; }

        /// <summary>
        /// The angle in degrees of the second bevel of the stretch; 0 for none.
        /// </summary>
        public double SecondBevelAngle { get; set; }

        /// <summary>
        /// The depth of the second bevel.
        /// </summary>
        public double SecondBevelDepth { get; set; }

        /// <summary>
        /// True when either bevel has an angle or a depth.
        /// </summary>
        public bool HasBevels
        {
            get { return FirstBevelAngle != 0.0 || FirstBevelDepth != 0.0 || SecondBevelAngle != 0.0 || SecondBevelDepth != 0.0; }
        }
    }
}
