/*
 * Turns the parsed blocks of one DSTV file into a Piece. Build makes a fresh piece, then runs
 * SetHeader, SetHoles and the contour, mark and bend steps. SetHeader goes first because the
 * blind-hole test in SetHoles reads the section thicknesses it writes. The helpers share mData,
 * mCode and mPiece and write into the piece Build is making, so they only make sense inside a
 * Build call. Outer and inner contours become profiles, with arcs sampled into chord points.
 * Marking lines keep their arcs as arc edges.
 */
namespace TALLENEX.DstvReader
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using TALLENEX.DSTV;
    using TALLENEX.Shared.Geometry;
    using TALLENEX.StruCam;

    /// <summary>
    /// Makes a piece of the content of a DSTV file, in the form the piece view reads: faces by
    /// the profile code, Y measured up from the bottom edge of each face (the reference letters
    /// kept as dimension references), slots as two holes, arcs of contours sampled into points.
    /// </summary>
    internal class DstvPieceBuilder
    {
        #region Constants

        /// <summary>
        /// The angle one chord of a sampled arc spans, in degrees, as the piece view samples arcs
        /// when it writes a piece.
        /// </summary>
        internal const double ChordAngle = 18.0;

        /// <summary>
        /// The fewest chords an arc is sampled into.
        /// </summary>
        internal const int MinimumChords = 5;

        /// <summary>
        /// How far a chord may be longer than the diameter its radius gives, from the rounding of
        /// the file's numbers.
        /// </summary>
        private const double RadiusTolerance = 0.1;

        #endregion

        #region Data

        private readonly DstvData mData;
        private readonly string mCode;
        /// <summary>
        /// Replaced on each Build call, so the helpers always fill the piece Build returns.
        /// </summary>
        private Piece mPiece;

        #endregion

        #region Constructors

        internal DstvPieceBuilder(DstvData data)
        {
            mData = data;
            // The header's profile code drives the face-letter mapping, the section code and the
            // thickness handling in SetHeader.
            mCode = data.Header.ProfileCode;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Builds the piece.
        /// </summary>
        internal Piece Build()
        {
            mPiece = new Piece();
            SetHeader();
            SetHoles();
            foreach (DstvContour contour in mData.Contours)
            {
                // AK and IK contours become profiles; every other kind (KO punch or PU powder
                // marking) becomes a fitting.
                if (contour.Kind == DstvContour.ContourKind.Outer || contour.Kind == DstvContour.ContourKind.Inner)
                {
                    mPiece.Profiles.Add(MakeProfile(contour));
                }
                else
                {
                    mPiece.Fittings.Add(MakeMarkingLine(contour));
                }
            }
            foreach (DstvMark mark in mData.Marks)
            {
                mPiece.Fittings.Add(MakeTextMark(mark));
            }
            // Bend axes are copied as the file gives them, with no reference conversion of Y.
            foreach (DstvBend dstvBend in mData.Bends)
            {
                Bend bend = new Bend();
                bend.BendAxisStart = new Vector2(dstvBend.StartX, dstvBend.StartY);
                bend.BendAxisEnd = new Vector2(dstvBend.EndX, dstvBend.EndY);
                bend.BendAngle = dstvBend.Angle;
                bend.BendRadius = dstvBend.Radius;
                mPiece.Bends.Add(bend);
            }
            return mPiece;
        }

        private void SetHeader()
        {
            DstvHeader header = mData.Header;
            mPiece.OrderIdentification = header.OrderIdentification;
            mPiece.DrawingIdentification = header.DrawingIdentification;
            mPiece.PhaseIdentification = header.PhaseIdentification;
            mPiece.PieceIdentification = header.PieceIdentification;
            // The mark of the piece is also taken from the piece identification.
            mPiece.Mark = header.PieceIdentification;
            mPiece.Grade = header.SteelQuality;
            mPiece.Quantity = header.Quantity;
            mPiece.Length = header.Length;
            mPiece.WeightPerMetre = header.WeightPerMetre;
            mPiece.SurfaceAreaPerMetre = header.PaintSurfacePerMetre;
            // Each mitre list holds the start cut first, then the end cut.
            mPiece.WebMitres = new List<double>() { header.WebStartCut, header.WebEndCut };
            mPiece.FlangeMitres = new List<double>() { header.FlangeStartCut, header.FlangeEndCut };
            mPiece.HeaderTexts.AddRange(header.Texts);

            Section section = mPiece.Section;
            section.StockSize = header.Profile;
            // For M the shape is SHS when height and width differ by less than 0.001, otherwise
            // RHS.
            section.Shape = DstvUtility.GetSectionShape(mCode, header.ProfileHeight, header.FlangeWidth);
            section.Depth = header.ProfileHeight;
            section.Width = header.FlangeWidth;
            section.FlangeThickness = header.FlangeThickness;
            section.WebThickness = header.WebThickness;
            section.RootRadius = header.RootRadius;

            switch (mCode)
            {
                case "B":
                    // A plate's thickness may stand in any of the three thickness fields.
                    double thickness = new[] { header.WebThickness, header.FlangeThickness, header.FlangeWidth }.FirstOrDefault(x => x > 0.0);
                    // The width field held a thickness candidate, so it is overwritten. Depth
                    // keeps the profile height.
                    section.Width = section.WebThickness = section.FlangeThickness = thickness;
                    // Parameters for a plate are depth, then the thickness three times, then 0.
                    section.Parameters = new List<double>() { section.Depth, thickness, thickness, thickness, 0.0 };
                    break;
                case "RO":
                case "RU":
                    // Only a tube has a wall: the web thickness, or the flange thickness when the
                    // web thickness is not positive. A round bar gets 0.
                    double wall = mCode == "RO" ? (header.WebThickness > 0.0 ? header.WebThickness : header.FlangeThickness) : 0.0;
                    // Width is set to the profile height, so a round section is as wide as its
                    // diameter.
                    section.Width = header.ProfileHeight;
                    if (mCode == "RO")
                    {
                        section.WebThickness = section.FlangeThickness = wall;
                    }
                    section.Parameters = new List<double>() { header.ProfileHeight, wall, 0.0, 0.0, 0.0 };
                    break;
                default:
                    // Other profiles keep the order depth, width, flange thickness, web thickness,
                    // root radius.
                    section.Parameters = new List<double>() { section.Depth, section.Width, section.FlangeThickness, section.WebThickness, section.RootRadius };
                    break;
            }
        }

        private void SetHoles()
        {
            // Slot ids count from 1 across all holes of the file, one id per slot.
            int slotId = 1;
            foreach (DstvHole dstvHole in mData.Holes)
            {
                Face face = DstvUtility.GetFace(dstvHole.Face, mCode);
                Hole hole = new Hole(mPiece);
                hole.Face = face;
                hole.X = dstvHole.X;
                // Y is turned into height above the face's bottom edge. With a face depth of 200,
                // y 30 from 'o' gives 170, and y 30 from 'm' gives 130.
                hole.Y = DstvUtility.ToPieceY(dstvHole.Y, dstvHole.Reference, mPiece.GetFaceDepth(face));
                hole.DimReference = DstvUtility.GetReference(dstvHole.Reference);
                hole.Diameter = dstvHole.Diameter;
                hole.HoleDirection = ProfileDirection.XPositive;

                switch (dstvHole.Kind)
                {
                    case DstvHole.HoleKind.CounterSunk:
                        hole.ToolType = ToolType.CounterSink;
                        hole.HoleCode = 'C';
                        // A zero or negative depth or head diameter is stored as null, not as 0.
                        hole.Depth = dstvHole.Depth > 0.0 ? dstvHole.Depth : (double?)null;
                        hole.HeadDiameter = dstvHole.HeadDiameter > 0.0 ? dstvHole.HeadDiameter : (double?)null;
                        hole.CounterSunkAngle = dstvHole.CounterSinkAngle;
                        break;
                    case DstvHole.HoleKind.Thread:
                        hole.ToolType = ToolType.RightThread;
                        break;
                    case DstvHole.HoleKind.LeftThread:
                        hole.ToolType = ToolType.LeftThread;
                        break;
                    case DstvHole.HoleKind.Mark:
                        hole.ToolType = ToolType.PopMark;
                        hole.HoleCode = 'M';
                        break;
                    case DstvHole.HoleKind.Square:
                        hole.ToolType = dstvHole.IsSlot ? ToolType.SquareSlotMiller : ToolType.SquarePunch;
                        hole.HoleCode = dstvHole.IsSlot ? 'R' : 'S';
                        break;
                    default:
                        // A hole that stops short of the far side of its plate is blind.
                        bool blind = !dstvHole.IsSlot && dstvHole.Depth > 0.0 && dstvHole.Depth < FaceThickness(face) - 0.001;
                        hole.ToolType = blind ? ToolType.BlindHole : ToolType.Round;
                        hole.Depth = blind ? dstvHole.Depth : (double?)null;
                        break;
                }
                // The hole is added before its slot fields are set; the same object is changed
                // afterwards.
                mPiece.HoleList.Add(hole);

                if (dstvHole.IsSlot)
                {
                    hole.IsSlot = true;
                    hole.SlotId = slotId++;
                    hole.SlotLength = dstvHole.SlotLength;
                    hole.SlotHeight = dstvHole.SlotHeight;
                    hole.SlotAngle = dstvHole.SlotAngle;

                    // The slot's far end is a second, virtual hole at the hole's SlotX and SlotY.
                    // It copies the tool, code, direction and reference and shares the SlotId,
                    // which pairs the two.
                    Hole end = new Hole(mPiece);
                    end.Face = hole.Face;
                    end.X = hole.SlotX;
                    end.Y = hole.SlotY;
                    end.Diameter = hole.Diameter;
                    end.ToolType = hole.ToolType;
                    end.HoleCode = hole.HoleCode;
                    end.HoleDirection = hole.HoleDirection;
                    end.DimReference = hole.DimReference;
                    end.SlotId = hole.SlotId;
                    end.IsVirtual = true;
                    mPiece.HoleList.Add(end);
                }
            }
        }

        /// <summary>
        /// The thickness of the plate of a face: the web thickness for the web faces, the flange
        /// thickness for the flanges.
        /// </summary>
        private double FaceThickness(Face face)
        {
            Section section = mPiece.Section;
            // A flange face gives the flange thickness; every other face, including None, gives
            // the web thickness.
            return (face == Face.TopFlange || face == Face.BottomFlange) ? section.FlangeThickness : section.WebThickness;
        }

        /// <summary>
        /// An outer or inner contour as a profile: one point for each straight stretch, arcs
        /// sampled into chords. Each point carries the bevels of the stretch that starts at it.
        /// The closing point of the file, the first point again, ends the last stretch.
        /// </summary>
        private Profile MakeProfile(DstvContour contour)
        {
            Face face = DstvUtility.GetFace(contour.Face, mCode);
            double faceHeight = mPiece.GetFaceDepth(face);
            Profile profile = new Profile(mPiece);
            profile.Face = face;
            profile.ProfileTypeSetting = contour.Kind == DstvContour.ContourKind.Outer ? Profile.ProfileType.External : Profile.ProfileType.Internal;

            // An unclosed contour is closed with a straight stretch back to its first point.
            List<DstvContourPoint> points = new List<DstvContourPoint>(contour.Points);
            // The reader's contour check ensures a closed contour has at least three distinct
            // points, so the list is not empty here.
            DstvContourPoint first = points[0];
            DstvContourPoint last = points[points.Count - 1];
            if (Math.Abs(first.X - last.X) > 0.001 || Math.Abs(first.Y - last.Y) > 0.001)
            {
                // The added closing point copies the first point's reference, so its Y converts
                // the same way.
                points.Add(new DstvContourPoint() { X = first.X, Y = first.Y, Reference = first.Reference });
            }

            for (int i = 1; i < points.Count; i++)
            {
                DstvContourPoint from = points[i - 1];
                DstvContourPoint to = points[i];
                // Each end converts its Y with its own reference letter, so the references may
                // differ along a contour.
                Vector2 start = new Vector2(from.X, DstvUtility.ToPieceY(from.Y, from.Reference, faceHeight));
                Vector2 end = new Vector2(to.X, DstvUtility.ToPieceY(to.Y, to.Reference, faceHeight));
                // Bevels and radius are read from the point a stretch ends at but stored on the
                // point it starts at.
                Pair firstBevel = new Pair(to.FirstBevelAngle, to.FirstBevelDepth);
                Pair secondBevel = new Pair(to.SecondBevelAngle, to.SecondBevelDepth);
                // The stretch keeps the reference of the point it starts from.
                DimensionReference? reference = DstvUtility.GetReference(from.Reference);

                List<Vector2> chordStarts = new List<Vector2>() { start };
                if (to.Radius != 0.0)
                {
                    // An arc replaces the single start with its chord starts. The end is not
                    // added, because it starts the next stretch.
                    chordStarts = SampleArc(start, end, to.Radius, to);
                }
                for (int k = 0; k < chordStarts.Count; k++)
                {
                    ProfilePoint point = new ProfilePoint(mPiece, face, new Pair(chordStarts[k].X, chordStarts[k].Y), firstBevel, secondBevel);
                    point.DstvDimensionalReference = reference;
                    if (chordStarts.Count > 1)
                    {
                        // Only the first and last chord starts are marked Arc and the rest are
                        // filler points. For five chords, k 0 and 4 are Arc and k 1 to 3 are
                        // filler. Straight stretches keep the default edge type.
                        point.SourceEdgeType = (k == 0 || k == chordStarts.Count - 1) ? ProfilePoint.EdgeType.Arc : ProfilePoint.EdgeType.FillerPoint;
                    }
                    profile.ProfilePoints.Add(point);
                }
            }
            return profile;
        }

        /// <summary>
        /// The start points of the chords of an arc from one point to another: one chord for each
        /// 18 degrees and at least five, the first at the arc's start.
        /// </summary>
        private static List<Vector2> SampleArc(Vector2 start, Vector2 end, double radius, DstvContourPoint point)
        {
            double centreX, centreY;
            double chord = start.DistanceToPoint(end);
            double r = Math.Abs(radius);
            // With radius 10, a chord of 20.05 is accepted and a chord of 20.2 throws.
            if (chord > 2.0 * r + RadiusTolerance)
            {
                throw new DstvFormatException(string.Format(CultureInfo.InvariantCulture,
                    "The arc of radius {0} to the contour point ({1}, {2}) cannot reach it: the radius is too small.", radius, point.X, point.Y));
            }
            // Raising the radius to half the chord keeps a centre findable. A chord of 20.05 with
            // radius 10 gives r = 10.025.
            r = Math.Max(r, 0.5 * chord);
            // The sign of the radius picks the side of the chord the centre lies on.
            StruCam.Geometry.FindCentreFromRadiusAndTwoPoints(start.X, start.Y, end.X, end.Y, Math.Sign(radius) * r, out centreX, out centreY);
            Vector2 centre = new Vector2(centreX, centreY);

            // The sweep is the arc angle below half a turn. Math.Min keeps rounding from passing a
            // value above 1 to Asin.
            double sweep = 2.0 * Math.Asin(Math.Min(1.0, chord / (2.0 * r)));
            // For example, r 10 and chord 14.14 give a 90 degree sweep and 5 chords, and a 180
            // degree sweep gives 10. A 30 degree sweep rounds to 2 chords and is raised to 5.
            int count = Math.Max(Convert.ToInt32(sweep * 180.0 / Math.PI / ChordAngle), MinimumChords);
            double startAngle = Math.Atan2(start.Y - centreY, start.X - centreX);
            // A negative radius makes the step negative, so the angles run clockwise from the
            // start.
            double step = Math.Sign(radius) * sweep / count;

            List<Vector2> points = new List<Vector2>(count) { start };
            for (int k = 1; k < count; k++)
            {
                double angle = startAngle + k * step;
                points.Add(centre + r * new Vector2(Math.Cos(angle), Math.Sin(angle)));
            }
            return points;
        }

        /// <summary>
        /// A KO or PU marking line as a fitting with one scribe contour: punch marking is a
        /// scribe, powder marking a stamp. An arc is an arc edge.
        /// </summary>
        private Fitting MakeMarkingLine(DstvContour contour)
        {
            Face face = DstvUtility.GetFace(contour.Face, mCode);
            double faceHeight = mPiece.GetFaceDepth(face);
            Fitting fitting = new Fitting();
            fitting.Face = face;
            fitting.TypeOfProfileMark = contour.Kind == DstvContour.ContourKind.PunchMarking ? Fitting.ProfileMarkType.Scribe : Fitting.ProfileMarkType.Stamp;

            // The whole scribe takes the reference of the first point only, though each point's Y
            // still uses its own reference.
            ScribeContour scribe = new ScribeContour(mPiece, face, DstvUtility.GetReference(contour.Points[0].Reference));
            for (int i = 1; i < contour.Points.Count; i++)
            {
                DstvContourPoint from = contour.Points[i - 1];
                DstvContourPoint to = contour.Points[i];
                Vector2 start = new Vector2(from.X, DstvUtility.ToPieceY(from.Y, from.Reference, faceHeight));
                Vector2 end = new Vector2(to.X, DstvUtility.ToPieceY(to.Y, to.Reference, faceHeight));
                // A zero radius, or an arc whose ends coincide, gives a straight edge.
                if (to.Radius == 0.0 || start == end)
                {
                    scribe.AddEdge(new ContourEdge(start, end));
                    continue;
                }

                double r = Math.Max(Math.Abs(to.Radius), 0.5 * start.DistanceToPoint(end));
                // The check uses the file's radius before the raise, with the same 0.1 tolerance
                // as SampleArc.
                if (start.DistanceToPoint(end) > 2.0 * Math.Abs(to.Radius) + RadiusTolerance)
                {
                    throw new DstvFormatException(string.Format(CultureInfo.InvariantCulture,
                        "The arc of radius {0} to the marking point ({1}, {2}) cannot reach it: the radius is too small.", to.Radius, to.X, to.Y));
                }
                double centreX, centreY;
                StruCam.Geometry.FindCentreFromRadiusAndTwoPoints(start.X, start.Y, end.X, end.Y, Math.Sign(to.Radius) * r, out centreX, out centreY);
                // A positive radius gives an anticlockwise arc, and a negative one a clockwise
                // arc.
                scribe.AddEdge(new ContourArcEdge(start, end, new Vector2(centreX, centreY), to.Radius > 0.0 ? ArcDirection.AntiClockwise : ArcDirection.Clockwise));
            }
            fitting.AddContour(scribe);
            return fitting;
        }

        /// <summary>
        /// An SI text as a fitting with its mark name, position, height and angle.
        /// </summary>
        private Fitting MakeTextMark(DstvMark mark)
        {
            Face face = DstvUtility.GetFace(mark.Face, mCode);
            Fitting fitting = new Fitting();
            fitting.Face = face;
            fitting.TypeOfProfileMark = Fitting.ProfileMarkType.Scribe;
            fitting.MarkName = mark.Text;
            fitting.X = mark.X;
            // Only Y is converted; the text height and angle are kept as the file gives them.
            fitting.Y = DstvUtility.ToPieceY(mark.Y, mark.Reference, mPiece.GetFaceDepth(face));
            fitting.Height = mark.Height;
            fitting.Angle = mark.Angle;
            return fitting;
        }

        #endregion
    }
}
