/*
 * Keeps up to maxToKeep returned instances for reuse. Get hands back a queued instance after
 * Reset, or a new one from Create that is not passed to Reset.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public abstract class Pool<T>
{
	private Queue<T> queue;

	private int maxToKeep;

	public Pool()
		: this(5)
	{
	}

	public Pool(int maxToKeep)
	{
		this.maxToKeep = maxToKeep;
		queue = new Queue<T>(maxToKeep);
	}

	public T Get()
	{
		if (queue.Count > 0)
		{
			T result = queue.Dequeue();
			Reset(result);
			return result;
		}
		return Create();
	}

	public void Return(T instance)
	{
		// When the queue is full, the returned instance is not kept.
		if (queue.Count < maxToKeep)
		{
			queue.Enqueue(instance);
		}
	}

	public abstract T Create();

	public abstract void Reset(T instance);
}
