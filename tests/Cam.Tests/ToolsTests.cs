namespace TALLENEX.Applications.Cam.Tests
{
    using System.ComponentModel;
    using System.Linq;
    using TALLENEX.Applications.Cam.Controls;
    using Xunit;

    /// <summary>
    /// The order the properties grid lists an object's properties in: PropertySorter sorts them by
    /// their PropertyOrderAttribute (the scribe group data shown by ScribeGroupProperties, among
    /// others, rely on it), with the properties of one order, and those without the attribute
    /// (order 0), by name.
    /// </summary>
    public class ToolsTests
    {
        [TypeConverter(typeof(PropertySorter))]
        private class Ordered
        {
            [PropertyOrder(10)]
            public int Tenth { get { return 0; } }
            [PropertyOrder(2)]
            public int Second { get { return 0; } }
            [PropertyOrder(9)]
            public int NinthB { get { return 0; } }
            [PropertyOrder(9)]
            public int NinthA { get { return 0; } }
            public int Zulu { get { return 0; } }
            public int Alpha { get { return 0; } }
        }

        [Fact]
        public void PropertySorterOrdersByPropertyOrderThenName()
        {
            Ordered value = new Ordered();
            TypeConverter converter = TypeDescriptor.GetConverter(value);

            Assert.True(converter.GetPropertiesSupported(null));
            string[] names = converter.GetProperties(null, value, null)
                .Cast<PropertyDescriptor>().Select(x => x.Name).ToArray();

            Assert.Equal(new[] { "Alpha", "Zulu", "Second", "NinthA", "NinthB", "Tenth" }, names);
        }
    }
}
