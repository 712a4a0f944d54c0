namespace TALLENEX.Applications.Cam
{
    public partial class CopeLibrary
    {
        /// <summary>
        /// Indices into SpanVariableNames for the square notch variables: Span_0 is the notch
        /// width along the piece, Span_1_0 the notch height on the coping face and Span_2_0 the
        /// height of the depth-axis notch on the other face. The values are the same indices the
        /// rathole and centre notch delegates use as plain numbers (a, b, c).
        /// </summary>
        public enum eCopeVarNameSpan
        {
            Span_0 = 0,
            Span_1_0 = 1,
            Span_2_0 = 2
        }

        /// <summary>
        /// Indices into RadiusVariableNames: Radius_0 is the corner radius on the coping face and
        /// Radius_1 the corner radius of the depth-axis notch (r, s).
        /// </summary>
        public enum eCopeVarNameRadius
        {
            Radius_0 = 0,
            Radius_1 = 1
        }
    }
}
