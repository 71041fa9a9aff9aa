using Assets.Scripts.Behaviours.Utilities;
using Assets.Scripts.Other.Utilities.Updates;
using UnityEngine;

using System.Collections.Generic;

namespace Assets.Scripts.Other.Spells
{
	/// <summary>
	/// Representation of a pool of Poolable. The pool keeps track of and updates its Poolables, sorting them into active and inactive objects. An initial collection of Poolables are supplied for the pool at construction. The pool holds on to active and inactive Poolables, updating the Poolable arrays at the given update interval. It assigns Poolables to locations upon call of Pool.LoadObject and removes Poolables from the active array if they are inactive. During calls to LoadObject, inactive Poolables are first indexed as the front of the queue. If the inactive collection of Poolables is empty, the load transaction instead reloads the oldest active Poolable in the collection. The Pool thus always has a minimum power of 1, and does not depend on the inactive collection to have children Poolables.
	/// </summary>
	public class Pool<T> : Updatable where T : Poolable 
	{
		private const string GLOBAL_SUB_PARENT_NAME = "Pools";

		private GameObject parent;
		private List<T> inactiveObjects;
		private List<T> activeObjects;
		private List<T> deadObjects;

		/// <summary>
		/// Defines the minimum amount of time that must pass between deactivation checks of Active sub-Poolables.
		/// </summary>
		public Pool(TimeInterval updateTime, bool createParent, string specific) 
		{
			// The pool registers itself for periodic updates. Update is the only place that moves
			// finished objects back to the inactive list.
			string name = typeof (T).Name + " Pool - " + specific;

			if (createParent)
			{
				parent = new GameObject(name);
				parent.transform.parent = GlobalParent.GetSubParent (GLOBAL_SUB_PARENT_NAME);
			}

			inactiveObjects = new List<T> ();
			activeObjects = new List<T> ();
			deadObjects = new List<T> ();

			CoroutineStarter starter = CoroutineStarter.GetInstance ();
			starter.AddToCoroutine (this, updateTime);
		}

		public void AddObject(T obj)
		{
			if (parent != null) 
			{
				obj.SetParent (parent.transform);
			}
			inactiveObjects.Add (obj);
			obj.Deactivate ();
		}

		/// <summary>
		/// Loads the object given a position and a direction.
		/// </summary>
		public T LoadObject(Vector3 position, Vector3 direction)
		{
			// With no inactive objects, the first active object is reused. Loads append to the
			// active list, so this is the one loaded longest ago. The pool must hold at least one
			// object, or indexing the empty active list throws.
			T obj;

			if (inactiveObjects.Count < 1) 
			{
				obj = activeObjects [0];
				activeObjects.Remove (obj);
				obj.Deactivate ();

				// Adds one for the object just removed from the active list.
				int poolSize = inactiveObjects.Count + activeObjects.Count + 1;

				Debug.LogWarning ("Pool {" + (parent != null ? parent.name : typeof (T).Name) + "} ran out of objects. Pool size: " + poolSize + ". Will use the oldest active object instead.");
			} 
			else 
			{
				obj = inactiveObjects [0];
			}

			// In the fallback branch the object is not in the inactive list, so this Remove does
			// nothing.
			inactiveObjects.Remove (obj);
			activeObjects.Add (obj);

			obj.Activate (position, direction);

			return obj;
		}

		public void Update (UpdateEvent updateEvent)
		{
			// Finished objects are collected first because removing from activeObjects while
			// iterating it would throw.
			foreach (T obj in activeObjects) 
			{
				if (!obj.IsActive ()) 
				{
					deadObjects.Add (obj);
				}
			}

			foreach (T obj in deadObjects) 
			{
				activeObjects.Remove (obj);
				inactiveObjects.Add (obj);
				obj.Deactivate ();
			}

			// Cleared so the next update starts with no carried-over objects.
			deadObjects.Clear ();
		}

		/// <summary>
		/// Returns the live list, not a copy; changes made by callers change the pool.
		/// </summary>
		public List <T> GetActive()
		{
			return activeObjects;
		}

		public List <T> GetInactive()
		{
			return inactiveObjects;
		}

		/// <summary>
		/// Recomends the size of the pool.
		/// </summary>
		/// <returns>The recomended pool size.</returns>
		/// <param name="quantity">The number of objects that will be loaded per load transaction..</param>
		/// <param name="timeBetweenLoads">The amount of time between the load transactions.</param>
		/// <param name="lifetime">The average lifetime of the Poolable objects.</param>
		public static int RecomendPoolSize(int quantity, float timeBetweenLoads, float lifetime)
		{
			// Example: quantity 3, timeBetweenLoads 0.5, lifetime 1.2 gives 3 * ceil(2.4) = 9.
			float pool_size = quantity * Mathf.Ceil(lifetime/timeBetweenLoads);
			return Mathf.RoundToInt (pool_size);
		}
	}
}
