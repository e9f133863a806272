using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Prirerex
{
	/// <summary>
	/// Coroutines that run without a MonoBehaviour, stepped once in every frame's Update.
	/// A started coroutine first moves in the next Update.
	/// A yielded IEnumerator is run first; a yielded WWW or AsyncOperation is waited for.
	/// </summary>
	public class FrameCoroutine
	{
		/// <summary>
		/// Running coroutines, each a stack of nested IEnumerators.
		/// </summary>
		List<Stack<IEnumerator>> routineList;

		bool registUpdateEventFlg;

		public FrameCoroutine()
		{
			routineList = new List<Stack<IEnumerator>>();
		}

		/// <summary>
		/// Whether a coroutine is running.
		/// </summary>
		public bool isWork{
			get{
				return routineList.Count > 0;
			}
		}

		public void Start(IEnumerator enumerator)
		{
			Log.Assert(enumerator != null, "enumeratorがnull");

			Stack<IEnumerator> stack = new Stack<IEnumerator>();
			stack.Push(enumerator);
			routineList.Add(stack);

			RegistUpdateEvent();
		}

		/// <summary>
		/// Stops every coroutine.
		/// </summary>
		public void Clear()
		{
			routineList.Clear();
			RegistUpdateEvent();
		}

		//////////////////////////////////////////////////////////////////

		void OnUpdate()
		{
			// Routines started or cleared by a routine are seen from the next update on.
			Stack<IEnumerator>[] routines = routineList.ToArray();

			foreach(Stack<IEnumerator> stack in routines)
			{
				if(routineList.Contains(stack) == false)
					continue;

				if(Step(stack) == false){
					routineList.Remove(stack);
				}
			}

			RegistUpdateEvent();
		}

		/// <summary>
		/// Moves one frame; false when finished.
		/// </summary>
		bool Step(Stack<IEnumerator> stack)
		{
			while(stack.Count > 0)
			{
				IEnumerator top = stack.Peek();

				if(top.MoveNext() == false)
				{
					// The nested routine ended; its parent goes on in the same frame.
					stack.Pop();
					continue;
				}

				object current = top.Current;

				// A nested routine or a wait starts at once, like a coroutine started inside a
				// coroutine.
				if(current is WWW)
				{
					stack.Push(WaitDone(() => ((WWW)current).isDone));
					continue;
				}
				if(current is AsyncOperation)
				{
					stack.Push(WaitDone(() => ((AsyncOperation)current).isDone));
					continue;
				}
				if(current is IEnumerator)
				{
					stack.Push((IEnumerator)current);
					continue;
				}

				return true;
			}

			return false;
		}

		static IEnumerator WaitDone(System.Func<bool> isdone)
		{
			while(isdone() == false)
				yield return null;
		}

		void RegistUpdateEvent()
		{
			if(routineList.Count > 0)
			{
				UpdateEventComponent.Ensure();
				if(registUpdateEventFlg == false)
				{
					registUpdateEventFlg = true;
					UpdateEventComponent.AddUpdate(OnUpdate);
				}
			}
			else
			{
				if(registUpdateEventFlg)
				{
					registUpdateEventFlg = false;
					UpdateEventComponent.RemoveUpdate(OnUpdate);
				}
			}
		}
	}
}
