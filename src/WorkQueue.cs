using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Runs work off the calling frame: Do puts an action in the queue and returns at once, and the
/// caller's coroutine polls a flag that the action sets, as the callers do. Queued actions run in
/// order on a later frame, in this component's Update (on the main thread, since the actions read
/// and build engine objects and singletons, and so that runs repeat frame for frame). An action
/// that throws is logged and the next one runs; its caller's flag is then never set.
/// Callers that need a MonoBehaviour to run a coroutine on use Singleton&lt;WorkQueue&gt;.instance.
/// </summary>
public class WorkQueue : Singleton<WorkQueue>
{
	private readonly Queue<Action> pending = new Queue<Action>();

	public static void Do(Action action)
	{
		if (action == null)
		{
			return;
		}
		// Made on first use when nothing instantiated it yet.
		Singleton<WorkQueue>.instance.pending.Enqueue(action);
	}

	private void Update()
	{
		// Only what was queued before this frame runs now; work queued by these actions waits for
		// the next frame.
		int count = pending.Count;
		for (int i = 0; i < count; i++)
		{
			Action action = pending.Dequeue();
			try
			{
				action();
			}
			catch (Exception e)
			{
				Log.Error("WorkQueue: queued work failed: {0}", e);
			}
		}
	}
}
