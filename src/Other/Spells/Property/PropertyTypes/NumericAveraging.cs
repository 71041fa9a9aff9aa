using System.Collections.Generic;
using System;
using System.Globalization;

namespace Assets.Scripts.Other.Spells.Property.PropertyTypes
{
	/// <summary>
	/// Simple property type for anything that can be merged by their arithmetic mean. This type is defined by taking the mean value of given PropertyTypes and itself.
	/// </summary>
	class NumericAveraging : PropertyType
	{
		private const string VALUE_ARG = "value";

		private PropertyName property;
		private float value;

		public NumericAveraging(PropertyName p, float value)
		{
			this.property = p;
			this.value = value;
		}

		public NumericAveraging(PropertyName p, Dictionary<string, string> args)
		{
			this.property = p;
			try 
			{
				value = float.Parse(args[VALUE_ARG], CultureInfo.InvariantCulture);
			}
			catch(Exception e)
			{
				Dictionary<string, string> exepected = new Dictionary<string, string> ();
				exepected.Add (VALUE_ARG, "float");
				throw new InvalidPropertyDefinitionException (property, exepected, args, e.Message);
			}
		}

		/// <summary>
		/// Get the value of this property.
		/// </summary>
		/// <returns>The value.</returns>
		public float GetValue ()
		{
			return value;
		}

		/// <summary>
		/// Merge the specified NumericAveraging properties. The NumericAveraging Merge function will assume the argument list contains valid NumericAveraging instances (casting is attempted). If the argument list is empty, then a new instance with this instance's value is returned.
		/// </summary>
		/// <param name="properties">Properties.</param>
		public PropertyType Merge(List<PropertyType> properties)
		{
			// Example: this value 2 with others 4 and 9 gives (2 + 4 + 9) / 3 = 5. An empty list
			// returns this value unchanged. Each entry must be a NumericAveraging, or the foreach
			// cast throws InvalidCastException.
			float total = this.value;

			// Starts at 1 to count this instance.
			float count = 1;

			foreach (NumericAveraging property in properties) 
			{
				total += property.GetValue ();
				count++;
			}

			float mean = total / count;

			return new NumericAveraging (this.property, mean);
		}

		public PropertyName GetPropertyName()
		{
			return property;
		}
	}
}
