/*
 * Holds a fixed array of GameObjects and reuses them in turn. Each LoadObject call activates the
 * next object at the given position and direction, then wraps to the start after the last one.
 * With three objects, calls use indices 0, 1, 2, 0, moving the oldest placement.
 */
using UnityEngine;
using Assets.Scripts.Behaviours.Utilities;

namespace Assets.Scripts.Other.Spells
{
	public class GameObjectPool
	{

		/// <summary>
		/// Created on first need and shared by every pool that asks for its own parent.
		/// </summary>
		private static GameObject allPoolsParent;

		private GameObject parent;
		private GameObject[] objects;
		private int currentIndex;

		//Argument createParent is used when the objects belong to another hierarchy. If they live as a 'sibling', then createParent should be true.
		public GameObjectPool(GameObject[] objects, bool createParent, string specific)
		{
			if (createParent) {
				if (allPoolsParent == null) {
					allPoolsParent = new GameObject ("GameObject Pools");
					allPoolsParent.transform.parent = GlobalParent.GetGlobalParent ();
				}
				parent = new GameObject("GameObject Pool - " + specific);

				parent.transform.parent = allPoolsParent.transform;
			}

			this.objects = objects;

			foreach (GameObject obj in objects)
			{
				if (createParent) {
					obj.transform.parent = parent.transform; //Aesthetics
				}
				obj.SetActive (false);
			}
		}

		public void LoadObject(Vector3 position, Vector3 direction)
		{
			if (currentIndex >= objects.Length) {
				currentIndex = 0;
			}
			Activate (objects [currentIndex++], position, direction);
		}

		private void Activate(GameObject obj, Vector3 pos, Vector3 dir)
		{
			obj.SetActive (true);
			obj.transform.position = pos;
			obj.transform.forward = dir;
		}
	}
}
