using System;
using System.Collections;
using System.ComponentModel;

namespace TALLENEX.Applications.Cam.Controls {

    /// <summary>
    /// Converter that makes an object expandable in the grid and returns its properties sorted by
    /// PropertyOrderAttribute.
    /// </summary>
    public class PropertySorter: ExpandableObjectConverter {
        /// <summary>
        /// Always true, so the grid asks GetProperties for the child rows.
        /// </summary>
        public override bool GetPropertiesSupported(ITypeDescriptorContext context) {
            return true;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes) {
            // Sort properties by the value of the PropertyOrderAttribute attached to it.
            PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(value, attributes);

            // Sort and then store the PropertyDescriptors in an ArrayList.
            ArrayList orderedProperties = new ArrayList();
            foreach (PropertyDescriptor pd in pdc) {
                // Looks the attribute up by exact type. A property without it is still listed,
                // using order 0.
                Attribute attr = pd.Attributes[typeof(PropertyOrderAttribute)];
                if (attr != null) {
                    PropertyOrderAttribute poa = (PropertyOrderAttribute) attr;
                    orderedProperties.Add(new PropertyOrderPair(pd.Name, poa.Order));
                } else
                    orderedProperties.Add(new PropertyOrderPair(pd.Name, 0));
            }
            // The sort order comes from PropertyOrderPair's comparison. Only names are kept
            // afterwards, so each name must be unique for the final Sort to place it once.
            orderedProperties.Sort();

            // Create a string list with the property names sorted according to the its value 
            // in the PropertyOrderAttribute attribute.
            ArrayList propertyNames = new ArrayList();
            foreach (PropertyOrderPair pop in orderedProperties)
                propertyNames.Add(pop.Name);

            // Pass in the ordered list for the PropertyDescriptorCollection to sort by.
            return pdc.Sort((string[]) propertyNames.ToArray(typeof(string)));
        }
    }

    /// <summary>
    /// Only valid on properties. Order is compared as a plain int: for example, 1, 2 and 10 sort
    /// numerically, so 10 follows 9.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyOrderAttribute: Attribute {
        private int _order;

        public PropertyOrderAttribute(int order) {
            _order = order;
        }

        public int Order {
            get {
                return _order;
            }
        }
    }
}
