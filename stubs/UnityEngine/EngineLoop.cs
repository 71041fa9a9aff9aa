// Stand-in for Unity's player loop and scene management (Unity is not available here): the public hook through which the start and the tests build scenes and run frames.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineLoop
    {
        static readonly List<GameObject> sceneObjects = new List<GameObject>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly List<KeyValuePair<Object, float>> delayedDestroys = new List<KeyValuePair<Object, float>>();
        static int? pendingLoad;

        /// <summary>Set by Debug.Break(); RunFrames stops after the frame in which it was set.</summary>
        public static bool Paused { get; set; }

        /// <summary>Set by Application.Quit() after OnApplicationQuit was sent.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>True while Step() runs (Application.LoadLevel then waits for the end of the frame).</summary>
        internal static bool InFrame { get; private set; }

        /// <summary>Live scene objects (children too) in creation order; a copy, safe to hold while frames run.</summary>
        public static IEnumerable<GameObject> SceneObjects
        {
            get { return sceneObjects.ToArray(); }
        }

        internal static List<GameObject> SceneList
        {
            get { return sceneObjects; }
        }

        public static void RegisterScene(int index, Action build)
        {
            scenes[index] = build;
        }

        /// <summary>Destroys every scene root not marked DontDestroyOnLoad, then runs the scene's builder.</summary>
        public static void LoadScene(int index)
        {
            Action build;
            if (!scenes.TryGetValue(index, out build))
            {
                Debug.LogError("Level " + index + " couldn't be loaded because it has not been registered (EngineLoop.RegisterScene)");
                return;
            }
            foreach (GameObject go in sceneObjects.ToArray())
            {
                if (!go.isDestroyed && go.transform.parent == null && !go.dontDestroyOnLoad)
                {
                    go.DestroyNow();
                }
            }
            Application.loadedLevel = index;
            build();
        }

        /// <summary>Asks for a level load at the end of the current frame.</summary>
        internal static void RequestLoad(int index)
        {
            pendingLoad = index;
        }

        internal static void ScheduleDestroy(Object obj, float time)
        {
            delayedDestroys.Add(new KeyValuePair<Object, float>(obj, time));
        }

        /// <summary>
        /// One frame: time advances; delayed destroys; pending Starts; EngineStep of engine components;
        /// Update; coroutines; LateUpdate; GUI.BeginFrame and OnGUI; Input.EndFrame; a requested level load.
        /// </summary>
        public static void Step()
        {
            InFrame = true;
            try
            {
                Time.Advance();
                RunDelayedDestroys();
                RunPendingStarts();
                float deltaTime = Time.deltaTime;
                foreach (GameObject go in sceneObjects.ToArray())
                {
                    foreach (Component c in go.ComponentList.ToArray())
                    {
                        if (c is MonoBehaviour || c.isDestroyed || !go.activeInHierarchy || (c is Behaviour b && !b.enabled))
                        {
                            continue;
                        }
                        try
                        {
                            c.EngineStep(deltaTime);
                        }
                        catch (Exception e)
                        {
                            Debug.LogException(e);
                        }
                    }
                }
                Broadcast("Update");
                foreach (MonoBehaviour mb in LiveBehaviours())
                {
                    mb.AdvanceCoroutines();
                }
                Broadcast("LateUpdate");
                GUI.BeginFrame();
                Broadcast("OnGUI");
                Input.EndFrame();
            }
            finally
            {
                InFrame = false;
            }
            if (pendingLoad.HasValue)
            {
                int index = pendingLoad.Value;
                pendingLoad = null;
                LoadScene(index);
            }
        }

        /// <summary>Runs up to n frames; stops early after a frame that paused (Debug.Break) or quit. Clears the pause first.</summary>
        public static int RunFrames(int n)
        {
            Paused = false;
            int run = 0;
            while (run < n && !QuitRequested)
            {
                Step();
                run++;
                if (Paused)
                {
                    break;
                }
            }
            return run;
        }

        /// <summary>Destroys everything (DontDestroyOnLoad objects too) and clears scenes, input, time, the log callback and the flags.</summary>
        public static void Reset()
        {
            foreach (GameObject go in sceneObjects.ToArray())
            {
                if (!go.isDestroyed && go.transform.parent == null)
                {
                    go.DestroyNow();
                }
            }
            sceneObjects.Clear();
            scenes.Clear();
            delayedDestroys.Clear();
            pendingLoad = null;
            InFrame = false;
            Paused = false;
            QuitRequested = false;
            Time.Reset();
            Input.Reset();
            Screen.Reset();
            Application.Reset();
            GUI.BeginFrame();
        }

        /// <summary>Calls Awake once, when the behaviour's object is an active scene object.</summary>
        internal static void AwakeIfReady(Component component)
        {
            MonoBehaviour mb = component as MonoBehaviour;
            if (ReferenceEquals(mb, null) || mb.awakeCalled || mb.isDestroyed)
            {
                return;
            }
            GameObject go = mb.gameObject;
            if (go.IsPrefabAsset || !go.activeInHierarchy)
            {
                return;
            }
            mb.awakeCalled = true;
            Messages.Call(mb, "Awake");
        }

        /// <summary>After an activity change under root: Awake what became active, stop the coroutines of what became inactive.</summary>
        internal static void RefreshActivation(GameObject root)
        {
            if (root.IsPrefabAsset || root.isDestroyed)
            {
                return;
            }
            bool active = root.activeInHierarchy;
            foreach (Component c in root.ComponentList.ToArray())
            {
                if (active)
                {
                    AwakeIfReady(c);
                }
                else if (c is MonoBehaviour mb)
                {
                    mb.StopAllCoroutines();
                }
            }
            foreach (Transform child in root.transform.Children.ToArray())
            {
                RefreshActivation(child.gameObject);
            }
        }

        /// <summary>Sends a message to every enabled, started behaviour of the active scene objects (not on inactive or destroyed ones).</summary>
        internal static void Broadcast(string message, bool startedOnly = true)
        {
            foreach (MonoBehaviour mb in LiveBehaviours())
            {
                if (!mb.isDestroyed && mb.enabled && (mb.startCalled || !startedOnly) && mb.gameObject.activeInHierarchy)
                {
                    Messages.Call(mb, message);
                }
            }
        }

        static List<MonoBehaviour> LiveBehaviours()
        {
            var behaviours = new List<MonoBehaviour>();
            foreach (GameObject go in sceneObjects)
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.ComponentList)
                {
                    if (c is MonoBehaviour mb)
                    {
                        behaviours.Add(mb);
                    }
                }
            }
            return behaviours;
        }

        /// <summary>Start for each enabled, awoken behaviour that has not started; repeated for behaviours those Starts create.</summary>
        static void RunPendingStarts()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour mb in LiveBehaviours())
                {
                    if (mb.startCalled || !mb.awakeCalled || mb.isDestroyed || !mb.enabled || !mb.gameObject.activeInHierarchy)
                    {
                        continue;
                    }
                    mb.startCalled = true;
                    any = true;
                    Messages.Call(mb, "Start");
                }
                if (!any)
                {
                    return;
                }
            }
        }

        static void RunDelayedDestroys()
        {
            float now = Time.time + 1e-4f;
            foreach (KeyValuePair<Object, float> entry in delayedDestroys.ToArray())
            {
                if (entry.Value <= now)
                {
                    delayedDestroys.Remove(entry);
                    Object.Destroy(entry.Key);
                }
            }
        }
    }
}
