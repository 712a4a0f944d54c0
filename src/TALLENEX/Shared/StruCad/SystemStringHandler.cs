using System;
using System.Globalization;

namespace TALLENEX.Shared.StruCad
{
    /// <summary>
    /// Looks up the shared user-interface strings (<see cref="StruCadSystemStrings"/>) in the
    /// current UI culture.
    /// </summary>
    public static class SystemStringHandler
    {
        /// <summary>
        /// Gets the string of a resource key. A missing key gives the key in brackets, so
        /// untranslated text stands out on screen instead of showing blank.
        /// </summary>
        /// <param name="stringKey">The resource key, e.g. "HoleTypeCaption".</param>
        /// <returns>The localised string, or "[key]".</returns>
        public static string GetString(string stringKey)
        {
            string text = null;
            try
            {
                text = StruCadSystemStrings.ResourceManager.GetString(stringKey, CultureInfo.CurrentUICulture);
            }
            catch (Exception ex) when (ex is System.Resources.MissingManifestResourceException || ex is ArgumentNullException)
            {
                text = null;
            }

            if (text == null)
            {
                System.Diagnostics.Debug.WriteLine("ResourceManager unable to find resource key '" + stringKey + "'");
                return "[" + stringKey + "]";
            }
            return text;
        }

        /// <summary>
        /// Gets the caption of an enum value: the string of the key made of the value's name and
        /// "Caption", e.g. "WebFrontCaption" for FaceType.WebFront.
        /// </summary>
        /// <param name="enumValue">The enum value.</param>
        /// <returns>The localised caption, or "[key]" when there is none.</returns>
        public static string GetLocalisedEnumValue(object enumValue)
        {
            return GetString(string.Format(CultureInfo.InvariantCulture, "{0}Caption", enumValue));
        }
    }
}
