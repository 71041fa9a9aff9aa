namespace Assets.Scripts.Other.Application.Logging {
	/// <summary>
	/// How serious a logged message is.
	/// </summary>
	public enum LogSeverity {
		INFO,
		WARNING,
		ERROR
	}
}
