namespace TALLENEX.DSTV
{
    using System;
    using System.Globalization;
    using System.Text;
    using System.Text.RegularExpressions;

    /// <summary>
    /// A DSTV file that cannot be read. The message says where and what is wrong, in words a user
    /// can act on.
    /// </summary>
    [Serializable]
    public class DstvFormatException : FormatException
    {
        /// <summary>
        /// Creates the exception with its message.
        /// </summary>
        public DstvFormatException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// The number and field layout of DSTV lines: numbers with a full stop as the decimal point,
    /// each value optionally followed by letters (a dimension reference, a hole kind, a slot
    /// flag), values separated by spaces.
    /// </summary>
    internal static class DstvText
    {
        #region Data

        private static readonly Regex ValueWithLetters = new Regex(@"^([+-]?(?:\d+\.?\d*|\.\d+)(?:[eE][+-]?\d+)?)([A-Za-z]*)$", RegexOptions.Compiled);
        private static readonly char[] Spaces = new char[] { ' ', '\t' };

        /// <summary>
        /// The character set of DSTV files: one byte a character, every byte readable.
        /// </summary>
        internal static readonly Encoding FileEncoding = Encoding.GetEncoding(28591);

        #endregion

        #region Reading

        /// <summary>
        /// Splits a data line into its space-separated fields.
        /// </summary>
        internal static string[] Fields(string line)
        {
            return line.Split(Spaces, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// Reads a field as a number and the letters that follow it. Throws a
        /// <see cref="DstvFormatException"/> naming the line and what the field should be.
        /// </summary>
        internal static double ParseValue(string field, string what, int lineNumber, out string letters)
        {
            Match match = ValueWithLetters.Match(field ?? string.Empty);
            double value;
            if (!match.Success || !double.TryParse(match.Groups[1].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                throw Error(lineNumber, "the {0} \"{1}\" is not a number.", what, field);
            }
            letters = match.Groups[2].Value;
            return value;
        }

        /// <summary>
        /// Reads a field as a number with no letters after it.
        /// </summary>
        internal static double ParseNumber(string field, string what, int lineNumber)
        {
            string letters;
            double value = ParseValue(field, what, lineNumber, out letters);
            if (letters.Length > 0)
            {
                throw Error(lineNumber, "the {0} \"{1}\" is not a number.", what, field);
            }
            return value;
        }

        /// <summary>
        /// Reads the field at an index as a number, or gives the default when the line has no
        /// such field.
        /// </summary>
        internal static double OptionalNumber(string[] fields, int index, string what, int lineNumber)
        {
            return index < fields.Length ? ParseNumber(fields[index], what, lineNumber) : 0.0;
        }

        /// <summary>
        /// True when a field is a face letter: o, u, v or h.
        /// </summary>
        internal static bool IsFaceLetter(string field)
        {
            return field.Length == 1 && "ouvhOUVH".IndexOf(field[0]) >= 0;
        }

        /// <summary>
        /// The dimension reference given by the letters after a coordinate: o (from the top
        /// edge), u (from the bottom edge) or m or s (from the middle). Anything else gives none.
        /// </summary>
        internal static char ParseReference(string letters)
        {
            if (letters.Length == 1)
            {
                char letter = char.ToLowerInvariant(letters[0]);
                if (letter == 'o' || letter == 'u' || letter == 'm')
                {
                    return letter;
                }
                if (letter == 's')
                {
                    return 'm';
                }
            }
            return '\0';
        }

        /// <summary>
        /// A <see cref="DstvFormatException"/> for a line of the file.
        /// </summary>
        internal static DstvFormatException Error(int lineNumber, string format, params object[] args)
        {
            return new DstvFormatException(string.Format(CultureInfo.InvariantCulture, "Line {0}: ", lineNumber) +
                string.Format(CultureInfo.InvariantCulture, format, args));
        }

        #endregion

        #region Writing

        /// <summary>
        /// A number with two decimals, right-aligned in a field of the given width.
        /// </summary>
        internal static string Number(double value, int width = 10)
        {
            double rounded = Math.Round(value, 2, MidpointRounding.AwayFromZero);
            if (rounded == 0.0)
            {
                rounded = 0.0;
            }
            return rounded.ToString("0.00", CultureInfo.InvariantCulture).PadLeft(width);
        }

        /// <summary>
        /// A coordinate with its reference letter after it, or a space when it has none.
        /// </summary>
        internal static string Coordinate(double value, char reference)
        {
            return Number(value) + (reference == '\0' ? ' ' : reference);
        }

        #endregion
    }
}
