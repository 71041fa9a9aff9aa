namespace Assets.Scripts.Other.Colors {
	/// <summary>
	/// Marks a colour held in one of the colour spaces of this folder.
	/// </summary>
	public interface IColor {
	}
}
