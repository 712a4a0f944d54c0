// Stand-in for the solid-modelling kernel's Lump (TALLENEX.Shared.Geometry.SolidModel): one
// connected piece of a solid.
namespace TALLENEX.Shared.Geometry.SolidModel
{
    using System.Collections.Generic;

    /// <summary>
    /// One connected piece of material: an outer shell and any void shells inside it.
    /// </summary>
    public class Lump
    {
        private List<Shell> mShells;
        private BrepSolid mSolid;

        /// <summary>
        /// Creates a lump from its shells; the lump becomes the owner of each.
        /// </summary>
        public Lump(Shell[] shells)
        {
            mShells = new List<Shell>(shells);
            foreach (Shell shell in mShells)
            {
                shell.Lump = this;
            }
        }

        public List<Shell> ShellList
        {
            get { return mShells; }
        }

        internal BrepSolid Solid
        {
            get { return mSolid; }
            set { mSolid = value; }
        }
    }
}
