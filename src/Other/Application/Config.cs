using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using UnityEngine;

namespace Assets.Scripts.Other.Application {
	/// <summary>
	/// Read-only access to the game's settings in Resources/Config.xml. A key is a slash path such
	/// as "spells/beam/base": an XPath under the root element, whose inner text is the value. The
	/// file is loaded once, on the first request.
	/// </summary>
	public static class Config {

		private const string CONFIG_RESOURCE_PATH = "Config";

		private static XmlElement root;

		/// <summary>
		/// The inner text of the element at the given path. Throws KeyNotFoundException naming the
		/// key if there is no such element.
		/// </summary>
		public static string GetString (string key) {
			if (root == null) {
				XmlDocument document = new XmlDocument ();
				document.LoadXml ((Resources.Load (CONFIG_RESOURCE_PATH) as TextAsset).text);
				root = document.DocumentElement;
			}

			XmlNode node = root.SelectSingleNode (key);
			if (node == null) {
				throw new KeyNotFoundException ("Config key '" + key + "' not found in Resources/" + CONFIG_RESOURCE_PATH);
			}
			return node.InnerText.Trim ();
		}

		/// <summary>
		/// The value at the given path read as a float, in the invariant culture ("0.5").
		/// </summary>
		public static float GetFloat (string key) {
			return float.Parse (GetString (key), CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The value at the given path read as an int, in the invariant culture.
		/// </summary>
		public static int GetInt (string key) {
			return int.Parse (GetString (key), CultureInfo.InvariantCulture);
		}
	}
}
