using TALLENEX.Shared.Utility;

namespace TALLENEX.Applications.Cam
{
    /// <summary>
    /// The shell that may host the CAM viewer as an MDI child. The viewer takes its starting
    /// display settings and units from the shell when it is first shown, and tells the shell
    /// when a close must be stopped because the user cancelled saving.
    /// </summary>
    public interface IStruCNCShellInterface
    {
        /// <summary>
        /// Set by the viewer while it closes: true when the user cancelled, so the shell must not
        /// close either.
        /// </summary>
        bool PreventClose { get; set; }

        /// <summary>
        /// Gets whether every face of the piece is drawn, not only those that carry features.
        /// </summary>
        bool DisplayAllFaces { get; }

        /// <summary>
        /// Gets whether the limits (edge distances) of holes are drawn.
        /// </summary>
        bool DisplayLimits { get; }

        /// <summary>
        /// Gets whether the section lines are drawn.
        /// </summary>
        bool DisplaySectionLines { get; }

        /// <summary>
        /// Gets whether the faces are laid out in first angle projection (else third angle).
        /// </summary>
        bool FirstAngleProjection { get; }

        /// <summary>
        /// Gets the units lengths are shown in.
        /// </summary>
        UnitsOfMeasurement Units { get; }

        /// <summary>
        /// Gets the denominator imperial lengths are rounded to (2 to 64).
        /// </summary>
        int ImperialPrecision { get; }
    }
}
