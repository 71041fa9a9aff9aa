/*
 * Draws the texture into the GUITransform rect tinted by tint, then restores the previous
 * GUI.color so later GUI drawing is not tinted.
 */
using UnityEngine;

namespace Assets.Scripts.Behaviours.UI.Framework {

	public class Image : GUIObject {

		public Texture2D image;
		public ScaleMode scaleMode;
		public Color tint;

		protected override void OnGUIProtected() {
			
			if (image == null) {
				return;
			}

			Color guiColor = GUI.color;
			Rect rect = gTransform.GetPixelRect();

			GUI.color = tint;

			GUI.DrawTexture(rect, image, scaleMode);

			GUI.color = guiColor;

		}

	}

}
