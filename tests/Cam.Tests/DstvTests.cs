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
    /// DSTV NC files: the hand-written files of tests/data read into pieces, written back in
    /// either layout and read again; the length option; and the files the reader must refuse.
    /// </summary>
    public class DstvTests
    {
        #region Helpers

        private static string DataFile(string name)
        {
            for (DirectoryInfo folder = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); folder != null; folder = folder.Parent)
            {
                string path = Path.Combine(folder.FullName, "tests", "data", name);
                if (File.Exists(path))
                {
                    return path;
                }
            }
            throw new FileNotFoundException(name);
        }

        private static Piece Read(string filename, out List<string> headerComments)
        {
            DstvReader.Reader reader = new DstvReader.Reader();
            reader.Read(filename);
            Piece piece = reader.Process();
            headerComments = reader.DstvPiece.HeaderComments;
            return piece;
        }

        private static string N(double value)
        {
            return Math.Round(value, 2).ToString("0.00", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Everything the writer must keep, one line per feature, numbers to two decimals.
        /// </summary>
        private static List<string> Describe(Piece piece, bool withTextsAndBevels = true)
        {
            Section s = piece.Section;
            List<string> lines = new List<string>();
            lines.Add(string.Join("|", piece.OrderIdentification, piece.DrawingIdentification, piece.PhaseIdentification, piece.PieceIdentification,
                piece.Grade, piece.Quantity, s.Shape, s.StockSize, N(piece.Length), N(s.Depth), N(s.Width), N(s.FlangeThickness), N(s.WebThickness),
                N(s.RootRadius), string.Join(",", piece.WebMitres.Concat(piece.FlangeMitres).Select(N)),
                withTextsAndBevels ? string.Join(",", piece.HeaderTexts) : ""));
            foreach (Hole h in piece.HoleList)
            {
                lines.Add(string.Join("|", "hole", h.Face, N(h.X), N(h.Y), N(h.Diameter), h.ToolType, h.IsSlot, h.IsVirtual, h.SlotId,
                    N(h.SlotLength), N(h.SlotHeight), N(h.SlotAngle), h.Depth, h.HeadDiameter, N(h.CounterSunkAngle), h.DimReference));
            }
            foreach (Profile p in piece.Profiles)
            {
                lines.Add(string.Join("|", "profile", p.Face, p.ProfileTypeSetting, string.Join(" ", p.ProfilePoints.Select(x => N(x.X) + "," + N(x.Y) +
                    (withTextsAndBevels && x.HasBevelData ? "/" + N(x.FirstBevel.X) + "," + N(x.FirstBevel.Y) + "," + N(x.SecondBevel.X) + "," + N(x.SecondBevel.Y) : "")))));
            }
            foreach (Fitting f in piece.Fittings)
            {
                lines.Add(string.Join("|", "fitting", f.Face, f.TypeOfProfileMark, f.MarkName, N(f.X), N(f.Y), N(f.Height), N(f.Angle),
                    string.Join(";", f.Contours.Select(c => string.Join(" ", c.GetTessellatedPoints().Select(v => N(v.X) + "," + N(v.Y)))))));
            }
            foreach (Bend b in piece.Bends)
            {
                lines.Add(string.Join("|", "bend", N(b.BendAxisStart.X), N(b.BendAxisStart.Y), N(b.BendAxisEnd.X), N(b.BendAxisEnd.Y), N(b.BendAngle), b.BendRadius));
            }
            return lines;
        }

        #endregion

        /// <summary>
        /// Each file's faces, holes (a slot as its hole and virtual end), profiles and marks, as
        /// the profile code and the reference letters place them.
        /// </summary>
        [Theory]
        [InlineData("beam.nc1", "UB", 4500, "WebFront WebFront WebFront WebFront TopFlange TopFlange BottomFlange", "", "")]
        [InlineData("angle.nc1", "RSA", 1200, "WebFront WebFront BottomFlange BottomFlange", "", "")]
        [InlineData("channel.nc1", "PFC", 2000, "WebFront WebFront TopFlange", "", "WebFront/Scribe/ WebFront/Stamp/ WebFront/Scribe/C1")]
        [InlineData("plate.nc1", "PLT", 400, "WebRear WebRear", "WebRear/External WebRear/Internal", "WebRear/Scribe/P1")]
        public void FileIsReadOntoTheFacesOfItsSection(string name, string shape, double length, string holeFaces, string profiles, string fittings)
        {
            List<string> comments;
            Piece piece = Read(DataFile(name), out comments);

            Assert.Equal(shape, piece.Section.Shape);
            Assert.Equal(length, piece.Length);
            Assert.Equal(holeFaces, string.Join(" ", piece.HoleList.Select(x => x.Face)));
            Assert.Equal(profiles, string.Join(" ", piece.Profiles.Select(x => x.Face + "/" + x.ProfileTypeSetting)));
            Assert.Equal(fittings, string.Join(" ", piece.Fittings.Select(x => x.Face + "/" + x.TypeOfProfileMark + "/" + x.MarkName)));
            Assert.Equal(name, comments.Single().Substring(3, name.Length));

            if (name == "beam.nc1")
            {
                // The slot from (2250, 150), 50 long, ends in a virtual hole; the second flange
                // hole is measured down from the top edge; the countersink keeps its head.
                Hole slot = piece.HoleList[2];
                Hole end = piece.HoleList[3];
                Assert.True(slot.IsSlot && !slot.IsVirtual && end.IsVirtual && end.SlotId == slot.SlotId);
                Assert.Equal(new[] { 2300.0, 150.0 }, new[] { end.X, end.Y });
                Assert.Equal(new[] { 115.0 }, new[] { piece.HoleList[5].Y });
                Assert.Equal(DimensionReference.At_Start_Of_Piece, piece.HoleList[5].DimReference);
                Hole countersink = piece.HoleList[6];
                Assert.Equal(ToolType.CounterSink, countersink.ToolType);
                Assert.Equal(new double?[] { 5, 40, 90 }, new double?[] { countersink.Depth, countersink.HeadDiameter, countersink.CounterSunkAngle });
            }
            if (name == "plate.nc1")
            {
                // The rounded corner is sampled into chords from (400, 150) to (350, 200).
                Profile outline = piece.Profiles[0];
                Assert.Equal(12, piece.Section.Width);
                Assert.Equal(new[] { 45.0, 6.0 }, new[] { outline.ProfilePoints[0].FirstBevel.X, outline.ProfilePoints[0].FirstBevel.Y });
                Assert.Equal(ProfilePoint.EdgeType.Arc, outline.ProfilePoints[2].SourceEdgeType);
                Assert.Equal(ProfilePoint.EdgeType.FillerPoint, outline.ProfilePoints[3].SourceEdgeType);
                Assert.Equal(9, outline.ProfilePoints.Count);
            }
        }

        /// <summary>
        /// A piece written and read again is the same piece; the 1990 layout has no header texts
        /// and no bevels. The header comments come back in order.
        /// </summary>
        [Theory]
        [InlineData("beam.nc1", ParDstv.NotchVersion.ECT)]
        [InlineData("angle.nc1", ParDstv.NotchVersion.ECT)]
        [InlineData("channel.nc1", ParDstv.NotchVersion.ECT)]
        [InlineData("plate.nc1", ParDstv.NotchVersion.ECT)]
        [InlineData("plate.nc1", ParDstv.NotchVersion.StruCAMNotch)]
        public void WrittenFileReadsBackTheSame(string name, ParDstv.NotchVersion version)
        {
            List<string> comments;
            Piece piece = Read(DataFile(name), out comments);

            CamDstvPostProcessor writer = new CamDstvPostProcessor();
            writer.IsRunningAsPostProcessor = false;
            if (version == ParDstv.NotchVersion.ECT)
            {
                writer.Set1998StandardDefaults();
            }
            else
            {
                writer.Set1990StandardDefaults();
            }
            writer.HeaderComments.AddRange(comments);
            writer.HeaderComments.Add("second comment");

            string saved = Path.GetTempFileName();
            try
            {
                writer.ProcessPiece(piece, saved, writer.DstvParameters);
                List<string> savedComments;
                Piece again = Read(saved, out savedComments);

                bool is1998 = version == ParDstv.NotchVersion.ECT;
                Assert.Equal(Describe(piece, is1998), Describe(again, is1998));
                Assert.Equal(comments.Concat(new[] { "** second comment" }), savedComments);
                Assert.Equal(is1998 ? 24 : 20, File.ReadAllLines(saved).TakeWhile(x => !x.StartsWith("**")).Count() - 1);
            }
            finally
            {
                File.Delete(saved);
            }
        }

        [Fact]
        public void LengthOptionTakesTheLengthOfTheOuterContours()
        {
            string file = Path.GetTempFileName();
            try
            {
                File.WriteAllText(file, File.ReadAllText(DataFile("plate.nc1")).Replace("  400.00\n  200.00", "  420.00\n  200.00"));
                List<string> comments;
                Assert.Equal(420, Read(file, out comments).Length);

                DstvHeader.LengthOption = LengthSettings.LengthOutput.ContourLength;
                Assert.Equal(400, Read(file, out comments).Length);
            }
            finally
            {
                DstvHeader.LengthOption = LengthSettings.LengthOutput.HeaderLength;
                File.Delete(file);
            }
        }

        /// <summary>
        /// A file that is not DSTV, or has a line that cannot be read, is refused with a message
        /// naming the file, the line and the fault.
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
            string text = File.ReadAllText(DataFile("beam.nc1")).Replace("\r", "");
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
