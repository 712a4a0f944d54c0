using System;
using System.ComponentModel;
using System.Globalization;

namespace TALLENEX.Shared.StruCad
{
    /// <summary>
    /// Shows enum values in property grids and drop-downs by their localised captions and reads
    /// a caption back as its value. Subclasses choose where captions come from by overriding
    /// <see cref="GetString"/>.
    /// </summary>
    public class LocalizedEnumTypeConverter : EnumConverter
    {
        /// <summary>
        /// Creates the converter for an enum type.
        /// </summary>
        /// <param name="type">The enum type.</param>
        public LocalizedEnumTypeConverter(Type type)
            : base(type)
        {
        }

        /// <summary>
        /// Gets the caption of a value; by default from the shared strings, key "{value}Caption".
        /// </summary>
        /// <param name="value">The enum value.</param>
        public virtual string GetString(object value)
        {
            return SystemStringHandler.GetLocalisedEnumValue(value);
        }

        /// <summary>
        /// Writes a value as its caption.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value != null && EnumType.IsInstanceOfType(value))
            {
                return GetString(value);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// Reads a caption (or, failing that, a value's name) as its value.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            if (text != null)
            {
                foreach (object enumValue in Enum.GetValues(EnumType))
                {
                    if (string.Equals(GetString(enumValue), text, StringComparison.CurrentCulture))
                    {
                        return enumValue;
                    }
                }
            }
            return base.ConvertFrom(context, culture, value);
        }
    }
}
