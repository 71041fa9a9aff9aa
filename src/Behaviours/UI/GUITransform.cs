using Assets.Scripts.Other.UI;
using UnityEngine;

namespace Assets.Scripts.Behaviours.UI {

	/// <summary>
	/// Places a GUI rect on the screen in screen fractions, so it keeps its place when the screen is
	/// resized. Pixel results use the top-left origin of GUI rects, with y growing downward.
	/// </summary>
	[ExecuteInEditMode]
	public class GUITransform : MonoBehaviour {

		/// <summary>The point of the screen the rect is placed from.</summary>
		public Anchor anchor = Anchor.NORTH_WEST;

		/// <summary>The point of the rect itself that is placed on the anchor.</summary>
		public Anchor pivot = Anchor.NORTH_WEST;

		/// <summary>Offset from the anchor, as fractions of the screen's width and height.</summary>
		public Vector2 offset;

		/// <summary>Width and height, as fractions of the screen's width and height.</summary>
		public Vector2 size;

		/// <summary>
		/// The size in pixels. On an 800x600 screen a size of (0.5, 0.25) gives (400, 150).
		/// </summary>
		public Vector2 GetPixelDimensions() {
			return Scale(size);
		}

		/// <summary>
		/// The top-left corner in pixels: the anchor point of the screen moved by the offset, less
		/// the pivot point of the rect. On 800x600, anchor CENTRE, pivot CENTRE and size (0.5, 0.5)
		/// give (200, 150).
		/// </summary>
		public Vector2 GetPixelPosition() {

			Vector2 dimensions = GetPixelDimensions();

			Vector2 anchorPoint = anchor.Position();
			Vector2 pivotPoint = pivot.Position(dimensions);

			return anchorPoint + Scale(offset) - pivotPoint;

		}

		public Rect GetPixelRect() {

			Vector2 position = GetPixelPosition();
			Vector2 dimensions = GetPixelDimensions();

			return new Rect(position.x, position.y, dimensions.x, dimensions.y);

		}

		/// <summary>
		/// Screen fractions to pixels, read from the current screen size.
		/// </summary>
		static Vector2 Scale(Vector2 fractions) {
			return new Vector2(fractions.x * Screen.width, fractions.y * Screen.height);
		}

	}

}
