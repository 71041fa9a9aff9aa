/*
 * Sets up three item lists for building spells: all elements go into the elements panel, and every
 * spell slot gets either a saved spell or an empty placeholder. MakeSpell moves the build panel's
 * elements into the selected slot and writes them to the save. EditSpell does the reverse: it
 * loads the selected spell into the build panel, puts a placeholder in its slot and removes it
 * from the save. The panels passed to the constructor are the only state these methods share.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Assets.Scripts.Behaviours.UI.Framework;
using Assets.Scripts.Other.Spells;
using Assets.Scripts.Other.UI;
using Assets.Scripts.Other.Player;
using Assets.Scripts.Other.Spells.Property;

namespace Assets.Scripts.Behaviours.Spells.SpellBuilding {
	public class SpellBuilder {
		private ItemList buildPanel;
		private ItemList spellPanel;
		private List<Texture2D> numberedIcons;

		public SpellBuilder(List<Element> elements, ItemList elementsPanel, ItemList buildPanel, ItemList spellPanel, int slots) {
			this.buildPanel = buildPanel;
			this.spellPanel = spellPanel;
		    

			// Fill elements panel with all elements
			foreach (var element in elements) elementsPanel.AddObject(element);

			// Load saved spells
			var savedSpells = PlayerSave.GetSpells();

			// Fill spell panel with saved spells
			for (int i = 0; i < slots; i++) {
				// Saved spells whose keys fall outside 0..slots-1 are never shown, and a slot with
				// no saved spell gets a SlotFiller.
				if (savedSpells.ContainsKey(i)) {
					var name = "Spell " + i;
					var icon = UIUtilities.GetNumberedIcon(i);
					var collection = new ElementCollection(name, icon, savedSpells[i]);
					spellPanel.AddObjectAt(collection, i, true);
				} else {
					var slotFiller = new SlotFiller(UIUtilities.GetNumberedIcon(i));
					spellPanel.AddObject(slotFiller);
				}
			}
		}

		public void MakeSpell() {
			// Nothing happens when the build panel is empty or no spell slot is selected, since
			// the selected index is then negative.
			if (buildPanel.Count() <= 0 || spellPanel.GetSelectedIndex() < 0) return;

			var elements = new List<Element>();
			// The foreach casts each build panel item to Element, so any other Listable in that
			// panel throws InvalidCastException.
			foreach (Element element in buildPanel) {
				elements.Add(element);
			}
			int selectedIndex = spellPanel.GetSelectedIndex();
			// Create new collection object
			var name = "Spell " + selectedIndex;
			var icon = UIUtilities.GetNumberedIcon(selectedIndex);
			var collection = new ElementCollection(name, icon, elements);

			// Add new spell to panel
			spellPanel.AddObjectAt(collection, selectedIndex, true);

			// Clear build panel
			buildPanel.Clear();

			// The save gets its own array copy of the elements, while the collection keeps the
			// list itself.
			PlayerSave.WriteSpell(selectedIndex, elements.ToArray());
		}

		public void EditSpell() {
			if (spellPanel.Count() <= 0) return;
			// Get spell from spell panel
			var collection = spellPanel.GetSelected() as ElementCollection;
			// A selected SlotFiller, or any entry that is not an ElementCollection, gives null
			// here, so editing an empty slot does nothing.
			if (collection == null) return;
			var elements = collection.GetElements();
			
			// Add it to build panel
			foreach (Element element in elements) {
				buildPanel.AddObject(element);
			}


			// Replace spell panel with new slot filler
			int selectedIndex = spellPanel.GetSelectedIndex();
			var slotFiller = new SlotFiller(UIUtilities.GetNumberedIcon(selectedIndex));
			spellPanel.AddObjectAt(slotFiller, selectedIndex, true);

			PlayerSave.RemoveSpellFromFile(selectedIndex, false);
		}
	}

	/// <summary>An object used maintain the position of the spell selection cursor when a spell is removed</summary>
	class SlotFiller : Listable {
		private Texture2D icon;
		public SlotFiller(Texture2D icon) { this.icon = icon; }
		public string GetName() {
			return "Empty Slot";
		}

		public Texture2D GetIcon() {
			return icon;
		}
	}

	/// <summary>
	/// Saved spell shown in the spell panel: a name, a numbered icon and its element list, which
	/// GetElements returns without copying.
	/// </summary>
	class ElementCollection : Listable {
		private string name;
		private Texture2D icon;
		private List<Element> elements;

		public ElementCollection(string name, Texture2D icon, List<Element> elements) {
			this.name = name;
			this.icon = icon;
			this.elements = elements;
		}

		public string GetName() {
			return name;
		}

		public Texture2D GetIcon() {
			return icon;
		}

		public List<Element> GetElements() {
			return elements;
		}
	}
}
