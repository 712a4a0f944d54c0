/*
 * Tests reading and writing lengths under the invariant culture. The constructor sets it and
 * Dispose restores it, so it holds for the duration of each test. A PitchList is parsed with a
 * context whose Instance is a units provider, so the units and the imperial denominator come from
 * that object. ToString(provider) writes each count@spacing back in those units.
 */
namespace TALLENEX.Applications.Cam.Tests
{
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using System.Threading;
    using TALLENEX.Applications.Cam.Controls;
    using TALLENEX.Shared.Utility;
    using Xunit;

    /// <summary>
    /// Lengths as the program reads and writes them: the pitch lists of the hole editor
    /// (PitchList, which parses and formats each spacing through Length) and the Length
    /// properties of the property grids (BaseProperties).
    /// </summary>
    public class UnitsTests : IDisposable
    {
        /// <summary>
        /// Saved before the constructor replaces it, so Dispose can put it back.
        /// </summary>
        private readonly CultureInfo mCulture = Thread.CurrentThread.CurrentCulture;

        public UnitsTests()
        {
            // The culture is fixed so "12.5" and "1.2m" read their '.' as a decimal point on any
            // machine.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        }

        public void Dispose()
        {
            Thread.CurrentThread.CurrentCulture = mCulture;
        }

        /// <summary>
        /// Example: "1@1000mm" in imperial to 16ths gives 1000 / 25.4 = 39.37 in, which is 3 ft
        /// 3.37 in. Then 0.37 × 16 ≈ 5.9, which rounds to 6/16 = 3/8. A bare "90" counts once.
        /// 304.7mm is 11.996 in, and rounding carries it to 1' 0".
        /// </summary>
        [Theory]
        [InlineData("1@90mm,3@65 mm", UnitsOfMeasurement.Millimetres, 16, "1@90mm,3@65mm")]
        [InlineData("90", UnitsOfMeasurement.Millimetres, 16, "1@90mm")]
        [InlineData("2@12.5,1@1/2\"", UnitsOfMeasurement.Millimetres, 16, "2@12.5mm,1@12.7mm")]
        [InlineData("1@3 ft 2 in", UnitsOfMeasurement.Metric, 16, "1@965.2mm")]
        [InlineData("2@3 1/2,1@1' 2 1/4\"", UnitsOfMeasurement.Imperial, 16, "2@0' 3 1/2\",1@1' 2 1/4\"")]
        [InlineData("1@3'-3 3/8\"", UnitsOfMeasurement.Imperial, 16, "1@3' 3 3/8\"")]
        [InlineData("1@1000mm", UnitsOfMeasurement.Imperial, 16, "1@3' 3 3/8\"")]
        [InlineData("1@10mm", UnitsOfMeasurement.Imperial, 2, "1@0' 0 1/2\"")]
        [InlineData("1@10mm", UnitsOfMeasurement.Imperial, 64, "1@0' 0 25/64\"")]
        [InlineData("1@304.7mm", UnitsOfMeasurement.Imperial, 16, "1@1' 0\"")]
        public void PitchListReadsAndWritesSpacingsInTheUnitsOfItsObject(string text, UnitsOfMeasurement units, int precision, string expected)
        {
            UnitsProvider provider = new UnitsProvider(units, precision);

            PitchList pitches = new PitchList(text, new Context(provider));

            Assert.Equal(expected, pitches.ToString(provider));
        }

        /// <summary>
        /// 3' 3 3/8" is 39.375 in × 25.4 = 1000.125 mm. A bare "12" in imperial reads as inches,
        /// 304.8 mm, while "1.2m" is still read as metres.
        /// </summary>
        [Theory]
        [InlineData("1@3' 3 3/8\"", 1000.125)]
        [InlineData("1@0' 0 0/16\"", 0.0)]
        [InlineData("1@12", 304.8)]
        [InlineData("1@1.2m", 1200.0)]
        public void ImperialSpacingsAreHeldInMillimetres(string text, double millimetres)
        {
            PitchList pitches = new PitchList(text, new Context(new UnitsProvider(UnitsOfMeasurement.Imperial, 16)));

            // Compared to six decimal places.
            Assert.Equal(millimetres, pitches[0].HoleCentresSpacing.Millimeters, 6);
        }

        /// <summary>
        /// Entries are kept only up to the first bad one. "x@5" ends the first list after one
        /// entry, and the valid "2@7" after it is dropped. A zero divisor, two foot marks and an
        /// empty spacing each give nothing.
        /// </summary>
        [Theory]
        [InlineData("1@90mm,x@5,2@7", 1)]
        [InlineData("1@abc", 0)]
        [InlineData("1@1/0", 0)]
        [InlineData("1@3' 2' 1\"", 0)]
        [InlineData("1@", 0)]
        public void PitchListStopsAtTheFirstEntryThatIsNotALength(string text, int count)
        {
            PitchList pitches = new PitchList(text, new Context(new UnitsProvider(UnitsOfMeasurement.Millimetres, 16)));

            Assert.Equal(count, pitches.Count);
        }

        [Fact]
        public void PropertyGridShowsAndReadsLengthProperties()
        {
            // The descriptor comes from the type, so its Converter is the one a property grid
            // would use for Depth.
            PropertyDescriptor depth = TypeDescriptor.GetProperties(typeof(BaseProperties))["Depth"];
            BaseProperties properties = new BaseProperties { Depth = (Length)203.2 };

            Assert.Equal("203.2mm", depth.Converter.ConvertToString(depth.GetValue(properties)));
            // 8 in × 25.4 = 203.2 mm, the same value written above, so both directions are checked
            // against one length.
            Assert.Equal(203.2, ((Length)depth.Converter.ConvertFromString("8\"")).Millimeters, 6);
            Assert.Throws<FormatException>(() => depth.Converter.ConvertFromString("8 apples"));
        }

        private sealed class UnitsProvider : IUnitsProvider
        {
            public UnitsProvider(UnitsOfMeasurement units, int imperialPrecision)
            {
                Units = units;
                ImperialPrecision = imperialPrecision;
            }

            public UnitsOfMeasurement Units { get; }

            public int ImperialPrecision { get; }
        }

        /// <summary>
        /// The context a property grid gives a type converter: the object being edited.
        /// </summary>
        private sealed class Context : ITypeDescriptorContext
        {
            /// <summary>
            /// The other members return fixed values: no container, no descriptor and no services,
            /// and every change is allowed.
            /// </summary>
            public Context(object instance)
            {
                Instance = instance;
            }

            public object Instance { get; }

            public IContainer Container
            {
                get { return null; }
            }

            public PropertyDescriptor PropertyDescriptor
            {
                get { return null; }
            }

            public bool OnComponentChanging()
            {
                return true;
            }

            public void OnComponentChanged()
            {
            }

            public object GetService(Type serviceType)
            {
                return null;
            }
        }
    }
}
