using UnityEngine;
using System.Collections.Generic;
using System.Linq;

using Assets.Scripts.Other.Spells.Property;
using Assets.Scripts.Other.Spells.Property.PropertyTypes;
using Assets.Scripts.Other.Spells.SpellTypes;
using Assets.Scripts.Behaviours.Character;

namespace Assets.Scripts.Other.Spells {
    /// <summary>
    /// Spell generator bundles the type of spell with a property list used to generate it.
    /// 
    /// Primary use of the SpellGenerator is to create a template for generating a spell. Because of the behaviour of spell templates, the
    /// GenerateSpell object cannot be called in the constructor, since it will result in spells with the same set of properties being
    /// returned every time.
    /// </summary>
    public class SpellGenerator {
        /// <summary>
        /// Name passed to SpellFactory to choose which spell class to build.
        /// </summary>
        private string spellType;
        private PropertyList properties;
        private PhysicalEffects pEffects;
        private LayerMask layerMask;
        // SpellGenerator will generate spell who's Spell.child property for use in forking spells
        private SpellGenerator child;
        // A set of properties mean to override properties in this.properties
        private HashSet<PropertyType> overrides;

        /// <summary>
        /// Create a SpellGenerator with the provided spell type and property list
        /// </summary>
        public SpellGenerator(string spellType, PropertyList properties, PhysicalEffects pEffects, LayerMask layerMask) {
            this.spellType = spellType;   
            this.properties = properties;  
            this.pEffects = pEffects;
            this.layerMask = layerMask;

            // Overrides are matched by property name in HasOverride. AddOverride itself does not
            // stop two overrides for the same name from being added.
            overrides = new HashSet<PropertyType>();
        }

        /// <summary>
        /// Create a spell using this SpellGenerator's spell type and properties
        /// </summary>
        /// <param name="parent">the parent spell the spell being generated. If not null, the spell will
        /// share channeling properties (such as aim speed and movement)</param>
        public Spell GenerateSpell(Spell parent) {
            // Each call builds a new property list from the template plus overrides, so spells
            // generated earlier keep their own values.
            var properties = GetOverridenProperties();

            // The child generator is passed down so the new spell can create its own children.
            return SpellFactory.Create(spellType, properties, parent, child, pEffects, layerMask);
        }

        /// <summary>
        /// Set the SpellGenerator associated with the spell this generator will generate
        /// </summary>
        public void SetChild(SpellGenerator c) {
            // The earlier child is replaced, not kept alongside the new one.
            if (child != null) Debug.LogWarning("Setting a child to a spell generator that already has a child");
            child = c;          
        }

        /// <summary>
        /// Add a PropertyType to the overrides set. If this generator is asked to generate a spell, a property
        /// found in the overrides set will replace those in the generator's property list.
        /// </summary>
        public void AddOverride(PropertyType property) {
            overrides.Add(property);
        }

        /// <summary>
        /// Determine if the generator has the overriden property type
        /// </summary>
        public bool HasOverride(PropertyName property) {
            return overrides.Any(pt => pt.GetPropertyName() == property);
        }

        /// <summary>
        /// Get this generators properties without overrides
        /// </summary>
        public PropertyList GetProperties() {
            return properties;
        }

        /// <summary>
        /// Gets a copy of the generators properties with the overrides applies
        /// </summary>
        private PropertyList GetOverridenProperties() {
            // Use copy constructor to avoid modifying the property list, since this SpellGenerator is a template
            var properties = new PropertyList(this.properties);
            // Overrides are applied in set order, which is unspecified.
            foreach (var o in overrides) {
                properties.Replace<PropertyType>(o);
            }
            return properties;
        }
    }
}
