// Stand-in for the 3D renderer's RenderConst (TALLENEX.Shared.Graphics3D): the render-state names
// that drawing code passes to Render.Impl.
namespace TALLENEX.Shared.Graphics3D
{
    /// <summary>
    /// Names of render states, blend modes, primitive kinds and the like.
    /// </summary>
    public static class RenderConst
    {
        /// <summary>
        /// Depth and stencil test settings.
        /// </summary>
        public enum DepthStencilState
        {
            /// <summary>The depth test.</summary>
            DSS_Depth,
            /// <summary>Depth read but not written, without stencil.</summary>
            DepthReadOnlyNoStencil
        }

        /// <summary>
        /// Line drawing settings.
        /// </summary>
        public enum LineDrawState
        {
            /// <summary>Lines follow the pattern set by SetLineStipplePattern.</summary>
            Stipple
        }

        /// <summary>
        /// How drawn colours combine with what is already there.
        /// </summary>
        public enum BlendMode
        {
            /// <summary>Blending off: colours replace what is there.</summary>
            Off,
            /// <summary>Standard blending.</summary>
            BM_NORMAL,
            /// <summary>Colours are multiplied, alpha included.</summary>
            BM_MODULATE,
            /// <summary>Alpha blending for see-through drawing.</summary>
            Transparency
        }

        /// <summary>
        /// What the vertices between BeginPrimitive and EndPrimitive make.
        /// </summary>
        public enum PrimitiveType
        {
            /// <summary>Separate lines, one per pair of vertices.</summary>
            PRMTV_LINES,
            /// <summary>One line through all the vertices in turn.</summary>
            PRMTV_POLYLINE,
            /// <summary>Separate triangles, one per three vertices.</summary>
            PRMTV_TRIANGLES
        }

        /// <summary>
        /// Depth offsets that keep coplanar fills and edges from fighting in the depth buffer.
        /// </summary>
        public enum ZOffset
        {
            /// <summary>Filled faces pushed away from the viewer.</summary>
            PushFilled,
            /// <summary>Edges pushed a second step.</summary>
            PushEdges2,
            /// <summary>Pulled towards the viewer.</summary>
            Negative,
            /// <summary>Drawn where they are.</summary>
            Forward
        }

        /// <summary>
        /// Which triangles are left out by facing.
        /// </summary>
        public enum CullFace
        {
            None,
            BackFace
        }

        /// <summary>
        /// Depth test functions.
        /// </summary>
        public enum Function
        {
            Less,
            Greater,
            /// <summary>Less or equal, with a small allowance.</summary>
            Tolerant
        }

        /// <summary>
        /// Buffers that ClearBuffer clears.
        /// </summary>
        public enum DrawBufferBit
        {
            Depth
        }
    }
}
