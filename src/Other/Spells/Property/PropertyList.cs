/*
 * Stores spell property values keyed by PropertyName and fills in missing names from XML
 * definitions. PropertyList keeps each PropertyType together with the generic type it was added
 * under. Get falls back to a PropertyLoader built over the configured default document, and
 * MergeElements combines several lists name by name through each type's Merge. PropertyLoader
 * reads XML from Unity Resources and finds a property's element by its enum name, taking that
 * element's children as string arguments. It then looks up the class name in a master list shared
 * by all loaders and builds that class by reflection; lookup failures are raised as
 * PropertyLoadException.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Other.Spells.Property.PropertyTypes;
using Assets.Scripts.Other.Utilities;

using UnityEngine;
using System.Collections;
using Assets.Scripts.Other.Application;

namespace Assets.Scripts.Other.Spells.Property
{
	public class PropertyList
	{

		/// <summary>
		/// Each value pairs the Type used at insertion with the instance. Get reads only the
		/// instance.
		/// </summary>
		private Dictionary<PropertyName, KeyValuePair<Type, PropertyType>> properties;
		private PropertyLoader defaultPropertyLoader;

		/// <summary>
		/// These are instance fields, so every PropertyList reads both config values when it is
		/// constructed.
		/// </summary>
		private string DEFAULT_PROPERTIES_PATH = Config.GetString ("properties/default_properties");
		private string DEFAULT_PROPERTIES_XPATH = Config.GetString ("properties/default_properties_xpath");

		public PropertyList()
		{
			this.properties = new Dictionary<PropertyName, KeyValuePair<Type, PropertyType>> ();
			// Each PropertyList builds its own loader, which loads and parses the default document
			// again. Only the master list is kept between loaders.
			defaultPropertyLoader = new PropertyLoader (DEFAULT_PROPERTIES_PATH, DEFAULT_PROPERTIES_XPATH);
		}

		public PropertyList(PropertyList old)
		{
			// Copies the entries, not the PropertyType objects, so both lists share the same
			// instances.
			this.properties = new Dictionary<PropertyName, KeyValuePair<Type, PropertyType>> (old.properties);
			defaultPropertyLoader = new PropertyLoader (DEFAULT_PROPERTIES_PATH, DEFAULT_PROPERTIES_XPATH);
		}

		public void Add<T>(T item) where T : PropertyType
		{
			// Dictionary.Add throws if the name is already present; Replace overwrites instead.
			properties.Add (item.GetPropertyName (), new KeyValuePair<Type, PropertyType> (typeof(T), item));
		}

		/// <summary>
		/// Replace an existing PropertyType with another one with the same name. If the name is not found, then the PropertyType is added to the list.
		/// </summary>
		public void Replace<T>(T item) where T : PropertyType
		{
			PropertyName name = item.GetPropertyName ();

			if (properties.ContainsKey (name))
			{
				properties [item.GetPropertyName ()] = new KeyValuePair<Type, PropertyType> (typeof(T), item);
			} 
			else
			{
				Add<T> (item);
			}
		}

		/// <summary>
		/// Get the specified PropertyType by name and Generic type. If the name does not exist, the default property is loaded. If the Generic type is different from the expected, the function will return null.
		/// </summary>
		public T Get<T>(PropertyName property)
		{
			object t;
			if (!properties.ContainsKey (property)) 
			{
				// A default is loaded on every call for a missing name and is not stored. Repeated
				// calls read the XML node again and construct a new instance each time.
				t = defaultPropertyLoader.LoadProperty (property);
			}
			else 
			{
				t = properties [property].Value;
			}

			// The check uses is, so any base type matches. MergeElements relies on this by asking
			// for PropertyType.
			if (!(t is T)) 
			{
				Debug.LogError ("Type mismatch in PropertyList: Requiested " + typeof(T).Name + ", got " + t.GetType().Name);
				// On a mismatch a reference-type caller gets null, not an exception.
				return default(T);
			}

			return (T) t;
		}

		public IEnumerator GetEnumerator ()
		{
			// Yields KeyValuePair<PropertyName, KeyValuePair<Type, PropertyType>> entries, not
			// bare PropertyType values.
			return properties.GetEnumerator ();
		}

		public static PropertyList MergeElements (List<PropertyList> lists)
		{
			PropertyList merged = new PropertyList ();

			//Prepare the lists to merge based on the PropertyNames
			OrderedDictionary <PropertyName, List<PropertyType>> dictionary = new OrderedDictionary<PropertyName, List<PropertyType>> ();
			foreach (PropertyList list in lists)
			{
				// Walking every enum value, not just the stored entries, means a name missing from
				// a list contributes its default. When this returns, the merged list therefore
				// holds an entry for every PropertyName.
				foreach (PropertyName name in Enum.GetValues (typeof(PropertyName))) 
				{
					PropertyType property = list.Get<PropertyType> (name);

					if (!dictionary.ContainsKey (name))
					{
						dictionary [name] = new List<PropertyType> ();
					}

					dictionary [name].Add (property);
				}
			}

			//Merge each propery list of equal names
			foreach (List<PropertyType> sameProperties in dictionary.Values)
			{
				// The first list's property drives the merge and receives the rest. For example,
				// NumericAveraging values 2 and 4 give first.Merge([4]), which returns the mean 3.
				// An empty lists argument leaves the dictionary empty, so an empty list is
				// returned.
				PropertyType first = sameProperties [0];
				sameProperties.Remove (first);

				PropertyType mergedProperty = first.Merge (sameProperties);

				// Added with T as PropertyType, so the stored Type is PropertyType rather than the
				// concrete class.
				merged.Add (mergedProperty);
			}

			return merged;
		}
	}

	/// <summary>
	/// Load Properties from the given XML 'root' node and from the file located on path. Each element in the node underneath the root must correspond to a valid PropertyType name, and each property must have an inner text of type "type" which must correspond to a valid PropertyType class name.
	/// </summary>
	class PropertyLoader 
	{
		/// <summary>
		/// Read once when the class initialises and resolved through Resources like the other
		/// documents.
		/// </summary>
		private static readonly string MASTER_PROPERTY_DIRECTORY = Config.GetString ("properties/master_list");
		private const string TYPE_ATTRIBUTE_NAME = "type";

		/// <summary>
		/// Shared by all loaders and loaded by whichever constructor first finds it null.
		/// </summary>
		private static System.Xml.XmlNode masterPropertyList;

		private System.Xml.XmlNode root;
		private string nameSpace;

		public PropertyLoader(string XMLFilePath, string propertiesXPath)
		{
			System.Xml.XmlDocument document = LoadDocument (XMLFilePath);
			// The XPath is evaluated from the document's root element, not from the document node.
			root = Navigate (document, propertiesXPath);
			// Class names from the master list are resolved in this namespace, the one that holds
			// NumericAveraging.
			nameSpace = typeof (NumericAveraging).Namespace;
			
			if (masterPropertyList == null) 
			{
				masterPropertyList = LoadDocument (MASTER_PROPERTY_DIRECTORY).DocumentElement;
			}
		}

		public PropertyLoader(System.Xml.XmlNode root)
		{
			this.root = root;
			nameSpace = typeof (NumericAveraging).Namespace;
			
			if (masterPropertyList == null) 
			{
				masterPropertyList = LoadDocument (MASTER_PROPERTY_DIRECTORY).DocumentElement;
			}
		}

		public PropertyType LoadProperty(PropertyName p)
		{
			// The definition supplies only the arguments. The class to build comes from the master
			// list, so both documents must use the same element name for the property.
			System.Xml.XmlNode node = LoadDeffinition (p);

			Dictionary <string, string> arguments = LoadArguments (node);

			string typeName = GetType (p);
			Type type = ParsePropertyType (p, typeName);

			return LoadPropertyType (p, type, arguments);
		}

		/// <summary>
		/// Loads the property of the given PropertyName to a PropertyType of the Generic type. If the given PropertyType does not match the loaded type, a PropertyLoadException is thrown (using the PropertyName, expected and given types to build a generic message).
		/// </summary>
		public T LoadProperty<T>(PropertyName p) where T : PropertyType
		{
			PropertyType loaded = LoadProperty (p);

			if (loaded == null)
			{
				return default(T);
			}

			// Requires an exact type match, so a subclass of T is rejected too.
			if (typeof (T) != loaded.GetType ()) 
			{
				String loadErrorMessage = "The PropertyType '"
					+ typeof(T).Name
					+ "' was requested for the PropertyName '"
					+ p
					+ "' . The correct type for this name is '"
					+ loaded.GetType().Name
					+ "'";

				throw new PropertyLoadException (loadErrorMessage);
			}

			return (T)(object)loaded;
		}

		public PropertyList LoadAllProperties()
		{
			PropertyList result = new PropertyList ();
			// Only child elements are selected; text and comment nodes under root are skipped.
			System.Xml.XmlNodeList propertyNodes = root.SelectNodes ("./*");

			if (propertyNodes == null) 
			{
				String exceptionMessage = "XML file '" + root.Name + "' had no elements at the given XPath";
				throw new PropertyLoadException (exceptionMessage);
			}

			foreach (System.Xml.XmlNode node in propertyNodes)
			{
				// Element names must match an enum name exactly, including case.
				PropertyName? mayP = GetPropertyName (node.Name);

				if (!mayP.HasValue) 
				{
					String exceptionMessage = "XML file '" + root.Name + "' had a PropertyName that does not exist: '" + node.Name + "'";
					throw new PropertyLoadException (exceptionMessage);
				}

				PropertyName p = mayP.Value;

				// LoadProperty selects the first element with that name again. A repeated element
				// therefore yields the same property twice, and Add then throws.
				result.Add (LoadProperty (p));
			}

			return result;
		}

		private System.Xml.XmlDocument LoadDocument (string path)
		{
			// Resources.Load takes a path under a Resources folder, without the file extension.
			TextAsset xmlTextAsset = Resources.Load (path) as TextAsset;
			if (xmlTextAsset == null)
			{
				String exceptionMessage = "Invalid XML path: '" + path + "'";
				throw new PropertyLoadException (exceptionMessage);
			}

			System.IO.MemoryStream stream = new System.IO.MemoryStream(xmlTextAsset.bytes);
			System.Xml.XmlDocument document = new System.Xml.XmlDocument ();
			// With no resolver, external DTDs and entities are not fetched while the document
			// loads.
			document.XmlResolver = null;

			try
			{
				document.Load (stream);
			}
			catch (System.Xml.XmlException exception)
			{
				String exceptionMessage = "Unable to read file as XML (it does exist though): '" + path + "' \n " + exception.Message;
				throw new PropertyLoadException (exceptionMessage);
			}

			return document;
		}

		private System.Xml.XmlNode Navigate (System.Xml.XmlDocument doc, string navTo)
		{
			System.Xml.XmlElement root = doc.DocumentElement;

			if (root == null)
			{
				String exceptionMessage = "XML Document has no root: '" + doc.Name + "'";
				throw new PropertyLoadException (exceptionMessage);
			}

			System.Xml.XmlNode navigated = root.SelectSingleNode (navTo);

			if (navigated == null) {
				String exceptionMessage = "Invalid properties xpath: '" + navTo + "' For document: '" + doc.Name + "'";
				throw new PropertyLoadException (exceptionMessage);
			}

			return navigated;
		}

		private System.Xml.XmlNode LoadDeffinition (PropertyName p)
		{
			// The enum name is used as an XPath step, which selects root's first child element
			// with that name.
			System.Xml.XmlNode node = root.SelectSingleNode (p.ToString ());
			if (node == null)
			{
				String exceptionMessage = "No property of name '" + p + "' found in document";
				throw new PropertyLoadException (exceptionMessage);
			}

			return node;
		}

		private Dictionary<string, string> LoadArguments (System.Xml.XmlNode node)
		{
			Dictionary<string, string> arguments = new Dictionary<string, string>();
			// Every child node becomes an entry keyed by its node name, with its text as the
			// value. A repeated name makes Add throw ArgumentException.
			foreach (System.Xml.XmlNode n in node.ChildNodes)
			{
				string key = n.Name;
				string value = n.InnerText;

				arguments.Add (key, value);
			}
			return arguments;
		}

		private string GetType (PropertyName propertyName)
		{
			// The XmlNode indexer returns the first child element with that name, or null if there
			// is none.
			System.Xml.XmlNode node = masterPropertyList [propertyName.ToString ()];

			if (node == null) 
			{
				throw new PropertyLoadException ("'" + propertyName + "' did not have an entry in the masterList");
			}

			System.Xml.XmlNode typeNode = node [TYPE_ATTRIBUTE_NAME];

			if (typeNode == null) 
			{
				throw new PropertyLoadException ("'" + propertyName + "' did not have a type element in the masterList");
			}

			string typeString = typeNode.InnerText;

			if (string.IsNullOrEmpty (typeString)) 
			{
				throw new PropertyLoadException ("'" + propertyName + "' type value was invalid");
			}

			return typeNode.InnerText;
		}

		private Type ParsePropertyType (PropertyName p, string typeName)
		{
			// Type.GetType with a namespace-qualified name searches only the calling assembly and
			// mscorlib. For example, "Audio" becomes the PropertyTypes namespace followed by
			// ".Audio".
			System.Type t = System.Type.GetType (nameSpace + "." + typeName);

			if (t == null) 
			{
				String loadErrorMessage = "Invalid type for property '" + p + "' in document";
				throw new PropertyLoadException (loadErrorMessage);
			}
			return t;
		}

		private PropertyType LoadPropertyType (PropertyName p, Type t, Dictionary<string, string> args)
		{
			// The target class needs a public constructor taking (PropertyName, Dictionary<string,
			// string>), as Audio and NumericAveraging have.
			object[] constructorParameters = new object[] { p, args };
			PropertyType type;
			try 
			{
				// Only MissingMethodException is caught here. An exception thrown inside the
				// constructor, such as InvalidPropertyDefinitionException, reaches the caller
				// wrapped in TargetInvocationException.
				type = System.Activator.CreateInstance (t, constructorParameters) as PropertyType;
			}
			catch (MissingMethodException m) 
			{
				throw new PropertyLoadException ("No Constructor for PropertyType '" + t.Name + "' found. This is a programming issue. \n" + m.Message);
			}

			// Null here means the constructed class is not a PropertyType.
			if (type == null)
			{
				throw new PropertyLoadException ("Failed to load a PropertyType from the given type: " + nameSpace + "." + t.Name);
			}
			return type;
		}

		private PropertyName? GetPropertyName(string nameString)
		{
			// Scans the enum in order with an exact string comparison and returns null when
			// nothing matches.
			foreach (PropertyName p in Enum.GetValues (typeof(PropertyName)))
			{
				if (p.ToString().Equals (nameString)) 
				{
					return p;
				}
			}
			return null;
		}
	}

	class PropertyLoadException : Exception {
		public PropertyLoadException(string message) : base(message)
		{
		}
	}
}
