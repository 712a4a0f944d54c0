namespace TALLENEX.StruCam
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The outline of a non-standard section, as a list of vertices in the section plane.
    /// </summary>
    [Serializable]
    public class ShapeProfile
    {
        private List<ShapeProfileVertex> mVertices = new List<ShapeProfileVertex>();

        /// <summary>
        /// The vertices of the outline, in order.
        /// </summary>
        public List<ShapeProfileVertex> Vertices
        {
            get { return mVertices; }
        }
    }

    /// <summary>
    /// One vertex of a section outline.
    /// </summary>
    [Serializable]
    public class ShapeProfileVertex
    {
        private double mX;
        private double mY;

        /// <summary>
        /// X in the section plane.
        /// </summary>
        public double X
        {
            get { return mX; }
            set { mX = value; }
        }

        /// <summary>
        /// Y in the section plane.
        /// </summary>
        public double Y
        {
            get { return mY; }
            set { mY = value; }
        }
    }
}
