namespace TALLENEX.Applications.Cam.Tests
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using Infragistics.Win;
    using Infragistics.Win.UltraWinDataSource;
    using Infragistics.Win.UltraWinGrid;
    using TALLENEX.Applications.Cam.Forms;
    using TALLENEX.Shared.Controls;
    using TALLENEX.Shared.Utility;
    using Xunit;

    /// <summary>
    /// The shared controls as the panes use them: the batch results report's marked-up text, and
    /// the holes grid's rules (lengths shown and read in the grid's units, enum columns as
    /// drop-down lists, header localisation the pane skips, and a batch update that edits one
    /// column of the selected rows, the cells the user could not edit left alone).
    /// </summary>
    public class ControlsTests
    {
        private enum Kind
        {
            [Browsable(false)]
            Unknown,
            Regular,
            Slot
        }

        [Fact]
        public void BatchResultsShowErrorsInRedAndWarningsInMaroonOnTheirOwnLines()
        {
            using (BatchResultsForm form = new BatchResultsForm())
            {
                // As CamForm builds the report.
                form.SetTextBoxText("<b><font color=\"Red\">a&amp;b failed</font></b><br/><font color=\"Maroon\">No holes</font><br/>Done<br/>");
                ACUltraFormattedTextEditor box = form.Controls.OfType<ACUltraFormattedTextEditor>().Single();

                Assert.Equal("a&b failed\nNo holes\nDone\n", box.Text);
                Assert.Equal(Color.Red.ToArgb(), ColourAt(box, 0));
                Assert.Equal(Color.Maroon.ToArgb(), ColourAt(box, box.Text.IndexOf("No holes")));
                Assert.Equal(box.ForeColor.ToArgb(), ColourAt(box, box.Text.IndexOf("Done")));
            }
        }

        [Theory]
        [InlineData(UnitsOfMeasurement.Metric, InchDisplayStyle.Fraction, "1000mm")]
        [InlineData(UnitsOfMeasurement.Imperial, InchDisplayStyle.Fraction, "3' 3 3/8\"")]
        [InlineData(UnitsOfMeasurement.Imperial, InchDisplayStyle.Decimal, "3' 3.375\"")]
        public void LengthCellsAreShownInTheGridUnits(UnitsOfMeasurement units, InchDisplayStyle style, string expected)
        {
            using (GridHost host = new GridHost())
            {
                host.Grid.Units = units;
                host.Grid.ImperialPrecision = 16;
                host.Grid.InchesDisplayStyle = style;

                Assert.Equal(expected, host.Grid.Rows[0].Cells["Diameter"].Text);
            }
        }

        [Fact]
        public void EnumColumnsOfferTheValuesThatMayBeShownWithTheirCaptions()
        {
            using (GridHost host = new GridHost())
            {
                host.Grid.CreateEnumValueLists();

                ValueList list = host.Grid.DisplayLayout.Bands[0].Columns["Kind"].ValueList;
                Assert.Equal(new object[] { Kind.Regular, Kind.Slot }, list.ValueListItems.Select(i => i.DataValue).ToArray());
                Assert.Equal("Slot", list.ValueListItems[1].DisplayText);
                Assert.Equal("Slot", host.Grid.Rows[1].Cells["Kind"].Text);
            }
        }

        [Theory]
        [InlineData(false, "Hole type")]
        [InlineData(true, "HoleType")]
        public void HeadersAreLocalisedUnlessTheHandlerSkipsIt(bool skip, string expected)
        {
            using (GridHost host = new GridHost())
            {
                host.Grid.GridTranslate = true;
                host.Grid.BeforeColumnHeaderLocalisation += (sender, e) => e.SkipLocalisation = skip;
                host.Bind();

                Assert.Equal(expected, host.Grid.DisplayLayout.Bands[0].Columns["HoleType"].Header.Caption);
            }
        }

        [Theory]
        [InlineData(UnitsOfMeasurement.Metric, "75", 75.0)]
        [InlineData(UnitsOfMeasurement.Imperial, "1' 6\"", 457.2)]
        [InlineData(UnitsOfMeasurement.Imperial, "3 1/2", 88.9)]
        public void BatchUpdateWritesTheValueToTheSelectedRowsTheUserCouldEdit(UnitsOfMeasurement units, string typed, double expectedMillimetres)
        {
            using (GridHost host = new GridHost())
            {
                host.Grid.Units = units;
                List<int> updatedRows = new List<int>();
                host.Source.CellDataUpdated += (sender, e) => updatedRows.Add(e.Row.Index);
                // As the holes grid: empty cells cannot be activated, so they are not edited.
                host.Grid.BeforeCellActivate += (sender, e) => e.Cancel = e.Cell.Value == DBNull.Value;

                host.Grid.Selected.Rows.AddRange(new[] { host.Grid.Rows[0], host.Grid.Rows[1], host.Grid.Rows[2] });
                AnswerBatchUpdate("SlotLength", typed);
                host.Grid.BatchUpdate();

                Assert.Equal(new[] { 0, 1 }, updatedRows);
                Assert.Equal(expectedMillimetres, ((Length)host.Source.Rows[0]["SlotLength"]).Millimeters, 6);
                Assert.Equal(expectedMillimetres, ((Length)host.Source.Rows[1]["SlotLength"]).Millimeters, 6);
                Assert.Equal(DBNull.Value, host.Source.Rows[2]["SlotLength"]);
                Assert.Equal(50.0, ((Length)host.Source.Rows[3]["SlotLength"]).Millimeters);
            }
        }

        [Fact]
        public void BatchUpdateRefusesTextThatIsNotALength()
        {
            using (GridHost host = new GridHost())
            {
                List<int> updatedRows = new List<int>();
                host.Source.CellDataUpdated += (sender, e) => updatedRows.Add(e.Row.Index);
                host.Grid.Selected.Rows.AddRange(new[] { host.Grid.Rows[0] });

                bool stayedOpen = false;
                AnswerBatchUpdate("SlotLength", "abc", form =>
                {
                    stayedOpen = form.Visible && form.DialogResult == DialogResult.None;
                    form.Close();
                });
                host.Grid.BatchUpdate();

                Assert.True(stayedOpen);
                Assert.Empty(updatedRows);
            }
        }

        #region Helpers

        private static int ColourAt(RichTextBox box, int index)
        {
            box.Select(index, 1);
            return box.SelectionColor.ToArgb();
        }

        /// <summary>
        /// Answers the batch update dialog once it is open: picks the column, types the value and
        /// takes OK; then runs afterOk (which must close the dialog if OK did not).
        /// </summary>
        private static void AnswerBatchUpdate(string columnKey, string value, Action<Form> afterOk = null)
        {
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "BatchUpdateForm");
                if (dialog == null) return;

                timer.Stop();
                timer.Dispose();
                ComboBox columns = dialog.Controls.OfType<ComboBox>().First();
                columns.SelectedIndex = columns.Items.Cast<object>().Select(i => i.ToString()).ToList().IndexOf(columnKey);
                dialog.Controls.OfType<TextBox>().Single(t => t.Visible).Text = value;
                ((Button)dialog.AcceptButton).PerformClick();
                if (afterOk != null)
                {
                    afterOk(dialog);
                }
            };
            timer.Start();
        }

        /// <summary>
        /// A shown form holding an ACUltraGrid bound to an UltraDataSource as the holes grid is:
        /// rows (Kind, HoleType, Diameter, SlotLength) = (Regular, 1, 1000mm, 20mm),
        /// (Slot, 2, 18mm, 50mm), (Regular, 3, 22mm, empty), (Slot, 4, 18mm, 50mm).
        /// </summary>
        private sealed class GridHost : IDisposable
        {
            private readonly Form mForm = new Form();

            public GridHost()
            {
                Grid = new ACUltraGrid { Dock = DockStyle.Fill };
                mForm.Controls.Add(Grid);
                mForm.Show();
                Bind();
            }

            public ACUltraGrid Grid { get; private set; }

            public UltraDataSource Source { get; private set; }

            public void Bind()
            {
                Source = new UltraDataSource();
                Source.Band.Columns.Add("Kind", typeof(Kind));
                Source.Band.Columns.Add("HoleType", typeof(int));
                Source.Band.Columns.Add("Diameter", typeof(Length));
                Source.Band.Columns.Add("SlotLength", typeof(Length));
                AddRow(Kind.Regular, 1, 1000, 20);
                AddRow(Kind.Slot, 2, 18, 50);
                AddRow(Kind.Regular, 3, 22, null);
                AddRow(Kind.Slot, 4, 18, 50);
                Grid.DataSource = Source;
            }

            public void Dispose()
            {
                mForm.Dispose();
            }

            private void AddRow(Kind kind, int holeType, double diameter, double? slotLength)
            {
                UltraDataRow row = Source.Rows.Add();
                row["Kind"] = kind;
                row["HoleType"] = holeType;
                row["Diameter"] = (Length)diameter;
                row["SlotLength"] = slotLength.HasValue ? (object)(Length)slotLength.Value : DBNull.Value;
            }
        }

        #endregion
    }
}
