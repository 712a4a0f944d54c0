using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace TALLENEX.Applications.Cam
{
    /// <summary>
    /// What a host (a shell that embeds the viewer, or a program that drives it) may ask of the
    /// CAM viewer form: load and print files, switch to viewing only, and read the state the
    /// viewer is in. CamForm implements it.
    /// </summary>
    public interface ICamViewerInterface
    {
        /// <summary>
        /// Raised when the user asks for the options; a host shows its own options for them.
        /// </summary>
        event EventHandler OptionsRequested;

        /// <summary>
        /// Gets or sets whether the piece can only be looked at: the edit panes are hidden, the
        /// holes grid is read-only and the edit tools are off.
        /// </summary>
        bool ViewOnlyMode { get; set; }

        /// <summary>
        /// Gets whether the viewer runs as the limited version (no valid licence).
        /// </summary>
        bool LimitedVersion { get; }

        /// <summary>
        /// Gets whether a piece is loaded.
        /// </summary>
        bool HasCamFileLoaded { get; }

        /// <summary>
        /// Loads the .cam, DSTV or other piece file at a path and shows it.
        /// </summary>
        void LoadCamFile(string filename);

        /// <summary>
        /// Asks the user for a file and loads it.
        /// </summary>
        void LoadCamFile();

        /// <summary>
        /// Prints each of the files in turn, with one choice of printer for them all.
        /// </summary>
        void BatchPrintCamFiles(List<string> camFiles);

        /// <summary>
        /// Writes a message in the viewer's status bar.
        /// </summary>
        void SetStatusText(string status);

        /// <summary>
        /// Asks the user for a Fenice machine parameter file; filename is null unless the user
        /// chose one.
        /// </summary>
        DialogResult PromptForFeniceMachineParameterFile(out string filename);

        /// <summary>
        /// Shortens the displayed piece again to the display length that the trackbar asks for and
        /// fits the view, after the piece's length has changed.
        /// </summary>
        void RefreshDesiredSectionLengthAndRefreshView();
    }
}
