namespace TALLENEX.Applications.Cam.Forms
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using TALLENEX.Applications.Cam.BatchProcessing;
    using TALLENEX.Shared.Controls.Forms;

    /// <summary>
    /// Batch processing from the window: the files to convert (.nc1, .nc and .cam), the format
    /// to save them in (each as its own, DSTV, CAM or Fenice), the output folder and a prefix for
    /// the file names, and the batch operations to apply to each piece in turn. Run hands them
    /// to a BatchProcessor, as the command line does, and shows its log in a BatchResultsForm.
    /// </summary>
    public partial class BatchProcessForm : BaseForm
    {
        #region Private member variables

        /// <summary>
        /// The extensions of the files that can be processed, as the command line takes them.
        /// </summary>
        private static readonly string[] InputExtensions = { ".nc1", ".nc", ".cam" };

        /// <summary>
        /// The operations applied to every file, in the order listed.
        /// </summary>
        private readonly List<BatchOperation> mBatchOperations = new List<BatchOperation>();

        /// <summary>
        /// The log of the last run, as the text of a BatchResultsForm: one line per message,
        /// errors in bold red and warnings in maroon.
        /// </summary>
        private string mBatchResults = string.Empty;

        #endregion

        #region Constructor

        public BatchProcessForm()
        {
            InitializeComponent();
            LocaliseControls();

            foreach (BatchProcessor.FileOutputType outputType in new[] { BatchProcessor.FileOutputType.MatchInputFile, BatchProcessor.FileOutputType.DSTV,
                                                                         BatchProcessor.FileOutputType.CAM, BatchProcessor.FileOutputType.FENICE })
            {
                mOutputTypeComboEditor.Items.Add(outputType, CamStringHandler.GetLocalisedEnumValue(outputType));
            }
            mOutputTypeComboEditor.Value = BatchProcessor.FileOutputType.MatchInputFile;

            UpdateControlStates();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// The files to process, in the order listed.
        /// </summary>
        private List<string> InputFiles
        {
            get { return mInputFilesListBox.Items.Cast<string>().ToList(); }
        }

        /// <summary>
        /// Adds files to the list; files of other types and files listed already are left out.
        /// </summary>
        private void AddInputFiles(IEnumerable<string> fileNames)
        {
            mInputFilesListBox.BeginUpdate();
            foreach (string fileName in fileNames)
            {
                string extension = Path.GetExtension(fileName).ToLowerInvariant();
                if (InputExtensions.Contains(extension) && !mInputFilesListBox.Items.Contains(fileName))
                {
                    mInputFilesListBox.Items.Add(fileName);
                }
            }
            mInputFilesListBox.EndUpdate();
            UpdateControlStates();
        }

        /// <summary>
        /// Makes a BatchProcessor of what the form shows, logging to this form.
        /// </summary>
        private BatchProcessor CreateBatchProcessor()
        {
            BatchProcessor processor = new BatchProcessor();
            processor.MessageLogged += BatchProcessor_MessageLogged;
            processor.BatchOperations = new List<BatchOperation>(mBatchOperations);
            processor.OutputFileType = (BatchProcessor.FileOutputType)mOutputTypeComboEditor.Value;
            processor.OutputFilenamePrefix = mFilePrefixTextBox.Text.Trim();
            processor.OutputPath = mOutputFolderTextBox.Text.Trim();
            return processor;
        }

        private void LocaliseControls()
        {
            Text = CamViewerStrings.BatchProcessTitleCaption;
            mInputFilesGroupBox.Text = CamViewerStrings.InputFilesCaption;
            mAddFilesButton.Text = CamViewerStrings.AddFilesCaption;
            mRemoveFilesButton.Text = CamViewerStrings.RemoveCaption;
            mClearFilesButton.Text = CamViewerStrings.ClearCaption;
            mOutputGroupBox.Text = CamViewerStrings.OutputCaption;
            mOutputTypeLabel.Text = CamViewerStrings.OutputTypeCaption;
            mFeniceParametersLabel.Text = CamViewerStrings.FeniceMachineParameterFileCaption;
            mFeniceParametersBrowseButton.Text = CamViewerStrings.BrowseCaption;
            mOutputFolderLabel.Text = CamViewerStrings.OutputFolderCaption;
            mOutputFolderBrowseButton.Text = CamViewerStrings.BrowseCaption;
            mFilePrefixLabel.Text = CamViewerStrings.FilePrefixCaption;
            mOperationsGroupBox.Text = CamViewerStrings.BatchOperationsCaption;
            mAddOperationButton.Text = CamViewerStrings.AddOperationCaption;
            mEditOperationButton.Text = CamViewerStrings.EditBatchOperationCaption;
            mRemoveOperationButton.Text = CamViewerStrings.RemoveCaption;
            mRunButton.Text = CamViewerStrings.RunBatchOperationCaption;
            mCloseButton.Text = CamViewerStrings.CloseCaption;
        }

        private void UpdateControlStates()
        {
            bool fenice = Equals(mOutputTypeComboEditor.Value, BatchProcessor.FileOutputType.FENICE);
            mFeniceParametersLabel.Enabled = fenice;
            mFeniceParametersTextBox.Enabled = fenice;
            mFeniceParametersBrowseButton.Enabled = fenice;
            mRemoveFilesButton.Enabled = mInputFilesListBox.SelectedIndices.Count > 0;
            mClearFilesButton.Enabled = mInputFilesListBox.Items.Count > 0;
            mEditOperationButton.Enabled = mOperationsListBox.SelectedIndex >= 0;
            mRemoveOperationButton.Enabled = mOperationsListBox.SelectedIndex >= 0;
            mRunButton.Enabled = mInputFilesListBox.Items.Count > 0;
        }

        private void RefreshOperationList(int selectedIndex)
        {
            mOperationsListBox.BeginUpdate();
            mOperationsListBox.Items.Clear();
            foreach (BatchOperation operation in mBatchOperations)
            {
                mOperationsListBox.Items.Add(operation.ToString());
            }
            mOperationsListBox.SelectedIndex = selectedIndex < mBatchOperations.Count ? selectedIndex : -1;
            mOperationsListBox.EndUpdate();
            UpdateControlStates();
        }

        /// <summary>
        /// Processes the files listed and shows the log. Before anything is written the user is
        /// asked whether to go on when outputs would overwrite their inputs (the same format, no
        /// output folder and no prefix).
        /// </summary>
        private void RunBatch()
        {
            List<string> inputFiles = InputFiles;
            BatchProcessor processor = CreateBatchProcessor();

            int overwritten;
            try
            {
                List<string> outputFiles;
                List<BatchProcessor.FileOutputType> outputTypes;
                processor.ResolveOutputFiles(inputFiles, out outputFiles, out outputTypes);
                overwritten = inputFiles.Where((f, i) => string.Equals(Path.GetFullPath(f), Path.GetFullPath(outputFiles[i]), StringComparison.OrdinalIgnoreCase)).Count();
            }
            catch (Exception ex)
            {
                // An output folder or prefix that makes no file name.
                MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (overwritten > 0 &&
                MessageBox.Show(this, string.Format(CamViewerStrings.BatchOverwriteInputFilesPrompt, overwritten), Text,
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) != DialogResult.OK)
            {
                return;
            }

            // The same machine parameter file for every file, as the command line gives it.
            string feniceParameters = mFeniceParametersTextBox.Enabled ? mFeniceParametersTextBox.Text.Trim() : string.Empty;
            List<string> feniceParameterFiles = Enumerable.Repeat(feniceParameters.Length > 0 ? feniceParameters : null, inputFiles.Count).ToList();

            mBatchResults = string.Empty;
            Cursor = Cursors.WaitCursor;
            try
            {
                if (!string.IsNullOrEmpty(processor.OutputPath))
                {
                    Directory.CreateDirectory(processor.OutputPath);
                }
                processor.ProcessFiles(inputFiles, feniceParameterFiles);
            }
            catch (Exception ex)
            {
                // A file that cannot be saved ends the batch; what was done so far stays in the
                // log, with the reason.
                BatchProcessor_MessageLogged(processor, new MessageLoggedEventArgs(BatchProcessor.LogLevel.Error,
                    string.Format(CamViewerStrings.BatchProcessStoppedCaption, ex.Message)));
            }
            finally
            {
                Cursor = Cursors.Default;
            }

            using (BatchResultsForm form = new BatchResultsForm())
            {
                form.SetTextBoxText(mBatchResults);
                form.Text = CamViewerStrings.BatchProcessResultsTitleCaption;
                form.ShowDialog(this);
            }
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Errors are added in bold red and warnings in maroon; other levels as plain text, as
        /// the command line batch shows them.
        /// </summary>
        private void BatchProcessor_MessageLogged(object sender, MessageLoggedEventArgs e)
        {
            string message;
            switch (e.LogLevel)
            {
                case BatchProcessor.LogLevel.Error:
                    message = string.Format("<b><font color=\"Red\">{0}</font></b>", e.Message);
                    break;
                case BatchProcessor.LogLevel.Warning:
                    message = string.Format("<font color=\"Maroon\">{0}</font>", e.Message);
                    break;
                default:
                    message = e.Message;
                    break;
            }
            mBatchResults += message + "<br/>";
        }

        private void mAddFilesButton_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog fileDialog = new OpenFileDialog())
            {
                fileDialog.Filter = CamViewerStrings.LoadCamFilter;
                fileDialog.Multiselect = true;
                if (fileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    AddInputFiles(fileDialog.FileNames);
                }
            }
        }

        private void mRemoveFilesButton_Click(object sender, EventArgs e)
        {
            List<int> selected = mInputFilesListBox.SelectedIndices.Cast<int>().OrderByDescending(i => i).ToList();
            mInputFilesListBox.BeginUpdate();
            foreach (int index in selected)
            {
                mInputFilesListBox.Items.RemoveAt(index);
            }
            mInputFilesListBox.EndUpdate();
            UpdateControlStates();
        }

        private void mClearFilesButton_Click(object sender, EventArgs e)
        {
            mInputFilesListBox.Items.Clear();
            UpdateControlStates();
        }

        private void mInputFilesListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateControlStates();
        }

        private void mOutputTypeComboEditor_ValueChanged(object sender, EventArgs e)
        {
            UpdateControlStates();
        }

        private void mFeniceParametersBrowseButton_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog fileDialog = new OpenFileDialog())
            {
                fileDialog.Filter = CamViewerStrings.FeniceMachineParameterFileFilter;
                fileDialog.Title = CamViewerStrings.FeniceMachineParameterFilePrompt;
                if (fileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    mFeniceParametersTextBox.Text = fileDialog.FileName;
                }
            }
        }

        private void mOutputFolderBrowseButton_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog folderDialog = new FolderBrowserDialog())
            {
                folderDialog.Description = CamViewerStrings.OutputFolderPrompt;
                if (Directory.Exists(mOutputFolderTextBox.Text))
                {
                    folderDialog.SelectedPath = mOutputFolderTextBox.Text;
                }
                if (folderDialog.ShowDialog(this) == DialogResult.OK)
                {
                    mOutputFolderTextBox.Text = folderDialog.SelectedPath;
                }
            }
        }

        private void mOperationsListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateControlStates();
        }

        private void mAddOperationButton_Click(object sender, EventArgs e)
        {
            using (BatchOperationForm form = new BatchOperationForm())
            {
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    mBatchOperations.Add(form.CreateBatchOperation());
                    RefreshOperationList(mBatchOperations.Count - 1);
                }
            }
        }

        private void mEditOperationButton_Click(object sender, EventArgs e)
        {
            int index = mOperationsListBox.SelectedIndex;
            if (index < 0)
            {
                return;
            }
            using (BatchOperationForm form = new BatchOperationForm())
            {
                form.PopulateFromBatchOperation(mBatchOperations[index]);
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    mBatchOperations[index] = form.CreateBatchOperation();
                    RefreshOperationList(index);
                }
            }
        }

        private void mRemoveOperationButton_Click(object sender, EventArgs e)
        {
            int index = mOperationsListBox.SelectedIndex;
            if (index >= 0)
            {
                mBatchOperations.RemoveAt(index);
                RefreshOperationList(Math.Min(index, mBatchOperations.Count - 1));
            }
        }

        private void mRunButton_Click(object sender, EventArgs e)
        {
            RunBatch();
        }

        #endregion
    }
}
