using System;
using System.Text;
using Assets.Scripts.Behaviours.Spells;
using UnityEngine;
using Assets.Scripts.Other.Application;
using Assets.Scripts.Other.Utilities.Updates;
using Assets.Scripts.Other.Colors.ClosestColor;

namespace Assets.Scripts.Other.Spells.Factories
{
	public class ExplosionFactory
	{
		#region Private Fields

		private SimpleBurnFactory burner;
		private Pool<ExploderController> explosionControllers;
		
		private readonly string POOL_UPDATE_INTERVAL = Config.GetString ("effects/explosion/pool_update_interval");
		private readonly string BURN_PREFAB = Config.GetString ("effects/explosion/burns/prefab");
		private readonly float BURN_OFFSET_FROM_HIT = Config.GetFloat ("effects/explosion/burns/offset_from_hit");
		private readonly float BURN_RADIUS_MULTIPLIER = Config.GetFloat ("effects/explosion/burns/radius_multiplier");
		private readonly int RAYCAST_NUM = Config.GetInt ("effects/explosion/burns/raycast_num");

		#endregion

		/// <summary>
		/// The constructore
		/// </summary>
		/// <param name="explosionsDirectory">The path to the explosion prefabs folder</param>
		/// <param name="color">The color of the explosion</param>
		/// <param name="scale">The scale at which the explosion is instanced</param>
		/// <param name="poolSize">The max number of explosions that can be controlled at one time</param>
		/// <param name="maxBurns">The max number of burns that can be controlled at one time</param>
		/// <param name="useLight">Bool determining if the explosion light</param>
		public ExplosionFactory(string explosionsDirectory, Color color, float scale, int poolSize, int maxBurns, bool useLight)
		{
			//a burn below the exploson can be formed on land
			GameObject burnPrefab = Resources.Load (BURN_PREFAB) as GameObject;
			Vector3 burnScale = Vector3.one * scale;
			// The burn radius grows with the explosion scale, e.g. scale 2 with a multiplier of
			// 1.5 gives a radius of 3.
			float radius = scale * BURN_RADIUS_MULTIPLIER;
			burner = new SimpleBurnFactory(burnPrefab, burnScale, radius, RAYCAST_NUM, BURN_OFFSET_FROM_HIT, maxBurns);

			//explosions are controlled by pool
			var colorSelector = new ClosestColorSelector (explosionsDirectory);
			GameObject explosionPrefab = colorSelector.GetPrefabForColor (color);
			// The configured string must match a TimeInterval member name exactly, or Enum.Parse
			// throws and construction fails.
			var updateInterval = (TimeInterval) Enum.Parse (typeof(TimeInterval), POOL_UPDATE_INTERVAL);
			explosionControllers = new Pool<ExploderController> (updateInterval, true, "Explosion Factory");
			// All explosions are created up front from one prefab, so the pool never grows past
			// poolSize and every entry shares the same colour.
			for (int i = 0; i < poolSize; i++) {
				var newExplosion = GameObject.Instantiate (explosionPrefab) as GameObject;
				if (newExplosion == null) {
					throw new NullReferenceException ("Unable to instantiate " + explosionsDirectory);
				}
				var newController = newExplosion.AddComponent<ExploderController> ();
				// Every controller shares this one burner, so maxBurns caps burns across all
				// explosions from this factory.
				newController.Constructor (burner, scale, useLight);
				explosionControllers.AddObject (newController);
			}
		}

		/// <summary>
		/// Creates an explosion at specified position
		/// </summary>
		/// <param name="position">The position at which the explosion will be instanced</param>
		public void Explode(Vector3 position)
		{
			// The pool decides which pooled controller is reused; the zero vector is passed as the
			// second argument for every explosion.
			explosionControllers.LoadObject (position, Vector3.zero);
		}
	}
}
