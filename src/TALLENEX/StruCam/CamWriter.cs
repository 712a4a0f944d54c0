namespace TALLENEX.StruCam
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using TALLENEX.StruCam.IO;

    /// <summary>
    /// Writes a piece to a .cam file, in the layout of version 30 or the older one of version 15.
    /// <see cref="CamFileStruCad"/> reads both back.
    /// </summary>
    /// <remarks>
    /// <para>The file is plain text, one record a line, "*" lines being comments (the text
    /// conventions are on <see cref="CamFileText"/>). It runs, in order:</para>
    /// <list type="number">
    /// <item>The head line "Contract : X Mark : X Revision : X Date : X Version : X Type : X":
    /// the piece's contract, mark and revision, the date written, the file version and the
    /// section's shape code.</item>
    /// <item>Twelve values, one a line: process control, piece orientation and colour code (whole
    /// numbers a piece does not hold, written 0), the steel grade, the section class, material
    /// code, section type and shape profile name (texts a piece does not hold, written empty), the
    /// weight per length, the flat bar flag (1 for a plate) and two spare texts.</item>
    /// <item>Three counted blocks (consumable rollers, tools, statistics), each a count and that
    /// many lines; a piece holds none of them, so each count is 0.</item>
    /// <item>Header item blocks, each a count, the block's name and that many texts:
    /// Identification (order, drawing, phase and piece identification) and UserAttributes.</item>
    /// <item>Sections, each a name in brackets and its lines:
    /// [Piece] (length, quantity, surface area per length);
    /// [Section] (stock size, depth, width, web and flange thickness, root radius, and a line with
    /// the parameters);
    /// [Holes] (a count, then a hole a line: face, x, y, diameter, tool, hole code, direction,
    /// dimension reference, depth, head diameter, countersink angle, slot flag, virtual flag, slot
    /// id, slot length, slot height, slot angle);
    /// [HoleGroups] (a count, then a group a line: its kind and the indexes of its holes in
    /// [Holes]);
    /// [Profiles] (a count, then for each profile its face, kind, point count and scribe type,
    /// then a point a line: x, y, the two bevels as angle and depth, the kind of edge starting
    /// there and its dimension reference);
    /// [ScribeData] (the fittings: a count, then for each its face, mark kind, x, y, height,
    /// angle, text and contour count, then for each contour its face, dimension reference and
    /// edge count, and an edge a line: "Line,sx,sy,ex,ey" or "Arc,sx,sy,ex,ey,cx,cy,direction");
    /// [FittingGroups] (a count, then for each group a line with its kind and marking GUIDs and a
    /// line with the indexes of its fittings in [ScribeData]);
    /// [Bends] (a count, then a bend a line: axis start x, y, end x, y, angle, radius);
    /// [SLPolyLines] (a count, then for each line its face and point count, and a point a line:
    /// x, y, full power flag, radius);
    /// [Mitres] (a line of web mitres and a line of flange mitres);
    /// [ShapeProfile] (only for a piece with one: the stock size, the length, a roller count of 0
    /// and an instruction count, then a vertex a line: x, y).</item>
    /// </list>
    /// <para>Version 15, the older layout, holds the head, the Identification block, [Piece],
    /// [Section], [Holes], [Profiles] with points and bevels, [ScribeData] with the text fittings
    /// only, and [ShapeProfile]. It leaves out the user attributes, hole groups, the profiles'
    /// scribe type and the points' edge kind and dimension reference, the contour fittings,
    /// fitting groups, bends, SL lines and mitres. Any version below 30 is written this way.</para>
    /// </remarks>
    public class CamWriter
    {
        #region Data

        private readonly Piece mPiece;
        private StringBuilder mText;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a writer of a piece.
        /// </summary>
        public CamWriter(Piece piece)
        {
            if (piece == null)
            {
                throw new ArgumentNullException("piece");
            }
            mPiece = piece;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Writes the piece to a file, replacing it, in the layout of the given version: 30 (or
        /// above) for the current layout, anything lower for the older layout of version 15. The
        /// version is recorded in the file.
        /// </summary>
        public void Write(string filename, int version)
        {
            string text = GetText(version);
            File.WriteAllText(filename, text, new UTF8Encoding(false));
        }

        /// <summary>
        /// The text of the file.
        /// </summary>
        private string GetText(int version)
        {
            bool current = version >= Piece.CurrentVersion;
            mText = new StringBuilder();

            WriteHead(version, current);
            WriteSection();
            WriteHoles(current);
            WriteProfiles(current);
            WriteFittings(current);
            if (current)
            {
                WriteBends();
                WriteSLPolyLines();
                WriteMitres();
            }
            WriteShapeProfile();

            string text = mText.ToString();
            mText = null;
            return text;
        }

        #endregion

        #region Head

        private void WriteHead(int version, bool current)
        {
            string date = DateTime.Now.ToString("yyyy'/'MM'/'dd", CultureInfo.InvariantCulture);
            Line(CamFileText.HeadLine(mPiece.Contract, mPiece.Mark, mPiece.Revision, date, version, mPiece.Section.Shape));

            Comment("Process control, piece orientation, colour code");
            Line(CamFileText.Number(0));
            Line(CamFileText.Number(0));
            Line(CamFileText.Number(0));
            Comment("Steel grade");
            Line(CamFileText.Record(mPiece.Grade));
            Comment("Section class, material code, section type, shape profile");
            Line(string.Empty);
            Line(string.Empty);
            Line(string.Empty);
            Line(string.Empty);
            Comment("Weight per length");
            Line(CamFileText.Number(mPiece.WeightPerMetre));
            Comment("Flat bar, extra 1, extra 2");
            Line(CamFileText.Flag(mPiece.IsAPlate()));
            Line(string.Empty);
            Line(string.Empty);
            Comment("Consumable rollers, tools, statistics");
            Line(CamFileText.Number(0));
            Line(CamFileText.Number(0));
            Line(CamFileText.Number(0));

            Comment("Order, drawing, phase and piece identification");
            HeaderItems(CamFileText.IdentificationHeader, new List<string>()
            {
                mPiece.OrderIdentification,
                mPiece.DrawingIdentification,
                mPiece.PhaseIdentification,
                mPiece.PieceIdentification
            });
            if (current)
            {
                Comment("User attributes");
                HeaderItems(CamFileText.UserAttributesHeader, mPiece.UserAttributes);
            }
        }

        private void HeaderItems(string name, List<string> items)
        {
            Line(CamFileText.Number(items.Count));
            Line(name);
            foreach (string item in items)
            {
                Line(CamFileText.Record(item ?? string.Empty));
            }
        }

        #endregion

        #region Piece, section and holes

        private void WriteSection()
        {
            Line(CamFileText.PieceSection);
            Comment("Length, quantity, surface area per length");
            Line(CamFileText.Number(mPiece.Length));
            Line(CamFileText.Number(mPiece.Quantity));
            Line(CamFileText.Number(mPiece.SurfaceAreaPerMetre));

            Section section = mPiece.Section;
            Line(CamFileText.SectionSection);
            Comment("Stock size, depth, width, web thickness, flange thickness, root radius, parameters");
            Line(CamFileText.Record(section.StockSize));
            Line(CamFileText.Number(section.Depth));
            Line(CamFileText.Number(section.Width));
            Line(CamFileText.Number(section.WebThickness));
            Line(CamFileText.Number(section.FlangeThickness));
            Line(CamFileText.Number(section.RootRadius));
            Line(CamFileText.NumberList(section.Parameters));
        }

        private void WriteHoles(bool current)
        {
            Line(CamFileText.HolesSection);
            Line(CamFileText.Number(mPiece.HoleList.Count));
            Comment("Face, X, Y, diameter, tool, code, direction, reference, depth, head diameter, countersink angle, slot, virtual, slot id, slot length, slot height, slot angle");
            foreach (Hole hole in mPiece.HoleList)
            {
                Line(CamFileText.Record(
                    hole.Face.ToString(),
                    CamFileText.Number(hole.X),
                    CamFileText.Number(hole.Y),
                    CamFileText.Number(hole.Diameter),
                    hole.ToolType.ToString(),
                    hole.HoleCode.ToString(),
                    hole.HoleDirection.ToString(),
                    CamFileText.Name(hole.DimReference),
                    CamFileText.Number(hole.Depth),
                    CamFileText.Number(hole.HeadDiameter),
                    CamFileText.Number(hole.CounterSunkAngle),
                    CamFileText.Flag(hole.IsSlot),
                    CamFileText.Flag(hole.IsVirtual),
                    CamFileText.Number(hole.SlotId),
                    CamFileText.Number(hole.SlotLength),
                    CamFileText.Number(hole.SlotHeight),
                    CamFileText.Number(hole.SlotAngle)));
            }

            if (!current)
            {
                return;
            }

            Line(CamFileText.HoleGroupsSection);
            Line(CamFileText.Number(mPiece.HoleGroups.Count));
            Comment("Kind, then the indexes of its holes");
            foreach (HoleGroup group in mPiece.HoleGroups)
            {
                List<string> values = new List<string>() { group.TypeOfGroup.ToString() };
                values.AddRange(Indexes(group.Holes, mPiece.HoleList));
                Line(CamFileText.Record(values.ToArray()));
            }
        }

        /// <summary>
        /// The indexes of items in a list, leaving out any that are not in it.
        /// </summary>
        private static List<string> Indexes<T>(IEnumerable<T> items, IList<T> list) where T : class
        {
            List<string> indexes = new List<string>();
            foreach (T item in items)
            {
                int index = list.IndexOf(item);
                if (index >= 0)
                {
                    indexes.Add(CamFileText.Number(index));
                }
            }
            return indexes;
        }

        #endregion

        #region Profiles and fittings

        private void WriteProfiles(bool current)
        {
            Line(CamFileText.ProfilesSection);
            Line(CamFileText.Number(mPiece.Profiles.Count));
            foreach (Profile profile in mPiece.Profiles)
            {
                Comment(current ? "Face, kind, points, scribe type" : "Face, kind, points");
                List<string> values = new List<string>()
                {
                    profile.Face.ToString(),
                    profile.ProfileTypeSetting.ToString(),
                    CamFileText.Number(profile.ProfilePoints.Count)
                };
                if (current)
                {
                    values.Add(profile.ScribeProfileType.ToString());
                }
                Line(CamFileText.Record(values.ToArray()));

                Comment(current ? "X, Y, first bevel angle and depth, second bevel angle and depth, edge, reference" :
                                  "X, Y, first bevel angle and depth, second bevel angle and depth");
                foreach (ProfilePoint point in profile.ProfilePoints)
                {
                    values = new List<string>()
                    {
                        CamFileText.Number(point.X),
                        CamFileText.Number(point.Y),
                        CamFileText.Number(point.FirstBevel.X),
                        CamFileText.Number(point.FirstBevel.Y),
                        CamFileText.Number(point.SecondBevel.X),
                        CamFileText.Number(point.SecondBevel.Y)
                    };
                    if (current)
                    {
                        values.Add(point.SourceEdgeType.ToString());
                        values.Add(CamFileText.Name(point.DstvDimensionalReference));
                    }
                    Line(CamFileText.Record(values.ToArray()));
                }
            }
        }

        private void WriteFittings(bool current)
        {
            // The older layout holds text fittings only.
            List<Fitting> fittings = new List<Fitting>();
            foreach (Fitting fitting in mPiece.Fittings)
            {
                if (current || fitting.Contours.Count == 0)
                {
                    fittings.Add(fitting);
                }
            }

            Line(CamFileText.ScribeDataSection);
            Line(CamFileText.Number(fittings.Count));
            foreach (Fitting fitting in fittings)
            {
                Comment(current ? "Face, mark, X, Y, height, angle, text, contours" : "Face, mark, X, Y, height, angle, text");
                List<string> values = new List<string>()
                {
                    fitting.Face.ToString(),
                    fitting.TypeOfProfileMark.ToString(),
                    CamFileText.Number(fitting.X),
                    CamFileText.Number(fitting.Y),
                    CamFileText.Number(fitting.Height),
                    CamFileText.Number(fitting.Angle),
                    fitting.MarkName ?? string.Empty
                };
                if (current)
                {
                    values.Add(CamFileText.Number(fitting.Contours.Count));
                }
                Line(CamFileText.Record(values.ToArray()));

                if (current)
                {
                    foreach (ScribeContour contour in fitting.Contours)
                    {
                        WriteContour(contour);
                    }
                }
            }

            if (!current)
            {
                return;
            }

            Line(CamFileText.FittingGroupsSection);
            Line(CamFileText.Number(mPiece.FittingGroups.Count));
            foreach (FittingGroup group in mPiece.FittingGroups)
            {
                Comment("Kind and marking GUIDs, then the indexes of its fittings");
                List<string> values = new List<string>() { group.TypeOfGroup.ToString() };
                FittingGroupWeldMarkingData weld = group.Data as FittingGroupWeldMarkingData;
                FittingGroupLayoutMarkingData layout = group.Data as FittingGroupLayoutMarkingData;
                if (weld != null)
                {
                    values.Add(weld.WeldGuid.ToString("D"));
                    values.Add(weld.PrimaryGuid.ToString("D"));
                    values.Add(weld.SecondaryGuid.ToString("D"));
                }
                else if (layout != null)
                {
                    values.Add(layout.PrimaryGuid.ToString("D"));
                    values.Add(layout.SecondaryGuid.ToString("D"));
                }
                Line(CamFileText.Record(values.ToArray()));
                Line(CamFileText.Record(Indexes(group.Fittings, mPiece.Fittings).ToArray()));
            }
        }

        private void WriteContour(ScribeContour contour)
        {
            Comment("Contour face, reference, edges");
            Line(CamFileText.Record(
                contour.Face.ToString(),
                CamFileText.Name(contour.DstvDimensionalReference),
                CamFileText.Number(contour.Edges.Count)));
            foreach (ContourEdge edge in contour.Edges)
            {
                ContourArcEdge arc = edge as ContourArcEdge;
                if (arc != null)
                {
                    Line(CamFileText.Record(
                        CamFileText.ArcEdge,
                        CamFileText.Number(arc.Start.X),
                        CamFileText.Number(arc.Start.Y),
                        CamFileText.Number(arc.End.X),
                        CamFileText.Number(arc.End.Y),
                        CamFileText.Number(arc.Centre.X),
                        CamFileText.Number(arc.Centre.Y),
                        arc.Direction.ToString()));
                }
                else
                {
                    Line(CamFileText.Record(
                        CamFileText.LineEdge,
                        CamFileText.Number(edge.Start.X),
                        CamFileText.Number(edge.Start.Y),
                        CamFileText.Number(edge.End.X),
                        CamFileText.Number(edge.End.Y)));
                }
            }
        }

        #endregion

        #region Bends, SL lines, mitres and shape profile

        private void WriteBends()
        {
            Line(CamFileText.BendsSection);
            Line(CamFileText.Number(mPiece.Bends.Count));
            Comment("Axis start X, Y, axis end X, Y, angle, radius");
            foreach (Bend bend in mPiece.Bends)
            {
                Line(CamFileText.Record(
                    CamFileText.Number(bend.BendAxisStart.X),
                    CamFileText.Number(bend.BendAxisStart.Y),
                    CamFileText.Number(bend.BendAxisEnd.X),
                    CamFileText.Number(bend.BendAxisEnd.Y),
                    CamFileText.Number(bend.BendAngle),
                    CamFileText.Number(bend.BendRadius)));
            }
        }

        private void WriteSLPolyLines()
        {
            Line(CamFileText.SLPolyLinesSection);
            Line(CamFileText.Number(mPiece.SLPolyLines.Count));
            foreach (SLPolyLine polyLine in mPiece.SLPolyLines)
            {
                Comment("Face, points, then X, Y, full power, radius");
                Line(CamFileText.Record(polyLine.Face.ToString(), CamFileText.Number(polyLine.SLPoints.Count)));
                foreach (SLPoint point in polyLine.SLPoints)
                {
                    Line(CamFileText.Record(
                        CamFileText.Number(point.Point.X),
                        CamFileText.Number(point.Point.Y),
                        CamFileText.Flag(point.FullPower),
                        CamFileText.Number(point.Radius)));
                }
            }
        }

        private void WriteMitres()
        {
            Line(CamFileText.MitresSection);
            Comment("Web mitres (start, end), flange mitres (start, end)");
            Line(CamFileText.NumberList(mPiece.WebMitres));
            Line(CamFileText.NumberList(mPiece.FlangeMitres));
        }

        private void WriteShapeProfile()
        {
            ShapeProfile shapeProfile = mPiece.ShapeProfileData;
            if (shapeProfile == null)
            {
                return;
            }

            Line(CamFileText.ShapeProfileSection);
            Comment("Shape name, length, rollers, then the vertices as instructions");
            Line(CamFileText.Record(mPiece.Section.StockSize));
            Line(CamFileText.Number(mPiece.Length));
            Line(CamFileText.Number(0));
            Line(CamFileText.Number(shapeProfile.Vertices.Count));
            foreach (ShapeProfileVertex vertex in shapeProfile.Vertices)
            {
                Line(CamFileText.Record(CamFileText.Number(vertex.X), CamFileText.Number(vertex.Y)));
            }
        }

        #endregion

        #region Support methods

        private void Line(string text)
        {
            mText.Append(text);
            mText.Append("\r\n");
        }

        private void Comment(string text)
        {
            Line(CamFileText.CommentPrefix + " " + text);
        }

        #endregion
    }
}
