/*
 * Connects the spell building screen's two buttons to a SpellBuilder. Start registers this object
 * as an observer on each button's Subject, then builds the SpellBuilder from the player's acquired
 * elements, the three item panels and the slot count. Clicked forwards a press of the make or edit
 * button to the matching builder method; hover events are ignored.
 */
using System.Collections.Generic;
using Assets.Scripts.Behaviours.UI.Actions;
using Assets.Scripts.Behaviours.UI.Framework;
using Assets.Scripts.Other.Player;
using Assets.Scripts.Other.Spells;
using UnityEngine;

namespace Assets.Scripts.Behaviours.Spells.SpellBuilding
{
    /// <summary>
    /// Deals with management of the spell build UI, including methods for making and editing spells.
    /// </summary>
    public class SpellBuildManager : MonoBehaviour, Other.UI.ButtonObserver
    {
        public ItemList elementPanel;
        public ItemList buildPanel;
        public ItemList spellPanel;
        public Button makeSpellButton;
        public Button editSpellButton;

        public int spellSlots = 5;                          //number of spells available

        private SpellBuilder builder;

        public void Start()
        {
            var makeSubject = makeSpellButton.GetComponent<Subject>();
            if (makeSubject == null)
            {
                Debug.LogError("'Make Spell' Button did not have a Subject component");
                // Returning here leaves both buttons unregistered and the builder unset.
                return;
            }

            var editSubject = editSpellButton.GetComponent<Subject>();
            if (editSubject == null)
            {
                Debug.LogError("'Edit Spell' Button did not have a Subject component");
                return;
            }

            makeSubject.AddObserver(this);
            editSubject.AddObserver(this);

            List<Element> elements = PlayerSave.GetAquiredElements();
            builder = new SpellBuilder(elements, elementPanel, buildPanel, spellPanel, spellSlots);
        }

        public void Clicked(Button button)
        {
            // Buttons are told apart by reference, so a click reported by any other button does
            // nothing.
            if (button == makeSpellButton)
            {
                builder.MakeSpell();
            }
            else if (button == editSpellButton)
            {
                builder.EditSpell();
            }
        }

        public void MouseEnter(Button button)
        {
        }

        public void MouseExit(Button button)
        {
        }
    }
}
