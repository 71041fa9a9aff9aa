/*
 * Places pooled copies of a prefab on surfaces around a point. The constructor makes a fixed
 * number of scaled copies and hands them to a GameObjectPool, which reuses them in turn. MakeBurns
 * casts rays outward in evenly spread directions and groups the hits by the GameObject struck. For
 * each struck object it puts one pooled copy at the hit nearest the point, lifted off the surface
 * along its normal and facing along that normal.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Other.Spells;

namespace Assets.Scripts.Other.Spells.Factories
{
	public class SimpleBurnFactory
	{
		private float offsetFromHit;
		private float burnRadius;
		private int raycasts;
		private GameObjectPool pool;

		public SimpleBurnFactory(GameObject burnPrefab, Vector3 scale, float burnRadius, int raycasts, float offsetFromHit, int poolSize)
		{
			this.burnRadius = burnRadius;
			this.raycasts = raycasts;
			this.offsetFromHit = offsetFromHit;

			GameObject[] burns = new GameObject[poolSize];
			for (int i = 0; i < burns.Length; i++)
			{
				GameObject burn = Instantiate (burnPrefab, scale);
				burns[i] = burn;
			}

			pool = new GameObjectPool (burns, true, "Simple Burn Factory");
		}

		public void MakeBurns(Vector3 position)
		{
			// The directions are unit vectors, so the raycast count sets how finely the
			// surroundings are sampled.
			Vector3[] spherePoints = UniformPointsOnSphere (this.raycasts);
			// Now, cast raycasts in every direction, and point burn from each one of them.

			Dictionary<GameObject, List<RaycastHit>> hitsPerObject = new Dictionary<GameObject, List<RaycastHit>>();

			foreach (Vector3 point in spherePoints)
			{
				// The ray starts 0.1 units behind the point but keeps length burnRadius, so its
				// reach past the point is burnRadius minus 0.1. With burnRadius 2, a surface 1.95
				// away is missed.
				Vector3 checkPosition = position - 0.1f*point; //in case the shape overlaps the ground a little, this'll push the raycast origin to inside it
				RaycastHit hit;
				if (Physics.Raycast (checkPosition, point, out hit, this.burnRadius))
				{
					GameObject hitObject = hit.collider.gameObject;
					if (!hitsPerObject.ContainsKey (hitObject))
					{
						hitsPerObject.Add (hitObject, new List<RaycastHit> ());
					}

					List<RaycastHit> hits = hitsPerObject [hitObject];

					hits.Add(hit);
				}
			}

			// Each struck GameObject gets one burn. The hit nearest the original position wins,
			// measured from position rather than from the shifted ray origin.
			foreach (List<RaycastHit> hits in hitsPerObject.Values)
			{
				RaycastHit chosenHit = hits[0];
				float chosenDistance = float.PositiveInfinity;

				foreach (RaycastHit hit in hits)
				{
					float distance = Vector3.Distance (hit.point, position);
					if (distance < chosenDistance)
					{
						chosenHit = hit;
						chosenDistance = distance;
					}
				}

				Vector3 burnPosition = chosenHit.point + chosenHit.normal * this.offsetFromHit;
				pool.LoadObject (burnPosition, chosenHit.normal);
			}
		}

		private GameObject Instantiate(GameObject prefab, Vector3 scale) {
			GameObject instance = Object.Instantiate (prefab) as GameObject;
			if (instance == null)
			{
				Debug.LogError ("Invalid gameobject prefab");
				return null;
			}

			instance.transform.localScale = scale;
			return instance;
		}

		//from: http://answers.unity3d.com/questions/382621/any-function-which-can-draw-a-sphere-using-raycast.html
		private Vector3[] UniformPointsOnSphere(float numberOfPoints) {
			List<Vector3> pointsArray = new List<Vector3>();
			// slice is the golden angle, about 2.4 radians. Stepping by it around the y axis
			// spreads the points without lining them up in columns.
			float slice = Mathf.PI * (3 - Mathf.Sqrt (5));
			float inc = 2 / numberOfPoints;
			float off = 0.5f * inc;
			for (int k = 0; k < numberOfPoints; k++) {
				// y steps evenly from -1+off to 1-off. For 4 points, inc is 0.5 and off is 0.25,
				// giving y = -0.75, -0.25, 0.25, 0.75. r is the ring radius at that height, so
				// each point has length 1.
				float y = k * inc - 1 + off;
				float r = Mathf.Sqrt (1 - y * y);
				float phi = k * slice;
				Vector3 point = new Vector3 (Mathf.Cos (phi) * r, y, Mathf.Sin (phi) * r);

				// Contains compares vectors by their components, so only duplicates that compare
				// equal are dropped.
				if (!pointsArray.Contains (point)) {
					pointsArray.Add (point);
				}
			}

			return pointsArray.ToArray();
		}
	}
}
