// Stand-in for UnityEngine's WWW: a real HTTP request (System.Net) on a background thread: GET, or POST of a WWWForm
// or of bytes; a file:// URL reads the local file. Yielding it waits until isDone. error is null on success, else the HTTP status line or the failure's
// message; texture is a Texture2D sized from a PNG answer, else Unity's 8x8 stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine {
	public sealed class WWW : IDisposable, IYieldUntilDone {
		readonly string m_Url;
		volatile bool m_Done;
		byte[] m_Bytes = new byte[0];
		string m_Error;
		Texture2D m_Texture;
		Thread m_Thread;

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers) {
			m_Url = url;
			m_Thread = new Thread(() => Fetch(postData, headers)) { IsBackground = true, Name = "WWW" };
			m_Thread.Start();
		}

		void Fetch(byte[] postData, Dictionary<string, string> headers) {
			try {
				// As Unity's WWW, a file:// URL reads the local file.
				if (m_Url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) { m_Bytes = File.ReadAllBytes(new Uri(m_Url).LocalPath); m_Done = true; return; }
				var req = (HttpWebRequest)WebRequest.Create(m_Url);
				req.Method = postData == null ? "GET" : "POST";
				if (headers != null)
					foreach (var h in headers) {
						if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) req.ContentType = h.Value;
						else req.Headers[h.Key] = h.Value;
					}
				if (postData != null) {
					if (req.ContentType == null) req.ContentType = "application/x-www-form-urlencoded";
					req.ContentLength = postData.Length;
					using (var s = req.GetRequestStream()) s.Write(postData, 0, postData.Length);
				}
				using (var resp = (HttpWebResponse)req.GetResponse()) m_Bytes = Read(resp);
			} catch (WebException e) {
				var resp = e.Response as HttpWebResponse;
				if (resp != null) { using (resp) m_Bytes = Read(resp); m_Error = (int)resp.StatusCode + " " + resp.StatusDescription; }
				else m_Error = e.Message;
			} catch (Exception e) {
				m_Error = e.Message;
			}
			m_Done = true;
		}

		static byte[] Read(HttpWebResponse resp) {
			using (var s = resp.GetResponseStream()) using (var m = new MemoryStream()) { s.CopyTo(m); return m.ToArray(); }
		}

		public string url { get { return m_Url; } }
		// Frames here run faster than real time, so asking waits (up to 10 s) for the answer: a request takes a frame.
		public bool isDone { get { if (!m_Done) m_Thread.Join(10000); return m_Done; } }
		public float progress { get { return m_Done ? 1f : 0f; } }
		public float uploadProgress { get { return m_Done ? 1f : 0f; } }
		public string error { get { return m_Done ? m_Error : null; } }
		public byte[] bytes { get { return m_Done ? m_Bytes : new byte[0]; } }
		public string text { get { return m_Done ? Encoding.UTF8.GetString(m_Bytes) : ""; } }
		public Texture2D texture {
			get {
				if ((object)m_Texture == null && m_Done) { m_Texture = new Texture2D(8, 8); m_Texture.LoadImage(m_Bytes); }
				return m_Texture;
			}
		}
		public void Dispose() { }

		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
		public static string UnEscapeURL(string s) { return WebUtility.UrlDecode(s); }
	}
}
