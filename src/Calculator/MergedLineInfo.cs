using System.Drawing;

namespace TALLENEX.Applications.Cam.Calculator
{
    /// <summary>
    /// One straight line made by merging consecutive collinear segments of an outline, from the
    /// start of the first merged segment to the end of the last.
    /// </summary>
    public class MergedLineInfo
    {
        private PointF mStartPoint;
        private PointF mEndPoint;

        public MergedLineInfo(PointF startPoint, PointF endPoint)
        {
            mStartPoint = startPoint;
            mEndPoint = endPoint;
        }

        /// <summary>
        /// Where the merged line begins.
        /// </summary>
        public PointF StartPoint { get { return mStartPoint; } }

        /// <summary>
        /// Where the merged line ends.
        /// </summary>
        public PointF EndPoint { get { return mEndPoint; } }
    }
}
