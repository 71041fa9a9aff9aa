using Assets.Scripts.Behaviours.Utilities;
using UnityEngine;

namespace Assets.Scripts.Behaviours.UI.Menus
{
    [RequireComponent(typeof(MeshRenderer))]
    public class Background : MonoBehaviour
    {
        public Camera cam;

        private void Awake()
        {
            MeshRenderer mr = GetComponent<MeshRenderer>();
            Texture mainTex = mr.material.mainTexture;
            Vector3 bgScale = Vector3.one;
            //initial scale will make it the same width as the screen
            //the shader WILL only display %y of the texture, so probably
            //all 'landscape' (i.e. widescreen) images will work
            bgScale.x = 1f / ((float)mainTex.width / mainTex.height);

            Vector3 pos = transform.position;
            // The two points half a unit either side measure how many pixels one world unit covers
            // here. If that is 200 of 1000 screen pixels, modFactor is 0.2 and the scale grows
            // fivefold.
            float pLeft = cam.WorldToScreenPoint(new Vector3(pos.x - 0.5f, pos.y)).x;
            float pRight = cam.WorldToScreenPoint(new Vector3(pos.x + 0.5f, pos.y)).x;
            float wTarget = pRight - pLeft;
            //collapse it down so it cuts off the bottom/top of the texture
            //to fit the screen size exactly (since all changes are symmetrical)
            float modFactor = wTarget / Screen.width;
            transform.localScale = bgScale / modFactor;
        }
    }
}
