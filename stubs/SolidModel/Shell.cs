// Stand-in for the solid-modelling kernel's Shell (TALLENEX.Shared.Geometry.SolidModel): a closed
// set of faces.
namespace TALLENEX.Shared.Geometry.SolidModel
{
    using System.Collections.Generic;

    /// <summary>
    /// A connected set of faces closing off a volume, or a void inside one.
    /// </summary>
    public class Shell
    {
        private List<Face> mFaces;
        private Lump mLump;

        /// <summary>
        /// Creates a shell from its faces; the shell becomes the owner of each.
        /// </summary>
        public Shell(Face[] faces)
        {
            mFaces = new List<Face>(faces);
            foreach (Face face in mFaces)
            {
                face.Shell = this;
            }
        }

        public List<Face> FaceList
        {
            get { return mFaces; }
        }

        internal Lump Lump
        {
            get { return mLump; }
            set { mLump = value; }
        }
    }
}
