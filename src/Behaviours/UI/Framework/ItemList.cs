/*
 * Draws a list of Listable items with immediate-mode GUI, each row an icon followed by a name
 * button. Clicking a row selects it, optionally plays a sound and draws the highlight over it. Row
 * height comes from the panel width, and a scroll view opens only when the rows' total height
 * reaches the panel height. Other components add, insert, remove and clear items and read the
 * selection, which RemoveObject and Clear keep adjusted.
 */
using Assets.Scripts.Behaviours.Utilities;
using Assets.Scripts.Other.UI;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Behaviours.UI.Framework
{
    public class ItemList : GUIObject
    {
        public Texture2D highlight;
        public AudioClip clickAudio;
        public float itemSeparation = 5f;
        /// <summary>
        /// Row height as a fraction of the panel width: with a 400 px width and 1/4, each icon and
        /// row is 100 px.
        /// </summary>
        public float itemSizeRatio = 1f / 4f;

        private List<Listable> items;
        private Vector2 scrollPosition;
        /// <summary>
        /// -1 means nothing is selected.
        /// </summary>
        private int selected = -1;

        protected override void StartProtected()
        {
            // Items may already exist if AddObject ran before start-up, so the list is kept.
            if(items == null)
                items = new List<Listable>();
            scrollPosition = Vector2.zero;
        }

        protected override void OnGUIProtected()
        {
            if (items.Count < 1)
                return;

            Rect pRect = gTransform.GetPixelRect();
            float objectPixelSize = pRect.width * itemSizeRatio;

            // Total content height. For example, 3 rows of 100 px with a 5 px gap give 315 px.
            Rect scrollableSpace = new Rect(pRect.x, pRect.y, pRect.width,
                 (objectPixelSize + itemSeparation) * items.Count);

            //No need for a scroll view if all the objects fit
            if(scrollableSpace.height >= pRect.height)
            {
                // The same height test opens and closes the scroll view, so Begin and End stay
                // paired.
                scrollPosition = GUI.BeginScrollView(pRect, scrollPosition,
                    scrollableSpace, false, true);
            }

            // The group clips the rows and makes their rects relative to the content area.
            GUI.BeginGroup(scrollableSpace);

            for(int i = 0; i < items.Count; i++)
            {
                Rect itemGroupRect = new Rect(0, i * (objectPixelSize + itemSeparation),
                    pRect.width, objectPixelSize);
                GUI.BeginGroup(itemGroupRect);
                Listable item = items[i];
                
                Rect objectBounds = new Rect(0, 0, objectPixelSize, objectPixelSize);
                GUI.DrawTexture(objectBounds, item.GetIcon());

                Rect textBounds = new Rect(objectPixelSize, 0, pRect.width - objectPixelSize, objectPixelSize);
                if(GUI.Button(textBounds, item.GetName()))
                {
                    if(clickAudio != null)
                        AudioSource.PlayClipAtPoint(clickAudio, Vector3.zero);
                    selected = i;
                }

                // Drawn after the name button, so the highlight appears on top of it.
                if(i == selected && highlight != null)
                    GUI.DrawTexture(textBounds, highlight, ScaleMode.StretchToFill);
                GUI.EndGroup();
            }

            GUI.EndGroup();

            //close the scroll view if we opened it
            if(scrollableSpace.height >= pRect.height)
                GUI.EndScrollView(true);
        }

        public void AddObject(Listable obj)
        {
            if (items == null)
                items = new List<Listable>();
            items.Add(obj);
        }

        /// <summary>
        /// Inserts at index, shifting later items. With removeOld, the item that was at index (now
        /// index + 1) is dropped, so it acts as a replace. The selected index is not shifted by the
        /// insert.
        /// </summary>
        public void AddObjectAt(Listable obj, int index, bool removeOld)
        {
            items.Insert(index, obj);

            if(removeOld && index + 1 < items.Count)
                RemoveObject(index + 1);
        }

        /// <summary>
        /// If the removed item was selected, the selection moves to the previous row, for example 2
        /// becomes 1. Removing the only item at 0 sets it to -1. Removing any other row leaves the
        /// index unchanged.
        /// </summary>
        public void RemoveObject(int index)
        {
            items.RemoveAt(index);

            if(selected == index)
            {
                if (selected > 0) selected--;
                if (selected == 0 && items.Count == 0) selected = -1;
            }
        }

        public void Clear()
        {
            items.Clear();
            selected = -1;
        }

        public Listable GetSelected()
        {
            // Returns null when nothing is selected.
            return selected == -1 ? null : items[selected];
        }

        public int GetSelectedIndex()
        {
            return selected;
        }

        public IEnumerator<Listable> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        public int Count()
        {
            return items.Count;
        }
    }
}
