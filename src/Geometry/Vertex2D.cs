/*
 * Wraps a 2D position as a vertex that can be replaced, cloned and printed with its type name.
 */
using TALLENEX.Shared.Geometry;

namespace TALLENEX.Applications.Cam.Geometry
{
    public class Vertex2D
    {
        private Vector2 mPosition;
        private double x;
        private double y;

        public Vertex2D(Vector2 position)
        {
            mPosition = position;
        }

        public Vertex2D(double x, double y)
        {
            // Builds the vector from the coordinates and stores it through the Position setter.
            this.Position = new Vector2(x, y);
        }

        public Vector2 Position
        {
            get { return mPosition; }
            set { mPosition = value; }
        }

        /// <summary>
        /// Assigning Position on either vertex afterwards leaves the other unchanged.
        /// </summary>
        public Vertex2D Clone()
        {
            return new Vertex2D(mPosition);
        }

        public override string ToString()
        {
            return string.Format("{0} ({1})", GetType().Name, mPosition);
        }
    }
}
