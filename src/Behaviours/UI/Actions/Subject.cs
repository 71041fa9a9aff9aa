/*
 * Relays a button event to registered ButtonObserver objects. On Preform it calls the observer
 * method matching the bEvent value, passing the Button component on the same object. AddObserver
 * and RemoveObserver manage the list.
 */
using Assets.Scripts.Behaviours.UI.Framework;
using Assets.Scripts.Other.UI;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Behaviours.UI.Actions
{
    public class Subject : ButtonAction
    {
        List<ButtonObserver> observers;
        Button button;

        public void Start()
        {
            // The list may already exist if AddObserver ran before Start, so it is kept rather
            // than replaced.
            if (observers == null)
                observers = new List<ButtonObserver>();
            button = GetComponent<Button>();
        }

        public override void Preform()
        {
            foreach (ButtonObserver observer in observers)
            {
                switch (bEvent)
                {
                    case ButtonEvent.MOUSE_CLICK:
                        observer.Clicked(button);
                        break;
                    case ButtonEvent.MOUSE_ENTER:
                        observer.MouseEnter(button);
                        break;
                    case ButtonEvent.MOUSE_EXIT:
                        observer.MouseExit(button);
                        break;
                    // Any other event value throws, but only when at least one observer is
                    // registered, since the switch runs inside the loop.
                    default:
                        throw new NotImplementedException();
                }
            }
        }

        /// <summary>
        /// Creates the list lazily so observers can register before Start runs.
        /// </summary>
        public void AddObserver(ButtonObserver observer)
        {
            if (observers == null)
                observers = new List<ButtonObserver>();
            observers.Add(observer);
        }

        /// <summary>
        /// Removing an observer that was never added leaves the list unchanged.
        /// </summary>
        public void RemoveObserver(ButtonObserver observer)
        {
            if (observers == null)
                observers = new List<ButtonObserver>();
            observers.Remove(observer);
        }
    }
}
