/*
 * Button action that loads the scene whose build index is set in sceneIndex.
 */
using Assets.Scripts.Other.UI;
using UnityEngine;

namespace Assets.Scripts.Behaviours.UI.Actions
{
    public class ChangeScene : ButtonAction
    {
        public int sceneIndex;

        public override void Preform()
        {
            UnityEngine.Application.LoadLevel(sceneIndex);
        }
    }
}
