using System;
using System.Collections;
using System.Collections.Generic;

namespace Prirerex
{
	/// <summary>
	/// A queue of requests sent one after another through requestHttp.
	/// 
	/// A request ends when its verification accepts the received text; it is then removed
	/// (onRequestRemoved with true) and the next one is sent. When it fails (no answer, timeout or
	/// rejected text), onError is called and the buffer stops on that request until Retry() sends
	/// it again, Insert() puts a request before it, or Remove() takes it out.
	/// </summary>
	public class RequestWWWBuffer
	{
		List<RequestWWWParam> requestList = new List<RequestWWWParam>();
		FrameCoroutine frameCoroutine = new FrameCoroutine();
		RequestWWWParam sendingParam;
		bool running;
		// True while stopped on a failed request.
		bool isError;

		public RequestWWWBuffer()
		{
			requestHttp = new RequestWWWHttp();
		}

		public RequestWWWHttp requestHttp{get; private set;}

		public event Action<RequestWWWParam> onRequestPushed;
		/// <summary>
		/// The bool is true when the request ended with its verification passed, false when it
		/// was removed before that.
		/// </summary>
		public event Action<RequestWWWParam, bool> onRequestRemoved;
		public event Action<RequestWWWParam> onSend;
		public event Action<RequestWWWBufferError> onError;


		/// <summary>
		/// Adds a request at the end of the queue.
		/// </summary>
		public void Push(RequestWWWParam param)
		{
			param.requestBuffer = this;
			requestList.Add(param);
			if(onRequestPushed != null)
				onRequestPushed(param);
			Next();
		}

		/// <summary>
		/// Puts a request at the head of the queue, to be sent next; a buffer stopped on an error
		/// resumes with it.
		/// </summary>
		public void Insert(RequestWWWParam param)
		{
			param.requestBuffer = this;
			// The request being sent stays first.
			requestList.Insert(sendingParam != null ? 1 : 0, param);
			if(onRequestPushed != null)
				onRequestPushed(param);
			isError = false;
			Next();
		}

		/// <summary>
		/// Sends the failed request again.
		/// </summary>
		public void Retry()
		{
			if(!isError)
				return;
			isError = false;
			Next();
		}

		/// <summary>
		/// Takes a request out of the queue before it ended; it is aborted if being sent.
		/// </summary>
		public void Remove(RequestWWWParam param)
		{
			int index = requestList.IndexOf(param);
			if(index < 0)
				return;
			requestList.RemoveAt(index);
			if(param == sendingParam)
			{
				frameCoroutine.Clear();
				requestHttp.Cancel();
				sendingParam = null;
				running = false;
			}
			else if(isError && index == 0)
			{
				// The failed request is taken out: the rest can go on.
				isError = false;
			}

			if(onRequestRemoved != null)
				onRequestRemoved(param, false);
			if(param.onAbort != null)
				param.onAbort();

			Next();
		}

		// Unless one is being sent, send the first
		void Next()
		{
			if(running || isError || requestList.Count == 0)
				return;
			running = true;
			frameCoroutine.Start(SendCoroutine());
		}

		IEnumerator SendCoroutine()
		{
			// Sends on the next frame, so what the caller registers right after Push
			// (group.WaitRequestEmpty) is in place before any answer.
			yield return 0;
			try
			{
				while(!isError && requestList.Count > 0)
				{
					var param = requestList[0];
					sendingParam = param;
					if(onSend != null)
						onSend(param);
					if(param.onSend != null)
						param.onSend();

					var send = requestHttp.Send(param);
					while(send.MoveNext())
						yield return send.Current;
					sendingParam = null;

					RequestWWWBufferError error = null;
					if(requestHttp.isTimeout)
					{
						error = new RequestWWWBufferError(RequestWWWBufferError.ErrorType.Timeout, requestHttp.errorMessage, param);
					}
					else if(requestHttp.errorMessage != null)
					{
						error = new RequestWWWBufferError(RequestWWWBufferError.ErrorType.Network, requestHttp.errorMessage, param);
					}
					else if(param.verification != null && !param.verification(requestHttp.recvString))
					{
						error = new RequestWWWBufferError(RequestWWWBufferError.ErrorType.Verification, string.Format("verification failed url:{0}", param.url), param);
					}

					if(error != null)
					{
						Log.Warning("request error {0}:{1}", error.errorType, error.errorMessage);
						isError = true;
						if(onError != null)
							onError(error);
						continue;
					}

					requestList.Remove(param);
					if(onRequestRemoved != null)
						onRequestRemoved(param, true);
				}
			}
			finally
			{
				// Also when a handler throws, so the next Push sends again.
				sendingParam = null;
				running = false;
			}
		}
	}
}
