using System;

namespace TALLENEX.Applications.Cam.Controls {

    /// <summary>
    /// A property name with the order PropertySorter places it in. Pairs sort by Order, lowest
    /// first; pairs of equal order sort by name, so properties without a PropertyOrderAttribute
    /// (order 0) come out in alphabetical order and the result does not depend on the order the
    /// type descriptor listed them in.
    /// </summary>
    public class PropertyOrderPair: IComparable {
        private int _order;
        private string _name;

        public PropertyOrderPair(string name, int order) {
            _order = order;
            _name = name;
        }

        public string Name {
            get {
                return _name;
            }
        }

        public int Order {
            get {
                return _order;
            }
        }

        /// <summary>
        /// Compares by Order, then by name (ordinal). A pair sorts after null; anything else that
        /// is not a PropertyOrderPair cannot be ordered against a pair.
        /// </summary>
        public int CompareTo(object obj) {
            if (obj == null)
                return 1;
            PropertyOrderPair other = obj as PropertyOrderPair;
            if (other == null)
                throw new ArgumentException("Object is not a PropertyOrderPair.", "obj");

            if (_order != other._order)
                return _order.CompareTo(other._order);
            return string.CompareOrdinal(_name, other._name);
        }
    }
}
