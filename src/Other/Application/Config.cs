using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using Assets.Scripts.Other.Application.Logging;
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
			XmlNode node = null;
			try {
				node = GetRoot ().SelectSingleNode (key);
			} catch (System.Xml.XPath.XPathException e) {
				throw new KeyNotFoundException ("Invalid config key '" + key + "': " + e.Message);
			}

			if (node == null) {
				throw new KeyNotFoundException ("Config key '" + key + "' not found in Resources/" + CONFIG_RESOURCE_PATH);
			}

			return node.InnerText.Trim ();
		}

		/// <summary>
		/// The value at the given path read as a float, in the invariant culture ("0.5").
		/// </summary>
		public static float GetFloat (string key) {
			string text = GetString (key);
			float value;
			if (!float.TryParse (text, NumberStyles.Float, CultureInfo.InvariantCulture, out value)) {
				throw new ParseException ("Config key '" + key + "' is not a float: '" + text + "'");
			}
			return value;
		}

		/// <summary>
		/// The value at the given path read as an int, in the invariant culture.
		/// </summary>
		public static int GetInt (string key) {
			string text = GetString (key);
			int value;
			if (!int.TryParse (text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value)) {
				throw new ParseException ("Config key '" + key + "' is not an int: '" + text + "'");
			}
			return value;
		}

		private static XmlElement GetRoot () {
			if (root != null) {
				return root;
			}

			TextAsset asset = Resources.Load (CONFIG_RESOURCE_PATH) as TextAsset;
			if (asset == null) {
				throw new InvalidOperationException ("Unable to load the config file Resources/" + CONFIG_RESOURCE_PATH);
			}

			XmlDocument document = new XmlDocument ();
			document.XmlResolver = null;
			document.LoadXml (asset.text);

			if (document.DocumentElement == null) {
				throw new InvalidOperationException ("The config file Resources/" + CONFIG_RESOURCE_PATH + " has no root element");
			}

			root = document.DocumentElement;
			return root;
		}
	}
}
