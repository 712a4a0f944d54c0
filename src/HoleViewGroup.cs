using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;

using TALLENEX.Shared.Geometry;
using TALLENEX.Shared.StruCad;
using TALLENEX.Applications.Cam.Controls;

namespace TALLENEX.Applications.Cam
{
    /// <summary>
    /// A group of identical holes laid out as arrays and gaps from one position on a face. It is
    /// the hole the group is made of (its properties are the template for every hole) plus the
    /// arrays, the axis they follow one another along and how arrays of different size line up.
    /// The hole editor edits it in its property grid; the holes HoleEditTool places from it all
    /// refer to one copy of it through HoleView.Group.
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public class HoleViewGroup : HoleView
    {
        #region Enums

        /// <summary>
        /// Axis the arrays and gaps follow one another along.
        /// </summary>
        public enum ArrayOrderAxis
        {
            XAxis,
            YAxis
        }

        /// <summary>
        /// Side arrays of different width line up on when they follow one another along Y.
        /// </summary>
        public enum HorizontalAlignment
        {
            Left,
            Right
        }

        /// <summary>
        /// Side arrays of different height line up on when they follow one another along X.
        /// </summary>
        public enum VerticalAlignment
        {
            Bottom,
            Top
        }

        #endregion

        #region Defaults

        /// <summary>
        /// Diameter of the first hole of a new hole group; the hole editor keeps the last one
        /// confirmed.
        /// </summary>
        public static double _defaultHoleDiameter = 22.0;

        /// <summary>
        /// Hole spacing along X of a new array; the hole editor keeps the last one confirmed.
        /// </summary>
        public static double _defaultHoleSpacingX = 70.0;

        /// <summary>
        /// Hole spacing along Y of a new array; the hole editor keeps the last one confirmed.
        /// </summary>
        public static double _defaultHoleSpacingY = 70.0;

        #endregion

        #region Fields

        private ArrayOrderAxis mArrayOrderingAxis = ArrayOrderAxis.XAxis;
        private HorizontalAlignment mArrayHorizontalAlignment = HorizontalAlignment.Left;
        private VerticalAlignment mArrayVerticalAlignment = VerticalAlignment.Bottom;
        private HoleArrayCollection mComponents = new HoleArrayCollection();

        #endregion

        /// <summary>
        /// A group with no arrays yet, made of holes like the given one.
        /// </summary>
        public HoleViewGroup(PieceView parent, HoleView hole)
            : base(parent, hole.Face, hole.HoleType, (double)hole.Diameter, hole.Position, hole.SlotLength,
                hole.SlotHeight, hole.SlotAngleRadians, (double)hole.Depth, (double)hole.HeadDiameter, hole.CountersunkBored)
        {
            CounterSunkAngle = hole.CounterSunkAngle;
            Units = hole.Units;
            ImperialPrecision = hole.ImperialPrecision;
        }

        #region Properties

        [Browsable(false)]
        public ArrayOrderAxis ArrayOrderingAxis
        {
            get { return mArrayOrderingAxis; }
            set { mArrayOrderingAxis = value; }
        }

        [Browsable(false)]
        public HorizontalAlignment ArrayHorizontalAlignment
        {
            get { return mArrayHorizontalAlignment; }
            set { mArrayHorizontalAlignment = value; }
        }

        [Browsable(false)]
        public VerticalAlignment ArrayVerticalAlignment
        {
            get { return mArrayVerticalAlignment; }
            set { mArrayVerticalAlignment = value; }
        }

        /// <summary>
        /// The arrays (HoleArray) and gaps (HoleArrayGap) in layout order. Listed for standard
        /// round holes only.
        /// </summary>
        [StandardRoundHole(true)]
        [LocalizedDisplayName("HoleArraysCaption")]
        [LocalizedCategory("HoleArrayPropertiesCaption")]
        [LocalizedDescription("HoleArraysDescriptionCaption")]
        [Editor(typeof(UITypeEditor), typeof(UITypeEditor))]
        [ReadOnly(false)]
        [PropertyOrder(20)]
        public HoleArrayCollection ComponentsCollection
        {
            get { return mComponents; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// A copy with copies of the arrays and gaps, so editing one does not change the other.
        /// Nothing listening to this group's collection listens to the copy's.
        /// </summary>
        public new HoleViewGroup Clone()
        {
            return (HoleViewGroup)CloneHole();
        }

        protected override HoleView CloneHole()
        {
            HoleViewGroup copy = (HoleViewGroup)base.CloneHole();
            copy.mComponents = new HoleArrayCollection();
            foreach (HoleArrayComponent component in mComponents)
            {
                copy.mComponents.Add(component.Clone());
            }
            return copy;
        }

        /// <summary>
        /// Removes every array and gap and puts the ordering axis and alignments back to their
        /// defaults. The collection stays the same object, so whatever listens to it still does.
        /// </summary>
        public void ResetArrays()
        {
            mComponents.Clear();
            mArrayOrderingAxis = ArrayOrderAxis.XAxis;
            mArrayHorizontalAlignment = HorizontalAlignment.Left;
            mArrayVerticalAlignment = VerticalAlignment.Bottom;
        }

        /// <summary>
        /// Box around one hole of the group (see HoleView.GetBoundingRectangleNew), with the
        /// offset from the box's corner to the hole's position: an array's outline is the box
        /// around its hole positions, moved back by the offset and grown by the box's size.
        /// </summary>
        public RectangleF GetBoundingRectangleNew(out Vector2 offset)
        {
            RectangleF bounds = GetBoundingRectangleNew();
            offset = new Vector2(Position.X - bounds.X, Position.Y - bounds.Y);
            return bounds;
        }

        #endregion
    }
}
