using System;
using System.Globalization;
using System.Resources;
using System.Windows.Forms;
using TALLENEX.Shared.Geometry;


namespace TALLENEX.Applications.Cam
{
    public class CamStringHandler
    {
        public CamStringHandler()
        {
        }

        /// <summary>
        /// Left null, so lookups use the resource manager's default of the current UI culture.
        /// </summary>
        private static CultureInfo mCulture = null;


        /// <summary>
        /// Get the desired string from the specific resource file
        /// according to current culture settings.
        /// </summary>
        /// <param name="stringKey">String resource id</param>
        /// <returns>Localized string</returns>
        public static string GetString(string stringKey)
        {
            string sReturn = String.Empty;

            try
            {
                // try to get a string from the specific resource
                sReturn = global::TALLENEX.Applications.Cam.CamViewerStrings.ResourceManager.GetString(stringKey, mCulture);

                // A missing key returns the key in brackets so untranslated text stands out on
                // screen instead of showing blank.
                if (sReturn == null)
                {
                    System.Diagnostics.Debug.WriteLine("ResourceManager unnable to find resource key '" + stringKey + "'" );
                    return "[" + stringKey + "]";
                }
            }
            catch
            {
                // If fail to get the string, for supportting we need a special string
                // so need to add "[" and "]" to the string we get
                return "[" + stringKey + "]";
            }

            // if no errire happend just return the string extracted from resource file
            return sReturn;
        }

        public static string GetLocalisedEnumValue(Object enumValue)
        {
            // The resource key is the enum value's name plus "Caption", e.g. Regular becomes
            // "RegularCaption".
            String sKeyName = String.Format("{0}Caption", enumValue);
            return GetString(sKeyName);
        }
    }
}
