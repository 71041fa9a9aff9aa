using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace Assets.Scripts.Other.Application.Logging {
	/// <summary>
	/// Appends messages to the log file named by the config key "logging/log_file" (a file system
	/// path, relative to the current directory). One instance serves the whole game.
	/// </summary>
	public class LoggerSingleton {

		private static LoggerSingleton instance;

		private readonly string LOG_FILE = Config.GetString ("logging/log_file");

		private readonly object fileLock = new object ();

		private LoggerSingleton () {
		}

		public static LoggerSingleton GetInstance () {
			if (instance == null) {
				instance = new LoggerSingleton ();
			}
			return instance;
		}

		/// <summary>
		/// Appends one line "time [SEVERITY] message", then the lines of the stack trace, each
		/// indented, if there are any left after skipping the first stackLinesToSkip of them.
		/// </summary>
		/// <param name="message">The text to log.</param>
		/// <param name="severity">How serious the message is.</param>
		/// <param name="stackTrace">The stack trace that goes with the message; may be null or empty.</param>
		/// <param name="stackLinesToSkip">How many leading lines of the stack trace to leave out (0 keeps them all).</param>
		public void Log (string message, LogSeverity severity, string stackTrace, int stackLinesToSkip) {
			StringBuilder builder = new StringBuilder ();
			builder.Append (DateTime.Now.ToString ("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture));
			builder.Append (" [").Append (severity).Append ("] ");
			builder.Append (message);
			builder.Append (Environment.NewLine);

			if (!string.IsNullOrEmpty (stackTrace)) {
				string[] lines = stackTrace.Split (new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
				for (int i = Math.Max (stackLinesToSkip, 0); i < lines.Length; i++) {
					builder.Append ("\t").Append (lines [i]).Append (Environment.NewLine);
				}
			}

			lock (fileLock) {
				File.AppendAllText (LOG_FILE, builder.ToString ());
			}
		}
	}
}
