namespace Assets.Scripts.Other.Utilities.Updates
{
	/// <summary>
	/// The kind of worker behind an Updatable.Update call.
	/// </summary>
	public enum UpdateEvent
	{
		/// <summary>Sent every frame by a FrameUpdateWorker.</summary>
		FRAME_UPDATE,
		/// <summary>Sent by a CoroutineWorker once per timed interval.</summary>
		COROUTINE_UPDATE
	}
}
