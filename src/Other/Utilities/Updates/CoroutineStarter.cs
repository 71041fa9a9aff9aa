using System.Collections.Generic;
using Assets.Scripts.Behaviours.Utilities;
using UnityEngine;

namespace Assets.Scripts.Other.Utilities.Updates
{
	/// <summary>
	/// Keeps one worker per TimeInterval and hands Updatables to it: a FrameUpdateWorker for
	/// FRAME and a CoroutineWorker for the timed intervals. Each worker lives on its own
	/// GameObject under the global parent, so a scene change destroys it; the next request for
	/// that interval then makes a new one, and the Updatables of the old scene are dropped with it.
	/// </summary>
	public class CoroutineStarter
	{
		private const string GLOBAL_SUB_PARENT_NAME = "Update Workers";

		private static CoroutineStarter instance;

		private FrameUpdateWorker frameWorker;
		private Dictionary<TimeInterval, CoroutineWorker> coroutineWorkers;

		private CoroutineStarter()
		{
			coroutineWorkers = new Dictionary<TimeInterval, CoroutineWorker>();
		}

		public static CoroutineStarter GetInstance()
		{
			if (instance == null)
			{
				instance = new CoroutineStarter();
			}
			return instance;
		}

		/// <summary>
		/// Has the worker of the given interval update u from now on (the first timed update
		/// comes one interval after the worker was made).
		/// </summary>
		public void AddToCoroutine(Updatable u, TimeInterval interval)
		{
			if (interval == TimeInterval.FRAME)
			{
				GetFrameWorker().AddUpdatable(u);
			}
			else
			{
				GetCoroutineWorker(interval).AddUpdatable(u);
			}
		}

		private FrameUpdateWorker GetFrameWorker()
		{
			// A worker destroyed by a scene change compares equal to null.
			if (frameWorker == null)
			{
				frameWorker = CreateWorkerObject(TimeInterval.FRAME).AddComponent<FrameUpdateWorker>();
				frameWorker.Constructor(WorkerName(TimeInterval.FRAME));
			}
			return frameWorker;
		}

		private CoroutineWorker GetCoroutineWorker(TimeInterval interval)
		{
			CoroutineWorker worker;
			if (!coroutineWorkers.TryGetValue(interval, out worker) || worker == null)
			{
				worker = CreateWorkerObject(interval).AddComponent<CoroutineWorker>();
				worker.Constructor(WorkerName(interval), interval.ToSeconds());
				coroutineWorkers[interval] = worker;
			}
			return worker;
		}

		private GameObject CreateWorkerObject(TimeInterval interval)
		{
			GameObject go = new GameObject(WorkerName(interval));
			go.transform.parent = GlobalParent.GetSubParent(GLOBAL_SUB_PARENT_NAME);
			return go;
		}

		private static string WorkerName(TimeInterval interval)
		{
			return interval + " Worker";
		}
	}
}
