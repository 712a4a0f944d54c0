/*
 * Drives the shared controls through real forms and checks what a user would see. BatchResultsForm
 * turns marked-up report text into coloured lines, and ACUltraGrid localises column headers unless
 * a handler skips it. Most tests use a Pane, which gives the holes grid (Grid), the hole objects
 * behind its rows (Holes) and the settings owner (Container). Units, precision and row selection
 * are set first, then the grid is read or BatchUpdate is run. For BatchUpdate, AnswerBatchUpdate
 * must be armed before the call: its timer fills in and accepts the dialog while that call waits
 * for the dialog to close.
 */
namespace TALLENEX.Applications.Cam.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using Infragistics.Win;
    using Infragistics.Win.UltraWinDataSource;
    using Infragistics.Win.UltraWinGrid;
    using TALLENEX.Applications.Cam.Controls;
    using TALLENEX.Applications.Cam.Forms;
    using TALLENEX.Shared.Controls;
    using TALLENEX.Shared.Utility;
    using Xunit;

    /// <summary>
    /// The shared controls as the panes use them: the batch results report's marked-up text, and
    /// the holes pane over the holes of beam.nc1 (lengths shown in the chosen units, faces and
    /// hole types as drop-down lists, Select all selecting every hole in the 2D view, and a batch
    /// update that edits one column of the selected holes, leaving alone the cells the user could
    /// not edit). Also the header localisation that the holes pane skips.
    /// </summary>
    public class ControlsTests
    {
        [Fact]
        public void BatchResultsShowErrorsInRedAndWarningsInMaroonOnTheirOwnLines()
        {
            using (BatchResultsForm form = new BatchResultsForm())
            {
                // As CamForm builds the report.
                form.SetTextBoxText("<b><font color=\"Red\">a&amp;b failed</font></b><br/><font color=\"Maroon\">No holes</font><br/>Done<br/>");
                form.Show();
                ACUltraFormattedTextEditor box = form.Controls.OfType<ACUltraFormattedTextEditor>().Single();

                // The markup becomes plain text: "&amp;" decodes to "&", each "<br/>" becomes a
                // newline and the tags themselves disappear.
                Assert.Equal("a&b failed\nNo holes\nDone\n", box.Text);
                Assert.Equal(Color.Red.ToArgb(), ColourAt(box, 0));
                Assert.Equal(Color.Maroon.ToArgb(), ColourAt(box, box.Text.IndexOf("No holes")));
                // "Done" is inside no font tag, so it keeps the box's own fore colour rather than
                // any fixed colour.
                Assert.Equal(box.ForeColor.ToArgb(), ColourAt(box, box.Text.IndexOf("Done")));
            }
        }

        /// <summary>
        /// With cope.nc1 (one hole) loaded, the holes grid's row just fits: once it showed and
        /// hid its scroll bars on every paint, so the events never ran out. A watchdog aborts the
        /// wait after 30 s.
        /// </summary>
        [Fact]
        public void TheEventsRunOutAfterLoadingAPieceWithOneHole()
        {
            using (Pane pane = new Pane("cope.nc1"))
            {
                // The timer callback runs on a pool thread, so the UI thread is captured here for
                // it to abort.
                System.Threading.Thread ui = System.Threading.Thread.CurrentThread;
                bool stuck = false;
                // The period is Infinite, so this fires at most once, after 30000 ms. It sets
                // stuck before aborting, so the abort is reported as a failure instead of passing
                // silently.
                using (new System.Threading.Timer(state => { stuck = true; ui.Abort(); }, null, 30000, System.Threading.Timeout.Infinite))
                {
                    try
                    {
                        // DoEvents returns only once the message queue is empty, so a paint that
                        // keeps queuing events keeps it here until the abort.
                        Application.DoEvents();
                    }
                    catch (System.Threading.ThreadAbortException)
                    {
                        // ResetAbort cancels the abort; without it the exception would be raised
                        // again at the end of the catch and the test would never reach the
                        // assertion.
                        System.Threading.Thread.ResetAbort();
                    }
                }

                Assert.False(stuck, "Application.DoEvents kept painting the panes for 30 s");
            }
        }

        /// <summary>
        /// Imperial precision is the fraction denominator. A 22 mm diameter is 0.866 in: 0.875
        /// (14/16) in sixteenths, 0.75 (3/4) in quarters. An X of 2250 mm is 7 ft 4.583 in, which
        /// rounds down to 4.5625 in sixteenths and to 4.5 in quarters.
        /// </summary>
        [Theory]
        [InlineData(UnitsOfMeasurement.Metric, 16, "22mm", "2250mm")]
        [InlineData(UnitsOfMeasurement.Imperial, 16, "0' 0.875\"", "7' 4.5625\"")]
        [InlineData(UnitsOfMeasurement.Imperial, 4, "0' 0.75\"", "7' 4.5\"")]
        public void HolesAreShownInTheChosenUnits(UnitsOfMeasurement units, int precision, string diameter, string x)
        {
            using (Pane pane = new Pane())
            {
                pane.Container.Units = units;
                pane.Container.ImperialPrecision = precision;

                Assert.Equal(diameter, pane.Grid.Rows[0].Cells[(int)HolesViewControl.HoleColumn.Diameter].Text);
                Assert.Equal(x, pane.Grid.Rows[2].Cells[(int)HolesViewControl.HoleColumn.X].Text);
            }
        }

        [Fact]
        public void FacesAndHoleTypesArePickedFromListsWithoutUnknown()
        {
            using (Pane pane = new Pane())
            {
                UltraGridBand band = pane.Grid.DisplayLayout.Bands[0];
                ValueList faces = band.Columns[(int)HolesViewControl.HoleColumn.FaceType].ValueList;
                ValueList types = band.Columns[(int)HolesViewControl.HoleColumn.HoleType].ValueList;

                Assert.Equal(new object[] { FaceType.TopFlange, FaceType.WebFront, FaceType.BotFlange, FaceType.WebRear },
                    faces.ValueListItems.Select(i => i.DataValue).ToArray());
                Assert.Equal(HoleType.Regular, types.ValueListItems[0].DataValue);
                Assert.DoesNotContain(HoleType.Unknown, types.ValueListItems.Select(i => i.DataValue));
                // Cells show the value list's display text, not the enum name.
                Assert.Equal("Web front", pane.Grid.Rows[0].Cells[(int)HolesViewControl.HoleColumn.FaceType].Text);
                Assert.Equal("Slot", pane.Grid.Rows[2].Cells[(int)HolesViewControl.HoleColumn.HoleType].Text);
            }
        }

        [Fact]
        public void SelectAllSelectsEveryHoleInThe2DView()
        {
            using (Pane pane = new Pane())
            {
                // Exactly one drop-down item is expected across the holes view's visible tool
                // strips; Single throws if there are none or several.
                ToolStripDropDownItem options = AllControls(pane.Container.HolesViewControl).OfType<ToolStrip>()
                    .Where(s => s.Visible).SelectMany(s => s.Items.OfType<ToolStripDropDownItem>()).Single();
                options.ShowDropDown();
                options.DropDownItems.Cast<ToolStripItem>().Single(i => i.Available && i.Text == "Select All").PerformClick();

                // Six is the number of holes in the pane's piece, so every row is selected.
                Assert.Equal(6, pane.Grid.Selected.Rows.Count);
                Assert.All(pane.Holes, h => Assert.True(h.Selected));
            }
        }

        [Theory]
        [InlineData(UnitsOfMeasurement.Metric, "Diameter", "30", new[] { 30.0, 30.0, 30.0, 22.0 })]
        [InlineData(UnitsOfMeasurement.Imperial, "Diameter", "1\"", new[] { 25.4, 25.4, 25.4, 22.0 })]
        public void BatchUpdateSetsTheColumnOfTheSelectedHoles(UnitsOfMeasurement units, string column, string typed, double[] diameters)
        {
            using (Pane pane = new Pane())
            {
                pane.Container.Units = units;
                // Only the first three holes are selected; the fourth, not selected, must keep its
                // 22 mm diameter.
                pane.Grid.Selected.Rows.AddRange(new[] { pane.Grid.Rows[0], pane.Grid.Rows[1], pane.Grid.Rows[2] });

                AnswerBatchUpdate(column, typed);
                pane.Grid.BatchUpdate();

                // Values are held in millimetres, so 1 inch is stored as 25.4. Rounding to six
                // places absorbs the error of the unit conversion.
                Assert.Equal(diameters, pane.Holes.Take(4).Select(h => Math.Round((double)h.Diameter, 6)).ToArray());
            }
        }

        [Fact]
        public void BatchUpdateLeavesAloneTheCellsTheUserCouldNotEdit()
        {
            using (Pane pane = new Pane())
            {
                // Two round holes, whose slot cells are empty, and the slot.
                pane.Grid.Selected.Rows.AddRange(new[] { pane.Grid.Rows[0], pane.Grid.Rows[1], pane.Grid.Rows[2] });
                // A round hole's slot length is recorded now, to show later that the update left
                // it alone.
                double roundSlotLength = pane.Holes[0].SlotLength;

                AnswerBatchUpdate("Slot length", "75");
                pane.Grid.BatchUpdate();

                Assert.Equal(75.0, pane.Holes[2].SlotLength, 6);
                Assert.Equal(new[] { roundSlotLength, roundSlotLength }, pane.Holes.Take(2).Select(h => h.SlotLength).ToArray());
            }
        }

        [Fact]
        public void BatchUpdateRefusesTextThatIsNotALength()
        {
            using (Pane pane = new Pane())
            {
                pane.Grid.Selected.Rows.AddRange(new[] { pane.Grid.Rows[0] });

                bool stayedOpen = false;
                // "wide" is not a length, so taking OK leaves the dialog open with no result. The
                // callback records that and closes the dialog itself so that BatchUpdate can
                // return.
                AnswerBatchUpdate("Diameter", "wide", dialog =>
                {
                    stayedOpen = dialog.Visible && dialog.DialogResult == DialogResult.None;
                    dialog.Close();
                });
                pane.Grid.BatchUpdate();

                Assert.True(stayedOpen);
                // The refused text leaves the diameter at its original 22 mm.
                Assert.Equal(22.0, (double)pane.Holes[0].Diameter, 6);
            }
        }

        [Theory]
        [InlineData(false, "Hole type")]
        [InlineData(true, "HoleType")]
        public void HeadersAreLocalisedUnlessAHandlerSkipsIt(bool skip, string expected)
        {
            using (Form form = new Form())
            {
                ACUltraGrid grid = new ACUltraGrid { GridTranslate = true };
                form.Controls.Add(grid);
                // The handler is attached before the data source is set, so it is in place when
                // binding creates the column whose header is localised.
                grid.BeforeColumnHeaderLocalisation += (sender, e) => e.SkipLocalisation = skip;
                UltraDataSource source = new UltraDataSource();
                source.Band.Columns.Add("HoleType", typeof(int));
                grid.DataSource = source;

                Assert.Equal(expected, grid.DisplayLayout.Bands[0].Columns["HoleType"].Header.Caption);
            }
        }

        #region Helpers

        private static int ColourAt(RichTextBox box, int index)
        {
            // Selecting one character makes SelectionColor report that character's colour alone.
            box.Select(index, 1);
            return box.SelectionColor.ToArgb();
        }

        private static IEnumerable<Control> AllControls(Control parent)
        {
            // Walks depth first, yielding each control before its descendants.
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
        /// Answers the batch update dialog once it is open: picks the column, types the value and
        /// takes OK; then runs afterOk, which must close the dialog if OK did not.
        /// </summary>
        private static void AnswerBatchUpdate(string column, string value, Action<Form> afterOk = null)
        {
            // A Windows Forms timer ticks on the UI thread, so it can still run while
            // BatchUpdate's dialog is pumping that thread's messages.
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "BatchUpdateForm");
                // Ticks before the dialog opens do nothing, and the timer stays armed.
                if (dialog == null) return;

                // The timer stops on the first tick that finds the dialog, so the dialog is
                // answered only once.
                timer.Stop();
                timer.Dispose();
                ComboBox columns = dialog.Controls.OfType<ComboBox>().First();
                // The column is matched by its shown text. A name that is not in the list gives an
                // index of -1, which selects nothing.
                columns.SelectedIndex = columns.Items.Cast<object>().Select(i => i.ToString()).ToList().IndexOf(column);
                // Single expects exactly one visible text box for the value and throws otherwise.
                dialog.Controls.OfType<TextBox>().Single(t => t.Visible).Text = value;
                ((Button)dialog.AcceptButton).PerformClick();
                if (afterOk != null)
                {
                    afterOk(dialog);
                }
            };
            timer.Start();
        }

        #endregion
    }
}
