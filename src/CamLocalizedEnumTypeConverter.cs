/*
 * Shows enum values through Cam's resource strings by asking the Cam string handler for each
 * value's localised caption.
 */
namespace TALLENEX.Applications.Cam
{
    using System;

    using TALLENEX.Shared.StruCad;


    public class CamLocalizedEnumTypeConverter : LocalizedEnumTypeConverter
    {
        public CamLocalizedEnumTypeConverter(Type type)
            : base(type)
        {
        }

        public override string GetString(object value)
        {
            return CamStringHandler.GetLocalisedEnumValue(value);
        }
    }
}
