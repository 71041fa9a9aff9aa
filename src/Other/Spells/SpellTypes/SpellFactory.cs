using System;
using System.Linq;
using Assets.Scripts.Behaviours.Character;
using Assets.Scripts.Other.Spells.Property;
using UnityEngine;
using System.Runtime;

namespace Assets.Scripts.Other.Spells.SpellTypes
{
	public static class SpellFactory
	{
		/// <summary>
		/// Create a Spell using reflection and parse the given parameters. Uses the following format for constructors: "public ClassName(PropertyList properties, Spell parent, SpellGenerator childGenerator, PhysicalEffects physicalEffects, LayerMask layerMask)"
		/// </summary>
		/// <param name="name">The name of the <see cref="Spell"/> Type to instantiate.</param>
		/// <returns></returns>
		public static Spell Create(string name, PropertyList properties, Spell parent, SpellGenerator childGenerator, PhysicalEffects physicalEffects, LayerMask layerMask)
		{
			Spell instance;

			// Argument order must match the constructor signature exactly, or CreateInstance finds
			// no constructor and the call logs and returns null.
			var @params = new object[] { properties, parent, childGenerator, physicalEffects, layerMask };

			// The type name is repeated because each spell class is expected to sit in a namespace
			// of its own name, so "Fire" resolves to SpellTypes.Fire.Fire.
			var spellName = string.Concat(name, ".", name);

			var type = GetSpellType(spellName);

			try
			{
				instance = Activator.CreateInstance(type, @params) as Spell;
			}
			catch (MissingMethodException e)
			{
				Debug.LogError("Unable to construct Spell '" + type.Name + "' using reflection (Programming Error). Details follow:");
				Debug.LogError(e.Message);
				return null;
			}
			// Reached when the constructed type does not derive from Spell, because the "as" cast
			// yields null.
			if (instance == null)
			{
				throw new TypeLoadException("Unable to load spell: " + type.Name);
			}

			return instance;
		}

		/// <summary>
		/// Get the type from a given name
		/// </summary>
		/// <param name="name">The name of the type, relative to this namespace</param>
		/// <returns></returns>
		private static Type GetSpellType(string name)
		{
			var nameSpace = typeof(SpellFactory).Namespace;
			var fullName = nameSpace + "." + name;

			// Type.GetType with no assembly name searches only the calling assembly and mscorlib,
			// so spell types must live in this assembly.
			var type = Type.GetType(fullName);

			if (type == null)
			{
				throw new TypeLoadException(@"Unable to load spell of type: '" + fullName + @"'");
			}

			return type;
		}
	}
}
