using Assets.Scripts.Other.Application;
using UnityEngine;

namespace Assets.Scripts.Other.UI
{
	public static class UIUtilities
	{
		/// <summary>
		/// Resources folder and name prefix of the numbered icons; the number completes the path.
		/// </summary>
		private static readonly string NUMBERED_ICON_PREFIX = Config.GetString("ui/numbered_icon_prefix");

		/// <summary>
		/// The icon showing the given number, or null (logged) when there is none for it.
		/// </summary>
		public static Texture2D GetNumberedIcon(int number)
		{
			string path = NUMBERED_ICON_PREFIX + number;
			Texture2D icon = Resources.Load(path) as Texture2D;

			if (icon == null)
			{
				Debug.LogWarning("No numbered icon at '" + path + "'");
			}

			return icon;
		}
	}
}
