using System;

namespace Prirerex
{
	/// <summary>
	/// One request of a RequestWWWBuffer: the URL, the data sent and the callbacks of its result.
	/// </summary>
	public class RequestWWWParam
	{
		public RequestWWWParam(string url)
		{
			this.url = url;
		}

		/// <summary>
		/// The URL the request is posted to.
		/// </summary>
		public string url{get; private set;}

		/// <summary>
		/// The buffer that holds the request; set by Push and Insert.
		/// </summary>
		public RequestWWWBuffer requestBuffer{get; set;}

		/// <summary>
		/// Checks the received text. True ends the request; false reports an error and stops the
		/// buffer on this request until Retry or Clear.
		/// </summary>
		public Func<string, bool> verification{get; set;}

		/// <summary>
		/// Called each time the request is sent (a retry sends it again).
		/// </summary>
		public Action onSend{get; set;}

		/// <summary>
		/// Called when the request is removed from the buffer before it ended.
		/// </summary>
		public Action onAbort{get; set;}

		/// <summary>
		/// The text sent as the request body, before the buffer's data conversion.
		/// </summary>
		public virtual string GetRequestString()
		{
			return string.Empty;
		}
	}
}
