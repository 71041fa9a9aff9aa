// The shared setting of every test: a fresh engine, the start's scenes, and a working folder of its
// own for the save file, the log and the colour map.
using System;
using System.IO;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public abstract class World : IDisposable
    {
        private readonly string previousDirectory = Environment.CurrentDirectory;

        protected World()
        {
            EngineLoop.Reset();
            string folder = Path.Combine(Path.GetTempPath(), "spell-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Environment.CurrentDirectory = folder;
            Scenes.Register();
        }

        protected static void Frames(int count)
        {
            EngineLoop.RunFrames(count);
        }

        protected static void Hold(KeyCode key, int frames)
        {
            Input.SetKey(key, true);
            Frames(frames);
            Input.SetKey(key, false);
        }

        public void Dispose()
        {
            EngineLoop.Reset();
            Environment.CurrentDirectory = previousDirectory;
        }
    }
}
