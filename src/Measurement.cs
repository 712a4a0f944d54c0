/*
 * Holds a measurement's start and end points, offset, face and type, and copies them into a new
 * instance.
 */
using TALLENEX.Shared.Geometry;

namespace TALLENEX.Applications.Cam
{
    public class Measurement
    {
        public Vector2 StartPosition;
        public Vector2 EndPosition;
        public double Offset;
        public FaceType Face;
        public MeasurementType Type;

        /// <summary>
        /// MemberwiseClone makes a shallow copy of every field.
        /// </summary>
        public Measurement Clone()
        {
            return ((Measurement)MemberwiseClone());
        }
    }
}
