/*
 * Draws a framed panel: a background texture stretched over the panel's pixel rect, then an edge
 * strip with a corner piece on each side. Each side is drawn by rotating the GUI matrix around the
 * strip's start point in 90 degree steps. This lets one edge and one corner texture serve all four
 * sides, going clockwise from the top.
 */
using Assets.Scripts.Behaviours.Utilities;
using UnityEngine;

namespace Assets.Scripts.Behaviours.UI.Framework
{
    public class Panel : GUIObject
    {
        public Texture2D background;
        public Texture2D edge;
        public Texture2D corner;
        public float inset;

        protected override void OnGUIProtected()
        {
            Vector2 pixelPos = gTransform.GetPixelPosition();
            Vector2 pixelDim = gTransform.GetPixelDimensions();

            Rect backgroundPixelRect = new Rect(pixelPos.x, pixelPos.y, pixelDim.x, pixelDim.y);
            GUI.DrawTexture(backgroundPixelRect, background);

            Vector2 edgeSize = new Vector2(edge.width, edge.height);

            // Each edge sits outside the panel by its height, pulled in by inset. The top strip
            // starts at the top-left corner.
            Rect topEdge = new Rect(pixelPos.x, pixelPos.y - edgeSize.y + inset, pixelDim.x, edge.height);
            DrawEdge(topEdge, 0f);

            // Rotated 90 degrees, the strip runs downward with its thickness to the left, so it
            // uses the panel height as length. The added edge height puts it just right of the
            // panel.
            Rect rightEdge = new Rect(pixelPos.x + pixelDim.x + edgeSize.y - inset, pixelPos.y, pixelDim.y, edge.height);
            DrawEdge(rightEdge, 90f);

            // Rotated 180 degrees, this strip starts at the bottom-right and runs leftward.
            Rect bottomEdge = new Rect(pixelPos.x + pixelDim.x, pixelPos.y + pixelDim.y + edgeSize.y - inset, pixelDim.x, edge.height);
            DrawEdge(bottomEdge, 180f);

            Rect leftEdge = new Rect(pixelPos.x - edgeSize.y + inset, pixelPos.y + pixelDim.y, pixelDim.y, edge.height);
            DrawEdge(leftEdge, 270f);            
        }

        void DrawEdge(Rect rect, float angle)
        {
            // Restoring the saved matrix keeps the rotation from affecting later GUI drawing.
            Matrix4x4 oldMatrix = GUI.matrix;
            GUIUtility.RotateAroundPivot(angle, new Vector2(rect.x, rect.y));

            GUI.DrawTexture(rect, edge);

            // The corner sits at the strip's far end, pulled back by inset, in the same rotated
            // frame so it turns with its edge.
            rect.x += rect.width;
            rect.x -= inset;
            rect.width = corner.width;
            rect.height = corner.height;
            GUI.DrawTexture(rect, corner);

            GUI.matrix = oldMatrix;
        }
    }
}
