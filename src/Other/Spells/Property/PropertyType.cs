using System.Collections.Generic;

namespace Assets.Scripts.Other.Spells.Property
{
	/// <summary>
	/// A spell property of one PropertyName. Classes implementing it are loaded by name from the
	/// master list and need a public constructor taking (PropertyName, Dictionary&lt;string, string&gt;).
	/// </summary>
	public interface PropertyType
	{
		/// <summary>
		/// Combines this property with the given properties of the same name into a new property.
		/// Neither this instance nor the given ones are changed.
		/// </summary>
		PropertyType Merge(List<PropertyType> properties);

		PropertyName GetPropertyName();
	}
}
