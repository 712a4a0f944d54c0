// Stand-in for the solid-modelling kernel's Loop (TALLENEX.Shared.Geometry.SolidModel): a closed
// chain of coedges bounding a face.
namespace TALLENEX.Shared.Geometry.SolidModel
{
    using System.Collections.Generic;

    /// <summary>
    /// A closed chain of coedges, each ending where the next starts. A face's first loop is its
    /// outer boundary and any further loops are holes in it.
    /// </summary>
    public class Loop
    {
        private List<Coedge> mCoedges;

        /// <summary>
        /// Creates a loop from its coedges in order; the loop becomes the owner of each.
        /// </summary>
        public Loop(Coedge[] coedges)
        {
            mCoedges = new List<Coedge>(coedges);
            foreach (Coedge coedge in mCoedges)
            {
                coedge.Loop = this;
            }
        }

        public List<Coedge> CoedgeList
        {
            get { return mCoedges; }
        }

        /// <summary>
        /// The loop as a closed polygon: the start of each coedge and the intermediate points of
        /// its curve, in order, without repeating the first point at the end.
        /// </summary>
        public List<Vector3> GetLoopFacets()
        {
            List<Vector3> facets = new List<Vector3>();
            foreach (Coedge coedge in mCoedges)
            {
                List<Vector3> points = coedge.GetPoints();
                // The last point of each coedge is the first of the next one.
                for (int i = 0; i < points.Count - 1; i++)
                {
                    facets.Add(points[i]);
                }
            }
            return facets;
        }
    }
}
