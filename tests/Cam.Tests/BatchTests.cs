namespace TALLENEX.Applications.Cam.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using TALLENEX.Applications.Cam.BatchProcessing;
    using TALLENEX.Applications.Cam.Forms;
    using TALLENEX.Shared.Controls;
    using Xunit;

    /// <summary>
    /// Batch processing as the batch dialogs drive it: operations made in a BatchOperationForm
    /// (picked from its lists, numbers typed, added with its buttons), edited again through
    /// PopulateFromBatchOperation and CreateBatchOperation as the cope pane does, and run by a
    /// BatchProcessor over files of tests/data into another folder under a prefix.
    /// </summary>
    public class BatchTests
    {
        #region Helpers

        private static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        private static void Pick(Form form, string comboName, object value)
        {
            ACUltraComboEditor combo = Find<ACUltraComboEditor>(form, comboName);
            combo.Value = value;
            Assert.Equal(value, combo.Value);
        }

        private static void Type(Form form, string comboName, string text)
        {
            Find<ACUltraComboEditor>(form, comboName).Text = text;
        }

        private static void Click(Form form, string buttonName)
        {
            Find<Button>(form, buttonName).PerformClick();
        }

        /// <summary>
        /// Fills a shown BatchOperationForm: a feature, filters of (parameter, comparison, value)
        /// and actions of (action, parameter, value), where a value is an enum value to pick or
        /// a text to type.
        /// </summary>
        private static BatchOperation MakeOperation(FeatureType feature, LogicalOperation logicalOperation,
            object[][] filters, object[][] actions)
        {
            using (BatchOperationForm form = new BatchOperationForm())
            {
                form.Show();
                Pick(form, "mFeatureComboEditor", feature);
                Find<RadioButton>(form, logicalOperation == LogicalOperation.Or ? "mOrRadioButton" : "mAndRadioButton").Checked = true;
                foreach (object[] filter in filters)
                {
                    Pick(form, "mFilterByComboEditor", filter[0]);
                    Pick(form, "mFilterOperationComboEditor", filter[1]);
                    SetValue(form, "mFilterValueComboEditor", filter[2]);
                    Click(form, "mAddFilterButton");
                }
                foreach (object[] action in actions)
                {
                    Pick(form, "mActionTypeComboEditor", action[0]);
                    if (action.Length > 1)
                    {
                        Pick(form, "mActionParameterComboEditor", action[1]);
                        SetValue(form, "mActionValueComboEditor", action[2]);
                    }
                    Click(form, "mAddActionButton");
                }
                return form.CreateBatchOperation();
            }
        }

        private static void SetValue(Form form, string comboName, object value)
        {
            if (value is string)
            {
                Type(form, comboName, (string)value);
            }
            else
            {
                Pick(form, comboName, value);
            }
        }

        #endregion

        /// <summary>
        /// The batch dialog converts the files listed, of the types it takes, to the output
        /// type chosen in the output folder, and shows its log.
        /// </summary>
        [Fact]
        public void TheBatchDialogConvertsTheListedFilesAndShowsItsLog()
        {
            string folder = Path.Combine(Path.GetTempPath(), "batch-dialog-" + Guid.NewGuid().ToString("N"));
            try
            {
                using (BatchProcessForm form = new BatchProcessForm())
                using (DialogAnswer results = new DialogAnswer("BatchResultsForm", null))
                {
                    form.Show();
                    typeof(BatchProcessForm).GetMethod("AddInputFiles", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                        .Invoke(form, new object[] { new[] { TestSupport.DataFile("beam.nc1"), TestSupport.DataFile("angle.nc1"), TestSupport.DataFile("beam.nc1") + ".txt" } });
                    Pick(form, "mOutputTypeComboEditor", BatchProcessor.FileOutputType.CAM);
                    Find<ACUltraTextBox>(form, "mOutputFolderTextBox").Text = folder;
                    Click(form, "mRunButton");

                    Assert.NotNull(results.Caption);
                }

                Assert.Equal(new[] { "angle.cam", "beam.cam" }, Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n));
            }
            finally
            {
                if (Directory.Exists(folder))
                {
                    Directory.Delete(folder, true);
                }
            }
        }

        /// <summary>
        /// Three operations run on every file in turn: the regular top flange holes (two filters
        /// joined by "and") get a diameter of 20, the holes over 24 are deleted, and the piece is
        /// extended by 100 at the centre. The first is edited again before the run, as the cope
        /// pane edits its operation. Each file is saved as a .cam file in the output folder with
        /// the prefix, and read back.
        /// </summary>
        [Fact]
        public void OperationsMadeInTheFormConvertTheFiles()
        {
            BatchOperation resize = MakeOperation(FeatureType.Hole, LogicalOperation.And,
                new[] { new object[] { HoleParameters.HoleType, FilterOperation.EqualTo, HoleType.Regular },
                        new object[] { HoleParameters.Face, FilterOperation.EqualTo, FaceType.TopFlange } },
                new[] { new object[] { ActionType.ChangeParameter, HoleParameters.Diameter, "20" } });
            BatchOperation delete = MakeOperation(FeatureType.Hole, LogicalOperation.And,
                new[] { new object[] { HoleParameters.Diameter, FilterOperation.GreaterThan, "24" } },
                new[] { new object[] { ActionType.Delete } });
            BatchOperation extend = MakeOperation(FeatureType.PieceDimensions, LogicalOperation.And,
                new object[0][],
                new[] { new object[] { ActionType.ExtendCentre, ExtendLengthParameters.PieceLength, "100" } });
            string made = resize.ToString();
            using (BatchOperationForm form = new BatchOperationForm())
            {
                form.PopulateFromBatchOperation(resize);
                resize = form.CreateBatchOperation();
            }
            Assert.Equal(made, resize.ToString());

            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            try
            {
                BatchProcessor processor = new BatchProcessor();
                List<string> log = new List<string>();
                processor.MessageLogged += (sender, e) => log.Add(e.LogLevel + " " + e.Message);
                processor.BatchOperations = new List<BatchOperation> { resize, delete, extend };
                processor.OutputFileType = BatchProcessor.FileOutputType.CAM;
                processor.OutputPath = folder;
                processor.OutputFilenamePrefix = "X_";
                processor.ProcessFiles(new[] { TestSupport.DataFile("beam.nc1"), TestSupport.DataFile("angle.nc1") }, null);

                Assert.DoesNotContain(log, m => m.StartsWith("Error"));
                PieceView beam = PieceView.LoadCamFile(Path.Combine(folder, "X_beam.cam"), false, false);
                PieceView angle = PieceView.LoadCamFile(Path.Combine(folder, "X_angle.cam"), false, false);

                Assert.Equal(4600, beam.PieceLength, 6);
                Assert.Equal(new[] { "WebFront 22", "WebFront 22", "WebFront 18", "TopFlange 20", "TopFlange 20" },
                    beam.Holes.Select(h => h.Face + " " + h.Diameter.Millimeters).OrderByDescending(s => s.StartsWith("Web")));
                Assert.Equal(1300, angle.PieceLength, 6);
                Assert.Equal(new[] { "TopFlange 20", "TopFlange 20", "WebRear 18", "WebRear 18" },
                    angle.Holes.Select(h => h.Face + " " + h.Diameter.Millimeters).OrderBy(s => s));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// A cuts operation made in the form: the cuts at the chosen end of cope.nc1 (its notch
        /// is at the left) are deleted or turned into scribe lines, and the file is saved as
        /// DSTV, which keeps the scribes. A filter that matches no cut leaves the notch.
        /// </summary>
        [Theory]
        [InlineData(CopeSide.Left, ActionType.Delete, false, false)]
        [InlineData(CopeSide.Left, ActionType.CutsToScribes, false, true)]
        [InlineData(CopeSide.Right, ActionType.Delete, true, false)]
        public void CutsOperationMadeInTheFormConvertsTheFile(CopeSide side, ActionType actionType, bool notchKept, bool scribed)
        {
            BatchOperation operation = MakeOperation(FeatureType.Cuts, LogicalOperation.And,
                new[] { new object[] { CutsFilters.PrimaryCutFaceSide, FilterOperation.EqualTo, side } },
                new[] { new object[] { actionType } });

            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            try
            {
                BatchProcessor processor = new BatchProcessor();
                processor.BatchOperations.Add(operation);
                processor.OutputFileType = BatchProcessor.FileOutputType.DSTV;
                processor.OutputPath = folder;
                processor.ProcessFiles(new[] { TestSupport.DataFile("cope.nc1") }, null);

                PieceView piece = PieceView.LoadCamFile(Path.Combine(folder, "cope.nc1"), false, false);
                Assert.Equal(notchKept, piece.Cope.GetSideParameters(CopeSide.Left).CopeParameters.Any(p => !p.Pattern.IsNoneCutPattern()));
                Assert.Equal(scribed, piece.Scribes.Count > 0);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
