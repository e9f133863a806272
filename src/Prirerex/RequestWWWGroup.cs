using System;
using System.Collections.Generic;

namespace Prirerex
{
	/// <summary>
	/// A set of requests pushed into one RequestWWWBuffer, so that the end of all of them can be
	/// awaited (WaitRequestEmpty) and they can be cancelled together (Clear).
	/// </summary>
	public class RequestWWWGroup
	{
		List<RequestWWWParam> requestList = new List<RequestWWWParam>();
		List<Action> waitEmptyActions = new List<Action>();

		public RequestWWWGroup(RequestWWWBuffer buffer)
		{
			requestBuffer = buffer;
			requestBuffer.onRequestRemoved += OnRequestRemoved;
		}

		public RequestWWWBuffer requestBuffer{get; private set;}

		/// <summary>
		/// Requests of this group still in the buffer.
		/// </summary>
		public int requestCount{get{return requestList.Count;}}

		public void Push(RequestWWWParam param)
		{
			requestList.Add(param);
			requestBuffer.Push(param);
		}

		/// <summary>
		/// The action is called once, when the last request of the group has ended successfully.
		/// </summary>
		public void WaitRequestEmpty(Action action)
		{
			waitEmptyActions.Add(action);
		}

		public void ClearWaitRequestEmpty()
		{
			waitEmptyActions.Clear();
		}

		/// <summary>
		/// Takes the group's requests out of the buffer; the waiting actions are not called.
		/// </summary>
		public void Clear()
		{
			foreach(var param in requestList.ToArray())
			{
				requestBuffer.Remove(param);
			}
			requestList.Clear();
		}

		void OnRequestRemoved(RequestWWWParam param, bool success)
		{
			if(!requestList.Remove(param))
				return;
			if(!success || requestList.Count > 0 || waitEmptyActions.Count == 0)
				return;

			var actions = waitEmptyActions.ToArray();
			waitEmptyActions.Clear();
			foreach(var action in actions)
			{
				action();
			}
		}
	}
}
