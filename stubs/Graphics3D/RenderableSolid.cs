// Stand-in for the 3D renderer's RenderableSolid (TALLENEX.Shared.Graphics3D): a solid turned into
// triangles and edge lines, ready to draw and to pick against.
namespace TALLENEX.Shared.Graphics3D
{
    using System.Collections.Generic;
    using System.Drawing;
    using TALLENEX.Shared.Geometry;
    using TALLENEX.Shared.Geometry.SolidModel;

    /// <summary>
    /// The mesh of a solid: vertices with triangles (three vertex numbers each) for its faces, and
    /// a line list for its edges, where edge i runs from edge vertex 2i to edge vertex 2i + 1.
    /// </summary>
    public class RenderableSolid
    {
        private List<Vector3> mVertices = new List<Vector3>();
        private List<uint> mIndices = new List<uint>();
        private List<Vector3> mEdgeVertices = new List<Vector3>();

        private RenderableSolid()
        {
        }

        /// <summary>
        /// Tessellates a solid. The stand-in keeps no normals, so smoothShading changes nothing.
        /// </summary>
        public static RenderableSolid FromBrepSolid(BrepSolid solid, bool smoothShading)
        {
            RenderableSolid renderable = new RenderableSolid();
            foreach (Face face in solid.FaceList)
            {
                FaceTessellator.Tessellate(face, renderable.mVertices, renderable.mIndices);
            }
            FaceTessellator.AddEdges(solid, renderable.mEdgeVertices);
            return renderable;
        }

        public int NumVertices
        {
            get { return mVertices.Count; }
        }

        public int NumEdgeVertices
        {
            get { return mEdgeVertices.Count; }
        }

        public Vector3 GetVertexPos(uint index)
        {
            return mVertices[(int)index];
        }

        public Vector3 GetEdgeVertex(int index)
        {
            return mEdgeVertices[index];
        }

        /// <summary>
        /// A copy of the triangle list: three vertex numbers per triangle.
        /// </summary>
        public List<uint> GetSafeIndicesList()
        {
            return new List<uint>(mIndices);
        }

        /// <summary>
        /// The box round the mesh after the transform. A mesh with nothing in it gives an empty
        /// box.
        /// </summary>
        public Box GetBoundingBox(Matrix4 transform)
        {
            Box box = new Box();
            foreach (Vector3 v in mVertices)
            {
                Vector3 p = transform * v;
                box.Expand(new Box(p, p));
            }
            foreach (Vector3 v in mEdgeVertices)
            {
                Vector3 p = transform * v;
                box.Expand(new Box(p, p));
            }
            return box;
        }

        /// <summary>
        /// Draws the faces in the fill colour and the edges in the edge colour, after the
        /// transform; Color.Empty leaves that part out.
        /// </summary>
        public void Draw(Matrix4 transform, Color faceColor, Color edgeColor)
        {
            if (faceColor != Color.Empty)
            {
                for (int i = 0; i + 2 < mIndices.Count; i += 3)
                {
                    Render.Impl.SubmitTriangle(transform * mVertices[(int)mIndices[i]], transform * mVertices[(int)mIndices[i + 1]], transform * mVertices[(int)mIndices[i + 2]], faceColor);
                }
            }
            if (edgeColor != Color.Empty)
            {
                for (int i = 0; i + 1 < mEdgeVertices.Count; i += 2)
                {
                    Render.Impl.SubmitLine(transform * mEdgeVertices[i], transform * mEdgeVertices[i + 1], edgeColor);
                }
            }
        }
    }
}
