using System;
using System.Collections.Generic;

/// <summary>
/// Delayed requests: each action runs once its delay has passed. TotalAsyncSlot counts the ones
/// still waiting, so a phase can wait for them.
/// </summary>
public static class AsyncReqScript
{
	struct Request
	{
		public float Delay;
		public Action Run;
	}

	static List<Request> Pending = new List<Request>();

	public static int TotalAsyncSlot
	{
		get { return Pending.Count; }
	}

	public static void Add(float delay, Action run)
	{
		Pending.Add(new Request { Delay = delay, Run = run });
	}

	public static void Update(float dt)
	{
		for (int i = 0; i < Pending.Count; i++)
		{
			Request r = Pending[i];
			r.Delay -= dt;
			Pending[i] = r;
			if (r.Delay <= 0)
			{
				Pending.RemoveAt(i--);
				r.Run();
			}
		}
	}

	public static void Reset()
	{
		Pending.Clear();
	}
}
