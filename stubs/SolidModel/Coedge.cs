// Stand-in for the solid-modelling kernel's Coedge (TALLENEX.Shared.Geometry.SolidModel): the use
// of an edge by one loop, in one direction.
namespace TALLENEX.Shared.Geometry.SolidModel
{
    /// <summary>
    /// One loop's use of an edge. Two faces that share an edge each have a coedge on it, normally
    /// running in opposite directions.
    /// </summary>
    public class Coedge
    {
        /// <summary>
        /// Whether the coedge runs the same way as its edge or against it.
        /// </summary>
        public enum Direction
        {
            Forward,
            Reversed
        }

        private Loop mLoop;
        private Edge mEdge;
        private Direction mOrientation;

        /// <summary>
        /// Creates a coedge on an edge. The owning loop may be null; the Loop that takes the coedge
        /// then becomes its owner.
        /// </summary>
        public Coedge(Loop loop, Edge edge, Direction direction)
        {
            mLoop = loop;
            mEdge = edge;
            mOrientation = direction;
        }

        /// <summary>
        /// The loop this coedge belongs to.
        /// </summary>
        internal Loop Loop
        {
            get { return mLoop; }
            set { mLoop = value; }
        }

        internal Edge Edge
        {
            get { return mEdge; }
        }

        public Direction Orientation
        {
            get { return mOrientation; }
        }

        /// <summary>
        /// The vertex the coedge starts from, taking its direction into account.
        /// </summary>
        public Vertex StartVertex
        {
            get { return mOrientation == Direction.Forward ? mEdge.StartVertex : mEdge.EndVertex; }
        }

        /// <summary>
        /// The vertex the coedge ends at, taking its direction into account.
        /// </summary>
        public Vertex EndVertex
        {
            get { return mOrientation == Direction.Forward ? mEdge.EndVertex : mEdge.StartVertex; }
        }

        /// <summary>
        /// Points along the coedge in its own direction, start and end included.
        /// </summary>
        internal System.Collections.Generic.List<Vector3> GetPoints()
        {
            return mEdge.GetPoints(mOrientation == Direction.Forward);
        }
    }
}
