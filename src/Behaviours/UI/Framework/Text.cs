/*
 * Draws a label in the GUITransform rect using a copy of the skin's label style, with
 * textureOverride set once at start as its background. Font size and colour are reapplied on every
 * pass.
 */
using UnityEngine;

namespace Assets.Scripts.Behaviours.UI.Framework {

	public class Text : GUIObject {

		public string text;
		public Texture2D textureOverride;
		public float fontSizeRatio;
		public Color textColor;

		GUIStyle buttonStyle;

		protected override void StartProtected() {

			buttonStyle = new GUIStyle(skin.label);

			if (textureOverride != null) {
				buttonStyle.normal.background = textureOverride;
			}

		}

		protected override void OnGUIProtected() {

			Rect rect = gTransform.GetPixelRect();

			buttonStyle.fontSize = (int)(rect.height * fontSizeRatio);
			buttonStyle.normal.textColor = textColor;

			GUI.Label(rect, text, buttonStyle);

		}

	}

}
