/*
 * Base component for GUI elements that finds the GUITransform, applies depth and skin on each GUI
 * pass, then calls the StartProtected and OnGUIProtected hooks. Both hooks are skipped while no
 * GUITransform is found. OnGUI logs a warning and retries the lookup, so drawing resumes once one
 * exists.
 */
using Assets.Scripts.Other.UI;
using UnityEngine;

namespace Assets.Scripts.Behaviours.UI {

	[ExecuteInEditMode]
	[RequireComponent(typeof(GUITransform))]
	public class GUIObject : MonoBehaviour {

		public int depth;
		public GUISkin skin;
		protected GUIStyle style;

		protected GUITransform gTransform;

		bool onGuiCalled = false;

		public GUITransform GTransform {
			get {
				return gTransform ?? (gTransform = GetComponent<GUITransform>());
			}
		}

		public void Start() {
			
			if (gTransform == null) {
				gTransform = GetComponent<GUITransform>();
			}

			if (gTransform == null) {
				Debug.LogWarning(gameObject.name + " did not have a GUI Transform");
				return;
			}

			StartProtected();

		}

		public void OnGUI() {

			GUI.depth = depth;
			GUI.skin = skin;

			if (gTransform == null) {
				Debug.LogWarning(gameObject.name + " did not have a GUI Transform");
				gTransform = GetComponent<GUITransform>();
				return;
			}

			OnGUIProtected();

		}

		protected virtual void StartProtected() {

		}

		protected virtual void OnGUIProtected() {

		}

	}

}
