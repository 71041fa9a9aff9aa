using System.Collections.Generic;

namespace Assets.Scripts.Other.Utilities
{
	/// <summary>
	/// A dictionary that gives its values back in the order their keys were first added.
	/// Setting the value of a key already held keeps that key's place.
	/// </summary>
	public class OrderedDictionary<K, V>
	{
		private Dictionary<K, V> dictionary;
		private List<K> keys;

		public OrderedDictionary()
		{
			dictionary = new Dictionary<K, V> ();
			keys = new List<K> ();
		}

		public bool ContainsKey(K key)
		{
			return dictionary.ContainsKey (key);
		}

		/// <summary>
		/// Getting a key that is not held throws KeyNotFoundException; setting one adds it at the end.
		/// </summary>
		public V this[K key]
		{
			get
			{
				return dictionary [key];
			}
			set
			{
				if (!dictionary.ContainsKey (key))
				{
					keys.Add (key);
				}
				dictionary [key] = value;
			}
		}

		/// <summary>
		/// The values in the order their keys were added.
		/// </summary>
		public IEnumerable<V> Values
		{
			get
			{
				foreach (K key in keys)
				{
					yield return dictionary [key];
				}
			}
		}
	}
}
