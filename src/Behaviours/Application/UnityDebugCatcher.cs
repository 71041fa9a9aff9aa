/*
 * Forwards Unity's own log messages into LoggerSingleton. Start caches the logger and registers
 * Callback, which maps each Unity log type to a severity and passes on the message, prefixed with
 * "> ", together with its stack trace.
 */
using UnityEngine;
using Assets.Scripts.Other.Application.Logging;

namespace Assets.Scripts.Behaviours.Application
{
    public class UnityDebugCatcher : MonoBehaviour
    {
        private LoggerSingleton logger;

        public void Start()
        {
            this.logger = LoggerSingleton.GetInstance();
            // Messages logged before this component's Start runs are not forwarded.
            UnityEngine.Application.RegisterLogCallback(Callback);
        }

        void Callback(string condition, string stack, LogType logType)
        {
            string message = "> " + condition;
            LogSeverity severity;

            switch (logType)
            {
                case LogType.Error:
                    severity = LogSeverity.ERROR;
                    break;
                case LogType.Warning:
                    severity = LogSeverity.WARNING;
                    break;
                case LogType.Log:
                    severity = LogSeverity.INFO;
                    break;
                // Exceptions share the ERROR severity with ordinary errors.
                case LogType.Exception:
                    severity = LogSeverity.ERROR;
                    break;
                // Log types without a mapping, such as Assert, are dropped.
                default:
                    return;
            }

            logger.Log(message, severity, stack, 0);
        }
    }
}
