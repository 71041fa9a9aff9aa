using System.Collections.Generic;
using UnityEngine;

using Assets.Scripts.Behaviours.Character;
using Assets.Scripts.Other.Player;
using Assets.Scripts.Other.Spells;
using Assets.Scripts.Other.Spells.Property;

namespace Assets.Scripts.Behaviours.Player
{
    /// <summary>
    /// Turns the player's saved spells into spells and casts them.
    /// The number keys 1 to 5 pick the spell slots 0 to 4; the left mouse button begins the cast
    /// of the picked spell, keeps casting while held and ends the cast when released. Spells are
    /// cast from the player's position towards the directionObject (the crosshair).
    /// </summary>
    [RequireComponent(typeof(PhysicalEffects))]
    public class PlayerSpellCaster : MonoBehaviour
    {
        private static readonly KeyCode[] SLOT_KEYS =
        {
            KeyCode.Alpha1, KeyCode.Alpha2, KeyCode.Alpha3, KeyCode.Alpha4, KeyCode.Alpha5
        };

        public GameObject directionObject;                  //gameobject that points in the direction crosshair is pointing
        public LayerMask layerMask;                         //what the spells can hit

        private Dictionary<int, Spell> spells;
        private int selectedSlot = 0;
        private Spell castingSpell;                         //the spell whose cast the button began, until released

        void Start()
        {
            PhysicalEffects pEffects = GetComponent<PhysicalEffects>();
            spells = new Dictionary<int, Spell>();
            foreach (KeyValuePair<int, List<Element>> saved in PlayerSave.GetSpells())
            {
                if (saved.Value == null || saved.Value.Count == 0)
                {
                    continue;
                }
                spells[saved.Key] = MakeSpell(saved.Value, pEffects);
            }
        }

        void Update()
        {
            for (int i = 0; i < SLOT_KEYS.Length; i++)
            {
                if (Input.GetKeyDown(SLOT_KEYS[i]))
                {
                    SelectSlot(i);
                }
            }

            Vector3 position = transform.position;
            Vector3 direction = (directionObject.transform.position - position).normalized;

            if (Input.GetMouseButtonDown(0))
            {
                // Taken from the slot now, so the spell released is the spell begun.
                spells.TryGetValue(selectedSlot, out castingSpell);
                if (castingSpell != null)
                {
                    castingSpell.CastBegin(position, direction);
                }
            }
            if (castingSpell != null && Input.GetMouseButton(0))
            {
                castingSpell.ContinuousCast(position, direction);
            }
            if (castingSpell != null && Input.GetMouseButtonUp(0))
            {
                EndCast();
            }

            foreach (Spell spell in spells.Values)
            {
                spell.Update();
            }
        }

        void LateUpdate()
        {
            foreach (Spell spell in spells.Values)
            {
                spell.LateUpdate();
            }
        }

        /// <summary>
        /// A cast still held is ended before another slot is picked.
        /// </summary>
        private void SelectSlot(int slot)
        {
            if (slot == selectedSlot)
            {
                return;
            }
            if (castingSpell != null)
            {
                EndCast();
            }
            selectedSlot = slot;
        }

        private void EndCast()
        {
            castingSpell.CastEnd();
            castingSpell = null;
        }

        /// <summary>
        /// Element k of the saved spell becomes a generator of its spell type with the properties
        /// of elements k to the last merged, whose child is the generator of element k + 1. The
        /// first generator makes the spell; its spells generate their children themselves.
        /// </summary>
        private Spell MakeSpell(List<Element> elements, PhysicalEffects pEffects)
        {
            SpellGenerator child = null;
            for (int k = elements.Count - 1; k >= 0; k--)
            {
                List<PropertyList> properties = new List<PropertyList>();
                for (int i = k; i < elements.Count; i++)
                {
                    properties.Add(elements[i].GetProperties());
                }
                SpellGenerator generator = new SpellGenerator(elements[k].GetSpellType(), PropertyList.MergeElements(properties), pEffects, layerMask);
                if (child != null)
                {
                    generator.SetChild(child);
                }
                child = generator;
            }
            return child.GenerateSpell(null);
        }
    }
}
