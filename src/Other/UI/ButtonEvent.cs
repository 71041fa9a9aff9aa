namespace Assets.Scripts.Other.UI
{
	/// <summary>
	/// What a Button reports to its actions: a click, or the mouse moving onto or off it.
	/// </summary>
	public enum ButtonEvent
	{
		MOUSE_CLICK,
		MOUSE_ENTER,
		MOUSE_EXIT
	}
}
