/*
 * Checks that resources read by key are present and well formed. Generated resource properties are
 * read by reflection, and keys of localized attributes are looked up in the system strings. Enum
 * captions pass through the string handlers and type converters, and a caption that starts with
 * "[" counts as missing. Format strings are run through string.Format with sample arguments. The
 * save filter is cut at its '|' positions and each piece is assigned to a SaveFileDialog, whose
 * Filter setter throws ArgumentException when a piece does not pair descriptions with patterns.
 */
namespace TALLENEX.Applications.Cam.Tests
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Forms;
    using TALLENEX.Applications.Cam.BatchProcessing;
    using TALLENEX.Shared.StruCad;
    using Xunit;

    /// <summary>
    /// Every resource the code reads by key must be in its resource file; a missing string shows
    /// blank or as a bracketed key, and a missing format placeholder throws.
    /// </summary>
    public class ResourcesTests
    {
        [Theory]
        [InlineData(typeof(CamViewerStrings))]
        [InlineData(typeof(StruCadSystemStrings))]
        [InlineData(typeof(StruCadErrorStrings))]
        [InlineData(typeof(StruCadImages))]
        [InlineData(typeof(Properties.Resources))]
        public void EveryResourcePropertyHasAValue(Type resourceClass)
        {
            // NonPublic is included so properties declared internal are read too. The
            // ResourceManager and CultureInfo properties are skipped because they are not entries,
            // and a culture left unset would read as null and be reported.
            List<string> missing = resourceClass
                .GetProperties(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(p => p.PropertyType != typeof(System.Resources.ResourceManager)
                    && p.PropertyType != typeof(System.Globalization.CultureInfo))
                .Where(p => p.GetValue(null) == null)
                .Select(p => p.Name)
                .ToList();
            // Asserting on the list of names makes a failure name every missing key at once, not
            // just the first.
            Assert.Empty(missing);
        }

        [Fact]
        public void EveryLocalizedAttributeKeyHasAString()
        {
            string[] attributes = { "LocalizedDisplayNameAttribute", "LocalizedDescriptionAttribute", "LocalizedCategoryAttribute" };
            // DeclaredOnly keeps an inherited property from being visited once per derived type,
            // and Distinct drops keys shared by several properties. Attributes are matched by type
            // name alone, whatever their namespace, and the first constructor argument is taken as
            // the key.
            List<string> keys = typeof(CamViewerStrings).Assembly.GetTypes()
                .SelectMany(t => t.GetProperties(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public
                    | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .SelectMany(p => p.CustomAttributes)
                .Where(a => attributes.Contains(a.AttributeType.Name))
                .Select(a => (string)a.ConstructorArguments[0].Value)
                .Distinct()
                .ToList();
            // Guards against the query matching nothing and the next assertion passing vacuously.
            Assert.NotEmpty(keys);
            // The keys are looked up in StruCadSystemStrings, not CamViewerStrings.
            Assert.DoesNotContain(keys, k => StruCadSystemStrings.ResourceManager.GetString(k) == null);
        }

        /// <summary>
        /// The batch descriptions (BatchOperation, BatchAction, BatchFilter) show these values
        /// through their "{value}Caption" keys.
        /// </summary>
        [Theory]
        [InlineData(typeof(FeatureType))]
        [InlineData(typeof(ActionType))]
        [InlineData(typeof(ActionOperation))]
        [InlineData(typeof(FilterOperation))]
        [InlineData(typeof(LogicalOperation))]
        [InlineData(typeof(CutsFilters))]
        [InlineData(typeof(ScribeParameters))]
        [InlineData(typeof(CutsToScribesParameters))]
        [InlineData(typeof(ExtendLengthParameters))]
        [InlineData(typeof(HoleParameters))]
        public void BatchEnumValuesHaveCaptions(Type enumType)
        {
            // Cast<object> boxes each value so the handler gets the enum value itself. A value
            // without a caption comes back as its bracketed key.
            List<string> missing = Enum.GetValues(enumType).Cast<object>()
                .Select(v => SystemStringHandler.GetLocalisedEnumValue(v))
                .Where(s => s.StartsWith("["))
                .ToList();
            Assert.Empty(missing);
        }

        /// <summary>
        /// Property grids show the enums marked with CamLocalizedEnumTypeConverter by their
        /// captions and read a picked caption back; BatchOperation.ToString shows its feature and
        /// logical operation the same way.
        /// </summary>
        [Fact]
        public void CamEnumValuesHaveCaptionsThatReadBack()
        {
            // ConverterTypeName holds an assembly-qualified name, so StartsWith on the full name
            // matches it whatever the assembly part says.
            List<Type> converted = typeof(CamViewerStrings).Assembly.GetTypes()
                .Where(t => t.IsEnum && t.GetCustomAttributes<TypeConverterAttribute>()
                    .Any(a => a.ConverterTypeName.StartsWith(typeof(CamLocalizedEnumTypeConverter).FullName)))
                .ToList();
            // As above, this keeps the loop from passing with no enums found.
            Assert.NotEmpty(converted);
            foreach (Type enumType in converted)
            {
                TypeConverter converter = TypeDescriptor.GetConverter(enumType);
                foreach (object value in Enum.GetValues(enumType))
                {
                    string caption = converter.ConvertToString(value);
                    Assert.False(caption.StartsWith("["), caption);
                    // The round trip catches two values sharing a caption. If both read "Top",
                    // ConvertFromString returns only one of them, and Equal fails for the other.
                    Assert.Equal(value, converter.ConvertFromString(caption));
                }
            }
            // These values are shown through CamStringHandler rather than SystemStringHandler, so
            // they are checked separately.
            IEnumerable<object> batchValues = Enum.GetValues(typeof(FeatureType)).Cast<object>()
                .Concat(Enum.GetValues(typeof(LogicalOperation)).Cast<object>());
            Assert.DoesNotContain(batchValues.Select(CamStringHandler.GetLocalisedEnumValue), s => s.StartsWith("["));
        }

        /// <summary>
        /// Each argument is "arg0", "arg1"… and must appear in the result. An extra placeholder
        /// such as {2} with two arguments makes string.Format throw. A placeholder left out fails
        /// Contains. A missing key gives null, which string.Format rejects. NoneStatement passes no
        /// arguments, so any placeholder in it throws.
        /// </summary>
        [Theory]
        [InlineData("CutsToScribesClashScribesCaption", 1)]
        [InlineData("CutsToScribesResultsCaption", 2)]
        [InlineData("DeletedMatchingCriteria", 2)]
        [InlineData("ModifiedMatchingCriteria", 2)]
        [InlineData("ErrorLoadingCamFile", 1)]
        [InlineData("FailedToProcess", 2)]
        [InlineData("HolesWarning", 1)]
        [InlineData("LoadingCamFile", 1)]
        [InlineData("NotSavedFiniceCamFileCaption", 1)]
        [InlineData("OverallLength", 2)]
        [InlineData("QuantityAndMarkLabel", 2)]
        [InlineData("RemovingScribes", 1)]
        [InlineData("SavedCamFileCaption", 1)]
        [InlineData("StartedProcessing", 1)]
        [InlineData("SuccessfullyProcessed", 1)]
        [InlineData("NoneStatement", 0)]
        public void FormatStringsTakeTheirArguments(string key, int argumentCount)
        {
            // The cast makes the array an object[], so it is passed as the params array.
            object[] args = Enumerable.Range(0, argumentCount).Select(i => (object)("arg" + i)).ToArray();
            string text = string.Format(CamViewerStrings.ResourceManager.GetString(key), args);
            Assert.All(args, a => Assert.Contains((string)a, text));
        }

        /// <summary>
        /// CamForm.SaveFileAs offers what lies before the 4th '|' for a CAM piece, what lies
        /// between the 4th and the 8th for a DSTV piece, and appends the rest in developer mode.
        /// </summary>
        [Fact]
        public void SaveFilterSplitsIntoTheDialogFilters()
        {
            string filter = CamViewerStrings.SaveFilter;
            int[] bars = Enumerable.Range(0, filter.Length).Where(i => filter[i] == '|').ToArray();
            // Nine bars leave a bars[7] with text after it. A filter with exactly nine bars has
            // five description|pattern pairs: two before bars[3], then pairs three to five in the
            // second cut.
            Assert.True(bars.Length >= 9);
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                // The whole filter is assigned first, then each cut, so each is validated on its
                // own.
                dialog.Filter = filter;
                dialog.Filter = filter.Substring(0, bars[3]);
                dialog.Filter = filter.Substring(bars[3] + 1, bars[7] - bars[3] - 1)
                    + "|" + filter.Substring(bars[7] + 1);
                // The load and machine-parameter filters are assigned as well, to validate them.
                dialog.Filter = CamViewerStrings.LoadCamFilter;
                dialog.Filter = CamViewerStrings.FeniceMachineParameterFileFilter;
            }
        }
    }
}
