using System;
using System.ComponentModel;
using System.Globalization;
using TALLENEX.Shared.Utility.ExtensionMethods;

namespace TALLENEX.Shared.Utility
{
    /// <summary>
    /// Converts a <see cref="Length"/> to and from text in the units of the object being shown
    /// (a property grid's selected object, when it is an <see cref="IUnitsProvider"/>), so lengths
    /// are shown and typed in millimetres or in feet and inches.
    /// </summary>
    public class LengthTypeConverter : TypeConverter
    {
        /// <summary>
        /// Text and numbers (millimetres) convert to a length.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || sourceType == typeof(double) ||
                   sourceType == typeof(float) || sourceType == typeof(int) ||
                   base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// A length converts to text and to double (millimetres).
        /// </summary>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string) || destinationType == typeof(double) ||
                   base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// Reads text with <see cref="Length.Parse"/> in the context's units; numbers are
        /// millimetres.
        /// </summary>
        /// <exception cref="FormatException">The text is not a length.</exception>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            if (text != null)
            {
                return Length.Parse(text, context.GetUnitsProvider());
            }
            if (value is double || value is float || value is int)
            {
                return new Length(Convert.ToDouble(value, CultureInfo.InvariantCulture));
            }
            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// Writes a length with <see cref="Length.ToString(IUnitsProvider)"/> in the context's
        /// units, or gives its millimetres as a double.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (value is Length)
            {
                Length length = (Length)value;
                if (destinationType == typeof(string))
                {
                    return length.ToString(context.GetUnitsProvider());
                }
                if (destinationType == typeof(double))
                {
                    return length.Millimeters;
                }
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
