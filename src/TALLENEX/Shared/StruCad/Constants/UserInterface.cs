namespace TALLENEX.Shared.StruCad.Constants
{
    // Inside the namespace, so a namespace TALLENEX.Shared.Color cannot hide System.Drawing.Color.
    using System.Drawing;

    /// <summary>
    /// Colours of the user interface that follow the Office 2007 colour scheme.
    /// </summary>
    public static class UserInterface
    {
        /// <summary>
        /// The footer (unpinned tab area) colour of the black scheme.
        /// </summary>
        public static readonly Color DefaultBlackFooterColour = Color.FromArgb(83, 83, 83);

        /// <summary>
        /// The footer (unpinned tab area) colour of the blue scheme.
        /// </summary>
        public static readonly Color DefaultBlueFooterColour = Color.FromArgb(191, 219, 255);

        /// <summary>
        /// The footer (unpinned tab area) colour of the silver scheme.
        /// </summary>
        public static readonly Color DefaultSilverFooterColour = Color.FromArgb(208, 212, 221);
    }
}
