/*
 * Reads a .cam text file in two steps. Load reads every line, splits the first line into key/value
 * pairs, checks that the six required keys are there and that the version is a positive whole
 * number, and only then keeps the lines, head and version. Process must follow a successful Load:
 * it walks the lines forward with one cursor and fills the given piece, first from the head and
 * the fixed lines after it, then from header item blocks, then from bracketed sections chosen by
 * name. Every value is parsed through CamFileText. A fault inside either step is rethrown as a
 * FormatException that carries the file name and the number of the line last read.
 */
namespace TALLENEX.StruCam.IO
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using TALLENEX.Shared.Geometry;

    /// <summary>
    /// Reads a .cam file into a piece: <see cref="Load"/> reads the file and checks its head line,
    /// <see cref="Process"/> fills a piece from it. Files of version 30 and of the older version
    /// 15 are read alike (the layout is described on <see cref="CamWriter"/>).
    /// </summary>
    /// <remarks>
    /// A file that cannot be read makes Load or Process throw: a <see cref="FormatException"/>
    /// naming the file and the line for a fault in the text, the file system's own exception when
    /// the file cannot be opened. Header item blocks of other names are passed over; a section of
    /// another name is a fault.
    /// </remarks>
    public class CamFileStruCad
    {
        #region Data

        /// <summary>
        /// The keys Load requires in the head line. Date is checked for presence, but ReadHead does
        /// not copy it into the piece.
        /// </summary>
        private static readonly string[] msHeadKeys =
        {
            CamFileText.ContractKey, CamFileText.MarkKey, CamFileText.RevisionKey,
            CamFileText.DateKey, CamFileText.VersionKey, CamFileText.TypeKey
        };

        /// <summary>
        /// Kept only so that Failure can name the file in its message.
        /// </summary>
        private string mFilename;
        /// <summary>
        /// Null means that no file has been loaded. Process checks this before it starts.
        /// </summary>
        private string[] mLines;
        private Dictionary<string, string> mHead;
        /// <summary>
        /// The positive version parsed from the head. ReadHead copies it into the piece.
        /// </summary>
        private int mVersion;

        // While processing: the piece being filled, the index of the next line to read and the
        // number (counting from 1) of the line last read.
        private Piece mPiece;
        /// <summary>
        /// Index into mLines of the next line to read. Process sets it to 1 because index 0 holds
        /// the head line, which Load has already parsed.
        /// </summary>
        private int mNextLine;
        /// <summary>
        /// NextLineOrNull sets this to mNextLine after each read. That value is the 1-based number
        /// of the line just read, because index i is line i + 1.
        /// </summary>
        private int mLineNumber;

        #endregion

        #region Methods

        /// <summary>
        /// Reads a .cam file and checks its head line. Throws when the file cannot be read or is
        /// not a .cam file.
        /// </summary>
        public void Load(string filename)
        {
            // Clears any earlier load first. If this load then fails, Process finds mLines null
            // and refuses to run, instead of using the previous file.
            mFilename = filename;
            mLines = null;
            mHead = null;
            mVersion = 0;

            // This call sits before the try block, so an exception from opening or reading the
            // file is not passed through Failure.
            string[] lines = File.ReadAllLines(filename);
            mLineNumber = 1;
            try
            {
                if (lines.Length == 0)
                {
                    throw new FormatException("The file is empty");
                }

                // SplitHeadLine throws on a repeated key. Keys beyond the required six are kept in
                // the dictionary but never read.
                Dictionary<string, string> head = CamFileText.SplitHeadLine(lines[0]);
                foreach (string key in msHeadKeys)
                {
                    if (!head.ContainsKey(key))
                    {
                        throw new FormatException(String.Format("The first line has no {0}", key));
                    }
                }

                // ParseInteger rejects text that is not a whole number. The sign check then
                // rejects 0 and negative values. The version is not compared with 30 or 15 here.
                int version = CamFileText.ParseInteger(head[CamFileText.VersionKey]);
                if (version <= 0)
                {
                    throw new FormatException(String.Format("{0} is not a file version", version));
                }

                // Set only after every check has passed, with nothing between these three lines
                // that can throw. A failed Load therefore keeps nothing.
                mHead = head;
                mVersion = version;
                mLines = lines;
            }
            catch (Exception ex)
            {
                // Failure adds the file name and the current line number, and keeps the original
                // exception as the inner one.
                throw Failure(ex);
            }
        }

        /// <summary>
        /// Fills a piece (a new one) from the loaded file. Throws when nothing was loaded or the
        /// file holds a fault; the piece is then partly filled and of no use.
        /// </summary>
        public void Process(Piece piece)
        {
            // These two precondition checks run before the try block, so their exceptions reach
            // the caller without being wrapped by Failure.
            if (piece == null)
            {
                throw new ArgumentNullException("piece");
            }
            if (mLines == null)
            {
                throw new InvalidOperationException("No .cam file has been loaded");
            }

            // Every run starts again at index 1, just after the head. One Load can therefore fill
            // several pieces in turn.
            mPiece = piece;
            mNextLine = 1;
            mLineNumber = 1;
            try
            {
                ReadHead();
                ReadBody();
            }
            catch (Exception ex)
            {
                throw Failure(ex);
            }
            finally
            {
                // Runs on success and on failure, so the reader never holds on to the piece. The
                // loaded lines stay for the next call.
                mPiece = null;
            }
        }

        #endregion

        #region Head and header items

        private void ReadHead()
        {
            // The head values come from the dictionary Load built. The Type value goes to the
            // section's shape, not to the piece itself.
            mPiece.Contract = mHead[CamFileText.ContractKey];
            mPiece.Mark = mHead[CamFileText.MarkKey];
            mPiece.Revision = mHead[CamFileText.RevisionKey];
            mPiece.Version = mVersion;
            mPiece.Section.Shape = mHead[CamFileText.TypeKey];

            // Process control, piece orientation and colour code: a piece holds none of them.
            CamFileText.ParseInteger(NextLine());
            // The parsed values are thrown away. Parsing still makes a line that is not a whole
            // number fail.
            CamFileText.ParseInteger(NextLine());
            CamFileText.ParseInteger(NextLine());
            // Text removes the backslash escapes. Commas are taken literally on a line of their
            // own.
            mPiece.Grade = CamFileText.Text(NextLine());

            // Section class, material code, section type, shape profile name: not held either.
            NextLine();
            // These lines are consumed without being checked. Any text, including a blank line, is
            // accepted here.
            NextLine();
            NextLine();
            NextLine();
            // A number in the invariant culture, such as "12.5". A blank line here is a fault.
            mPiece.WeightPerMetre = CamFileText.ParseNumber(NextLine());

            // The flat bar flag follows from the shape; the two spare texts are not used.
            NextLine();
            NextLine();
            NextLine();

            // Consumable rollers, tools and statistics.
            for (int block = 0; block < 3; block++)
            {
                // Each block is a count line followed by that many lines, which are skipped. For
                // example "2" consumes itself and the next two lines. ParseCount rejects a
                // negative count.
                SkipLines(CamFileText.ParseCount(NextLine()));
            }
        }

        /// <summary>
        /// Header item blocks up to the first section, then sections to the end of the file.
        /// Blank lines between them are passed over.
        /// </summary>
        private void ReadBody()
        {
            // Once the first section has been seen, any line that is not a section name is a
            // fault. Header item blocks are therefore allowed only before the sections.
            bool inSections = false;
            string line;
            // Passing true skips blank and comment lines between blocks. Null marks the end of the
            // file and ends the loop.
            while ((line = NextLineOrNull(true)) != null)
            {
                // The bracket must be in the first column. A line with leading spaces is not taken
                // as a section name. Trailing spaces are trimmed before the name is matched. A
                // text value starting "\[" begins with a backslash, so it is never taken as a
                // section.
                if (line.StartsWith("["))
                {
                    inSections = true;
                    ReadSection(line.Trim());
                }
                else if (!inSections)
                {
                    // The line is the block's item count. ReadHeaderItems reads the name line
                    // after it, then that many item lines.
                    ReadHeaderItems(CamFileText.ParseCount(line));
                }
                else
                {
                    throw new FormatException(String.Format("\"{0}\" is not a section name", line));
                }
            }
        }

        private void ReadHeaderItems(int count)
        {
            // The name and every item are read even when the name is not recognised, so the cursor
            // always ends just after the block. A repeated block overwrites the values set by the
            // earlier one.
            string name = NextLine().Trim();
            List<string> items = new List<string>(count);
            for (int i = 0; i < count; i++)
            {
                items.Add(CamFileText.Text(NextLine()));
            }

            if (name == CamFileText.IdentificationHeader)
            {
                // Only as many fields as there are items are set. For example, a count of 2 sets
                // the order and drawing identifications and leaves the other two as they were.
                // Items beyond the fourth are ignored.
                if (items.Count > 0)
                {
                    mPiece.OrderIdentification = items[0];
                }
                if (items.Count > 1)
                {
                    mPiece.DrawingIdentification = items[1];
                }
                if (items.Count > 2)
                {
                    mPiece.PhaseIdentification = items[2];
                }
                if (items.Count > 3)
                {
                    mPiece.PieceIdentification = items[3];
                }
            }
            else if (name == CamFileText.UserAttributesHeader)
            {
                // The piece receives this list object itself, not a copy.
                mPiece.UserAttributes = items;
            }
        }

        private void ReadSection(string name)
        {
            // Each reader consumes exactly its own lines, so that ReadBody next meets a section
            // name, a blank line, a comment or the end. If a section appears twice it runs twice:
            // list sections append to their lists, and the others overwrite earlier values.
            switch (name)
            {
                case CamFileText.PieceSection:
                    ReadPiece();
                    break;
                case CamFileText.SectionSection:
                    ReadSectionData();
                    break;
                case CamFileText.HolesSection:
                    ReadHoles();
                    break;
                case CamFileText.HoleGroupsSection:
                    ReadHoleGroups();
                    break;
                case CamFileText.ProfilesSection:
                    ReadProfiles();
                    break;
                case CamFileText.ScribeDataSection:
                    ReadFittings();
                    break;
                case CamFileText.FittingGroupsSection:
                    ReadFittingGroups();
                    break;
                case CamFileText.BendsSection:
                    ReadBends();
                    break;
                case CamFileText.SLPolyLinesSection:
                    ReadSLPolyLines();
                    break;
                case CamFileText.MitresSection:
                    ReadMitres();
                    break;
                case CamFileText.ShapeProfileSection:
                    ReadShapeProfile();
                    break;
                default:
                    throw new FormatException(String.Format("Unrecognised section name {0}", name));
            }
        }

        #endregion

        #region Sections

        private void ReadPiece()
        {
            // Three lines in this fixed order: length, quantity, then surface area per metre.
            mPiece.Length = CamFileText.ParseNumber(NextLine());
            mPiece.Quantity = CamFileText.ParseInteger(NextLine());
            mPiece.SurfaceAreaPerMetre = CamFileText.ParseNumber(NextLine());
        }

        private void ReadSectionData()
        {
            // Fills the piece's existing Section object. The parameter line is split on plain
            // commas, with no escape handling.
            Section section = mPiece.Section;
            section.StockSize = CamFileText.Text(NextLine());
            section.Depth = CamFileText.ParseNumber(NextLine());
            section.Width = CamFileText.ParseNumber(NextLine());
            section.WebThickness = CamFileText.ParseNumber(NextLine());
            section.FlangeThickness = CamFileText.ParseNumber(NextLine());
            section.RootRadius = CamFileText.ParseNumber(NextLine());
            section.Parameters = CamFileText.ParseNumberList(NextLine());
        }

        private void ReadHoles()
        {
            // A count line, then that many records of exactly 17 values. Holes are added to
            // HoleList in file order, and hole groups later refer to them by that position.
            int count = CamFileText.ParseCount(NextLine());
            for (int i = 0; i < count; i++)
            {
                List<string> values = NextRecord(17, 17);
                Hole hole = new Hole(mPiece);
                hole.Face = CamFileText.ParseName<Face>(values[0]);
                hole.X = CamFileText.ParseNumber(values[1]);
                hole.Y = CamFileText.ParseNumber(values[2]);
                hole.Diameter = CamFileText.ParseNumber(values[3]);
                hole.ToolType = CamFileText.ParseName<ToolType>(values[4]);
                // The value is used untrimmed, so it must be exactly one character. A value of "
                // A" has length 2 and fails.
                if (values[5].Length != 1)
                {
                    throw new FormatException(String.Format("\"{0}\" is not a hole code", values[5]));
                }
                hole.HoleCode = values[5][0];
                hole.HoleDirection = CamFileText.ParseName<ProfileDirection>(values[6]);
                // An empty reference, depth or head diameter becomes null. All other numeric
                // values must be present.
                hole.DimReference = CamFileText.ParseOptionalName<DimensionReference>(values[7]);
                hole.Depth = CamFileText.ParseOptionalNumber(values[8]);
                hole.HeadDiameter = CamFileText.ParseOptionalNumber(values[9]);
                hole.CounterSunkAngle = CamFileText.ParseNumber(values[10]);
                hole.IsSlot = CamFileText.ParseFlag(values[11]);
                hole.IsVirtual = CamFileText.ParseFlag(values[12]);
                hole.SlotId = CamFileText.ParseInteger(values[13]);
                hole.SlotLength = CamFileText.ParseNumber(values[14]);
                hole.SlotHeight = CamFileText.ParseNumber(values[15]);
                hole.SlotAngle = CamFileText.ParseNumber(values[16]);
                mPiece.HoleList.Add(hole);
            }
        }

        private void ReadHoleGroups()
        {
            int count = CamFileText.ParseCount(NextLine());
            for (int i = 0; i < count; i++)
            {
                // Each record is a group type followed by zero or more hole indexes. For example
                // "Row,0,2" adds holes 0 and 2, and "Row" alone gives an empty group. Each index
                // is checked against the holes read so far.
                List<string> values = NextRecord(1, int.MaxValue);
                HoleGroup group = new HoleGroup(CamFileText.ParseName<HoleGroup.GroupType>(values[0]));
                foreach (int index in Indexes(values, 1, mPiece.HoleList.Count))
                {
                    group.AddHole(mPiece.HoleList[index]);
                }
                mPiece.HoleGroups.Add(group);
            }
        }

        private void ReadProfiles()
        {
            int count = CamFileText.ParseCount(NextLine());
            for (int i = 0; i < count; i++)
            {
                // A profile record is face, profile type, point count and an optional scribe type.
                // A fourth value that is present but empty is a fault, because ParseName rejects
                // empty text. Then come pointCount point records of 6 to 8 values each.
                List<string> values = NextRecord(3, 4);
                Profile profile = new Profile(mPiece);
                profile.Face = CamFileText.ParseName<Face>(values[0]);
                profile.ProfileTypeSetting = CamFileText.ParseName<Profile.ProfileType>(values[1]);
                int pointCount = CamFileText.ParseCount(values[2]);
                if (values.Count > 3)
                {
                    profile.ScribeProfileType = CamFileText.ParseName<ScribeType>(values[3]);
                }

                for (int p = 0; p < pointCount; p++)
                {
                    values = NextRecord(6, 8);
                    // Three pairs of numbers from the first six values. Each point takes the
                    // profile's face.
                    ProfilePoint point = new ProfilePoint(mPiece, profile.Face,
                        new Pair(CamFileText.ParseNumber(values[0]), CamFileText.ParseNumber(values[1])),
                        new Pair(CamFileText.ParseNumber(values[2]), CamFileText.ParseNumber(values[3])),
                        new Pair(CamFileText.ParseNumber(values[4]), CamFileText.ParseNumber(values[5])));
                    if (values.Count > 6)
                    {
                        point.SourceEdgeType = CamFileText.ParseName<ProfilePoint.EdgeType>(values[6]);
                    }
                    if (values.Count > 7)
                    {
                        // Unlike the optional edge type, an empty eighth value is accepted here
                        // and gives null.
                        point.DstvDimensionalReference = CamFileText.ParseOptionalName<DimensionReference>(values[7]);
                    }
                    profile.ProfilePoints.Add(point);
                }
                mPiece.Profiles.Add(profile);
            }
        }

        private void ReadFittings()
        {
            int count = CamFileText.ParseCount(NextLine());
            for (int i = 0; i < count; i++)
            {
                // Seven values, plus an optional contour count that defaults to 0. The contours
                // follow directly after the fitting's own record and come before the next fitting.
                List<string> values = NextRecord(7, 8);
                Fitting fitting = new Fitting();
                fitting.Face = CamFileText.ParseName<Face>(values[0]);
                fitting.TypeOfProfileMark = CamFileText.ParseName<Fitting.ProfileMarkType>(values[1]);
                fitting.X = CamFileText.ParseNumber(values[2]);
                fitting.Y = CamFileText.ParseNumber(values[3]);
                fitting.Height = CamFileText.ParseNumber(values[4]);
                fitting.Angle = CamFileText.ParseNumber(values[5]);
                // Stored as SplitRecord gave it: unescaped but not trimmed.
                fitting.MarkName = values[6];
                int contourCount = values.Count > 7 ? CamFileText.ParseCount(values[7]) : 0;
                for (int c = 0; c < contourCount; c++)
                {
                    fitting.AddContour(ReadContour());
                }
                mPiece.Fittings.Add(fitting);
            }
        }

        private ScribeContour ReadContour()
        {
            // The contour record is face, optional dimension reference and edge count. Each edge
            // record starts with the kind and the start and end points.
            List<string> values = NextRecord(3, 3);
            ScribeContour contour = new ScribeContour(mPiece,
                CamFileText.ParseName<Face>(values[0]),
                CamFileText.ParseOptionalName<DimensionReference>(values[1]));
            int edgeCount = CamFileText.ParseCount(values[2]);
            for (int e = 0; e < edgeCount; e++)
            {
                values = NextRecord(5, 8);
                // The coordinates are parsed before the kind is checked. A bad number is therefore
                // reported ahead of an unknown kind.
                Vector2 start = new Vector2(CamFileText.ParseNumber(values[1]), CamFileText.ParseNumber(values[2]));
                Vector2 end = new Vector2(CamFileText.ParseNumber(values[3]), CamFileText.ParseNumber(values[4]));
                string kind = values[0].Trim();
                // The kind must match its value count. For example "Line,0,0,10,0" has 5 values
                // and is a straight edge. An Arc needs exactly 8 values, adding the centre and the
                // direction. A Line with 8 values is a fault.
                if (kind == CamFileText.LineEdge && values.Count == 5)
                {
                    contour.AddEdge(new ContourEdge(start, end));
                }
                else if (kind == CamFileText.ArcEdge && values.Count == 8)
                {
                    Vector2 centre = new Vector2(CamFileText.ParseNumber(values[5]), CamFileText.ParseNumber(values[6]));
                    contour.AddEdge(new ContourArcEdge(start, end, centre, CamFileText.ParseName<ArcDirection>(values[7])));
                }
                else
                {
                    throw new FormatException(String.Format("\"{0}\" with {1} values is not a contour edge", kind, values.Count));
                }
            }
            return contour;
        }

        private void ReadFittingGroups()
        {
            int count = CamFileText.ParseCount(NextLine());
            for (int i = 0; i < count; i++)
            {
                List<string> values = NextRecord(1, 4);
                FittingGroup.GroupType type = CamFileText.ParseName<FittingGroup.GroupType>(values[0]);
                FittingGroupData data = null;
                // A group type with no GUIDs gets null data, and this holds even for WeldMarking
                // or LayoutMarking. For example "WeldMarking" alone passes, while "WeldMarking"
                // with two GUIDs throws.
                if (type == FittingGroup.GroupType.WeldMarking && values.Count == 4)
                {
                    data = new FittingGroupWeldMarkingData(ParseGuid(values[1]), ParseGuid(values[2]), ParseGuid(values[3]));
                }
                else if (type == FittingGroup.GroupType.LayoutMarking && values.Count == 3)
                {
                    data = new FittingGroupLayoutMarkingData(ParseGuid(values[1]), ParseGuid(values[2]));
                }
                else if (values.Count > 1)
                {
                    throw new FormatException(String.Format("A {0} group does not take {1} GUIDs", type, values.Count - 1));
                }

                FittingGroup group = new FittingGroup(type, data);
                // The line after the group record holds fitting indexes starting at its first
                // value. A blank line gives a group with no fittings. Indexes are checked against
                // the fittings read so far.
                foreach (int index in Indexes(NextRecord(1, int.MaxValue), 0, mPiece.Fittings.Count))
                {
                    group.AddFitting(mPiece.Fittings[index]);
                }
                mPiece.FittingGroups.Add(group);
            }
        }

        private void ReadBends()
        {
            int count = CamFileText.ParseCount(NextLine());
            for (int i = 0; i < count; i++)
            {
                // Exactly six values: the axis start and end points, the angle, and an optional
                // radius that is null when empty.
                List<string> values = NextRecord(6, 6);
                Bend bend = new Bend();
                bend.BendAxisStart = new Vector2(CamFileText.ParseNumber(values[0]), CamFileText.ParseNumber(values[1]));
                bend.BendAxisEnd = new Vector2(CamFileText.ParseNumber(values[2]), CamFileText.ParseNumber(values[3]));
                bend.BendAngle = CamFileText.ParseNumber(values[4]);
                bend.BendRadius = CamFileText.ParseOptionalNumber(values[5]);
                mPiece.Bends.Add(bend);
            }
        }

        private void ReadSLPolyLines()
        {
            int count = CamFileText.ParseCount(NextLine());
            for (int i = 0; i < count; i++)
            {
                // A record of face and point count, then that many 4-value records: a pair of
                // numbers, a flag and a number.
                List<string> values = NextRecord(2, 2);
                SLPolyLine polyLine = new SLPolyLine();
                polyLine.Face = CamFileText.ParseName<Face>(values[0]);
                int pointCount = CamFileText.ParseCount(values[1]);
                for (int p = 0; p < pointCount; p++)
                {
                    values = NextRecord(4, 4);
                    polyLine.SLPoints.Add(new SLPoint(polyLine,
                        new Pair(CamFileText.ParseNumber(values[0]), CamFileText.ParseNumber(values[1])),
                        CamFileText.ParseFlag(values[2]),
                        CamFileText.ParseNumber(values[3])));
                }
                mPiece.SLPolyLines.Add(polyLine);
            }
        }

        /// <summary>
        /// The web and flange mitres; each list has at least the start and the end value.
        /// </summary>
        private void ReadMitres()
        {
            // Two lines in a fixed order, web first, then flange. Each line is a plain comma list
            // of numbers.
            mPiece.WebMitres = StartAndEnd(CamFileText.ParseNumberList(NextLine()));
            mPiece.FlangeMitres = StartAndEnd(CamFileText.ParseNumberList(NextLine()));
        }

        /// <summary>
        /// Pads the list in place and returns the same object. For example a line holding "5" gives
        /// [5, 0], a blank line gives [0, 0], and values beyond two are kept.
        /// </summary>
        private static List<double> StartAndEnd(List<double> mitres)
        {
            while (mitres.Count < 2)
            {
                mitres.Add(0.0);
            }
            return mitres;
        }

        /// <summary>
        /// The shape name and length (the piece's own are read from [Section] and [Piece]), the
        /// rollers, then the vertices of the section outline as the instructions.
        /// </summary>
        private void ReadShapeProfile()
        {
            // The shape name line is consumed unchecked. The length must parse as a number but is
            // discarded. The roller block is a count line followed by lines that are skipped.
            NextLine();
            CamFileText.ParseNumber(NextLine());
            SkipLines(CamFileText.ParseCount(NextLine()));

            // Any earlier ShapeProfileData is replaced by this one, which holds the vertex records
            // of exactly two numbers each.
            ShapeProfile shapeProfile = new ShapeProfile();
            int count = CamFileText.ParseCount(NextLine());
            for (int i = 0; i < count; i++)
            {
                List<string> values = NextRecord(2, 2);
                ShapeProfileVertex vertex = new ShapeProfileVertex();
                vertex.X = CamFileText.ParseNumber(values[0]);
                vertex.Y = CamFileText.ParseNumber(values[1]);
                shapeProfile.Vertices.Add(vertex);
            }
            mPiece.ShapeProfileData = shapeProfile;
        }

        #endregion

        #region Support methods

        /// <summary>
        /// The next line that is not a comment. Throws at the end of the file.
        /// </summary>
        private string NextLine()
        {
            // Blank lines are returned here, not skipped, so inside a block a blank line counts as
            // a value line.
            string line = NextLineOrNull(false);
            if (line == null)
            {
                throw new FormatException("The file ends early");
            }
            return line;
        }

        /// <summary>
        /// The next line that is not a comment (nor blank, if asked), or null at the end of the
        /// file.
        /// </summary>
        private string NextLineOrNull(bool skipBlank)
        {
            while (mNextLine < mLines.Length)
            {
                string line = mLines[mNextLine];
                mNextLine++;
                // For example, reading mLines[4] leaves mNextLine at 5, which is that line's
                // number in the file.
                mLineNumber = mNextLine;
                // The comment prefix is matched on the untrimmed line. At the end of the file
                // mLineNumber stays at the last line read.
                if (line.StartsWith(CamFileText.CommentPrefix) || (skipBlank && line.Trim().Length == 0))
                {
                    continue;
                }
                return line;
            }
            return null;
        }

        private void SkipLines(int count)
        {
            for (int i = 0; i < count; i++)
            {
                // Comment lines are not counted among the skipped lines, but blank lines are.
                // Running past the end of the file throws.
                NextLine();
            }
        }

        /// <summary>
        /// The values of the next record, checking how many there are.
        /// </summary>
        private List<string> NextRecord(int minimum, int maximum)
        {
            // SplitRecord always returns at least one value, so a minimum of 1 always holds. For
            // example NextRecord(3, 4) on a line with 5 values reports "5 values where 3 to 4 are
            // expected".
            List<string> values = CamFileText.SplitRecord(NextLine());
            if (values.Count < minimum || values.Count > maximum)
            {
                throw new FormatException(String.Format("The line has {0} values where {1} are expected", values.Count,
                    minimum == maximum ? minimum.ToString() : (maximum == int.MaxValue ? "at least " + minimum : minimum + " to " + maximum)));
            }
            return values;
        }

        /// <summary>
        /// Indexes into a list of the given length, from a record's values onwards from first. An
        /// empty record holds none.
        /// </summary>
        private static List<int> Indexes(List<string> values, int first, int length)
        {
            // Repeated indexes are not rejected: "Row,1,1" adds hole 1 twice. ParseInteger trims
            // each value. An index outside 0 to length - 1 throws.
            List<int> indexes = new List<int>();
            for (int i = first; i < values.Count; i++)
            {
                // The blank check applies only to a record with exactly one value. With first set
                // to 1 that case never reaches the loop body, so it matters only for fitting index
                // lines.
                if (values.Count == 1 && values[i].Trim().Length == 0)
                {
                    break;
                }
                int index = CamFileText.ParseInteger(values[i]);
                if (index < 0 || index >= length)
                {
                    throw new FormatException(String.Format("There is no item {0}", index));
                }
                indexes.Add(index);
            }
            return indexes;
        }

        private static Guid ParseGuid(string text)
        {
            Guid value;
            // The text is trimmed first. Guid.TryParse accepts the standard GUID formats, such as
            // a hyphenated form.
            if (!Guid.TryParse(text.Trim(), out value))
            {
                throw new FormatException(String.Format("\"{0}\" is not a GUID", text));
            }
            return value;
        }

        private Exception Failure(Exception ex)
        {
            // Wraps every exception, including FormatExceptions already thrown, in one new
            // FormatException that keeps the original as its inner exception.
            return new FormatException(String.Format("Failed to parse {0} on line {1}: {2}", mFilename, mLineNumber, ex.Message), ex);
        }

        #endregion
    }
}
