/*
 * Button action that switches the listed objects on, then others off. An object in both arrays
 * ends up inactive, because deactivation runs second.
 */
using Assets.Scripts.Behaviours.UI.Actions;
using Assets.Scripts.Other.UI;
using UnityEngine;

namespace Assets.Scripts.Behaviours.UI.Actions
{
    public class GameObjectActivity : ButtonAction
    {
        public GameObject[] activate;
        public GameObject[] deactivate;

        public override void Preform()
        {
            foreach (GameObject go in activate)
                go.SetActive(true);
            foreach (GameObject go in deactivate)
                go.SetActive(false);
        }
    }
}
