using System;
using System.Collections.Generic;

namespace Assets.Scripts.Other.Spells.Property.PropertyTypes {
    /// <summary>A property type representing a floating point number</summary>
    class NumericAveraging : PropertyType {
        /// <summary>
        /// Key in the argument dictionary that holds the value.
        /// </summary>
        private const string VALUE_ARG = "value";

        private PropertyName property;
        private float value;

        /// <summary>
        /// Initialize the property type from actual parameters
        /// </summary>
        /// <param name="value">value of the property the numeric encodes</param>
        public NumericAveraging(PropertyName p, float value) {
            this.property = p;
            this.value = value;
        }

        /// <summary>
        /// Initialize the property type from a list of arguments
        /// </summary>
        /// <param name="args">list of arguments, argument VALUE_ARG is the property value</param>
        public NumericAveraging(PropertyName p, Dictionary<string,string> args) {
            this.property = p;
            
            // A missing key or an unparsable float is rethrown as an
            // InvalidPropertyDefinitionException.
            try {
                value = float.Parse(args[VALUE_ARG]);

            }catch (Exception e){
                Dictionary<string,string> argTypes = new Dictionary<string, string>();
                argTypes.Add(VALUE_ARG, "float");
                
                throw new InvalidPropertyDefinitionException(property, argTypes, args, e.Message);
            }
        }

        public float GetValue() {
            return value;      
        }

        /// <summary>
        /// Values are averaged pairwise in list order, so later entries weigh more. With value 10
        /// and inputs 4 and 8, this gives (10+4)/2 = 7, then (7+8)/2 = 7.5. The result is written
        /// back into this instance's value field. Every entry must be a NumericAveraging, or the
        /// cast throws. An empty list leaves the value unchanged.
        /// </summary>
        public PropertyType Merge(List<PropertyType> properties) {
            foreach(NumericAveraging na in properties) {
                value = (value + na.GetValue()) / 2;
            }
            return new NumericAveraging(property, value);
        }

        public PropertyName GetPropertyName() {
            return property;
        }

    }
}
