/*
 * Each frame, deactivates its GameObject once every ParticleSystem on it or its children is no
 * longer alive; with none found, both counts are zero and it deactivates at once.
 */
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Behaviours.Utilities {

	public class DisableWhenParticlesComplete : MonoBehaviour {

		ParticleSystem[] systems;

		public void Start() {

			systems = GetComponentsInChildren<ParticleSystem>();
		
		}

		public void Update() {

			int numFinished = systems.Count((system) => !system.IsAlive());
			
			if (numFinished == systems.Length) {
				gameObject.SetActive(false);
			}

		}

	}

}
