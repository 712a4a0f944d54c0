/*
 * Changes only how a string array is turned into text, passing every other conversion and the item
 * expansion to ArrayConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace TALLENEX.Applications.Cam.Controls {
    class StringArrayConverter: ArrayConverter {
        public override object ConvertTo(ITypeDescriptorContext context,
                                         CultureInfo culture,
                                         object value,
                                         Type destType) {
            // An empty summary replaces the base text, so the value cell stays blank while the
            // items still expand below.
            if (destType == typeof(string) && value is string[]) {
                return String.Empty;
            } else

                return base.ConvertTo(context, culture, value, destType);
        }
    }
}
