// Stand-in for UnityEngine's MonoBehaviour (Unity is not available here): the script base class; its messages are found by name (see Messages) and it runs coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awakeCalled;
        internal bool startCalled;
        readonly List<Coroutine> coroutines = new List<Coroutine>();

        /// <summary>Runs the routine up to its first yield now, then once a frame after Update.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new ArgumentNullException("routine");
            }
            if (isDestroyed || gameObject.IsPrefabAsset || !gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(routine);
            coroutines.Add(coroutine);
            coroutine.Advance();
            if (coroutine.IsDone)
            {
                coroutines.Remove(coroutine);
            }
            return coroutine;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine coroutine in coroutines)
            {
                coroutine.Stop();
            }
            coroutines.Clear();
        }

        /// <summary>Advances every coroutine whose wait is over (called by the loop after Update).</summary>
        internal void AdvanceCoroutines()
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (isDestroyed || !gameObject.activeInHierarchy)
                {
                    return;
                }
                if (coroutine.ReadyToResume)
                {
                    coroutine.Advance();
                }
            }
            coroutines.RemoveAll(c => c.IsDone);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>A running routine: a stack holding its enumerator, and when it resumes.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        const float TimeEpsilon = 1e-4f;

        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        int resumeFrame;
        float resumeTime;

        internal Coroutine(IEnumerator routine)
        {
            stack.Push(routine);
        }

        internal bool IsDone { get; private set; }

        internal bool ReadyToResume
        {
            get
            {
                return !IsDone
                    && Time.frameCount >= resumeFrame
                    && Time.time >= resumeTime - TimeEpsilon;
            }
        }

        internal void Stop()
        {
            IsDone = true;
            stack.Clear();
        }

        /// <summary>Runs until the next yield that waits (or the end).</summary>
        internal void Advance()
        {
            resumeTime = 0f;
            while (!IsDone && stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (IsDone)
                {
                    return;
                }
                if (!moved)
                {
                    stack.Pop();
                    continue;
                }
                object yielded = top.Current;
                resumeFrame = Time.frameCount + 1;
                // A yielded Coroutine is not waited on here: like null or any value other than
                // WaitForSeconds, it only waits one frame. In Unity, yielding a Coroutine waits
                // until that coroutine finishes.
                if (yielded is WaitForSeconds wait)
                {
                    resumeTime = Time.time + wait.seconds;
                }
                return;
            }
            IsDone = true;
        }
    }
}
