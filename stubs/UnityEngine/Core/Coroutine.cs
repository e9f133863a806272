// Stand-in for the Unity engine (UnityEngine.Coroutine and the yield instructions): a plain replacement so the game's scripts run outside Unity.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	// A running coroutine: a stack of enumerators (a yielded IEnumerator runs nested) and what it waits for.
	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait { NextFrame, Seconds, EndOfFrame, Coroutine, Operation }

		internal readonly MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal int lastStepFrame = -1;
		internal Wait wait;
		internal float resumeTime;
		internal Coroutine waitCoroutine;
		internal AsyncOperation waitOperation;

		internal Coroutine(MonoBehaviour owner, IEnumerator root)
		{
			this.owner = owner;
			this.stack.Push(root);
		}

		// Whether the thing waited for has come (checked in the coroutine phase of a frame).
		internal bool Ready
		{
			get
			{
				switch (this.wait)
				{
					case Wait.Seconds: return Time.time + PlayerLoop.TimeEpsilon >= this.resumeTime;
					case Wait.Coroutine: return this.waitCoroutine.done;
					case Wait.Operation: return this.waitOperation.isDone;
					case Wait.EndOfFrame: return false;
					default: return true;
				}
			}
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			this.m_Seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	// A wait written by the game: the coroutine goes on once keepWaiting is false.
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current
		{
			get { return null; }
		}

		public bool MoveNext()
		{
			return this.keepWaiting;
		}

		public virtual void Reset()
		{
		}
	}

	// A piece of work that ends later (scene load, asset unload, bundle load); a coroutine can wait for it.
	public class AsyncOperation : YieldInstruction
	{
		internal bool m_IsDone;

		public bool isDone
		{
			get { return this.m_IsDone; }
		}

		internal void Complete()
		{
			this.m_IsDone = true;
		}
	}
}
