namespace TALLENEX.Applications.Cam.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using TALLENEX.Applications.Cam.Controls;
    using TALLENEX.Shared.Controls;
    using TALLENEX.Shared.Geometry;
    using TALLENEX.StruCam;
    using TALLENEX.StruCam.IO;
    using Xunit;

    /// <summary>
    /// Holes as the views use them: the clashes the save warning counts (too near an edge or a
    /// cut-out, overlapping another hole, a slot's far end), a slot end moved in the view and
    /// written out, holes taken into the hole editor as arrays and laid out again, and the hole
    /// editor's grid listing what the kind of hole needs.
    /// </summary>
    public class HoleTests
    {
        /// <summary>
        /// One 18 hole added to the rear of plate.nc1 (400 x 200, holes of 18 at (50, 50) and
        /// (50, 150), a cut-out from (150, 70) to (250, 130)).
        /// </summary>
        [Theory]
        [InlineData(HoleType.Regular, 300, 100, 0, 0, 1.25, 0)]    // clear of everything
        [InlineData(HoleType.Regular, 60, 60, 0, 0, 1.25, 2)]      // overlaps the hole at (50, 50): both clash
        [InlineData(HoleType.Regular, 68, 50, 0, 0, 1.25, 0)]      // only touches it
        [InlineData(HoleType.Slot, 100, 150, 40, 180, 1.25, 2)]    // its far end (60, 150) overlaps the hole at (50, 150)
        [InlineData(HoleType.Regular, 300, 20, 0, 0, 1.25, 1)]     // 11 from the edge, not more than 2 x 1.25 x 9
        [InlineData(HoleType.Regular, 300, 20, 0, 0, 0.5, 0)]      // 11 is more than 2 x 0.5 x 9
        [InlineData(HoleType.Regular, 200, 100, 0, 0, 1.25, 1)]    // in the cut-out
        [InlineData(HoleType.PopMark, 50, 50, 0, 0, 1.25, 0)]      // a pop mark only marks the hole it is on
        public void SaveWarningCountsTheClashingHoles(HoleType type, double x, double y, double slotLength, double slotAngleDegrees,
            double edgeCoefficient, int clashing)
        {
            PieceView view = PieceView.LoadCamFile(TestSupport.DataFile("plate.nc1"), false, false);
            view.DistanceFromEdgeCoefficient = (float)edgeCoefficient;
            view.Holes.Add(new HoleView(view, FaceType.WebRear, type, type == HoleType.PopMark ? 0 : 18, new Vector2(x, y),
                slotLength, 0, slotAngleDegrees * Math.PI / 180, 0, 18, false));

            Assert.Equal(clashing, view.GetNumClashingHoles());
        }

        /// <summary>
        /// The slot of beam.nc1 (from (2250, 150), 50 along X) gets its end moved to (2280, 190):
        /// 50 long at 53.13 degrees. The web front of a beam is written from the other edge of the
        /// 300 web, with the angle negated; the holes grid shows the slot as it is written, and the
        /// file opens with the slot where it was.
        /// </summary>
        [Theory]
        [InlineData(FaceType.WebFront, 110, -53.13)]
        [InlineData(FaceType.WebRear, 190, 53.13)]
        public void SlotEndMovedInTheViewIsWrittenOutAndOpensAgain(FaceType face, double writtenEndY, double writtenAngle)
        {
            PieceView view = PieceView.LoadCamFile(TestSupport.DataFile("beam.nc1"), false, false);
            HoleView slot = view.Holes.Single(h => h.HoleType == HoleType.Slot);
            slot.Face = face;
            slot.SlotEndPosition = new Vector2(2280, 190);
            Assert.Equal(new[] { 50.0, 53.13 }, new[] { Math.Round(slot.SlotLength, 6), Math.Round(slot.SlotAngleDegrees, 2) });

            string file = Path.GetTempFileName();
            try
            {
                view.SavePiece(file, 30);
                CamFileStruCad reader = new CamFileStruCad();
                reader.Load(file);
                Piece written = new Piece();
                reader.Process(written);
                Hole start = written.HoleList.Single(h => h.IsSlot);
                Hole end = written.HoleList.Single(h => h.IsVirtual);

                double[] expected = { 2250, 150, 2280, writtenEndY, writtenAngle };
                Assert.Equal(expected, Rounded(start.X, start.Y, end.X, end.Y, start.SlotAngle));
                Assert.Equal(expected, Rounded(slot.OutputPosition.X, slot.OutputPosition.Y, slot.SlotEndOutputPosition.X,
                    slot.SlotEndOutputPosition.Y, slot.OutputSlotAngle));

                HoleView opened = PieceView.LoadCamFile(file, false, false).Holes.Single(h => h.HoleType == HoleType.Slot);
                Assert.Equal(new[] { 2250.0, 150, 2280, 190 }, Rounded(opened.Position.X, opened.Position.Y,
                    opened.SlotEndPosition.X, opened.SlotEndPosition.Y));
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// Selected holes taken into the hole editor as CamControl does it: they are found to be
        /// arrays (along X when the columns line up, else along Y), removed, and laid out again
        /// from the arrays at the same places, all in one group that is a copy of the editor's.
        /// </summary>
        [Theory]
        [InlineData(new[] { 1000.0, 1060, 1120, 1320, 1380 }, new[] { 100.0, 170 }, "XAxis|3x2 60x70|gap 200|2x2 60x70")]
        [InlineData(new[] { 1000.0, 1080, 1160 }, new[] { 100.0, 150, 300, 350 }, "YAxis|3x2 80x50|gap 150|3x2 80x50")]
        public void HolesTakenIntoTheHoleEditorAsArraysAreLaidOutWhereTheyWere(double[] xs, double[] ys, string arrays)
        {
            using (Editor editor = new Editor())
            {
                PieceView view = editor.Cam.PieceView;
                List<HoleView> holes = xs.SelectMany(x => ys.Select(y => new HoleView(view, FaceType.WebFront, HoleType.Regular,
                    22, new Vector2(x, y), 0, 0, 0, 0, 22, false) { Selected = true })).ToList();
                view.Holes.AddRange(holes);

                HoleEditTool tool = new HoleEditTool();
                tool.ParentControl = editor.Cam;
                HoleViewGroup group;
                FaceType face;
                Vector2 origin;
                Assert.True(tool.DetectHoleArrayGroupsFromHoleList(holes, view, out group, out face, out origin));
                Assert.Equal(arrays, group.ArrayOrderingAxis + "|" + string.Join("|", group.ComponentsCollection.Select(Describe)));

                view.Holes.RemoveAll(h => h.Selected);
                editor.Cam.SelectUserTool(tool);
                tool.CreateDetectedHoleGroups(group, face, origin);

                List<HoleView> laidOut = view.Holes.Where(h => h.Selected).ToList();
                Assert.Equal(holes.Select(Where).OrderBy(p => p), laidOut.Select(Where).OrderBy(p => p));
                HoleViewGroup placed = laidOut.Select(h => h.Group).Distinct().Single();
                Assert.NotSame(editor.Cam.HoleEditControl.HoleGroupProperties, placed);
                Assert.Equal(arrays, placed.ArrayOrderingAxis + "|" + string.Join("|", placed.ComponentsCollection.Select(Describe)));
            }
        }

        /// <summary>
        /// Columns of as many holes from one bottom, but at another Y pitch, are found to be an
        /// array of their own.
        /// </summary>
        [Fact]
        public void ColumnsAtAnotherYPitchAreFoundToBeAnotherArray()
        {
            using (Editor editor = new Editor())
            {
                PieceView view = editor.Cam.PieceView;
                List<HoleView> holes = new[] { 100.0, 150, 100, 150, 100, 200, 100, 200 }.Select((y, k) => new HoleView(view, FaceType.WebFront,
                    HoleType.Regular, 22, new Vector2(1000 + 60 * (k / 2), y), 0, 0, 0, 0, 22, false)).ToList();

                HoleEditTool tool = new HoleEditTool();
                tool.ParentControl = editor.Cam;
                HoleViewGroup group;
                FaceType face;
                Vector2 origin;
                Assert.True(tool.DetectHoleArrayGroupsFromHoleList(holes, view, out group, out face, out origin));
                Assert.Equal("2x2 60x50|gap 60|2x2 60x100", string.Join("|", group.ComponentsCollection.Select(Describe)));
            }
        }

        /// <summary>
        /// The hole editor's grid lists, of the group's properties, those its kind of hole needs;
        /// the arrays only for a standard round hole.
        /// </summary>
        [Theory]
        [InlineData(HoleType.Regular, "ComponentsCollection,Diameter,Face,HoleType,PositionX,PositionY")]
        [InlineData(HoleType.Square, "Diameter,Face,HoleType,PositionX,PositionY")]
        [InlineData(HoleType.Slot, "Diameter,Face,HoleType,PositionX,PositionY,SlotAngleDegrees,SlotHeight,SlotLength")]
        [InlineData(HoleType.SquareSlot, "Face,HoleType,PositionX,PositionY,SlotAngleDegrees,SlotHeight,SlotLength")]
        [InlineData(HoleType.CounterSunk, "CounterSunkAngle,CountersunkBored,Depth,Diameter,Face,HeadDiameter,HoleType,PositionX,PositionY")]
        [InlineData(HoleType.BlindHole, "Depth,Diameter,Face,HoleType,PositionX,PositionY")]
        public void HoleEditorListsWhatTheKindOfHoleNeeds(HoleType type, string properties)
        {
            using (Editor editor = new Editor())
            {
                editor.Cam.SelectUserTool(new HoleEditTool());
                HoleEditControl holeEditor = editor.Cam.HoleEditControl;
                holeEditor.HoleGroupProperties.HoleType = type;
                holeEditor.EditSelectedHolePropertiesMode();
                // The grid lists anew when the editor refreshes it after recreating the holes.
                holeEditor.RefreshPropertyGrid();

                ACPropertyGrid grid = AllControls(holeEditor).OfType<ACPropertyGrid>().Single();
                IEnumerable<string> listed = grid.EnumerateAllItems()
                    .Where(i => i.GridItemType == GridItemType.Property && i.Parent.GridItemType == GridItemType.Category)
                    .Select(i => i.PropertyDescriptor.Name);
                Assert.Equal(properties, string.Join(",", listed.OrderBy(n => n, StringComparer.Ordinal)));
            }
        }

        #region Helpers

        private static double[] Rounded(params double[] values)
        {
            return values.Select(v => Math.Round(v, 2)).ToArray();
        }

        private static string Where(HoleView hole)
        {
            return Math.Round(hole.Position.X, 6) + "," + Math.Round(hole.Position.Y, 6);
        }

        private static string Describe(HoleArrayComponent component)
        {
            HoleArray array = component as HoleArray;
            return array != null
                ? array.NumHolesX + "x" + array.NumHolesY + " " + (double)array.HoleSpacingX + "x" + (double)array.HoleSpacingY
                : "gap " + (double)((HoleArrayGap)component).Distance;
        }

        private static IEnumerable<Control> AllControls(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in AllControls(child))
                {
                    yield return grandChild;
                }
            }
        }

        /// <summary>
        /// A shown form holding the panes (behind the licence check, as CamForm holds them) with
        /// beam.nc1 loaded.
        /// </summary>
        private sealed class Editor : IDisposable
        {
            private readonly Form mForm = new Form { Size = new Size(1200, 800) };

            public Editor()
            {
                CamContainerControl container = new CamContainerControl { Dock = DockStyle.Fill };
                mForm.Controls.Add(container);
                mForm.Show();
                container.CamControl.LoadCamFile(TestSupport.DataFile("beam.nc1"));
                Cam = container.CamControl;
            }

            public CamControl Cam { get; private set; }

            public void Dispose()
            {
                mForm.Dispose();
            }
        }

        #endregion
    }
}
