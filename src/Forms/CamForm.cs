/*
 * Hosts the CAM piece editor in a ribbon form. Ribbon clicks are dispatched by tool key to the
 * contained CamControl, and that control's events (file changed, user tool changed, undo state
 * changed, feature deleted) flow back to keep the ribbon's check states, enable states and text
 * values in step with the loaded piece. Two flags, mUpdatingRibbonFromPiece and mToolChanging,
 * stop those two directions from feeding into each other. The public constructor checks the
 * license before it parses command-line batch jobs, because limited mode restricts tools and drops
 * batch editing operations; the parsed jobs run when the form is first shown. Save, save-as, load
 * and close share an unsaved-changes check built on the undo history, which is reset after each
 * completed save.
 */
namespace TALLENEX.Applications.Cam.Forms
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using Infragistics.Win.UltraWinDockManager;
    using Infragistics.Win.UltraWinToolbars;
    using System.Drawing;
    using TALLENEX.Applications.Cam.Controls;
    using TALLENEX.Shared.Utility;
    using TALLENEX.BusinessLogic.StruCad.LinkedFiles;
    using TALLENEX.Shared.Utility.ExtensionMethods;
    using System.Linq;
    using TALLENEX.Shared.Controls.Forms;
    using Infragistics.Win.UltraWinStatusBar;
    using TALLENEX.Shared.StruCad;
    using Infragistics.Win;
    using TALLENEX.Shared.Controls;
    using TALLENEX.Applications.Cam.BatchProcessing;
    using TALLENEX.Shared.Geometry;
    using TALLENEX.Applications.StruWalker.Controls.Forms;
    using TALLENEX.Shared.Graphics3D;
    using System.IO;
    using System.Reflection;

    /// <summary>
    /// Main application form for StruCAM
    /// </summary>
    public partial class CamForm : BaseRibbonForm, ICamViewerInterface
    {
        /// <summary>
        /// A boolean value stating whether or not the hole edit tool should be used or the add hole tool.
        /// </summary>
        public static readonly bool UseNewHoleEditTool = true;

        /// <summary>
        /// The list of all tool buttons that are on when the program starts but shouldn't be enabled till a file is loaded
        /// </summary>
        static readonly List<string> StartUpDisabledTools = new List<string>
            {
                "Print",
                "QuickPrint",
                "PrintPreview",
                "SaveFile",
                "SaveFileAs",
                "Undo",
                "Redo"
            };

        /// <summary>
        /// The tools that will work for the StruCAM Lite version
        /// </summary>
        static readonly List<string> LimitedVersionTools = new List<string>
        {
            "Print",
            "QuickPrint",
            "PrintPreview",
            "FitView",
            "Pan",
            "Zoom",
            "WindowZoom",
            "Imperial",
            "DisplayLimits",
            "DisplaySectionLines",
            "DisplayAllFaces",
            "FirstAngleProjection",
            "LoadFile",
            "Denominator",
            "DesiredLengthContainer",
            "MeasureTool",
            "SnapVertex",
            "SnapEdgeIntersection",
            "SnapEdgePerpendicular",
            "SnapEdge",
            "SnapMidPoint",
            "SnapAlongAxes",
            "SnapReference",
            "SnapEnd",
            "SnapHole",
            "Rotate",
            "Options",
            "Baseline"
        };
        /// <summary>
        /// Set while UpdatedRibbonStatesFromControl copies piece values into the ribbon. The
        /// Length, EdgeLimit and track bar handlers return early while it is true, so writing the
        /// ribbon does not write the same values back into the piece; setting the Length text would
        /// otherwise call SetPieceLength.
        /// </summary>
        private bool mUpdatingRibbonFromPiece;
        /// <summary>
        /// Set while CamControl_UserToolChanged moves the ribbon's option-set selection to match a
        /// tool chosen in the control. ToolbarsManager_ToolClick ignores every click while it is
        /// true, so that ribbon update cannot start a second tool selection.
        /// </summary>
        private bool mToolChanging;
        /// <summary>
        /// Set only by CheckLicense when the key fails. It then limits tool enabling to
        /// LimitedVersionTools, skips rotation enable updates and stops batch select, action and
        /// length parameters from being parsed.
        /// </summary>
        private bool mLimitedVersion = false;
        /// <summary>
        /// These two flags apply to the whole run: if any one command-line job asks for results or
        /// exit, the flag is turned on for all of them.
        /// </summary>
        private bool mShowResultsOfBatch = false;
        private bool mExitApplicationAfterBatch = false;
        /// <summary>
        /// HTML text built from batch log messages, one line per message ending in &lt;br/&gt;,
        /// plus an extra &lt;br/&gt; after each job; it is shown in the results dialog.
        /// </summary>
        private string mBatchResults = string.Empty;
        /// <summary>
        /// This list and the two below run in parallel, with one entry per command-line job that
        /// matched at least one file: the processor, its source files, and a list of the same
        /// length giving the machine parameter file for each source file.
        /// RunCommandLineBatchProcessors pairs them by index, so entries must always be appended
        /// together.
        /// </summary>
        private List<BatchProcessor> mCommandLineBatchProcessors = new List<BatchProcessor>();
        private List<List<string>> mBatchProcessorSourceFiles = new List<List<string>>();

        /// <summary>
        /// Each inner list repeats the job's fncparams value once per source file. For example, a
        /// job with 3 matching files and fncparams=a.mp holds [a.mp, a.mp, a.mp]; a job with no
        /// fncparams holds the initial empty string for each file.
        /// </summary>
        private List<List<string>> mBatchProcessorFeniceMachineParameterFiles = new List<List<string>>();

        #region Batch processing strings

        /// <summary>
        /// Command-line batch parameters are written name=value, and these are the recognised
        /// names, compared case-sensitively. in, outtype, fncparams, outprefix, outpath,
        /// showresults and exitapp configure the job; select, action and length build its
        /// operations.
        /// </summary>
        private static string BatchParameter_FileIn = "in";
        private static string BatchParameter_FileOutType = "outtype";
        private static string BatchParameter_FileOutPrefix = "outprefix";
        private static string BatchParameter_FeniceMPFileIn = "fncparams";
        private static string BatchParameter_PathOutPrefix = "outpath";
        private static string BatchParameter_ShowResults = "showresults";
        private static string BatchParameter_ExitApp = "exitapp";
        private static string BatchParameter_Select = "select";
        private static string BatchParameter_Action = "action";
        private static string BatchParameter_Length = "length";

        /// <summary>
        /// Values accepted after select=. Any other value still starts an operation, with its
        /// Feature left at the default.
        /// </summary>
        private static string BatchSelect_Dimensions = "dimensions";
        private static string BatchSelect_Hole = "hole";
        private static string BatchSelect_Scribe = "scribe";

        /// <summary>
        /// Values accepted after action=. They only set an action type when the current operation
        /// selects dimensions.
        /// </summary>
        private static string BatchAction_ExtendLeft = "extendleft";
        private static string BatchAction_ExtendRight = "extendright";
        private static string BatchAction_ExtendCentre = "extendcentre";

        #endregion Batch processing strings

        /// <summary>
        /// Initializes a new instance of the <see cref="CamForm" /> class.
        /// </summary>
        private CamForm()
        {
            // Creates the ribbon tools and controls. Every later lookup of mToolbarsManager.Tools
            // by key depends on this running first.
            InitializeComponent();

            // Gives the application menu button a custom draw filter, built with its round image.
            mToolbarsManager.DrawFilter = new ApplicationMenuButtonFilter(StruCadImages.STRUCNCROUND48);
            
            Text = CamViewerStrings.StruCNCApplicationCaption;

            // CamControl reports back to the form through these four events, and each handler
            // refreshes part of the ribbon from the control.
            mCamContainerControl.CamControl.CamFileChanged += CamControl_CamFileChanged;
            mCamContainerControl.CamControl.UserToolChanged += CamControl_UserToolChanged;
            mCamContainerControl.CamControl.UndoStateChanged += CamControl_UndoStateChanged;
            mCamContainerControl.CamControl.FeatureDeleted += new EventHandler<FeatureEventArgs>(CamControl_FeatureDeleted);
            // Plain selection is the active user tool at start-up.
            mCamContainerControl.CamControl.SelectUserTool(new SelectionTool());

            // Runs after the events are wired, so the ribbon is ready before any file is loaded.
            Initialize();
        }

        /// <summary>
        /// An event that will be triggered when the settings button is pressed.
        /// </summary>
        public event EventHandler OptionsRequested;

        /// <summary>
        /// Initializes a new instance of the <see cref="CamForm"/> class.
        /// </summary>
        /// <param name="licenseKey">The license key.</param>
        /// <param name="batchArguments">The batch processing arguments, or null.</param>
        public CamForm(string licenseKey, List<List<string>> batchArguments)
            : this()
        {
            // The license is checked before batch arguments are parsed because the parser reads
            // mLimitedVersion. Reversing the two calls would let a limited copy parse batch
            // editing operations.
            CheckLicense(licenseKey);
            if(batchArguments != null)
            {
                // Parsing only builds the processors; they run from CamForm_Shown once the form is
                // on screen.
                CreateBatchProcessorsFromCommandLineArgs(batchArguments);
            }
        }

        /// <summary>
        /// Gets or sets whether the program should be in view only mode (cannot edit the piece at all) or not.
        /// </summary>
        public bool ViewOnlyMode
        {
            // Delegates to the container control, which holds the view-only state.
            get { return mCamContainerControl.ViewOnlyMode; }
            set { mCamContainerControl.ViewOnlyMode = value; }
        }

        /// <summary>
        /// Gets a value indicating whether CAM is in Lite mode.
        /// </summary>
        /// <value>
        /// <c>true</c> if in limited version; otherwise, <c>false</c>.
        /// </value>
        public bool LimitedVersion
        {
            // Fixed after construction, since only CheckLicense sets the field.
            get { return mLimitedVersion; }
        }

        /// <summary>
        /// Gets a value indicating whether the StruCAM has a CAM file loaded.
        /// </summary>
        public bool HasCamFileLoaded
        {
            // A loaded file is detected by the control having a piece view; before any load it is
            // null.
            get { return mCamContainerControl.CamControl.PieceView != null; }
        }

        /// <summary>
        /// Gets a value indicating whether the 3D view is active.
        /// </summary>
        internal bool Is3DViewActive
        {
            // Reported by the container. CamFileChanged uses it to decide whether the holes grid
            // is editable.
            get { return mCamContainerControl.Is3DViewActive; }
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            // Fills the Denominator list and sets its value to 16 before the value-changed handler
            // below is attached, so that initial value does not push a precision into the
            // container.
            PopulateImperialPrecision();

            // Sets the caption field inherited from the base ribbon form.
            mContextTabCaption = CamViewerStrings.CamViewerApplicationCaption;

            ((ComboBoxTool)mToolbarsManager.Tools["Denominator"]).ToolValueChanged
                += DenominatorCombo_ToolValueChanged;
            ((TextBoxTool)mToolbarsManager.Tools["Length"]).ToolValueChanged
                += LengthTextBox_ToolValueChanged;
            ((TextBoxTool)mToolbarsManager.Tools["EdgeLimit"]).ToolValueChanged
                += EdgeLimit_ToolValueChanged;

            ((PopupGalleryTool)mToolbarsManager.Tools["ScribeShape"]).GalleryToolItemClick += CamForm_GalleryToolItemClick;
            // File-dependent tools start disabled. CamControl_CamFileChanged enables them once a
            // piece loads, subject to the version check.
            foreach (string toolKey in StartUpDisabledTools)
            {
                mToolbarsManager.Tools[toolKey].SharedProps.Enabled = false;
            }
        }

        /// <summary>
        /// Turns each inner argument list into one batch job. Parameters are name=value strings
        /// handled in order. Output settings are plain assignments, so the last occurrence wins,
        /// while matches from repeated in parameters accumulate. Example: in=jobs\*.nc1
        /// outtype=.cam select=dimensions action=extendleft length=50 gives a processor with CAM
        /// output and one dimensions operation holding one ExtendLeft action that adds 50 to the
        /// piece length.
        /// </summary>
        private void CreateBatchProcessorsFromCommandLineArgs(List<List<string>> batchArguments)
        {
            foreach(List<string> parameters in batchArguments)
            {
                List<string> paths = new List<string>();
                string feniceMachineParameterFile = "";
                BatchProcessor.FileOutputType fileOutputType = BatchProcessor.FileOutputType.MatchInputFile;
                List<BatchOperation> batchOperations = new List<BatchOperation>();
                string outputFilenamePrefix = string.Empty;
                string outputPath = string.Empty;
                bool showResults = false;
                bool exitAppAfterBatch = false;

                BatchOperation currentOperation = null;
                BatchAction currentAction = null;

                foreach(string parameter in parameters)
                {
                    // Splitting on '=' means a value that itself contains '=' gives three or more
                    // parts, and the whole parameter is skipped. A parameter with no '=' is
                    // skipped too.
                    List<string> parameterParts = new List<string>(parameter.Split(new char[] { '=' }));
                    if (parameterParts.Count == 2)
                    {
                        string parameterName = parameterParts[0];
                        string parameterValue = parameterParts[1];
                        if (parameterName == BatchParameter_FileIn)
                        {
                            // The value is split into a folder and a file-name pattern, so
                            // in=jobs\*.nc1 lists the files in jobs matching *.nc1. A folder that
                            // does not exist adds nothing.
                            string filePath = Path.GetDirectoryName(parameterValue);
                            string filter = Path.GetFileName(parameterValue);
                            if (Directory.Exists(filePath))
                            {
                                string[] filenames = Directory.GetFiles(filePath, filter);
                                foreach(string filename in filenames)
                                {
                                    string extension = Path.GetExtension(filename);
                                    // Only .nc1, .nc and .cam files are kept. The comparison is
                                    // case-sensitive, so a file ending in .NC1 is passed over.
                                    if(extension == ".nc1" || extension == ".nc" || extension == ".cam")
                                        paths.Add(filename);
                                }
                            }
                        }
                        else if (parameterName == BatchParameter_FileOutType)
                        {
                            // outtype picks the writer from an extension. An unrecognised value
                            // leaves the default, which matches the input file.
                            if (parameterValue == ".nc" || parameterValue == ".nc1")
                            {
                                fileOutputType = BatchProcessor.FileOutputType.DSTV;
                            }
                            else if (parameterValue == ".cam")
                            {
                                fileOutputType = BatchProcessor.FileOutputType.CAM;
                            }
                            else if(parameterValue == ".fnc")
                            {
                                fileOutputType = BatchProcessor.FileOutputType.FENICE;
                            }
                        }
                        else if(parameterName == BatchParameter_FeniceMPFileIn)
                        {
                            feniceMachineParameterFile = parameterValue;
                        }
                        else if (parameterName == BatchParameter_FileOutPrefix)
                        {
                            outputFilenamePrefix = parameterValue;
                        }
                        else if (parameterName == BatchParameter_PathOutPrefix)
                        {
                            outputPath = parameterValue;
                        }
                        else if (parameterName == BatchParameter_ShowResults)
                        {
                            // Only the exact text true turns the flag on; True or 1 leave it off.
                            showResults = parameterValue == "true";
                        }
                        else if (parameterName == BatchParameter_ExitApp)
                        {
                            exitAppAfterBatch = parameterValue == "true";
                        }
                        else if (!mLimitedVersion)
                        {
                            HandleBatchOperationParameters(parameterName, parameterValue, ref batchOperations,
                                ref currentOperation, ref currentAction);
                        }
                    }                    
                }

                // The parser stores an operation only when the next select arrives, so the last
                // open operation and its pending action are flushed here.
                if (currentOperation != null)
                {
                    if (currentAction != null)
                    {
                        currentOperation.Actions.Add(currentAction);
                        currentAction = null;
                    }
                    batchOperations.Add(currentOperation);
                }

                // A job whose in patterns matched no files is dropped, along with its showresults
                // and exitapp requests.
                if (paths.Count > 0)
                {
                    List<string> temp = new List<string>();
                    // Adds one parameter-file entry per source file, all with the same value, so
                    // this list lines up with paths by index.
                    for (int i = 0; i < paths.Count; i++)
                        temp.Add(feniceMachineParameterFile);
                    this.mBatchProcessorFeniceMachineParameterFiles.Add(temp);

                    BatchProcessor processor = new BatchProcessor();
                    // Log messages from every processor feed the shared mBatchResults text.
                    processor.MessageLogged += BatchProcessor_MessageLogged;
                    processor.BatchOperations = batchOperations;
                    processor.OutputFileType = fileOutputType;
                    processor.OutputFilenamePrefix = outputFilenamePrefix;
                    processor.OutputPath = outputPath;
                    mCommandLineBatchProcessors.Add(processor);
                    mBatchProcessorSourceFiles.Add(paths);

                    if (showResults)
                        mShowResultsOfBatch = true;
                    if (exitAppAfterBatch)
                        mExitApplicationAfterBatch = true;
                }
            }
        }

        /// <summary>
        /// Builds operations as a small state machine over the current operation and its current
        /// action. Both are passed by ref, so the state survives from one parameter to the next.
        /// select closes the open operation and starts a new one, action closes the open action and
        /// starts a new one, and length fills in the open action. Returns true only for select and
        /// action.
        /// </summary>
        private bool HandleBatchOperationParameters(string parameter, string value, ref List<BatchOperation> batchOperations, 
            ref BatchOperation currentOperation, ref BatchAction currentAction)
        {
            bool handled = false;
            if (parameter == BatchParameter_Select)
            {
                handled = true;
                    
                // To close the previous operation, its pending action is added first and then the
                // operation itself.
                if (currentOperation != null)
                {
                    if (currentAction != null)
                    {
                        currentOperation.Actions.Add(currentAction);
                        currentAction = null;
                    }
                    batchOperations.Add(currentOperation);
                }
                
                currentOperation = new BatchOperation();
                    
                // An unknown select value still creates an operation, with Feature at its default.
                if (value == BatchSelect_Dimensions)
                {
                    currentOperation.Feature = FeatureType.PieceDimensions;                    
                }
                else if (value == BatchSelect_Hole)
                {
                    currentOperation.Feature = FeatureType.Hole;
                }
                else if (value == BatchSelect_Scribe)
                {
                    currentOperation.Feature = FeatureType.Scribe;
                }
            }
            else if (parameter == BatchParameter_Action)
            {
                handled = true;

                // An action given before any select has no operation to attach to and is ignored.
                if (currentOperation != null)
                {
                    if (currentAction != null)
                    {
                        currentOperation.Actions.Add(currentAction);
                    }

                    currentAction = new BatchAction();

                    // Action types are set only for dimension operations. For a hole or scribe
                    // operation, the new action keeps its default type.
                    if(currentOperation.Feature == FeatureType.PieceDimensions)
                    {
                        // These are independent if statements, but the three values differ, so at
                        // most one matches.
                        if(value == BatchAction_ExtendLeft)
                        {
                            currentAction.ActionType = BatchProcessing.ActionType.ExtendLeft;
                        }
                        if (value == BatchAction_ExtendRight)
                        {
                            currentAction.ActionType = BatchProcessing.ActionType.ExtendRight;
                        }
                        if (value == BatchAction_ExtendCentre)
                        {
                            currentAction.ActionType = BatchProcessing.ActionType.ExtendCentre;
                        }
                    }
                }
            }
            else if (parameter == BatchParameter_Length)
            {
                if (currentOperation != null)
                {
                    // A length applies only to an open extend action; with no action, or an action
                    // of another type, it is ignored.
                    if (currentAction != null &&
                        (currentAction.ActionType == BatchProcessing.ActionType.ExtendLeft 
                        || currentAction.ActionType == BatchProcessing.ActionType.ExtendRight
                        || currentAction.ActionType == BatchProcessing.ActionType.ExtendCentre))
                    {
                        double length = 0;
                        // Text that does not parse leaves the length at 0, so length=abc records
                        // an add of zero. Parsing uses the current culture.
                        double.TryParse(value, out length);

                        // Records an add to the piece length. For example, action=extendright
                        // followed by length=200 stores an ExtendRight action with Parameter
                        // PieceLength, Operation Add and Value 200.
                        currentAction.Parameter = ExtendLengthParameters.PieceLength;
                        currentAction.Operation = ActionOperation.Add;
                        currentAction.Value = length;
                    }                        
                }
            }

            return handled;
        }

        /// <summary>
        /// Runs from CamForm_Shown. Each job processes its files in order, and then the optional
        /// results dialog and application exit follow.
        /// </summary>
        private void RunCommandLineBatchProcessors()
        {
            // Returns at once when nothing was parsed from the command line, so the form opens
            // normally.
            if (mCommandLineBatchProcessors.Count == 0)
                return;

            for(int i = 0; i < mCommandLineBatchProcessors.Count; i++)
            {
                BatchProcessor processor = this.mCommandLineBatchProcessors[i];
                List<string> filesToProcess = mBatchProcessorSourceFiles[i];
                List<string> feniceMachineParameterFiles = mBatchProcessorFeniceMachineParameterFiles[i];
                // The processor receives its file list together with the parameter-file list of
                // the same length.
                processor.ProcessFiles(filesToProcess, feniceMachineParameterFiles);
                // Adds a blank line between one job's log and the next.
                mBatchResults += "<br/>";
            }

            // Clearing the processors means a second call returns at the count check.
            mCommandLineBatchProcessors.Clear();

            if (mShowResultsOfBatch)
            {
                BatchResultsForm form = new BatchResultsForm();
                form.SetTextBoxText(mBatchResults);
                form.Text = CamViewerStrings.CommandLineBatchResultsTitleCaption;
                // The dialog is modal, so the exit below waits until the results are closed.
                form.ShowDialog();
            }

            if (mExitApplicationAfterBatch)
            {
                // Runs when any job requested exitapp=true, closing the application once the batch
                // is done.
                Application.Exit();
            }
        }

        /// <summary>
        /// Turns each log message into one HTML line: errors in bold red, warnings in maroon,
        /// anything else as plain text.
        /// </summary>
        private void BatchProcessor_MessageLogged(object sender, MessageLoggedEventArgs e)
        {
            string message = string.Empty;
            switch(e.LogLevel)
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
            // Both branches give the same result: the message followed by <br/> is added to the
            // log.
            if (mBatchResults == string.Empty)
                mBatchResults = message + "<br/>";
            else
                mBatchResults += message + "<br/>";
        }

        /// <summary>
        /// Populates the imperial precision combo box.
        /// </summary>
        private void PopulateImperialPrecision()
        {
            // Offers the powers of two from 2 to 64 as denominators, with 16 selected by default.
            ComboBoxTool t = (ComboBoxTool)mToolbarsManager.Tools["Denominator"];
            // The list is cleared first, so calling this again does not duplicate entries.
            t.ValueList.ValueListItems.Clear();
            t.ValueList.ValueListItems.Add((int)0x2);
            t.ValueList.ValueListItems.Add((int)0x4);
            t.ValueList.ValueListItems.Add((int)0x8);
            t.ValueList.ValueListItems.Add((int)0x10);
            t.ValueList.ValueListItems.Add((int)0x20);
            t.ValueList.ValueListItems.Add((int)0x40);
            // The values are boxed ints, which DenominatorCombo_ToolValueChanged relies on when it
            // casts Value back to int.
            t.Value = 0x10;
        }

        /// <summary>
        /// Populates the value list from enum.
        /// </summary>
        /// <param name="valueList">The value list.</param>
        /// <param name="enumType">Type of the enum.</param>
        public static void PopulateValueListFromEnum(ValueList valueList, Type enumType)
        {
            // Clears the list, then adds every enum value with its localised display text, in
            // Enum.GetValues order.
            valueList.ValueListItems.Clear();
            foreach (object value in Enum.GetValues(enumType))
            {
                valueList.ValueListItems.Add(value, SystemStringHandler.GetLocalisedEnumValue(value));
            }
        }

        /// <summary>
        /// Loads the cam file at a specified location.
        /// </summary>
        /// <param name="filename"></param>
        public void LoadCamFile(string filename)
        {
            // After loading, an active 3D view is fitted and redrawn here. The 2D refresh and the
            // ribbon updates are done in CamControl_CamFileChanged.
            mCamContainerControl.CamControl.LoadCamFile(filename);
            if (mCamContainerControl.Is3DViewActive)
            {
                mCamContainerControl.FitToView();
                mCamContainerControl.Invalidate3DView();
            }
        }

        /// <summary>
        /// Asks the user for a file to load and loads it.
        /// </summary>
        public void LoadCamFile()
        {
            // CanUndo is used as the sign of unsaved edits. Answering No discards them and goes on
            // to the open dialog.
            if (mCamContainerControl.CamControl.CanUndo)
            {
                string prompt = CamViewerStrings.SaveChanges;
                if (MessageBox.Show(
                    this,
                    prompt,
                    CamViewerStrings.WarningCaption,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    // SaveFile replaces the undo manager only when it completes. If the user
                    // cancels its clash warning, CanUndo stays true and the load is abandoned.
                    SaveFile();
                    if (mCamContainerControl.CamControl.CanUndo)
                        return;
                }
            }
            // Cancelling the open dialog leaves the current piece loaded.
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.Filter = CamViewerStrings.LoadCamFilter;
            if (fileDialog.ShowDialog(this) == DialogResult.OK)
            {
                LoadCamFile(fileDialog.FileName);
            }
        }

        /// <summary>
        /// Updates the position of the desired length track bar from the loaded piece.
        /// </summary>
        private void UpdateDesiredLengthTrackbar()
        {
            // Precondition: a piece is loaded. PieceView is used without a null check; this is
            // reached only from UpdatedRibbonStatesFromControl, after its null test.
            PieceView pieceView = mCamContainerControl.CamControl.PieceView;

            // Scales the shown fraction of the piece to the track bar's range, whose MaxValue is
            // 100 in the designer. Example: a desired length of 1500 on a 6000 piece gives 0.25
            // and position 25; a desired length of 9000 gives 150, which is clamped to 100.
            float trackBarValue = pieceView.DesiredDisplayLength / (float)pieceView.PieceLength;
            int trackBarPosition = (int)(trackBarValue * mDesiredLengthTrackBar.MaxValue);
            trackBarPosition = MathHelper.Clamp(
                trackBarPosition,
                mDesiredLengthTrackBar.MinValue,
                mDesiredLengthTrackBar.MaxValue);

            mDesiredLengthTrackBar.Value = trackBarPosition;
        }

        /// <summary>
        /// Updateds the controlstates from ribbon.
        /// </summary>
        private void UpdatedControlStatesFromRibbon()
        {
            // Pushes the ribbon's display choices into the piece view, the opposite direction to
            // UpdatedRibbonStatesFromControl. CamFileChanged calls it first, so the ribbon
            // settings carry over to each newly loaded piece.
            PieceView pieceView = mCamContainerControl.CamControl.PieceView;

            if (pieceView != null)
            {
                // For flat sections the all-faces toggle is disabled and forced off.
                if (pieceView.ShapeType == ShapeType.FlatSection)
                {
                    mToolbarsManager.Tools["DisplayAllFaces"].SharedProps.Enabled = false;
                    pieceView.DisplayAllFaces = false;
                }
                else
                {
                    mToolbarsManager.Tools["DisplayAllFaces"].SharedProps.Enabled = true;
                    // For other shapes, the button and the view are both forced to true, so an
                    // unchecked all-faces button is checked again on every load.
                    pieceView.DisplayAllFaces = ((StateButtonTool)mToolbarsManager.Tools["DisplayAllFaces"]).Checked = true;
                }
                pieceView.FirstAngleProjection = ((StateButtonTool)mToolbarsManager.Tools["FirstAngleProjection"]).Checked;
                pieceView.DisplaySectionLines = ((StateButtonTool)mToolbarsManager.Tools["DisplaySectionLines"]).Checked;
                pieceView.DisplayLimits = ((StateButtonTool)mToolbarsManager.Tools["DisplayLimits"]).Checked;

                float coefficient;
                // EdgeLimit text that does not parse leaves the piece's coefficient as it was.
                if (float.TryParse(((TextBoxTool)mToolbarsManager.Tools["EdgeLimit"]).Text, out coefficient))
                {
                    pieceView.DistanceFromEdgeCoefficient = coefficient;
                }
            }

            // Snap states are pushed even when no piece is loaded, because UpdateSnapsFromRibbon
            // has its own null check.
            UpdateSnapsFromRibbon();
        }

        private void UpdateSnapsFromRibbon()
        {
            PieceView pieceView = mCamContainerControl.CamControl.PieceView;

            if (pieceView != null)
            {
                // Each of the nine snap buttons maps to one SnapFlags value. SnapAlongAxes is read
                // from the tools collection even though it is not placed in the ribbon's Snaps
                // group.
                pieceView.SnapsManager.SetSnapsState(SnapFlags.Vertex, ((StateButtonTool)mToolbarsManager.Tools["SnapVertex"]).Checked);
                pieceView.SnapsManager.SetSnapsState(SnapFlags.EdgeIntersection, ((StateButtonTool)mToolbarsManager.Tools["SnapEdgeIntersection"]).Checked);
                pieceView.SnapsManager.SetSnapsState(SnapFlags.EdgePerpendicular, ((StateButtonTool)mToolbarsManager.Tools["SnapEdgePerpendicular"]).Checked);
                pieceView.SnapsManager.SetSnapsState(SnapFlags.Edge, ((StateButtonTool)mToolbarsManager.Tools["SnapEdge"]).Checked);
                pieceView.SnapsManager.SetSnapsState(SnapFlags.MidPoint, ((StateButtonTool)mToolbarsManager.Tools["SnapMidPoint"]).Checked);
                pieceView.SnapsManager.SetSnapsState(SnapFlags.AlongAxes, ((StateButtonTool)mToolbarsManager.Tools["SnapAlongAxes"]).Checked);
                pieceView.SnapsManager.SetSnapsState(SnapFlags.Reference, ((StateButtonTool)mToolbarsManager.Tools["SnapReference"]).Checked);
                pieceView.SnapsManager.SetSnapsState(SnapFlags.End, ((StateButtonTool)mToolbarsManager.Tools["SnapEnd"]).Checked);
                pieceView.SnapsManager.SetSnapsState(SnapFlags.Hole, ((StateButtonTool)mToolbarsManager.Tools["SnapHole"]).Checked);
            }
        }

        /// <summary>
        /// Updateds the ribbon states from control.
        /// </summary>
        private void UpdatedRibbonStatesFromControl()
        {
            // Copies piece values into the ribbon. mUpdatingRibbonFromPiece stays true for the
            // whole block, so the value-changed handlers of the track bar, Length and EdgeLimit
            // ignore these writes.
            PieceView pieceView = mCamContainerControl.CamControl.PieceView;

            if (pieceView != null)
            {
                mUpdatingRibbonFromPiece = true;
                // Sets the track bar position from the piece's desired display length; the Length
                // text below is formatted in the control's current units.
                UpdateDesiredLengthTrackbar();

                ((TextBoxTool)mToolbarsManager.Tools["Length"]).Text = ((Length)pieceView.PieceLength).ToString(mCamContainerControl.CamControl);


                ((TextBoxTool)mToolbarsManager.Tools["EdgeLimit"]).Text = pieceView.DistanceFromEdgeCoefficient.ToString();

                ((StateButtonTool)mToolbarsManager.Tools["DisplayLimits"]).Checked = pieceView.DisplayLimits;
                ((StateButtonTool)mToolbarsManager.Tools["DisplaySectionLines"]).Checked = pieceView.DisplaySectionLines;
                ((StateButtonTool)mToolbarsManager.Tools["DisplayAllFaces"]).Checked = pieceView.DisplayAllFaces;
                ((StateButtonTool)mToolbarsManager.Tools["FirstAngleProjection"]).Checked = pieceView.FirstAngleProjection;

                mUpdatingRibbonFromPiece = false;
            }
        }

        private void UpdateUndoEnableStates()
        {
            // Undo and Redo follow the control's history. This runs after loads, after saves and
            // on every undo-state change.
            mToolbarsManager.Tools["Undo"].SharedProps.Enabled = mCamContainerControl.CamControl.CanUndo;
            mToolbarsManager.Tools["Redo"].SharedProps.Enabled = mCamContainerControl.CamControl.CanRedo;
        }

        /// <summary>
        /// Sizes each text box to the widest caption plus the standard combo box allowance, so all
        /// of them share one width. Example: captions measuring 40.7 and 62.3 pixels give (int)62.3
        /// = 62, plus the allowance. An empty sequence makes Max throw InvalidOperationException.
        /// </summary>
        private void AdjustTextBoxSizes(IEnumerable<TextBoxTool> textBoxes)
        {
            // The Graphics object, created from the form and disposed by the using block, measures
            // captions in the form's font.
            using (Graphics g = this.CreateGraphics())
            {
                List<SizeF> sizes = new List<SizeF>();
                foreach (TextBoxTool t in textBoxes)
                {
                    sizes.Add(g.MeasureString(t.SharedProps.Caption, this.Font));
                }
                int maxCaptionWidth = (int)sizes.Select(x => x.Width).Max();
                int width = maxCaptionWidth + Constants.UserInterface.DefaultComboBoxSize;
                foreach (TextBoxTool t in textBoxes)
                {
                    t.InstanceProps.Width = width;
                }
            }
        }

        /// <summary>
        /// Called when [units changed].
        /// </summary>
        private void OnUnitsChanged()
        {
            // Only the ribbon needs updating: re-reading the piece reformats the Length text in
            // the new units.
            UpdatedRibbonStatesFromControl();
        }

        /// <summary>
        /// Saves over the loaded file name. Precondition: a piece is loaded, since PieceView is
        /// used without a null check. ToolClick checks for a piece, and the other callers only get
        /// here when there are unsaved edits.
        /// </summary>
        private void SaveFile()
        {
            int numClashingHoles = mCamContainerControl.CamControl.PieceView.GetNumClashingHoles();
            // Clashing holes only trigger a warning. OK saves anyway; Cancel returns before
            // anything is written and leaves the undo history intact, which callers use to detect
            // the cancel.
            if (numClashingHoles > 0)
            {
                string prompt = string.Empty;
                if (numClashingHoles > 0)
                {
                    prompt += string.Format(CamViewerStrings.HolesWarning, numClashingHoles);
                }
                if (MessageBox.Show(this, prompt, CamViewerStrings.WarningCaption, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
                {
                    return;
                }
            }

            if (mCamContainerControl.CamControl.PieceView.Mode == DisplayMode.StruCad)
            {
                // Writes format version 30 unless the file came from an older version, which keeps
                // format 15. Example: an original at version 20 is saved as 15; one at 30 or above
                // is saved as 30.
                int version = 30;
                if (mCamContainerControl.CamControl.PieceView.OriginalPiece.Version < 30)
                {
                    version = 15;
                }
                mCamContainerControl.CamControl.PieceView.SavePiece(
                    mCamContainerControl.CamControl.LoadedFileName,
                    version);
            }
            else
            {
                // Pieces that are not in StruCad mode are written as DSTV with the ECT notch
                // variant.
                CamDstv.ParDstv.NotchVersion notchVersion = CamDstv.ParDstv.NotchVersion.ECT;
                mCamContainerControl.CamControl.PieceView.SavePieceAsDstv(
                    mCamContainerControl.CamControl.LoadedFileName,
                    notchVersion);
            }
            // After a completed save, the properties flag is cleared and a new undo manager
            // replaces the old one, so the unsaved-work checks in LoadCamFile and OnClose see a
            // clean piece.
            mCamContainerControl.CamPropertiesControl.PropertiesChanged = false;
            mCamContainerControl.CamControl.UndoManager = new UndoManager(
                mCamContainerControl.CamControl.PieceView);
            UpdateUndoEnableStates();
        }
        /// <summary>
        /// Builds the dialog filter from slices of one shared filter string, picks a writer from
        /// the chosen 1-based FilterIndex, and resets the undo history after saving. Precondition:
        /// a piece is loaded.
        /// </summary>
        private void SaveFileAs()
        {
            SaveFileDialog fileDialog = new SaveFileDialog();

            int filterCounter = 0;

            int caretPosition = 0;
            int mitreSeperatorIndex = 0;
            int mitreFilterIndex = 0;
            int cenyFilterIndex = 0;
            int debugSeperatorIndex = 0;
            int debugFilterIndex = 0;
            fileDialog.Filter = CamViewerStrings.SaveFilter;
            // Walks the filter string counting '|' separators. The 4th one ends the first two
            // filter pairs and the 8th ends the next two. Example: in
            // A|*.a|B|*.b|C|*.c|D|*.d|E|*.e, the 4th pipe follows *.b and the 8th follows *.d.
            foreach (char c in CamViewerStrings.SaveFilter)
            {
                if (c == '|')
                {
                    filterCounter++;
                    if (filterCounter == 4)
                    {
                        mitreSeperatorIndex = caretPosition;
                        mitreFilterIndex = caretPosition + 1;
                    }
                    else if(filterCounter == 8)
                    {
                        debugSeperatorIndex = caretPosition;
                        debugFilterIndex = caretPosition + 1;
                    }
                }
                
                caretPosition++;
            }
            int saveFilterLength = CamViewerStrings.SaveFilter.Length;

            // DSTV pieces get the pairs between the 4th and 8th pipes (C and D in the example).
            // Other pieces get the pairs before the 4th pipe (A and B), starting at
            // cenyFilterIndex, which stays 0.
            if (mCamContainerControl.CamControl.PieceView.Mode == DisplayMode.Dstv)
            {
                fileDialog.Filter = CamViewerStrings.SaveFilter.Substring(mitreFilterIndex, debugSeperatorIndex - mitreFilterIndex);
            }
            else
            {
                fileDialog.Filter = CamViewerStrings.SaveFilter.Substring(cenyFilterIndex, mitreSeperatorIndex - cenyFilterIndex);
                // Preselects the second entry for pieces older than version 30 and the first
                // otherwise, matching the version SaveFile would keep.
                if (mCamContainerControl.CamControl.PieceView.OriginalPiece.Version < 30)
                {
                    fileDialog.FilterIndex = 2;
                }
                else
                {
                    fileDialog.FilterIndex = 1;
                }
            }

            // In developer mode, everything after the 8th pipe is appended (E in the example).
            if(View3DControl.DeveloperMode)
                fileDialog.Filter += "|" + CamViewerStrings.SaveFilter.Substring(debugFilterIndex, saveFilterLength - debugFilterIndex);

            if (fileDialog.ShowDialog(this) == DialogResult.OK)
            {
                // The clash warning comes after the file name is chosen, and Cancel abandons the
                // save.
                int numClashingHoles = mCamContainerControl.CamControl.PieceView.GetNumClashingHoles();
                if (numClashingHoles > 0)
                {
                    string prompt = string.Empty;
                    if (numClashingHoles > 0)
                    {
                        prompt += string.Format(CamViewerStrings.HolesWarning, numClashingHoles);
                    }
                    if (MessageBox.Show(this, prompt, CamViewerStrings.WarningCaption, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
                    {
                        return;
                    }
                }

                // get Fenice parameter file if needed
                string filename = null;
                // FilterIndex 3 needs a machine parameter file; cancelling that prompt abandons
                // the save.
                if(fileDialog.FilterIndex == 3)
                {
                    DialogResult mpResult = PromptForFeniceMachineParameterFile(out filename);
                    if(mpResult == DialogResult.Cancel)
                        return;
                }

                // In StruCad mode, entry 2 writes version 15, entry 3 writes FENICE, and any other
                // entry writes version 30. In DSTV mode, entry 2 uses the StruCAMNotch variant,
                // entry 3 writes FENICE, and any other entry uses ECT.
                if (mCamContainerControl.CamControl.PieceView.Mode == DisplayMode.StruCad)
                {
                    if(fileDialog.FilterIndex == 2)
                        mCamContainerControl.CamControl.PieceView.SavePiece(fileDialog.FileName, 15);
                    else if (fileDialog.FilterIndex == 3)
                        mCamContainerControl.CamControl.PieceView.SavePieceAsFenice(fileDialog.FileName, filename);
                    else
                        mCamContainerControl.CamControl.PieceView.SavePiece(fileDialog.FileName, 30);
                }
                else
                {
                    if (fileDialog.FilterIndex == 2)
                        mCamContainerControl.CamControl.PieceView.SavePieceAsDstv(fileDialog.FileName, CamDstv.ParDstv.NotchVersion.StruCAMNotch);
                    else if (fileDialog.FilterIndex == 3)
                        mCamContainerControl.CamControl.PieceView.SavePieceAsFenice(fileDialog.FileName, filename);
                    else
                        mCamContainerControl.CamControl.PieceView.SavePieceAsDstv(fileDialog.FileName, CamDstv.ParDstv.NotchVersion.ECT);
                }
                // As in SaveFile, a completed save clears the dirty state and resets the undo
                // history.
                mCamContainerControl.CamPropertiesControl.PropertiesChanged = false;
                mCamContainerControl.CamControl.UndoManager = new UndoManager(
                    mCamContainerControl.CamControl.PieceView);
                UpdateUndoEnableStates();
            }
        }

        /// <summary>
        /// Shows an open dialog for the machine parameter file. filename stays null unless the user
        /// clicks OK, and the dialog result is returned so the caller can detect a cancel.
        /// </summary>
        public DialogResult PromptForFeniceMachineParameterFile(out string filename)
        {
            filename = null;
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.Filter = CamViewerStrings.FeniceMachineParameterFileFilter;
            fileDialog.Title = CamViewerStrings.FeniceMachineParameterFilePrompt;
            var result = fileDialog.ShowDialog(this);
            if(result == DialogResult.OK)
            {
                filename = fileDialog.FileName;
            }
            return result;
        }

        /// <summary>
        /// Enables the three rotation buttons according to section shape, and shapes not listed
        /// keep all three enabled. In limited mode nothing changes here, so the buttons stay as
        /// CheckLicense disabled them.
        /// </summary>
        private void UpdateRotationEnableStates()
        {
            if (!mLimitedVersion)
            {
                PieceView pieceView = mCamContainerControl.CamControl.PieceView;
                if (pieceView != null)
                {
                    bool memberAxis = true, flangePlane = true, webPlane = true;
                    // Example: a channel allows only web-plane rotation, a flat section disables
                    // only flange-plane rotation, and a right square angle disables all three.
                    switch (pieceView.ShapeType)
                    {
                        case ShapeType.AsymmetricBeamSection:
                        case ShapeType.TeeSection:
                            memberAxis = false;
                            webPlane = false;
                            break;
                        case ShapeType.RolledSteelChannels:
                        case ShapeType.ParallelFlangeChannels:
                            memberAxis = false;
                            flangePlane = false;
                            break;
                        case ShapeType.FlatSection:
                            flangePlane = false;
                            break;
                        case ShapeType.RightSquareAngle:
                            memberAxis = false;
                            flangePlane = false;
                            webPlane = false;
                            break;
                    }
                    mToolbarsManager.Tools["RotateAboutMemberAxis"].SharedProps.Enabled = memberAxis;
                    mToolbarsManager.Tools["RotateInFlangePlane"].SharedProps.Enabled = flangePlane;
                    mToolbarsManager.Tools["RotateInWebPlane"].SharedProps.Enabled = webPlane;
                }
            }
        }

        /// <summary>
        /// Splits the process arguments into unnamed arguments and named groups, skipping args[0],
        /// the executable. An argument starting with - opens a group, and later plain arguments
        /// join the most recent group. Example: file.cam -license KEY gives unnamed [file.cam] and
        /// {-license: [KEY]}. A group name given twice makes Dictionary.Add throw
        /// ArgumentException.
        /// </summary>
        private void GetCommandLineArguments(out List<string> namelessArguments, out Dictionary<string, List<string>> namedArguments)
        {
            string[] args = Environment.GetCommandLineArgs();
            namelessArguments = new List<string>();
            namedArguments = new Dictionary<string, List<string>>();

            string command = null;
            for (int i = 1; i < args.Length; i++ )
            {
                string arg = args[i];
                if (arg.StartsWith("-"))
                {
                    command = arg;
                    namedArguments.Add(arg, new List<string>());
                }
                else
                {
                    if (command != null)
                    {
                        namedArguments[command].Add(arg);
                    }
                    else
                    {
                        namelessArguments.Add(arg);
                    }
                }
            }
        }

        /// <summary>
        /// A key is valid in developer mode, or when it decrypts, with a passphrase that includes
        /// this machine's name, to a number that DateTime.FromBinary reads as a time at most 60
        /// seconds in the past. Example: a time 30 seconds ago passes; a time 90 seconds ago, or
        /// any future time, fails.
        /// </summary>
        private bool LicenseKeyValid(string licenseKey)
        {
            if(View3DControl.DeveloperMode)
                return true;

            // A null or empty key fails without any decryption attempt.
            if (!string.IsNullOrEmpty(licenseKey))
            {
                bool decryptedSuccessfully;
                string input = Encryption.SymmetricDecryptString(
                    licenseKey,
                    "LICENSE_PASSPHRASE_PLACEHOLDER" + Environment.MachineName,
                    Constants.StruWalkerLicensing.DefaultNumberOfHashes,
                    out decryptedSuccessfully);

                if (decryptedSuccessfully)
                {
                    long decodedInt;
                    // Decrypted text that does not parse as a long fails validation.
                    if (long.TryParse(input, out decodedInt))
                    {
                        DateTime decodedDateTime = DateTime.FromBinary(decodedInt);
                        TimeSpan timeDifference = DateTime.UtcNow.Subtract(decodedDateTime);
                        // The lower bound rejects times ahead of the current UTC time, and the
                        // upper bound limits a key to a 60-second window.
                        if (timeDifference < TimeSpan.FromSeconds(60)
                            && timeDifference >= TimeSpan.Zero)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Called when [close].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.FormClosingEventArgs" /> instance containing the event data.</param>
        private void OnClose(object sender, FormClosingEventArgs e)
        {
            // Asks whether to save when either the undo history or the properties panel reports
            // changes. Yes saves, and the form stays open only if that save was cancelled at the
            // clash warning. No closes without saving. Cancel keeps the form open.
            bool cancel = false;
            if (mCamContainerControl.CamControl.CanUndo
                || mCamContainerControl.CamPropertiesControl.PropertiesChanged)
            {
                string prompt = CamViewerStrings.SaveChanges;
                DialogResult result = MessageBox.Show(
                    this,
                    prompt,
                    CamViewerStrings.WarningCaption,
                    MessageBoxButtons.YesNoCancel,
                    MessageBoxIcon.Warning);

                if (result == DialogResult.Cancel)
                {
                    cancel = true;
                }
                else if (result == DialogResult.Yes)
                {
                    SaveFile();
                    // Reading the dirty state again after SaveFile shows whether the save was
                    // cancelled.
                    cancel = mCamContainerControl.CamControl.CanUndo
                        || mCamContainerControl.CamPropertiesControl.PropertiesChanged;
                }
            }

            e.Cancel = cancel; 

            // An MDI shell is told the outcome through PreventClose, so it can stop its own close
            // while this form stays open.
            if (MdiParent is IStruCNCShellInterface)
            {
                IStruCNCShellInterface shellForm = MdiParent as IStruCNCShellInterface;
                if(shellForm != null)
                    shellForm.PreventClose = cancel;
            }
        }

        /// <summary>
        /// Sets the status text.
        /// </summary>
        /// <param name="status">The status.</param>
        public void SetStatusText(string status)
        {
            // Writes to the first status panel only; if there are no panels, the text is dropped.
            if (mStatusBar.Panels.Count != 0)
            {
                mStatusBar.Panels[0].Text = status;
            }
        }

        /// <summary>
        /// Checks the license and restricts the available tools when it is not valid.
        /// </summary>
        protected void CheckLicense(string licenseKey)
        {
            // A -license argument with exactly one value replaces the key passed to the
            // constructor. If the argument has zero or several values, the passed key is used.
            List<string> namelessArguments; Dictionary<string, List<string>> namedArguments;
            GetCommandLineArguments(out namelessArguments, out namedArguments);

            List<string> licenseArguments;
            if (namedArguments.TryGetValue("-license", out licenseArguments))
            {
                if (licenseArguments.Count == 1)
                {
                    licenseKey = licenseArguments[0];
                }
            }

            // On failure the form switches to limited mode. Each tool not in LimitedVersionTools
            // is disabled, and its tooltip becomes its caption followed by the restricted note in
            // brackets; then the container applies its own limits.
            if (!LicenseKeyValid(licenseKey))
            {
                mLimitedVersion = true;
                foreach (ToolBase t in mToolbarsManager.Tools)
                {
                    if (!LimitedVersionTools.Contains(t.Key))
                    {
                        t.SharedProps.Enabled = false;
                        t.SharedProps.ToolTipText = string.Format("{0} ({1})", t.CaptionResolved, CamViewerStrings.RestrictedToViewingTooltipCaption);
                    }
                }
                mCamContainerControl.ApplyLimitedVersionChanges();
            }
        }

        /// <summary>
        /// Fills an about box with this assembly's name, version and file write time, followed by
        /// one row per referenced assembly, sorted by name.
        /// </summary>
        private void About()
        {
            using(var aboutForm = new AboutForm(this))
            {
                aboutForm.TitleText = CamViewerStrings.AboutStruCNCCaption;
                aboutForm.ApplicationNameText = CamViewerStrings.StruCNCEvolutionApplicationCaption;

                Assembly assembly = Assembly.GetExecutingAssembly();

                var appVersion = assembly.GetName().Version;
                var buildDate = File.GetLastWriteTime(assembly.Location).ToString();

                aboutForm.AddDetailsData(assembly.GetName().Name, appVersion.ToString() + "     " + buildDate);

                var assemblyArray = Assembly.GetExecutingAssembly().GetReferencedAssemblies().OrderBy(asm => asm.Name);
                foreach (var assemblyName in assemblyArray)
                {
                    string localBuildDate = string.Empty;
                    // A referenced assembly that fails to load still gets a row, with an empty
                    // time, because the catch discards the failure.
                    try
                    {
                        var loadedAssembly = Assembly.Load(assemblyName.Name);
                        localBuildDate = File.GetLastWriteTime(loadedAssembly.Location).ToString();
                    }
                    catch { }
                    aboutForm.AddDetailsData(assemblyName.Name, assemblyName.Version.ToString() + "     " + localBuildDate);
                }
                aboutForm.ShowDialog();
            }
        }

        /// <summary>
        /// Prints the given cam files without showing the print set up dialog or cam control form.
        /// </summary>
        /// <param name="camFiles">The cam files.</param>
        public void BatchPrintCamFiles(List<string> camFiles)
        {
            // The printer is chosen once and reused for every file. Missing files and files that
            // fail to load are skipped, and the last file printed stays loaded in the form.
            PrintDialog pd = new PrintDialog();
            // The dialog works on this document's settings; the printer settings chosen there are
            // passed to QuickPrint for each file.
            pd.Document = new CamPrintDocument(null);
            // Uses the extended print dialog.
            pd.UseEXDialog = true;

            if (pd.ShowDialog() == DialogResult.OK)
            {
                foreach (string file in camFiles)
                {
                    if (!File.Exists(file))
                        continue;

                    // Loading also fits and redraws the 3D view when it is active.
                    LoadCamFile(file);
                    if (mCamContainerControl.CamControl.LoadedFileName != file)
                        continue;

                    mCamContainerControl.CamControl.QuickPrint(pd.PrinterSettings);
                }
            }
        }



        /// <summary>
        /// Handles the ToolClick event of the mToolbarsManager control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Infragistics.Win.UltraWinToolbars.ToolClickEventArgs"/> instance containing the event data.</param>
        private void ToolbarsManager_ToolClick(object sender, ToolClickEventArgs e)
        {
            // Ignores clicks while CamControl_UserToolChanged is moving the option-set selection,
            // so that update cannot select a second user tool.
            if (mToolChanging)
                return;

            // Dispatches by tool key. Print, view and selection tools run with or without a piece;
            // editing tools, display toggles, saving and transforms act only when a piece is
            // loaded.
            switch (e.Tool.Key)
            {
                case "Print":
                    mCamContainerControl.CamControl.Print();
                    break;

                case "QuickPrint":
                    mCamContainerControl.CamControl.QuickPrint();
                    break;

                case "PrintPreview":
                    mCamContainerControl.CamControl.PrintPreview();
                    break;
                // Fits both the 2D control and the container's 3D view.
                case "FitView":
                    mCamContainerControl.CamControl.FitView();
                    mCamContainerControl.FitToView();
                    break;
                case "Select":
                    mCamContainerControl.CamControl.SelectUserTool(new SelectionTool());
                    break;
                case "CrossSelect":
                    mCamContainerControl.CamControl.SelectUserTool(
                        new SelectionWindowTool(View2DControl.PickType.Cross));
                    break;
                case "WindowSelect":
                    mCamContainerControl.CamControl.SelectUserTool(
                        new SelectionWindowTool(View2DControl.PickType.Window));
                    break;
                // Pan, Zoom and WindowZoom also tell the container which navigation mode is
                // active.
                case "Pan":
                    mCamContainerControl.CamControl.SelectUserTool(new PanTool());
                    mCamContainerControl.MoveToolEnabled = true;
                    break;
                case "Zoom":
                    mCamContainerControl.CamControl.SelectUserTool(new ZoomTool());
                    mCamContainerControl.ZoomToolEnabled = true;
                    break;
                case "WindowZoom":
                    mCamContainerControl.CamControl.SelectUserTool(new WindowInTool());
                    mCamContainerControl.EnableZoomToWindow();
                    break;
                case "MoveTool":
                    if (mCamContainerControl.CamControl.PieceView != null)
                    {
                        mCamContainerControl.CamControl.SelectUserTool(new MoveTool());
                    }
                    break;
                case "MoveRelative":
                    if (mCamContainerControl.CamControl.PieceView != null)
                    {
                        mCamContainerControl.CamControl.SelectUserTool(new MoveRelativeTool());
                    }
                    break;
                // Measure also turns on the container's measure mode, which starts off in the
                // designer.
                case "MeasureTool":
                    if (mCamContainerControl.CamControl.PieceView != null)
                    {
                        mCamContainerControl.CamControl.SelectUserTool(new MeasureTool());
                        mCamContainerControl.MeasureToolEnabled = true;
                    }
                    break;
                case "ChopExtend":
                    if (mCamContainerControl.CamControl.PieceView != null)
                    {
                        mCamContainerControl.CamControl.SelectUserTool(new ChopExtendTool());
                    }
                    break;
                case "ScribeLine":
                    if (mCamContainerControl.CamControl.PieceView != null)
                    {
                        mCamContainerControl.CamControl.SelectUserTool(new ScribeLineTool());
                    }
                    break;
                case "Imperial":
                    // Checked gives the state after the click, and unchecked means metric. The
                    // caption follows the state, and the denominator combo is enabled only for
                    // imperial units.
                    if (((StateButtonTool)e.Tool).Checked == false)
                    {
                        mCamContainerControl.Units = UnitsOfMeasurement.Millimetres;
                        e.Tool.SharedProps.Caption = StruCadSystemStrings.MetricCaption;

                    }
                    else
                    {
                        mCamContainerControl.Units = UnitsOfMeasurement.Imperial;
                        e.Tool.SharedProps.Caption = StruCadSystemStrings.ImperialCaption;
                    }
                    ((ComboBoxTool)mToolbarsManager.Tools["Denominator"]).SharedProps.Enabled = ((StateButtonTool)e.Tool).Checked;
                    // Reformats the ribbon lengths in the new units.
                    OnUnitsChanged();
                    break;
                // Baseline and DisplayLimits only trigger a redraw. Section lines and all faces
                // change the layout, so they refresh it and refit the view. First-angle projection
                // refreshes the layout without refitting.
                case "Baseline":
                    if (mCamContainerControl.CamControl.PieceView != null)
                    {
                        mCamContainerControl.CamControl.PieceView.Baseline = ((StateButtonTool)e.Tool).Checked;
                        mCamContainerControl.CamControl.Invalidate();
                    }
                    break;
                case "DisplayLimits":
                    if (mCamContainerControl.CamControl.PieceView != null)
                    {
                        mCamContainerControl.CamControl.PieceView.DisplayLimits = ((StateButtonTool)e.Tool).Checked;
                        mCamContainerControl.CamControl.Invalidate();
                    }
                    break;
                case "DisplaySectionLines":
                    if (mCamContainerControl.CamControl.PieceView != null)
                    {
                        mCamContainerControl.CamControl.PieceView.DisplaySectionLines = ((StateButtonTool)e.Tool).Checked;
                        mCamContainerControl.CamControl.PieceView.RefreshLayout();
                        mCamContainerControl.CamControl.FitView();
                        mCamContainerControl.CamControl.Invalidate();
                    }
                    break;
                case "DisplayAllFaces":
                    if (mCamContainerControl.CamControl.PieceView != null)
                    {
                        mCamContainerControl.CamControl.PieceView.DisplayAllFaces = ((StateButtonTool)e.Tool).Checked;
                        mCamContainerControl.CamControl.PieceView.RefreshLayout();
                        mCamContainerControl.CamControl.FitView();
                        mCamContainerControl.CamControl.Invalidate();
                    }
                    break;
                case "FirstAngleProjection":
                    if (mCamContainerControl.CamControl.PieceView != null)
                    {
                        mCamContainerControl.CamControl.PieceView.FirstAngleProjection = ((StateButtonTool)e.Tool).Checked;
                        mCamContainerControl.CamControl.PieceView.RefreshLayout();
                        mCamContainerControl.CamControl.Invalidate();
                    }
                    break;
                // Opens the interactive batch dialog, which is separate from the command-line
                // batch jobs.
                case "BatchProcess":
                    BatchProcessForm form = new BatchProcessForm();
                    form.ShowDialog();
                    break;
                // NewFile has no action.
                case "NewFile":
                    break;
                case "SaveFile":
                    if (mCamContainerControl.CamControl.PieceView != null)
                    {
                        SaveFile();
                    }
                    break;
                case "SaveFileAs":
                    if (mCamContainerControl.CamControl.PieceView != null)
                    {
                        SaveFileAs();
                    }
                    break;
                // LoadCamFile handles its own unsaved-changes prompt.
                case "LoadFile":
                    LoadCamFile();
                    break;
                // Undo and Redo go through the container rather than directly to CamControl.
                case "Undo":
                    mCamContainerControl.Undo();
                    break;
                case "Redo":
                    mCamContainerControl.Redo();
                    break;
                case "RotateAboutMemberAxis":
                    if (mCamContainerControl.CamControl.PieceView != null)
                    {
                        mCamContainerControl.CamControl.RotateAboutMemberAxis();
                    }
                    break;
                case "RotateInFlangePlane":
                    if (mCamContainerControl.CamControl.PieceView != null)
                    {
                        mCamContainerControl.CamControl.RotateInFlangePlane();
                    }
                    break;
                case "RotateInWebPlane":
                    if (mCamContainerControl.CamControl.PieceView != null)
                    {
                        mCamContainerControl.CamControl.RotateInWebPlane();
                    }
                    break;
                case "MirrorHorizontal":
                    if (mCamContainerControl.CamControl.PieceView != null)
                    {
                        mCamContainerControl.CamControl.MirrorHorizontal();
                    }
                    break;
                // Any snap toggle re-reads all nine snap buttons into the piece.
                case "SnapVertex":
                case "SnapEdgeIntersection":
                case "SnapEdgePerpendicular":
                case "SnapEdge":
                case "SnapMidPoint":
                case "SnapAlongAxes":
                case "SnapReference":
                case "SnapEnd":
                case "SnapHole":
                    UpdateSnapsFromRibbon();
                    break;

                case "AddHole":
                    // The static UseNewHoleEditTool switch is true, so AddHole selects the hole
                    // edit tool. Both hole tools map back to the AddHole button in
                    // CamControl_UserToolChanged.
                    if (CamForm.UseNewHoleEditTool)
                    {
                        if (mCamContainerControl.CamControl.PieceView != null)
                        {
                            mCamContainerControl.CamControl.SelectUserTool(new HoleEditTool());
                        }
                    }
                    else
                    {
                        if (mCamContainerControl.CamControl.PieceView != null)
                        {
                            mCamContainerControl.CamControl.SelectUserTool(new AddHoleTool());
                        }
                    }
                    break;
                case "CopeEdit":
                    if (mCamContainerControl.CamControl.PieceView != null)
                    {
                        mCamContainerControl.CamControl.SelectUserTool(new CopeEditTool());
                    }
                    break;
                case "Version":
                    About();
                    break;
                case "Rotate":
                    if (mCamContainerControl.CamControl.PieceView != null)
                    {
                        // The container's rotate mode is switched on before the tool is selected.
                        mCamContainerControl.RotateToolEnabled = true;
                        mCamContainerControl.CamControl.SelectUserTool(new RotateTool());
                    }
                    break;
                // Opens the options dialog modally.
                case "Options":
                    StruWalkerOptionsForm form2 = new StruWalkerOptionsForm();
                    form2.ShowDialog();
                    break;
            }
        }

        /// <summary>
        /// Handles the CamFileChanged event of the mCamContainerControl locatedControl.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void CamControl_CamFileChanged(object sender, EventArgs e)
        {
            // Runs after the control's file changes, in this order: update the grid and title,
            // push the ribbon settings into the new piece and lay it out again, then read the
            // piece values back into the ribbon and refresh every enable state.
            var cc = mCamContainerControl;
            var camControl = cc.CamControl;
            PieceView pieceView = camControl.PieceView;
            bool pieceViewNotNull = pieceView != null;
            // The holes grid is editable only in the 2D view with a piece loaded.
            cc.HolesViewControl.SetGridEditability(!cc.Is3DViewActive & pieceViewNotNull);
            
            // The title shows the application caption and the loaded file name without its folder.
            Text = string.Format("{0} [{1}]", CamViewerStrings.StruCNCApplicationCaption, Path.GetFileName(camControl.LoadedFileName));
            
            if (pieceViewNotNull)
            {
                // Ribbon settings are applied before the layout refresh, so the first drawing
                // already uses them.
                UpdatedControlStatesFromRibbon();

                pieceView.RefreshLayout();
                camControl.FitView();
                camControl.Invalidate2DAndFlagSolidsForRegeneration();
            }
            
            // The ribbon is then refilled from the piece, including its length and edge limit.
            // With no piece, UpdatedRibbonStatesFromControl changes nothing.
            UpdatedRibbonStatesFromControl();
            UpdateRotationEnableStates();

            // Enables the start-up tools; in limited mode only those also in LimitedVersionTools
            // are enabled.
            foreach (string t in StartUpDisabledTools)
            {
                if(!mLimitedVersion || LimitedVersionTools.Contains(t))
                    mToolbarsManager.Tools[t].SharedProps.Enabled = true;
            }
            UpdateUndoEnableStates();

            // AddCut follows the control's ShouldCutToolsBeEnabled after every load, feature
            // deletion and undo-state change.
            SetAddCutToolsEnability();
        }

        private void CamControl_FeatureDeleted(object sender, FeatureEventArgs e)
        {
            SetAddCutToolsEnability();
        }

        /// <summary>
        /// Handles the UndoStateChanged event of the mCamContainerControl locatedControl.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void CamControl_UndoStateChanged(object sender, EventArgs e)
        {
            UpdateUndoEnableStates();
            SetAddCutToolsEnability();
        }

        private void SetAddCutToolsEnability()
        {
            UpdateToolButtonEnability(mToolbarsManager.Tools["AddCut"], mCamContainerControl.CamControl.ShouldCutToolsBeEnabled);
        }

        /// <summary>
        /// Called with whether the 2D view has focus. The control decides which cut and edit tools
        /// may be on, the measure tool follows the 2D focus, and every result still passes the
        /// version check.
        /// </summary>
        internal void UpdateToolButtonsEnability(bool focusOn2D)
        {
            bool ifCutThenEnable;
            bool ifEditThenEnable;
            mCamContainerControl.CamControl.ShouldEdittingToolsBeOn(focusOn2D, out ifCutThenEnable, out ifEditThenEnable);
            
            UpdateToolButtonEnability(mToolbarsManager.Tools["AddCut"], ifCutThenEnable);
            UpdateToolButtonEnability(mToolbarsManager.Tools["MoveTool"], ifEditThenEnable);
            UpdateToolButtonEnability(mToolbarsManager.Tools["MoveRelative"], ifEditThenEnable);
            UpdateToolButtonEnability(mToolbarsManager.Tools["ChopExtend"], ifEditThenEnable);
            UpdateToolButtonEnability(mToolbarsManager.Tools["ScribeLine"], ifEditThenEnable);
            UpdateToolButtonEnability(mToolbarsManager.Tools["ScribeShape"], ifEditThenEnable);
            UpdateToolButtonEnability(mToolbarsManager.Tools["AddHole"], ifEditThenEnable);
            UpdateToolButtonEnability(mToolbarsManager.Tools["CopeEdit"], ifEditThenEnable);
            UpdateToolButtonEnability(mToolbarsManager.Tools["MeasureTool"], focusOn2D);
        }

        private void UpdateToolButtonEnability(ToolBase tool, bool shouldBeEnabled)
        {
            // Enabling needs both the caller's condition and version permission. Example: in
            // limited mode, MoveTool stays disabled even when shouldBeEnabled is true, because it
            // is not in LimitedVersionTools.
            tool.SharedProps.Enabled = shouldBeEnabled && ToolValidForVersion(tool.Key);
        }

        private bool ToolValidForVersion(string toolKey)
        {
            // The full version allows every tool; the limited version allows only the listed keys.
            return !mLimitedVersion || LimitedVersionTools.Contains(toolKey);
        }

        /// <summary>
        /// Handles the UserToolChanged event of the mCamContainerControl locatedControl.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="UserToolChangedEventArgs"/> instance containing the event data.</param>
        private void CamControl_UserToolChanged(object sender, UserToolChangedEventArgs e)
        {
            // Keeps the ribbon in step when the control's active tool changes: the tool's type is
            // mapped to its button key, and that button is selected in the UserTools option set.
            OptionSet o = mToolbarsManager.OptionSets["UserTools"];

            string toolId;
            if (e.NewUserTool is MoveTool)
            {
                toolId = "MoveTool";
            }
            else if (e.NewUserTool is MoveRelativeTool)
            {
                toolId = "MoveRelative";
            }
            else if (e.NewUserTool is SelectionTool)
            {
                toolId = "Select";
            }
            else if (e.NewUserTool is SelectionWindowTool)
            {
                if (((SelectionWindowTool)e.NewUserTool).PickType == View2DControl.PickType.Cross)
                    toolId = "CrossSelect";
                else
                    toolId = "WindowSelect";
            }
            else if (e.NewUserTool is PanTool)
            {
                toolId = "Pan";
            }
            else if (e.NewUserTool is ZoomTool)
            {
                toolId = "Zoom";
            }
            else if (e.NewUserTool is WindowInTool)
            {
                toolId = "WindowZoom";
            }
            else if (e.NewUserTool is MeasureTool)
            {
                toolId = "MeasureTool";
            }
            else if (e.NewUserTool is ChopExtendTool)
            {
                toolId = "ChopExtend";
            }
            else if (e.NewUserTool is ScribeLineTool)
            {
                toolId = "ScribeLine";
            }
            else if (e.NewUserTool is ScribeShapeTool)
            {
                // Scribe shapes come from the gallery, which has no button in the option set, so
                // the empty key means the selected button is unchecked instead.
                toolId = string.Empty;
            }
            else if (e.NewUserTool is AddHoleTool)
            {
                toolId = "AddHole";
            }
            else if (e.NewUserTool is HoleEditTool)
            {
                // Both hole tools select the same AddHole button.
                toolId = "AddHole";
            }
            else if (e.NewUserTool is CopeEditTool)
            {
                toolId = "CopeEdit";
            }
            else if (e.NewUserTool is RotateTool)
            {
                toolId = "Rotate";
            }
            else
            {
                // Every user tool type must appear in this chain; a tool without a mapping makes
                // this handler throw.
                throw new Exception("Unrecognised user tool");
            }

            // Held true around the ribbon update, so ToolbarsManager_ToolClick ignores any click
            // it causes.
            mToolChanging = true;
            if (toolId != string.Empty)
            {
                ((PopupGalleryTool)mToolbarsManager.Tools["ScribeShape"]).SelectedItem = null;
                ((PopupGalleryTool)mToolbarsManager.Tools["AddCut"]).SelectedItem = null;
                // Gallery selections are cleared first, so neither gallery shows a shape or cut
                // while a button tool is active.
                o.SelectedTool = (Infragistics.Win.UltraWinToolbars.StateButtonTool)o.Tools[toolId];
            }
            else
            {
                if (o.SelectedTool != null)
                {
                    o.SelectedTool.Checked = false;
                }
            }
            mToolChanging = false;
        }

        /// <summary>
        /// Handles the ValueChanged event of the mDesiredLengthTrackBar control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void DesiredLengthTrackBar_ValueChanged(object sender, EventArgs e)
        {
            // Ignored while the ribbon is being filled from the piece.
            if (mUpdatingRibbonFromPiece)
                return;

            bool choppingExtending = false;
            if (mCamContainerControl.CamControl.ActiveUserTool != null)
            {
                choppingExtending = mCamContainerControl.CamControl.ActiveUserTool is ChopExtendTool;
            }

            // While chop/extend is active, a stop message is shown and the new track bar position
            // is not applied to the piece.
            if (choppingExtending)
            {
                MessageBox.Show(CamViewerStrings.ChopExtendDisplayLengthDisabledCaption,
                                CamViewerStrings.ChopExtendDisplayLengthDisabledTitleCaption,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Stop);
            }
            else
            {
                RefreshDesiredSectionLengthAndRefreshView();
            }
        }

        /// <summary>
        /// Refreshes the desired section length and refresh view.
        /// </summary>
        public void RefreshDesiredSectionLengthAndRefreshView()
        {
            // Converts the track bar position back to a length: the position divided by MaxValue,
            // times the piece length. Example: 25 of 100 on a 6000 piece asks for 1500. With no
            // piece, it returns before the fraction is used.
            float trackBarFraction = (float)mDesiredLengthTrackBar.Value / (float)mDesiredLengthTrackBar.MaxValue;
            PieceView pieceView = mCamContainerControl.CamControl.PieceView;
            if (pieceView == null) return;

            float pieceLength = (float)pieceView.PieceLength;
            pieceView.UpdateDesiredSectionLength(pieceLength * trackBarFraction);
            // Refits the 2D view to the new display length.
            mCamContainerControl.CamControl.FitView();
        }

        /// <summary>
        /// Handles the ToolValueChanged event of the Denominator combo box.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Infragistics.Win.UltraWinToolbars.ToolEventArgs" /> instance containing the event data.</param>
        private void DenominatorCombo_ToolValueChanged(object sender, ToolEventArgs e)
        {
            // The combo holds boxed ints, so the cast succeeds. The value becomes the container's
            // imperial precision, and the ribbon is refreshed to reformat lengths.
            ComboBoxTool comboBoxTool = (ComboBoxTool)e.Tool;
            int denominator = (int)comboBoxTool.Value;
            mCamContainerControl.ImperialPrecision = denominator;

            OnUnitsChanged();
        }

        /// <summary>
        /// Handles the ToolValueChanged event of the Length text box.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Infragistics.Win.UltraWinToolbars.ToolEventArgs" /> instance containing the event data.</param>
        private void LengthTextBox_ToolValueChanged(object sender, ToolEventArgs e)
        {
            // Ignored while the ribbon is being filled from the piece; otherwise the piece length
            // would be set again from its own formatted value.
            if (mUpdatingRibbonFromPiece)
                return;

            Length newLength;
            TextBoxTool textBox = (TextBoxTool)sender;
            // Parses the text in the current units through the control, then converts it to
            // millimetres. Text that does not parse, or having no piece, leaves the piece
            // unchanged.
            if (Length.TryParse(textBox.Text, mCamContainerControl.CamControl, out newLength)
                && mCamContainerControl.CamControl.PieceView != null)
            {
                mCamContainerControl.CamControl.PieceView.SetPieceLength((float)newLength.Millimeters, true);

                // Redraws the 2D view and flags the solids for regeneration, since the piece
                // geometry changed.
                mCamContainerControl.CamControl.Invalidate2DAndFlagSolidsForRegeneration();
            }
        }

        private void EdgeLimit_ToolValueChanged(object sender, ToolEventArgs e)
        {
            if (mUpdatingRibbonFromPiece)
                return;

            float newValue;
            TextBoxTool textBox = (TextBoxTool)sender;
            // Parsed as a float in the current culture, and text that does not parse is ignored.
            // The holes grid is updated as well as the drawing.
            if (float.TryParse(textBox.Text, out newValue)
                && mCamContainerControl.CamControl.PieceView != null)
            {
                mCamContainerControl.CamControl.PieceView.DistanceFromEdgeCoefficient = newValue;
                mCamContainerControl.HolesViewControl.UpdateGrid();
                mCamContainerControl.CamControl.Invalidate();
            }
        }
        
        /// <summary>
        /// Attached only to the ScribeShape gallery. Each item key picks a scribe shape tool, and
        /// an unknown key selects nothing.
        /// </summary>
        private void CamForm_GalleryToolItemClick(object sender, GalleryToolItemEventArgs e)
        {
            UserTool ut = null;
            switch (e.Item.Key)
            {
                case "Rectangle":
                    ut = new ScribeShapeTool(ScribeShape.Rectangle);
                    break;
                case "FourCorners":
                    ut = new ScribeShapeTool(ScribeShape.FourCorners);
                    break;
                case "SingleCorner":
                    ut = new ScribeShapeTool(ScribeShape.SingleCorner);
                    break;
                case "DiagonalCorners":
                    ut = new ScribeShapeTool(ScribeShape.DiagonalCorners);
                    break;
            }

            if (ut != null)
            {
                mCamContainerControl.CamControl.SelectUserTool(ut);
            }
        }

        /// <summary>
        /// Runs the command-line batch jobs first, which may exit the application. When the form is
        /// hosted in a shell, LoadFile is hidden and the ribbon takes the shell's display and unit
        /// settings.
        /// </summary>
        private void CamForm_Shown(object sender, EventArgs e)
        {
            RunCommandLineBatchProcessors();

            IStruCNCShellInterface shellForm = ShellForm as IStruCNCShellInterface;
            if (shellForm != null)
            {
                mToolbarsManager.Tools["LoadFile"].SharedProps.Visible = false;

                // Disable tool click event handling while setting initial states
                mToolbarsManager.ToolClick -= ToolbarsManager_ToolClick;

                ((StateButtonTool)mToolbarsManager.Tools["DisplayAllFaces"]).Checked = shellForm.DisplayAllFaces;
                ((StateButtonTool)mToolbarsManager.Tools["DisplayLimits"]).Checked = shellForm.DisplayLimits;
                ((StateButtonTool)mToolbarsManager.Tools["DisplaySectionLines"]).Checked = shellForm.DisplaySectionLines;
                ((StateButtonTool)mToolbarsManager.Tools["FirstAngleProjection"]).Checked = shellForm.FirstAngleProjection;


                // Enable tool click event handling
                mToolbarsManager.ToolClick += ToolbarsManager_ToolClick;


                ((StateButtonTool)mToolbarsManager.Tools["Imperial"]).Checked = shellForm.Units == UnitsOfMeasurement.Imperial;
                // The caption follows the Imperial state, as it does in ToolbarsManager_ToolClick.
                if (((StateButtonTool)mToolbarsManager.Tools["Imperial"]).Checked)
                {
                    mToolbarsManager.Tools["Imperial"].SharedProps.Caption = StruCadSystemStrings.ImperialCaption;
                }
                else
                {
                    mToolbarsManager.Tools["Imperial"].SharedProps.Caption = StruCadSystemStrings.MetricCaption;
                }
                ComboBoxTool cbImperial = (ComboBoxTool)mToolbarsManager.Tools["Denominator"];
                // Denominator is enabled only for imperial units and takes the shell's precision.
                cbImperial.SharedProps.Enabled = shellForm.Units == UnitsOfMeasurement.Imperial;
                cbImperial.Value = shellForm.ImperialPrecision;
            }
        }

    }
}
