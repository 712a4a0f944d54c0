namespace TALLENEX.Shared.Controls
{
    // Inside the namespace, so that namespaces of TALLENEX.Shared (Color, ...) cannot hide these
    // types.
    using System.ComponentModel;
    using System.Drawing;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;
    using TALLENEX.Shared.Utility;

    /// <summary>
    /// Shows a length written as text (<see cref="LengthString"/>), e.g. in a grid cell (the
    /// rendering control of an UltraControlContainerEditor). In the fraction style the fraction
    /// of an inch at the end of an imperial length is drawn as a small numerator over its
    /// denominator.
    /// </summary>
    public class ACLengthControl : Control
    {
        /// <summary>
        /// The fraction at the end of an imperial length: 3' 3 3/8".
        /// </summary>
        private static readonly Regex TrailingFraction = new Regex(@"^(.*?)(\d+)/(\d+)(""?)$");

        private string mLengthString = string.Empty;
        private InchDisplayStyle mInchDisplayStyle = InchDisplayStyle.Fraction;

        public ACLengthControl()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw |
                ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor, true);
        }

        /// <summary>
        /// How the part of a length below one inch is drawn: as a stacked fraction (Fraction) or
        /// as the text is (Decimal).
        /// </summary>
        [DefaultValue(InchDisplayStyle.Fraction)]
        public InchDisplayStyle InchDisplayStyle
        {
            get { return mInchDisplayStyle; }
            set
            {
                mInchDisplayStyle = value;
                Invalidate();
            }
        }

        /// <summary>
        /// The text of the length shown.
        /// </summary>
        [DefaultValue("")]
        public string LengthString
        {
            get { return mLengthString; }
            set
            {
                mLengthString = value ?? string.Empty;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            TextFormatFlags flags = TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.NoPadding | TextFormatFlags.NoPrefix;
            Match fraction = mInchDisplayStyle == InchDisplayStyle.Fraction ? TrailingFraction.Match(mLengthString) : Match.Empty;
            if (!fraction.Success)
            {
                TextRenderer.DrawText(e.Graphics, mLengthString, Font, ClientRectangle, ForeColor, flags);
                return;
            }

            string before = fraction.Groups[1].Value;
            string numerator = fraction.Groups[2].Value;
            string denominator = fraction.Groups[3].Value;
            string after = fraction.Groups[4].Value;

            Rectangle bounds = ClientRectangle;
            int x = bounds.Left;
            if (before.Length > 0)
            {
                x += TextRenderer.MeasureText(e.Graphics, before, Font, bounds.Size, flags).Width;
                TextRenderer.DrawText(e.Graphics, before, Font, bounds, ForeColor, flags);
            }

            using (Font small = new Font(Font.FontFamily, System.Math.Max(1f, Font.SizeInPoints * 0.6f), Font.Style))
            {
                TextFormatFlags stacked = TextFormatFlags.HorizontalCenter | TextFormatFlags.SingleLine | TextFormatFlags.NoPadding | TextFormatFlags.NoPrefix;
                Size numeratorSize = TextRenderer.MeasureText(e.Graphics, numerator, small, bounds.Size, stacked);
                Size denominatorSize = TextRenderer.MeasureText(e.Graphics, denominator, small, bounds.Size, stacked);
                int width = System.Math.Max(numeratorSize.Width, denominatorSize.Width);
                int middle = bounds.Top + bounds.Height / 2;

                TextRenderer.DrawText(e.Graphics, numerator, small, new Rectangle(x, middle - numeratorSize.Height, width, numeratorSize.Height), ForeColor, stacked);
                using (Pen pen = new Pen(ForeColor))
                {
                    e.Graphics.DrawLine(pen, x, middle, x + width, middle);
                }
                TextRenderer.DrawText(e.Graphics, denominator, small, new Rectangle(x, middle, width, denominatorSize.Height), ForeColor, stacked);
                x += width;
            }

            if (after.Length > 0)
            {
                TextRenderer.DrawText(e.Graphics, after, Font, new Rectangle(x, bounds.Top, bounds.Right - x, bounds.Height), ForeColor, flags);
            }
        }
    }
}
