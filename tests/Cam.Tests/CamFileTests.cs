namespace TALLENEX.Applications.Cam.Tests
{
    using System;
    using System.IO;
    using System.Linq;
    using TALLENEX.CamDstv;
    using TALLENEX.StruCam;
    using TALLENEX.StruCam.IO;
    using Xunit;

    /// <summary>
    /// The program's own .cam file: a hand-written file read by CamFileStruCad, saved by CamWriter
    /// in either version and read back; and the files the reader must refuse, which make
    /// PieceView.LoadCamFile return null.
    /// </summary>
    public class CamFileTests
    {
        private const string Head =
            "Contract : C Mark : M Revision : A Date : 2024/01/01 Version : 30 Type : UB\n" +
            "0\n0\n0\nS275\n\n\n\n\n0\n0\n\n\n0\n0\n0\n";

        private static Piece Read(string filename)
        {
            CamFileStruCad reader = new CamFileStruCad();
            reader.Load(filename);
            Piece piece = new Piece();
            reader.Process(piece);
            return piece;
        }

        [Theory]
        [InlineData(30)]
        [InlineData(15)]
        public void HandWrittenFileSurvivesSavingInEitherVersion(int version)
        {
            Piece loaded = Read(TestSupport.DataFile("beam.cam"));
            AssertBeam(loaded, 30);

            string saved = Path.GetTempFileName();
            try
            {
                new CamWriter(loaded).Write(saved, version);
                AssertBeam(Read(saved), version);
            }
            finally
            {
                File.Delete(saved);
            }
        }

        /// <summary>
        /// A plate is not symmetric in Y (plate.nc1 has its rounded corner at the top right):
        /// opened from the .cam file its view saved and saved again, as .cam or as DSTV, it keeps
        /// its outline and cut-out where they were.
        /// </summary>
        [Fact]
        public void PlateOpenedFromItsCamFileSavesWithItsOutline()
        {
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            try
            {
                PieceView fromDstv = PieceView.LoadCamFile(TestSupport.DataFile("plate.nc1"), false, false);
                string first = Path.Combine(folder, "first.cam");
                fromDstv.SavePiece(first, 30);

                PieceView fromCam = PieceView.LoadCamFile(first, false, false);
                string second = Path.Combine(folder, "second.cam");
                fromCam.SavePiece(second, 30);
                fromCam.SavePieceAsDstv(Path.Combine(folder, "second.nc1"), ParDstv.NotchVersion.ECT);

                Assert.Contains("400,150", Outlines(first)[0]);
                Assert.Equal(Outlines(first), Outlines(second));
                Assert.Contains("350,200 400,0 400,150", DstvOutline(Path.Combine(folder, "second.nc1")));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// Each profile of a .cam file: its kind and its points, in an order that does not depend
        /// on where it starts.
        /// </summary>
        private static string[] Outlines(string filename)
        {
            return Read(filename).Profiles.Select(p => p.ProfileTypeSetting + " " +
                string.Join(" ", p.ProfilePoints.Select(x => Math.Round(x.X, 2) + "," + Math.Round(x.Y, 2)).OrderBy(x => x))).ToArray();
        }

        /// <summary>
        /// The points of a DSTV file's first contour, sorted as Outlines sorts them.
        /// </summary>
        private static string DstvOutline(string filename)
        {
            DstvReader.Reader reader = new DstvReader.Reader();
            reader.Read(filename);
            return string.Join(" ", reader.ProcessAsDstvFile().Contours[0].Points.Select(x => Math.Round(x.X, 2) + "," + Math.Round(x.Y, 2))
                .Distinct().OrderBy(x => x));
        }

        /// <summary>
        /// The beam of tests/data/beam.cam as read from a file of the given version: version 15
        /// keeps the header, holes, profile points with bevels, text fittings and shape profile,
        /// and drops the rest.
        /// </summary>
        private static void AssertBeam(Piece piece, int version)
        {
            bool current = version == 30;
            Assert.Equal(version, piece.Version);
            Assert.Equal(new[] { "North Yard", "B1", "A", "S355JR", "UB", "305x165x40" },
                new[] { piece.Contract, piece.Mark, piece.Revision, piece.Grade, piece.Section.Shape, piece.Section.StockSize });
            Assert.Equal(new[] { "ORD-7", "DWG 12, sheet 2", "PH1", "P-0042" },
                new[] { piece.OrderIdentification, piece.DrawingIdentification, piece.PhaseIdentification, piece.PieceIdentification });
            Assert.Equal(current ? new[] { "Painted", "*Urgent" } : new string[0], piece.UserAttributes);
            Assert.Equal(new[] { 4500, 2, 1.2, 40.3, 303.4, 165, 6, 10.2, 8.9 },
                new[] { piece.Length, piece.Quantity, piece.SurfaceAreaPerMetre, piece.WeightPerMetre, piece.Section.Depth,
                        piece.Section.Width, piece.Section.WebThickness, piece.Section.FlangeThickness, piece.Section.RootRadius });
            Assert.Equal(new[] { 303.4, 165, 6, 10.2, 8.9 }, piece.Section.Parameters);

            // Holes: two rounds in a row, a slot with its virtual end, a countersink, a blind hole
            // and the stamp.
            Assert.Equal(new[] { ToolType.Round, ToolType.Round, ToolType.Round, ToolType.Round, ToolType.CounterSink, ToolType.BlindHole, ToolType.Stamp },
                piece.HoleList.Select(x => x.ToolType).ToArray());
            Hole slot = piece.HoleList[2];
            Hole slotEnd = piece.HoleList[3];
            Assert.True(slot.IsSlot && !slot.IsVirtual && slotEnd.IsVirtual && !slotEnd.IsSlot);
            Assert.Equal(new[] { 1, 1 }, new[] { slot.SlotId, slotEnd.SlotId });
            Assert.Equal(new[] { 300.0, 150, 40, 18, 30 }, new[] { slot.X, slot.Y, slot.SlotLength, slot.SlotHeight, slot.SlotAngle });
            Assert.Equal(slot.SlotX, slotEnd.X, 9);
            Assert.Equal(slot.SlotY, slotEnd.Y, 9);
            Hole countersink = piece.HoleList[4];
            Assert.Equal(new object[] { Face.TopFlange, 'C', 6.0, 30.0, 90.0, DimensionReference.At_End_Of_Piece },
                new object[] { countersink.Face, countersink.HoleCode, countersink.Depth, countersink.HeadDiameter, countersink.CounterSunkAngle, countersink.DimReference });
            Assert.Equal((double?)8.0, piece.HoleList[5].Depth);
            Assert.Null(piece.HoleList[5].HeadDiameter);
            Assert.True(piece.HoleList[6].IsStamp);
            Assert.Equal(Face.WebFront, piece.HoleList[6].Face);
            if (current)
            {
                HoleGroup row = Assert.Single(piece.HoleGroups);
                Assert.Equal(HoleGroup.GroupType.Row, row.TypeOfGroup);
                Assert.Equal(new[] { piece.HoleList[0], piece.HoleList[1] }, row.Holes);
            }
            else
            {
                Assert.Empty(piece.HoleGroups);
            }

            // Profiles: points and bevels in both versions, edge kinds and references in 30 only.
            Assert.Equal(6, piece.Profiles.Count);
            Profile outer = piece.GetProfile(Face.WebFront);
            Assert.Equal(Profile.ProfileType.External, outer.ProfileTypeSetting);
            Assert.Equal(new[] { 0, 0, 4500, 0, 4500, 303.4, 0, 303.4 }, outer.ProfilePoints.SelectMany(x => new[] { x.X, x.Y }));
            Assert.Equal(new[] { 30.0, 3.0 }, new[] { outer.ProfilePoints[0].FirstBevel.X, outer.ProfilePoints[0].FirstBevel.Y });
            Assert.Equal(new[] { -45.0, 2.0 }, new[] { outer.ProfilePoints[3].SecondBevel.X, outer.ProfilePoints[3].SecondBevel.Y });
            Assert.Equal(current ? ProfilePoint.EdgeType.FillerPoint : ProfilePoint.EdgeType.Line, outer.ProfilePoints[3].SourceEdgeType);
            Assert.Equal(current ? DimensionReference.At_Start_Of_Piece : (DimensionReference?)null, outer.ProfilePoints[0].DstvDimensionalReference);
            Profile inner = piece.Profiles.Last();
            Assert.Equal(Profile.ProfileType.Internal, inner.ProfileTypeSetting);
            Assert.Equal(current ? ScribeType.WebFront : ScribeType.Unknown, inner.ScribeProfileType);
            Assert.Equal(3, inner.ProfilePoints.Count);

            // Fittings: the text in both versions; the contour, the weld group, bends, split lines
            // and mitres in 30 only.
            Fitting text = piece.Fittings[0];
            Assert.Equal(new object[] { Face.WebRear, Fitting.ProfileMarkType.Scribe, "B1, east end", 700.0, 120.0, 20.0, 90.0 },
                new object[] { text.Face, text.TypeOfProfileMark, text.MarkName, text.X, text.Y, text.Height, text.Angle });
            Assert.Equal(current ? 2 : 1, piece.Fittings.Count);
            Assert.Equal(current ? 1 : 0, piece.FittingGroups.Count);
            Assert.Equal(current ? 1 : 0, piece.Bends.Count);
            Assert.Equal(current ? 1 : 0, piece.SLPolyLines.Count);
            Assert.Equal(current ? new[] { 0.0, 5.0 } : new[] { 0.0, 0.0 }, piece.WebMitres);
            if (current)
            {
                ScribeContour contour = Assert.Single(piece.Fittings[1].Contours);
                Assert.Equal(DimensionReference.OuterFace, contour.DstvDimensionalReference);
                ContourArcEdge arc = Assert.IsType<ContourArcEdge>(contour.Edges[1]);
                Assert.Equal(new[] { 900, 80.0 }, new[] { arc.Centre.X, arc.Centre.Y });
                Assert.Equal(ArcDirection.AntiClockwise, arc.Direction);

                FittingGroup weld = piece.FittingGroups[0];
                Assert.Equal(piece.Fittings, weld.Fittings);
                Assert.Equal(new Guid("7c9e6679-7425-40de-944b-e07fc1f90ae7"), ((FittingGroupWeldMarkingData)weld.Data).PrimaryGuid);

                Bend bend = piece.Bends[0];
                Assert.Equal(new[] { 2000, 303.4, 15 }, new[] { bend.BendAxisEnd.X, bend.BendAxisEnd.Y, bend.BendAngle });
                Assert.Null(bend.BendRadius);
                SLPolyLine split = piece.SLPolyLines[0];
                Assert.Equal(new object[] { Face.WebFront, false, 12.5 }, new object[] { split.Face, split.SLPoints[1].FullPower, split.SLPoints[1].Radius });
            }
            Assert.Equal(new[] { 0, 0, 165, 0, 82.5, 303.4 }, piece.ShapeProfileData.Vertices.SelectMany(x => new[] { x.X, x.Y }));
        }

        /// <summary>
        /// Each fault of the text makes the reader throw (PieceView.LoadCamFile then returns
        /// null); the bare head alone is a readable, empty piece.
        /// </summary>
        [Theory]
        [InlineData("", true)]
        [InlineData("[Holes]\n1\nWebFront,1,2,3\n", false)]          // a hole with too few values
        [InlineData("[Holes]\n1\nWebTop,1,2,22,Round,R,XPositive,,,,0,0,0,0,0,0,0\n", false)]
        [InlineData("[HoleGroups]\n1\nRow,0\n", false)]               // a group of a hole not in [Holes]
        [InlineData("[Piece]\n4500\n", false)]                         // the file ends early
        [InlineData("[Welds]\n0\n", false)]                            // an unknown section
        [InlineData("[Piece]\n4500\n1\n0\n7\n", false)]                // a stray line after a section
        [InlineData("ST\n  B1\n", false)]                              // a DSTV file
        public void ReaderRefusesFaultyFiles(string body, bool readable)
        {
            string file = Path.GetTempFileName();
            try
            {
                File.WriteAllText(file, body.StartsWith("ST") ? body : Head + body);
                if (readable)
                {
                    Assert.Equal("S275", Read(file).Grade);
                }
                else
                {
                    Assert.Throws<FormatException>(() => Read(file));
                }
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
