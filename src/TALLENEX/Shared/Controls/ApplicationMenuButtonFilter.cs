namespace TALLENEX.Shared.Controls
{
    // Inside the namespace, so that namespaces of TALLENEX.Shared (Color, ...) cannot hide these
    // types.
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using Infragistics.Win;

    /// <summary>
    /// Draws the application menu button of a ribbon as a round button with the application's
    /// image in it, lit while the mouse is over it and darker while it is pressed. Set as the
    /// toolbars manager's DrawFilter.
    /// </summary>
    public class ApplicationMenuButtonFilter : IUIElementDrawFilter
    {
        private readonly Image mImage;

        /// <summary>
        /// Creates the filter.
        /// </summary>
        /// <param name="image">The image drawn in the button; null for none.</param>
        public ApplicationMenuButtonFilter(Image image)
        {
            mImage = image;
        }

        /// <summary>
        /// Draws the application menu button; leaves every other part to the control.
        /// </summary>
        public bool DrawElement(DrawFilterParams drawParams)
        {
            if (drawParams.Element != DrawFilterElement.ApplicationMenuButton) return false;

            Graphics graphics = drawParams.Graphics;
            Rectangle bounds = drawParams.ElementRect;
            int diameter = System.Math.Min(bounds.Width, bounds.Height) - 1;
            if (diameter <= 0) return true;

            Rectangle circle = new Rectangle(
                bounds.Left + (bounds.Width - diameter) / 2,
                bounds.Top + (bounds.Height - diameter) / 2,
                diameter,
                diameter);

            Color light;
            Color dark;
            if (drawParams.Pressed)
            {
                light = Color.FromArgb(235, 150, 60);
                dark = Color.FromArgb(200, 95, 20);
            }
            else if (drawParams.Hot)
            {
                light = Color.FromArgb(255, 235, 170);
                dark = Color.FromArgb(250, 190, 80);
            }
            else
            {
                light = Color.FromArgb(225, 235, 250);
                dark = Color.FromArgb(130, 165, 215);
            }

            SmoothingMode smoothing = graphics.SmoothingMode;
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            try
            {
                using (LinearGradientBrush brush = new LinearGradientBrush(circle, light, dark, LinearGradientMode.Vertical))
                {
                    graphics.FillEllipse(brush, circle);
                }

                using (Pen pen = new Pen(Color.FromArgb(90, 120, 170)))
                {
                    graphics.DrawEllipse(pen, circle);
                }
            }
            finally
            {
                graphics.SmoothingMode = smoothing;
            }

            if (mImage != null)
            {
                // The image fills the circle's inner square, keeping its proportions.
                int inner = (int)(diameter * 0.7);
                float scale = System.Math.Min((float)inner / mImage.Width, (float)inner / mImage.Height);
                int width = (int)(mImage.Width * scale);
                int height = (int)(mImage.Height * scale);
                graphics.DrawImage(mImage, new Rectangle(circle.Left + (diameter - width) / 2, circle.Top + (diameter - height) / 2, width, height));
            }

            return true;
        }
    }
}
