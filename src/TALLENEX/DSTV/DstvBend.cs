namespace TALLENEX.DSTV
{
    using System;
    using System.Text;

    /// <summary>
    /// One line of a KA block: a bend line on a face.
    /// </summary>
    /// <remarks>
    /// The line holds the face letter, the start and end of the bend axis (x and y each), the
    /// bend angle in degrees and, when given, the inside bend radius.
    /// </remarks>
    [Serializable]
    public class DstvBend
    {
        #region Properties

        /// <summary>
        /// The face letter: o, u, v or h.
        /// </summary>
        public char Face { get; set; } = 'v';

        /// <summary>
        /// X of the start of the axis.
        /// </summary>
        public double StartX { get; set; }

        /// <summary>
        /// Y of the start of the axis.
        /// </summary>
        public double StartY { get; set; }

        /// <summary>
        /// X of the end of the axis.
        /// </summary>
        public double EndX { get; set; }

        /// <summary>
        /// Y of the end of the axis.
        /// </summary>
        public double EndY { get; set; }

        /// <summary>
        /// The bend angle in degrees.
        /// </summary>
        public double Angle { get; set; }

        /// <summary>
        /// The inside bend radius, or null when not given.
        /// </summary>
        public double? Radius { get; set; }

        #endregion

        #region Reading and writing

        /// <summary>
        /// Reads a KA line.
        /// </summary>
        internal static DstvBend Parse(string[] fields, int lineNumber)
        {
            if (fields.Length < 6 || !DstvText.IsFaceLetter(fields[0]))
            {
                throw DstvText.Error(lineNumber, "a bend needs a face letter (o, u, v or h), the start and end of its axis and an angle.");
            }

            DstvBend bend = new DstvBend();
            bend.Face = char.ToLowerInvariant(fields[0][0]);
            string letters;
            bend.StartX = DstvText.ParseValue(fields[1], "bend start x", lineNumber, out letters);
            bend.StartY = DstvText.ParseValue(fields[2], "bend start y", lineNumber, out letters);
            bend.EndX = DstvText.ParseValue(fields[3], "bend end x", lineNumber, out letters);
            bend.EndY = DstvText.ParseValue(fields[4], "bend end y", lineNumber, out letters);
            bend.Angle = DstvText.ParseNumber(fields[5], "bend angle", lineNumber);
            if (fields.Length > 6)
            {
                bend.Radius = DstvText.ParseNumber(fields[6], "bend radius", lineNumber);
            }
            return bend;
        }

        /// <summary>
        /// The KA line of the bend.
        /// </summary>
        internal string ToLine()
        {
            StringBuilder line = new StringBuilder();
            line.Append("  ").Append(Face).Append(' ');
            line.Append(DstvText.Number(StartX)).Append(DstvText.Number(StartY));
            line.Append(DstvText.Number(EndX)).Append(DstvText.Number(EndY));
            line.Append(DstvText.Number(Angle));
            if (Radius.HasValue)
            {
                line.Append(DstvText.Number(Radius.Value));
            }
            return line.ToString();
        }

        #endregion
    }
}
