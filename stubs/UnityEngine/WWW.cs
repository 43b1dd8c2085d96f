// Stand-in for UnityEngine.WWW: a real HTTP exchange, finished in the constructor (before the next frame).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

		public string url { get; private set; }
		public byte[] bytes { get; private set; } = new byte[0];
		/// <summary>Null on success; otherwise the status line ("404 Not Found") or the failure.</summary>
		public string error { get; private set; }
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture { get { Texture2D t = new Texture2D(4, 4); t.LoadImage(bytes); return t; } }

		public WWW(string url) : this(url, null, (Dictionary<string, string>)null) { }
		public WWW(string url, byte[] postData) : this(url, postData, (Dictionary<string, string>)null) { }
		public WWW(string url, byte[] postData, Hashtable headers) : this(url, postData, ToDictionary(headers)) { }

		/// <summary>GET without a body, POST with one; headers go with the request (Content-Type on the body).</summary>
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			try
			{
				var req = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, url);
				if (postData != null) req.Content = new ByteArrayContent(postData);
				if (headers != null)
				{
					foreach (var h in headers)
					{
						if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
						{
							if (req.Content != null) req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
						}
						else req.Headers.TryAddWithoutValidation(h.Key, h.Value);
					}
				}
				if (postData != null && req.Content.Headers.ContentType == null) req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
				using (HttpResponseMessage res = s_Client.Send(req))
				{
					using (var ms = new System.IO.MemoryStream())
					{
						res.Content.ReadAsStream().CopyTo(ms);
						bytes = ms.ToArray();
					}
					int code = (int)res.StatusCode;
					if (code < 200 || code >= 300) error = code + " " + res.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				error = (e.InnerException ?? e).Message;
			}
		}

		static Dictionary<string, string> ToDictionary(Hashtable headers)
		{
			if (headers == null) return null;
			var d = new Dictionary<string, string>();
			foreach (DictionaryEntry e in headers) d[e.Key.ToString()] = e.Value?.ToString();
			return d;
		}

		/// <summary>Form-style escaping as Unity does: UTF-8, lower-case hex, space as '+'.</summary>
		public static string EscapeURL(string s) { return System.Web.HttpUtility.UrlEncode(s, Encoding.UTF8); }

		public void Dispose() { }
	}
}
