using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

using TALLENEX.Shared.Geometry;
using TALLENEX.Shared.StruCad;
using TALLENEX.Shared.Utility;
using TALLENEX.Applications.Cam.Controls;

namespace TALLENEX.Applications.Cam
{
    /// <summary>
    /// A hole, slot or pop mark on one face of a piece, in the coordinates of that face's profile
    /// view (X along the piece, Y up across the face). It holds the hole's state and its geometry
    /// rules (slot end, centre, outline, picking and clashes); ProfileView draws it and
    /// PieceView writes it out. It is also the object the hole property grids edit, so its
    /// properties carry the hole-kind attributes that decide for which kind of hole they are
    /// listed.
    /// </summary>
    /// <remarks>
    /// A slot runs SlotLength from Position along SlotAngleRadians (its local X axis) to
    /// SlotEndPosition; a slot height H widens it to the side opposite its local Y axis, so the
    /// four corner circles of a round slot sit at Position, SlotEndPosition and both moved by
    /// (H sin a, -H cos a). A square hole is placed by its centre, or by its top left corner when
    /// DSTV square holes use that origin.
    /// </remarks>
    [TypeConverter(typeof(PropertySorter))]
    public class HoleView : ISelectable, IUnitsProvider
    {
        #region Constants

        /// <summary>
        /// Size that ProfileView draws a pop mark's symbol at; a pop mark has no diameter, so this
        /// is the size it is picked and bounded by.
        /// </summary>
        public const double PopMarkSymbolSize = 14.0;

        /// <summary>
        /// Included angle of a countersink until one is given (DSTV holes set their own).
        /// </summary>
        public const double DefaultCounterSunkAngle = 90.0;

        /// <summary>
        /// Holes whose outlines overlap by less than this only touch and do not clash.
        /// </summary>
        private const double ClashTolerance = 1e-6;

        #endregion

        #region Fields

        private PieceView mParentPiece;
        private FaceType mFace;
        private HoleType mHoleType;
        private double mDiameter;
        private Vector2 mPosition;
        private double mSlotLength;
        private double mSlotHeight;
        private double mSlotAngleRadians;
        private double mDepth;
        private double mHeadDiameter;
        private bool mCountersunkBored;
        private double mCounterSunkAngle = DefaultCounterSunkAngle;

        private bool mSelected = false;
        private bool mRearSelected = false;
        private bool mSelectedArray = false;
        private bool mWasSelectedDueToGrouping = false;
        private HoleViewGroup mGroup = null;

        private UnitsOfMeasurement mUnits;
        private int mImperialPrecision = 16;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates a hole on a face of the piece.
        /// </summary>
        /// <param name="parent">Piece the hole belongs to; units and precision are taken from it.</param>
        /// <param name="face">Face the hole is on.</param>
        /// <param name="type">Kind of hole.</param>
        /// <param name="diameter">Diameter, or the side of a square hole.</param>
        /// <param name="position">Position on the face: centre of a round hole, start of a slot.</param>
        /// <param name="slotLength">Length from the slot start to the slot end.</param>
        /// <param name="slotHeight">Width of a slot across its length (0 for a plain slot).</param>
        /// <param name="slotAngleRadians">Direction of the slot from the face's X axis.</param>
        /// <param name="depth">Depth of a blind hole or of a countersink.</param>
        /// <param name="headDiameter">Diameter of a countersink at the surface.</param>
        /// <param name="countersunkBored">True for a counterbore (a flat-bottomed head).</param>
        public HoleView(PieceView parent, FaceType face, HoleType type, double diameter, Vector2 position,
            double slotLength, double slotHeight, double slotAngleRadians, double depth, double headDiameter,
            bool countersunkBored)
        {
            mParentPiece = parent;
            mFace = face;
            mHoleType = type;
            mDiameter = diameter;
            mPosition = position;
            mSlotLength = slotLength;
            mSlotHeight = slotHeight;
            mSlotAngleRadians = slotAngleRadians;
            mDepth = depth;
            mHeadDiameter = headDiameter;
            mCountersunkBored = countersunkBored;

            if (parent != null)
            {
                mUnits = parent.Units;
                mImperialPrecision = parent.ImperialPrecision;
            }
        }

        #endregion

        #region Hole properties

        [StandardRoundHole(true)]
        [StandardSquareHole(true)]
        [CountersunkHole(true)]
        [BlindHole(true)]
        [SlotRound(true)]
        [SlotSquare(true)]
        [LocalizedDisplayName("FaceCaption")]
        [LocalizedCategory("HolePropertiesCaption")]
        [LocalizedDescription("FaceDescriptionCaption")]
        [ReadOnly(true)]
        [PropertyOrder(0)]
        public FaceType Face
        {
            get { return mFace; }
            set { mFace = value; }
        }

        [StandardRoundHole(true)]
        [StandardSquareHole(true)]
        [CountersunkHole(true)]
        [BlindHole(true)]
        [SlotRound(true)]
        [SlotSquare(true)]
        [LocalizedDisplayName("HoleTypeCaption")]
        [LocalizedCategory("HolePropertiesCaption")]
        [LocalizedDescription("HoleTypeDescriptionCaption")]
        [RefreshProperties(RefreshProperties.All)]
        [ReadOnly(false)]
        [PropertyOrder(1)]
        public HoleType HoleType
        {
            get { return mHoleType; }
            set { mHoleType = value; }
        }

        /// <summary>
        /// Diameter of a round hole or slot, side of a square hole. A square slot is sized by its
        /// length and height only.
        /// </summary>
        [StandardRoundHole(true)]
        [StandardSquareHole(true)]
        [CountersunkHole(true)]
        [BlindHole(true)]
        [SlotRound(true)]
        [LocalizedDisplayName("DiameterCaption")]
        [LocalizedCategory("HolePropertiesCaption")]
        [LocalizedDescription("DiameterDescriptionCaption")]
        [ReadOnly(false)]
        [PropertyOrder(2)]
        public Length Diameter
        {
            get { return (Length)mDiameter; }
            set { mDiameter = (double)value; }
        }

        [StandardRoundHole(true)]
        [StandardSquareHole(true)]
        [CountersunkHole(true)]
        [BlindHole(true)]
        [SlotRound(true)]
        [SlotSquare(true)]
        [LocalizedDisplayName("PositionXCaption")]
        [LocalizedCategory("HolePropertiesCaption")]
        [LocalizedDescription("PositionXDescriptionCaption")]
        [ReadOnly(false)]
        [PropertyOrder(3)]
        public Length PositionX
        {
            get { return (Length)mPosition.X; }
            set { mPosition.X = (double)value; }
        }

        /// <summary>
        /// Carries its own ReadOnly attribute: CreateHoleView locks and unlocks it through that
        /// attribute while the holes are centred across the face.
        /// </summary>
        [StandardRoundHole(true)]
        [StandardSquareHole(true)]
        [CountersunkHole(true)]
        [BlindHole(true)]
        [SlotRound(true)]
        [SlotSquare(true)]
        [LocalizedDisplayName("PositionYCaption")]
        [LocalizedCategory("HolePropertiesCaption")]
        [LocalizedDescription("PositionYDescriptionCaption")]
        [ReadOnly(false)]
        [PropertyOrder(4)]
        public Length PositionY
        {
            get { return (Length)mPosition.Y; }
            set { mPosition.Y = (double)value; }
        }

        [SlotRound(true)]
        [SlotSquare(true)]
        [LocalizedDisplayName("SlotLengthCaption")]
        [LocalizedCategory("HolePropertiesCaption")]
        [LocalizedDescription("SlotLengthDescriptionCaption")]
        [TypeConverter(typeof(CustomDoubleConverter))]
        [ReadOnly(false)]
        [PropertyOrder(5)]
        public double SlotLength
        {
            get { return mSlotLength; }
            set { mSlotLength = value; }
        }

        /// <summary>
        /// Width of the slot across its length, beyond the diameter of a round slot. The sign says
        /// to which side it grows; a hole seen from the rear face has it negated.
        /// </summary>
        [SlotRound(true)]
        [SlotSquare(true)]
        [LocalizedDisplayName("SlotHeightCaption")]
        [LocalizedCategory("HolePropertiesCaption")]
        [LocalizedDescription("SlotHeightDescriptionCaption")]
        [TypeConverter(typeof(CustomDoubleConverter))]
        [ReadOnly(false)]
        [PropertyOrder(6)]
        public double SlotHeight
        {
            get { return mSlotHeight; }
            set { mSlotHeight = value; }
        }

        /// <summary>
        /// Slot direction in degrees, counter-clockwise from the face's X axis.
        /// </summary>
        [SlotRound(true)]
        [SlotSquare(true)]
        [LocalizedDisplayName("SlotAngleCaption")]
        [LocalizedCategory("HolePropertiesCaption")]
        [LocalizedDescription("SlotAngleDescriptionCaption")]
        [TypeConverter(typeof(CustomDoubleConverter))]
        [ReadOnly(false)]
        [PropertyOrder(7)]
        public double SlotAngleDegrees
        {
            get { return mSlotAngleRadians * 180.0 / Math.PI; }
            set { mSlotAngleRadians = value * Math.PI / 180.0; }
        }

        [Browsable(false)]
        public double SlotAngleRadians
        {
            get { return mSlotAngleRadians; }
            set { mSlotAngleRadians = value; }
        }

        /// <summary>
        /// Depth of a blind hole, or of the head of a countersunk or counterbored hole.
        /// </summary>
        [CountersunkHole(true)]
        [BlindHole(true)]
        [LocalizedDisplayName("DepthCaption")]
        [LocalizedCategory("HolePropertiesCaption")]
        [LocalizedDescription("DepthDescriptionCaption")]
        [ReadOnly(false)]
        [PropertyOrder(8)]
        public Length Depth
        {
            get { return (Length)mDepth; }
            set { mDepth = (double)value; }
        }

        [CountersunkHole(true)]
        [LocalizedDisplayName("HeadDiameterCaption")]
        [LocalizedCategory("HolePropertiesCaption")]
        [LocalizedDescription("HeadDiameterDescriptionCaption")]
        [ReadOnly(false)]
        [PropertyOrder(9)]
        public Length HeadDiameter
        {
            get { return (Length)mHeadDiameter; }
            set { mHeadDiameter = (double)value; }
        }

        /// <summary>
        /// Included angle of the countersink cone in degrees; 0 with CountersunkBored for a
        /// counterbore.
        /// </summary>
        [CountersunkHole(true)]
        [LocalizedDisplayName("CounterSunkAngleCaption")]
        [LocalizedCategory("HolePropertiesCaption")]
        [LocalizedDescription("CounterSunkAngleDescriptionCaption")]
        [TypeConverter(typeof(CustomDoubleConverter))]
        [ReadOnly(false)]
        [PropertyOrder(10)]
        public double CounterSunkAngle
        {
            get { return mCounterSunkAngle; }
            set { mCounterSunkAngle = value; }
        }

        [CountersunkHole(true)]
        [LocalizedDisplayName("CountersunkBoredCaption")]
        [LocalizedCategory("HolePropertiesCaption")]
        [LocalizedDescription("CountersunkBoredDescriptionCaption")]
        [TypeConverter(typeof(YesNoLocalizedBooleanTypeConverter))]
        [ReadOnly(false)]
        [PropertyOrder(11)]
        public bool CountersunkBored
        {
            get { return mCountersunkBored; }
            set { mCountersunkBored = value; }
        }

        #endregion

        #region Positions

        /// <summary>
        /// Position on the face: centre of a round hole, start circle of a slot, centre (or top
        /// left corner) of a square hole. Moving it moves the slot end with it.
        /// </summary>
        [Browsable(false)]
        public Vector2 Position
        {
            get { return mPosition; }
            set { mPosition = value; }
        }

        /// <summary>
        /// Far end of the slot: Position plus SlotLength along the slot angle. Setting it keeps
        /// Position and takes the slot length and angle from the new end; an end on Position
        /// leaves the angle as it was.
        /// </summary>
        [Browsable(false)]
        public Vector2 SlotEndPosition
        {
            get { return mPosition + SlotXVector; }
            set
            {
                double dx = value.X - mPosition.X;
                double dy = value.Y - mPosition.Y;
                mSlotLength = Math.Sqrt(dx * dx + dy * dy);
                if (mSlotLength > 0.0)
                {
                    mSlotAngleRadians = Math.Atan2(dy, dx);
                }
            }
        }

        /// <summary>
        /// From Position along the slot to its end: SlotLength in the slot direction.
        /// </summary>
        [Browsable(false)]
        public Vector2 SlotXVector
        {
            get { return new Vector2(mSlotLength * Math.Cos(mSlotAngleRadians), mSlotLength * Math.Sin(mSlotAngleRadians)); }
        }

        /// <summary>
        /// From Position to the centre of the hole the drill starts on: half the slot height
        /// across a slot, half the side of a square hole placed by its top left corner, nothing
        /// for other holes. Added to the slot end it gives the centre the slot ends on.
        /// </summary>
        [Browsable(false)]
        public Vector2 VectorFromPosToCentre
        {
            get
            {
                if (IsSlot)
                {
                    return SlotHeightVector * 0.5;
                }
                if (mHoleType == HoleType.Square && SquareHolesPlacedByCorner)
                {
                    return new Vector2(mDiameter * 0.5, -mDiameter * 0.5);
                }
                return Vector2.Zero;
            }
        }

        /// <summary>
        /// Centre of the hole's outline; the middle of a slot, which ProfileView draws around it.
        /// </summary>
        [Browsable(false)]
        public Vector2 CentrePos
        {
            get
            {
                Vector2 centre = mPosition + VectorFromPosToCentre;
                if (IsSlot)
                {
                    centre += SlotXVector * 0.5;
                }
                return centre;
            }
        }

        /// <summary>
        /// Position as written out (and listed in the holes grid): the faces that PieceView
        /// flips for output have Y measured from the other edge. The mapping is its own inverse,
        /// so an output position assigned to Position gives back the position on the face.
        /// </summary>
        [Browsable(false)]
        public Vector2 OutputPosition
        {
            get { return ToOutputPosition(mPosition); }
        }

        /// <summary>
        /// Slot end as written out, mapped as OutputPosition.
        /// </summary>
        [Browsable(false)]
        public Vector2 SlotEndOutputPosition
        {
            get { return ToOutputPosition(SlotEndPosition); }
        }

        /// <summary>
        /// Slot angle in degrees as written out: negated on faces flipped for output.
        /// </summary>
        [Browsable(false)]
        public double OutputSlotAngle
        {
            get
            {
                double profileHeight;
                return FlipsForOutput(out profileHeight) ? -SlotAngleDegrees : SlotAngleDegrees;
            }
            set
            {
                double profileHeight;
                SlotAngleDegrees = FlipsForOutput(out profileHeight) ? -value : value;
            }
        }

        #endregion

        #region Selection and grouping

        [Browsable(false)]
        public bool Selected
        {
            get { return mSelected; }
            set { mSelected = value; }
        }

        /// <summary>
        /// Selected where it is seen through from the face that shares its plate.
        /// </summary>
        [Browsable(false)]
        public bool RearSelected
        {
            get { return mRearSelected; }
            set { mRearSelected = value; }
        }

        /// <summary>
        /// In the array picked in the hole editor, or picked itself; other selected holes are
        /// drawn as partly selected.
        /// </summary>
        [Browsable(false)]
        public bool SelectedArray
        {
            get { return mSelectedArray; }
            set { mSelectedArray = value; }
        }

        /// <summary>
        /// Selected only because another hole of its group was picked.
        /// </summary>
        [Browsable(false)]
        public bool WasSelectedDueToGrouping
        {
            get { return mWasSelectedDueToGrouping; }
            set { mWasSelectedDueToGrouping = value; }
        }

        /// <summary>
        /// Hole group (array layout) the hole was placed with, or null. Holes of one group share
        /// the same HoleViewGroup object.
        /// </summary>
        [Browsable(false)]
        public HoleViewGroup Group
        {
            get { return mGroup; }
            set { mGroup = value; }
        }

        [Browsable(false)]
        public PieceView ParentPiece
        {
            get { return mParentPiece; }
        }

        [Browsable(false)]
        public bool IsMovable
        {
            get { return true; }
        }

        #endregion

        #region IUnitsProvider Members

        /// <summary>
        /// Units the property grid shows lengths in.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UnitsOfMeasurement Units
        {
            get { return mUnits; }
            set { mUnits = value; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int ImperialPrecision
        {
            get { return mImperialPrecision; }
            set { mImperialPrecision = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Head diameter of a countersink cone with the given included angle (degrees) and depth
        /// on a hole of the given diameter: a 22 hole sunk 5 deep at 90 degrees gives 32.
        /// </summary>
        public static double CalculateCountersunkHeadDiameterFromDepthAndAngle(double depth, double diameter, double angle)
        {
            return diameter + 2.0 * depth * Math.Tan(angle * Math.PI / 360.0);
        }

        /// <summary>
        /// A copy with the same state, selection and group (the group object itself is shared;
        /// PieceState maps it to a clone of its own).
        /// </summary>
        public HoleView Clone()
        {
            return CloneHole();
        }

        /// <summary>
        /// Copies the hole; HoleViewGroup also copies its arrays.
        /// </summary>
        protected virtual HoleView CloneHole()
        {
            return (HoleView)MemberwiseClone();
        }

        public Vector2 GetGlobalPosition()
        {
            return mParentPiece.ConvertProfilePointToGlobalPoint(mFace, mPosition);
        }

        /// <summary>
        /// Box around the hole as ProfileView draws it (the symbol of a pop mark), in face
        /// coordinates; Y is the lowest edge.
        /// </summary>
        public RectangleF GetBoundingRectangle()
        {
            return GetBounds(GetOutlineCorners(), GetOutlineRadius(false));
        }

        /// <summary>
        /// Box around what the hole takes of the surface: as GetBoundingRectangle, but a
        /// countersunk hole counts with its head. The hole editor tests placed holes against each
        /// other with it and outlines arrays with it.
        /// </summary>
        public RectangleF GetBoundingRectangleNew()
        {
            return GetBounds(GetOutlineCorners(), GetOutlineRadius(true));
        }

        /// <summary>
        /// True when the point (face coordinates) lies on the hole.
        /// </summary>
        public bool Intersects(PointF point)
        {
            Vector2[] pointPolygon = new Vector2[] { new Vector2(point.X, point.Y) };
            return PolygonDistance(GetOutlineCorners(), pointPolygon) <= GetOutlineRadius(false);
        }

        /// <summary>
        /// True when the hole touches the rectangle (face coordinates, either corner first).
        /// </summary>
        public bool Intersects(RectangleF rectangle)
        {
            return PolygonDistance(GetOutlineCorners(), RectangleCorners(rectangle)) <= GetOutlineRadius(false);
        }

        /// <summary>
        /// True when the whole hole lies inside the rectangle (face coordinates, either corner
        /// first).
        /// </summary>
        public bool ContainedBy(RectangleF rectangle)
        {
            RectangleF bounds = GetBoundingRectangle();
            double left = Math.Min(rectangle.Left, rectangle.Right);
            double right = Math.Max(rectangle.Left, rectangle.Right);
            double bottom = Math.Min(rectangle.Top, rectangle.Bottom);
            double top = Math.Max(rectangle.Top, rectangle.Bottom);

            return bounds.Left >= left && bounds.Right <= right && bounds.Top >= bottom && bounds.Bottom <= top;
        }

        /// <summary>
        /// A hole clashes when it is too near an edge of its face (ProfileView's test, from the
        /// piece's DistanceFromEdgeCoefficient) or when it overlaps another hole on the same face.
        /// Pop marks only mark the surface and clash with no hole. A hole of no piece never
        /// clashes.
        /// </summary>
        public bool IsClashing()
        {
            if (mParentPiece == null)
            {
                return false;
            }

            ProfileView profileView = mParentPiece.GetProfileView(mFace);
            if (profileView != null && profileView.HoleIsClashing(this))
            {
                return true;
            }

            if (mHoleType == HoleType.PopMark)
            {
                return false;
            }

            foreach (HoleView other in mParentPiece.Holes)
            {
                if (other != this && other.Face == mFace && other.HoleType != HoleType.PopMark && Overlaps(other))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// True when the surface outlines of the two holes overlap; holes that only touch do not.
        /// </summary>
        private bool Overlaps(HoleView other)
        {
            double gap = PolygonDistance(GetOutlineCorners(), other.GetOutlineCorners());
            return gap < GetOutlineRadius(true) + other.GetOutlineRadius(true) - ClashTolerance;
        }

        #endregion

        #region Geometry helpers

        private bool IsSlot
        {
            get { return mHoleType == HoleType.Slot || mHoleType == HoleType.SquareSlot; }
        }

        /// <summary>
        /// From one side of a slot to the other: SlotHeight at right angles to the slot, towards
        /// the side ProfileView draws it on.
        /// </summary>
        private Vector2 SlotHeightVector
        {
            get { return new Vector2(mSlotHeight * Math.Sin(mSlotAngleRadians), -mSlotHeight * Math.Cos(mSlotAngleRadians)); }
        }

        /// <summary>
        /// True when DSTV square holes are placed by their top left corner.
        /// </summary>
        private static bool SquareHolesPlacedByCorner
        {
            get { return TALLENEX.DSTV.DstvHole.SquareOrigin == TALLENEX.DSTV.DstvHoleSettings.SquareHoleOrigin.TopLeft; }
        }

        /// <summary>
        /// True, with the height of the face, when PieceView writes this face's holes with Y
        /// measured from the other edge.
        /// </summary>
        private bool FlipsForOutput(out double profileHeight)
        {
            profileHeight = 0.0;
            if (mParentPiece == null || !mParentPiece.FlipHoleVertically(mFace))
            {
                return false;
            }

            ProfileView profileView = mParentPiece.GetProfileView(mFace);
            if (profileView == null)
            {
                return false;
            }

            profileHeight = profileView.ProfileSize.Y;
            return true;
        }

        private Vector2 ToOutputPosition(Vector2 position)
        {
            double profileHeight;
            if (FlipsForOutput(out profileHeight))
            {
                return new Vector2(position.X, profileHeight - position.Y);
            }
            return position;
        }

        /// <summary>
        /// The hole's outline is these corners (one point for a round hole) widened by
        /// GetOutlineRadius: a slot is the parallelogram swept by its corner circles, a square
        /// hole or square slot is its own corners.
        /// </summary>
        private Vector2[] GetOutlineCorners()
        {
            if (IsSlot)
            {
                Vector2 along = SlotXVector;
                Vector2 across = SlotHeightVector;
                return new Vector2[] { mPosition, mPosition + along, mPosition + along + across, mPosition + across };
            }

            if (mHoleType == HoleType.Square)
            {
                Vector2 centre = CentrePos;
                double half = mDiameter * 0.5;
                return new Vector2[]
                {
                    new Vector2(centre.X - half, centre.Y - half),
                    new Vector2(centre.X + half, centre.Y - half),
                    new Vector2(centre.X + half, centre.Y + half),
                    new Vector2(centre.X - half, centre.Y + half)
                };
            }

            return new Vector2[] { CentrePos };
        }

        /// <summary>
        /// How far the outline reaches beyond its corners; surface counts a countersink's head.
        /// </summary>
        private double GetOutlineRadius(bool surface)
        {
            switch (mHoleType)
            {
                case HoleType.Square:
                case HoleType.SquareSlot:
                    return 0.0;

                case HoleType.PopMark:
                    return PopMarkSymbolSize * 0.5;

                case HoleType.CounterSunk:
                    return 0.5 * (surface ? Math.Max(mDiameter, mHeadDiameter) : mDiameter);

                default:
                    return 0.5 * mDiameter;
            }
        }

        private static RectangleF GetBounds(Vector2[] corners, double radius)
        {
            double minX = corners[0].X;
            double maxX = corners[0].X;
            double minY = corners[0].Y;
            double maxY = corners[0].Y;
            for (int i = 1; i < corners.Length; i++)
            {
                minX = Math.Min(minX, corners[i].X);
                maxX = Math.Max(maxX, corners[i].X);
                minY = Math.Min(minY, corners[i].Y);
                maxY = Math.Max(maxY, corners[i].Y);
            }

            return new RectangleF((float)(minX - radius), (float)(minY - radius),
                (float)(maxX - minX + 2.0 * radius), (float)(maxY - minY + 2.0 * radius));
        }

        private static Vector2[] RectangleCorners(RectangleF rectangle)
        {
            return new Vector2[]
            {
                new Vector2(rectangle.Left, rectangle.Top),
                new Vector2(rectangle.Right, rectangle.Top),
                new Vector2(rectangle.Right, rectangle.Bottom),
                new Vector2(rectangle.Left, rectangle.Bottom)
            };
        }

        /// <summary>
        /// Shortest distance between two convex polygons (a single point or a segment are
        /// polygons too); 0 when they overlap.
        /// </summary>
        private static double PolygonDistance(Vector2[] a, Vector2[] b)
        {
            if (ContainsPoint(a, b[0]) || ContainsPoint(b, a[0]))
            {
                return 0.0;
            }

            List<Vector2[]> edgesA = Edges(a);
            List<Vector2[]> edgesB = Edges(b);
            double distance = double.MaxValue;
            foreach (Vector2[] edgeA in edgesA)
            {
                foreach (Vector2[] edgeB in edgesB)
                {
                    if (SegmentsIntersect(edgeA[0], edgeA[1], edgeB[0], edgeB[1]))
                    {
                        return 0.0;
                    }
                    distance = Math.Min(distance, PointSegmentDistance(edgeA[0], edgeB[0], edgeB[1]));
                    distance = Math.Min(distance, PointSegmentDistance(edgeA[1], edgeB[0], edgeB[1]));
                    distance = Math.Min(distance, PointSegmentDistance(edgeB[0], edgeA[0], edgeA[1]));
                    distance = Math.Min(distance, PointSegmentDistance(edgeB[1], edgeA[0], edgeA[1]));
                }
            }
            return distance;
        }

        private static List<Vector2[]> Edges(Vector2[] polygon)
        {
            List<Vector2[]> edges = new List<Vector2[]>();
            if (polygon.Length == 1)
            {
                edges.Add(new Vector2[] { polygon[0], polygon[0] });
            }
            else if (polygon.Length == 2)
            {
                edges.Add(new Vector2[] { polygon[0], polygon[1] });
            }
            else
            {
                for (int i = 0; i < polygon.Length; i++)
                {
                    edges.Add(new Vector2[] { polygon[i], polygon[(i + 1) % polygon.Length] });
                }
            }
            return edges;
        }

        /// <summary>
        /// True when the point lies inside or on a convex polygon of three or more corners, in
        /// either winding. A polygon with no area (a slot with no height) contains nothing; its
        /// edges alone decide.
        /// </summary>
        private static bool ContainsPoint(Vector2[] polygon, Vector2 point)
        {
            if (polygon.Length < 3)
            {
                return false;
            }

            double twiceArea = 0.0;
            for (int i = 1; i < polygon.Length - 1; i++)
            {
                twiceArea += Cross(polygon[0], polygon[i], polygon[i + 1]);
            }
            if (Math.Abs(twiceArea) < ClashTolerance)
            {
                return false;
            }

            bool anyPositive = false;
            bool anyNegative = false;
            for (int i = 0; i < polygon.Length; i++)
            {
                double cross = Cross(polygon[i], polygon[(i + 1) % polygon.Length], point);
                anyPositive |= cross > 0.0;
                anyNegative |= cross < 0.0;
            }
            return !(anyPositive && anyNegative);
        }

        /// <summary>
        /// Cross product of (b - a) and (c - a): positive when c is to the left of a to b.
        /// </summary>
        private static double Cross(Vector2 a, Vector2 b, Vector2 c)
        {
            return (b.X - a.X) * (c.Y - a.Y) - (b.Y - a.Y) * (c.X - a.X);
        }

        private static bool SegmentsIntersect(Vector2 a, Vector2 b, Vector2 c, Vector2 d)
        {
            double d1 = Cross(c, d, a);
            double d2 = Cross(c, d, b);
            double d3 = Cross(a, b, c);
            double d4 = Cross(a, b, d);

            return ((d1 > 0.0 && d2 < 0.0) || (d1 < 0.0 && d2 > 0.0)) &&
                   ((d3 > 0.0 && d4 < 0.0) || (d3 < 0.0 && d4 > 0.0));
        }

        private static double PointSegmentDistance(Vector2 point, Vector2 start, Vector2 end)
        {
            double dx = end.X - start.X;
            double dy = end.Y - start.Y;
            double lengthSquared = dx * dx + dy * dy;
            double t = 0.0;
            if (lengthSquared > 0.0)
            {
                t = ((point.X - start.X) * dx + (point.Y - start.Y) * dy) / lengthSquared;
                t = Math.Max(0.0, Math.Min(1.0, t));
            }

            double nearestX = start.X + t * dx - point.X;
            double nearestY = start.Y + t * dy - point.Y;
            return Math.Sqrt(nearestX * nearestX + nearestY * nearestY);
        }

        #endregion
    }
}
