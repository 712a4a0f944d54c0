/*
 * Holds one bend's axis endpoints, angle and optional radius as settable properties, and can make
 * a shallow copy of itself.
 */
using TALLENEX.Shared.Geometry;
using System.ComponentModel;

namespace TALLENEX.Applications.Cam
{
    public class BendView
    {
        public BendView(PieceView piece, Vector2 bendAxisStart, Vector2 bendAxisEnd, double bendAngle, double? bendRadius)
        {
            this.BendAxisStart = bendAxisStart;
            this.BendAxisEnd = bendAxisEnd;
            this.BendAngle = bendAngle;
            this.BendRadius = bendRadius;
        }

        /// <summary>
        /// Browsable(false) keeps this property and the three below it out of designer property
        /// grids.
        /// </summary>
        [Browsable(false)]
        public Vector2 BendAxisStart { get; set; }

        [Browsable(false)]
        public Vector2 BendAxisEnd { get; set; }

        [Browsable(false)]
        public double BendAngle { get; set; }

        [Browsable(false)]
        public double? BendRadius { get; set; }

        public BendView Clone()
        {
            // MemberwiseClone copies fields shallowly, so any reference-typed value ends up shared
            // with the original.
            BendView clone = (BendView)this.MemberwiseClone();
            return clone;
        }


    }
}
