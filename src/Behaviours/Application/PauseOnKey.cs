/*
 * Pauses the Unity editor through Debug.Break on every frame the configured key is held.
 */
using UnityEngine;

namespace Assets.Scripts.Behaviours.Application
{
    class PauseOnKey : MonoBehaviour
    {
        public KeyCode key;

        void Update()
        {
            if (Input.GetKey(key))
            {
                Debug.Break();
            }
        }
    }
}
