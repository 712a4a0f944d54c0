namespace TALLENEX.StruCam.IO
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Text;
    using System.Text.RegularExpressions;

    /// <summary>
    /// The text conventions of the .cam file, shared by <see cref="CamFileStruCad"/> (the reader)
    /// and <see cref="CamWriter"/> (the writer).
    /// </summary>
    /// <remarks>
    /// The file is plain text, one record a line. A line that starts with "*" is a comment. A
    /// record is one value, or several values separated by commas. Numbers use the invariant
    /// culture; an empty value is an absent (null) number or reference; flags are 1 or 0; kinds
    /// (faces, tools, ...) are written by name. In a text value a backslash escapes the character
    /// after it: "\," is a comma inside the value, "\\" a backslash, "\n" and "\r" line breaks, and
    /// "\*" or "\[" at the start keeps the line from reading as a comment or a section name. In
    /// the first line (the head) a colon inside a value is written "\:" as well, so that
    /// " : " only ever separates a key from its value.
    /// </remarks>
    internal static class CamFileText
    {
        #region Constants

        /// <summary>
        /// The first character of a comment line.
        /// </summary>
        public const string CommentPrefix = "*";

        /// <summary>
        /// The oldest layout: what it holds is listed on <see cref="CamWriter"/>.
        /// </summary>
        public const int OldVersion = 15;

        // The keys of the head line, in the order they are written.
        public const string ContractKey = "Contract";
        public const string MarkKey = "Mark";
        public const string RevisionKey = "Revision";
        public const string DateKey = "Date";
        public const string VersionKey = "Version";
        public const string TypeKey = "Type";

        // The names of the header item blocks.
        public const string IdentificationHeader = "Identification";
        public const string UserAttributesHeader = "UserAttributes";

        // The section names.
        public const string PieceSection = "[Piece]";
        public const string SectionSection = "[Section]";
        public const string HolesSection = "[Holes]";
        public const string HoleGroupsSection = "[HoleGroups]";
        public const string ProfilesSection = "[Profiles]";
        public const string ScribeDataSection = "[ScribeData]";
        public const string FittingGroupsSection = "[FittingGroups]";
        public const string BendsSection = "[Bends]";
        public const string SLPolyLinesSection = "[SLPolyLines]";
        public const string MitresSection = "[Mitres]";
        public const string ShapeProfileSection = "[ShapeProfile]";

        // The edge kinds of a scribe contour.
        public const string LineEdge = "Line";
        public const string ArcEdge = "Arc";

        #endregion

        #region Data

        /// <summary>
        /// A key of the head line: a word at the start of the line or after a space, then " :"
        /// and a space or the end of the line.
        /// </summary>
        private static readonly Regex msHeadKey = new Regex(@"(?<![^ ])(\w+) :(?: |$)");

        #endregion

        #region Writing

        /// <summary>
        /// A number, written so that reading it gives back the same value.
        /// </summary>
        public static string Number(double value)
        {
            // The shortest form is used when it reads back exactly; "R" misses a few values on
            // some runtimes, and 17 digits always hold a double.
            string text = value.ToString("R", CultureInfo.InvariantCulture);
            double check;
            if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out check) && check.Equals(value))
            {
                return text;
            }
            return value.ToString("G17", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A number, or an empty value for null.
        /// </summary>
        public static string Number(double? value)
        {
            return value.HasValue ? Number(value.Value) : string.Empty;
        }

        /// <summary>
        /// A whole number.
        /// </summary>
        public static string Number(int value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A flag: 1 or 0.
        /// </summary>
        public static string Flag(bool value)
        {
            return value ? "1" : "0";
        }

        /// <summary>
        /// A kind by its name, or an empty value for null.
        /// </summary>
        public static string Name<T>(T? value) where T : struct
        {
            return value.HasValue ? value.Value.ToString() : string.Empty;
        }

        /// <summary>
        /// A record of values separated by commas, each text escaped.
        /// </summary>
        public static string Record(params string[] values)
        {
            StringBuilder line = new StringBuilder();
            for (int i = 0; i < values.Length; i++)
            {
                if (i > 0)
                {
                    line.Append(',');
                }
                line.Append(Escape(values[i], false));
            }
            return line.ToString();
        }

        /// <summary>
        /// A record of numbers separated by commas; empty for none.
        /// </summary>
        public static string NumberList(IEnumerable<double> values)
        {
            List<string> texts = new List<string>();
            foreach (double value in values)
            {
                texts.Add(Number(value));
            }
            return string.Join(",", texts.ToArray());
        }

        /// <summary>
        /// The head line: "Contract : X Mark : X Revision : X Date : X Version : X Type : X".
        /// </summary>
        public static string HeadLine(string contract, string mark, string revision, string date, int version, string type)
        {
            return String.Format("{0} : {1} {2} : {3} {4} : {5} {6} : {7} {8} : {9} {10} : {11}",
                ContractKey, Escape(contract, true),
                MarkKey, Escape(mark, true),
                RevisionKey, Escape(revision, true),
                DateKey, Escape(date, true),
                VersionKey, Number(version),
                TypeKey, Escape(type, true));
        }

        /// <summary>
        /// Escapes a text value (see the class remarks).
        /// </summary>
        private static string Escape(string value, bool inHead)
        {
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }

            StringBuilder text = new StringBuilder(value.Length + 4);
            if (value[0] == '*' || value[0] == '[')
            {
                text.Append('\\');
            }
            foreach (char c in value)
            {
                switch (c)
                {
                    case '\\':
                        text.Append("\\\\");
                        break;
                    case ',':
                        text.Append("\\,");
                        break;
                    case '\n':
                        text.Append("\\n");
                        break;
                    case '\r':
                        text.Append("\\r");
                        break;
                    case ':':
                        text.Append(inHead ? "\\:" : ":");
                        break;
                    default:
                        text.Append(c);
                        break;
                }
            }
            return text.ToString();
        }

        #endregion

        #region Reading

        /// <summary>
        /// The values of a record line, unescaped. An empty line is one empty value.
        /// </summary>
        public static List<string> SplitRecord(string line)
        {
            List<string> values = new List<string>();
            StringBuilder value = new StringBuilder();
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                if (c == '\\' && i + 1 < line.Length)
                {
                    i++;
                    value.Append(Unescape(line[i]));
                }
                else if (c == ',')
                {
                    values.Add(value.ToString());
                    value.Length = 0;
                }
                else
                {
                    value.Append(c);
                }
            }
            values.Add(value.ToString());
            return values;
        }

        /// <summary>
        /// A text value on a line of its own, unescaped (commas need no escape here).
        /// </summary>
        public static string Text(string line)
        {
            return Unescape(line);
        }

        /// <summary>
        /// The key/value pairs of the head line. Throws when a key appears twice.
        /// </summary>
        public static Dictionary<string, string> SplitHeadLine(string line)
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            MatchCollection keys = msHeadKey.Matches(line);
            for (int i = 0; i < keys.Count; i++)
            {
                int start = keys[i].Index + keys[i].Length;
                // The value runs up to the space before the next key, or to the end of the line.
                int end = (i + 1 < keys.Count) ? keys[i + 1].Index - 1 : line.Length;
                string value = end > start ? line.Substring(start, end - start) : string.Empty;
                string key = keys[i].Groups[1].Value;
                if (values.ContainsKey(key))
                {
                    throw new FormatException(String.Format("The key {0} appears twice in the first line", key));
                }
                values.Add(key, Unescape(value));
            }
            return values;
        }

        /// <summary>
        /// A number.
        /// </summary>
        public static double ParseNumber(string text)
        {
            double value;
            if (!double.TryParse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                throw new FormatException(String.Format("\"{0}\" is not a number", text));
            }
            return value;
        }

        /// <summary>
        /// A number, or null for an empty value.
        /// </summary>
        public static double? ParseOptionalNumber(string text)
        {
            return text.Trim().Length == 0 ? (double?)null : ParseNumber(text);
        }

        /// <summary>
        /// A whole number.
        /// </summary>
        public static int ParseInteger(string text)
        {
            int value;
            if (!int.TryParse(text.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
            {
                throw new FormatException(String.Format("\"{0}\" is not a whole number", text));
            }
            return value;
        }

        /// <summary>
        /// The count of a block: a whole number, not negative.
        /// </summary>
        public static int ParseCount(string text)
        {
            int count = ParseInteger(text);
            if (count < 0)
            {
                throw new FormatException(String.Format("The count {0} is negative", count));
            }
            return count;
        }

        /// <summary>
        /// A flag: 1 or 0 (True or False is taken too).
        /// </summary>
        public static bool ParseFlag(string text)
        {
            string flag = text.Trim();
            if (flag == "1" || string.Equals(flag, "True", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            if (flag == "0" || string.Equals(flag, "False", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            throw new FormatException(String.Format("\"{0}\" is not a flag (1 or 0)", text));
        }

        /// <summary>
        /// A kind by its name (any case).
        /// </summary>
        public static T ParseName<T>(string text) where T : struct
        {
            T value;
            string name = text.Trim();
            if (name.Length == 0 || char.IsDigit(name[0]) || name[0] == '-' ||
                !Enum.TryParse(name, true, out value) || !Enum.IsDefined(typeof(T), value))
            {
                throw new FormatException(String.Format("\"{0}\" is not a {1}", text, typeof(T).Name));
            }
            return value;
        }

        /// <summary>
        /// A kind by its name, or null for an empty value.
        /// </summary>
        public static T? ParseOptionalName<T>(string text) where T : struct
        {
            return text.Trim().Length == 0 ? (T?)null : ParseName<T>(text);
        }

        /// <summary>
        /// A list of numbers separated by commas; an empty line is an empty list.
        /// </summary>
        public static List<double> ParseNumberList(string line)
        {
            List<double> values = new List<double>();
            if (line.Trim().Length > 0)
            {
                foreach (string text in line.Split(','))
                {
                    values.Add(ParseNumber(text));
                }
            }
            return values;
        }

        private static string Unescape(string text)
        {
            if (text.IndexOf('\\') < 0)
            {
                return text;
            }

            StringBuilder value = new StringBuilder(text.Length);
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '\\' && i + 1 < text.Length)
                {
                    i++;
                    value.Append(Unescape(text[i]));
                }
                else
                {
                    value.Append(text[i]);
                }
            }
            return value.ToString();
        }

        private static char Unescape(char escaped)
        {
            switch (escaped)
            {
                case 'n':
                    return '\n';
                case 'r':
                    return '\r';
                default:
                    return escaped;
            }
        }

        #endregion
    }
}
