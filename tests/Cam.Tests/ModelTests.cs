namespace TALLENEX.Applications.Cam.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using TALLENEX.Applications.Cam.Controls;
    using TALLENEX.CamDstv;
    using TALLENEX.DSTV;
    using TALLENEX.Shared.Geometry;
    using Xunit;

    /// <summary>
    /// The piece model's rules as the views use them: the scribe contours' flips, reversal and
    /// tessellation when a channel or an angle is prepared and when the piece or the selected
    /// features are turned or mirrored; a channel's profiles turned end for end as it opens and
    /// back, wound and with their edge data, as it is saved; the width edit only a plate takes.
    /// </summary>
    public class ModelTests
    {
        /// <summary>
        /// A marking line runs through the holes of its face that it ran through in the file: as
        /// the view opens a channel (turned end for end) or an angle (its short leg mirrored
        /// across), after the whole-piece mirror and turn, and after the selected holes and line
        /// are mirrored. Its length stays, so its line and arc still join end to end.
        /// </summary>
        [Theory]
        [InlineData("channel-cut.nc1", null)]
        [InlineData("angle-cut.nc1", null)]
        [InlineData("channel-cut.nc1", "MirrorHorizontal")]
        [InlineData("channel-cut.nc1", "RotateInFlangePlane")]
        [InlineData("channel-cut.nc1", "MirrorHorizontally")]
        [InlineData("channel-cut.nc1", "MirrorVertically")]
        public void AMarkingLineKeepsToItsHoles(string file, string command)
        {
            using (Pane pane = new Pane(file))
            {
                CamControl view = pane.Container.CamControl;
                Scribe mark = view.PieceView.Scribes.Single();
                double length = Length(mark.Parts.Single().Contour.GetTessellatedPoints());
                if (command == "MirrorHorizontally" || command == "MirrorVertically")
                {
                    mark.Selected = true;
                    pane.Holes.Where(h => h.Face == mark.Face).ToList().ForEach(h => h.Selected = true);
                    TestSupport.ClickContextMenu(view, Point.Empty, command);
                }
                else if (command != null)
                {
                    typeof(CamControl).GetMethod(command).Invoke(view, null);
                }

                List<Vector2> line = mark.Parts.Single().Contour.GetTessellatedPoints();
                Assert.Equal(length, Length(line), 6);
                List<HoleView> holes = pane.Holes.Where(h => h.Face == mark.Face).ToList();
                Assert.Equal(file.StartsWith("channel") ? 3 : 2, holes.Count);
                foreach (HoleView hole in holes)
                {
                    Assert.True(Distance(hole.Position, line) < 1.0, hole.Position + " is off the line " + string.Join(" ", line));
                }
            }
        }

        /// <summary>
        /// channel-cut.nc1 opens turned end for end: the flange's cut-back and the web's notch at
        /// the far end, the web's bevelled end edge and the rounded flange tip at the start (the
        /// bottom flange drawn mirrored across, as it always is). Saved as DSTV it is as the file
        /// had it: each outline wound counter-clockwise through the file's corners, the bevel on
        /// the same edge, the rounded tip an arc of the same radius.
        /// </summary>
        [Fact]
        public void AChannelOpensTurnedEndForEndAndSavesAsTheFileHadIt()
        {
            string saved = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".nc1");
            try
            {
                PieceView view = PieceView.LoadCamFile(TestSupport.DataFile("channel-cut.nc1"), false, false);
                List<ProfileView> faces = view.ProfileViews.Where(v => !v.DummyProfile).ToList();
                Assert.Equal("TopFlange 0,0 0,75 1400,0 1400,75|BotFlange 0,0 0,55 1500,0 1500,75 20,75|WebRear 0,0 0,200 1400,0 1400,50 1500,200 1500,50",
                    string.Join("|", faces.Select(v => v.FaceType + " " + string.Join(" ",
                        v.SolidGeometry.Edges.Select(e => At(e.StartVertex.Position)).Distinct().OrderBy(x => x, StringComparer.Ordinal)))));
                Assert.Equal(new[] { "WebRear 0,0 0,200 30" }, faces.SelectMany(v => v.SolidGeometry.Edges
                    .Where(e => e.BevelA.AngleDegrees != 0 || e.BevelB.AngleDegrees != 0)
                    .Select(e => string.Join(" ", v.FaceType, At(e.StartVertex.Position), At(e.EndVertex.Position),
                        Math.Max(e.BevelA.AngleDegrees, e.BevelB.AngleDegrees)))));

                view.SavePieceAsDstv(saved, ParDstv.NotchVersion.ECT);
                Assert.Equal(Edges(TestSupport.DataFile("channel-cut.nc1")), Edges(saved));
            }
            finally
            {
                File.Delete(saved);
            }
        }

        /// <summary>
        /// Only a plate changes its width: in the chop/extend pane's Y direction, 50 added at one
        /// side with the features there shifted makes plate.nc1 250 wide and moves the hole on
        /// that side with it.
        /// </summary>
        [Fact]
        public void APlateWidensInTheChopExtendPanesYDirection()
        {
            using (Pane pane = new Pane("plate.nc1"))
            {
                CamControl view = pane.Container.CamControl;
                ChopExtendControl chop = pane.Container.ChopExtendControl;
                view.SelectUserTool(new ChopExtendTool());
                TestSupport.Find<ComboBox>(chop, "mDirectionComboBox").SelectedIndex = 1;
                TestSupport.Find<CheckBox>(chop, "mShiftRightCheckBox").Checked = true;
                TextBox box = TestSupport.Find<TextBox>(chop, "mRightDistanceTextBox");
                box.Text = "50";
                TestSupport.Raise(box, "OnKeyDown", new KeyEventArgs(Keys.Return));

                Assert.Equal(250, view.PieceView.OriginalPiece.Section.Depth, 6);
                Assert.Equal(new[] { 50, 200.0 }, pane.Holes.Select(h => (double)h.Position.Y));
            }
        }

        #region Helpers

        private static string At(Vector2 point)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0},{1}", Math.Round(point.X, 1), Math.Round(point.Y, 1));
        }

        private static double Length(List<Vector2> line)
        {
            return line.Zip(line.Skip(1), (a, b) => a.DistanceToPoint(b)).Sum();
        }

        /// <summary>
        /// How far a point is from the nearest segment of a polyline.
        /// </summary>
        private static double Distance(Vector2 point, List<Vector2> line)
        {
            return line.Zip(line.Skip(1), (a, b) =>
            {
                Vector2 ab = b - a;
                double squared = ab.X * ab.X + ab.Y * ab.Y;
                double t = squared == 0.0 ? 0.0 : Math.Max(0.0, Math.Min(1.0, ((point.X - a.X) * ab.X + (point.Y - a.Y) * ab.Y) / squared));
                return point.DistanceToPoint(a + t * ab);
            }).Min();
        }

        /// <summary>
        /// Each edge of a DSTV file's outer contours in the direction the file gives, sorted:
        /// face, from, to, the radius of an arc and the first bevel.
        /// </summary>
        private static List<string> Edges(string filename)
        {
            DstvReader.Reader reader = new DstvReader.Reader();
            reader.Read(filename);
            return reader.ProcessAsDstvFile().Contours.Where(c => c.Kind == DstvContour.ContourKind.Outer)
                .SelectMany(c => c.Points.Zip(c.Points.Skip(1).Concat(c.Points.Take(1)), (a, b) => new { a, b })
                .Where(x => x.a.X != x.b.X || x.a.Y != x.b.Y)
                .Select(x => string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3} {4} {5}", c.Face, At(new Vector2(x.a.X, x.a.Y)),
                    At(new Vector2(x.b.X, x.b.Y)), Math.Round(x.b.Radius, 1), x.b.FirstBevelAngle, x.b.FirstBevelDepth)))
                .OrderBy(x => x, StringComparer.Ordinal).ToList();
        }

        #endregion
    }
}
