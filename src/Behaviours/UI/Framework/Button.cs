/*
 * Draws a GUI button in the GUITransform's pixel rect and runs the ButtonAction components on the
 * same object whose event matches. Clicks come from GUI.Button. Enter and exit come from comparing
 * this pass's hover test with the stored wasHovering, so each fires once per transition.
 */
using Assets.Scripts.Other.UI;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Behaviours.UI.Framework {

	[ExecuteInEditMode]
	[RequireComponent(typeof(GUITransform))]
	public class Button : GUIObject {

		public string text;
		public float fontSizeRatio;
		Rect rect;

		GUIStyle buttonStyle;

		bool wasHovering = false;

		ButtonAction[] actions;

		protected override void StartProtected() {

			buttonStyle = new GUIStyle(skin.button);
			actions = GetComponents<ButtonAction>();

		}

		protected override void OnGUIProtected() {

			rect = gTransform.GetPixelRect();

			// Font size follows rect height and is truncated: a 45-pixel rect with ratio 0.5 gives
			// size 22.
			buttonStyle.fontSize = (int)(rect.height * fontSizeRatio);

			if (GUI.Button(rect, text, buttonStyle)) {
				ExecuteActions(ButtonEvent.MOUSE_CLICK);
			}

			bool hovering = PointIsWithin(Input.mousePosition);

			if (hovering && !wasHovering) {
				ExecuteActions(ButtonEvent.MOUSE_ENTER);
			}
			if (!hovering && wasHovering) {
				ExecuteActions(ButtonEvent.MOUSE_EXIT);
			}

			wasHovering = hovering;

		}

		bool PointIsWithin(Vector2 point) {
			
			float left = rect.x;
			float right = left + rect.width;
			// GUI rects measure y from the top but Input.mousePosition measures it from the
			// bottom, so y is flipped. With Screen.height 600, rect.y 100 and height 50, the
			// bounds are 450 to 500.
			float bottom = Screen.height - rect.y - rect.height;
			float top = bottom + rect.height;

			float x = point.x;
			float y = point.y;

			return x >= left && x <= right && y >= bottom && y <= top;

		}

		void ExecuteActions(ButtonEvent bEvent) {
			
			if (!UnityEngine.Application.isPlaying) {
				return;
			}

			foreach (ButtonAction ba in actions.Where(ba => ba.bEvent == bEvent)) {
				ba.Preform();
			}


		}
		
	}

}
