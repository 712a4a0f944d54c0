/*
 * Keeps the features whose chosen property passes one comparison against a stored value.
 * ApplyFilter reads each feature's property through BatchProcessor.GetValue, using the feature
 * type, and compares it by the selected operation; ToString renders the criterion for display.
 */
namespace TALLENEX.Applications.Cam.BatchProcessing
{
    using System;
    using System.Collections.Generic;
    using TALLENEX.Shared.StruCad;

    //
    // Summary:
    // Represents a criteria to filter features in Batch Processing
    [Serializable]
    public class BatchFilter
    {
        //
        // Summary:
        // Gets or sets the feature to filter by.
        private Enum mFilterBy;
        /// <summary>
        /// Held as a plain Enum so any feature type's property enum can be used;
        /// BatchProcessor.GetValue interprets it.
        /// </summary>
        public Enum FilterBy
        {
            get { return mFilterBy; }
            set { mFilterBy = value; }
        }       

        //
        // Summary:
        // Gets or sets the filter operation
        private FilterOperation mOperation;

        public FilterOperation Operation
        {
            get { return mOperation; }
            set { mOperation = value; }
        }
        
        //
        // Summary:
        // Gets or sets the value for filtering.
        private object mValue;

        public object Value
        {
            get { return mValue; }
            set { mValue = value; }
        }

        //
        // Summary:
        // Gets the string representation of the filter
        public override string ToString()
        {
            double parsedDouble;
            // Calls mValue.ToString() with no null check, so a filter needs a value before it is
            // displayed.
            bool parsingToDoubleSuccessful = double.TryParse(mValue.ToString(), out parsedDouble);
            string valueStr = string.Empty;
            if (parsingToDoubleSuccessful)
            {
                valueStr = mValue.ToString();
            }
            else
            {
                valueStr = SystemStringHandler.GetLocalisedEnumValue(mValue);                
            }
            return string.Format("{0} {1} {2}", SystemStringHandler.GetLocalisedEnumValue(mFilterBy), SystemStringHandler.GetLocalisedEnumValue(mOperation), valueStr);
        }

        //
        // Summary:
        // Applies the filter succssively.
        //
        // Parameters:
        //   features:
        //     The features.
        //
        //   featureType:
        //     Type of the feature.
        public IEnumerable<object> ApplyFilter(IEnumerable<object> features, FeatureType featureType)
        {
            List<object> withMatchingCriteria = new List<object>();
            foreach (var o in features)
            {
                // A null property value never matches, not even under NotEqualTo.
                var value = BatchProcessor.GetValue(featureType, mFilterBy, o);
                if (value != null)
                {
                    bool valueMatchesCriteria = false;
                    switch (mOperation)
                    {
                        case FilterOperation.EqualTo:
                            // Uses boxed Equals, so the types must match as well: a boxed int 5 is
                            // not equal to a boxed double 5.0.
                            valueMatchesCriteria = value.Equals(mValue);
                            break;
                        case FilterOperation.NotEqualTo:
                            valueMatchesCriteria = !value.Equals(mValue);
                            break;
                        case FilterOperation.GreaterThan:
                            valueMatchesCriteria = Convert.ToDouble(value) > Convert.ToDouble(mValue);
                            break;
                        case FilterOperation.GreaterThanOrEqualTo:
                            valueMatchesCriteria = Convert.ToDouble(value) >= Convert.ToDouble(mValue);
                            break;
                        case FilterOperation.LessThan:
                            valueMatchesCriteria = Convert.ToDouble(value) < Convert.ToDouble(mValue);
                            break;
                        case FilterOperation.LessThanOrEqualTo:
                            valueMatchesCriteria = Convert.ToDouble(value) <= Convert.ToDouble(mValue);
                            break;
                    }
                    if (valueMatchesCriteria)
                    {
                        withMatchingCriteria.Add(o);
                    }
                }
            }
            // Returns a new list in input order; an operation with no case here matches nothing.
            return withMatchingCriteria;
        }
    }
}
