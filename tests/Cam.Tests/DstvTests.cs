namespace TALLENEX.Applications.Cam.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using TALLENEX.CamDstv;
    using TALLENEX.DSTV;
    using TALLENEX.StruCam;
    using Xunit;

    /// <summary>
    /// DSTV NC files through the piece view, as the program opens and saves them: the
    /// hand-written files of tests/data loaded into views, saved in either layout and loaded
    /// again; the length option; and the files the reader refuses.
    /// </summary>
    public class DstvTests
    {
        #region Helpers

        /// <summary>
        /// A copy of a data file in a folder of its own. In cope.nc1 the two placeholder lines
        /// around the cope lines become the begin and end lines the program writes for a cope
        /// comment block.
        /// </summary>
        private static string CopyOf(string name, string folder)
        {
            string text = File.ReadAllText(TestSupport.DataFile(name));
            List<string> tokens = new CopeCommentBlock((List<string>)null).CommentLineStrings;
            text = text.Replace("(cope comment block begins)", tokens[0]).Replace("(cope comment block ends)", tokens[1]);
            string path = Path.Combine(folder, name);
            File.WriteAllText(path, text);
            return path;
        }

        private static string N(double value)
        {
            return Math.Round(value, 2).ToString("0.00", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// What a view shows of a piece: length, faces, holes and slots, scribes and the cope. The
        /// scribes are sorted: a DSTV file keeps its texts and marking lines in blocks of their own.
        /// </summary>
        private static List<string> Describe(PieceView view)
        {
            List<string> lines = new List<string>();
            lines.Add(view.OriginalPiece.Section.Shape + " " + N(view.PieceLength));
            lines.AddRange(view.ProfileViews.Where(x => !x.DummyProfile).Select(x => x.FaceType + " " + N(x.ProfileSize.Y)));
            lines.AddRange(view.Holes.Select(h => string.Join(" ", h.Face, h.HoleType, N(h.Position.X), N(h.Position.Y), N(h.Diameter),
                N(h.SlotLength), N(h.SlotHeight), N(h.SlotAngleDegrees), N(h.Depth), N(h.HeadDiameter))));
            lines.AddRange(view.Scribes.SelectMany(scribe => scribe.Parts.Select(p => string.Join(" ", scribe.Face, scribe.TypeOfProfileMark,
                p.Text == null ? "" : p.Text.Name + " " + N(p.Text.Position.X) + " " + N(p.Text.Position.Y) + " " + N(p.Text.Height),
                p.Contour == null ? "" : string.Join(" ", p.Contour.GetTessellatedPoints().Select(v => N(v.X) + "," + N(v.Y))))))
                .OrderBy(x => x, StringComparer.Ordinal));
            lines.AddRange(new[] { CopeSide.Left, CopeSide.Right }.SelectMany(side => view.Cope.GetSideParameters(side).CopeParameters
                .Where(p => !p.Pattern.ID.StartsWith("None")).Select(p => side + " " + p.Pattern.ID + " " +
                    string.Join(" ", p.Variables.Values.Select(v => v.Name + "=" + N(v.Value))))));
            return lines;
        }

        /// <summary>
        /// What a saved file holds, in an order that does not depend on where each contour starts.
        /// </summary>
        private static List<string> DescribeFile(string filename)
        {
            DstvReader.Reader reader = new DstvReader.Reader();
            reader.Read(filename);
            DstvData data = reader.ProcessAsDstvFile();
            List<string> lines = new List<string>(data.HeaderComments);
            lines.Add(string.Join(" ", data.Header.PieceIdentification, data.Header.ProfileCode, N(data.Header.Length), string.Join(",", data.Header.Texts)));
            lines.AddRange(data.Holes.Select(h => string.Join(" ", h.Face, N(h.X), N(h.Y), N(h.Diameter), h.Kind, h.IsSlot, N(h.SlotLength), N(h.SlotAngle))));
            lines.AddRange(data.Contours.Select(c => c.BlockName + " " + c.Face + " " + string.Join(" ", c.Points.Select(p => N(p.X) + "," + N(p.Y)).Distinct().OrderBy(x => x))).OrderBy(x => x));
            lines.AddRange(data.Marks.Select(m => string.Join(" ", m.Face, N(m.X), N(m.Y), N(m.Height), m.Text)));
            return lines;
        }

        #endregion

        /// <summary>
        /// Each file opens in a view with the faces of its section, its length, and its holes
        /// (slots and countersinks included) and marks where the profile code and the reference
        /// letters place them.
        /// </summary>
        [Theory]
        [InlineData("beam.nc1", "UB 4500.00|TopFlange 150.00|WebFront 300.00|BotFlange 150.00|WebRear 300.00",
            "WebFront Regular 100.00 240.00|WebFront Regular 100.00 60.00|WebFront Slot 2250.00 150.00|TopFlange Regular 300.00 35.00|TopFlange Regular 300.00 115.00|BotFlange CounterSunk 4400.00 75.00", "")]
        [InlineData("angle.nc1", "RSA 1200.00|TopFlange 100.00|WebRear 100.00",
            "WebRear Regular 50.00 60.00|WebRear Regular 1150.00 60.00|TopFlange Regular 50.00 45.00|TopFlange Regular 1150.00 45.00", "")]
        [InlineData("channel.nc1", "PFC 2000.00|TopFlange 75.00|BotFlange 75.00|WebRear 200.00",
            "WebRear Regular 1850.00 150.00|WebRear Regular 1850.00 50.00|TopFlange Regular 1000.00 35.00", "WebRear Punch|WebRear Powder|WebRear Punch C1")]
        [InlineData("plate.nc1", "PLT 400.00|WebFront 200.00|WebRear 200.00",
            "WebRear Regular 50.00 50.00|WebRear Regular 50.00 150.00", "WebRear Punch P1")]
        [InlineData("cope.nc1", "UB 3000.00|TopFlange 150.00|WebFront 300.00|BotFlange 150.00|WebRear 300.00",
            "WebFront Regular 200.00 150.00", "")]
        public void FileOpensInAViewOfItsFacesHolesAndMarks(string name, string faces, string holes, string scribes)
        {
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            try
            {
                PieceView view = PieceView.LoadCamFile(CopyOf(name, folder), false, false);
                Assert.NotNull(view);
                Assert.Equal(Controls.DisplayMode.Dstv, view.Mode);
                List<string> shown = Describe(view);

                Assert.Equal(faces, string.Join("|", shown.TakeWhile(x => !x.Contains("Regular") && !x.Contains("Slot") && !x.Contains("Punch"))
                    .Where(x => !x.StartsWith("Left") && !x.StartsWith("Right"))));
                Assert.Equal(holes, string.Join("|", view.Holes.Select(h => string.Join(" ", h.Face, h.HoleType, N(h.Position.X), N(h.Position.Y)))));
                Assert.Equal(scribes, string.Join("|", view.Scribes.Select(s => (s.Face + " " + s.TypeOfProfileMark + " " +
                    string.Join("", s.Parts.Where(p => p.Text != null).Select(p => p.Text.Name))).Trim())));

                if (name == "beam.nc1")
                {
                    // The slot runs 50 from (2250, 150) to its virtual end hole; the countersink
                    // keeps its head and depth.
                    HoleView slot = view.Holes[2];
                    Assert.Equal(new[] { "50.00", "2300.00" }, new[] { N(slot.SlotLength), N(slot.SlotEndPosition.X) });
                    Hole end = view.OriginalPiece.HoleList.Single(x => x.IsVirtual);
                    Assert.Equal(new[] { 2300.0, 150.0 }, new[] { end.X, end.Y });
                    Assert.Equal(new[] { "40.00", "5.00" }, new[] { N(view.Holes[5].HeadDiameter), N(view.Holes[5].Depth) });
                }
                if (name == "cope.nc1")
                {
                    // The cope comment block matches the notch of the outer contours.
                    Assert.Equal("Left NotchSquareWebFrontTop_I a=100.00 b=50.00 r=0.00", shown.Last());
                    Assert.True(view.WriteCopeCommentBlock);
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// A view saved as DSTV and opened again shows the same piece, and saving it again gives
        /// the same file: the header, holes, slots, contours, marks and the cope comment block,
        /// with a notch's square corner written once.
        /// The 1990 layout has no text lines. A .cam piece keeps its holes where they were, the
        /// blind hole of beam.cam's bottom flange with its y across the flange and its depth.
        /// </summary>
        [Theory]
        [InlineData("beam.nc1", ParDstv.NotchVersion.ECT)]
        [InlineData("beam.cam", ParDstv.NotchVersion.ECT)]
        [InlineData("angle.nc1", ParDstv.NotchVersion.ECT)]
        [InlineData("channel.nc1", ParDstv.NotchVersion.ECT)]
        [InlineData("plate.nc1", ParDstv.NotchVersion.ECT)]
        [InlineData("plate.nc1", ParDstv.NotchVersion.StruCAMNotch)]
        [InlineData("cope.nc1", ParDstv.NotchVersion.ECT)]
        public void SavedViewOpensAgainAsTheSamePiece(string name, ParDstv.NotchVersion version)
        {
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            try
            {
                PieceView view = PieceView.LoadCamFile(CopyOf(name, folder), false, false);
                string first = Path.Combine(folder, "first.nc1");
                view.SavePieceAsDstv(first, version);

                PieceView again = PieceView.LoadCamFile(first, false, false);
                Assert.Equal(Describe(view), Describe(again));
                string second = Path.Combine(folder, "second.nc1");
                again.SavePieceAsDstv(second, version);
                Assert.Equal(DescribeFile(first), DescribeFile(second));

                string[] lines = File.ReadAllLines(first);
                Assert.Equal(version == ParDstv.NotchVersion.ECT ? 24 : 20, lines.Skip(1).TakeWhile(x => x.StartsWith("  ")).Count());
                if (name == "cope.nc1")
                {
                    Assert.Contains("** Left|NotchSquareWebFrontTop_I|a=100|b=50|r=0|", lines);
                    // The notch's corner of radius 0 is one point, not a run of repeats.
                    List<string> contours = lines.SkipWhile(x => x != "AK").ToList();
                    Assert.Empty(contours.Where((x, k) => k > 0 && x == contours[k - 1]));
                }
                if (name == "beam.cam")
                {
                    Assert.Contains("  u     500.00      80.00    14.00    8.00", lines);
                    Assert.Contains("BotFlange BlindHole 500.00 85.00 14.00 0.00 0.00 0.00 8.00 0.00", Describe(again));
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void LengthOptionTakesTheLengthOfTheOuterContours()
        {
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            try
            {
                string file = Path.Combine(folder, "long.nc1");
                File.WriteAllText(file, File.ReadAllText(TestSupport.DataFile("plate.nc1")).Replace("  400.00\n  200.00", "  420.00\n  200.00"));
                Assert.Equal(420, PieceView.LoadCamFile(file, false, false).PieceLength);

                DstvHeader.LengthOption = LengthSettings.LengthOutput.ContourLength;
                Assert.Equal(400, PieceView.LoadCamFile(file, false, false).PieceLength);
            }
            finally
            {
                DstvHeader.LengthOption = LengthSettings.LengthOutput.HeaderLength;
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// A file that is not DSTV, or has a line that cannot be read, is refused with the message
        /// the view shows: the file, the line and the fault.
        /// </summary>
        [Theory]
        [InlineData("ST\n", "", "Line 2: the file does not begin with an ST block")]
        [InlineData("  4500.00\n", "  x4500\n", "Line 11: the length \"x4500\" is not a number")]
        [InlineData("  I\n", "  Q\n", "Line 10: \"Q\" is not a profile code")]
        [InlineData("60.00  22.00\n", "60.00\n", "Line 28: a hole needs a face letter")]
        [InlineData("60.00  22.00\n", "60.00  22.00k\n", "Line 28: \"k\" is not a kind of hole")]
        [InlineData("BO\n", "AK\n  v  0  0  0\n    100  0  0\nBO\n", "Line 28: the contour that begins here has fewer than three corners")]
        [InlineData("BO\n", "AK\n  v  0  0  0\n    10  0  0\n    10  50  1\nBO\n", "The arc of radius 1 to the contour point (10, 50) cannot reach it")]
        [InlineData("EN\n", "", "the file has no EN line")]
        public void MalformedFileIsRefusedWithAMessage(string find, string replacement, string message)
        {
            string text = File.ReadAllText(TestSupport.DataFile("beam.nc1")).Replace("\r", "");
            int at = text.IndexOf(find, StringComparison.Ordinal);
            string file = Path.Combine(Path.GetTempPath(), "malformed.nc1");
            File.WriteAllText(file, text.Substring(0, at) + replacement + text.Substring(at + find.Length));
            try
            {
                DstvReader.Reader reader = new DstvReader.Reader();
                reader.Read(file);
                DstvFormatException e = Assert.Throws<DstvFormatException>(() => reader.Process());
                Assert.StartsWith("The DSTV file malformed.nc1 cannot be read.", e.Message);
                Assert.Contains(message, e.Message);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
