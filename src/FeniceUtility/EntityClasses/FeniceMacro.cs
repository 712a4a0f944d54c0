using System;
using System.Collections;
using System.Collections.Generic;

namespace FeniceUtility.EntityClasses
{
    /// <summary>
    /// One machine macro of a piece: its name (for a notch, the kind, the side code and the
    /// variant, e.g. "NDLW01") and its numeric parameters by letter, kept in the order they are
    /// added because the machine reads them in that order.
    /// </summary>
    public class FeniceMacro
    {
        /// <summary>
        /// The macro's name.
        /// </summary>
        public string _MacroName;

        /// <summary>
        /// The macro's numeric parameters, each a letter and its value, in order.
        /// </summary>
        public readonly FeniceParameterList _NumericParameters = new FeniceParameterList();
    }

    /// <summary>
    /// The named numeric parameters of a macro, in the order they are added. A name can appear
    /// only once.
    /// </summary>
    public class FeniceParameterList : IEnumerable<KeyValuePair<string, double>>
    {
        #region Data

        private readonly List<KeyValuePair<string, double>> mParameters = new List<KeyValuePair<string, double>>();

        #endregion

        #region Methods

        /// <summary>
        /// Adds a parameter after those already held. Throws when the name is empty or is
        /// already held, as one letter cannot carry two values.
        /// </summary>
        public void Add(string name, double value)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("A macro parameter needs a name.", "name");
            }
            foreach (KeyValuePair<string, double> parameter in mParameters)
            {
                if (parameter.Key == name)
                {
                    throw new ArgumentException("The macro already has a parameter named " + name + ".", "name");
                }
            }
            mParameters.Add(new KeyValuePair<string, double>(name, value));
        }

        /// <summary>
        /// Walks the parameters in the order they were added.
        /// </summary>
        public IEnumerator<KeyValuePair<string, double>> GetEnumerator()
        {
            return mParameters.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}
