/*
 * Turns the edited piece's view state into an output Piece for export. Each Prepare method reads
 * one collection (bends, holes, scribes or profile views) and appends converted objects to the
 * Piece it is given. On the faces where the output counts Y from the opposite edge, Y is mirrored
 * against the face height or section depth. Profile loops become point lists, with arcs sampled
 * into short chords. In seam mode, each inner loop is stitched into its face's outer loop through
 * a narrow bridge, so a whole face comes out as one closed profile. The lower helpers map between
 * the view's enums and the export model's enums and rebuild the on-screen layout.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TALLENEX.StruCam;
using TALLENEX.Shared.Geometry;
using System.Diagnostics;
using Infragistics.Win.UltraWinGrid;
using TALLENEX.Applications.Cam.Geometry;
using TALLENEX.StruCam.Export;
using TALLENEX.Applications.Cam.Controls;
using TALLENEX.StruCam.DSTV;
using TALLENEX.StruCam.Utility;
using TALLENEX.Shared.Utility;

namespace TALLENEX.Applications.Cam
{
	/// <summary>
	/// Class which visualise a <see cref="TALLENEX.StruCam.Piece"/> and allows the user to manipulate it.
	/// </summary>
	public partial class PieceView : IUnitsProvider
	{
        #region Methods

        void PrepareBendsForOutput(Piece outputPiece)
        {
            // Bends are mirrored against the full section depth, not a profile view's height, and
            // the web front face alone decides whether to flip. For example, with depth 300 an
            // axis point at Y 40 is written at Y 260.
            Double pieceDepth = mOriginalPiece.Section.Depth;
            Boolean flipVertically = FlipHoleVertically(FaceType.WebFront);
 
            // Each view bend becomes a new output Bend and is appended in view order, so the bends
            // that are output keep the order of mBends.
            foreach (BendView profileBend in mBends)
            {
                Bend outputBend = new Bend();
                Vector2 outputStartPoint = flipVertically ? new Vector2(profileBend.BendAxisStart.X,  
                    pieceDepth - profileBend.BendAxisStart.Y) : profileBend.BendAxisStart;
                Vector2 outputEndPoint = flipVertically ? new Vector2(profileBend.BendAxisEnd.X, 
                    pieceDepth - profileBend.BendAxisEnd.Y) : profileBend.BendAxisEnd;

                outputBend.BendAxisStart = outputStartPoint;
                outputBend.BendAxisEnd = outputEndPoint;
                outputBend.BendAngle = profileBend.BendAngle;
                outputBend.BendRadius = profileBend.BendRadius;
                outputPiece.Bends.Add(outputBend);
            }
        }
		
        /// <summary>
        /// Converts every view hole to one or two output holes, builds hole groups from the view's
        /// groups, and finally appends a single stamp hole.
        /// </summary>
        void PrepareHolesForOutput(Piece outputPiece)
        {
            // Slot ids count up from 1 in hole order. Each slot's real hole and its virtual end
            // hole share one id.
            Int32 nextSlotId = 1;

            // Maps each view group to exactly one output group, so every member hole of a view
            // group ends up in the same HoleGroup however many holes it has.
            Dictionary<HoleViewGroup, HoleGroup> holeGroupMap = new Dictionary<HoleViewGroup,HoleGroup>();
            foreach (HoleView profileHole in mHoles)
            {
                HoleGroup holeGroup = null;
                if (profileHole.Group != null)
                {
                    if (holeGroupMap.ContainsKey(profileHole.Group) == false)
                    {
                        // A group ordered along the X axis becomes a Row strip. Any other ordering
                        // axis becomes a Column.
                        HoleGroup.GroupType stripType = profileHole.Group.ArrayOrderingAxis == HoleViewGroup.ArrayOrderAxis.XAxis ? 
                            HoleGroup.GroupType.Row : HoleGroup.GroupType.Column;                        
                        holeGroup = new HoleGroup(stripType);
                        holeGroupMap.Add(profileHole.Group, holeGroup);
                    }
                    else
                    {
                        holeGroup = holeGroupMap[profileHole.Group];
                    }
                }

                // Holds what one view hole produces: one hole, or two for a slot.
                List<Hole> outputHoles = new List<Hole>();
                ProfileView holeProfileView = GetProfileView(profileHole.Face);
                Boolean flipVertically = FlipHoleVertically(profileHole.Face);
                Hole outputHole = new Hole(outputPiece);
                // These are reset to zero up front. Only the countersunk and blind branches below
                // fill them in.
                outputHole.Depth = 0.0;
                outputHole.CounterSunkAngle = 0.0;
                outputHole.HeadDiameter = 0.0;
                Vector2 holePosition = profileHole.Position;
                Double diameter = profileHole.Diameter;
                
                // The slot's far end is worked out in view coordinates, before any flip. For a 20
                // long slot at 0 radians it lies 20 along X from the hole centre, and at pi/2
                // radians it lies 20 along Y.
                Vector2 slotEnd = holePosition;
                slotEnd.X = slotEnd.X + (Single)(profileHole.SlotLength * Math.Cos(profileHole.SlotAngleRadians));
                slotEnd.Y = slotEnd.Y + (Single)(profileHole.SlotLength * Math.Sin(profileHole.SlotAngleRadians));

                outputHole.Diameter = diameter;
                Double correctedSlotAngle = profileHole.SlotAngleDegrees;
                // Mirroring Y turns a slot angle upside down too, so 30 degrees becomes -30. For
                // example, with profile height 200 a hole at Y 50 and its slot end at Y 70 become
                // 150 and 130.
                if (flipVertically == true)
                {
                    holePosition.Y = holeProfileView.ProfileSize.Y - holePosition.Y;
                    slotEnd.Y = holeProfileView.ProfileSize.Y - slotEnd.Y;
                    correctedSlotAngle = -correctedSlotAngle;
                }
                outputHole.X = holePosition.X;
                outputHole.Y = holePosition.Y;
                outputHole.Face = ConvertFaceType(profileHole.Face);
                // Hole types with no case here, such as Slot, SquareSlot and BlindHole, get code
                // 'R'.
                switch (profileHole.HoleType)
                {
                    case HoleType.Regular:
                        outputHole.HoleCode = 'R';
                        break;
                    case HoleType.Square:
                        outputHole.HoleCode = 'S';
                        break;
                    case HoleType.CounterSunk:
                        outputHole.HoleCode = 'C';
                        break;
                    case HoleType.PopMark:
                        outputHole.HoleCode = 'M';
                        break;
                    default:
                        outputHole.HoleCode = 'R';
                        break;
                }

                // The reverse map gives the first tool type paired with this hole type, or
                // Unknown. The two slot types are then forced to fixed tools whatever the map
                // says.
                outputHole.ToolType = ConvertHoleType(profileHole.HoleType);
                if (profileHole.HoleType == HoleType.Slot)
                    outputHole.ToolType = ToolType.Round;
                else if (profileHole.HoleType == HoleType.SquareSlot)
                    outputHole.ToolType = ToolType.SquareSlotMiller;
                // Every hole is given the same direction, whatever face it is on.
                outputHole.HoleDirection = ProfileDirection.XPositive;
                outputHole.DimReference = ConvertDimensionalReference(holeProfileView.HolesDimensionalReference);

                // A slot is written as its start hole plus a virtual hole at the far end. Both
                // carry the same SlotId, and only the start hole has IsSlot set. Reading them back
                // depends on the two sitting next to each other in HoleList.
                if (profileHole.HoleType == HoleType.Slot ||
                    profileHole.HoleType == HoleType.SquareSlot)
                {
                    outputHole.IsSlot = true;
                    outputHole.SlotLength = profileHole.SlotLength;
                    outputHole.SlotHeight = profileHole.SlotHeight;
                    outputHole.SlotAngle = correctedSlotAngle;                    
                    outputHole.SlotId = nextSlotId;
                    Hole slotVirtualEndHole = new Hole(outputPiece);
                    slotVirtualEndHole.X = slotEnd.X;
                    slotVirtualEndHole.Y = slotEnd.Y;
                    slotVirtualEndHole.Face = outputHole.Face;
                    slotVirtualEndHole.Diameter = outputHole.Diameter;
                    slotVirtualEndHole.HoleCode = outputHole.HoleCode;
                    slotVirtualEndHole.ToolType = outputHole.ToolType;
                    slotVirtualEndHole.SlotId = outputHole.SlotId;
                    slotVirtualEndHole.IsVirtual = true;
                    slotVirtualEndHole.IsSlot = false;
                    slotVirtualEndHole.HoleDirection = outputHole.HoleDirection;
                    slotVirtualEndHole.DimReference = outputHole.DimReference;
                    outputHoles.Add(outputHole);
                    outputHoles.Add(slotVirtualEndHole);
                    nextSlotId++;
                }
                else if (profileHole.HoleType == HoleType.CounterSunk)
                {
                    outputHole.HeadDiameter = profileHole.HeadDiameter;
                    outputHole.Depth = profileHole.Depth;
                    outputHole.CounterSunkAngle = profileHole.CounterSunkAngle;
                    outputHoles.Add(outputHole);
                }
                else if (profileHole.HoleType == HoleType.BlindHole)
                {
                    outputHole.Depth = profileHole.Depth;
                    outputHoles.Add(outputHole);
                }
                else
                {
                    outputHoles.Add(outputHole);
                }
                
                // Holes are appended to the piece's list in the order produced, which puts a
                // slot's end hole right after its start hole. Grouped holes are also added to
                // their group, so a slot in a group adds both of its holes.
                foreach (Hole ouputHole in outputHoles)
                {
                    ((List<Hole>)outputPiece.HoleList).Add(ouputHole);
                    if (holeGroup != null)
                        holeGroup.AddHole(ouputHole);
                }                
            }

            // Groups are only added to the piece after every hole has been placed, so each group
            // already holds all of its holes.
            foreach (HoleGroup holeGroup in holeGroupMap.Values)
            {                
                outputPiece.HoleGroups.Add(holeGroup);
            }

            // A single stamp hole is always appended last, at the stored stamp position and face.
            // Unlike the holes above, its Y is never mirrored.
            Hole stamp = new Hole(outputPiece);        
            stamp.X = mStampPosition.X;
            stamp.Y = mStampPosition.Y;
            stamp.ToolType = ToolType.Stamp;
            stamp.Face = ConvertFaceType(mStampFace);
            ((List<Hole>)outputPiece.HoleList).Add(stamp);

        }
		
        /// <summary>
        /// Each scribe becomes fittings on the piece: one for its text part if that has a name, and
        /// one for its contour if that has edges. The fittings are tied together in a fitting group
        /// when the scribe carries weld or layout data.
        /// </summary>
        void PrepareScribesForOutput(Piece outputPiece)
        {
            foreach (Scribe profileScribe in mScribes)
            {
                ProfileView scribeProfileView = GetProfileView(profileScribe.Face);
                // Scribes choose their flip directly from the face, web front or bottom flange,
                // instead of calling FlipHoleVertically as holes do.
                Boolean flipVertically = profileScribe.Face == FaceType.WebFront ||
                    profileScribe.Face == FaceType.BotFlange;

                // Starts as a Default group with no data. It is replaced only when the group data
                // has the matching type; otherwise it stays Default and is dropped at the end.
                FittingGroup fittingGroup = new FittingGroup(FittingGroup.GroupType.Default, null);
                switch (profileScribe.TypeOfGroup)
                {
                    case Scribe.GroupType.WeldMarking:
                        ScribeWWeldMarkingData weldData = profileScribe.GroupData as ScribeWWeldMarkingData;
                        if (weldData != null)
                            fittingGroup = new FittingGroup(FittingGroup.GroupType.WeldMarking, new FittingGroupWeldMarkingData(weldData.WeldGuid, weldData.PrimaryGuid, weldData.SecondaryGuid));                            
                        break;
                    case Scribe.GroupType.LayoutMarking:
                        ScribeLayoutMarkingData layoutData = profileScribe.GroupData as ScribeLayoutMarkingData;
                        if (layoutData != null)
                            fittingGroup = new FittingGroup(FittingGroup.GroupType.LayoutMarking, new FittingGroupLayoutMarkingData(layoutData.PrimaryGuid, layoutData.SecondaryGuid));
                        break;
                    default:
                        break;
                }

                foreach (ScribePart scribePart in profileScribe.Parts)
                {
                    // A part whose text is missing or has an empty name adds no text fitting, but
                    // its contour can still be output below.
                    if (scribePart.Text != null && scribePart.Text.Name != String.Empty)
                    {
                        Fitting fitting = new Fitting();
                        fitting.Face = ConvertFaceType(profileScribe.Face);
                        // A Punch mark type is written as a Scribe mark, and every other type as a
                        // Stamp.
                        fitting.TypeOfProfileMark = profileScribe.TypeOfProfileMark == Scribe.ProfileMarkType.Punch ?
                            Fitting.ProfileMarkType.Scribe : Fitting.ProfileMarkType.Stamp;
                        fitting.MarkName = scribePart.Text != null ? scribePart.Text.Name : String.Empty;
                        fitting.X = scribePart.Text.Position.X;
                        // Text position is mirrored against the face height. With height 150, text
                        // at Y 20 goes to Y 130. Height and angle are copied unchanged.
                        if (flipVertically)
                        {
                            fitting.Y = scribeProfileView.ProfileSize.Y - scribePart.Text.Position.Y;
                        }
                        else
                        {
                            fitting.Y = scribePart.Text.Position.Y;
                        }
                        fitting.Height = scribePart.Text.Height;
                        fitting.Angle = scribePart.Text.Angle;
                        outputPiece.Fittings.Add(fitting);
                        fittingGroup.AddFitting(fitting);
                    }

                    if (scribePart.Contour.Edges.Count > 0)
                    {
                        Fitting contourScribePart = new Fitting();
                        contourScribePart.Face = ConvertFaceType(profileScribe.Face);
                        contourScribePart.TypeOfProfileMark = profileScribe.TypeOfProfileMark == Scribe.ProfileMarkType.Punch ?
                            Fitting.ProfileMarkType.Scribe : Fitting.ProfileMarkType.Stamp;
                        // The contour keeps the source contour's own face and dimensional
                        // reference. Its edges are cloned before any flipping, so the flip below
                        // acts only on the clones.
                        ScribeContour outputContour = new ScribeContour(outputPiece, scribePart.Contour.Face, scribePart.Contour.DstvDimensionalReference);
                        foreach (ContourEdge contourEdge in scribePart.Contour.Edges)
                            outputContour.AddEdge(contourEdge.Clone());
                        if (flipVertically)
                            outputContour.FlipInFaceYAxis(false);
                        contourScribePart.AddContour(outputContour);
                        outputPiece.Fittings.Add(contourScribePart);
                        fittingGroup.AddFitting(contourScribePart);
                    }
                }
                // Only weld or layout marking groups reach the piece. The fittings themselves were
                // added to the piece either way.
                if (fittingGroup.TypeOfGroup != FittingGroup.GroupType.Default)
                    outputPiece.FittingGroups.Add(fittingGroup);
            }
        }

        /// <summary>
        /// Appends profiles for each non-dummy profile view. With bCreateSeam, each face becomes
        /// one seamed profile; otherwise each loop of each face becomes its own profile.
        /// </summary>
        void PrepareProfilesForOutput(Piece outputPiece, Boolean bCreateSeam)
        {
            Boolean bProfilesOnSingleFace = false;
            if (bCreateSeam)
                bProfilesOnSingleFace = true;

            foreach (ProfileView profileView in mProfileViews)
            {
                // Dummy views are skipped. For a plate this flag is then overwritten, so only the
                // web rear view is output, whether or not it is a dummy.
                Boolean bAddThisProfile = !profileView.DummyProfile;
                FaceType profileFaceType = profileView.FaceType;

                if (mOriginalPiece.IsAPlate())
                {
                    bAddThisProfile = (profileFaceType == FaceType.WebRear);
                }


                if (bAddThisProfile)
                {
                    // Most sections mirror the web front and bottom flange. Angles mirror the top
                    // flange in place of the bottom flange.
                    Boolean flipVertically = profileFaceType == FaceType.WebFront ||
                                            profileFaceType == FaceType.BotFlange;

                    if (mOriginalPiece.IsAAngle())
                    {
                        flipVertically = profileFaceType == FaceType.WebFront ||
                                        profileFaceType == FaceType.TopFlange;
                    }

                    else if (mOriginalPiece.IsAPlate())
                    {
                        // A plate's web rear is read unflipped in either display mode, so it is
                        // written unflipped too.
                        flipVertically = (profileFaceType == FaceType.WebFront && mMode == DisplayMode.Dstv);
                    }					


                    // Seam mode calls LoopsToProfilesWithSeam once per face, producing exactly one
                    // profile per face.
                    if (bProfilesOnSingleFace)
                    {
                        for (Int32 faceIndex = 0; faceIndex < profileView.SolidGeometry.Faces.Count; faceIndex++)
                        {
                            Profile outputProfile = LoopsToProfilesWithSeam(outputPiece, profileView, faceIndex, flipVertically);
                            outputPiece.Profiles.Add(outputProfile);
                        }
                    }
                    else
                    {
                        

                        for (Int32 faceIndex = 0; faceIndex < profileView.SolidGeometry.Faces.Count; faceIndex++)
                        {
                            Face2D planeToConvert = profileView.SolidGeometry.Faces[faceIndex];

                            // Without seams, the External or Internal setting comes from each
                            // loop's own ProfileType, and every loop is added as its own profile.
                            for (Int32 loopIndex = 0; loopIndex < planeToConvert.Loops.Count; loopIndex++)
                            {
                                Loop2D loopToConvert = planeToConvert.Loops[loopIndex];
                                Boolean isAnExternalProfile = (loopToConvert.ProfileType == Profile.ProfileType.External);
                                
                                Profile outputProfile = Loop2DToCamProfile(outputPiece, profileView, flipVertically, loopToConvert, isAnExternalProfile);
                                outputPiece.Profiles.Add(outputProfile);
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Builds one output profile from a loop. Line edges give their start point, and arc edges
        /// give a run of sampled points. Each point carries that edge's active bevels and, when
        /// flipped, a mirrored Y.
        /// </summary>
        private Profile Loop2DToCamProfile(Piece outputPiece, ProfileView profileView, Boolean flipVertically, Loop2D loop, Boolean bExternal)
        {
            Profile outputProfile = new Profile(outputPiece);
            outputProfile.Face = ConvertFaceType(profileView.FaceType);
            if (bExternal)
            {
                outputProfile.ProfileTypeSetting = Profile.ProfileType.External;
            }
            else
            {
                outputProfile.ProfileTypeSetting = Profile.ProfileType.Internal;                                
            }
            

            // Edges have different parameters depending on the face
            // so we reverse the direction to normalise the geometry
            List<Edge2D> reversedEdges = new List<Edge2D>();
            foreach (Edge2D edge in loop.Edges)
            {
                // Edges are cloned, so flipping their direction here leaves the view's loop
                // untouched.
                Edge2D clonedEdge = edge.Clone();
                clonedEdge.FlipDirection();
                reversedEdges.Add(clonedEdge);
            }

            // Together with the per-edge flip, this walks the loop the other way. Edges A→B, B→C,
            // C→A become A→C, C→B, B→A.
            reversedEdges.Reverse();
            foreach (Edge2D edge in reversedEdges)
            {
                Vector2 currentStartPosition = edge.StartVertex.Position;

                // The exact runtime type is compared, so only ArcEdge2D itself is sampled as an
                // arc. Any other type, including a class derived from it, is output as a line
                // start point.
                Type en = edge.GetType();


                Pair bevelA = new Pair(edge.BevelA.AngleDegrees, edge.BevelA.Depth);
                Pair bevelB = new Pair(edge.BevelB.AngleDegrees, edge.BevelB.Depth);

                // Web faces compare bevel depth with the web thickness, and every other face with
                // the flange thickness.
                Double thickness = (profileView.FaceType == FaceType.WebFront || profileView.FaceType == FaceType.WebRear) ?
                    OriginalPiece.Section.WebThickness : OriginalPiece.Section.FlangeThickness;

                // A negative angle is active when it has some depth. A positive angle is active
                // only when its depth differs from the plate thickness, and a zero angle never is.
                // For example, 30 degrees at full 10 thickness is inactive and written as (0,0),
                // while -20 degrees at depth 5 stays.
                Boolean bIsBevelAActive = (edge.BevelA.AngleDegrees < 0)
                                              ? (edge.BevelA.Depth > 0)
                                              : (edge.BevelA.Depth != thickness);
                bIsBevelAActive = bIsBevelAActive && (edge.BevelA.AngleDegrees != 0);

                Boolean bIsBevelBActive = (edge.BevelB.AngleDegrees < 0)
                                              ? (edge.BevelB.Depth > 0)
                                              : (edge.BevelB.Depth != thickness);
                bIsBevelBActive = bIsBevelBActive && (edge.BevelB.AngleDegrees != 0);

                if(bIsBevelAActive == false)
                {
                    bevelA = new Pair(0, 0);
                }
                if (bIsBevelBActive == false)
                {
                    bevelB = new Pair(0, 0);                    
                }

                if (en == typeof(ArcEdge2D))
                {
                    List<Pair> pairs = new List<Pair>();
                    ArcEdge2D arcEdge = (ArcEdge2D)edge;
                    // One chord per 18 degrees, rounded, but never fewer than 5. A 90 degree arc
                    // gives 5 chords and a 180 degree arc gives 10. The rounding is banker's
                    // rounding, so 45/18 = 2.5 gives 2, which is then raised to 5.
                    Double desiredChordAngle = 18.0;
                    Int32 arcSegmentCount = Convert.ToInt32(arcEdge.AngleDegrees / desiredChordAngle);
                    arcSegmentCount = Math.Max(arcSegmentCount, 5);
                    // Parameters run from 0 up to (n-1)/n, so the arc's end point is left out. The
                    // next edge's start point closes the arc.
                    for (Int32 i = 0; i < arcSegmentCount; i++)
                    {
                        Double currentParam = 1.0 * i / arcSegmentCount;
                        Vector2 currentPosition = edge.GetPositionAlongEdge(currentParam);
                        ProfilePoint currentPoint = new ProfilePoint(outputPiece, outputProfile.Face,
                            new Pair(currentPosition.X, currentPosition.Y), bevelA, bevelB);
                        // The dimensional reference is only set on points whose Y is mirrored.
                        if (flipVertically)
                        {
                            currentPoint.Y = (Double)profileView.ProfileSize.Y - currentPoint.Y;
                            currentPoint.DstvDimensionalReference = ConvertDimensionalReference(profileView.CutsDimensionalReference);
                        }

                        // The arc's first and last sampled points are marked Arc. The ones between
                        // are filler points.
                        if (i == 0 || i == arcSegmentCount - 1)
                            currentPoint.SourceEdgeType = ProfilePoint.EdgeType.Arc;
                        else
                            currentPoint.SourceEdgeType = ProfilePoint.EdgeType.FillerPoint;
                        outputProfile.ProfilePoints.Add(currentPoint);                        
                    }
                }
                else
                {
                    // A line edge adds only its start point. Its end arrives as the start of the
                    // following edge.
                    ProfilePoint profilePoint = new ProfilePoint(outputPiece, outputProfile.Face,
                        new Pair(currentStartPosition.X, currentStartPosition.Y), bevelA, bevelB);
                    if (flipVertically)
                    {
                        profilePoint.Y = (Double)profileView.ProfileSize.Y - profilePoint.Y;
                        profilePoint.DstvDimensionalReference = ConvertDimensionalReference(profileView.CutsDimensionalReference);
                    }
                    profilePoint.SourceEdgeType = ProfilePoint.EdgeType.Line;
                    outputProfile.ProfilePoints.Add(profilePoint);
                }
            }

            return outputProfile;
        }

        /// <summary>
        /// Makes one closed profile from a face. Loop 0 is taken as the outer boundary. Each
        /// further loop is joined to it by cutting a gap of about 0.2 units in the outer edge
        /// nearest to it, walking once round the inner loop, and coming back out beside the entry
        /// point.
        /// </summary>
        private Profile LoopsToProfilesWithSeam(Piece outputPiece, ProfileView profileView, Int32 faceIndex, Boolean flipVertically)
        {
            Profile croppedProfile = new Profile(outputPiece);
            croppedProfile.Face = ConvertFaceType(profileView.FaceType);


            List<Profile> cProfileList = new List<Profile>();
         
            Face2D planeToConvert = profileView.SolidGeometry.Faces[faceIndex];
            for (Int32 loopIndex = 0; loopIndex < planeToConvert.Loops.Count; loopIndex++)
            {
                Loop2D loopToConvert = planeToConvert.Loops[loopIndex];
                Boolean isAnExternalProfile = true;
                // Loop 0 is always treated as external, whatever its own ProfileType says. A face
                // with only one loop is returned as is, with no seam.
                if (loopIndex == 0)
                {
                    croppedProfile = Loop2DToCamProfile(outputPiece, profileView, flipVertically, loopToConvert, isAnExternalProfile);
                    if (planeToConvert.Loops.Count == 1)
                    {
                        return croppedProfile;
                    }
                }
                else
                {
                    Profile innerProfile = new Profile(outputPiece);
                    innerProfile = Loop2DToCamProfile(outputPiece, profileView, flipVertically, loopToConvert, false);
                    cProfileList.Add(innerProfile);
                }
            }
            
            //Process outer profile
            List<Vector2> externalPointsList = new List<Vector2>();
            // A snapshot of the outer points taken before any insertions, so the segment indexes
            // from GetNearestSegments keep referring to the original outer loop.
            List<ProfilePoint> externalProfilePoints = new List<ProfilePoint>(croppedProfile.ProfilePoints);
            foreach (ProfilePoint cPoint in croppedProfile.ProfilePoints)
            {
                Vector2 tmpVector2 = new Vector2(cPoint.X, cPoint.Y);
                externalPointsList.Add(tmpVector2);
            }


            //Process inner profiles
            foreach (Profile cProfile in cProfileList)
            {               
                Double paramValue;
                Int32 nearestExternalSegment;
                Int32 nearestInternalSegment;
                GetNearestSegments(externalPointsList, cProfile, out paramValue, out nearestExternalSegment, out nearestInternalSegment);
                Int32 originalSegment = nearestExternalSegment;
                // Later bridges shift points in the growing profile, so the segment's start point
                // is found again by reference to get its current index.
                nearestExternalSegment = croppedProfile.ProfilePoints.IndexOf(externalProfilePoints[originalSegment]);

                Pair p1, p2;
                Pair midPointpt = new Pair(0.0, 0.0);

                // The last outer segment wraps from the final point back to point 0.
                if (originalSegment == externalProfilePoints.Count - 1) // wrap
                {
                    p1 = externalProfilePoints[originalSegment].Point;
                    p2 = externalProfilePoints[0].Point;
                }
                else
                {
                    p1 = externalProfilePoints[originalSegment].Point;
                    p2 = externalProfilePoints[originalSegment + 1].Point;
                }

                midPointpt.X = p1.X + (paramValue * (p2.X - p1.X));
                midPointpt.Y = p1.Y + (paramValue * (p2.Y - p1.Y));

                Double segmentLength = (p1 - p2).Length;
                // alpha is a parameter step of 0.1 units along the segment. With a 100 long
                // segment and param 0.4, alpha is 0.001, so the bridge leaves at 0.399 and comes
                // back at 0.401, 0.1 on each side of the nearest point.
                Double alpha = 0.1/segmentLength;

                Double newX = p1.X + (paramValue - alpha)*(p2.X - p1.X);
                Double newY = p1.Y + (paramValue - alpha)*(p2.Y - p1.Y);

                Pair firstSpanPointNew = new Pair(newX, newY);

                List<Pair> pointList = new List<Pair>();
                pointList.Add(firstSpanPointNew);


                newX = p1.X + (paramValue + alpha) * (p2.X - p1.X);
                newY = p1.Y + (paramValue + alpha) *(p2.Y - p1.Y);

                Pair firstSpanPointNew2 = new Pair(newX, newY);

                p1 = new Pair();
                p2 = new Pair();

                // The inner segment from GetNearestSegments; the bridge reaches the inner loop at
                // its midpoint.
                GetSegmentEndPoints(cProfile, nearestInternalSegment, out p1, out p2);

                segmentLength = (p1 - p2).Length;
                alpha = 0.1/segmentLength;

                // Entry on the inner loop is 0.1 units past the midpoint, toward the segment's end
                // point, which is where the walk below starts.
                Double query = 0.5 + alpha;
                Pair ans = GetPointAtParameter(p1, p2, query);
                pointList.Add(ans);

                Pair newFirstSpanPoint;
                // Starting after the chosen segment, this visits every inner point once, wrapping
                // at Count, and ends on the segment's own start point. For a 4 point loop with
                // segment 2 it visits 3, 0, 1, 2.
                Int32 i = nearestInternalSegment + 1;
                    
                do
                {
                    if (i == cProfile.ProfilePoints.Count)
                    {
                        i = 0;
                    }

                    newFirstSpanPoint = cProfile.ProfilePoints[i].Point;
                    pointList.Add(newFirstSpanPoint);

                    i++;
                } while (i != nearestInternalSegment + 1);


                // Exit is 0.1 units before the midpoint, so the inner loop is left with a 0.2 unit
                // gap opposite the entry.
                query = 0.5 - alpha;
                ans = GetPointAtParameter(p1, p2, query);
                pointList.Add(ans);

                pointList.Add(firstSpanPointNew2);


                // Each point goes in after the previous one: approach point, inner entry, inner
                // loop, inner exit, departure point. All of them sit between the outer segment's
                // two ends. These points are built without bevel values.
                foreach (Pair p3 in pointList)
                {
                    ProfilePoint newPt = new ProfilePoint(outputPiece, croppedProfile.Face, p3);
                    croppedProfile.ProfilePoints.Insert(nearestExternalSegment + 1, newPt);
                    nearestExternalSegment++;
                }
            }


            return croppedProfile;
        }

        /// <summary>
        /// For every inner segment, the midpoint is tested against every outer segment. The result
        /// is the inner segment, the outer segment and the parameter along that outer segment with
        /// the shortest distance from midpoint to intersection point. All three stay -1 if nothing
        /// qualifies.
        /// </summary>
        private static void GetNearestSegments(List<Vector2> externalPoints, Profile cProfile, out Double paramValue, out Int32 nearestOuterSegmentIndex, out Int32 nearestInternalIndex)
        {
            paramValue = -1.0;
            Double innerPointPrevX = cProfile.ProfilePoints[0].X;
            Double innerPointPrevY = cProfile.ProfilePoints[0].Y;
            nearestOuterSegmentIndex = -1;
            nearestInternalIndex = -1;
            Double minDistanceFromPoint = Double.MaxValue;

            Vector2 innerSegmentStart = new Vector2(0.0, 0.0);
            Vector2 innerSegmentEnd = new Vector2(0.0, 0.0);

            // i runs to Count so the closing segment from the last point back to point 0 is tested
            // too. The segment found is reported as i-1.
            for (Int32 i = 1; i <= cProfile.ProfilePoints.Count; i++)
            {
                Double x, y;
                if (i == cProfile.ProfilePoints.Count) // Wrap around
                {
                    x = cProfile.ProfilePoints[0].X;
                    y = cProfile.ProfilePoints[0].Y;
                }
                else
                {
                    x = cProfile.ProfilePoints[i].X;
                    y = cProfile.ProfilePoints[i].Y;
                }
                Double innerPointNewX = 0.5 * (innerPointPrevX + x);
                Double innerPointNewY = 0.5 * (innerPointPrevY + y);

                Vector2 innerMidPoint = new Vector2(innerPointNewX, innerPointNewY);

                Vector2 alNonManifold = externalPoints[0];
                Vector2 blNonManifold;
                Vector2 intersectionPt;

                for (Int32 j = 0; j < externalPoints.Count; j++)
                {
                    if (j == externalPoints.Count - 1)	// Wrap around
                    {
                        blNonManifold = externalPoints[0];
                    }
                    else
                    {
                        blNonManifold = externalPoints[j + 1];
                    }

                    Double plineParam;
                    const Double lineLength = 20000;
                    // The returned parameter places the intersection on the outer segment, which
                    // is rebuilt on the next line as a + t(b - a).
                    Boolean hasIntersectionPlineParam = Functions.PointLineIntersection2D(innerMidPoint, alNonManifold, blNonManifold, out plineParam, lineLength);

                    if (hasIntersectionPlineParam)
                    {
                        intersectionPt = alNonManifold + (plineParam * (blNonManifold - alNonManifold));

                        Double distanceToIntersecionPoint = intersectionPt.DistanceToPoint(innerMidPoint);
                        if (distanceToIntersecionPoint < minDistanceFromPoint)
                        {
                            // Intersections within 0.5 of either end of an outer segment are
                            // refused, which keeps the bridge away from the outer loop's corners.
                            if ((intersectionPt - alNonManifold).Length() > 0.5 && (intersectionPt - blNonManifold).Length() > 0.5)
                            {
                                minDistanceFromPoint = distanceToIntersecionPoint;
                                nearestOuterSegmentIndex = j;
                                nearestInternalIndex = i - 1;
                                paramValue = plineParam;
                            }

                        }
                    }
                    // The current end becomes the start of the next outer segment.
                    alNonManifold = blNonManifold;
                }

                innerPointPrevX = x;
                innerPointPrevY = y;
            }
        }


        /// <summary>
        /// Linear interpolation: 0 gives the start point, 1 the end point, 0.5 the midpoint.
        /// </summary>
        private Pair GetPointAtParameter(Pair startPoint, Pair endPoint, Double parameterValue)
        {
            Double x = startPoint.X + (parameterValue * (endPoint.X - startPoint.X));
            Double y = startPoint.Y + (parameterValue * (endPoint.Y - startPoint.Y));
            Pair point = new Pair(x, y);
            return point;
        }

        /// <summary>
        /// Segment k runs from point k to point k+1, and the last segment wraps back to point 0.
        /// </summary>
        private static void GetSegmentEndPoints(Profile profile, Int32 segment, out Pair startPoint, out Pair endPoint)
        {
            if (segment ==  profile.ProfilePoints.Count - 1)
            {
                startPoint = profile.ProfilePoints[segment].Point;
                endPoint = profile.ProfilePoints[0].Point;
            }
            else
            {
                startPoint = profile.ProfilePoints[segment].Point;
                endPoint = profile.ProfilePoints[segment + 1].Point;
            }
        }

        
        public int GetNumClashingHoles()
        {
            // Counts view holes whose own clash check reports true. It returns 0 when there are no
            // holes.
            int noOfClashes = mHoles.Count(x => x.IsClashing());
            return noOfClashes;
        }

        public void UpdateDesiredSectionLength(float desiredLength)
		{
             // Shortened sections are worked out before the layout is rebuilt.
             CalculateShortenedSections(desiredLength);
			 CalculateLayout();
        }

		public void RefreshLayout()
		{
			// Repeats the shortening with the stored desired display length, then rebuilds the
			// layout.
			CalculateShortenedSections(mDesiredDisplayLength);
			CalculateLayout();
		}

        public static FaceType ConvertFaceType(Face code)
        {
            // A direct dictionary lookup, so a face missing from StruCamFaceToFaceType throws
            // KeyNotFoundException.
            return StruCamFaceToFaceType[code];
        }

        /// <summary>
        /// Reverse lookup that returns the first matching key. A face type with no match becomes
        /// Face.WebFront.
        /// </summary>
        public static Face ConvertFaceType(FaceType code)
        {
            // A linear scan over the map, in the dictionary's enumeration order.
            foreach (var item in StruCamFaceToFaceType)
            {
                if (item.Value == code)
                {
                    return item.Key;
                }
            }
            return Face.WebFront;
        }

        private HoleType ConvertHoleType(ToolType holeType)
        {
            // Direct lookup, so a tool type missing from HoleTypeMap throws KeyNotFoundException.
            return HoleTypeMap[holeType];
        }

        internal static DimensionalReference ConvertDimensionalReference(DimensionReference? reference)
        {
            // A null reference, or a value with no case here, gives Default.
            if (reference.HasValue == true)
            {
                switch (reference.Value)
                {
                    case DimensionReference.At_End_Of_Piece:
                        return DimensionalReference.Bottom;
                    case DimensionReference.At_Start_Of_Piece:
                        return DimensionalReference.Top;
                    case DimensionReference.At_Center_Of_Piece:
                        return DimensionalReference.Centre;
                }
            }
            return DimensionalReference.Default;
        }

        internal static DimensionReference? ConvertDimensionalReference(DimensionalReference reference)
        {
            // Inverse of the overload above. Default, or any other value without a case, gives
            // null, so Top, Bottom and Centre are the only values that survive a round trip.
            switch (reference)
            {
                case DimensionalReference.Bottom:
                    return DimensionReference.At_End_Of_Piece;
                case DimensionalReference.Top:
                    return DimensionReference.At_Start_Of_Piece;
                case DimensionalReference.Centre:
                    return DimensionReference.At_Center_Of_Piece;
                default:
                    return null;                    
            }
        }

        private ToolType ConvertHoleType(HoleType holeType)
        {
            // this a bit lazy - but it works
            foreach (var pair in HoleTypeMap)
            {
                if (pair.Value == holeType)
                {
                    return pair.Key;
                }
            }
            return ToolType.Unknown;
        }

        private static ShapeType GetShapeTypeFromCode(string code)
        {
            // Matching ignores case because of ToLower, so "UB" and "ub" both map to
            // UniversalBeam. A null code throws NullReferenceException.
            switch (code.ToLower())
            {
                case "ub":
                    return ShapeType.UniversalBeam;
                case "uc":
                    return ShapeType.UniversalColumn;
                case "rsj":
                    return ShapeType.RolledSteelJoists;
                case "asb":
                    return ShapeType.AsymmetricBeamSection;
                case "rsc":
                    return ShapeType.RolledSteelChannels;
                case "pfc":
                    return ShapeType.ParallelFlangeChannels;
                case "rsa":
                    return ShapeType.RightSquareAngle;
                case "chs":
                    return ShapeType.CircularHollowSection;
                case "rod":
                    return ShapeType.CircularSection;
                case "shs":
                    return ShapeType.SquareHollowSection;
                case "rhs":
                    return ShapeType.RectangularHollowSection;
                case "tee":
                    return ShapeType.TeeSection;
                // Three codes all map to the flat section type.
                case "flat":
                case "plt":
                case "flt":
                    return ShapeType.FlatSection;

            }

            // Any code not listed gives Unknown.
            return ShapeType.Unknown;
        }

        #endregion
	}
}
