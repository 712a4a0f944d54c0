/*
 * Models the marks and splits that the CAM application places on the faces of a piece view. A
 * Scribe groups ScribeParts on one face. Each part holds a ScribeContour, optional ScribeText, and
 * a back reference to the scribe, which supplies its face and piece. ScribeData subclasses attach
 * weld or layout GUIDs to a scribe. ChopExtend and the dashing methods rewrite part contours in
 * place or replace parts wholesale. Split holds a list of SplitPoints for a piece, and each Clone
 * method deep-copies its child lists so a copy never shares parts or points with the source.
 */
namespace TALLENEX.Applications.Cam 
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.ComponentModel;

    using TALLENEX.Applications.Cam.Controls;
    using TALLENEX.StruCam;
    using TALLENEX.Shared.Geometry;
    using TALLENEX.Shared.Utility;
        
    /// <summary>
    /// Describes a plate inside a profile as a band between two positions, each with its own
    /// internal face type. Nothing orders the two positions, so Thickness is Second minus First and
    /// is negative if yMin is greater than yMax. For example, yMin 10 and yMax 22 give a thickness
    /// of 12.
    /// </summary>
    public class InternalPlateDef
    {
        /// <summary>
        /// Read through the profile view on every call rather than stored, so it follows any change
        /// to that view's parent.
        /// </summary>
        public PieceView PieceView { get {return mProfileView.ParentPieceView;} }
        public ProfileView ProfileView { get { return mProfileView; } }

        public Pair<double, double> Positions { get { return mPositions; } }
        public double Thickness { get { return mPositions.Second - mPositions.First; } }

        public Pair<InternalFaceType, InternalFaceType> FaceTypes { get { return mFaceTypes; } }

        private ProfileView mProfileView;
        private Pair<InternalFaceType, InternalFaceType> mFaceTypes;
        private Pair<double, double> mPositions;

        public InternalPlateDef(ProfileView profileView, InternalFaceType faceTypeA, double yMin, InternalFaceType faceTypeB, double yMax)
        {
            mProfileView = profileView;
            mFaceTypes = new Pair<InternalFaceType, InternalFaceType>(faceTypeA, faceTypeB);
            mPositions = new Pair<double, double>(yMin, yMax);
        }
    }
        
    /// <summary>
    /// A holder for a list of 2D edges, created empty so callers can add to it without a null
    /// check.
    /// </summary>
    internal class NotchEdgesToAdd
    {
        public List<Geometry.Edge2D> mEdges = new List<Geometry.Edge2D>();
    }

    internal static class FaceTypeFunctions
    {
        /// <summary>
        /// Extension method that swaps each face for its counterpart on the same element: top and
        /// bottom flange swap, and so do web front and web rear. Any other value, including
        /// Unknown, maps to Unknown.
        /// </summary>
        internal static FaceType GetSharedFaceType(this FaceType faceType)
        {
            switch (faceType)
            {
                case FaceType.TopFlange:    return FaceType.BotFlange;
                case FaceType.BotFlange:    return FaceType.TopFlange;
                case FaceType.WebFront:     return FaceType.WebRear;
                case FaceType.WebRear:      return FaceType.WebFront;
                default:                    return FaceType.Unknown;
            }
        }
    }
        
    // this class can handle scribe
    public class Scribe
    {
        /// <summary>
        /// Unknown is the value a scribe holds until the constructor sets its group.
        /// </summary>
        public enum GroupType
        {
            Unknown,
            Default,
            WeldMarking,
            LayoutMarking,
        }

        /// <summary>
        /// Read and written only through TypeOfProfileMark, and defaulted to Punch by the
        /// constructor.
        /// </summary>
        public enum ProfileMarkType
        {
            Punch,
            Powder
        }

        /// <summary>
        /// Has no setter, so the group type is fixed once the constructor runs.
        /// </summary>
        public GroupType    TypeOfGroup { get{ return mGroupType; } }
        public ProfileMarkType TypeOfProfileMark { get { return mProfileMarkType; } set { mProfileMarkType = value; } }
  
        public ScribeData   GroupData { get { return mGroupData; } set { mGroupData = value; } }

        /// <summary>
        /// Reads true if at least one part is selected, and false when there are no parts. Setting
        /// it pushes the same value to every part, and does nothing on an empty list.
        /// </summary>
        public bool         Selected    { get { return mParts.Any(x => x.Selected); } set { mParts.ForEach(x => x.Selected = value); } }
        
        /// <summary>
        /// The setter stores the face and then maps it to the StruCam face through
        /// PieceView.FaceTypeToStruCamFace. It writes the mapped face into every existing part's
        /// contour, so all parts stay on the scribe's face.
        /// </summary>
        public FaceType     Face        { get { return mFace; } set { mFace = value; foreach(var p in mParts) p.Contour.Face = PieceView.FaceTypeToStruCamFace[value]; } }

        /// <summary>
        /// Text of scribe. When setting the value, the text will be set to the first part, or added to a part.
        /// </summary>
        public ScribeText   Text        
        { 
            // Returns the text of the first part, in list order, whose text is non-null and has a
            // non-empty name. It returns null when no part qualifies, including when there are no
            // parts.
            get
            { 
                if (mParts.Count > 0)
                    foreach (var part in mParts)
                        if (part.Text!= null && part.Text.Name != string.Empty)
                            return part.Text;
                return null;
            }
            
            // Every part that already carries named text gets the new value, not just the first. A
            // new text-only part is appended only when no part had named text and the value itself
            // is non-null and named. Assigning null therefore clears all named texts, and on a
            // scribe without text it changes nothing.
            set
            {
                bool found = false;
                foreach (var part in mParts)
                    if (part.Text != null && part.Text.Name != string.Empty)
                    {
                        part.Text = value;
                        found = true;
                    }
                if (!found && value != null && value.Name != string.Empty)
                {
                    // add new text part to scribe
                    ScribePart newPart = new ScribePart(this);
                    newPart.Text = value;
                    mParts.Add(newPart);
                }
            }
        }

        public List<ScribePart> Parts { get { return mParts; } set { mParts = value; } }

        public PieceView ParentPiece { get { return mParentPiece; } }

        /// <summary>
        /// Shared by all parts through ParentPiece. Parts use its OriginalPiece to build contours
        /// and use it for global conversion.
        /// </summary>
        private PieceView   mParentPiece;
        private ProfileMarkType mProfileMarkType;

        private GroupType   mGroupType  = GroupType.Unknown;
        private List<ScribePart> mParts = new List<ScribePart>();
        private FaceType    mFace       = FaceType.Unknown;

        private ScribeData  mGroupData  = null; 

        /// <summary>
        /// Parts start empty; they are added later through Parts or the Text setter.
        /// </summary>
        public Scribe(GroupType groupType, PieceView piece, FaceType faceType, ScribeData data)
        {
            mProfileMarkType = ProfileMarkType.Punch;
            mGroupType      = groupType;
            mParentPiece    = piece;
            mFace           = faceType;
            mGroupData      = data;
        }

        /// <summary>
        /// MemberwiseClone copies the piece reference, enums and face. GroupData and Parts are then
        /// replaced with copies. Each part is cloned with the new scribe as its parent, so the
        /// copy's parts report the copy's face and piece. Without the new list, both scribes would
        /// share and mutate one list.
        /// </summary>
        public Scribe Clone()
        {
            var scribe      = (Scribe)MemberwiseClone();
            scribe.GroupData = mGroupData  == null ? null : mGroupData.Clone();
            scribe.Parts    = new List<ScribePart>();

            foreach (ScribePart part in mParts)
                scribe.Parts.Add(part.Clone(scribe));
            return scribe;
        }

        /// <summary>
        /// Replaces each part with the single-edge parts that
        /// ScribePart.CreatePartsForDashedContour builds, keeping part order. Zero or negative
        /// numDashes leaves the parts untouched. Parts with no edges produce nothing and disappear.
        /// </summary>
        public void CreateDashesInContour(int numDashes, double minLength = 0, bool straightEdgesOnly = true)
        {
            if (numDashes > 0)
            {

                List<ScribePart> dashedParts = new List<ScribePart>();
                foreach (var currentPart in mParts)
                {
                    var dashedScribeParts = currentPart.CreatePartsForDashedContour(numDashes, minLength, straightEdgesOnly);
                    dashedParts.AddRange(dashedScribeParts);
                }
                mParts.Clear();
                mParts.AddRange(dashedParts);
            }
        }
    }

    /// <summary>
    /// Base for the data attached to a scribe; subclasses must return an independent copy from
    /// Clone.
    /// </summary>
    public abstract class ScribeData
    {
        public abstract ScribeData Clone();
        protected ScribeData() {}
    }

    /// <summary>
    /// PropertySorter together with PropertyOrder fixes the order in which these properties are
    /// listed by the type converter.
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public class ScribeWWeldMarkingData : ScribeData
    {
        [PropertyOrder(0)]
        public Scribe.GroupType GroupType { get { return Scribe.GroupType.WeldMarking; } }
        [PropertyOrder(1)]
        public Guid WeldGuid { get { return mWeldGuid; } }
        [PropertyOrder(2)]
        public Guid PrimaryGuid { get { return mPrimaryGuid; } }
        [PropertyOrder(3)]
        public Guid SecondaryGuid { get { return mSecondaryGuid; } }

        /// <summary>
        /// The GUIDs default to Guid.Empty but are always overwritten by the constructor.
        /// </summary>
        private Guid mWeldGuid = Guid.Empty;
        private Guid mPrimaryGuid = Guid.Empty;
        private Guid mSecondaryGuid = Guid.Empty;

        public ScribeWWeldMarkingData(Guid weldGuid, Guid primaryGuid, Guid secondaryGuid)
        {
            mWeldGuid = weldGuid;
            mPrimaryGuid = primaryGuid;
            mSecondaryGuid = secondaryGuid;
        }

        /// <summary>
        /// Builds a new instance from the three GUIDs; since Guid is a value type, the copy shares
        /// nothing with the source.
        /// </summary>
        public override ScribeData Clone()
        {
            ScribeWWeldMarkingData newData  = new ScribeWWeldMarkingData(WeldGuid, PrimaryGuid, SecondaryGuid);
            return newData;
        }
    }

    /// <summary>
    /// Same pattern as the weld marking data, but with only primary and secondary GUIDs and the
    /// layout marking group.
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public class ScribeLayoutMarkingData : ScribeData
    {
        [PropertyOrder(0)]
        public Scribe.GroupType GroupType { get { return Scribe.GroupType.LayoutMarking; } }
        [PropertyOrder(1)]
        public Guid PrimaryGuid { get { return mPrimaryGuid; } }
        [PropertyOrder(2)]
        public Guid SecondaryGuid { get { return mSecondaryGuid; } }

        private Guid mPrimaryGuid = Guid.Empty;
        private Guid mSecondaryGuid = Guid.Empty;

        public ScribeLayoutMarkingData(Guid primaryGuid, Guid secondaryGuid)
        {
            mPrimaryGuid = primaryGuid;
            mSecondaryGuid = secondaryGuid;
        }

        /// <summary>
        /// Returns a fresh instance with the same two GUIDs.
        /// </summary>
        public override ScribeData Clone()
        {
            ScribeLayoutMarkingData newData = new ScribeLayoutMarkingData(PrimaryGuid, SecondaryGuid);
            return newData;
        }
    }

    // holds a set of geometry and information about the scribe marking.
    // each scribe has a collection of scribe parts
    public class ScribePart : ISelectable
    {

        private ScribeContour mContour;
        public ScribeContour Contour { get { return mContour; } set { mContour = value; } }

        /// <summary>
        /// Always true; nothing on a part prevents it from being moved through Position.
        /// </summary>
        public bool IsMovable {get{return true;} }

        private bool mSelected = false;
        public bool Selected { get { return mSelected; } set { mSelected = value; } }

        private ScribeText mText = null;
        public ScribeText Text { get { return mText; } set { mText = value; } }

        /// <summary>
        /// A part has no face of its own; it always reports its parent scribe's current face.
        /// </summary>
        public FaceType Face { get { return mParentScribe.Face; } }
        public Scribe ParentScribe { get { return mParentScribe; } }

        /// <summary>
        /// The getter prefers the position of named text, then the start of the first contour edge,
        /// and otherwise returns Vector2.Zero.
        /// </summary>
        public Vector2 Position
        {
            get 
            {
                if (mText != null && mText.Name != string.Empty)
                    return mText.Position;
                else if (mContour.Edges.Count > 0)
                    return mContour.Edges[0].Start;
                else
                    return Vector2.Zero;
            }
            // The contour is translated so its first edge starts at the new value. Arc centres are
            // moved by the same offset so radii are kept. For example, a first edge starting at
            // (10,5) set to (12,5) shifts every point by (2,0). Named text is placed at the value
            // itself, not shifted by the offset.
            set
            {
                if (mContour.Edges.Count > 0)
                {
                    Vector2 posDif = value - mContour.Edges[0].Start;
                    for (int i = 0; i < mContour.Edges.Count; ++i)
                    {
                        mContour.Edges[i].Start += posDif;
                        mContour.Edges[i].End += posDif;
                        if (mContour.Edges[i].IsArc)
                        {
                            ContourArcEdge arc  = mContour.Edges[i] as ContourArcEdge;
                            arc.Centre += posDif;
                        }
                    }
                }
                if (mText != null && mText.Name != string.Empty)
                    mText.Position = value;
            }
        }
  
        private Scribe mParentScribe;

        /// <summary>
        /// Private so every part is built with a parent scribe, which Face, Position conversion and
        /// the contour all rely on.
        /// </summary>
        private ScribePart() { }   // can only create scribepart with a parent scribe

        /// <summary>
        /// The contour is created on the parent piece's OriginalPiece, on the StruCam face mapped
        /// from the scribe's face, with OuterFace as its dimension reference.
        /// </summary>
        public ScribePart(Scribe parent)
        {
            mParentScribe   = parent;
            Face face = PieceView.FaceTypeToStruCamFace[mParentScribe.Face];
            mContour = new ScribeContour(parent.ParentPiece.OriginalPiece, face, DimensionReference.OuterFace);
        }

        /// <summary>
        /// MemberwiseClone also copies the selected flag. The contour is cloned and the text is
        /// cloned with the new part as owner, so the two parts can be edited independently. The
        /// parent is set to newParent because the copied reference would still point at the old
        /// scribe.
        /// </summary>
        internal ScribePart Clone(Scribe newParent)
        {
            ScribePart newPart  = (ScribePart)MemberwiseClone();
            newPart.mParentScribe = newParent;
            newPart.mContour    = (ScribeContour)mContour.Clone();
            if (mText != null)
            {
                newPart.Text = mText.Clone(newPart);
            }
            return newPart;
        }

        /// <summary>
        /// Position is in the face's profile coordinates; the parent piece converts it for this
        /// part's face.
        /// </summary>
        public Vector2 GetGlobalPosition()
        {
            return mParentScribe.ParentPiece.ConvertProfilePointToGlobalPoint(Face, Position);
        }

        /// <summary>
        /// Chops or extends the weld marking along the X or Y Axis
        /// </summary>
        public void ChopExtend(double leftOrigin, double leftDistance, bool shiftLeftFeatures, double rightOrigin, double rightDistance, bool shiftRightFeatures, ChopExtendDirection direction)
        {
            // Works on X coordinates when direction is X and on Y coordinates otherwise; the two
            // branches are mirror images. Every edge is rebuilt through Contour.SetEdge, and
            // straight edges always stay straight.
            double pos;
            bool adjusted;
            if (direction == ChopExtendDirection.X)
            {
                for (int i = 0; i < Contour.Edges.Count; ++i)
                {
                    ContourEdge edge    = Contour.Edges[i];
                    Vector2 pt1         = edge.Start;
                    Vector2 pt2         = edge.End;
                    // For an arc, both endpoints are first offered to ChopExtendTool. If it
                    // reports either as adjusted, the arc becomes a straight edge between the two
                    // new positions, because the old centre would no longer fit.
                    if (edge is ContourArcEdge)
                    {
                        ContourArcEdge arc  = (ContourArcEdge)edge;
                        Vector2 centre      = arc.Centre;

                        double oldX1        = pt1.X;
                        double oldX2        = pt2.X;
                        ChopExtendTool.ChopExtendPosition(pt1.X, out pos, out adjusted, leftOrigin, leftDistance, shiftLeftFeatures, rightOrigin, rightDistance, shiftRightFeatures, true);
                        bool adjusted1      = adjusted;
                        double pos1         = pos;

                        ChopExtendTool.ChopExtendPosition(pt2.X, out pos, out adjusted, leftOrigin, leftDistance, shiftLeftFeatures, rightOrigin, rightDistance, shiftRightFeatures, true);
                        bool adjusted2      = adjusted;
                        if (adjusted1 || adjusted2)
                        {
                            pt1.X   = pos1;
                            pt2.X   = pos;
                            Contour.SetEdge(i, new ContourEdge(pt1, pt2));  // this edge cant adjust so make it a straight edge
                        }
                        else
                        {
                            // Here the tool changed neither end, so the arc is shifted by hand. An
                            // endpoint moves by leftDistance if it is at or beyond leftOrigin, and
                            // by rightDistance if it is strictly beyond rightOrigin. Both shifts
                            // can apply. Moving both ends moves the centre too and keeps the arc.
                            // Moving only one end sets sameDir and turns the arc into a straight
                            // edge. For example, with leftOrigin 100 and leftDistance 20, ends at
                            // 120 and 150 become 140 and 170 and the centre gains 20. Ends at 120
                            // and 80 become a straight edge from 140 to 80.
                            bool sameDir = false;
                            if (leftDistance != 0)
                            {
                                if (oldX1 >= leftOrigin && oldX2 >= leftOrigin)
                                {
                                    pt1.X       += leftDistance;
                                    centre.X    += leftDistance;
                                    pt2.X       += leftDistance;
                                }
                                else if (oldX1 >= leftOrigin)
                                {
                                    pt1.X   += leftDistance;
                                    sameDir = true;
                                }
                                else if (oldX2 >= leftOrigin)
                                {
                                    pt2.X   += leftDistance;
                                    sameDir = true;
                                }
                            }
                            if (rightDistance != 0)
                            {
                                if (oldX1 > rightOrigin && oldX2 > rightOrigin)
                                {
                                    pt1.X       += rightDistance;
                                    centre.X    += rightDistance;
                                    pt2.X       += rightDistance;
                                }
                                else if (oldX1 > rightOrigin)
                                {
                                    pt1.X   += rightDistance;
                                    sameDir = true;
                                }
                                else if (oldX2 > rightOrigin)
                                {
                                    pt2.X   += rightDistance;
                                    sameDir = true;
                                }
                            }
                            if (sameDir)
                                Contour.SetEdge(i, new ContourEdge(pt1, pt2));  // this edge cant adjust so make it a straight edge
                            else
                                Contour.SetEdge(i, new ContourArcEdge(pt1, pt2, centre, arc.Direction));
                        }
                    }
                    else
                    {
                        // A straight edge takes both endpoint positions from ChopExtendTool as
                        // they are, whether or not it reports an adjustment.
                        ChopExtendTool.ChopExtendPosition(pt1.X, out pos, out adjusted, leftOrigin, leftDistance, shiftLeftFeatures, rightOrigin, rightDistance, shiftRightFeatures, true);
                        pt1.X = pos;
                        ChopExtendTool.ChopExtendPosition(pt2.X, out pos, out adjusted, leftOrigin, leftDistance, shiftLeftFeatures, rightOrigin, rightDistance, shiftRightFeatures, true);
                        pt2.X = pos;
                        Contour.SetEdge(i, new ContourEdge(pt1, pt2));  // this edge cant adjust so make it a straight edge                     
                    }
                }
            }
            else
            {
                // Same rules as the X branch, applied to Y coordinates and arc centre Y.
                for (int i = 0; i < Contour.Edges.Count; ++i)
                {
                    ContourEdge edge = Contour.Edges[i];
                    Vector2 pt1 = edge.Start;
                    Vector2 pt2 = edge.End;
                    if (edge is ContourArcEdge)
                    {
                        ContourArcEdge arc = (ContourArcEdge)edge;
                        Vector2 centre = arc.Centre;

                        double oldY1 = pt1.Y;
                        double oldY2 = pt2.Y;
                        ChopExtendTool.ChopExtendPosition(pt1.Y, out pos, out adjusted, leftOrigin, leftDistance, shiftLeftFeatures, rightOrigin, rightDistance, shiftRightFeatures, true);
                        bool adjusted1 = adjusted;
                        double pos1 = pos;

                        ChopExtendTool.ChopExtendPosition(pt2.Y, out pos, out adjusted, leftOrigin, leftDistance, shiftLeftFeatures, rightOrigin, rightDistance, shiftRightFeatures, true);
                        bool adjusted2 = adjusted;
                        // Adjusted ends turn the arc into a straight edge, as in the X branch.
                        if (adjusted1 || adjusted2)
                        {
                            pt1.Y = pos1;
                            pt2.Y = pos;
                            Contour.SetEdge(i, new ContourEdge(pt1, pt2));  // this edge cant adjust so make it a straight edge
                        }
                        else
                        {
                            // Manual shift as in the X branch: left uses at-or-beyond, right uses
                            // strictly beyond, and a one-ended shift turns the arc straight.
                            bool sameDir = false;
                            if (leftDistance != 0)
                            {
                                if (oldY1 >= leftOrigin && oldY2 >= leftOrigin)
                                {
                                    pt1.Y += leftDistance;
                                    centre.Y += leftDistance;
                                    pt2.Y += leftDistance;
                                }
                                else if (oldY1 >= leftOrigin)
                                {
                                    pt1.Y += leftDistance;
                                    sameDir = true;
                                }
                                else if (oldY2 >= leftOrigin)
                                {
                                    pt2.Y += leftDistance;
                                    sameDir = true;
                                }
                            }
                            if (rightDistance != 0)
                            {
                                if (oldY1 > rightOrigin && oldY2 > rightOrigin)
                                {
                                    pt1.Y += rightDistance;
                                    centre.Y += rightDistance;
                                    pt2.Y += rightDistance;
                                }
                                else if (oldY1 > rightOrigin)
                                {
                                    pt1.Y += rightDistance;
                                    sameDir = true;
                                }
                                else if (oldY2 > rightOrigin)
                                {
                                    pt2.Y += rightDistance;
                                    sameDir = true;
                                }
                            }

                            if (sameDir)
                                Contour.SetEdge(i, new ContourEdge(pt1, pt2));  // this edge cant adjust so make it a straight edge
                            else
                                Contour.SetEdge(i, new ContourArcEdge(pt1, pt2, centre, arc.Direction));
                        }
                    }
                    else
                    {
                        // Straight edge endpoints simply take the tool's positions.
                        ChopExtendTool.ChopExtendPosition(pt1.Y, out pos, out adjusted, leftOrigin, leftDistance, shiftLeftFeatures, rightOrigin, rightDistance, shiftRightFeatures, true);
                        pt1.Y = pos;
                        ChopExtendTool.ChopExtendPosition(pt2.Y, out pos, out adjusted, leftOrigin, leftDistance, shiftLeftFeatures, rightOrigin, rightDistance, shiftRightFeatures, true);
                        pt2.Y = pos;
                        Contour.SetEdge(i, new ContourEdge(pt1, pt2));  // this edge cant adjust so make it a straight edge                     

                    }
                }
            }
        }

        /// <summary>
        /// Zero or negative numDashes returns a list holding this same part, not a copy. Otherwise
        /// each surviving dash becomes its own new part. Text and selection are not carried over,
        /// so a part with no edges yields an empty list.
        /// </summary>
        public List<ScribePart> CreatePartsForDashedContour(int numDashes, double minLength = 0, bool straightEdgesOnly = true)
        {
            List<ScribePart> newParts = new List<ScribePart>();

            if (numDashes <=0)
            {
                newParts.Add(this);
                return newParts;
            }

            List<ContourEdge> edges = new List<ContourEdge>();

            // Dash positions are fractions of the edge from 0 to 1. Each period of 1/numDashes is
            // half dash and half gap, and the scan starts half a dash before 0. With numDashes 2,
            // the period is 0.5 and dashes are 0.25 long, starting at -0.125. Clipping to the edge
            // gives 0 to 0.125, 0.375 to 0.625 and 0.875 to 1, so the middle dash is full and the
            // two end dashes are halves.
            double dashLength   = 1.0 / numDashes;
            double gapWidth     = dashLength / 2.0;
            double scanlength   = dashLength - gapWidth;

            foreach (var edge in mContour.Edges)
            {
                // With straightEdgesOnly, arcs are kept whole as one edge instead of being dashed.
                if (edge.IsArc & straightEdgesOnly)
                    edges.Add(edge);
                else
                {
                    double startPos = -scanlength * 0.5;
                    for (double currentPos = startPos; currentPos < 1.0; currentPos += (scanlength + gapWidth))
                    {
                        double workingPos   = currentPos;
                        double workingLength = scanlength;
                        // A dash that starts before 0 is shortened to begin at 0, and one that
                        // runs past 1 is cut at 1.
                        if (currentPos < 0)
                        {
                            workingLength   = workingPos + scanlength;
                            workingPos      = 0;
                        }
                        if (workingPos + workingLength > 1)
                            workingLength = 1 - workingPos;

                        // A dash is dropped unless its fraction times the length of the edge's
                        // DirectionVector exceeds minLength; with the default 0, only zero-length
                        // pieces are dropped.
                        if (workingLength * edge.DirectionVector.Length() > minLength)
                        {
                            Vector2 newStart    = edge.GetPositionAlongEdge(workingPos);
                            Vector2 newEnd      = edge.GetPositionAlongEdge(workingPos + workingLength);

                            // Arc dashes keep the original centre and direction, so they stay on
                            // the same circle.
                            if (edge.IsArc)
                            {
                                ContourArcEdge arc  = edge as ContourArcEdge;
                                edges.Add(new ContourArcEdge(newStart, newEnd, arc.Centre, arc.Direction));
                            }
                            else
                                edges.Add(new ContourEdge(newStart, newEnd));
                        }
                    }
                }
            }

            foreach (ContourEdge edge in edges)
            {
                ScribePart newPart  = new ScribePart(mParentScribe);
                // Replaces the OuterFace contour the constructor made so each dash keeps this
                // contour's DSTV dimensional reference, on the same piece and face.
                newPart.Contour     = new ScribeContour(mParentScribe.ParentPiece.OriginalPiece, PieceView.FaceTypeToStruCamFace[this.Face], mContour.DstvDimensionalReference);
                newPart.Contour.AddEdge(edge);
                newParts.Add(newPart);
            }

            return newParts;
        }
    }

    // holds polygon defining the area to split pieces. (use two polygons for external detachable)
    public class Split
    {
        /// <summary>
        /// Shared, not copied, by Clone, so a cloned split still belongs to the same piece.
        /// </summary>
        private PieceView mParentPiece;
        private List<SplitPoint> mPoints = new List<SplitPoint>();

        private bool mSelected = false;

        private FaceType mFace = FaceType.Unknown;        // we need to know here to make sure we can project the point onto the correct face and know what origin to use 

        /// <summary>
        /// Leaves the face as Unknown until it is set through Face.
        /// </summary>
        public Split(PieceView parentPiece)
        {
            mParentPiece    = parentPiece;
        }

        public Split(PieceView parentPiece, FaceType face)
        {
            mParentPiece    = parentPiece;
            mFace           = face;
        }

        public bool Selected { get { return mSelected; } set { mSelected = value; } }

        public FaceType Face { get { return mFace; } set { mFace = value; } }
        public List<SplitPoint> Points { get { return mPoints; } set { mPoints = value; } }

        public PieceView ParentPiece { get { return mParentPiece; } }

        /// <summary>
        /// MemberwiseClone copies the piece, face and selected flag. The points list is then
        /// rebuilt with cloned points so moving a point in one split does not move it in the other.
        /// </summary>
        public Split Clone()
        {
             Split newSplit = (Split)MemberwiseClone();
            newSplit.mPoints    = new List<SplitPoint>();
            foreach (SplitPoint point in mPoints)
                newSplit.mPoints.Add(point.Clone());
            return newSplit;
        }
    }
}
