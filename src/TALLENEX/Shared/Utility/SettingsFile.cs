using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

namespace TALLENEX.Shared.Utility
{
    /// <summary>
    /// Reads an XML file of typed settings, e.g.
    /// <code>
    /// &lt;Settings&gt;
    ///   &lt;Setting name="MinimumHoleDistance" type="double"&gt;5&lt;/Setting&gt;
    ///   &lt;Setting name="UseDashedScribeLines" type="bool"&gt;true&lt;/Setting&gt;
    ///   &lt;Setting name="SquareHoleOrigin" type="int"&gt;1&lt;/Setting&gt;
    /// &lt;/Settings&gt;
    /// </code>
    /// Each value comes back boxed as its type (string when no type is given), so callers unbox
    /// it directly: <c>(double)settings["MinimumHoleDistance"]</c>. An int unboxes to an enum
    /// whose values are ints. Numbers are written with a full stop as the decimal point.
    /// Names are matched without regard to case. An options dialog sets values through the
    /// indexer and saves them with <see cref="Write"/>, keeping the settings it does not know.
    /// </summary>
    public class SettingsFile
    {
        #region Data

        private readonly string mFilePath;
        private readonly Dictionary<string, object> mValues = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a reader of the given file; nothing is read until <see cref="Read"/>.
        /// </summary>
        /// <param name="filePath">The path of the XML file.</param>
        public SettingsFile(string filePath)
        {
            mFilePath = filePath;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the value of a setting read from the file.
        /// </summary>
        /// <param name="key">The setting's name.</param>
        /// <exception cref="KeyNotFoundException">The file has no such setting.</exception>
        /// <remarks>Setting a value (a string, bool, int, long, double, float, decimal or an
        /// enum, which is written as its number) changes it for <see cref="Write"/>.</remarks>
        public object this[string key]
        {
            get
            {
                object value;
                if (!mValues.TryGetValue(key, out value))
                {
                    throw new KeyNotFoundException(string.Format(CultureInfo.InvariantCulture, "The settings file '{0}' has no setting '{1}'.", mFilePath, key));
                }
                return value;
            }
            set
            {
                if (string.IsNullOrEmpty(key))
                {
                    throw new ArgumentNullException("key");
                }
                string type, text;
                FormatValue(value, out type, out text);
                mValues[key] = value;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Reads the file, replacing any settings read before.
        /// </summary>
        /// <returns>False, with no settings, when the file is missing, cannot be read, is not
        /// XML or holds a value that is not of its type.</returns>
        public bool Read()
        {
            mValues.Clear();
            if (string.IsNullOrEmpty(mFilePath) || !File.Exists(mFilePath))
            {
                return false;
            }

            try
            {
                XmlDocument document = new XmlDocument();
                document.Load(mFilePath);
                if (document.DocumentElement == null)
                {
                    return false;
                }
                foreach (XmlNode node in document.DocumentElement.ChildNodes)
                {
                    XmlElement element = node as XmlElement;
                    if (element == null)
                    {
                        continue;
                    }
                    string name = element.GetAttribute("name");
                    if (string.IsNullOrEmpty(name))
                    {
                        name = element.LocalName;
                    }
                    mValues[name] = ConvertValue(element.InnerText.Trim(), element.GetAttribute("type"));
                }
                return true;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is XmlException ||
                                       ex is FormatException || ex is OverflowException || ex is NotSupportedException)
            {
                mValues.Clear();
                return false;
            }
        }

        /// <summary>
        /// Whether the file read has a setting of the given name.
        /// </summary>
        /// <param name="key">The setting's name.</param>
        public bool HasKey(string key)
        {
            return key != null && mValues.ContainsKey(key);
        }

        /// <summary>
        /// Writes every setting to the file, each with its type, creating the file's folder when
        /// there is none; the settings read before and not changed are written back as they were.
        /// </summary>
        /// <returns>False when the file cannot be written.</returns>
        public bool Write()
        {
            if (string.IsNullOrEmpty(mFilePath))
            {
                return false;
            }

            try
            {
                string folder = Path.GetDirectoryName(mFilePath);
                if (!string.IsNullOrEmpty(folder))
                {
                    Directory.CreateDirectory(folder);
                }

                XmlDocument document = new XmlDocument();
                document.AppendChild(document.CreateXmlDeclaration("1.0", "utf-8", null));
                XmlElement root = document.CreateElement("Settings");
                document.AppendChild(root);
                foreach (KeyValuePair<string, object> setting in mValues)
                {
                    string type, text;
                    FormatValue(setting.Value, out type, out text);
                    XmlElement element = document.CreateElement("Setting");
                    element.SetAttribute("name", setting.Key);
                    element.SetAttribute("type", type);
                    element.InnerText = text;
                    root.AppendChild(element);
                }
                document.Save(mFilePath);
                return true;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is XmlException ||
                                       ex is NotSupportedException || ex is System.Security.SecurityException)
            {
                return false;
            }
        }

        /// <summary>
        /// The type name and text a value is written with; the inverse of ConvertValue. An enum
        /// is written as its number, which unboxes to the enum again.
        /// </summary>
        private static void FormatValue(object value, out string type, out string text)
        {
            if (value is Enum)
            {
                value = Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType()), CultureInfo.InvariantCulture);
            }

            if (value == null || value is string)
            {
                type = "string";
                text = (string)value ?? string.Empty;
            }
            else if (value is bool)
            {
                type = "bool";
                text = (bool)value ? "true" : "false";
            }
            else if (value is int)
            {
                type = "int";
                text = ((int)value).ToString(CultureInfo.InvariantCulture);
            }
            else if (value is long)
            {
                type = "long";
                text = ((long)value).ToString(CultureInfo.InvariantCulture);
            }
            else if (value is double)
            {
                type = "double";
                text = ((double)value).ToString("R", CultureInfo.InvariantCulture);
            }
            else if (value is float)
            {
                type = "float";
                text = ((float)value).ToString("R", CultureInfo.InvariantCulture);
            }
            else if (value is decimal)
            {
                type = "decimal";
                text = ((decimal)value).ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "Settings of type '{0}' are not supported.", value.GetType()));
            }
        }

        private static object ConvertValue(string text, string type)
        {
            switch ((type ?? string.Empty).Trim().ToLowerInvariant())
            {
                case "":
                case "string":
                case "system.string":
                    return text;
                case "bool":
                case "boolean":
                case "system.boolean":
                    return bool.Parse(text);
                case "int":
                case "int32":
                case "system.int32":
                    return int.Parse(text, NumberStyles.Integer, CultureInfo.InvariantCulture);
                case "long":
                case "int64":
                case "system.int64":
                    return long.Parse(text, NumberStyles.Integer, CultureInfo.InvariantCulture);
                case "double":
                case "system.double":
                    return double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
                case "float":
                case "single":
                case "system.single":
                    return float.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
                case "decimal":
                case "system.decimal":
                    return decimal.Parse(text, NumberStyles.Number, CultureInfo.InvariantCulture);
                default:
                    throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "Settings of type '{0}' are not supported.", type));
            }
        }

        #endregion
    }
}
