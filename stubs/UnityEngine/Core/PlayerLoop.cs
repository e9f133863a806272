// Stand-in for the Unity engine (the engine's frame loop): a plain replacement so the game's scripts run outside Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
	// The frame loop a host program or a test drives. One Frame is a fixed step of 1/30 s:
	// Start (before a component's first Update), FixedUpdate, Update, coroutines,
	// LateUpdate, end-of-frame coroutines, then the destroys due at the end of the frame.
	public static class PlayerLoop
	{
		internal const float FrameStep = 1f / 30f;

		// Waits that end "at" a time end on the frame that reaches it despite float rounding.
		internal const float TimeEpsilon = 1e-5f;

		class PendingDestroy
		{
			public Object target;
			public float time;
		}

		static readonly List<Component> s_Components = new List<Component>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<PendingDestroy> s_Destroys = new List<PendingDestroy>();
		static readonly List<AsyncOperation> s_Operations = new List<AsyncOperation>();
		static bool s_ComponentsDirty;

		// Network requests in flight: while there are some, a frame lasts at least its step in real time,
		// so waits counted in frames keep pace with the server.
		static int s_PendingRequests;
		static readonly AutoResetEvent s_RequestSignal = new AutoResetEvent(false);

		// ---- the loop ----

		public static void Frame()
		{
			if (Volatile.Read(ref s_PendingRequests) > 0) s_RequestSignal.WaitOne(TimeSpan.FromSeconds(FrameStep));

			Time.s_FrameCount++;
			Time.s_UnscaledDeltaTime = FrameStep;
			Time.s_UnscaledTime += 1.0 / 30.0;
			Time.s_DeltaTime = FrameStep * Time.timeScale;
			Time.s_Time += (1.0 / 30.0) * Time.timeScale;

			CompleteOperations();
			RunStarts();
			RunFixedUpdates();
			RunMessage("Update");
			ResumeCoroutines(false);
			RunMessage("LateUpdate");
			ResumeCoroutines(true);
			RunDestroys();
			if (s_ComponentsDirty)
			{
				s_Components.RemoveAll(c => c.m_Destroyed);
				s_ComponentsDirty = false;
			}
		}

		public static void Run(int frames)
		{
			for (int i = 0; i < frames; i++) Frame();
		}

		// Destroys every object (with OnDisable/OnDestroy), drops coroutines, forgets the scene loads asked for, resets Time.
		public static void Reset()
		{
			foreach (GameObject go in GameObject.s_All.ToArray())
				if (!go.m_Destroyed && (object)go.transform.m_Parent == null) go.DestroyNow();
			foreach (GameObject go in GameObject.s_All.ToArray())
				if (!go.m_Destroyed) go.DestroyNow();
			GameObject.s_All.Clear();
			s_Components.Clear();
			s_Coroutines.Clear();
			s_Destroys.Clear();
			s_Operations.Clear();
			s_ComponentsDirty = false;
			Application.Reset();
			Time.Reset();
		}

		// ---- components ----

		internal static void RegisterComponent(Component c)
		{
			if (!(c is Transform)) s_Components.Add(c);
		}

		internal static void ForgetComponent(Component c)
		{
			s_ComponentsDirty = true;
			s_Coroutines.RemoveAll(r => (object)r.owner == c && Finish(r));
		}

		static bool Live(Component c)
		{
			return !c.m_Destroyed && c.IsEnabledForMessages && (object)c.m_GameObject != null && c.m_GameObject.activeInHierarchy;
		}

		static void RunStarts()
		{
			// A Start may add components whose Start is due in this frame too.
			for (int pass = 0; pass < 100; pass++)
			{
				bool any = false;
				foreach (Component c in s_Components.ToArray())
				{
					if (c.m_Started || !c.m_Awoken || !Live(c)) continue;
					c.m_Started = true;
					any = true;
					Messages.Call(c, "Start");
				}
				if (!any) return;
			}
		}

		static void RunMessage(string name)
		{
			foreach (Component c in s_Components.ToArray())
				if (c.m_Started && Live(c)) Messages.Call(c, name);
		}

		static void RunFixedUpdates()
		{
			while (Time.s_FixedTime + Time.fixedDeltaTime <= Time.s_Time + TimeEpsilon)
			{
				Time.s_FixedTime += Time.fixedDeltaTime;
				Time.s_InFixedUpdate = true;
				try
				{
					RunMessage("FixedUpdate");
				}
				finally
				{
					Time.s_InFixedUpdate = false;
				}
			}
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (owner.m_Destroyed || (object)owner.m_GameObject == null || !owner.m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(owner, routine);
			s_Coroutines.Add(c);
			// The body runs at once up to its first yield.
			Step(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			s_Coroutines.RemoveAll(c => (object)c.owner == owner && match(c) && Finish(c));
		}

		static bool Finish(Coroutine c)
		{
			c.done = true;
			return true;
		}

		static void ResumeCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in s_Coroutines.ToArray())
			{
				if (c.done) continue;
				// A routine that already ran in this frame (started or resumed in Update) goes on next frame.
				if (endOfFrame ? c.wait != Coroutine.Wait.EndOfFrame : (!c.Ready || c.lastStepFrame == Time.frameCount)) continue;
				Step(c);
			}
			s_Coroutines.RemoveAll(c => c.done);
		}

		// Runs the coroutine to its next yield and records what it waits for.
		static void Step(Coroutine c)
		{
			c.lastStepFrame = Time.frameCount;
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e, c.owner);
					c.done = true;
					break;
				}
				if (c.done) break;
				if (!more)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) c.done = true;
					continue;
				}
				object y = top.Current;
				c.wait = Coroutine.Wait.NextFrame;
				if (y is IEnumerator)
				{
					// A nested routine (or a CustomYieldInstruction, WWW) runs inside this one.
					c.stack.Push((IEnumerator)y);
					continue;
				}
				if (y is Coroutine)
				{
					Coroutine other = (Coroutine)y;
					if (other.done) continue;
					c.wait = Coroutine.Wait.Coroutine;
					c.waitCoroutine = other;
				}
				else if (y is WaitForSeconds)
				{
					c.wait = Coroutine.Wait.Seconds;
					c.resumeTime = Time.time + ((WaitForSeconds)y).m_Seconds;
				}
				else if (y is WaitForEndOfFrame)
				{
					c.wait = Coroutine.Wait.EndOfFrame;
				}
				else if (y is AsyncOperation)
				{
					c.wait = Coroutine.Wait.Operation;
					c.waitOperation = (AsyncOperation)y;
				}
				break;
			}
			if (c.done) s_Coroutines.Remove(c);
		}

		// ---- async operations ----

		// The operation reports done at the start of the next frame.
		internal static void CompleteNextFrame(AsyncOperation op)
		{
			s_Operations.Add(op);
		}

		static void CompleteOperations()
		{
			AsyncOperation[] ops = s_Operations.ToArray();
			s_Operations.Clear();
			foreach (AsyncOperation op in ops) op.Complete();
		}

		internal static void RequestStarted()
		{
			Interlocked.Increment(ref s_PendingRequests);
		}

		internal static void RequestEnded()
		{
			Interlocked.Decrement(ref s_PendingRequests);
			s_RequestSignal.Set();
		}

		// ---- destroy at the end of the frame ----

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			foreach (PendingDestroy p in s_Destroys)
				if ((object)p.target == obj) { p.time = Math.Min(p.time, Time.time + delay); return; }
			s_Destroys.Add(new PendingDestroy { target = obj, time = Time.time + Math.Max(0f, delay) });
		}

		internal static void CancelDestroy(Object obj)
		{
			s_Destroys.RemoveAll(p => (object)p.target == obj);
		}

		static void RunDestroys()
		{
			// OnDestroy may destroy more objects; those go in this frame too.
			for (int pass = 0; pass < 100; pass++)
			{
				List<PendingDestroy> due = s_Destroys.FindAll(p => p.time <= Time.time + TimeEpsilon);
				if (due.Count == 0) return;
				s_Destroys.RemoveAll(p => due.Contains(p));
				foreach (PendingDestroy p in due) p.target.DestroyNow();
			}
		}
	}
}
