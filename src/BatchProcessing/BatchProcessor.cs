/*
 * Converts a batch of steel-piece files (CAM, DSTV or FENICE) into output files by loading each
 * one as a PieceView, running every configured BatchOperation on it in list order and saving it in
 * the chosen format. ResolveOutputFiles first builds two lists, parallel by index to the inputs,
 * of output names and output types from OutputPath, OutputFilenamePrefix and OutputFileType.
 * ProcessFiles then walks the inputs by that index. Progress, warnings and errors go through
 * LogMessage, which feeds the MessageLogged event. The static GetValue and SetValue read or write
 * one named parameter of a hole, scribe, cut or piece as a boxed object.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using TALLENEX.Applications.Cam.Properties;
using TALLENEX.CamDstv;
using TALLENEX.Shared.Geometry;
using TALLENEX.Shared.StruCad;
using TALLENEX.Shared.Utility;
namespace TALLENEX.Applications.Cam.BatchProcessing {

  /// <summary>
  /// Carries one log entry to MessageLogged subscribers, with its severity and its already
  /// formatted text.
  /// </summary>
  public class MessageLoggedEventArgs : EventArgs {
    public MessageLoggedEventArgs(BatchProcessor.LogLevel logLevel, string message) {
      Message = message;
      LogLevel = logLevel;
    }
    public BatchProcessor.LogLevel LogLevel { get; set; }
    public string Message { get; set; }
  }

  /// <summary>
  /// Holds the output settings and operation list shared by ResolveOutputFiles and ProcessFiles, so
  /// these must be set before either is called.
  /// </summary>
  public class BatchProcessor {

    public enum LogLevel {
      Information,
      Warning,
      Error,
    }

    /// <summary>
    /// Invalid is the unset state and makes ResolveOutputFiles throw. MatchInputFile picks each
    /// output's format from its input extension. The other values force one format for every file
    /// and change extensions to suit.
    /// </summary>
    public enum FileOutputType {
      Invalid,
      MatchInputFile,
      DSTV,
      CAM,
      FENICE,
    }

    private string mOutputFilenamePrefix;
    private string mOutputPath;
    private StreamWriter mLogStream = null;
    /// <summary>
    /// Applied in list order to each loaded piece, so a later operation sees the changes made by an
    /// earlier one.
    /// </summary>
    private List<BatchOperation> mBatchOperations = new List<BatchOperation>();
    private FileOutputType mOutputFileType = FileOutputType.Invalid;

    public BatchProcessor() {}

    public FileOutputType OutputFileType {
      get { return mOutputFileType; }
      set { mOutputFileType = value; }
    }
    public string OutputFilenamePrefix {
      get { return mOutputFilenamePrefix; }
      set { mOutputFilenamePrefix = value; }
    }
    public string OutputPath {
      get { return mOutputPath; }
      set { mOutputPath = value; }
    }
    public List<BatchOperation> BatchOperations {
      get { return mBatchOperations; }
      set { mBatchOperations = value; }
    }
    public event EventHandler<MessageLoggedEventArgs> MessageLogged;

    /// <summary>
    /// Writes the finished text to the log stream when one exists, then raises MessageLogged. With
    /// no stream and no subscriber the message is dropped.
    /// </summary>
    internal void LogMessage(LogLevel logLevel, string message) {
      if (mLogStream != null) {
        mLogStream.WriteLine(message);
      }
      if (MessageLogged != null) {
        MessageLogged(this, new MessageLoggedEventArgs(logLevel, message));
      }
    }

    /// <summary>
    /// Runs the message through string.Format, so literal braces must be doubled and placeholders
    /// must match args. Extra args are ignored.
    /// </summary>
    internal void LogMessage(LogLevel logLevel, string message, params object[] args) {
      LogMessage(logLevel, string.Format(message, args));
    }

    /// <summary>
    /// Output names and types come from ResolveOutputFiles and are read by the same index as the
    /// inputs. An input with no matching extension under MatchInputFile throws there, before any
    /// file is loaded. A piece that fails to load is counted and skipped. A FENICE save that
    /// returns false only logs a warning and is not counted as a failure.
    /// </summary>
    public void ProcessFiles(ICollection<string> inputFileNames, ICollection<string> feniceMachineParameterFileNames) {

      //Check the we have some input files to process
      if (inputFileNames.Count == 0) {
        LogMessage(LogLevel.Error, CamViewerStrings.NoFilesToProcess);
        return;
      }

      LogMessage(LogLevel.Information, CamViewerStrings.StartedProcessing, inputFileNames.Count);

      List<string> outputFileNames;
      List<FileOutputType> outputFileTypes;
      ResolveOutputFiles(inputFileNames, out outputFileNames, out outputFileTypes); 

      int filesNotProcessed = 0;

      // ElementAt is used because ICollection has no indexer. The three collections are read by
      // the same count, so their orders must stay aligned.
      for (int count = 0; count < inputFileNames.Count; count++) {
        string inputFileName = inputFileNames.ElementAt(count);
        string outputFileName = outputFileNames.ElementAt(count);
        FileOutputType outputFileType = outputFileTypes.ElementAt(count);

        if (outputFileType == FileOutputType.Invalid) {
          throw new Exception("BatchProcessor::ProcessFiles Output file type is invalid");
        }

        LogMessage(LogLevel.Information, "----------------------------------------------------------------------------------------", inputFileName);
        LogMessage(LogLevel.Information, CamViewerStrings.LoadingCamFile, inputFileName);

        //Load the .CAM file
        PieceView pieceView = PieceView.LoadCamFile(inputFileName, false, false);
        if (pieceView == null) {
          LogMessage(LogLevel.Error, CamViewerStrings.ErrorLoadingCamFile, inputFileName);
          filesNotProcessed++;
          continue;
        }

        //Process the operations
        foreach (BatchOperation operation in mBatchOperations) {
          List<Tuple<LogLevel, string>> logMessages;
          operation.Process(out logMessages, pieceView);
          foreach (var logMessage in logMessages)
            LogMessage(logMessage.Item1, logMessage.Item2);
        }

        //Save the file with the new specification
        if (outputFileType == FileOutputType.CAM) {
          RemovePieceScribing(pieceView);
          pieceView.SavePiece(outputFileName, 30);
          LogMessage(LogLevel.Information, CamViewerStrings.SavedCamFileCaption, outputFileName);
        } else if (outputFileType == FileOutputType.DSTV) {
          pieceView.SavePieceAsDstv(outputFileName, ParDstv.NotchVersion.ECT);
          LogMessage(LogLevel.Information, CamViewerStrings.SavedCamFileCaption, outputFileName);
        } else if (outputFileType == FileOutputType.FENICE) {

          // Machine parameter files pair with inputs by position. With fewer entries than inputs,
          // or a null collection, later files get null.
          string feniceMachineParametersFileName = null;
          if (feniceMachineParameterFileNames != null && feniceMachineParameterFileNames.Count > count)
            feniceMachineParametersFileName = feniceMachineParameterFileNames.ElementAt(count);

          bool result = pieceView.SavePieceAsFenice(outputFileName, feniceMachineParametersFileName);
          if (result)
            LogMessage(LogLevel.Information, CamViewerStrings.SavedCamFileCaption, outputFileName);
          else 
            LogMessage(LogLevel.Warning, CamViewerStrings.NotSavedFiniceCamFileCaption, outputFileName);

        }
      }

      // The failure count covers only files that failed to load, out of the total inputs.
      if (filesNotProcessed > 0) {
        LogMessage(LogLevel.Error, CamViewerStrings.FailedToProcess, filesNotProcessed, inputFileNames.Count);
      } else {
        LogMessage(LogLevel.Information, CamViewerStrings.SuccessfullyProcessed, inputFileNames.Count);
      }
    }

    /// <summary>
    /// Example: input "C:\in\beam.cam", OutputPath "D:\out", prefix "X_", type DSTV gives
    /// "D:\out\beam.cam", then "D:\out\X_beam.cam", then "D:\out\X_beam.nc1" with type DSTV. The
    /// path is replaced before the prefix is added.
    /// </summary>
    public void ResolveOutputFiles(ICollection<string> inputFileNames, out List<string> outputFileNames, 
                                   out List<FileOutputType> outputFileTypes) {
      outputFileNames = new List<string>();
      outputFileTypes = new List<FileOutputType>();

      if (mOutputFileType == FileOutputType.Invalid) {
        throw new Exception("BatchProcessor::ResolveOutputFiles Output file type has not been set");
      }

      foreach (string inputFileName in inputFileNames) {

        // The input name is never changed; only this copy is rewritten.
        string outputFileName = string.Copy(inputFileName);

        //Change the path if need to
        if (mOutputPath != null && mOutputPath.Length > 0)
          outputFileName = ReplacePath(outputFileName, mOutputPath);

        //Add a prefix if need to
        if (mOutputFilenamePrefix != null && mOutputFilenamePrefix.Length > 0)
          outputFileName = AddPrefix(outputFileName, mOutputFilenamePrefix);

        FileOutputType outputFileType = FileOutputType.DSTV;

        // Extension tests ignore case. ".nc1" does not end with ".nc", so isNc and isNc1 never
        // both hold.
        bool isCam  = inputFileName.EndsWith(".cam", true, CultureInfo.InvariantCulture);
        bool isNc   = inputFileName.EndsWith(".nc", true, CultureInfo.InvariantCulture);
        bool isNc1  = inputFileName.EndsWith(".nc1", true, CultureInfo.InvariantCulture);
        bool isFnc  = inputFileName.EndsWith(".fnc", true, CultureInfo.InvariantCulture);

        if (mOutputFileType == FileOutputType.MatchInputFile) {
          if (isCam) {
            outputFileType = FileOutputType.CAM;
          } else if (isNc || isNc1) {
            outputFileType = FileOutputType.DSTV;
          } else if (isFnc) {
            outputFileType = FileOutputType.FENICE;
          } else {
            throw new Exception("batchProcessor::ProcessFiles - Cannot match file format for " + inputFileName);
          }
        } else {
          outputFileType = mOutputFileType;

          // An input that already has the target kind of extension keeps its name unchanged, so
          // ".nc" inputs stay ".nc" under DSTV. Any unrecognised extension is also left as it is.
          if (mOutputFileType == FileOutputType.DSTV) {
            if (isCam) outputFileName = Path.ChangeExtension(outputFileName, ".nc1");
            else if (isFnc) outputFileName = Path.ChangeExtension(outputFileName, ".nc1");
          } else if (mOutputFileType == FileOutputType.CAM) {
            if (isNc) outputFileName = Path.ChangeExtension(outputFileName, ".cam");
            else if (isNc1) outputFileName = Path.ChangeExtension(outputFileName, ".cam");
            else if (isFnc) outputFileName = Path.ChangeExtension(outputFileName, ".cam");
          } else if (mOutputFileType == FileOutputType.FENICE) {
            if (isCam) outputFileName = Path.ChangeExtension(outputFileName, ".fnc");
            else if (isNc) outputFileName = Path.ChangeExtension(outputFileName, ".fnc");
            else if (isNc1) outputFileName = Path.ChangeExtension(outputFileName, ".fnc");
          } else {
            throw new Exception("batchProcessor::ProcessFiles - Unhandled file output type: " + mOutputFileType);
          }
        }

        outputFileNames.Add(outputFileName);
        outputFileTypes.Add(outputFileType);
      }
    }

    /// <summary>
    /// Keeps only the file name and puts it under the new folder. Any original directory is
    /// discarded.
    /// </summary>
    private string ReplacePath(string pathFile, string path) {
      return Path.Combine(path, Path.GetFileName(pathFile));
    }

    /// <summary>
    /// Puts the prefix in front of the base name and keeps the extension, so "a\b.nc1" with "P_"
    /// becomes "a\P_b.nc1".
    /// </summary>
    private string AddPrefix(string path, string prefix) {
      string folder = Path.GetDirectoryName(path);
      string nameBase = Path.GetFileNameWithoutExtension(path);
      string extension = Path.GetExtension(path);
      string newName = prefix + nameBase + extension;

      return Path.Combine(folder, newName);
    }

    private void RemovePieceScribing(PieceView pieceView) {
      if (pieceView.Scribes.Count > 0) {
        LogMessage(LogLevel.Information, CamViewerStrings.RemovingScribes, pieceView.Scribes.Count);
        pieceView.Scribes.Clear();
      }
    }
    
    /// <summary>
    /// Returns null when the object is not the type that featureType expects, or when the parameter
    /// has no case. Result types differ by parameter: enums, doubles, strings, or the piece length
    /// for PieceDimensions, which ignores parameterType.
    /// </summary>
    public static object GetValue(FeatureType featureType, Enum parameterType, object feature) {

      object result = null;

      switch(featureType) {
        case FeatureType.Hole:
          {
            HoleView hole = feature as HoleView;
            if (hole != null) {
              switch ((HoleParameters)parameterType) {
                case HoleParameters.HoleType:
                  result = hole.HoleType;
                  break;
                case HoleParameters.Diameter:
                  // Diameter is returned as a plain millimetre value, the same unit SetValue
                  // takes.
                  result = hole.Diameter.Millimeters;
                  break;
                case HoleParameters.PositionX:
                  result = hole.Position.X;
                  break;
                case HoleParameters.PositionY:
                  result = hole.Position.Y;
                  break;
                case HoleParameters.SlotLength:
                  result = hole.SlotLength;
                  break;
                case HoleParameters.SlotAngle:
                  result = hole.SlotAngleDegrees;
                  break;
                case HoleParameters.Face:
                  result = hole.Face;
                  break;
              }
            }
            break;
          }
        case FeatureType.Scribe:
          {
            Scribe scribe = feature as Scribe;
            if (scribe != null) {
              switch ((ScribeParameters)parameterType) {
                case ScribeParameters.TextSizeBatch:
                  result = scribe.Text.Height;
                  break;
                case ScribeParameters.TextRotationBatch:
                  result = scribe.Text.Angle;
                  break;
                case ScribeParameters.TextContentBatch:
                  result = scribe.Text.Name;
                  break;
              }
            }
            break;
          }
        case FeatureType.PieceDimensions:
          {
            PieceView pieceView = feature as PieceView;
            if (pieceView != null) {
              result = pieceView.PieceLength;
            }
            break;
          }
        case FeatureType.Cuts:
          {
            CopeParameters copeParams = feature as CopeParameters;
            if (copeParams != null) {
              switch ((CutsFilters)parameterType) {
                case CutsFilters.CutType:
                  result = copeParams.Pattern.CutType;
                  break;
                // The first coping axis is taken as the primary face. A pattern with no axes
                // reports FaceType.Unknown.
                case CutsFilters.PrimaryCutFace:
                  result = FaceType.Unknown;
                  if (copeParams.Pattern.CopingAxes.Count > 0)
                    result = copeParams.Pattern.CopingAxes[0];
                  break;
                case CutsFilters.PrimaryCutFaceSide:
                  result = copeParams.CopeSide;
                  break;
                // The span is read from the profile pattern of the first coping axis.
                // CopeSide.Unknown is returned when there is no axis or no pattern for that face.
                case CutsFilters.PrimaryCutFaceSpan:
                  result = CopeSide.Unknown;
                  if (copeParams.Pattern.CopingAxes.Count > 0) {
                    FaceType primaryFaceType = copeParams.Pattern.CopingAxes[0];
                    if (copeParams.Pattern.ProfilePatterns.ContainsKey(primaryFaceType))
                      result = copeParams.Pattern.ProfilePatterns[primaryFaceType].Span;
                  }
                  break;
              }
            }
            break;
          }

      }

      return result;
    }
    /// <summary>
    /// Values are unboxed with direct casts, so each must be boxed as the exact expected type, for
    /// example a double for Diameter; a boxed int would throw InvalidCastException. Feature types
    /// with no case here, including Cuts, leave the object unchanged.
    /// </summary>
    public static void SetValue(FeatureType featureType, Enum parameterType, object feature, object value) {

      switch (featureType) {
        case FeatureType.Hole:
          {
            HoleView hole = feature as HoleView;
            if (hole != null) {
              switch ((HoleParameters)parameterType) {
                case HoleParameters.HoleType:
                  hole.HoleType = (HoleType)value; 
                  // A pop mark has no diameter, so switching a hole to PopMark also sets its
                  // diameter to zero.
                  if (hole.HoleType == HoleType.PopMark) {
                    hole.Diameter = (Length)0.0;
                  }
                  break;
                case HoleParameters.Diameter:
                  hole.Diameter = (Length)(double)value;
                  break;
                case HoleParameters.PositionX:
                  // Position is replaced as a whole vector that keeps the other coordinate, so X
                  // and Y can be set independently.
                  hole.Position = new Vector2((double)value, hole.Position.Y);
                  break;
                case HoleParameters.PositionY:
                  hole.Position = new Vector2(hole.Position.X, (double)value);
                  break;
                case HoleParameters.SlotLength:
                  hole.SlotLength = (double)value;
                  break;
                case HoleParameters.SlotAngle:
                  hole.SlotAngleDegrees = (double)value;
                  break;
                case HoleParameters.Face:
                  hole.Face = (FaceType)value;
                  break;
              }
            }
            break;
          }
        case FeatureType.Scribe:
          {
            Scribe scribe = feature as Scribe;
            if (scribe != null) {
              switch ((ScribeParameters)parameterType) {
                case ScribeParameters.TextSizeBatch:
                  scribe.Text.Height = (double)value;
                  break;
                case ScribeParameters.TextRotationBatch:
                  scribe.Text.Angle = (double)value;
                  break;
                case ScribeParameters.TextContentBatch:
                  scribe.Text.Name = (string)value;
                  break;
              }
            }
            break;
          }
        case FeatureType.PieceDimensions:
          {
            PieceView pieceView = feature as PieceView;
            if (pieceView != null) {
              // Piece length cannot be written through this path; any PieceView given here throws.
              throw new Exception("BatchProcessor::SetValue - Piece length being set. Use chop extend only!");
            }
            break;
          }
      }
    }
  }
}
