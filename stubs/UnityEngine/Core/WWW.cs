// Stand-in for the Unity engine (UnityEngine.WWW): a plain replacement so the game's scripts run outside Unity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	// An HTTP request through HttpClient (GET, or POST when data is given; file:// URLs read the file).
	// A coroutine can yield it to wait until it is done.
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient s_Client = new HttpClient(new HttpClientHandler { UseCookies = false, AllowAutoRedirect = true });

		readonly string m_Url;
		readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
		readonly int m_CacheVersion = -1;
		volatile bool m_IsDone;
		volatile float m_Progress;
		string m_Error;
		byte[] m_Bytes = new byte[0];
		Dictionary<string, string> m_ResponseHeaders = new Dictionary<string, string>();
		AssetBundle m_AssetBundle;
		bool m_AssetBundleMade;
		Texture2D m_Texture;

		public WWW(string url) : this(url, null, null, -1)
		{
		}

		public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url, postData, headers, -1)
		{
		}

		WWW(string url, byte[] postData, Dictionary<string, string> headers, int cacheVersion)
		{
			this.m_Url = url;
			this.m_CacheVersion = cacheVersion;
			PlayerLoop.RequestStarted();
			Task.Run(() => this.Fetch(postData, headers));
		}

		// A bundle from the cache when this version is there, else downloaded and put in the cache.
		public static WWW LoadFromCacheOrDownload(string url, int version, uint crc)
		{
			// The crc argument is ignored in this stub. Unity checks a nonzero crc against the
			// downloaded bundle and reports an error on a mismatch.
			return new WWW(url, null, null, version);
		}

		public static string EscapeURL(string s)
		{
			return WebUtility.UrlEncode(s);
		}

		public bool isDone
		{
			get { return this.m_IsDone; }
		}

		public float progress
		{
			get { return this.m_IsDone ? 1f : this.m_Progress; }
		}

		// null on success; the status line or the failure otherwise.
		public string error
		{
			get { return this.m_IsDone ? this.m_Error : null; }
		}

		public string text
		{
			get { return this.m_IsDone ? new UTF8Encoding(false).GetString(this.m_Bytes) : ""; }
		}

		// Header names in upper case, as the engine gives them; "STATUS" holds the status line.
		public Dictionary<string, string> responseHeaders
		{
			get { return this.m_IsDone ? this.m_ResponseHeaders : new Dictionary<string, string>(); }
		}

		public AssetBundle assetBundle
		{
			get
			{
				if (!this.m_IsDone || this.m_Error != null) return null;
				if (!this.m_AssetBundleMade)
				{
					this.m_AssetBundleMade = true;
					this.m_AssetBundle = AssetBundle.FromBytes(this.m_Bytes, Path.GetFileName(new Uri(this.m_Url).AbsolutePath));
				}
				return this.m_AssetBundle;
			}
		}

		// The downloaded image as a texture (pixels are not decoded: rendering is inert).
		public Texture2D texture
		{
			get
			{
				if (!this.m_IsDone || this.m_Error != null) return null;
				if ((object)this.m_Texture == null)
				{
					this.m_Texture = new Texture2D(1, 1);
					this.m_Texture.name = Path.GetFileNameWithoutExtension(new Uri(this.m_Url).AbsolutePath);
				}
				return this.m_Texture;
			}
		}

		public override bool keepWaiting
		{
			get { return !this.m_IsDone; }
		}

		public void Dispose()
		{
			this.m_Cancel.Cancel();
		}

		async Task Fetch(byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				Uri uri = new Uri(this.m_Url);
				string cached = this.m_CacheVersion >= 0 ? Caching.PathFor(this.m_Url, this.m_CacheVersion) : null;
				if (cached != null && File.Exists(cached))
				{
					this.m_Bytes = await File.ReadAllBytesAsync(cached, this.m_Cancel.Token);
				}
				else if (uri.IsFile)
				{
					this.m_Bytes = await File.ReadAllBytesAsync(uri.LocalPath, this.m_Cancel.Token);
				}
				else
				{
					await this.FetchHttp(uri, postData, headers);
				}
				if (cached != null && this.m_Error == null && !File.Exists(cached)) Caching.Store(this.m_Url, this.m_CacheVersion, this.m_Bytes);
			}
			catch (OperationCanceledException)
			{
				this.m_Error = "Request aborted";
			}
			catch (Exception e)
			{
				this.m_Error = e is HttpRequestException || e is IOException || e is UriFormatException || e is UnauthorizedAccessException
					? e.Message
					: e.ToString();
			}
			finally
			{
				this.m_IsDone = true;
				PlayerLoop.RequestEnded();
			}
		}

		async Task FetchHttp(Uri uri, byte[] postData, Dictionary<string, string> headers)
		{
			using (HttpRequestMessage request = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, uri))
			{
				if (postData != null)
				{
					request.Content = new ByteArrayContent(postData);
					request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
				}
				if (headers != null)
				{
					foreach (KeyValuePair<string, string> h in headers)
					{
						if (request.Content != null && h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
						{
							request.Content.Headers.Remove(h.Key);
							request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
						}
						else
						{
							request.Headers.TryAddWithoutValidation(h.Key, h.Value);
						}
					}
				}
				using (HttpResponseMessage response = await s_Client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, this.m_Cancel.Token))
				{
					Dictionary<string, string> result = new Dictionary<string, string>();
					result["STATUS"] = "HTTP/" + response.Version + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
					foreach (var h in response.Headers) result[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					foreach (var h in response.Content.Headers) result[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					long? length = response.Content.Headers.ContentLength;
					using (Stream s = await response.Content.ReadAsStreamAsync(this.m_Cancel.Token))
					using (MemoryStream ms = new MemoryStream())
					{
						byte[] buffer = new byte[81920];
						int n;
						while ((n = await s.ReadAsync(buffer, 0, buffer.Length, this.m_Cancel.Token)) > 0)
						{
							ms.Write(buffer, 0, n);
							if (length.HasValue && length.Value > 0) this.m_Progress = Math.Min(0.99f, (float)ms.Length / length.Value);
						}
						this.m_Bytes = ms.ToArray();
					}
					this.m_ResponseHeaders = result;
					if (!response.IsSuccessStatusCode) this.m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
		}
	}
}
