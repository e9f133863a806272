using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Prirerex
{
	/// <summary>
	/// Sends one RequestWWWParam at a time with UnityEngine.WWW (a POST of its converted body)
	/// and keeps the received text.
	/// </summary>
	public class RequestWWWHttp
	{
		WWW www;

		public RequestWWWHttp()
		{
			connectionTimeout = 30 * 1000;
		}

		/// <summary>
		/// Converts the body before it is sent; null sends it as it is.
		/// </summary>
		public RequestDataConvert requestDataConvert{get; set;}

		/// <summary>
		/// Cookies sent with each request and updated from each response; null sends none.
		/// </summary>
		public System.Net.CookieContainer cookieContainer{get; set;}

		/// <summary>
		/// Milliseconds without an answer before the request fails with a timeout.
		/// </summary>
		public int connectionTimeout{get; set;}

		/// <summary>
		/// The text received for the last request; null when nothing was received.
		/// </summary>
		public string recvString{get; private set;}

		/// <summary>
		/// The error of the last request; null when it was received.
		/// </summary>
		public string errorMessage{get; private set;}

		/// <summary>
		/// True when the last request ended by timeout.
		/// </summary>
		public bool isTimeout{get; private set;}

		/// <summary>
		/// Sends the request and runs until it is received, failed or timed out.
		/// </summary>
		public IEnumerator Send(RequestWWWParam param)
		{
			Cancel();
			recvString = null;
			errorMessage = null;
			isTimeout = false;

			string data = param.GetRequestString();
			if(requestDataConvert != null)
				data = requestDataConvert.Convert(data);

			var uri = new Uri(param.url);
			var headers = new Dictionary<string, string>();
			headers["Content-Type"] = "text/plain; charset=utf-8";
			if(cookieContainer != null)
			{
				string cookie = cookieContainer.GetCookieHeader(uri);
				if(!string.IsNullOrEmpty(cookie))
					headers["Cookie"] = cookie;
			}

			Log.Info("request url:{0}", param.url);
			www = new WWW(param.url, System.Text.Encoding.UTF8.GetBytes(data), headers);
			DateTime start = DateTime.Now;

			while(!www.isDone)
			{
				if((DateTime.Now - start).TotalMilliseconds >= connectionTimeout)
				{
					isTimeout = true;
					errorMessage = string.Format("timeout url:{0}", param.url);
					Cancel();
					yield break;
				}
				yield return 0;
			}

			if(string.IsNullOrEmpty(www.error))
			{
				recvString = www.text;
				if(cookieContainer != null && www.responseHeaders != null)
				{
					string set_cookie;
					if(www.responseHeaders.TryGetValue("SET-COOKIE", out set_cookie) && !string.IsNullOrEmpty(set_cookie))
						cookieContainer.SetCookies(uri, set_cookie);
				}
			}
			else
			{
				errorMessage = www.error;
				// An HTTP error can still carry a body; keep it for the error handler.
				string text = www.text;
				recvString = string.IsNullOrEmpty(text) ? null : text;
			}
			www.Dispose();
			www = null;
		}

		/// <summary>
		/// Stops the request being sent, if any.
		/// </summary>
		public void Cancel()
		{
			if(www != null)
			{
				www.Dispose();
				www = null;
			}
		}
	}
}
