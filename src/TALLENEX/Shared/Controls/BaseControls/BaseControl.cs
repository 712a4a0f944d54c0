namespace TALLENEX.Shared.Controls.BaseControls
{
    // Inside the namespace, so that namespaces of TALLENEX.Shared (Color, ...) cannot hide these
    // types.
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Infragistics.Win;
    using TALLENEX.Shared.StruCad.Constants;

    /// <summary>
    /// Base of the panes of the applications (the properties, hole, cope and chop/extend panes and
    /// the grid panes). It fills its background in the colour of its
    /// <see cref="FormBackgroundStyle"/>, or lets its parent show through when
    /// <see cref="TransparentBackground"/> is set.
    /// </summary>
    public class BaseControl : UserControl
    {
        #region BackgroundStyle enum

        /// <summary>
        /// The colour a pane fills its background with.
        /// </summary>
        public enum BackgroundStyle
        {
            /// <summary>
            /// The system colour of controls.
            /// </summary>
            Default,
            /// <summary>
            /// The colour of the application's Office 2007 colour scheme; the pane follows when
            /// the scheme changes.
            /// </summary>
            Office2007,
            /// <summary>
            /// The blue of the Office 2007 blue scheme, whatever the application's scheme.
            /// </summary>
            Office2007Blue,
            /// <summary>
            /// The silver of the Office 2007 silver scheme, whatever the application's scheme.
            /// </summary>
            Silver
        }

        #endregion

        #region Private member variables

        private BackgroundStyle mFormBackgroundStyle = BackgroundStyle.Default;
        private bool mTransparentBackground;

        #endregion

        #region Constructor

        public BaseControl()
        {
            // Needed for a transparent background.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            Office2007ColorTable.ColorSchemeChanged += Office2007ColorTable_ColorSchemeChanged;
        }

        #endregion

        #region Public properties

        /// <summary>
        /// The colour the pane fills its background with, unless the background is transparent.
        /// </summary>
        [DefaultValue(BackgroundStyle.Default)]
        public BackgroundStyle FormBackgroundStyle
        {
            get { return mFormBackgroundStyle; }
            set
            {
                mFormBackgroundStyle = value;
                ApplyBackground();
            }
        }

        /// <summary>
        /// Whether the parent shows through the pane's background.
        /// </summary>
        [DefaultValue(false)]
        public bool TransparentBackground
        {
            get { return mTransparentBackground; }
            set
            {
                mTransparentBackground = value;
                ApplyBackground();
            }
        }

        /// <summary>
        /// The number of the pane's topic in the application's help; 0 when it has none.
        /// </summary>
        [DefaultValue(0)]
        public int ContextHelpID { get; set; }

        #endregion

        #region Protected overrides

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Office2007ColorTable.ColorSchemeChanged -= Office2007ColorTable_ColorSchemeChanged;
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// The background colour of a style; the scheme's colour for <see cref="BackgroundStyle.Office2007"/>.
        /// </summary>
        private static Color BackgroundColour(BackgroundStyle style)
        {
            switch (style)
            {
                case BackgroundStyle.Office2007:
                    switch (Office2007ColorTable.ColorScheme)
                    {
                        case Office2007ColorScheme.Black:
                            return UserInterface.DefaultBlackFooterColour;
                        case Office2007ColorScheme.Silver:
                            return UserInterface.DefaultSilverFooterColour;
                        default:
                            return UserInterface.DefaultBlueFooterColour;
                    }

                case BackgroundStyle.Office2007Blue:
                    return UserInterface.DefaultBlueFooterColour;

                case BackgroundStyle.Silver:
                    return UserInterface.DefaultSilverFooterColour;

                default:
                    return SystemColors.Control;
            }
        }

        private void ApplyBackground()
        {
            BackColor = mTransparentBackground ? Color.Transparent : BackgroundColour(mFormBackgroundStyle);
        }

        private void Office2007ColorTable_ColorSchemeChanged(object sender, EventArgs e)
        {
            if (mFormBackgroundStyle == BackgroundStyle.Office2007 && !mTransparentBackground)
            {
                ApplyBackground();
            }
        }

        #endregion
    }
}
