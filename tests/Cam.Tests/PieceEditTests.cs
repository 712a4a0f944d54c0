namespace TALLENEX.Applications.Cam.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using Infragistics.Win;
    using Infragistics.Win.UltraWinGrid;
    using TALLENEX.Applications.Cam.BatchProcessing;
    using TALLENEX.Applications.Cam.Controls;
    using TALLENEX.Applications.Cam.Forms;
    using TALLENEX.CamDstv;
    using TALLENEX.Shared.Controls;
    using TALLENEX.Shared.Controls.Forms;
    using Xunit;

    /// <summary>
    /// The piece-editing jobs, behind the licence check: a form holding the panes as CamForm
    /// holds them, the tools selected as the ribbon selects them, the mouse and keys given to the
    /// 2D view, and the panes (cope editor, chop/extend, properties) edited as the user edits
    /// them. Saving over the loaded file and saving as, the cope editor and its batch operation,
    /// skew cuts, the header, chop/extend, the whole-piece turns, undo/redo and the 3D view's
    /// debug toggle (which the limited version has too, so it is tried in the main window).
    /// </summary>
    public class PieceEditTests
    {
        #region Save

        /// <summary>
        /// Save writes the edited piece over the file it was loaded from, as CamForm.SaveFile
        /// does: a .cam file in its own version (below 30 as 15), a DSTV file with ECT notches.
        /// </summary>
        [Theory]
        [InlineData("beam.cam", 30, "Mark")]
        [InlineData("beam.cam", 15, "Mark")]
        [InlineData("cope.nc1", 0, "PieceIdentification")]
        public void SaveWritesTheEditOverTheLoadedFileInItsOwnFormat(string name, int version, string property)
        {
            string folder = TempFolder();
            try
            {
                string file = Path.Combine(folder, name);
                if (version == 15)
                {
                    PieceView.LoadCamFile(TestSupport.DataFile(name), false, false).SavePiece(file, 15);
                }
                else
                {
                    File.Copy(TestSupport.DataFile(name), file);
                }

                using (Pane pane = new Pane(file))
                {
                    CamControl view = pane.Container.CamControl;
                    TestSupport.EditProperty(PropertyGrid(pane), property, "X9");
                    SaveOverLoadedFile(view);
                }

                PieceView saved = PieceView.LoadCamFile(file, false, false);
                Assert.Equal("X9", version == 0 ? saved.OriginalPiece.PieceIdentification : saved.OriginalPiece.Mark);
                if (version == 0)
                {
                    Assert.Equal(24, File.ReadAllLines(file).Skip(1).TakeWhile(x => x.StartsWith("  ")).Count());
                    Assert.Equal("Left:NotchSquareWebFrontTop_I", Cuts(saved));
                }
                else
                {
                    Assert.Equal(version, saved.OriginalPiece.Version);
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// Save As writes the piece as it stands (here turned about its axis, so the notch is at
        /// the bottom) in each format the save dialog offers for the piece's mode: .cam 30 or 15
        /// for a .cam file, DSTV with ECT or StruCAM notches for a DSTV file.
        /// </summary>
        [Theory]
        [InlineData(".cam", "30")]
        [InlineData(".cam", "15")]
        [InlineData(".nc1", "ECT")]
        [InlineData(".nc1", "StruCAMNotch")]
        public void SaveAsWritesThePieceInTheFormatsOfItsMode(string extension, string format)
        {
            string folder = TempFolder();
            try
            {
                string loaded = Path.Combine(folder, "cope" + extension);
                if (extension == ".cam")
                {
                    PieceView.LoadCamFile(TestSupport.DataFile("cope.nc1"), false, false).SavePiece(loaded, 30);
                }
                else
                {
                    File.Copy(TestSupport.DataFile("cope.nc1"), loaded);
                }

                string saved = Path.Combine(folder, "saved" + extension);
                using (Pane pane = new Pane(loaded))
                {
                    CamControl view = pane.Container.CamControl;
                    view.RotateAboutMemberAxis();
                    if (view.PieceView.Mode == DisplayMode.StruCad)
                    {
                        view.PieceView.SavePiece(saved, int.Parse(format));
                    }
                    else
                    {
                        view.PieceView.SavePieceAsDstv(saved, (ParDstv.NotchVersion)Enum.Parse(typeof(ParDstv.NotchVersion), format));
                    }
                }

                PieceView again = PieceView.LoadCamFile(saved, false, false);
                Assert.Equal("Left:NotchSquareWebFrontBot_I", Cuts(again));
                Assert.Equal("WebRear@200,150", Holes(again));
                if (extension == ".cam")
                {
                    Assert.Equal(int.Parse(format), again.OriginalPiece.Version);
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        #endregion

        #region Cope edit

        /// <summary>
        /// With the cope tool, a click on the notch of cope.nc1 selects it in the pane: its
        /// pattern in the list and its variables in the grid. A width typed in the grid cuts the
        /// flange back to it, the rathole box swaps in the rathole twin keeping the width, and a
        /// pattern picked from the list replaces the notch (here with no cut at all).
        /// </summary>
        [Fact]
        public void TheCopeToolPicksANotchWhoseVariablesRatholeAndPatternThePaneEdits()
        {
            using (Pane pane = new Pane("cope.nc1"))
            {
                CamControl view = pane.Container.CamControl;
                CopeEditControl editor = pane.Container.CopeEditControl;
                view.SelectUserTool(new CopeEditTool());
                Application.DoEvents();
                Assert.False(pane.Container.DockManager.PaneFromControl(editor).Closed);

                TestSupport.ClickAt(view, TestSupport.ClientPoint(view, FaceType.WebFront, 50, 25));
                ACUltraComboEditor patterns = TestSupport.Find<ACUltraComboEditor>(editor, "mCopeTypeComboEditor");
                UltraGrid grid = TestSupport.Find<UltraGrid>(editor, "mUltraGrid");
                Assert.Equal("NotchSquareWebFrontTop_I", patterns.Value);
                Assert.Equal("a=100 b=50 r=0", Variables(grid));

                TypeInCell(grid, 0, "150");
                Assert.Equal(150, FaceStart(view.PieceView, FaceType.TopFlange), 6);

                TestSupport.Raise(TestSupport.Find<CheckBox>(editor, "mRatholeNotch"), "OnClick", EventArgs.Empty);
                Assert.Equal("Left:NotchSquareRatholeWebFrontTop_I", Cuts(view.PieceView));
                Assert.Equal("a=150", Variables(grid).Split(' ')[0]);

                patterns.SelectedIndex = patterns.Items.Cast<ValueListItem>().ToList().FindIndex(i => (string)i.DataValue == "NoneWebFrontTop");
                typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(patterns, new object[] { EventArgs.Empty });
                Assert.Equal(string.Empty, Cuts(view.PieceView));
                Assert.Equal(0, FaceStart(view.PieceView, FaceType.TopFlange), 6);
            }
        }

        /// <summary>
        /// The cope pane's batch operation: Edit makes it in the batch operation dialog (here:
        /// delete the cuts at the left end), Run applies it to the piece and reports the result.
        /// </summary>
        [Fact]
        public void TheCopePanesBatchOperationIsMadeInTheDialogAndRunOnThePiece()
        {
            using (Pane pane = new Pane("cope.nc1"))
            {
                CamControl view = pane.Container.CamControl;
                CopeEditControl editor = pane.Container.CopeEditControl;
                view.SelectUserTool(new CopeEditTool());
                Application.DoEvents();

                using (new FormAnswer<BatchOperationForm>(form =>
                {
                    TestSupport.Find<ACUltraComboEditor>(form, "mFeatureComboEditor").Value = FeatureType.Cuts;
                    TestSupport.Find<ACUltraComboEditor>(form, "mFilterByComboEditor").Value = CutsFilters.PrimaryCutFaceSide;
                    TestSupport.Find<ACUltraComboEditor>(form, "mFilterOperationComboEditor").Value = FilterOperation.EqualTo;
                    TestSupport.Find<ACUltraComboEditor>(form, "mFilterValueComboEditor").Value = CopeSide.Left;
                    TestSupport.Find<Button>(form, "mAddFilterButton").PerformClick();
                    TestSupport.Find<ACUltraComboEditor>(form, "mActionTypeComboEditor").Value = ActionType.Delete;
                    TestSupport.Find<Button>(form, "mAddActionButton").PerformClick();
                    TestSupport.Find<Button>(form, "mOKButton").PerformClick();
                }))
                {
                    TestSupport.Find<Button>(editor, "mBatchActionEditButton").PerformClick();
                }
                Assert.Contains("Delete", TestSupport.Find<Control>(editor, "mBatchActionGroupBox").Text);
                Assert.Equal("Left:NotchSquareWebFrontTop_I", Cuts(view.PieceView));

                using (DialogAnswer results = new DialogAnswer("MessageBoxForm", "OK"))
                {
                    TestSupport.Find<Button>(editor, "mBatchActionRunButton").PerformClick();
                    Assert.Equal(CamViewerStrings.BatchOperationResultsCaption, results.Caption);
                }
                Assert.Equal(string.Empty, Cuts(view.PieceView));
            }
        }

        #endregion

        #region Skew cuts

        /// <summary>
        /// A skew angle typed in the properties grid turns the mitred start of channel.nc1 to
        /// that angle: the web's end runs from its foot to tan(20°) × 200 at its top.
        /// </summary>
        [Fact]
        public void ASkewAngleInThePropertiesGridTurnsTheMitre()
        {
            using (Pane pane = new Pane("channel.nc1"))
            {
                PieceView piece = pane.Container.CamControl.PieceView;
                ACPropertyGrid grid = PropertyGrid(pane);
                TestSupport.EditProperty(grid, "SkewCutAngleWebStart", 20.0);

                Assert.Equal("Left:EndMitre", Cuts(piece));
                Assert.Equal(200 * Math.Tan(20 * Math.PI / 180), FaceStart(piece, FaceType.WebFront, 200), 6);
                Assert.Equal(0, FaceStart(piece, FaceType.WebFront, 0), 6);
                Assert.Equal(20.0, ((DstvProperties)grid.SelectedObject).SkewCutAngleWebStart, 6);
            }
        }

        /// <summary>
        /// A skew angle on a square end first asks whether to replace the end's cut: OK mitres
        /// the end, Cancel leaves it square; an angle beyond ±89° is refused with a message. What
        /// was refused goes back in the grid.
        /// </summary>
        [Theory]
        [InlineData(30.0, "OK", 30.0)]
        [InlineData(30.0, "Cancel", 0.0)]
        [InlineData(95.0, "OK", 0.0)]
        public void ASkewOnASquareEndReplacesItsCutOnlyWhenAllowed(double angle, string answer, double result)
        {
            using (Pane pane = new Pane())
            using (new DialogAnswer("MessageBoxForm", answer))
            {
                PieceView piece = pane.Container.CamControl.PieceView;
                ACPropertyGrid grid = PropertyGrid(pane);
                TestSupport.EditProperty(grid, "SkewCutAngleWebStart", angle);

                Assert.Equal(result, ((DstvProperties)grid.SelectedObject).SkewCutAngleWebStart, 6);
                Assert.Equal(result == 0 ? string.Empty : "Left:EndMitre", Cuts(piece));
                Assert.Equal(300 * Math.Tan(result * Math.PI / 180), FaceStart(piece, FaceType.WebFront, 300), 6);
            }
        }

        /// <summary>
        /// A flange skew of -15° on the square start of channel.nc1 (flanges 75 wide, web 8.5
        /// thick) cuts the flanges back 75 × tan 15° at the web, and the web to where the cut
        /// meets its inner face, with a 15° bevel. The file saved as DSTV opens again as the
        /// piece the view showed.
        /// </summary>
        [Fact]
        public void AFlangeSkewOnAChannelIsSavedAsTheViewShowsIt()
        {
            string folder = TempFolder();
            try
            {
                string file = Path.Combine(folder, "square.nc1");
                File.WriteAllText(file, File.ReadAllText(TestSupport.DataFile("channel.nc1")).Replace("  0.66\n  30.00\n", "  0.66\n  0.00\n"));
                string saved = Path.Combine(folder, "saved.nc1");
                string shown;
                using (Pane pane = new Pane(file))
                using (new DialogAnswer("MessageBoxForm", "OK"))
                {
                    PieceView piece = pane.Container.CamControl.PieceView;
                    TestSupport.EditProperty(PropertyGrid(pane), "SkewCutAngleFlangeStart", -15.0);
                    Assert.Equal(75 * Math.Tan(15 * Math.PI / 180), FaceStart(piece, FaceType.TopFlange, 75), 6);
                    Assert.Equal((75 - 8.5) * Math.Tan(15 * Math.PI / 180), FaceStart(piece, FaceType.WebRear), 6);
                    shown = Ends(piece);
                    piece.SavePieceAsDstv(saved, ParDstv.NotchVersion.ECT);
                }

                PieceView again = PieceView.LoadCamFile(saved, false, false);
                Assert.Equal(shown, Ends(again));
                Assert.Equal("Left:EndMitre", Cuts(again));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// A flat bar has no flange to skew: a flange angle is taken without changing the piece.
        /// </summary>
        [Fact]
        public void AFlangeSkewOnAFlatBarChangesNothing()
        {
            using (Pane pane = new Pane("plate.nc1"))
            {
                PieceView piece = pane.Container.CamControl.PieceView;
                string outline = Outline(piece, FaceType.WebFront);
                ACPropertyGrid grid = PropertyGrid(pane);
                TestSupport.EditProperty(grid, "SkewCutAngleFlangeStart", 10.0);

                Assert.Equal(10.0, ((DstvProperties)grid.SelectedObject).SkewCutAngleFlangeStart, 6);
                Assert.Equal(outline, Outline(piece, FaceType.WebFront));
            }
        }

        #endregion

        #region Header

        /// <summary>
        /// What is typed in the header grid (CAM or DSTV) reaches the piece, and the pane counts
        /// the piece as changed.
        /// </summary>
        [Theory]
        [InlineData("beam.cam", "Mark", "B7")]
        [InlineData("beam.cam", "Quantity", 5)]
        [InlineData("beam.nc1", "PieceIdentification", "B9")]
        [InlineData("beam.nc1", "WebFrontHolesReferencePoint", DimensionalReference.Centre)]
        public void HeaderEditsReachThePiece(string name, string property, object value)
        {
            using (Pane pane = new Pane(name))
            {
                PieceView piece = pane.Container.CamControl.PieceView;
                Assert.False(pane.Container.CamPropertiesControl.PropertiesChanged);
                TestSupport.EditProperty(PropertyGrid(pane), property, value);

                object result;
                switch (property)
                {
                    case "Mark": result = piece.OriginalPiece.Mark; break;
                    case "Quantity": result = piece.OriginalPiece.Quantity; break;
                    case "PieceIdentification": result = piece.OriginalPiece.PieceIdentification; break;
                    default: result = piece.GetProfileView(FaceType.WebFront).HolesDimensionalReference; break;
                }
                Assert.Equal(value, result);
                Assert.True(pane.Container.CamPropertiesControl.PropertiesChanged);
            }
        }

        /// <summary>
        /// A user attribute may take up to 40 bytes: a longer one is refused with a message and
        /// put back, and the piece keeps its own.
        /// </summary>
        [Theory]
        [InlineData(40, true)]
        [InlineData(41, false)]
        public void AUserAttributeTakesAtMost40Bytes(int length, bool taken)
        {
            using (Pane pane = new Pane("beam.cam"))
            using (DialogAnswer refusal = new DialogAnswer("MessageBoxForm", "OK"))
            {
                ACPropertyGrid grid = PropertyGrid(pane);
                string text = new string('x', length);
                TestSupport.EditProperty(grid, "[1]", text);

                string expected = taken ? text : "*Urgent";
                Assert.Equal(expected, ((CamProperties)grid.SelectedObject).UserAttributes[1]);
                Assert.Equal(expected, pane.Container.CamControl.PieceView.OriginalPiece.UserAttributes[1]);
                Assert.Equal(taken, pane.Container.CamPropertiesControl.PropertiesChanged);
                Assert.Equal(taken, refusal.Caption == null);
            }
        }

        #endregion

        #region Chop / extend

        /// <summary>
        /// The chop/extend pane: 100 added at the right end shifting the features there, then 50
        /// chopped off the left end, which takes every feature along. Closing the tool keeps the
        /// new length as one undo step.
        /// </summary>
        [Fact]
        public void ThePaneExtendsAndChopsThePieceAndItsFeaturesFollow()
        {
            using (Pane pane = new Pane())
            {
                CamControl view = pane.Container.CamControl;
                ChopExtendControl chop = pane.Container.ChopExtendControl;
                view.SelectUserTool(new ChopExtendTool());
                Assert.False(pane.Container.DockManager.PaneFromControl(chop).Closed);

                TestSupport.Find<CheckBox>(chop, "mShiftRightCheckBox").Checked = true;
                TypeLength(chop, "mRightDistanceTextBox", "100");
                Assert.Equal(4600, view.PieceView.PieceLength, 6);
                Assert.Equal(new[] { 100, 100, 2250, 300, 300, 4500.0 }, view.PieceView.Holes.Select(h => (double)h.Position.X));

                TypeLength(chop, "mLeftDistanceTextBox", "-50");
                Assert.Equal(4550, view.PieceView.PieceLength, 6);
                Assert.Equal(new[] { 50, 50, 2200, 250, 250, 4450.0 }, view.PieceView.Holes.Select(h => (double)h.Position.X));

                view.SelectUserTool(new SelectionTool());
                Assert.True(pane.Container.DockManager.PaneFromControl(chop).Closed);
                Assert.True(pane.Container.Undo());
                Assert.Equal(4500, view.PieceView.PieceLength, 6);
            }
        }

        /// <summary>
        /// Where a position along the piece goes when its ends are chopped or extended at their
        /// origins (500 and 1000), and which positions are chopped off.
        /// </summary>
        [Theory]
        [InlineData(100, 200, false, 0, false, 300, false)]
        [InlineData(100, 200, true, 0, false, 100, false)]
        [InlineData(600, 200, true, 0, false, 800, false)]
        [InlineData(450, -100, true, 0, false, 450, true)]
        [InlineData(1000, 0, false, 100, true, 1000, false)]
        [InlineData(1050, 0, false, -100, true, 950, true)]
        public void ChoppedAndExtendedPositions(double pos, double left, bool shiftLeft, double right, bool shiftRight, double expected, bool choppedOff)
        {
            double newPos;
            bool chopped;
            ChopExtendTool.ChopExtendPosition(pos, out newPos, out chopped, 500, left, shiftLeft, 1000, right, shiftRight);

            Assert.Equal(expected, newPos, 6);
            Assert.Equal(choppedOff, chopped);
        }

        #endregion

        #region Rotate and mirror

        /// <summary>
        /// The whole-piece turns of the ribbon carry cope.nc1's notch (its top flange cut back at
        /// the left end) and its web hole to where the turn takes them.
        /// </summary>
        [Theory]
        [InlineData("RotateAboutMemberAxis", "Left:NotchSquareWebFrontBot_I", "BotFlange", "WebRear@200,150")]
        [InlineData("RotateInFlangePlane", "Right:NotchSquareWebFrontTop_I", "TopFlange", "WebRear@2800,150")]
        [InlineData("RotateInWebPlane", "Right:NotchSquareWebFrontBot_I", "BotFlange", "WebFront@2800,150")]
        [InlineData("MirrorHorizontal", "Right:NotchSquareWebFrontTop_I", "TopFlange", "WebFront@2800,150")]
        public void TurnsCarryTheNotchAndTheHoles(string command, string cuts, string cutFlange, string holes)
        {
            using (Pane pane = new Pane("cope.nc1"))
            {
                CamControl view = pane.Container.CamControl;
                typeof(CamControl).GetMethod(command).Invoke(view, null);

                Assert.Equal(cuts, Cuts(view.PieceView));
                Assert.Equal(holes, Holes(view.PieceView));
                Assert.Equal(cutFlange, string.Join(" ", new[] { FaceType.TopFlange, FaceType.BotFlange }.Where(f => FaceLength(view.PieceView, f) < 3000)));
                Assert.True(view.CanUndo);
            }
        }

        #endregion

        #region Undo / redo

        /// <summary>
        /// Undo puts back the piece before an edit and redo the piece after it, from the buttons
        /// and from Ctrl+Z and Ctrl+Y in the 2D view; the holes pane follows.
        /// </summary>
        [Fact]
        public void UndoAndRedoFromTheButtonsAndTheKeys()
        {
            using (Pane pane = new Pane("cope.nc1"))
            {
                CamControl view = pane.Container.CamControl;
                view.RotateAboutMemberAxis();

                Assert.True(pane.Container.Undo());
                Assert.Equal("Left:NotchSquareWebFrontTop_I WebFront@200,150 Web front", State(pane));
                Assert.True(pane.Container.Redo());
                Assert.Equal("Left:NotchSquareWebFrontBot_I WebRear@200,150 Web rear", State(pane));

                TestSupport.Raise(view, "OnKeyDown", new KeyEventArgs(Keys.Control | Keys.Z));
                Assert.Equal("Left:NotchSquareWebFrontTop_I WebFront@200,150 Web front", State(pane));
                TestSupport.Raise(view, "OnKeyDown", new KeyEventArgs(Keys.Control | Keys.Y));
                Assert.Equal("Left:NotchSquareWebFrontBot_I WebRear@200,150 Web rear", State(pane));
                Assert.False(pane.Container.Redo());
            }
        }

        /// <summary>
        /// While the chop/extend tool is open, undo is refused with a warning and redo does
        /// nothing; the piece keeps its new length, which closing the tool makes one undo step.
        /// </summary>
        [Fact]
        public void UndoAndRedoWaitUntilChopExtendIsClosed()
        {
            using (Pane pane = new Pane())
            {
                CamControl view = pane.Container.CamControl;
                view.MirrorHorizontal();
                Assert.True(pane.Container.Undo());
                ChopExtendTool tool = new ChopExtendTool();
                view.SelectUserTool(tool);
                tool.ExtendRight = 100;

                using (DialogAnswer warning = new DialogAnswer("MessageBoxForm", "OK"))
                {
                    Assert.False(pane.Container.Undo());
                    Assert.Equal(CamViewerStrings.WarningCaption, warning.Caption);
                }
                Assert.False(pane.Container.Redo());
                Assert.Equal(4600, view.PieceView.PieceLength, 6);
                Assert.Equal(100, view.PieceView.Holes[0].Position.X, 6);

                view.SelectUserTool(new SelectionTool());
                Assert.True(pane.Container.Undo());
                Assert.Equal(4500, view.PieceView.PieceLength, 6);
                Assert.True(pane.Container.Redo());
                Assert.Equal(4600, view.PieceView.PieceLength, 6);
            }
        }

        #endregion

        #region Debug toggle

        /// <summary>
        /// Enter in the main window's 3D view runs the debug toggle, which lays the faces out
        /// again and leaves the piece as it was.
        /// </summary>
        [Fact]
        public void EnterInThe3DViewLeavesThePieceAsItWas()
        {
            using (MainWindow window = new MainWindow("cope.nc1"))
            {
                string before = Cuts(window.View.PieceView) + " " + Holes(window.View.PieceView);
                Control view3D = window.Container.Controls.Find("CAM3DView", true).Single(c => !window.Container.CopeEditControl.Contains(c));
                TestSupport.Raise(view3D, "OnKeyDown", new KeyEventArgs(Keys.Return));

                Assert.Equal(before, Cuts(window.View.PieceView) + " " + Holes(window.View.PieceView));
            }
        }

        #endregion

        #region About

        /// <summary>
        /// The Version button (licensed: its handler is run as the ribbon runs it) opens the About
        /// dialog, which lists the program and each library it references with its version.
        /// </summary>
        [Fact]
        public void VersionListsTheProgramAndTheLibrariesItReferences()
        {
            using (MainWindow window = new MainWindow())
            {
                List<string> names = null;
                using (new FormAnswer<AboutForm>(about =>
                {
                    names = TestSupport.AllControls(about).OfType<ListView>().Single().Items.Cast<ListViewItem>().Select(i => i.Text).ToList();
                    about.Close();
                }))
                {
                    typeof(CamForm).GetMethod("ToolbarsManager_ToolClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                        .Invoke(window.Form, new object[] { window.Ribbon, new Infragistics.Win.UltraWinToolbars.ToolClickEventArgs(window.Ribbon.Tools["Version"]) });
                }

                Assert.Equal("Cam", names.First());
                Assert.Contains("System.Windows.Forms", names);
            }
        }

        #endregion

        #region Helpers

        private static string TempFolder()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        }

        private static ACPropertyGrid PropertyGrid(Pane pane)
        {
            return TestSupport.AllControls(pane.Container.CamPropertiesControl).OfType<ACPropertyGrid>().Single();
        }

        /// <summary>
        /// Saves over the loaded file as CamForm.SaveFile does: a StruCad piece in version 15 when
        /// it was read from a version below 30, else 30; a DSTV piece with ECT notches.
        /// </summary>
        private static void SaveOverLoadedFile(CamControl view)
        {
            if (view.PieceView.Mode == DisplayMode.StruCad)
            {
                view.PieceView.SavePiece(view.LoadedFileName, view.PieceView.OriginalPiece.Version < 30 ? 15 : 30);
            }
            else
            {
                view.PieceView.SavePieceAsDstv(view.LoadedFileName, ParDstv.NotchVersion.ECT);
            }
        }

        /// <summary>
        /// The cuts of the piece (its copes other than the plain ends) as side:pattern, by side.
        /// </summary>
        private static string Cuts(PieceView piece)
        {
            return string.Join(" ", Cope.AllSides.SelectMany(side => piece.Cope.GetSideParameters(side).CopeParameters
                .Where(p => !p.Pattern.IsNoneCutPattern()).Select(p => side + ":" + p.Pattern.ID)));
        }

        private static string Holes(PieceView piece)
        {
            return string.Join(" ", piece.Holes.Select(h => h.Face + "@" + h.Position.X + "," + h.Position.Y));
        }

        /// <summary>
        /// The cuts, the holes and the face the holes pane shows for the first hole.
        /// </summary>
        private static string State(Pane pane)
        {
            return Cuts(pane.Container.CamControl.PieceView) + " " + Holes(pane.Container.CamControl.PieceView) + " " +
                pane.Container.HolesViewControl.Grid.Rows[0].Cells[(int)HolesViewControl.HoleColumn.FaceType].Text;
        }

        /// <summary>
        /// Where the face's outline starts along the piece: overall, or along the line at a
        /// height of the face.
        /// </summary>
        private static double FaceStart(PieceView piece, FaceType face, double? height = null)
        {
            IEnumerable<Geometry.Vertex2D> vertices = piece.GetProfileView(face).SolidGeometry.Vertices;
            if (height.HasValue)
            {
                vertices = vertices.Where(v => Math.Abs(v.Position.Y - height.Value) < 1e-6);
            }
            return vertices.Min(v => v.Position.X);
        }

        /// <summary>
        /// Where each face starts along the piece, to two decimals (as DSTV writes it).
        /// </summary>
        private static string Ends(PieceView piece)
        {
            return string.Join(" ", piece.ProfileViews.Select(v => v.FaceType + "@" + Math.Round(FaceStart(piece, v.FaceType), 2)));
        }

        private static string Outline(PieceView piece, FaceType face)
        {
            return string.Join(" ", piece.GetProfileView(face).SolidGeometry.Vertices.Select(v => v.Position.X + "," + v.Position.Y));
        }

        private static double FaceLength(PieceView piece, FaceType face)
        {
            IEnumerable<Geometry.Vertex2D> vertices = piece.GetProfileView(face).SolidGeometry.Vertices;
            return vertices.Max(v => v.Position.X) - vertices.Min(v => v.Position.X);
        }

        /// <summary>
        /// The cope pane's variables as name=value, in the order of its grid.
        /// </summary>
        private static string Variables(UltraGrid grid)
        {
            return string.Join(" ", grid.Rows.Cast<UltraGridRow>().Select(r => ((string)r.Cells[0].Value).Substring(1) + "=" + r.Cells[1].Value));
        }

        /// <summary>
        /// Types the text into the value cell of the grid's row and leaves the cell, as Return
        /// does.
        /// </summary>
        private static void TypeInCell(UltraGrid grid, int row, string text)
        {
            DataGridView cells = TestSupport.AllControls(grid).OfType<DataGridView>().Single();
            cells.CurrentCell = cells[1, row];
            cells.BeginEdit(true);
            cells.EditingControl.Text = text;
            grid.PerformAction(UltraGridAction.ExitEditMode);
        }

        /// <summary>
        /// Types the length into the chop/extend pane's box and presses Return.
        /// </summary>
        private static void TypeLength(ChopExtendControl pane, string box, string text)
        {
            TextBox textBox = TestSupport.Find<TextBox>(pane, box);
            textBox.Text = text;
            TestSupport.Raise(textBox, "OnKeyDown", new KeyEventArgs(Keys.Return));
        }

        /// <summary>
        /// Fills the next modal form of the type once it shows (the action must close it).
        /// </summary>
        private sealed class FormAnswer<T> : IDisposable where T : Form
        {
            private readonly Timer mTimer = new Timer { Interval = 50 };

            public FormAnswer(Action<T> fill)
            {
                mTimer.Tick += (sender, e) =>
                {
                    T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                    if (form == null) return;

                    mTimer.Stop();
                    fill(form);
                };
                mTimer.Start();
            }

            public void Dispose()
            {
                mTimer.Dispose();
            }
        }

        #endregion
    }
}
