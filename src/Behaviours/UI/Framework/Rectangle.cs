/*
 * Draws the texture into the GUITransform's pixel rect on every GUI pass, fitted by scaleMode.
 */
using UnityEngine;

namespace Assets.Scripts.Behaviours.UI.Framework {

	public class Rectangle : GUIObject {

		public Texture2D texture;
		public ScaleMode scaleMode;

		protected override void OnGUIProtected() {
			GUI.DrawTexture(gTransform.GetPixelRect(), texture, scaleMode);
		}

	}

}
