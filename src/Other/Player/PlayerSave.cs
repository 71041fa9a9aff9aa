using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using Assets.Scripts.Other.Application;
using Assets.Scripts.Other.Spells.Property;
using UnityEngine;

namespace Assets.Scripts.Other.Player
{
	/// <summary>
	/// Reads the elements the player has and keeps the player's spells in the save file. The save
	/// file is plain XML holding each spell's slot and the names of its elements in order:
	/// <code>
	/// &lt;spells&gt;
	///   &lt;spell slot="0"&gt;&lt;element&gt;Fire&lt;/element&gt;&lt;element&gt;Light&lt;/element&gt;&lt;/spell&gt;
	/// &lt;/spells&gt;
	/// </code>
	/// The names are turned back into elements through the elements file, so a changed element
	/// changes every saved spell that uses it.
	/// </summary>
	public static class PlayerSave
	{
		/// <summary>
		/// Resources path of the elements file.
		/// </summary>
		private static readonly string ELEMENTS_PATH = Config.GetString("player/elements");

		/// <summary>
		/// File system path of the save file, relative to the current directory unless rooted.
		/// </summary>
		private static readonly string SAVE_FILE = Config.GetString("player/save_file");

		private const string ELEMENT_NODE = "element";
		private const string ELEMENT_NAME_NODE = "name";
		private const string ELEMENT_ICON_NODE = "icon";
		private const string ELEMENT_SPELL_TYPE_NODE = "spell_type";
		private const string ELEMENT_PROPERTIES_NODE = "properties";

		private const string SAVE_ROOT_NODE = "spells";
		private const string SPELL_NODE = "spell";
		private const string SLOT_ATTRIBUTE = "slot";

		/// <summary>
		/// Every element of the elements file, in its order. Nothing in the game acquires elements,
		/// so the player has all of them. An element the file defines badly is logged and left out.
		/// </summary>
		public static List<Element> GetAquiredElements()
		{
			List<Element> elements = new List<Element>();

			TextAsset elementsFile = Resources.Load(ELEMENTS_PATH) as TextAsset;
			if (elementsFile == null)
			{
				Debug.LogError("No elements file at '" + ELEMENTS_PATH + "'");
				return elements;
			}

			XmlDocument document = new XmlDocument();
			document.XmlResolver = null;
			try
			{
				document.Load(new MemoryStream(elementsFile.bytes));
			}
			catch (XmlException e)
			{
				Debug.LogError("The elements file '" + ELEMENTS_PATH + "' is not valid XML: " + e.Message);
				return elements;
			}

			foreach (XmlNode node in document.DocumentElement.SelectNodes(ELEMENT_NODE))
			{
				Element element = ReadElement(node);
				if (element != null)
				{
					elements.Add(element);
				}
			}

			return elements;
		}

		/// <summary>
		/// The saved spells by slot, each the list of its elements in order. No save file means no
		/// spells. A name the elements file lacks is logged and left out, and a spell left with no
		/// elements is left out.
		/// </summary>
		public static Dictionary<int, List<Element>> GetSpells()
		{
			Dictionary<int, List<Element>> spells = new Dictionary<int, List<Element>>();

			XmlDocument save = LoadSave();
			if (save == null)
			{
				return spells;
			}

			Dictionary<string, Element> elementsByName = new Dictionary<string, Element>();
			foreach (Element element in GetAquiredElements())
			{
				elementsByName[element.GetName()] = element;
			}

			foreach (XmlElement spellNode in save.DocumentElement.SelectNodes(SPELL_NODE))
			{
				int slot;
				if (!TryGetSlot(spellNode, out slot))
				{
					Debug.LogWarning("A spell in the save file has no valid slot: '" + spellNode.GetAttribute(SLOT_ATTRIBUTE) + "'");
					continue;
				}

				List<Element> spell = new List<Element>();
				foreach (XmlNode elementNode in spellNode.SelectNodes(ELEMENT_NODE))
				{
					string name = elementNode.InnerText.Trim();
					if (elementsByName.ContainsKey(name))
					{
						spell.Add(elementsByName[name]);
					}
					else
					{
						Debug.LogWarning("The saved spell in slot " + slot + " names an unknown element: '" + name + "'");
					}
				}

				if (spell.Count > 0)
				{
					spells[slot] = spell;
				}
			}

			return spells;
		}

		/// <summary>
		/// Saves the elements as the spell of the slot, replacing any spell it had. The other slots
		/// are kept.
		/// </summary>
		public static void WriteSpell(int slot, Element[] elements)
		{
			XmlDocument save = LoadSave() ?? NewSave();

			foreach (XmlElement spellNode in SpellNodes(save))
			{
				int existing;
				if (TryGetSlot(spellNode, out existing) && existing == slot)
				{
					save.DocumentElement.RemoveChild(spellNode);
				}
			}

			XmlElement newSpell = save.CreateElement(SPELL_NODE);
			newSpell.SetAttribute(SLOT_ATTRIBUTE, slot.ToString(CultureInfo.InvariantCulture));
			foreach (Element element in elements)
			{
				XmlElement elementNode = save.CreateElement(ELEMENT_NODE);
				elementNode.InnerText = element.GetName();
				newSpell.AppendChild(elementNode);
			}

			// Kept in slot order, so the file reads like the spell panel.
			XmlNode before = null;
			foreach (XmlElement spellNode in SpellNodes(save))
			{
				int existing;
				if (TryGetSlot(spellNode, out existing) && existing > slot)
				{
					before = spellNode;
					break;
				}
			}
			save.DocumentElement.InsertBefore(newSpell, before);

			Save(save);
		}

		/// <summary>
		/// Removes the spell of the slot from the save file. With shiftLaterSlots, every spell in a
		/// later slot moves down one slot (slot 3 becomes 2); without it, they keep their slots. No
		/// save file is left as it is.
		/// </summary>
		public static void RemoveSpellFromFile(int slot, bool shiftLaterSlots)
		{
			XmlDocument save = LoadSave();
			if (save == null)
			{
				return;
			}

			foreach (XmlElement spellNode in SpellNodes(save))
			{
				int existing;
				if (!TryGetSlot(spellNode, out existing))
				{
					continue;
				}

				if (existing == slot)
				{
					save.DocumentElement.RemoveChild(spellNode);
				}
				else if (shiftLaterSlots && existing > slot)
				{
					spellNode.SetAttribute(SLOT_ATTRIBUTE, (existing - 1).ToString(CultureInfo.InvariantCulture));
				}
			}

			Save(save);
		}

		/// <summary>
		/// An element from its node of the elements file, or null (logged) when the node lacks a
		/// name, a spell type or properties, or its properties do not load.
		/// </summary>
		private static Element ReadElement(XmlNode node)
		{
			XmlNode nameNode = node[ELEMENT_NAME_NODE];
			XmlNode spellTypeNode = node[ELEMENT_SPELL_TYPE_NODE];
			XmlNode propertiesNode = node[ELEMENT_PROPERTIES_NODE];

			if (nameNode == null || spellTypeNode == null || propertiesNode == null)
			{
				Debug.LogError("An element in '" + ELEMENTS_PATH + "' needs a " + ELEMENT_NAME_NODE + ", a "
					+ ELEMENT_SPELL_TYPE_NODE + " and " + ELEMENT_PROPERTIES_NODE + ": " + node.OuterXml);
				return null;
			}

			string name = nameNode.InnerText.Trim();

			Texture2D icon = null;
			XmlNode iconNode = node[ELEMENT_ICON_NODE];
			if (iconNode != null)
			{
				icon = Resources.Load(iconNode.InnerText.Trim()) as Texture2D;
			}
			if (icon == null)
			{
				Debug.LogWarning("The element '" + name + "' has no icon");
			}

			PropertyList properties;
			try
			{
				properties = new PropertyLoader(propertiesNode).LoadAllProperties();
			}
			catch (Exception e)
			{
				Debug.LogError("The properties of the element '" + name + "' did not load: " + e.Message);
				return null;
			}

			return new Element(name, icon, spellTypeNode.InnerText.Trim(), properties);
		}

		/// <summary>
		/// The save file as a document, or null when there is none. A save file that is not valid
		/// XML is logged and counts as none, so the next write replaces it.
		/// </summary>
		private static XmlDocument LoadSave()
		{
			if (!File.Exists(SAVE_FILE))
			{
				return null;
			}

			XmlDocument save = new XmlDocument();
			save.XmlResolver = null;
			try
			{
				save.Load(SAVE_FILE);
			}
			catch (XmlException e)
			{
				Debug.LogError("The save file '" + SAVE_FILE + "' is not valid XML and is ignored: " + e.Message);
				return null;
			}

			if (save.DocumentElement == null || save.DocumentElement.Name != SAVE_ROOT_NODE)
			{
				Debug.LogError("The save file '" + SAVE_FILE + "' has no " + SAVE_ROOT_NODE + " root and is ignored");
				return null;
			}

			return save;
		}

		private static XmlDocument NewSave()
		{
			XmlDocument save = new XmlDocument();
			save.AppendChild(save.CreateXmlDeclaration("1.0", "utf-8", null));
			save.AppendChild(save.CreateElement(SAVE_ROOT_NODE));
			return save;
		}

		private static void Save(XmlDocument save)
		{
			string directory = Path.GetDirectoryName(Path.GetFullPath(SAVE_FILE));
			Directory.CreateDirectory(directory);

			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			settings.IndentChars = "\t";
			settings.Encoding = new UTF8Encoding(false);

			using (XmlWriter writer = XmlWriter.Create(SAVE_FILE, settings))
			{
				save.Save(writer);
			}
		}

		/// <summary>
		/// A copy of the spell nodes, so nodes can be removed while going through them.
		/// </summary>
		private static List<XmlElement> SpellNodes(XmlDocument save)
		{
			List<XmlElement> nodes = new List<XmlElement>();
			foreach (XmlElement spellNode in save.DocumentElement.SelectNodes(SPELL_NODE))
			{
				nodes.Add(spellNode);
			}
			return nodes;
		}

		private static bool TryGetSlot(XmlElement spellNode, out int slot)
		{
			return int.TryParse(spellNode.GetAttribute(SLOT_ATTRIBUTE), NumberStyles.Integer, CultureInfo.InvariantCulture, out slot);
		}
	}
}
