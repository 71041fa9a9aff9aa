namespace Assets.Scripts.Other.Utilities.Updates
{
	/// <summary>
	/// How often a worker of the CoroutineStarter updates its Updatables. The names are also read
	/// from the config (for example "TENTH_OF_SECOND").
	/// </summary>
	public enum TimeInterval
	{
		/// <summary>Every frame.</summary>
		FRAME,
		/// <summary>Every 0.1 seconds.</summary>
		TENTH_OF_SECOND
	}

	public static class TimeIntervalExtensions
	{
		/// <summary>
		/// The seconds between two updates of the interval; 0 for FRAME, which follows the frames
		/// instead of a clock.
		/// </summary>
		public static float ToSeconds(this TimeInterval interval)
		{
			switch (interval)
			{
				case TimeInterval.TENTH_OF_SECOND:
					return 0.1f;
				default:
					return 0f;
			}
		}
	}
}
