using Assets.Scripts.Behaviours.UI.Framework;

namespace Assets.Scripts.Other.UI
{
	/// <summary>
	/// Told by a Subject of the events of its Button.
	/// </summary>
	public interface ButtonObserver
	{
		void Clicked(Button button);

		void MouseEnter(Button button);

		void MouseExit(Button button);
	}
}
