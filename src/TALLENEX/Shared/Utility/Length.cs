using System;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace TALLENEX.Shared.Utility
{
    /// <summary>
    /// A length held in millimetres. It converts implicitly to and from double (millimetres), is
    /// written in the units of an <see cref="IUnitsProvider"/> (millimetres, or feet, inches and
    /// fractions rounded to the imperial precision), and reads text in either system.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(LengthTypeConverter))]
    public struct Length : IComparable, IComparable<Length>, IEquatable<Length>
    {
        #region Constants

        /// <summary>
        /// Millimetres in one inch.
        /// </summary>
        public const double MillimetresPerInch = 25.4;

        /// <summary>
        /// The imperial precision used when a provider gives none (zero or less).
        /// </summary>
        public const int DefaultImperialPrecision = 16;

        private const double MillimetresPerFoot = MillimetresPerInch * 12.0;

        // Numbers in entered text: digits with an optional decimal part, in the current culture or
        // the invariant one; no thousands separators, so "1,5" is never read as 15.
        private const NumberStyles NumberStyle = NumberStyles.AllowDecimalPoint;

        private static readonly Regex FootWords = new Regex(@"(?<=[\d\s.,])(feet|foot|ft)\b\.?", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
        private static readonly Regex InchWords = new Regex(@"(?<=[\d\s.,/])(inches|inch|in)\b\.?", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
        private static readonly Regex MetricSuffix = new Regex(@"^(?<value>.*?)\s*(?<unit>mm|cm|m)\.?$", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

        #endregion

        #region Data

        private readonly double mMillimeters;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a length of the given number of millimetres.
        /// </summary>
        /// <param name="millimeters">The length in millimetres.</param>
        public Length(double millimeters)
        {
            mMillimeters = millimeters;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the length in millimetres.
        /// </summary>
        public double Millimeters
        {
            get { return mMillimeters; }
        }

        #endregion

        #region Conversions

        /// <summary>
        /// A number of millimetres as a length.
        /// </summary>
        public static implicit operator Length(double millimeters)
        {
            return new Length(millimeters);
        }

        /// <summary>
        /// A length as its number of millimetres.
        /// </summary>
        public static implicit operator double(Length length)
        {
            return length.mMillimeters;
        }

        /// <summary>
        /// Converts a value written in the given unit to millimetres.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="unit">The unit it is written in.</param>
        /// <returns>The value in millimetres.</returns>
        public static double ToMillimetres(double value, Unit unit)
        {
            switch (unit)
            {
                case Unit.Centimetre:
                    return value * 10.0;
                case Unit.Metre:
                    return value * 1000.0;
                case Unit.Inch:
                    return value * MillimetresPerInch;
                case Unit.Foot:
                    return value * MillimetresPerFoot;
                default:
                    return value;
            }
        }

        #endregion

        #region Formatting

        /// <summary>
        /// Writes the length in millimetres, e.g. "90mm".
        /// </summary>
        public override string ToString()
        {
            return Format(mMillimeters, UnitsOfMeasurement.Millimetres, DefaultImperialPrecision, InchDisplayStyle.Fraction);
        }

        /// <summary>
        /// Writes the length in the provider's units: millimetres with up to two decimals, e.g.
        /// "90mm" or "12.5mm", or feet, inches and a reduced fraction rounded to the provider's
        /// imperial precision, e.g. 3' 3 3/8". Without a provider the length is written in
        /// millimetres.
        /// </summary>
        /// <param name="unitsProvider">The units to write in, or null for millimetres.</param>
        public string ToString(IUnitsProvider unitsProvider)
        {
            if (unitsProvider == null)
            {
                return ToString();
            }
            return Format(mMillimeters, unitsProvider.Units, unitsProvider.ImperialPrecision, InchDisplayStyle.Fraction);
        }

        /// <summary>
        /// Writes the length in feet, inches and a reduced fraction of an inch, rounded to the
        /// nearest 1/precision inch, e.g. 3' 3 3/8" for 1000mm at precision 16. Feet are always
        /// written; a zero fraction is left out (0' 1" for 25.4mm).
        /// </summary>
        /// <param name="precision">The denominator to round to (2 for halves .. 64 for
        /// sixty-fourths); zero or less means 16.</param>
        public string GetFeetAndInches(int precision)
        {
            return Format(mMillimeters, UnitsOfMeasurement.Imperial, precision, InchDisplayStyle.Fraction);
        }

        /// <summary>
        /// Writes a length in millimetres in the given units.
        /// </summary>
        /// <param name="millimeters">The length in millimetres.</param>
        /// <param name="units">The units to write in.</param>
        /// <param name="imperialPrecision">The denominator imperial lengths are rounded to; zero
        /// or less means 16.</param>
        /// <param name="inchDisplayStyle">How imperial inches below one are written.</param>
        /// <returns>The text, e.g. "12.5mm", 3' 3 3/8" or 3' 3.375".</returns>
        public static string Format(double millimeters, UnitsOfMeasurement units, int imperialPrecision, InchDisplayStyle inchDisplayStyle)
        {
            if (units != UnitsOfMeasurement.Imperial)
            {
                double rounded = Math.Round(millimeters, 2, MidpointRounding.AwayFromZero);
                // Avoids "-0mm" for tiny negative values.
                if (rounded == 0.0)
                {
                    rounded = 0.0;
                }
                return rounded.ToString("0.##", CultureInfo.CurrentCulture) + "mm";
            }

            int precision = imperialPrecision > 0 ? imperialPrecision : DefaultImperialPrecision;
            long steps = (long)Math.Round(Math.Abs(millimeters) / MillimetresPerInch * precision, MidpointRounding.AwayFromZero);
            long stepsPerFoot = 12L * precision;
            long feet = steps / stepsPerFoot;
            long inchSteps = steps % stepsPerFoot;
            long wholeInches = inchSteps / precision;
            long numerator = inchSteps % precision;

            StringBuilder text = new StringBuilder();
            if (steps > 0 && millimeters < 0)
            {
                text.Append('-');
            }
            text.Append(feet.ToString(CultureInfo.CurrentCulture)).Append("' ");
            if (inchDisplayStyle == InchDisplayStyle.Decimal)
            {
                double inches = (double)inchSteps / precision;
                text.Append(inches.ToString("0.######", CultureInfo.CurrentCulture));
            }
            else
            {
                text.Append(wholeInches.ToString(CultureInfo.CurrentCulture));
                if (numerator > 0)
                {
                    long denominator = precision;
                    long divisor = GreatestCommonDivisor(numerator, denominator);
                    text.Append(' ')
                        .Append((numerator / divisor).ToString(CultureInfo.CurrentCulture))
                        .Append('/')
                        .Append((denominator / divisor).ToString(CultureInfo.CurrentCulture));
                }
            }
            text.Append('"');
            return text.ToString();
        }

        private static long GreatestCommonDivisor(long a, long b)
        {
            while (b != 0)
            {
                long t = a % b;
                a = b;
                b = t;
            }
            return a;
        }

        #endregion

        #region Parsing

        /// <summary>
        /// Reads a length written in the provider's units, throwing when the text is not a length.
        /// </summary>
        /// <param name="text">The text (see <see cref="TryParse"/>).</param>
        /// <param name="unitsProvider">The units plain numbers are in, or null for millimetres.</param>
        /// <exception cref="FormatException">The text is not a length.</exception>
        public static Length Parse(string text, IUnitsProvider unitsProvider)
        {
            Length length;
            if (!TryParse(text, unitsProvider, out length))
            {
                throw new FormatException(string.Format(CultureInfo.CurrentCulture, "'{0}' is not a length.", text));
            }
            return length;
        }

        /// <summary>
        /// Reads a length. Text with a foot mark (' or ft) or an inch mark (" or in) is imperial
        /// whatever the units: 3' 3 3/8", 3'-3 3/8", 3', 3 3/8", 1/2", 12.5" or 3 ft 2 in. Text
        /// ending in mm, cm or m is metric: 90mm, 65 mm, 1.2m. A plain number or fraction (90,
        /// 12.5, 3 1/2) is in the provider's units: millimetres, or inches when the provider is
        /// imperial. A leading minus makes the whole length negative; underscores (the prompt of a
        /// masked box) and surrounding spaces are ignored, and an empty numerator over a
        /// denominator counts as zero.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="unitsProvider">The units plain numbers are in, or null for millimetres.</param>
        /// <param name="length">The length read, or zero when the text is not a length.</param>
        /// <returns>Whether the text is a length.</returns>
        public static bool TryParse(string text, IUnitsProvider unitsProvider, out Length length)
        {
            length = new Length();
            if (text == null)
            {
                return false;
            }

            string s = text.Replace('_', ' ').Replace('\u2032', '\'').Replace('\u2033', '"').Replace("''", "\"").Trim();
            bool negative = false;
            if (s.StartsWith("-", StringComparison.Ordinal) || s.StartsWith("+", StringComparison.Ordinal))
            {
                negative = s[0] == '-';
                s = s.Substring(1).Trim();
            }
            if (s.Length == 0)
            {
                return false;
            }

            s = FootWords.Replace(s, "'");
            s = InchWords.Replace(s, "\"");

            double millimeters;
            int footMark = s.IndexOf('\'');
            if (footMark >= 0)
            {
                double feet;
                double inches = 0.0;
                string rest = s.Substring(footMark + 1).Trim();
                // "3'-3 1/2"" separates feet from inches with a dash.
                if (rest.StartsWith("-", StringComparison.Ordinal))
                {
                    rest = rest.Substring(1).Trim();
                }
                if (rest.EndsWith("\"", StringComparison.Ordinal))
                {
                    rest = rest.Substring(0, rest.Length - 1);
                }
                if (!TryParseNumber(s.Substring(0, footMark).Trim(), out feet) ||
                    rest.IndexOfAny(new char[] { '\'', '"' }) >= 0 ||
                    (rest.Trim().Length > 0 && !TryParseMixedNumber(rest, out inches)))
                {
                    return false;
                }
                millimeters = ToMillimetres(feet, Unit.Foot) + ToMillimetres(inches, Unit.Inch);
            }
            else if (s.EndsWith("\"", StringComparison.Ordinal))
            {
                double inches;
                if (!TryParseMixedNumber(s.Substring(0, s.Length - 1), out inches))
                {
                    return false;
                }
                millimeters = ToMillimetres(inches, Unit.Inch);
            }
            else
            {
                Unit unit = unitsProvider != null && unitsProvider.Units == UnitsOfMeasurement.Imperial ? Unit.Inch : Unit.Millimetre;
                Match suffix = MetricSuffix.Match(s);
                if (suffix.Success)
                {
                    string unitText = suffix.Groups["unit"].Value.ToLowerInvariant();
                    unit = unitText == "mm" ? Unit.Millimetre : unitText == "cm" ? Unit.Centimetre : Unit.Metre;
                    s = suffix.Groups["value"].Value;
                }
                double value;
                if (!TryParseMixedNumber(s, out value))
                {
                    return false;
                }
                millimeters = ToMillimetres(value, unit);
            }

            if (double.IsNaN(millimeters) || double.IsInfinity(millimeters))
            {
                return false;
            }
            length = new Length(negative ? -millimeters : millimeters);
            return true;
        }

        /// <summary>
        /// Reads "12", "12.5", "3 1/2", "3-1/2", "1/2" or " /16" (an empty numerator is zero).
        /// </summary>
        private static bool TryParseMixedNumber(string text, out double value)
        {
            value = 0.0;
            string s = text.Trim();
            if (s.Length == 0)
            {
                return false;
            }

            int slash = s.IndexOf('/');
            if (slash < 0)
            {
                return TryParseNumber(s, out value);
            }

            double denominator;
            if (!TryParseNumber(s.Substring(slash + 1).Trim(), out denominator) || denominator <= 0.0)
            {
                return false;
            }

            // The numerator is the last word before the slash; anything before it is the whole part.
            string before = s.Substring(0, slash).TrimEnd();
            int split = before.LastIndexOfAny(new char[] { ' ', '-' });
            string wholeText = split >= 0 ? before.Substring(0, split).Trim() : string.Empty;
            string numeratorText = split >= 0 ? before.Substring(split + 1) : before;

            double whole = 0.0;
            double numerator = 0.0;
            if ((wholeText.Length > 0 && !TryParseNumber(wholeText, out whole)) ||
                (numeratorText.Length > 0 && !TryParseNumber(numeratorText, out numerator)))
            {
                return false;
            }
            value = whole + numerator / denominator;
            return true;
        }

        private static bool TryParseNumber(string text, out double value)
        {
            return double.TryParse(text, NumberStyle, CultureInfo.CurrentCulture, out value) ||
                   double.TryParse(text, NumberStyle, CultureInfo.InvariantCulture, out value);
        }

        #endregion

        #region Comparison

        /// <summary>
        /// Compares with another length, or with a boxed length or double.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj == null)
            {
                return 1;
            }
            if (obj is Length)
            {
                return CompareTo((Length)obj);
            }
            if (obj is double)
            {
                return mMillimeters.CompareTo((double)obj);
            }
            throw new ArgumentException("Object must be a Length.", "obj");
        }

        /// <summary>
        /// Compares with another length.
        /// </summary>
        public int CompareTo(Length other)
        {
            return mMillimeters.CompareTo(other.mMillimeters);
        }

        /// <summary>
        /// Whether the other length is the same number of millimetres.
        /// </summary>
        public bool Equals(Length other)
        {
            return mMillimeters.Equals(other.mMillimeters);
        }

        /// <summary>
        /// Whether the object is a length of the same number of millimetres.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is Length && Equals((Length)obj);
        }

        /// <summary>
        /// The hash of the number of millimetres.
        /// </summary>
        public override int GetHashCode()
        {
            return mMillimeters.GetHashCode();
        }

        #endregion
    }
}
