using System;
using System.ComponentModel;
using System.Globalization;

namespace TALLENEX.Shared.StruCad
{
    /// <summary>
    /// Shows a boolean in a property grid as the localised Yes or No (keys "YesCaption" and
    /// "NoCaption") and reads those words back.
    /// </summary>
    public class YesNoLocalizedBooleanTypeConverter : BooleanConverter
    {
        private const string YesKey = "YesCaption";
        private const string NoKey = "NoCaption";

        /// <summary>
        /// Writes true as Yes and false as No.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is bool)
            {
                return SystemStringHandler.GetString((bool)value ? YesKey : NoKey);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// Reads Yes as true and No as false; other text is read as True or False.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            if (text != null)
            {
                text = text.Trim();
                if (string.Equals(text, SystemStringHandler.GetString(YesKey), StringComparison.CurrentCultureIgnoreCase))
                {
                    return true;
                }
                if (string.Equals(text, SystemStringHandler.GetString(NoKey), StringComparison.CurrentCultureIgnoreCase))
                {
                    return false;
                }
            }
            return base.ConvertFrom(context, culture, value);
        }
    }
}
