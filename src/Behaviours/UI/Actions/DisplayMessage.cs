/*
 * Shows a label for a set time after each press. Preform raises the displaying flag and starts the
 * Display coroutine. OnGUI draws the label while the flag is set, and the coroutine clears it once
 * the timer passes displayTime.
 */
using Assets.Scripts.Behaviours.Utilities;
using Assets.Scripts.Other.UI;
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Behaviours.UI.Actions
{
    public class DisplayMessage : ButtonAction
    {
        /// <summary>
        /// The timer advances in these steps. Because the check is strictly greater, the label
        /// stays until the first step whose total exceeds displayTime, which can be up to one step
        /// past it.
        /// </summary>
        const float TIME_STEP = 0.1f;
        public string message;
        public float displayTime;
        public Rect rect;
        public GUISkin skin;
        bool displaying;
        float timer;

        /// <summary>
        /// Resets the shared timer. A coroutine still running from an earlier press is stopped, so
        /// only one adds to it.
        /// </summary>
        public override void Preform()
        {
            displaying = true;
            timer = 0f;
            StopAllCoroutines();
            StartCoroutine(Display());
        }

        public void OnGUI()
        {
            // OnGUI runs every GUI event, so the label is redrawn each time until the coroutine
            // clears the flag.
            if(displaying)
                GUI.Label(rect, message, skin.label);
        }

        public IEnumerator Display()
        {
            while(true)
            {
                yield return new WaitForSeconds(TIME_STEP);
                timer += TIME_STEP;
                if(timer > displayTime)
                {
                    displaying = false;
                    yield break;
                }
            }
        }
    }
}
