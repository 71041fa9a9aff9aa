/*
 * Calls every registered Updatable with FRAME_UPDATE once per frame and keeps its GameObject name
 * showing how many are registered. Constructor must run first, since it creates the list.
 */
using Assets.Scripts.Other.Utilities.Updates;
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Scripts.Behaviours.Utilities {
	public class FrameUpdateWorker : MonoBehaviour {

		private string gameObjectName;
		private List<Updatable> updates;

		public void Constructor (string desiredName) {
			gameObjectName = desiredName;
			updates = new List<Updatable>();
			UpdateName();
		}

		public void AddUpdatable (Updatable u) {
			updates.Add(u);
			UpdateName();
		}

		public void Update () {
			foreach (var u in updates) {
				u.Update(UpdateEvent.FRAME_UPDATE);
			}
		}

		/// <summary>
		/// For example, desiredName "Enemies" with three entries gives "Enemies (3 objects)".
		/// </summary>
		private void UpdateName () {
			name = gameObjectName + " (" + updates.Count + " objects)";
		}

	}
}
