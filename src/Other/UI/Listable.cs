using UnityEngine;

namespace Assets.Scripts.Other.UI
{
	/// <summary>
	/// Something an ItemList can show as a row: an icon beside a name.
	/// </summary>
	public interface Listable
	{
		string GetName();

		Texture2D GetIcon();
	}
}
