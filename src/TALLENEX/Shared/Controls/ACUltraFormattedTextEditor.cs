namespace TALLENEX.Shared.Controls
{
    // Inside the namespace, so that namespaces of TALLENEX.Shared (Color, ...) cannot hide these
    // types.
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Net;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;

    /// <summary>
    /// A read-only box that shows text marked up in a small part of HTML: line breaks
    /// (&lt;br/&gt;), bold (&lt;b&gt;), italics (&lt;i&gt;), underlining (&lt;u&gt;), coloured
    /// text (&lt;font color="Red"&gt;, named or #RRGGBB colours) and character entities
    /// (&amp;amp;, &amp;lt;, ...). A "&lt;" that starts none of these tags is shown as it is.
    /// </summary>
    public class ACUltraFormattedTextEditor : RichTextBox
    {
        #region Private member variables

        private static readonly Regex TagPattern = new Regex(@"<\s*(/?)\s*(br|b|i|u|font)\b([^>]*)>", RegexOptions.IgnoreCase);
        private static readonly Regex ColorAttribute = new Regex(@"color\s*=\s*[""']?([#\w]+)", RegexOptions.IgnoreCase);

        private object mValue;

        #endregion

        public ACUltraFormattedTextEditor()
        {
            ReadOnly = true;
            BackColor = SystemColors.Window;
        }

        #region Public properties

        /// <summary>
        /// The marked-up text shown; its own text for a value that is not a string.
        /// </summary>
        [DefaultValue(null)]
        public object Value
        {
            get { return mValue; }
            set
            {
                mValue = value;
                ShowMarkup(value == null ? string.Empty : value.ToString());
            }
        }

        /// <summary>
        /// The column of a data binding that the box stands for; kept for the binding code of the
        /// forms, the box itself does not use it.
        /// </summary>
        [DefaultValue(null)]
        public string BindingColumnName { get; set; }

        #endregion

        #region Protected overrides

        /// <summary>
        /// Writes the text again in its styles: some runtimes drop the styles of text written
        /// before the box had its window, or when its font changes.
        /// </summary>
        protected override void OnHandleCreated(System.EventArgs e)
        {
            base.OnHandleCreated(e);
            ShowMarkup(mValue == null ? string.Empty : mValue.ToString());
        }

        protected override void OnFontChanged(System.EventArgs e)
        {
            base.OnFontChanged(e);
            if (mValue != null)
            {
                ShowMarkup(mValue.ToString());
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Writes the text into the box, run by run, in the style its tags give.
        /// </summary>
        private void ShowMarkup(string markup)
        {
            Clear();

            int bold = 0;
            int italic = 0;
            int underline = 0;
            Stack<Color> colours = new Stack<Color>();
            int position = 0;

            foreach (Match tag in TagPattern.Matches(markup))
            {
                AppendRun(markup.Substring(position, tag.Index - position), bold, italic, underline, colours);
                position = tag.Index + tag.Length;

                bool closing = tag.Groups[1].Value == "/";
                switch (tag.Groups[2].Value.ToLowerInvariant())
                {
                    case "br":
                        AppendRun("\n", 0, 0, 0, colours);
                        break;
                    case "b":
                        bold = closing ? System.Math.Max(0, bold - 1) : bold + 1;
                        break;
                    case "i":
                        italic = closing ? System.Math.Max(0, italic - 1) : italic + 1;
                        break;
                    case "u":
                        underline = closing ? System.Math.Max(0, underline - 1) : underline + 1;
                        break;
                    case "font":
                        if (closing)
                        {
                            if (colours.Count > 0) colours.Pop();
                        }
                        else
                        {
                            colours.Push(ReadColour(tag.Groups[3].Value, colours.Count > 0 ? colours.Peek() : ForeColor));
                        }
                        break;
                }
            }

            AppendRun(markup.Substring(position), bold, italic, underline, colours);
            Select(0, 0);
        }

        private void AppendRun(string text, int bold, int italic, int underline, Stack<Color> colours)
        {
            if (text.Length == 0) return;

            FontStyle style = FontStyle.Regular;
            if (bold > 0) style |= FontStyle.Bold;
            if (italic > 0) style |= FontStyle.Italic;
            if (underline > 0) style |= FontStyle.Underline;

            Select(TextLength, 0);
            SelectionFont = new Font(Font, style);
            SelectionColor = colours.Count > 0 ? colours.Peek() : ForeColor;
            SelectedText = WebUtility.HtmlDecode(text);
        }

        /// <summary>
        /// The colour of a font tag's color attribute, or the given colour when it names none.
        /// </summary>
        private static Color ReadColour(string attributes, Color current)
        {
            Match match = ColorAttribute.Match(attributes);
            if (!match.Success) return current;

            string name = match.Groups[1].Value;
            if (name.StartsWith("#") && name.Length == 7)
            {
                int rgb;
                if (int.TryParse(name.Substring(1), System.Globalization.NumberStyles.HexNumber, null, out rgb))
                {
                    return Color.FromArgb(255, Color.FromArgb(rgb));
                }

                return current;
            }

            Color colour = Color.FromName(name);
            return colour.IsKnownColor ? colour : current;
        }

        #endregion
    }
}
