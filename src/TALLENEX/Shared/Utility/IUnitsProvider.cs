namespace TALLENEX.Shared.Utility
{
    /// <summary>
    /// Supplies the units that lengths are shown and entered in (see <see cref="Length"/>).
    /// </summary>
    public interface IUnitsProvider
    {
        /// <summary>
        /// Gets the units lengths are shown and entered in.
        /// </summary>
        UnitsOfMeasurement Units { get; }

        /// <summary>
        /// Gets the denominator imperial lengths are rounded to, e.g. 16 for sixteenths of an
        /// inch.
        /// </summary>
        int ImperialPrecision { get; }
    }
}
