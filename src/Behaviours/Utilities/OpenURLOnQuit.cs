using UnityEngine;

namespace Assets.Scripts.Behaviours.Utilities {

	/// <summary>
	/// Opens URL when the application quits. Kept alive across scenes by whoever makes it, so the
	/// address opens whichever scene is current at the time.
	/// </summary>
	public class OpenURLOnQuit : MonoBehaviour {

		public string URL;

		public void OnApplicationQuit() {
			UnityEngine.Application.OpenURL(URL);
		}

	}

}
