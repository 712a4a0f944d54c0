namespace TALLENEX.DSTV
{
    using System;
    using System.Globalization;
    using System.Text;
    using System.Text.RegularExpressions;

    /// <summary>
    /// One line of an SI block: a text marked on a face.
    /// </summary>
    /// <remarks>
    /// The line holds the face letter, x (a reference letter may follow it), y, the angle of the
    /// text and its letter height, then the letter r and the text itself.
    /// </remarks>
    [Serializable]
    public class DstvMark
    {
        #region Data

        private static readonly Regex Layout = new Regex(@"^\s*([ouvhOUVH])\s+(\S+)\s+(\S+)\s+(\S+)\s+([+-]?(?:\d+\.?\d*|\.\d+))r?(.*)$", RegexOptions.Compiled);

        #endregion

        #region Properties

        /// <summary>
        /// The face letter: o, u, v or h.
        /// </summary>
        public char Face { get; set; } = 'v';

        /// <summary>
        /// X of the start of the text.
        /// </summary>
        public double X { get; set; }

        /// <summary>
        /// Y of the start of the text, measured from the edge or middle the reference gives.
        /// </summary>
        public double Y { get; set; }

        /// <summary>
        /// The dimension reference of Y: o, u, m, or '\0' for none.
        /// </summary>
        public char Reference { get; set; }

        /// <summary>
        /// The angle of the text in degrees, anticlockwise from the x axis.
        /// </summary>
        public double Angle { get; set; }

        /// <summary>
        /// The letter height.
        /// </summary>
        public double Height { get; set; }

        /// <summary>
        /// The text.
        /// </summary>
        public string Text { get; set; } = string.Empty;

        #endregion

        #region Reading and writing

        /// <summary>
        /// Reads an SI line.
        /// </summary>
        internal static DstvMark Parse(string line, int lineNumber)
        {
            Match match = Layout.Match(line);
            if (!match.Success)
            {
                throw DstvText.Error(lineNumber, "a text mark needs a face letter (o, u, v or h), x, y, an angle, a letter height and its text.");
            }

            DstvMark mark = new DstvMark();
            mark.Face = char.ToLowerInvariant(match.Groups[1].Value[0]);
            string letters;
            mark.X = DstvText.ParseValue(match.Groups[2].Value, "text x", lineNumber, out letters);
            mark.Reference = DstvText.ParseReference(letters);
            mark.Y = DstvText.ParseValue(match.Groups[3].Value, "text y", lineNumber, out letters);
            if (mark.Reference == '\0')
            {
                mark.Reference = DstvText.ParseReference(letters);
            }
            mark.Angle = DstvText.ParseNumber(match.Groups[4].Value, "text angle", lineNumber);
            mark.Height = double.Parse(match.Groups[5].Value, NumberStyles.Float, CultureInfo.InvariantCulture);
            mark.Text = match.Groups[6].Value.TrimEnd();
            return mark;
        }

        /// <summary>
        /// The SI line of the mark.
        /// </summary>
        internal string ToLine()
        {
            StringBuilder line = new StringBuilder();
            line.Append("  ").Append(Face).Append(' ');
            line.Append(DstvText.Coordinate(X, Reference));
            line.Append(DstvText.Number(Y));
            line.Append(DstvText.Number(Angle, 8));
            line.Append(DstvText.Number(Height, 8)).Append('r');
            line.Append(Text);
            return line.ToString();
        }

        #endregion
    }
}
