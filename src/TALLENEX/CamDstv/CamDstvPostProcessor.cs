namespace TALLENEX.CamDstv
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using TALLENEX.DSTV;
    using TALLENEX.Shared.Geometry;
    using TALLENEX.StruCam;

    /// <summary>
    /// Writes a piece as a DSTV NC file: the inverse of the DSTV reader.
    /// </summary>
    /// <remarks>
    /// The piece is taken as the piece view prepares it for output: Y measured up from the bottom
    /// edge of each face, a slot as its hole and a virtual hole at its far end, the stamp as a
    /// hole record of its own (not written), arcs of profiles sampled into chords (written as
    /// arcs again where the chords lie on one). Face letters follow the profile code as the
    /// reader reads them.
    /// </remarks>
    public class CamDstvPostProcessor
    {
        #region Constants

        /// <summary>
        /// How far a sampled point may lie off the arc found through its run, for the run to be
        /// written as an arc.
        /// </summary>
        private const double ArcTolerance = 0.05;

        #endregion

        #region Data

        private bool mIsRunningAsPostProcessor = true;
        private List<string> mHeaderComments = new List<string>();
        private ParDstv mDstvParameters = new ParDstv();

        #endregion

        #region Properties

        /// <summary>
        /// True (the default) when the writer runs as the post-processor of a model: each file
        /// then names itself in a comment straight after ST. The viewer turns it off, so that a
        /// file it saves holds only the comments it is given.
        /// </summary>
        public bool IsRunningAsPostProcessor
        {
            get { return mIsRunningAsPostProcessor; }
            set { mIsRunningAsPostProcessor = value; }
        }

        /// <summary>
        /// The comment lines written at the end of the header, just before the first block after
        /// it, in order. A line that does not begin with ** is written after "** ".
        /// </summary>
        public List<string> HeaderComments
        {
            get { return mHeaderComments; }
        }

        /// <summary>
        /// The parameters of the output, as the Set...Defaults methods leave them.
        /// </summary>
        public ParDstv DstvParameters
        {
            get { return mDstvParameters; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Makes the output follow the 1990 edition of the standard.
        /// </summary>
        public void Set1990StandardDefaults()
        {
            mDstvParameters.Standard = ParDstv.Standard1990;
        }

        /// <summary>
        /// Makes the output follow the 1998 edition of the standard.
        /// </summary>
        public void Set1998StandardDefaults()
        {
            mDstvParameters.Standard = ParDstv.Standard1998;
        }

        /// <summary>
        /// The DSTV face of a face of a tee. The piece holds a tee like an I section without its
        /// bottom flange: the stem on the web faces, the flange on the top flange face. DSTV
        /// stands the flange up as the front face, the stem lying back from it, so web and flange
        /// faces change places: the front web is the top face, the top flange the front face, the
        /// rear web the bottom face and the bottom flange the rear face. Applied twice it gives
        /// the face back, so it also gives a DSTV face's face of the piece.
        /// </summary>
        public static Face CamFaceToDstvTeeFace(Face face)
        {
            switch (face)
            {
                case Face.WebFront: return Face.TopFlange;
                case Face.TopFlange: return Face.WebFront;
                case Face.WebRear: return Face.BottomFlange;
                case Face.BottomFlange: return Face.WebRear;
                default: return face;
            }
        }

        /// <summary>
        /// Writes a piece as a DSTV file.
        /// </summary>
        /// <param name="piece">The piece, prepared for output.</param>
        /// <param name="filename">The file to write; an existing file is replaced.</param>
        /// <param name="parameters">The output parameters; null for those of
        /// <see cref="DstvParameters"/>.</param>
        public void ProcessPiece(Piece piece, string filename, ParDstv parameters)
        {
            ParDstv options = parameters ?? mDstvParameters;
            DstvData data = CreateDstvData(piece);
            if (mIsRunningAsPostProcessor)
            {
                data.TitleComment = Path.GetFileName(filename);
            }

            using (StreamWriter writer = new StreamWriter(filename, false, DstvText.FileEncoding))
            {
                writer.NewLine = "\r\n";
                data.Write(writer, options.Is1998Layout);
            }
        }

        /// <summary>
        /// The DSTV content of a piece, with the header comments of this writer.
        /// </summary>
        internal DstvData CreateDstvData(Piece piece)
        {
            string code;
            DstvUtility.ConvertToDSTVShapeCode(piece.Section.Shape, out code);

            DstvData data = new DstvData();
            data.Header = CreateHeader(piece, code);
            data.HeaderComments.AddRange(mHeaderComments);
            AddHoles(data, piece, code);

            foreach (Profile profile in piece.Profiles.Where(x => x.ProfilePoints.Count >= 3))
            {
                data.Contours.Add(CreateContour(piece, profile, code));
            }

            foreach (Fitting fitting in piece.Fittings)
            {
                if (!string.IsNullOrEmpty(fitting.MarkName))
                {
                    DstvMark mark = new DstvMark();
                    mark.Face = DstvUtility.GetFaceLetter(fitting.Face, code);
                    mark.X = fitting.X;
                    mark.Y = fitting.Y;
                    mark.Angle = fitting.Angle;
                    mark.Height = fitting.Height;
                    mark.Text = fitting.MarkName;
                    data.Marks.Add(mark);
                }
                foreach (ScribeContour contour in fitting.Contours)
                {
                    data.Contours.AddRange(CreateMarkingLines(piece, fitting, contour, code));
                }
            }

            foreach (Bend bend in piece.Bends)
            {
                DstvBend dstvBend = new DstvBend();
                dstvBend.Face = 'v';
                dstvBend.StartX = bend.BendAxisStart.X;
                dstvBend.StartY = bend.BendAxisStart.Y;
                dstvBend.EndX = bend.BendAxisEnd.X;
                dstvBend.EndY = bend.BendAxisEnd.Y;
                dstvBend.Angle = bend.BendAngle;
                dstvBend.Radius = bend.BendRadius;
                data.Bends.Add(dstvBend);
            }
            return data;
        }

        #endregion

        #region Header

        private static DstvHeader CreateHeader(Piece piece, string code)
        {
            Section section = piece.Section;
            DstvHeader header = new DstvHeader();
            header.OrderIdentification = piece.OrderIdentification;
            header.DrawingIdentification = piece.DrawingIdentification;
            header.PhaseIdentification = piece.PhaseIdentification;
            header.PieceIdentification = piece.PieceIdentification.Length > 0 ? piece.PieceIdentification : piece.Mark;
            header.SteelQuality = piece.Grade;
            header.Quantity = piece.Quantity;
            header.Profile = section.StockSize.Length > 0 ? section.StockSize : section.Shape;
            header.ProfileCode = code;
            header.FileLength = piece.Length;
            header.ProfileHeight = section.Depth;
            header.FlangeWidth = section.Width;
            header.FlangeThickness = section.FlangeThickness;
            header.WebThickness = section.WebThickness;
            header.RootRadius = section.RootRadius;
            header.WeightPerMetre = piece.WeightPerMetre;
            header.PaintSurfacePerMetre = piece.SurfaceAreaPerMetre;
            header.WebStartCut = MitreAt(piece.WebMitres, 0);
            header.WebEndCut = MitreAt(piece.WebMitres, 1);
            header.FlangeStartCut = MitreAt(piece.FlangeMitres, 0);
            header.FlangeEndCut = MitreAt(piece.FlangeMitres, 1);
            header.Texts.AddRange(piece.HeaderTexts);

            if (code == "B")
            {
                // A plate's thickness goes in all three thickness fields.
                double thickness = section.Width > 0.0 ? section.Width : section.WebThickness;
                header.FlangeWidth = header.FlangeThickness = header.WebThickness = thickness;
            }
            else if (code == "RO" || code == "RU")
            {
                // Round sections keep their diameter and wall in the parameters.
                double diameter = section.Parameters.Count > 0 && section.Parameters[0] > 0.0 ? section.Parameters[0] : section.Depth;
                header.ProfileHeight = header.FlangeWidth = diameter;
                if (code == "RO")
                {
                    double wall = section.Parameters.Count > 1 && section.Parameters[1] > 0.0 ? section.Parameters[1] : section.WebThickness;
                    header.WebThickness = header.FlangeThickness = wall;
                }
            }
            return header;
        }

        private static double MitreAt(IList<double> mitres, int index)
        {
            return mitres != null && mitres.Count > index ? mitres[index] : 0.0;
        }

        #endregion

        #region Holes

        /// <summary>
        /// A BO line for every hole, slot and mark. The virtual end hole of a slot gives the
        /// slot's length and angle; the stamp record is not a hole.
        /// </summary>
        private static void AddHoles(DstvData data, Piece piece, string code)
        {
            foreach (Hole hole in piece.HoleList)
            {
                if (hole.IsStamp || hole.IsVirtual)
                {
                    continue;
                }

                DstvHole dstvHole = new DstvHole();
                dstvHole.Face = DstvUtility.GetFaceLetter(hole.Face, code);
                dstvHole.Reference = DstvUtility.GetReferenceLetter(hole.DimReference);
                dstvHole.X = hole.X;
                dstvHole.Y = DstvUtility.ToFileY(hole.Y, dstvHole.Reference, piece.GetFaceDepth(hole.Face));
                dstvHole.Diameter = hole.Diameter;
                dstvHole.Kind = GetHoleKind(hole);
                dstvHole.Depth = hole.Depth.HasValue && hole.Depth.Value > 0.0 ? hole.Depth.Value : 0.0;
                if (dstvHole.Kind == DstvHole.HoleKind.CounterSunk)
                {
                    dstvHole.CounterSinkAngle = hole.CounterSunkAngle;
                    dstvHole.HeadDiameter = hole.HeadDiameter.HasValue ? hole.HeadDiameter.Value : 0.0;
                }
                else if (dstvHole.Kind == DstvHole.HoleKind.Drilled && hole.ToolType != ToolType.BlindHole)
                {
                    dstvHole.Depth = 0.0;
                }

                if (hole.IsSlot)
                {
                    dstvHole.IsSlot = true;
                    dstvHole.Depth = 0.0;
                    dstvHole.SlotLength = hole.SlotLength;
                    dstvHole.SlotHeight = hole.SlotHeight;
                    dstvHole.SlotAngle = hole.SlotAngle;

                    Hole end = piece.HoleList.FirstOrDefault(x => x.IsVirtual && x.SlotId == hole.SlotId && x.Face == hole.Face);
                    if (end != null)
                    {
                        double dx = end.X - hole.X;
                        double dy = end.Y - hole.Y;
                        double length = Math.Sqrt(dx * dx + dy * dy);
                        if (length > 0.001)
                        {
                            dstvHole.SlotLength = length;
                            dstvHole.SlotAngle = Math.Round(Math.Atan2(dy, dx) * 180.0 / Math.PI, 6);
                        }
                    }
                }
                data.Holes.Add(dstvHole);
            }
        }

        /// <summary>
        /// The DSTV kind of a hole, from its tool, or from its hole code when the tool says no
        /// more than round.
        /// </summary>
        private static DstvHole.HoleKind GetHoleKind(Hole hole)
        {
            switch (hole.ToolType)
            {
                case ToolType.CounterSink: return DstvHole.HoleKind.CounterSunk;
                case ToolType.RightThread: return DstvHole.HoleKind.Thread;
                case ToolType.LeftThread: return DstvHole.HoleKind.LeftThread;
                case ToolType.PopMark: return DstvHole.HoleKind.Mark;
                case ToolType.SquarePunch:
                case ToolType.SquareSlotMiller: return DstvHole.HoleKind.Square;
                case ToolType.BlindHole: return DstvHole.HoleKind.Drilled;
            }

            switch (hole.HoleCode)
            {
                case 'S': return hole.IsSlot ? DstvHole.HoleKind.Drilled : DstvHole.HoleKind.Square;
                case 'C': return DstvHole.HoleKind.CounterSunk;
                case 'M': return DstvHole.HoleKind.Mark;
                default: return DstvHole.HoleKind.Drilled;
            }
        }

        #endregion

        #region Contours

        /// <summary>
        /// A profile as an AK or IK contour, closed by repeating its first point. A run of chords
        /// that the piece view sampled from an arc (an arc chord, filler chords, an arc chord) is
        /// written as the arc when its points lie on one.
        /// </summary>
        private static DstvContour CreateContour(Piece piece, Profile profile, string code)
        {
            DstvContour contour = new DstvContour();
            contour.Kind = profile.ProfileTypeSetting == Profile.ProfileType.External ? DstvContour.ContourKind.Outer : DstvContour.ContourKind.Inner;
            contour.Face = DstvUtility.GetFaceLetter(profile.Face, code);
            double faceHeight = piece.GetFaceDepth(profile.Face);

            List<ProfilePoint> points = profile.ProfilePoints;
            int count = points.Count;
            contour.Points.Add(FilePoint(points[0], Position(points[0]), 0.0, null, faceHeight));

            int i = 0;
            while (i < count)
            {
                int last = ArcRunEnd(points, i);
                if (last > i)
                {
                    List<Vector2> run = new List<Vector2>();
                    for (int k = i; k <= last + 1; k++)
                    {
                        run.Add(Position(points[k % count]));
                    }

                    List<Tuple<Vector2, double>> arcs = FitArcs(run);
                    if (arcs != null)
                    {
                        foreach (Tuple<Vector2, double> arc in arcs)
                        {
                            contour.Points.Add(FilePoint(points[(last + 1) % count], arc.Item1, arc.Item2, points[i], faceHeight));
                        }
                        i = last + 1;
                        continue;
                    }
                }

                // A chord of no length (a corner of zero radius sampled into points at one
                // place) adds no point: the corner is written once.
                ProfilePoint next = points[(i + 1) % count];
                if (Position(next).DistanceToPoint(Position(points[i])) > 1e-9)
                {
                    contour.Points.Add(FilePoint(next, Position(next), 0.0, points[i], faceHeight));
                }
                i++;
            }
            return contour;
        }

        /// <summary>
        /// The index of the last chord of an arc run starting at a chord, or the chord itself when
        /// no run starts there.
        /// </summary>
        private static int ArcRunEnd(List<ProfilePoint> points, int first)
        {
            if (points[first].SourceEdgeType != ProfilePoint.EdgeType.Arc)
            {
                return first;
            }
            int k = first + 1;
            while (k < points.Count && points[k].SourceEdgeType == ProfilePoint.EdgeType.FillerPoint)
            {
                k++;
            }
            return (k > first + 1 && k < points.Count && points[k].SourceEdgeType == ProfilePoint.EdgeType.Arc) ? k : first;
        }

        /// <summary>
        /// The arcs through a run of points: the circle through its first, middle and last points,
        /// when every point lies on it, as one arc or, past a half circle, two. Each arc is its
        /// end point and its signed radius (above 0 anticlockwise). Null when the points do not
        /// lie on one circle.
        /// </summary>
        private static List<Tuple<Vector2, double>> FitArcs(List<Vector2> run)
        {
            Vector2 a = run[0];
            Vector2 b = run[run.Count / 2];
            Vector2 c = run[run.Count - 1];
            double d = 2.0 * (a.X * (b.Y - c.Y) + b.X * (c.Y - a.Y) + c.X * (a.Y - b.Y));
            if (Math.Abs(d) < 1e-9)
            {
                return null;
            }
            double a2 = a.LengthSquared(), b2 = b.LengthSquared(), c2 = c.LengthSquared();
            Vector2 centre = new Vector2((a2 * (b.Y - c.Y) + b2 * (c.Y - a.Y) + c2 * (a.Y - b.Y)) / d,
                                         (a2 * (c.X - b.X) + b2 * (a.X - c.X) + c2 * (b.X - a.X)) / d);
            double radius = centre.DistanceToPoint(a);
            double tolerance = Math.Max(ArcTolerance, 0.002 * radius);

            double sweep = 0.0;
            for (int k = 0; k < run.Count; k++)
            {
                if (Math.Abs(centre.DistanceToPoint(run[k]) - radius) > tolerance)
                {
                    return null;
                }
                if (k > 0)
                {
                    Vector2 from = run[k - 1] - centre;
                    Vector2 to = run[k] - centre;
                    sweep += Math.Atan2(from.X * to.Y - from.Y * to.X, from.X * to.X + from.Y * to.Y);
                }
            }

            double sign = sweep > 0.0 ? 1.0 : -1.0;
            List<Tuple<Vector2, double>> arcs = new List<Tuple<Vector2, double>>();
            if (Math.Abs(sweep) > Math.PI + 1e-6)
            {
                Vector2 start = a - centre;
                double angle = Math.Atan2(start.Y, start.X) + 0.5 * sweep;
                arcs.Add(Tuple.Create(centre + radius * new Vector2(Math.Cos(angle), Math.Sin(angle)), sign * radius));
            }
            arcs.Add(Tuple.Create(c, sign * radius));
            return arcs;
        }

        /// <summary>
        /// A point of a DSTV contour at a position, with the reference of a profile point and the
        /// bevels of the stretch that ends there (those of the profile point it starts from).
        /// </summary>
        private static DstvContourPoint FilePoint(ProfilePoint referencePoint, Vector2 position, double radius, ProfilePoint stretchStart, double faceHeight)
        {
            DstvContourPoint point = new DstvContourPoint();
            point.Reference = DstvUtility.GetReferenceLetter(referencePoint.DstvDimensionalReference);
            point.X = position.X;
            point.Y = DstvUtility.ToFileY(position.Y, point.Reference, faceHeight);
            point.Radius = radius;
            if (stretchStart != null)
            {
                point.FirstBevelAngle = stretchStart.FirstBevel.X;
                point.FirstBevelDepth = stretchStart.FirstBevel.Y;
                point.SecondBevelAngle = stretchStart.SecondBevel.X;
                point.SecondBevelDepth = stretchStart.SecondBevel.Y;
            }
            return point;
        }

        private static Vector2 Position(ProfilePoint point)
        {
            return new Vector2(point.X, point.Y);
        }

        /// <summary>
        /// A scribe contour as KO (scribed) or PU (stamped) marking lines: a new line wherever an
        /// edge does not start where the one before ended. Arcs of more than a half circle are
        /// written as two.
        /// </summary>
        private static IEnumerable<DstvContour> CreateMarkingLines(Piece piece, Fitting fitting, ScribeContour scribe, string code)
        {
            Face face = scribe.Face != Face.None ? scribe.Face : fitting.Face;
            char reference = DstvUtility.GetReferenceLetter(scribe.DstvDimensionalReference);
            double faceHeight = piece.GetFaceDepth(face);
            DstvContour line = null;
            Vector2 lastEnd = Vector2.Zero;

            foreach (ContourEdge edge in scribe.Edges)
            {
                if (line == null || edge.Start.DistanceToPoint(lastEnd) > 0.001)
                {
                    if (line != null)
                    {
                        yield return line;
                    }
                    line = new DstvContour();
                    line.Kind = fitting.TypeOfProfileMark == Fitting.ProfileMarkType.Scribe ? DstvContour.ContourKind.PunchMarking : DstvContour.ContourKind.PowderMarking;
                    line.Face = DstvUtility.GetFaceLetter(face, code);
                    line.Points.Add(MarkingPoint(edge.Start, 0.0, reference, faceHeight));
                }

                ContourArcEdge arc = edge as ContourArcEdge;
                if (arc != null)
                {
                    double sweep = arc.SweepAngle;
                    double radius = (sweep > 0.0 ? 1.0 : -1.0) * arc.Radius;
                    if (Math.Abs(sweep) > Math.PI + 1e-6)
                    {
                        line.Points.Add(MarkingPoint(arc.GetPositionAlongEdge(0.5), radius, reference, faceHeight));
                    }
                    line.Points.Add(MarkingPoint(arc.End, radius, reference, faceHeight));
                }
                else
                {
                    line.Points.Add(MarkingPoint(edge.End, 0.0, reference, faceHeight));
                }
                lastEnd = edge.End;
            }
            if (line != null)
            {
                yield return line;
            }
        }

        private static DstvContourPoint MarkingPoint(Vector2 position, double radius, char reference, double faceHeight)
        {
            DstvContourPoint point = new DstvContourPoint();
            point.Reference = reference;
            point.X = position.X;
            point.Y = DstvUtility.ToFileY(position.Y, reference, faceHeight);
            point.Radius = radius;
            return point;
        }

        #endregion
    }
}
