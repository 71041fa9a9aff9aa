using UnityEngine;
using Assets.Scripts.Behaviours.UI.Framework;
using Assets.Scripts.Other.UI;

namespace Assets.Scripts.Behaviours.UI.Actions
{
    //MOVES elements from one list to another, with the option
    //to remove them from the original list, WITHOUT removing
    //the game objects themselves
    public class ItemListMover : ButtonAction
    {
        public bool shouldRemove;
        public bool shouldAdd;
        public ItemList from, to;

        public override void Preform()
        {
            // A value of -1 means nothing is selected, and then the button does nothing.
            int selectedIndex = from.GetSelectedIndex();

            if(selectedIndex != -1)
            {
                // Adding comes first because RemoveObject shifts the selection, and GetSelected
                // would then read the wrong entry.
                if (shouldAdd)
                    to.AddObject(from.GetSelected());
                if (shouldRemove)
                    from.RemoveObject(selectedIndex);
            }
        }
    }
}
