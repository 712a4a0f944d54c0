using System.Drawing;

namespace TALLENEX.Applications.Cam.Calculator
{
    /// <summary>
    /// One segment of a 2D outline, walked in order, with the merged line it belongs to when
    /// consecutive collinear segments have been merged. PieceView.GetFeatures reads the start of
    /// each merged line as a feature position, once for a run of corner segments, and the end of
    /// the last segment.
    /// </summary>
    public class Segment2DWithLineMerge
    {
        private PointF mEndPoint;
        private object mMergedLines;
        private bool mIsMergedLineCorner;

        /// <summary>
        /// The segment that ends at endPoint. mergedLines is the MergedLineInfo of the line this
        /// segment was merged into, or null when it belongs to none; isMergedLineCorner marks a
        /// segment where two merged lines meet.
        /// </summary>
        public Segment2DWithLineMerge(PointF endPoint, MergedLineInfo mergedLines, bool isMergedLineCorner)
        {
            mEndPoint = endPoint;
            mMergedLines = mergedLines;
            mIsMergedLineCorner = isMergedLineCorner;
        }

        /// <summary>
        /// Where the segment ends.
        /// </summary>
        public PointF EndPoint { get { return mEndPoint; } }

        /// <summary>
        /// The merged line (a MergedLineInfo) this segment belongs to, or null.
        /// </summary>
        public object MergedLines { get { return mMergedLines; } }

        /// <summary>
        /// True when the segment lies at a corner between two merged lines.
        /// </summary>
        public bool IsMergedLineCorner { get { return mIsMergedLineCorner; } }
    }
}
