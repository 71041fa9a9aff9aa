/*
 * Button action that quits the running application when pressed.
 */
using Assets.Scripts.Other.UI;
using UnityEngine;

namespace Assets.Scripts.Behaviours.UI.Actions
{
    public class Exit : ButtonAction
    {
        public override void Preform()
        {
            UnityEngine.Application.Quit();
        }
    }
}
