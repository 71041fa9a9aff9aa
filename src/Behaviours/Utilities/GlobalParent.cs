/*
 * Exposes a static root Transform, set when a GlobalParent's Start runs, and finds or creates
 * named children under it so other objects can be grouped there.
 */
using UnityEngine;

namespace Assets.Scripts.Behaviours.Utilities {
	public class GlobalParent : MonoBehaviour {

		private static Transform globalParent;

		public void Start () {
			globalParent = transform;
		}

		public static Transform GetGlobalParent () {
			if (globalParent == null) {
				Debug.LogWarning("Global Parent was not yet loaded, but an object attempted to get it.");
			}
			return globalParent;
		}

		public static Transform GetSubParent (string name) {
			var parent = GetGlobalParent();
			// Find with a plain name checks direct children only, so repeated calls with one name
			// return the same child instead of creating duplicates.
			var sub = parent.Find(name);
			if (sub == null) {
				sub = new GameObject(name).transform;
				sub.parent = parent;
			}
			return sub.transform;
		}

		public static Transform GetMiscellaneousParent () {
			return GetSubParent("Miscellaneous");
		}

	}
}
