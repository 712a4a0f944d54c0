namespace TALLENEX.Applications.Cam.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Printing;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Forms;
    using Infragistics.Win;
    using Infragistics.Win.UltraWinEditors;
    using Infragistics.Win.UltraWinGrid;
    using Infragistics.Win.UltraWinTabControl;
    using Infragistics.Win.UltraWinToolbars;
    using TALLENEX.Applications.Cam.Controls;
    using TALLENEX.Applications.Cam.Forms;
    using TALLENEX.Shared.Controls;
    using TALLENEX.Shared.Geometry;
    using TALLENEX.Shared.StruCad;
    using TALLENEX.Shared.Utility;
    using Xunit;

    /// <summary>
    /// The viewer's jobs in the limited version, from the main window as the program starts it
    /// (CamForm(null, null)) and through its handlers: the ribbon, opening files, the 2D and 3D
    /// tabs, the view tools and the mouse, the display options, units, snaps, measuring, the
    /// read-only panes, the printed page, the caller API, options, the save prompt on closing
    /// and the command-line batch.
    /// </summary>
    public class ViewerTests
    {
        #region Main window and files

        /// <summary>
        /// Every tool of every ribbon group, of the quick access toolbar and of the application
        /// menu shows its caption, within its row; the tabs, the 2D and 3D views and the panes
        /// are there; without a licence only the viewing tools are enabled.
        /// </summary>
        [Fact]
        public void TheMainWindowShowsEveryToolWithItsCaptionInTheLimitedVersion()
        {
            using (MainWindow window = new MainWindow())
            {
                TabControl tabs = TestSupport.AllControls(window.Form).OfType<TabControl>().Single(t => t.Parent is RibbonView);
                Assert.Equal(new[] { "View", "Display", "Advanced" }, tabs.TabPages.Cast<TabPage>().Select(p => p.Text));
                foreach (RibbonTab tab in window.Ribbon.Ribbon.NonInheritedRibbonTabs)
                {
                    TabPage page = tabs.TabPages[tab.Key];
                    tabs.SelectedTab = page;
                    List<ToolStripItem> items = page.Controls.OfType<RibbonGroupPanel>().SelectMany(g => g.Controls.OfType<ToolStrip>())
                        .SelectMany(row => row.Items.Cast<ToolStripItem>().Where(i => i.Available && i.Bounds.Right <= row.Width)).ToList();
                    foreach (ToolBase tool in tab.Groups.SelectMany(g => g.Tools).Where(t => t.VisibleResolved))
                    {
                        Assert.Contains(items, i => i.Text.Replace("\n", " ") == tool.CaptionResolved && i.DisplayStyle != ToolStripItemDisplayStyle.Image);
                    }
                }

                ToolStrip header = TestSupport.AllControls(window.Form).OfType<ToolStrip>().Single(s => s.Parent is RibbonView);
                Assert.Equal(new[] { "Print", "Quick print", "Print preview", "Undo", "Redo" },
                    header.Items.OfType<ToolStripButton>().Where(i => i.DisplayStyle == ToolStripItemDisplayStyle.Text).Select(i => i.Text));
                ToolStripDropDownItem menu = header.Items.OfType<ToolStripDropDownItem>().Single();
                Assert.Equal(new[] { "Open", "Save", "Save as", "Print", "Quick print", "Print preview", "Options" },
                    menu.DropDownItems.OfType<ToolStripMenuItem>().Where(i => i.Available).Select(i => i.Text));

                UltraTabControl views = TestSupport.AllControls(window.Container).OfType<UltraTabControl>().Single();
                Assert.Equal(new[] { "2D", "3D" }, views.Tabs.Select(t => t.Text));
                Assert.True(window.Container.HolesViewControl.Visible);
                Assert.True(window.Container.CamPropertiesControl.Visible);

                Assert.True(window.Form.LimitedVersion);
                Assert.All(new[] { "LoadFile", "Pan", "Zoom", "FitView", "WindowZoom", "Rotate", "MeasureTool", "SnapVertex", "Imperial", "Options" },
                    key => Assert.True(window.Ribbon.Tools[key].SharedProps.Enabled, key));
                Assert.All(new[] { "Select", "MoveTool", "AddHole", "CopeEdit", "BatchProcess", "RotateInWebPlane", "Version", "SaveFile" },
                    key => Assert.False(window.Ribbon.Tools[key].SharedProps.Enabled, key));
            }
        }

        /// <summary>
        /// LoadCamFile(path) shows the piece: the title names the file, the 2D view draws the
        /// faces (with the cuts at their ends), the holes pane lists every hole and the properties
        /// pane shows the DSTV or CAM header. Print is enabled once a piece is loaded; saving
        /// stays off without a licence.
        /// </summary>
        [Theory]
        [InlineData("beam.nc1", typeof(DstvProperties), 4, 0)]
        [InlineData("beam.cam", typeof(CamProperties), 4, 0)]
        [InlineData("cope.nc1", typeof(DstvProperties), 4, 1)]
        [InlineData("angle.nc1", typeof(DstvProperties), 4, 0)]
        [InlineData("plate.nc1", typeof(DstvProperties), 2, 1)]
        public void OpeningAFileShowsThePieceItsHolesAndItsHeader(string file, Type header, int faces, int copedEnds)
        {
            using (MainWindow window = new MainWindow())
            {
                Assert.False(window.Form.HasCamFileLoaded);
                Assert.False(window.Ribbon.Tools["Print"].SharedProps.Enabled);

                window.Form.LoadCamFile(TestSupport.DataFile(file));

                PieceView piece = window.View.PieceView;
                Assert.True(window.Form.HasCamFileLoaded);
                Assert.EndsWith("[" + file + "]", window.Form.Text);
                Assert.Equal(faces, piece.ProfileViews.Count(p => p.DisplayProfile));
                Assert.Equal(copedEnds, new[] { CopeSide.Left, CopeSide.Right }
                    .Count(side => piece.Cope.GetSideParameters(side).CopeParameters.Any(p => !p.Pattern.IsNoneCutPattern())));
                Assert.InRange(TestSupport.DarkPixels(window.View), 2000, int.MaxValue);
                Assert.NotEmpty(piece.Holes);
                Assert.Equal(piece.Holes.Count, window.Container.HolesViewControl.Grid.Rows.Count);
                object headerShown = Properties(window).SelectedObject;
                Assert.IsType(header, headerShown);
                Assert.Equal(piece.OriginalPiece.Section.StockSize, ((BaseProperties)headerShown).StockSize);
                Assert.True(window.Ribbon.Tools["Print"].SharedProps.Enabled);
                Assert.False(window.Ribbon.Tools["SaveFile"].SharedProps.Enabled);
            }
        }

        /// <summary>
        /// A file that cannot be read leaves the open piece, its name and its title as they were.
        /// </summary>
        [Fact]
        public void AFileThatCannotBeReadLeavesTheOpenPiece()
        {
            string bad = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".cam");
            File.WriteAllText(bad, "not a piece");
            try
            {
                using (MainWindow window = new MainWindow("beam.nc1"))
                {
                    PieceView piece = window.View.PieceView;
                    window.Form.LoadCamFile(bad);

                    Assert.Same(piece, window.View.PieceView);
                    Assert.Equal(TestSupport.DataFile("beam.nc1"), window.View.LoadedFileName);
                    Assert.EndsWith("[beam.nc1]", window.Form.Text);
                }
            }
            finally
            {
                File.Delete(bad);
            }
        }

        /// <summary>
        /// Dragging files over the 2D view accepts them (and nothing else); dropping them opens
        /// the first.
        /// </summary>
        [Fact]
        public void DroppingFilesOnThe2DViewOpensTheFirst()
        {
            using (MainWindow window = new MainWindow("beam.nc1"))
            {
                DragEventArgs text = new DragEventArgs(new DataObject(DataFormats.Text, "cope.nc1"), 0, 0, 0, DragDropEffects.All, DragDropEffects.None);
                TestSupport.Raise(window.View, "OnDragEnter", text);
                Assert.Equal(DragDropEffects.None, text.Effect);

                DataObject files = new DataObject(DataFormats.FileDrop, new[] { TestSupport.DataFile("cope.nc1"), TestSupport.DataFile("beam.cam") });
                DragEventArgs drop = new DragEventArgs(files, 0, 0, 0, DragDropEffects.All, DragDropEffects.None);
                TestSupport.Raise(window.View, "OnDragEnter", drop);
                Assert.Equal(DragDropEffects.All, drop.Effect);
                TestSupport.Raise(window.View, "OnDragDrop", drop);

                Assert.EndsWith("[cope.nc1]", window.Form.Text);
                Assert.Equal(TestSupport.DataFile("cope.nc1"), window.View.LoadedFileName);
            }
        }

        /// <summary>
        /// Closing asks whether to save only when there are changes (here a measurement);
        /// Cancel keeps the window open, and so does Yes when the save is then cancelled at the
        /// warning of clashing holes.
        /// </summary>
        [Fact]
        public void ClosingAsksToSaveOnlyWhenThereAreChanges()
        {
            using (MainWindow window = new MainWindow("beam.nc1"))
            using (DialogAnswer answer = new DialogAnswer("MessageBoxForm", "Cancel"))
            {
                window.Click("MeasureTool");
                TestSupport.ClickAt(window.View, OnWebFront(window, 100, 60), OnWebFront(window, 2250, 150), OnWebFront(window, 1000, 250));
                window.Form.Close();

                Assert.Equal(CamViewerStrings.WarningCaption, answer.Caption);
                Assert.False(window.Form.IsDisposed);
            }

            using (MainWindow window = new MainWindow("beam.nc1"))
            using (DialogAnswer answer = new DialogAnswer("MessageBoxForm", "Cancel"))
            {
                window.Form.Close();

                Assert.Null(answer.Caption);
                Assert.True(window.Form.IsDisposed);
            }

            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".nc1");
            File.Copy(TestSupport.DataFile("beam.nc1"), file);
            DialogAnswer clash = null;
            try
            {
                using (MainWindow window = new MainWindow(file))
                using (new DialogAnswer("MessageBoxForm", "Yes", form => clash = new DialogAnswer("MessageBoxForm", "Cancel")))
                {
                    PieceView view = window.View.PieceView;
                    view.Holes.Add(new HoleView(view, FaceType.WebFront, HoleType.Regular, 22, new Vector2(110, 60), 0, 0, 0, 0, 22, false));
                    window.Click("MeasureTool");
                    TestSupport.ClickAt(window.View, OnWebFront(window, 100, 60), OnWebFront(window, 2250, 150), OnWebFront(window, 1000, 250));
                    window.Form.Close();

                    Assert.Equal(CamViewerStrings.WarningCaption, clash.Caption);
                    Assert.False(window.Form.IsDisposed);
                    Assert.Equal(File.ReadAllText(TestSupport.DataFile("beam.nc1")), File.ReadAllText(file));
                }
            }
            finally
            {
                if (clash != null) clash.Dispose();
                File.Delete(file);
            }
        }

        #endregion

        #region Views

        /// <summary>
        /// The 3D tab turns measuring off (and the 2D tab on again); the editing tools stay off
        /// on both without a licence.
        /// </summary>
        [Fact]
        public void The3DTabTurnsMeasuringOffAndThe2DTabOnAgain()
        {
            using (MainWindow window = new MainWindow("beam.nc1"))
            {
                UltraTabControl views = TestSupport.AllControls(window.Container).OfType<UltraTabControl>().Single();
                Func<string, ToolStripItem> tab = text => TestSupport.AllControls(views).OfType<ToolStrip>()
                    .SelectMany(s => s.Items.Cast<ToolStripItem>()).Single(i => i.Text == text);

                tab("3D").PerformClick();
                Assert.True(window.Container.Is3DViewActive);
                Assert.False(window.Ribbon.Tools["MeasureTool"].SharedProps.Enabled);
                Assert.False(window.Ribbon.Tools["AddHole"].SharedProps.Enabled);

                tab("2D").PerformClick();
                Assert.False(window.Container.Is3DViewActive);
                Assert.True(window.Ribbon.Tools["MeasureTool"].SharedProps.Enabled);
                Assert.False(window.Ribbon.Tools["AddHole"].SharedProps.Enabled);
            }
        }

        /// <summary>
        /// The view tools of the ribbon become the 2D view's tool, and their button the one
        /// pressed of the ribbon's tools.
        /// </summary>
        [Theory]
        [InlineData("Pan", typeof(PanTool))]
        [InlineData("Zoom", typeof(ZoomTool))]
        [InlineData("WindowZoom", typeof(WindowInTool))]
        [InlineData("Rotate", typeof(RotateTool))]
        [InlineData("MeasureTool", typeof(MeasureTool))]
        public void ViewToolsOfTheRibbonBecomeTheToolOfThe2DView(string key, Type tool)
        {
            using (MainWindow window = new MainWindow("beam.nc1"))
            {
                Assert.True(window.Tool<StateButtonTool>("Select").Checked);

                window.Click(key);

                Assert.IsType(tool, window.View.ActiveUserTool);
                Assert.True(window.Tool<StateButtonTool>(key).Checked);
                Assert.False(window.Tool<StateButtonTool>("Select").Checked);
            }
        }

        /// <summary>
        /// The wheel zooms in about the cursor, the pan tool drags the view along, two clicks
        /// of window zoom zoom in on their rectangle and give back the tool before it, and Fit
        /// view fits the piece again.
        /// </summary>
        [Fact]
        public void TheMouseZoomsAndPansAndFitViewFitsThePieceAgain()
        {
            using (MainWindow window = new MainWindow("beam.nc1"))
            {
                CamControl view = window.View;
                float fitted = view.ViewScale;
                PointF fittedOffset = view.ViewOffset;
                Point cursor = OnWebFront(window, 2250, 150);
                PointF under = view.PointToDrawing(cursor);

                TestSupport.Mouse(view, "OnMouseWheel", MouseButtons.None, cursor, 120);
                Assert.True(view.ViewScale > fitted);
                Assert.Equal(under.Y, view.PointToDrawing(cursor).Y, 0);

                window.Click("Pan");
                float scale = view.ViewScale;
                PointF offset = view.ViewOffset;
                TestSupport.Mouse(view, "OnMouseMove", MouseButtons.None, new Point(100, 100));
                TestSupport.Mouse(view, "OnMouseMove", MouseButtons.Left, new Point(130, 80));
                Assert.Equal(offset.X - 30 / scale, view.ViewOffset.X, 2);
                Assert.Equal(offset.Y + 20 / scale, view.ViewOffset.Y, 2);

                window.Click("WindowZoom");
                TestSupport.ClickAt(view, new Point(100, 100), new Point(200, 150));
                Assert.True(view.ViewScale > scale);
                Assert.IsType<PanTool>(view.ActiveUserTool);

                window.Click("FitView");
                Assert.Equal(fitted, view.ViewScale, 4);
                Assert.Equal(fittedOffset, view.ViewOffset);
            }
        }

        #endregion

        #region Display options, units and snaps

        /// <summary>
        /// Each drawing option of the Display tab sets the piece's option as the button shows it.
        /// </summary>
        [Theory]
        [InlineData("DisplayLimits")]
        [InlineData("DisplaySectionLines")]
        [InlineData("DisplayAllFaces")]
        [InlineData("FirstAngleProjection")]
        [InlineData("Baseline")]
        public void DisplayButtonsSetThePiecesDrawingOption(string key)
        {
            using (MainWindow window = new MainWindow("beam.nc1"))
            {
                StateButtonTool button = window.Tool<StateButtonTool>(key);
                PropertyInfo option = typeof(PieceView).GetProperty(key);
                bool was = button.Checked;

                window.Click(key);

                Assert.NotEqual(was, button.Checked);
                Assert.Equal(button.Checked, (bool)option.GetValue(window.View.PieceView));
            }
        }

        /// <summary>
        /// A flat bar has no other faces to show: All faces is off and disabled for it, and on
        /// again for the next beam.
        /// </summary>
        [Fact]
        public void AllFacesIsOffAndDisabledForAFlatBar()
        {
            using (MainWindow window = new MainWindow("plate.nc1"))
            {
                Assert.False(window.Ribbon.Tools["DisplayAllFaces"].SharedProps.Enabled);
                Assert.False(window.View.PieceView.DisplayAllFaces);

                window.Form.LoadCamFile(TestSupport.DataFile("beam.nc1"));

                Assert.True(window.Ribbon.Tools["DisplayAllFaces"].SharedProps.Enabled);
                Assert.True(window.View.PieceView.DisplayAllFaces);
            }
        }

        /// <summary>
        /// The display length slider redraws the piece at the length it gives (a share of the
        /// piece's length); at full length every face is still drawn.
        /// </summary>
        [Fact]
        public void TheDisplayLengthSliderRedrawsThePieceAtItsLength()
        {
            using (MainWindow window = new MainWindow("beam.nc1"))
            {
                UltraTrackBar slider = TestSupport.AllControls(window.Form).OfType<ToolStrip>()
                    .SelectMany(s => s.Items.OfType<ToolStripDropDownItem>())
                    .SelectMany(i => i.DropDownItems.OfType<ToolStripControlHost>())
                    .SelectMany(h => TestSupport.AllControls(h.Control)).OfType<UltraTrackBar>().First();
                PieceView piece = window.View.PieceView;
                int drawn = TestSupport.DarkPixels(window.View);
                Assert.Equal(piece.DesiredDisplayLength / piece.PieceLength, (double)slider.Value / slider.MaxValue, 2);

                slider.Value = slider.MaxValue;

                Assert.Equal(piece.PieceLength, piece.DesiredDisplayLength, 3);
                Assert.InRange(TestSupport.DarkPixels(window.View), drawn / 2, int.MaxValue);
            }
        }

        /// <summary>
        /// Imperial shows lengths in feet and inches to the chosen denominator, which can be
        /// chosen only then; a second click goes back to millimetres.
        /// </summary>
        [Fact]
        public void ImperialShowsFeetAndInchesToTheChosenDenominator()
        {
            using (MainWindow window = new MainWindow("beam.nc1"))
            {
                Func<string> diameter = () => window.Container.HolesViewControl.Grid.Rows[0].Cells[(int)HolesViewControl.HoleColumn.Diameter].Text;
                ComboBoxTool denominator = window.Tool<ComboBoxTool>("Denominator");
                Assert.Equal("22mm", diameter());

                window.Click("Imperial");
                Assert.Equal(UnitsOfMeasurement.Imperial, window.View.Units);
                Assert.Equal("0' 0.875\"", diameter());
                Assert.True(denominator.SharedProps.Enabled);
                denominator.Value = 4;
                Assert.Equal("0' 0.75\"", diameter());
                Assert.Equal(4, window.View.PieceView.ImperialPrecision);

                window.Click("Imperial");
                Assert.Equal("22mm", diameter());
                Assert.Equal(StruCadSystemStrings.MetricCaption, window.Ribbon.Tools["Imperial"].SharedProps.Caption);
                Assert.False(denominator.SharedProps.Enabled);
            }
        }

        /// <summary>
        /// Each snap button turns its snap of the piece on or off, and the next piece loaded
        /// gets the snaps as the ribbon shows them.
        /// </summary>
        [Theory]
        [InlineData("SnapVertex", SnapFlags.Vertex)]
        [InlineData("SnapEdge", SnapFlags.Edge)]
        [InlineData("SnapMidPoint", SnapFlags.MidPoint)]
        [InlineData("SnapEdgeIntersection", SnapFlags.EdgeIntersection)]
        [InlineData("SnapEdgePerpendicular", SnapFlags.EdgePerpendicular)]
        [InlineData("SnapEnd", SnapFlags.End)]
        [InlineData("SnapHole", SnapFlags.Hole)]
        public void SnapButtonsTurnThePiecesSnapsOnAndOff(string key, SnapFlags snap)
        {
            using (MainWindow window = new MainWindow("beam.nc1"))
            {
                StateButtonTool button = window.Tool<StateButtonTool>(key);
                bool was = button.Checked;
                Assert.Equal(was, window.View.PieceView.SnapsManager.IsSnapEnabled(snap));

                window.Click(key);
                Assert.Equal(!was, window.View.PieceView.SnapsManager.IsSnapEnabled(snap));

                window.Form.LoadCamFile(TestSupport.DataFile("cope.nc1"));
                Assert.Equal(!was, window.View.PieceView.SnapsManager.IsSnapEnabled(snap));
            }
        }

        #endregion

        #region Measuring, panes and printing

        /// <summary>
        /// Three clicks of the measure tool (start, end, line) add a dimension of the kind
        /// picked on the 2D view's menu; aligned unless another is picked.
        /// </summary>
        [Theory]
        [InlineData(null, MeasurementType.Aligned)]
        [InlineData("MeasureHorizontal", MeasurementType.Horizontal)]
        [InlineData("MeasureVertical", MeasurementType.Vertical)]
        public void ThreeClicksOfTheMeasureToolAddADimensionOfThePickedKind(string kind, MeasurementType type)
        {
            using (MainWindow window = new MainWindow("beam.nc1"))
            {
                window.Click("MeasureTool");
                Point start = OnWebFront(window, 100, 60);
                Assert.Equal(new[] { "MeasureAligned", "MeasureHorizontal", "MeasureVertical" }.Select(Caption(window.View)),
                    TestSupport.ContextMenuEntries(window.View, start));
                if (kind != null)
                {
                    TestSupport.ClickContextMenu(window.View, start, kind);
                }

                TestSupport.ClickAt(window.View, start, OnWebFront(window, 2250, 150), OnWebFront(window, 1000, 250));

                Measurement measurement = Assert.Single(window.View.PieceView.Measurements);
                Assert.Equal(type, measurement.Type);
                Assert.Equal(FaceType.WebFront, measurement.Face);
            }
        }

        /// <summary>
        /// The 2D view's menu offers to delete a dimension only over one, and deletes that one.
        /// </summary>
        [Fact]
        public void TheMenuDeletesTheDimensionUnderTheCursor()
        {
            using (MainWindow window = new MainWindow("beam.nc1"))
            {
                window.Click("MeasureTool");
                TestSupport.ClickAt(window.View, OnWebFront(window, 100, 60), OnWebFront(window, 100, 240), OnWebFront(window, 300, 150));
                Point onLine = OnWebFront(window, 300, 150);
                Point away = OnWebFront(window, 2250, 150);
                string delete = Caption(window.View)("DeleteMeasurement");

                Assert.DoesNotContain(delete, TestSupport.ContextMenuEntries(window.View, away));
                TestSupport.ClickContextMenu(window.View, onLine, "DeleteMeasurement");

                Assert.Empty(window.View.PieceView.Measurements);
            }
        }

        /// <summary>
        /// Without a licence the panes show the piece but take no edits.
        /// </summary>
        [Fact]
        public void ThePanesTakeNoEditsInTheLimitedVersion()
        {
            using (MainWindow window = new MainWindow("beam.nc1"))
            {
                UltraGridOverride holes = window.Container.HolesViewControl.Grid.DisplayLayout.Override;

                Assert.True(window.Container.CamPropertiesControl.Enabled);
                Assert.False(Properties(window).Enabled);
                Assert.Equal(DefaultableBoolean.False, holes.AllowUpdate);
                Assert.Equal(DefaultableBoolean.False, holes.AllowDelete);
                Assert.Equal(AllowAddNew.No, holes.AllowAddNew);
            }
        }

        /// <summary>
        /// A printed page shows the piece scaled into the page's margins.
        /// </summary>
        [Fact]
        public void APrintedPageShowsThePieceInsideItsMargins()
        {
            using (MainWindow window = new MainWindow("beam.nc1"))
            using (Bitmap page = new Bitmap(1100, 850))
            using (Graphics graphics = Graphics.FromImage(page))
            {
                graphics.Clear(Color.White);
                Rectangle margins = new Rectangle(100, 100, 900, 650);
                new PrintedPage(window.View.PieceView).Print(new PrintPageEventArgs(graphics, margins, new Rectangle(0, 0, 1100, 850), null));

                int inside = 0, outside = 0;
                for (int y = 0; y < page.Height; y++)
                {
                    for (int x = 0; x < page.Width; x++)
                    {
                        if (page.GetPixel(x, y).R < 200)
                        {
                            if (margins.Contains(x, y)) inside++; else outside++;
                        }
                    }
                }

                Assert.InRange(inside, 5000, int.MaxValue);
                Assert.Equal(0, outside);
            }
        }

        #endregion

        #region Caller API, options and batch

        /// <summary>
        /// A caller opens a file and shows it view-only (the panes hidden, the 2D view's menu
        /// limited to viewing and printing), and writes the status bar.
        /// </summary>
        [Fact]
        public void ACallerShowsAFileViewOnlyAndWritesTheStatus()
        {
            using (MainWindow window = new MainWindow())
            {
                window.Form.ViewOnlyMode = true;
                window.Form.LoadCamFile(TestSupport.DataFile("beam.nc1"));
                window.Form.SetStatusText("Ready");

                Assert.True(window.Form.HasCamFileLoaded);
                Assert.False(window.Container.HolesViewControl.Visible);
                Assert.False(window.Container.CamPropertiesControl.Visible);
                Assert.Equal(new[] { "Pan", "Zoom", "FitView", "WindowZoom", "Select", "Measure", "HolesGrid", "Print", "QuickPrint", "PrintPreview", "DimensionAll", "UndimensionAll" }
                    .Select(Caption(window.View)).OrderBy(c => c), TestSupport.ContextMenuEntries(window.View, OnWebFront(window, 1000, 150)).OrderBy(c => c));
                Assert.Equal("Ready", window.Form.Controls.OfType<StatusStrip>().Single().Items[0].Text);
            }
        }

        /// <summary>
        /// The Options button of the application menu opens the options dialog.
        /// </summary>
        [Fact]
        public void OptionsOpensTheOptionsDialog()
        {
            using (MainWindow window = new MainWindow())
            using (DialogAnswer answer = new DialogAnswer("StruWalkerOptionsForm", "Cancel"))
            {
                window.Click("Options");

                Assert.NotNull(answer.Caption);
            }
        }

        /// <summary>
        /// The batch arguments of the command line convert the files of tests/data into the
        /// output folder once the window shows: to the type asked for, or to the input's own
        /// type when the type given is not one of .nc, .nc1, .cam and .fnc (case matters).
        /// </summary>
        [Theory]
        [InlineData(".cam", ".cam")]
        [InlineData(".nc1", ".nc1")]
        [InlineData(".fnc", ".fnc")]
        [InlineData(".CAM", ".nc1")]
        public void TheCommandLineBatchConvertsTheFilesOnceTheWindowShows(string outType, string made)
        {
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            try
            {
                string data = Path.GetDirectoryName(TestSupport.DataFile("beam.nc1"));
                List<List<string>> arguments = new List<List<string>>
                {
                    new List<string> { "in=" + Path.Combine(data, "*.nc1"), "outtype=" + outType, "outpath=" + folder }
                };
                using (CamForm form = new CamForm(null, arguments))
                {
                    Assert.Empty(Directory.GetFiles(folder));

                    form.Show();
                    Application.DoEvents();

                    Assert.Equal(Directory.GetFiles(data, "*.nc1").Select(f => Path.GetFileNameWithoutExtension(f) + made).OrderBy(f => f),
                        Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(f => f));
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// The point of the 2D view showing a point of the web front (in millimetres from its
        /// origin).
        /// </summary>
        private static Point OnWebFront(MainWindow window, double x, double y)
        {
            return window.View.DrawingPointToClient(window.View.PieceView.ConvertProfilePointToGlobalPoint(FaceType.WebFront, new Vector2(x, y)));
        }

        private static Func<string, string> Caption(Control control)
        {
            UltraToolbarsManager manager = TestSupport.ToolbarsManager(control);
            return key => manager.Tools[key].CaptionResolved;
        }

        private static ACPropertyGrid Properties(MainWindow window)
        {
            return TestSupport.AllControls(window.Container.CamPropertiesControl).OfType<ACPropertyGrid>().Single();
        }

        /// <summary>
        /// The print document of a piece, printing one page on given graphics (no printer
        /// needed).
        /// </summary>
        private sealed class PrintedPage : CamPrintDocument
        {
            public PrintedPage(PieceView pieceView)
                : base(pieceView)
            {
            }

            public void Print(PrintPageEventArgs e)
            {
                OnPrintPage(e);
            }
        }

        #endregion
    }
}
