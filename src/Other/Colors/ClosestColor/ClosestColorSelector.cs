using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Other.Colors.ClosestColor {
	/// <summary>
	/// Picks, from the prefabs of one Resources folder, the prefab whose colour is nearest a given
	/// colour. Each prefab is named after a System.Drawing colour ("Red", "Orange", "White");
	/// prefabs with other names are left out. Nearness is the Euclidean distance in Lab.
	/// </summary>
	public class ClosestColorSelector {

		private List<GameObject> prefabs;
		private List<ColorLab100> prefabColors;

		/// <param name="resourcesDirectory">A folder under Resources, e.g. "Effects/Explosions".</param>
		public ClosestColorSelector (string resourcesDirectory) {
			prefabs = new List<GameObject>();
			prefabColors = new List<ColorLab100>();

			Object[] loaded = Resources.LoadAll(resourcesDirectory);
			if (loaded == null) {
				return;
			}

			foreach (Object o in loaded) {
				GameObject prefab = o as GameObject;
				if (prefab == null) {
					continue;
				}

				System.Drawing.Color named = System.Drawing.Color.FromName(prefab.name);
				if (!named.IsKnownColor) {
					Debug.LogWarning("'" + prefab.name + "' in " + resourcesDirectory + " is not a colour name; it is not used");
					continue;
				}

				prefabs.Add(prefab);
				prefabColors.Add(ToLab(named));
			}
		}

		/// <summary>
		/// The prefab whose colour name is nearest the given colour (alpha is ignored), or null if
		/// the folder has no prefab named after a colour.
		/// </summary>
		public GameObject GetPrefabForColor (Color color) {
			ColorLab100 target = ToLab(ColorTools.UnityToSystem(color));

			GameObject closest = null;
			float closestDistance = float.PositiveInfinity;

			for (int i = 0; i < prefabs.Count; i++) {
				ColorLab100 candidate = prefabColors[i];
				float dl = candidate.L - target.L;
				float da = candidate.A - target.A;
				float db = candidate.B - target.B;
				float distance = Mathf.Sqrt(dl * dl + da * da + db * db);

				if (distance < closestDistance) {
					closestDistance = distance;
					closest = prefabs[i];
				}
			}

			return closest;
		}

		private static ColorLab100 ToLab (System.Drawing.Color color) {
			return ColorTools.SystemToColorRGB255(color).ToXYZ100().ToLab100();
		}
	}
}
