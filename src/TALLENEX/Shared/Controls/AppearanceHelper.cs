namespace TALLENEX.Shared.Controls
{
    // Inside the namespace, so that namespaces of TALLENEX.Shared (Color, ...) cannot hide these
    // types.
    using System.Drawing;
    using System.Windows.Forms;
    using Infragistics.Win;
    using Appearance = Infragistics.Win.Appearance;

    /// <summary>
    /// Gives WinForms controls the look that the designers set through appearances and border
    /// styles.
    /// </summary>
    internal static class AppearanceHelper
    {
        /// <summary>
        /// Gives the control the appearance's colours and font; unset parts (empty colours, no
        /// font name or size) keep the control's own.
        /// </summary>
        internal static void Apply(Control control, Appearance appearance)
        {
            if (appearance == null) return;

            if (!appearance.BackColor.IsEmpty)
            {
                try
                {
                    control.BackColor = appearance.BackColor;
                }
                catch (System.ArgumentException)
                {
                    // A see-through colour on a control that cannot show one: the control keeps
                    // its own.
                }
            }

            if (!appearance.ForeColor.IsEmpty)
            {
                control.ForeColor = appearance.ForeColor;
            }

            Font font = CreateFont(control.Font, appearance);
            if (font != null)
            {
                control.Font = font;
            }
        }

        /// <summary>
        /// The font of the appearance's font data over the given font, or null when the data
        /// change nothing.
        /// </summary>
        internal static Font CreateFont(Font font, Appearance appearance)
        {
            if (appearance == null) return null;

            FontData data = appearance.FontData;
            string name = string.IsNullOrEmpty(data.Name) ? font.FontFamily.Name : data.Name;
            float size = data.SizeInPoints > 0 ? data.SizeInPoints : font.SizeInPoints;
            if (name == font.FontFamily.Name && size == font.SizeInPoints)
            {
                return null;
            }

            return new Font(name, size, font.Style, GraphicsUnit.Point);
        }

        /// <summary>
        /// The WinForms border of a border style: none, a single line, or the sunken default.
        /// </summary>
        internal static System.Windows.Forms.BorderStyle ToBorderStyle(UIElementBorderStyle style)
        {
            switch (style)
            {
                case UIElementBorderStyle.None:
                    return System.Windows.Forms.BorderStyle.None;
                case UIElementBorderStyle.Default:
                    return System.Windows.Forms.BorderStyle.Fixed3D;
                default:
                    return System.Windows.Forms.BorderStyle.FixedSingle;
            }
        }
    }
}
