using System;
using System.ComponentModel;
using System.Globalization;

namespace TALLENEX.Shared.StruCad
{
    /// <summary>
    /// Shows a double in a property grid with at most three decimals (45 rather than
    /// 44.99999999999, 12.5 rather than 12.500), and reads numbers as DoubleConverter does.
    /// </summary>
    public class CustomDoubleConverter : DoubleConverter
    {
        /// <summary>
        /// Writes the value rounded to three decimals, trailing zeros dropped.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is double)
            {
                double rounded = Math.Round((double)value, 3, MidpointRounding.AwayFromZero);
                if (rounded == 0.0)
                {
                    // No "-0" for tiny negative values.
                    rounded = 0.0;
                }
                return rounded.ToString("0.###", culture ?? CultureInfo.CurrentCulture);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
