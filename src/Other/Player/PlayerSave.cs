using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Assets.Scripts.Other.Application;
using Assets.Scripts.Other.Spells.Property;
using UnityEngine;

namespace Assets.Scripts.Other.Player
{
	/// <summary>
	/// Reads the elements the player has and keeps the player's spells in the save file, plain XML
	/// holding each spell's slot and the names of its elements in order:
	/// &lt;spells&gt;&lt;spell slot="0"&gt;&lt;element&gt;Fire&lt;/element&gt;&lt;/spell&gt;&lt;/spells&gt;
	/// </summary>
	public static class PlayerSave
	{
		private static readonly string ELEMENTS_PATH = Config.GetString("player/elements");
		/// <summary>
		/// File system path, relative to the current directory.
		/// </summary>
		private static readonly string SAVE_FILE = Config.GetString("player/save_file");

		/// <summary>
		/// Every element of the elements file: nothing in the game acquires elements, so the player
		/// has all of them.
		/// </summary>
		public static List<Element> GetAquiredElements()
		{
			TextAsset file = Resources.Load(ELEMENTS_PATH) as TextAsset;
			XmlDocument document = new XmlDocument();
			document.Load(new MemoryStream(file.bytes));

			List<Element> elements = new List<Element>();
			foreach (XmlNode node in document.DocumentElement.SelectNodes("element"))
			{
				Texture2D icon = Resources.Load(node["icon"].InnerText) as Texture2D;
				PropertyList properties = new PropertyLoader(node["properties"]).LoadAllProperties();
				elements.Add(new Element(node["name"].InnerText, icon, node["spell_type"].InnerText, properties));
			}
			return elements;
		}

		/// <summary>
		/// The saved spells by slot, each the list of its elements in order; no save file, no spells.
		/// </summary>
		public static Dictionary<int, List<Element>> GetSpells()
		{
			Dictionary<int, List<Element>> spells = new Dictionary<int, List<Element>>();
			if (!File.Exists(SAVE_FILE))
			{
				return spells;
			}

			List<Element> elements = GetAquiredElements();
			foreach (XmlElement spellNode in LoadSave().DocumentElement.SelectNodes("spell"))
			{
				List<Element> spell = new List<Element>();
				foreach (XmlNode elementNode in spellNode.SelectNodes("element"))
				{
					spell.Add(elements.Find(e => e.GetName() == elementNode.InnerText));
				}
				spells[int.Parse(spellNode.GetAttribute("slot"))] = spell;
			}
			return spells;
		}

		/// <summary>
		/// Saves the elements as the spell of the slot, replacing any spell it had.
		/// </summary>
		public static void WriteSpell(int slot, Element[] elements)
		{
			XmlDocument save = LoadSave();
			RemoveSpellFromFile(save, slot, false);

			XmlElement spellNode = save.CreateElement("spell");
			spellNode.SetAttribute("slot", slot.ToString());
			foreach (Element element in elements)
			{
				spellNode.AppendChild(save.CreateElement("element")).InnerText = element.GetName();
			}
			save.DocumentElement.AppendChild(spellNode);
			save.Save(SAVE_FILE);
		}

		/// <summary>
		/// Removes the spell of the slot. With shiftLaterSlots every later spell moves down one slot;
		/// without it, they keep their slots.
		/// </summary>
		public static void RemoveSpellFromFile(int slot, bool shiftLaterSlots)
		{
			XmlDocument save = LoadSave();
			RemoveSpellFromFile(save, slot, shiftLaterSlots);
			save.Save(SAVE_FILE);
		}

		private static void RemoveSpellFromFile(XmlDocument save, int slot, bool shiftLaterSlots)
		{
			// A copy, since nodes are removed on the way.
			foreach (XmlElement spellNode in save.DocumentElement.SelectNodes("spell").Cast<XmlElement>().ToList())
			{
				int existing = int.Parse(spellNode.GetAttribute("slot"));
				if (existing == slot)
				{
					save.DocumentElement.RemoveChild(spellNode);
				}
				else if (shiftLaterSlots && existing > slot)
				{
					spellNode.SetAttribute("slot", (existing - 1).ToString());
				}
			}
		}

		/// <summary>
		/// The save file, or a new empty one when there is none.
		/// </summary>
		private static XmlDocument LoadSave()
		{
			XmlDocument save = new XmlDocument();
			if (File.Exists(SAVE_FILE))
			{
				save.Load(SAVE_FILE);
			}
			else
			{
				save.AppendChild(save.CreateElement("spells"));
			}
			return save;
		}
	}
}
