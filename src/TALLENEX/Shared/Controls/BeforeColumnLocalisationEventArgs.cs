namespace TALLENEX.Shared.Controls
{
    using System;

    /// <summary>
    /// Handles <see cref="ACUltraGrid.BeforeColumnHeaderLocalisation"/>.
    /// </summary>
    public delegate void BeforeColumnLocalisationEventHandler(object sender, BeforeColumnLocalisationEventArgs e);

    /// <summary>
    /// A grid is about to give its column headers their localised captions; a handler that
    /// captions the columns itself sets <see cref="SkipLocalisation"/>.
    /// </summary>
    public class BeforeColumnLocalisationEventArgs : EventArgs
    {
        /// <summary>
        /// Whether the grid leaves the column headers as they are.
        /// </summary>
        public bool SkipLocalisation { get; set; }
    }
}
