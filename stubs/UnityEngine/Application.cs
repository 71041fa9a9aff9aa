// Stand-in for UnityEngine's Application (Unity is not available here): level loading through EngineLoop, Quit, OpenURL (printed) and the log callback.
using System;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        internal static LogCallback logCallback;

        public static bool isPlaying
        {
            get { return true; }
        }

        public static int loadedLevel { get; internal set; }

        /// <summary>Loads the level registered with EngineLoop.RegisterScene; inside a frame the load happens at its end.</summary>
        public static void LoadLevel(int index)
        {
            if (EngineLoop.InFrame)
            {
                EngineLoop.RequestLoad(index);
            }
            else
            {
                EngineLoop.LoadScene(index);
            }
        }

        /// <summary>Sends OnApplicationQuit to the active behaviours, then sets EngineLoop.QuitRequested.</summary>
        public static void Quit()
        {
            if (EngineLoop.QuitRequested)
            {
                return;
            }
            EngineLoop.Broadcast("OnApplicationQuit", false);
            EngineLoop.QuitRequested = true;
        }

        public static void OpenURL(string url)
        {
            Console.Out.WriteLine("OpenURL: " + url);
        }

        /// <summary>One handler gets every Debug.Log*; a new one replaces it, null removes it.</summary>
        public static void RegisterLogCallback(LogCallback handler)
        {
            logCallback = handler;
        }

        internal static void Reset()
        {
            logCallback = null;
            loadedLevel = 0;
        }
    }
}
