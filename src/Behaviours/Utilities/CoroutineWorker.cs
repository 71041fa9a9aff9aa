/*
 * Calls Update on each registered Updatable at a fixed interval from a coroutine, and renames its
 * game object to show how many it holds. Constructor must run before AddUpdatable, because it
 * creates the list and starts the loop.
 */
using Assets.Scripts.Other.Utilities.Updates;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Behaviours.Utilities
{
    public class CoroutineWorker : MonoBehaviour
    {
        string gameObjectName;
        float updateTime;
        List<Updatable> updates;

        public void Constructor(string desiredName, float uTime)
        {
            gameObjectName = desiredName;
            updateTime = uTime;

            updates = new List<Updatable>();
            StartCoroutine(Coroutine());
            UpdateName();
        }

        public void AddUpdatable(Updatable u)
        {
            updates.Add(u);
            UpdateName();
        }

        IEnumerator Coroutine()
        {
            while(true)
            {
                // Waits first, so the first update comes one interval after Constructor.
                yield return new WaitForSeconds(updateTime);
                foreach (Updatable u in updates)
                    u.Update(UpdateEvent.COROUTINE_UPDATE);
            }
        }

        void UpdateName()
        {
            // For example, a name of Workers with 3 entries becomes "Workers (3 objects)".
            name = gameObjectName + " (" + updates.Count + " objects)";
        }
    }
}
