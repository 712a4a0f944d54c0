/*
 * Draws a framed box with a header text itself, because the constructor turns on user painting.
 * Each property setter stores its value and invalidates, so OnPaint redraws from the fields. The
 * Appearance setter also pushes colours and font onto the control, while HeaderAppearance is only
 * read during painting. OnPaint measures the header, draws the frame from half the header's height
 * down, then covers the frame line behind the text with a filled patch before drawing the text.
 */
namespace TALLENEX.Shared.Controls
{
    // Inside the namespace, so that namespaces of TALLENEX.Shared (Color, ...) cannot hide these
    // types.
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Infragistics.Win;
    using Infragistics.Win.Misc;
    using Appearance = Infragistics.Win.Appearance;

    /// <summary>
    /// The group box of the applications: a frame with a header text, its area coloured by
    /// <see cref="Appearance"/> and its header by <see cref="HeaderAppearance"/>.
    /// </summary>
    public class ACUltraGroupBox : GroupBox, ISupportInitialize
    {
        #region Private member variables

        private Appearance mAppearance;
        private Appearance mHeaderAppearance;
        private GroupBoxViewStyle mViewStyle = GroupBoxViewStyle.Default;
        private bool mWrapText = true;

        #endregion

        public ACUltraGroupBox()
        {
            // With UserPaint, OnPaint replaces the GroupBox's own drawing. The buffering styles
            // stop flicker, and ResizeRedraw repaints the whole box because the frame depends on
            // its size.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        #region Public properties

        /// <summary>
        /// The colours and font of the box; unset parts keep the box's own.
        /// </summary>
        [DefaultValue(null)]
        public Appearance Appearance
        {
            get { return mAppearance; }
            set
            {
                mAppearance = value;
                // Apply sets the control's BackColor, ForeColor and Font, and these also serve the
                // header wherever HeaderAppearance leaves a part unset.
                AppearanceHelper.Apply(this, value);
                Invalidate();
            }
        }

        /// <summary>
        /// The colours and font of the header, and how a header too long for the box is cut
        /// (TextTrimming EllipsisCharacter ends it with "...").
        /// </summary>
        [DefaultValue(null)]
        public Appearance HeaderAppearance
        {
            get { return mHeaderAppearance; }
            set
            {
                mHeaderAppearance = value;
                Invalidate();
            }
        }

        /// <summary>
        /// The frame: Office2007 draws it in the Office 2007 blue with rounded corners.
        /// </summary>
        [DefaultValue(GroupBoxViewStyle.Default)]
        public GroupBoxViewStyle ViewStyle
        {
            get { return mViewStyle; }
            set
            {
                mViewStyle = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Whether a header too long for the box goes on over more lines; otherwise it is cut.
        /// </summary>
        [DefaultValue(true)]
        public bool WrapText
        {
            get { return mWrapText; }
            set
            {
                mWrapText = value;
                Invalidate();
            }
        }

        #endregion

        #region ISupportInitialize

        /// <summary>
        /// Kept for the designer code; the box needs no setting up.
        /// </summary>
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        #endregion

        #region Protected overrides

        protected override void OnTextChanged(System.EventArgs e)
        {
            base.OnTextChanged(e);
            // The header's size and the frame's top both depend on Text, so the whole box is
            // repainted.
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics graphics = e.Graphics;
            // CreateFont gives null when HeaderAppearance is null or changes neither font name nor
            // size, and the box's Font is then used. A created font is owned here and disposed in
            // the finally block.
            Font headerFont = AppearanceHelper.CreateFont(Font, mHeaderAppearance) ?? Font;
            try
            {
                // WrapText takes precedence over trimming. An ellipsis is used only for
                // single-line text whose header appearance asks for EllipsisCharacter.
                TextFormatFlags flags = TextFormatFlags.Left | TextFormatFlags.NoPrefix;
                if (mWrapText)
                {
                    flags |= TextFormatFlags.WordBreak;
                }
                else if (mHeaderAppearance != null && mHeaderAppearance.TextTrimming == TextTrimming.EllipsisCharacter)
                {
                    flags |= TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine;
                }
                else
                {
                    flags |= TextFormatFlags.SingleLine;
                }

                // The text starts at x = 8, so 8 pixels are kept free on each side. A box 100 wide
                // gives 84. Max stops narrow boxes from giving a negative width.
                int textWidth = System.Math.Max(0, Width - 16);
                Size textSize = string.IsNullOrEmpty(Text)
                    ? Size.Empty
                    : TextRenderer.MeasureText(graphics, Text, headerFont, new Size(textWidth, int.MaxValue), flags);
                // Single-line text can measure wider than the limit, so the width is clamped. For
                // example, 120 measured in an 84-wide space gives 84.
                textSize.Width = System.Math.Min(textSize.Width, textWidth);
                // At least one line of the font is kept even for empty text, so the frame's top
                // stays put. With a font height of 13, the frame starts at y = 6.
                int headerHeight = System.Math.Max(textSize.Height, headerFont.Height);

                // The frame starts halfway down the header.
                Rectangle frame = new Rectangle(0, headerHeight / 2, Width - 1, Height - headerHeight / 2 - 1);
                // Office2007 uses a fixed blue, and every other style uses the system ControlDark
                // colour.
                Color frameColour = mViewStyle == GroupBoxViewStyle.Office2007 ? Color.FromArgb(101, 147, 207) : SystemColors.ControlDark;
                using (Pen pen = new Pen(frameColour))
                {
                    if (mViewStyle == GroupBoxViewStyle.Office2007)
                    {
                        DrawRoundedRectangle(graphics, pen, frame, 3);
                    }
                    else
                    {
                        graphics.DrawRectangle(pen, frame);
                    }
                }

                // The width is 0 for empty text or a zero text width, and then the frame's top
                // line runs unbroken.
                if (textSize.Width > 0)
                {
                    // The patch runs from x = 6 to 2 pixels past the text's end, hiding the frame
                    // line just around the header.
                    Rectangle header = new Rectangle(6, 0, textSize.Width + 4, headerHeight);
                    Color headerBack = mHeaderAppearance != null && !mHeaderAppearance.BackColor.IsEmpty ? mHeaderAppearance.BackColor : BackColor;
                    // A colour with alpha 0 would let the frame line show through the text, so the
                    // parent's colour is used instead.
                    if (headerBack.A == 0 && Parent != null)
                    {
                        headerBack = Parent.BackColor;
                    }

                    using (Brush brush = new SolidBrush(headerBack))
                    {
                        graphics.FillRectangle(brush, header);
                    }

                    Color headerFore = mHeaderAppearance != null && !mHeaderAppearance.ForeColor.IsEmpty ? mHeaderAppearance.ForeColor : ForeColor;
                    Rectangle textBounds = new Rectangle(8, 0, textSize.Width, headerHeight);
                    // A disabled box draws its header in GrayText, whatever the appearance says.
                    TextRenderer.DrawText(graphics, Text, headerFont, textBounds, Enabled ? headerFore : SystemColors.GrayText, flags);
                }
            }
            finally
            {
                // Only a font made by CreateFont is disposed here, because the Font property
                // belongs to the control.
                if (headerFont != Font)
                {
                    headerFont.Dispose();
                }
            }
        }

        #endregion

        #region Private methods

        private static void DrawRoundedRectangle(Graphics graphics, Pen pen, Rectangle bounds, int radius)
        {
            // Arcs of two radii would overlap in a smaller rectangle, so a plain rectangle is
            // drawn instead. With radius 3, a width or height of 6 or less gives square corners.
            if (bounds.Width <= 2 * radius || bounds.Height <= 2 * radius)
            {
                graphics.DrawRectangle(pen, bounds);
                return;
            }

            int diameter = 2 * radius;
            using (System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath())
            {
                // The four quarter arcs run clockwise from the top-left corner. The path joins
                // each arc to the next with a straight edge, and CloseFigure adds the left edge.
                path.AddArc(bounds.Left, bounds.Top, diameter, diameter, 180, 90);
                path.AddArc(bounds.Right - diameter, bounds.Top, diameter, diameter, 270, 90);
                path.AddArc(bounds.Right - diameter, bounds.Bottom - diameter, diameter, diameter, 0, 90);
                path.AddArc(bounds.Left, bounds.Bottom - diameter, diameter, diameter, 90, 90);
                path.CloseFigure();
                graphics.DrawPath(pen, path);
            }
        }

        #endregion
    }
}
