using System;
using System.Globalization;
using System.Collections.Generic;

namespace Assets.Scripts.Other.Spells.Property.PropertyTypes {
    /// <summary>A property type representing a floating point number</summary>
    class NumericConverging : PropertyType {
        /// <summary>
        /// Key in the argument dictionary that holds the base value.
        /// </summary>
        private const string VALUE_ARG = "value";
        /// <summary>
        /// Key in the argument dictionary that holds the damping factor applied to each merged
        /// value.
        /// </summary>
        private const string DAMP_ARG = "multi_property_damp";

        private PropertyName property;
        private float value;
        private float damp;

        /// <summary>
        /// Initialize the property type from actual parameters
        /// </summary>
        /// <param name="value">value of the property the numeric encodes</param>
        /// <param name="damp">how quickly the property converges</param>
        public NumericConverging(PropertyName p, float value, float damp) {
            this.property = p;
            this.value = value;
            this.damp = damp;
        }

        /// <summary>
        /// Initialize the property type from a list of arguments
        /// </summary>
        /// <param name="args">list of arguments, argument VALUE_ARG the property value,
        /// and DAMP_ARG the damping constant</param>
        public NumericConverging(PropertyName p, Dictionary<string,string> args) {
            this.property = p;
            
            // A missing key or an unparsable float both end up in the catch block below.
            try {
                this.value = float.Parse(args[VALUE_ARG], CultureInfo.InvariantCulture);
                this.damp = float.Parse(args[DAMP_ARG], CultureInfo.InvariantCulture);

            }catch (Exception e){
                // These are the expected argument names and types, passed on so the exception can
                // report what a valid definition looks like.
                Dictionary<string,string> argTypes = new Dictionary<string, string>();
                argTypes.Add(VALUE_ARG, "float");
                argTypes.Add(DAMP_ARG, "float");
                throw new InvalidPropertyDefinitionException(property, argTypes, args, e.Message);  
            }
        }

        public float GetValue() {
            return value;
        }

        public float GetDamp() {
            return damp;
        }

        /// <summary>
        /// Each merged value is scaled by damp raised to its position, so later entries count for
        /// less. With value 10, damp 0.5 and inputs 4 and 8, this gives 10 + 4*0.5 + 8*0.25 = 14.
        /// Every entry must be a NumericConverging, or the foreach cast throws. An empty list
        /// returns a copy with the value unchanged.
        /// </summary>
        public PropertyType Merge(List<PropertyType> properties) {
            float total = value;
            float dampenMultiplier = 1;
            foreach(NumericConverging nc in properties) {
                dampenMultiplier *= damp;
                total += nc.GetValue() * dampenMultiplier;
            }
            return new NumericConverging(property, total, damp);
        }

        public PropertyName GetPropertyName() {
            return property;
        }

    }
}
