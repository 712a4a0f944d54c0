// Stand-in for the solid-modelling kernel's BrepSolid (TALLENEX.Shared.Geometry.SolidModel): a
// solid held as its boundary, lump by lump.
namespace TALLENEX.Shared.Geometry.SolidModel
{
    using System.Collections.Generic;

    /// <summary>
    /// A solid described by its boundary: lumps, made of shells, made of faces.
    /// </summary>
    public class BrepSolid
    {
        private List<Lump> mLumps = new List<Lump>();

        /// <summary>
        /// Creates an empty solid.
        /// </summary>
        public BrepSolid()
        {
        }

        /// <summary>
        /// Creates a solid of one lump.
        /// </summary>
        public BrepSolid(Lump lump)
        {
            AddLump(lump);
        }

        public List<Lump> LumpList
        {
            get { return mLumps; }
        }

        /// <summary>
        /// Every face of every shell of every lump, in order. The list is built on each call.
        /// </summary>
        public List<Face> FaceList
        {
            get
            {
                List<Face> faces = new List<Face>();
                foreach (Lump lump in mLumps)
                {
                    foreach (Shell shell in lump.ShellList)
                    {
                        faces.AddRange(shell.FaceList);
                    }
                }
                return faces;
            }
        }

        /// <summary>
        /// Adds a lump; the solid becomes its owner.
        /// </summary>
        public void AddLump(Lump lump)
        {
            lump.Solid = this;
            mLumps.Add(lump);
        }

        /// <summary>
        /// Turns every face over, so the solid's inside becomes its outside: a hole's tool body
        /// then faces into the material round it.
        /// </summary>
        public void ReverseFaces()
        {
            foreach (Face face in FaceList)
            {
                face.Reverse();
            }
        }
    }
}
