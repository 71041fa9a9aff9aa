namespace Assets.Scripts.Other.Utilities.Updates
{
	/// <summary>
	/// Something that a worker of the CoroutineStarter updates at a fixed interval.
	/// </summary>
	public interface Updatable
	{
		/// <summary>
		/// Called once per interval; the event tells which kind of worker made the call.
		/// </summary>
		void Update(UpdateEvent updateEvent);
	}
}
