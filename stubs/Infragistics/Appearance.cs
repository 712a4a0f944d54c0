// Stand-in for the Infragistics type Appearance (and its FontData): the bag of colours, font and
// image that the designers hand to tools, grids and panes. Written from the callers in this
// project; only the members they use.
using System.Drawing;

namespace Infragistics.Win
{
    /// <summary>
    /// Colours, font, image and text settings of a part of a control. Unset colours are
    /// <see cref="Color.Empty"/>; the control then uses its own.
    /// </summary>
    public class Appearance
    {
        #region Private member variables

        private FontData mFontData;

        #endregion

        #region Public properties

        public Color BackColor { get; set; }

        /// <summary>
        /// The second colour of a gradient background.
        /// </summary>
        public Color BackColor2 { get; set; }

        public Color BackColorDisabled { get; set; }

        public GradientStyle BackGradientStyle { get; set; }

        public GradientAlignment BackGradientAlignment { get; set; }

        public Color BorderColor { get; set; }

        public Color ForeColor { get; set; }

        public TextTrimming TextTrimming { get; set; }

        /// <summary>
        /// The font settings, created on first use.
        /// </summary>
        public FontData FontData
        {
            get
            {
                if (mFontData == null)
                {
                    mFontData = new FontData();
                }

                return mFontData;
            }
        }

        /// <summary>
        /// The picture: an <see cref="System.Drawing.Image"/>, or whatever a resource reader
        /// returned (only images are drawn).
        /// </summary>
        public object Image { get; set; }

        /// <summary>
        /// Names the sub-objects whose localised resources the designer applies; kept for the
        /// designer code, it has no effect here.
        /// </summary>
        public string ForceApplyResources { get; set; }

        #endregion

        #region Internal members

        /// <summary>
        /// The picture when it is an image, otherwise null.
        /// </summary>
        internal Image ImageResolved
        {
            get { return Image as Image; }
        }

        #endregion
    }

    /// <summary>
    /// The font part of an <see cref="Appearance"/>: a family name and a size, either unset.
    /// </summary>
    public class FontData
    {
        /// <summary>
        /// The font family name; null keeps the control's font family.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The size in points; 0 keeps the control's font size.
        /// </summary>
        public float SizeInPoints { get; set; }
    }
}
