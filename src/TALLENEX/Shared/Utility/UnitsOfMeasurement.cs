namespace TALLENEX.Shared.Utility
{
    /// <summary>
    /// The system of units lengths are shown and entered in.
    /// </summary>
    public enum UnitsOfMeasurement
    {
        /// <summary>
        /// Millimetres.
        /// </summary>
        Millimetres = 0,

        /// <summary>
        /// Metric, the same as <see cref="Millimetres"/>: lengths are always held and shown in
        /// millimetres, so code that tests for Metric also sees a Millimetres setting.
        /// </summary>
        Metric = Millimetres,

        /// <summary>
        /// Feet, inches and fractions of an inch.
        /// </summary>
        Imperial = 1
    }

    /// <summary>
    /// The units areas are shown in.
    /// </summary>
    public enum UnitsOfArea
    {
        /// <summary>
        /// Square millimetres.
        /// </summary>
        SquareMillimetres,

        /// <summary>
        /// Square inches.
        /// </summary>
        SquareInches
    }

    /// <summary>
    /// The units masses are shown in.
    /// </summary>
    public enum UnitsOfMass
    {
        /// <summary>
        /// Kilograms.
        /// </summary>
        Kilograms,

        /// <summary>
        /// Pounds.
        /// </summary>
        Pounds
    }

    /// <summary>
    /// The units volumes are shown in.
    /// </summary>
    public enum UnitsOfVolume
    {
        /// <summary>
        /// Cubic millimetres.
        /// </summary>
        CubicMillimetres,

        /// <summary>
        /// Cubic inches.
        /// </summary>
        CubicInches
    }

    /// <summary>
    /// The units of section properties raised to a power (such as a second moment of area).
    /// </summary>
    public enum UnitsOfNthPower
    {
        /// <summary>
        /// Millimetres to the nth power.
        /// </summary>
        Millimetres,

        /// <summary>
        /// Inches to the nth power.
        /// </summary>
        Inches
    }

    /// <summary>
    /// How the part of an imperial length below one inch is written.
    /// </summary>
    public enum InchDisplayStyle
    {
        /// <summary>
        /// As a reduced fraction whose denominator divides the imperial precision, e.g. 3' 3 3/8".
        /// </summary>
        Fraction,

        /// <summary>
        /// As decimal inches rounded to the imperial precision, e.g. 3' 3.375".
        /// </summary>
        Decimal
    }

    /// <summary>
    /// A unit a length can be written in.
    /// </summary>
    public enum Unit
    {
        /// <summary>
        /// Millimetre ("mm").
        /// </summary>
        Millimetre,

        /// <summary>
        /// Centimetre ("cm").
        /// </summary>
        Centimetre,

        /// <summary>
        /// Metre ("m").
        /// </summary>
        Metre,

        /// <summary>
        /// Inch ("in" or ").
        /// </summary>
        Inch,

        /// <summary>
        /// Foot ("ft" or ').
        /// </summary>
        Foot
    }
}
