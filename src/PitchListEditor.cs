using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Globalization;

using TALLENEX.Shared.Utility;

namespace TALLENEX.Applications.Cam
{
    /// <summary>
    /// Shows a PitchList in a property grid as its text, e.g. "1@90mm,3@65mm" (lengths in the
    /// grid object's units), and reads it back from text typed in the same form.
    /// </summary>
    public class PitchListConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// Parses the text with the units of the grid object. Every entry has to read as a pitch;
        /// the first one that does not stops the edit with a message, and the list keeps its old
        /// value.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            if (text == null)
            {
                return base.ConvertFrom(context, culture, value);
            }

            if (context == null)
            {
                throw new ArgumentNullException("context", "A pitch list is read with the units of the object it belongs to.");
            }

            char[] separator = new char[] { CultureInfo.CurrentCulture.TextInfo.ListSeparator[0] };
            int entries = text.Split(separator, StringSplitOptions.RemoveEmptyEntries).Length;

            PitchList pitches = new PitchList(text, context);
            if (pitches.Count != entries)
            {
                throw new FormatException(string.Format(CultureInfo.CurrentCulture,
                    "\"{0}\" is not a list of pitches. Write each pitch as a number of holes, @ and their spacing, separated by \"{1}\", e.g. 1@90{1}3@65.",
                    text, separator[0]));
            }

            return pitches;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            PitchList pitches = value as PitchList;
            if (destinationType == typeof(string) && pitches != null)
            {
                IUnitsProvider unitsProvider = (context == null) ? null : context.Instance as IUnitsProvider;
                return pitches.ToString(unitsProvider);
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    /// <summary>
    /// Edits a PitchList in the collection dialog: one entry per pitch with its number of holes
    /// and spacing. A new entry is one hole at the spacing of the list's last pitch.
    /// </summary>
    public class PitchListEditor : CollectionEditor
    {
        public PitchListEditor()
            : base(typeof(PitchList))
        {
        }

        protected override Type CreateCollectionItemType()
        {
            return typeof(Pitch);
        }

        /// <summary>
        /// Pitch has no parameterless constructor, so new entries are made here.
        /// </summary>
        protected override object CreateInstance(Type itemType)
        {
            Length spacing = (Length)0.0;
            PitchList pitches = (Context == null || Context.PropertyDescriptor == null) ? null : Context.PropertyDescriptor.GetValue(Context.Instance) as PitchList;
            if (pitches != null && pitches.Count > 0)
            {
                spacing = pitches[pitches.Count - 1].HoleCentresSpacing;
            }
            return new Pitch(1, spacing);
        }

        /// <summary>
        /// Each entry is listed as it is written in the text form, e.g. "3@65mm".
        /// </summary>
        protected override string GetDisplayText(object value)
        {
            Pitch pitch = value as Pitch;
            if (pitch == null)
            {
                return base.GetDisplayText(value);
            }

            IUnitsProvider unitsProvider = (Context == null) ? null : Context.Instance as IUnitsProvider;
            string spacing = (unitsProvider == null) ? pitch.HoleCentresSpacing.ToString() : pitch.HoleCentresSpacing.ToString(unitsProvider);
            return pitch.Number.ToString(CultureInfo.CurrentCulture) + "@" + spacing;
        }
    }
}
