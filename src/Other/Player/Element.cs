using Assets.Scripts.Other.Spells.Property;
using Assets.Scripts.Other.UI;
using UnityEngine;

namespace Assets.Scripts.Other.Player
{
	/// <summary>
	/// One building block of a spell: a named spell type with the properties it adds to a spell.
	/// Elements are read from the elements file (see PlayerSave) and are not changed afterwards.
	/// </summary>
	public class Element : Listable
	{
		private string name;
		private Texture2D icon;
		private string spellType;
		private PropertyList properties;

		/// <param name="spellType">The name of a spell type as SpellFactory knows it, e.g. "Beam".</param>
		public Element(string name, Texture2D icon, string spellType, PropertyList properties)
		{
			this.name = name;
			this.icon = icon;
			this.spellType = spellType;
			this.properties = properties;
		}

		public string GetName()
		{
			return name;
		}

		public Texture2D GetIcon()
		{
			return icon;
		}

		/// <summary>
		/// The name SpellFactory creates the spell type by: Projectile, Beam, Flamethrower, Shield or Mortar.
		/// </summary>
		public string GetSpellType()
		{
			return spellType;
		}

		/// <summary>
		/// Only the properties the element names; the others come from the default properties when
		/// asked for.
		/// </summary>
		public PropertyList GetProperties()
		{
			return properties;
		}
	}
}
