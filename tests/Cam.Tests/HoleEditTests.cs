namespace TALLENEX.Applications.Cam.Tests
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using Infragistics.Win.UltraWinDataSource;
    using TALLENEX.Applications.Cam.Controls;
    using TALLENEX.Shared.Controls;
    using TALLENEX.Shared.Geometry;
    using Xunit;

    /// <summary>
    /// The hole and scribe editing jobs, behind the licence check: a form holding the panes as
    /// CamForm holds them, with the tools selected as the ribbon selects them, the mouse given to
    /// the active tool as the 2D view gives it, and the 2D view's right-click menu opened and
    /// clicked. Selecting (with groups, rear holes, the window tools and the holes grid),
    /// adding and editing holes in the hole editor, editing them in the grid, the right-click
    /// hole operations, moving, typed relative coordinates and scribes.
    /// </summary>
    public class HoleEditTests
    {
        #region Select

        /// <summary>
        /// beam.cam's web front holes at 100 and 200 form one group: a click on either selects
        /// both, the holes grid selects their rows, and Escape clears the selection and the grid.
        /// </summary>
        [Fact]
        public void AClickSelectsTheWholeGroupTheGridFollowsAndEscapeClears()
        {
            using (Editor editor = new Editor("beam.cam"))
            {
                HoleView[] group = editor.Holes.Take(2).ToArray();
                editor.Click(FaceType.WebFront, 200, 243.4);

                Assert.Equal(group, editor.Holes.Where(h => h.Selected));
                Assert.Equal(group, editor.Grid.Selected.Rows.Select(HoleOf));

                editor.Key(Keys.Escape);

                Assert.DoesNotContain(editor.Holes, h => h.Selected);
                Assert.Equal(0, editor.Grid.Selected.Rows.Count);
            }
        }

        /// <summary>
        /// Dragging to the right picks what the frame crosses, with whole groups; dragging to the
        /// left picks only what lies inside it. The frame here holds the grouped hole at 100 and
        /// crosses the one at 200. The window tools pick the same way with two clicks and give
        /// the selection tool back.
        /// </summary>
        [Theory]
        [InlineData(null, true, 2)]
        [InlineData(null, false, 1)]
        [InlineData(View2DControl.PickType.Cross, true, 2)]
        [InlineData(View2DControl.PickType.Window, true, 1)]
        public void AFramePicksCrossingGroupsOrOnlyWhatItHolds(View2DControl.PickType? windowTool, bool rightwards, int selected)
        {
            using (Editor editor = new Editor("beam.cam"))
            {
                double[] frame = rightwards ? new[] { 80.0, 220, 200, 265 } : new[] { 200.0, 265, 80, 220 };
                if (windowTool.HasValue)
                {
                    editor.Cam.SelectUserTool(new SelectionWindowTool(windowTool.Value));
                    TestSupport.ClickAt(editor.Cam, editor.ToClient(FaceType.WebFront, frame[0], frame[1]),
                        editor.ToClient(FaceType.WebFront, frame[2], frame[3]));
                }
                else
                {
                    editor.Drag(FaceType.WebFront, frame[0], frame[1], frame[2], frame[3]);
                }

                Assert.Equal(editor.Holes.Take(selected), editor.Holes.Where(h => h.Selected));
                Assert.IsType<SelectionTool>(editor.Tool);
            }
        }

        /// <summary>
        /// A click with Ctrl held (the toggle the selection tool asks for) adds a hole and takes
        /// it away again; a click where a web front hole shows through on the web rear selects it
        /// from the rear.
        /// </summary>
        [Fact]
        public void CtrlTogglesAndAClickOnTheRearSelectsTheHoleFromBehind()
        {
            using (Editor editor = new Editor())
            {
                HoleView hole = editor.Holes[0];
                Rectangle at = new Rectangle(editor.ToClient(hole.Face, hole.Position.X, hole.Position.Y), Size.Empty);

                editor.Cam.Pick(at, View2DControl.PickType.Point, View2DControl.SelectionModifier.Toggle);
                Assert.True(hole.Selected);
                editor.Cam.Pick(at, View2DControl.PickType.Point, View2DControl.SelectionModifier.Toggle);
                Assert.False(hole.Selected);

                double depth = editor.Cam.PieceView.GetProfileView(FaceType.WebRear).ProfileSize.Y;
                editor.Click(FaceType.WebRear, hole.Position.X, depth - hole.Position.Y);

                Assert.Equal(new[] { hole }, editor.Holes.Where(h => h.RearSelected));
                Assert.DoesNotContain(editor.Holes, h => h.Selected);
            }
        }

        /// <summary>
        /// Rows selected in the holes grid select their holes in the 2D view, and only those.
        /// </summary>
        [Fact]
        public void RowsSelectedInTheGridSelectTheirHolesIn2D()
        {
            using (Editor editor = new Editor())
            {
                editor.Holes[5].Selected = true;
                editor.Grid.Selected.Rows.AddRange(new[] { editor.Grid.Rows[1], editor.Grid.Rows[3] });

                Assert.Equal(new[] { editor.Holes[1], editor.Holes[3] }, editor.Holes.Where(h => h.Selected));
            }
        }

        #endregion

        #region Add and edit holes in the hole editor

        /// <summary>
        /// AddHole: the hole editor replaces the holes grid; a click on the web front places one
        /// hole (in no group) and the editor lists its arrays; Add array puts a gap and a second
        /// array after it, two holes that share a copy of the editor's group. OK keeps them,
        /// deselected, and waits for the next location; Cancel takes a placement away; leaving
        /// the tool brings back the grid, listing what is on the piece.
        /// </summary>
        [Fact]
        public void AddHoleOkKeepsThePlacedHolesAndCancelTakesThemAway()
        {
            using (Editor editor = new Editor())
            {
                editor.Cam.SelectUserTool(new HoleEditTool());
                HoleEditControl pane = editor.Cam.HoleEditControl;
                Assert.True(editor.IsShown(pane));
                Assert.False(editor.IsShown(editor.Container.HolesViewControl));

                editor.Click(FaceType.WebFront, 1000, 150);
                HoleView placed = editor.Holes.Single(h => h.Selected);
                Assert.Null(placed.Group);
                Assert.Equal(HoleEditControl.HoleEditMode.EDITPLACEDHOLE, pane.Mode);

                editor.Press(pane, "mAddArrayButton");
                List<HoleView> holes = editor.Holes.Where(h => h.Selected).ToList();
                double gap = (double)((HoleArrayGap)pane.HoleGroupProperties.ComponentsCollection[1]).Distance;
                Assert.Equal(new[] { "1000,150", (1000 + gap) + ",150" }, holes.Select(h => At(h.Position)));
                Assert.NotNull(holes[0].Group);
                Assert.Same(holes[0].Group, holes[1].Group);
                Assert.True(editor.PropertyItem(pane, TALLENEX.Shared.StruCad.StruCadSystemStrings.HoleArrayComponentItemCaption + "[002]").Expanded);

                editor.Press(pane, "mOKButton");
                Assert.Equal(8, editor.Holes.Count);
                Assert.DoesNotContain(editor.Holes, h => h.Selected);
                Assert.Equal(HoleEditControl.HoleEditMode.SELECTLOCATION, pane.Mode);

                editor.Click(FaceType.WebFront, 3000, 150);
                editor.Press(pane, "mCancelButton");
                Assert.Equal(8, editor.Holes.Count);

                editor.Cam.SelectUserTool(new SelectionTool());
                Assert.True(editor.IsShown(editor.Container.HolesViewControl));
                Assert.Equal(editor.Holes, editor.Grid.Rows.Select(HoleOf));
            }
        }

        /// <summary>
        /// Hole properties (offered for holes that form one group) takes the selected holes into
        /// the hole editor as arrays. Making them slots there lists at once what a slot needs and
        /// turns the holes into slots; OK keeps that, Cancel puts back the holes as they were.
        /// </summary>
        [Theory]
        [InlineData(true, HoleType.Slot)]
        [InlineData(false, HoleType.Regular)]
        public void HolePropertiesEditsTheSelectedGroupAndCancelPutsItBack(bool ok, HoleType result)
        {
            using (Editor editor = new Editor("beam.cam"))
            {
                editor.Click(FaceType.WebFront, 100, 243.4);
                editor.Menu("HoleProperties");
                HoleEditControl pane = editor.Cam.HoleEditControl;
                Assert.Equal(HoleEditControl.HoleEditMode.EDITSELECTEDHOLEPROPERTIES, pane.Mode);
                Assert.Equal("1x2", string.Join("", pane.HoleGroupProperties.ComponentsCollection.OfType<HoleArray>()
                    .Select(a => a.NumHolesY + "x" + a.NumHolesX)));

                TestSupport.EditProperty(TestSupport.AllControls(pane).OfType<ACPropertyGrid>().Single(), "HoleType", HoleType.Slot);
                Assert.NotNull(editor.PropertyItem(pane, "Slot length"));
                Assert.Equal("Slot Slot", string.Join(" ", editor.Holes.Where(h => h.Selected).Select(h => h.HoleType)));

                editor.Press(pane, ok ? "mOKButton" : "mCancelButton");

                Assert.IsType<SelectionTool>(editor.Tool);
                Assert.Equal(result + " " + result, string.Join(" ", editor.Holes.Where(h => h.Face == FaceType.WebFront).Select(h => h.HoleType)));
                Assert.Equal(new[] { 100.0, 200 }, editor.Holes.Where(h => h.Face == FaceType.WebFront).Select(h => h.Position.X));
                Assert.Equal(editor.Holes, editor.Grid.Rows.Select(HoleOf));
            }
        }

        #endregion

        #region Holes grid

        /// <summary>
        /// A face picked in the grid for a hole: the other side of its plate keeps the hole where
        /// it is (its Y measured from the other edge); another plate (a beam's other flange)
        /// takes the numbers as they are.
        /// </summary>
        [Theory]
        [InlineData(0, FaceType.WebRear, 100, 60)]
        [InlineData(3, FaceType.BotFlange, 300, 35)]
        public void AFacePickedInTheGridForTheOtherSideKeepsTheHoleWhereItIs(int row, FaceType face, double x, double y)
        {
            using (Editor editor = new Editor())
            {
                HoleView hole = editor.Holes[row];
                editor.Grid.Rows[row].Cells[(int)HolesViewControl.HoleColumn.FaceType].Value = face;

                Assert.Equal(face, hole.Face);
                Assert.Equal(new[] { x, y }, new[] { hole.Position.X, hole.Position.Y });
                Assert.True(editor.Cam.CanUndo);
            }
        }

        /// <summary>
        /// A cell edit changes the hole; a row started in the grid adds a copy of the last hole;
        /// a deleted row deletes its hole.
        /// </summary>
        [Fact]
        public void GridEditsAddAndDeleteChangeTheHoles()
        {
            using (Editor editor = new Editor())
            {
                editor.Grid.Rows[2].Cells[(int)HolesViewControl.HoleColumn.SlotLength].Value = "80";
                Assert.Equal(80, editor.Holes[2].SlotLength, 6);

                UltraDataSource source = (UltraDataSource)editor.Grid.DataSource;
                ((IBindingList)source).AddNew();
                HoleView last = editor.Holes[5];
                HoleView added = editor.Holes[6];
                Assert.Equal(new object[] { last.Face, last.HoleType, (double)last.Diameter, last.Position },
                    new object[] { added.Face, added.HoleType, (double)added.Diameter, added.Position });

                ((System.Collections.IList)source).RemoveAt(0);
                Assert.Equal(6, editor.Holes.Count);
                Assert.DoesNotContain(editor.Holes, h => h.Position == new Vector2(100, 240) && h.Face == FaceType.WebFront);
            }
        }

        #endregion

        #region Right-click hole operations

        /// <summary>
        /// Delete hole takes away the selected holes, a whole group with them (no question asked
        /// when the group is selected whole), and the grid lists what is left.
        /// </summary>
        [Fact]
        public void DeleteHoleTakesAwayTheSelectedGroup()
        {
            using (Editor editor = new Editor("beam.cam"))
            {
                List<HoleView> others = editor.Holes.Skip(2).ToList();
                editor.Click(FaceType.WebFront, 100, 243.4);
                editor.Menu("DeleteHole");

                Assert.Equal(others, editor.Holes);
                Assert.Equal(others, editor.Grid.Rows.Select(HoleOf));
            }
        }

        /// <summary>
        /// Array copy hole asks for rows and columns and their spacings, and copies each selected
        /// hole into every other cell; the copies stay selected.
        /// </summary>
        [Fact]
        public void ArrayCopyHoleCopiesIntoEveryOtherCell()
        {
            using (Editor editor = new Editor())
            {
                editor.Click(FaceType.WebFront, 100, 60);
                using (new DialogAnswer("ArrayCopyForm", "OK", form =>
                {
                    TestSupport.Find<NumericUpDown>(form, "mNumRowsUpDown").Value = 2;
                    TestSupport.Find<NumericUpDown>(form, "mNumColumnsUpDown").Value = 3;
                    TestSupport.Find<TextBox>(form, "mRowSpacingTextBox").Text = "30";
                    TestSupport.Find<TextBox>(form, "mColumnSpacingTextBox").Text = "50";
                }))
                {
                    editor.Menu("ArrayCopyHole");
                }

                Assert.Equal(new[] { "100,90", "150,60", "150,90", "200,60", "200,90" },
                    editor.Holes.Where(h => h.Selected).Select(h => h.Position.X + "," + h.Position.Y).OrderBy(p => p));
                Assert.Equal(11, editor.Grid.Rows.Count);
            }
        }

        /// <summary>
        /// The slot of beam.nc1 (from 2250 to 2300 at 150) becomes one hole in its middle or one
        /// at each end, of its diameter.
        /// </summary>
        [Theory]
        [InlineData("ConvertSlottoCentralHole", "2275,150")]
        [InlineData("ConvertSlottoTwoEndHoles", "2250,150 2300,150")]
        public void ASlotBecomesACentralHoleOrTwoEndHoles(string command, string positions)
        {
            using (Editor editor = new Editor())
            {
                editor.Click(FaceType.WebFront, 2250, 150);
                editor.Menu(command);

                Assert.DoesNotContain(editor.Holes, h => h.HoleType == HoleType.Slot);
                List<HoleView> made = editor.Holes.Where(h => h.Selected).ToList();
                Assert.Equal(positions, string.Join(" ", made.Select(h => h.Position.X + "," + h.Position.Y)));
                Assert.All(made, h => Assert.Equal(18, (double)h.Diameter, 6));
            }
        }

        /// <summary>
        /// The selected hole is mirrored or turned within its 4500 x 300 face.
        /// </summary>
        [Theory]
        [InlineData("MirrorHorizontally", 4400, 60)]
        [InlineData("MirrorVertically", 100, 240)]
        [InlineData("Rotate180", 4400, 240)]
        public void MirrorAndRotateKeepTheHoleInItsFace(string command, double x, double y)
        {
            using (Editor editor = new Editor())
            {
                HoleView hole = editor.Holes[1];
                editor.Click(FaceType.WebFront, 100, 60);
                editor.Menu(command);

                Assert.Equal(new Vector2(x, y), hole.Position);
                Assert.Equal(x, (double)(TALLENEX.Shared.Utility.Length)editor.Grid.Rows[1].Cells[(int)HolesViewControl.HoleColumn.X].Value, 6);
            }
        }

        /// <summary>
        /// Deselect related group holes keeps the clicked hole and drops the ones its group
        /// brought along.
        /// </summary>
        [Fact]
        public void DeselectRelatedGroupHolesKeepsOnlyTheClickedHole()
        {
            using (Editor editor = new Editor("beam.cam"))
            {
                editor.Click(FaceType.WebFront, 200, 243.4);
                editor.Menu("DeselectRelatedGroupHoles");

                Assert.Equal(new[] { editor.Holes[1] }, editor.Holes.Where(h => h.Selected));
            }
        }

        /// <summary>
        /// In view-only mode the menu offers viewing only, with Dimension all and Undimension all,
        /// which select every hole (so all dimensions show) and none.
        /// </summary>
        [Fact]
        public void ViewOnlyModeOffersDimensionAllAndUndimensionAll()
        {
            using (Editor editor = new Editor())
            {
                editor.Container.ViewOnlyMode = true;
                editor.Click(FaceType.WebFront, 100, 60);
                Assert.DoesNotContain("Delete hole", TestSupport.ContextMenuEntries(editor.Cam, Point.Empty));

                editor.Menu("DimensionAll");
                Assert.All(editor.Holes, h => Assert.True(h.Selected));
                editor.Menu("UndimensionAll");
                Assert.DoesNotContain(editor.Holes, h => h.Selected || h.RearSelected);
            }
        }

        #endregion

        #region Move

        /// <summary>
        /// Copy relative to puts a copy on the selected hole and moves it: from the point clicked
        /// first, by an offset typed as "dx,dy" (dy upwards), or to the point clicked second.
        /// Either move is one undo step.
        /// </summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void CopyRelativeToMovesTheCopyByATypedOffsetOrToAClick(bool typed)
        {
            using (Editor editor = new Editor())
            {
                editor.Click(FaceType.WebFront, 100, 60);
                editor.Menu("CopyRelativeTo");
                Assert.IsType<MoveRelativeTool>(editor.Tool);
                HoleView copy = editor.Holes.Single(h => h.Selected);

                editor.Click(FaceType.WebFront, 100, 60);
                if (typed)
                {
                    editor.Type("300,-40");
                }
                else
                {
                    editor.Click(FaceType.WebFront, 400, 100);
                }

                Assert.Equal("400,100", At(copy.Position));
                Assert.IsType<SelectionTool>(editor.Tool);
                Assert.True(editor.Container.Undo());
                Assert.Equal("100,60", At(editor.Holes.Last().Position));
            }
        }

        /// <summary>
        /// The move tool drags the hole under the cursor; the drop is one undo step.
        /// </summary>
        [Fact]
        public void TheMoveToolDragsAHoleInOneUndoStep()
        {
            using (Editor editor = new Editor())
            {
                HoleView hole = editor.Holes[1];
                editor.Cam.SelectUserTool(new MoveTool());
                editor.Drag(FaceType.WebFront, 100, 60, 250, 90);

                Assert.Equal("250,90", At(hole.Position));
                Assert.True(editor.Container.Undo());
                Assert.Equal("100,60", At(editor.Holes[1].Position));
            }
        }

        /// <summary>
        /// Relative coordinates for the hole editor: from a snap point (the point clicked), or
        /// from where the two edges clicked near meet (the web front's left and top edges meet at
        /// its corner); the typed offset places the holes.
        /// </summary>
        [Theory]
        [InlineData("FromSnapPoint", 1)]
        [InlineData("FromLineIntersectionPoint", 2)]
        public void TypedCoordinatesPlaceHolesRelativeToAPointOrACorner(string mode, int clicks)
        {
            using (Editor editor = new Editor())
            {
                editor.Cam.SelectUserTool(new HoleEditTool());
                editor.Menu("EnterRelativeCoordinates", mode);
                if (clicks == 1)
                {
                    editor.Click(FaceType.WebFront, 500, 100);
                }
                else
                {
                    editor.Click(FaceType.WebFront, 1, 150);
                    editor.Click(FaceType.WebFront, 500, 1);
                }

                editor.Type("600,-100");

                Assert.Equal(clicks == 1 ? "1100,200" : "600,100", At(editor.Holes.Single(h => h.Selected).Position));
            }
        }

        #endregion

        #region Scribes

        /// <summary>
        /// The scribe line tool: clicked points, and a point typed from the last one, make one
        /// scribe on the face; Start new scribe ends it, so the next clicks make another. Each
        /// scribe and each point is one undo step.
        /// </summary>
        [Fact]
        public void ScribeLinesAreDrawnPointByPointAndStartAnewOnRequest()
        {
            using (Editor editor = new Editor())
            {
                editor.Cam.SelectUserTool(new ScribeLineTool());
                editor.Click(FaceType.WebFront, 1000, 100);
                editor.Click(FaceType.WebFront, 2000, 100);
                editor.Menu("EnterRelativeCoordinates", "FromLastPoint");
                editor.Type("0,-100");

                Scribe scribe = editor.Cam.PieceView.Scribes.Single();
                Assert.Equal(FaceType.WebFront, scribe.Face);
                Assert.Equal("1000,100 2000,100 2000,200", Points(scribe.Parts.Single()));

                editor.Menu("StartNewScribe");
                editor.Click(FaceType.WebFront, 500, 250);
                editor.Click(FaceType.WebFront, 700, 250);
                Assert.Equal(2, editor.Cam.PieceView.Scribes.Count);

                Assert.True(editor.Container.Undo());
                Assert.Equal(1, editor.Cam.PieceView.Scribes.Count);
            }
        }

        /// <summary>
        /// The scribe shapes between two clicked corners: the rectangle's outline, or L marks at
        /// one, two or four corners, one scribe with a part per polyline.
        /// </summary>
        [Theory]
        [InlineData(ScribeShape.Rectangle, "1000,100 1400,100 1400,200 1000,200 1000,100")]
        [InlineData(ScribeShape.SingleCorner, "1100,100 1000,100 1000,125")]
        [InlineData(ScribeShape.DiagonalCorners, "1100,100 1000,100 1000,125|1300,200 1400,200 1400,175")]
        [InlineData(ScribeShape.FourCorners, "1100,100 1000,100 1000,125|1400,125 1400,100 1300,100|1300,200 1400,200 1400,175|1000,175 1000,200 1100,200")]
        public void ScribeShapesMarkTheRectangleBetweenTwoClicks(ScribeShape shape, string polylines)
        {
            using (Editor editor = new Editor())
            {
                editor.Cam.SelectUserTool(new ScribeShapeTool(shape));
                editor.Click(FaceType.WebFront, 1000, 100);
                editor.Click(FaceType.WebFront, 1400, 200);

                Scribe scribe = editor.Cam.PieceView.Scribes.Single();
                Assert.Equal(polylines, string.Join("|", scribe.Parts.Select(Points)));
            }
        }

        /// <summary>
        /// beam.cam's weld marking scribe has a text part and a line part: Delete scribe part
        /// takes the selected part, Delete scribe the whole scribe.
        /// </summary>
        [Theory]
        [InlineData("DeleteScribePart", 1)]
        [InlineData("DeleteScribe", 0)]
        public void DeleteScribePartOrTheWholeScribe(string command, int partsLeft)
        {
            using (Editor editor = new Editor("beam.cam"))
            {
                Scribe scribe = editor.Cam.PieceView.Scribes.Single();
                ScribePart line = scribe.Parts[1];
                line.Selected = true;
                editor.Menu(command);

                Assert.Equal(partsLeft, editor.Cam.PieceView.Scribes.SelectMany(s => s.Parts).Count());
                Assert.DoesNotContain(line, editor.Cam.PieceView.Scribes.SelectMany(s => s.Parts));
            }
        }

        /// <summary>
        /// Scribe text properties edits a copy of the text in a dialog: OK writes it back, Cancel
        /// leaves the text as it was. Scribe group properties only shows a copy of the weld
        /// marking.
        /// </summary>
        [Theory]
        [InlineData(true, "B1 west")]
        [InlineData(false, "B1, east end")]
        public void ScribeTextPropertiesWriteBackOnOkAndGroupPropertiesOnlyShow(bool ok, string text)
        {
            using (Editor editor = new Editor("beam.cam"))
            {
                Scribe scribe = editor.Cam.PieceView.Scribes.Single();
                scribe.Parts[0].Selected = true;

                using (new DialogAnswer("PropertiesForm", ok ? "OK" : "Cancel", form => EditShown(form, "Name", "B1 west")))
                {
                    editor.Menu("ScribeTextProperties");
                }
                Assert.Equal(text, scribe.Text.Name);

                object shown = null;
                using (new DialogAnswer("PropertiesForm", "OK", form => shown = Shown(form)))
                {
                    editor.Menu("ScribeGroupProperties");
                }
                Assert.IsType<ScribeWWeldMarkingData>(shown);
                Assert.NotSame(scribe.GroupData, shown);
            }
        }

        #endregion

        #region Helpers

        private static HoleView HoleOf(Infragistics.Win.UltraWinGrid.UltraGridRow row)
        {
            return (HoleView)((UltraDataRow)row.ListObject).Tag;
        }

        private static string Points(ScribePart part)
        {
            List<Vector2> points = part.Contour.Edges.Select(e => e.Start).ToList();
            points.Add(part.Contour.Edges.Last().End);
            return string.Join(" ", points.Select(At));
        }

        /// <summary>
        /// A point to the millimetre: a click lands within a quarter of one of the point meant.
        /// </summary>
        private static string At(Vector2 point)
        {
            return Math.Round(point.X) + "," + Math.Round(point.Y);
        }

        /// <summary>
        /// The object a dialog's property grid shows.
        /// </summary>
        private static object Shown(Form dialog)
        {
            return TestSupport.AllControls(dialog).OfType<ACPropertyGrid>().Single().SelectedObject;
        }

        private static void EditShown(Form dialog, string name, object value)
        {
            TestSupport.EditProperty(TestSupport.AllControls(dialog).OfType<ACPropertyGrid>().Single(), name, value);
        }

        /// <summary>
        /// The panes with a file loaded (<see cref="Pane"/>), snaps off and the whole length
        /// shown (the display length track bar at its end), so that a click lands where it is
        /// made; the mouse, keys and menus go to the 2D view.
        /// </summary>
        private sealed class Editor : IDisposable
        {
            private readonly Pane mPane;

            public Editor(string file = "beam.nc1")
            {
                mPane = new Pane(file);
                Cam.PieceView.SnapsManager.EnabledSnaps = SnapFlags.None;
                Cam.PieceView.UpdateDesiredSectionLength((float)Cam.PieceView.PieceLength);
            }

            public CamContainerControl Container
            {
                get { return mPane.Container; }
            }

            public CamControl Cam
            {
                get { return Container.CamControl; }
            }

            public UserTool Tool
            {
                get { return Cam.ActiveUserTool; }
            }

            public List<HoleView> Holes
            {
                get { return mPane.Holes; }
            }

            public ACUltraGrid Grid
            {
                get { return mPane.Grid; }
            }

            /// <summary>
            /// The point of the 2D view showing a point of a face, at four pixels to the
            /// millimetre (set anew each time, as shown or closed panes fit the view again).
            /// </summary>
            public Point ToClient(FaceType face, double x, double y)
            {
                Cam.ViewScale = 4;
                Cam.ViewOffset = PointF.Empty;
                return TestSupport.ClientPoint(Cam, face, x, y);
            }

            public void Click(FaceType face, double x, double y)
            {
                TestSupport.ClickAt(Cam, ToClient(face, x, y));
            }

            public void Drag(FaceType face, double x1, double y1, double x2, double y2)
            {
                Point from = ToClient(face, x1, y1);
                Point to = ToClient(face, x2, y2);
                TestSupport.Mouse(Cam, "OnMouseMove", MouseButtons.None, from);
                TestSupport.Mouse(Cam, "OnMouseDown", MouseButtons.Left, from);
                TestSupport.Mouse(Cam, "OnMouseMove", MouseButtons.Left, to);
                TestSupport.Mouse(Cam, "OnMouseUp", MouseButtons.Left, to);
            }

            public void Key(Keys key)
            {
                TestSupport.Raise(Cam, "OnKeyDown", new KeyEventArgs(key));
            }

            /// <summary>
            /// Types into the coordinates box the tool shows and presses Return.
            /// </summary>
            public void Type(string text)
            {
                TextBox box = Cam.Controls.OfType<ACUltraTextBox>().Single(b => b.Visible);
                box.Text = text;
                TestSupport.Raise(box, "OnKeyDown", new KeyEventArgs(Keys.Return));
            }

            /// <summary>
            /// Clicks the tool of the key on the 2D view's right-click menu (in the submenu of
            /// the first key when two are given).
            /// </summary>
            public void Menu(string key, string subKey = null)
            {
                if (subKey == null)
                {
                    TestSupport.ClickContextMenu(Cam, Point.Empty, key);
                }
                else
                {
                    TestSupport.ClickContextMenu(Cam, Point.Empty, key, subKey);
                }
            }

            public void Press(Control pane, string button)
            {
                TestSupport.Find<Button>(pane, button).PerformClick();
            }

            public bool IsShown(Control pane)
            {
                return !Container.DockManager.PaneFromControl(pane).Closed;
            }

            public GridItem PropertyItem(Control pane, string label)
            {
                return TestSupport.AllControls(pane).OfType<ACPropertyGrid>().Single().EnumerateAllItems().FirstOrDefault(i => i.Label == label);
            }

            public void Dispose()
            {
                mPane.Dispose();
            }
        }

        #endregion
    }
}
