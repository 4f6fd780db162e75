// Stand-in for UnityEngine.WWW and WWWForm: real HTTP, to this machine (127.0.0.1) only. It has
// no TLS: an https URL is sent as plain HTTP to the same host and port.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }

		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		static readonly List<WWW> pending = new List<WWW>();
		readonly Task<HttpResponseMessage> request;
		string body;
		byte[] bodyBytes;
		string failure;

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			Uri uri;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || !(uri.Host == "127.0.0.1" || uri.Host == "localhost")) {
				failure = "Cannot connect to destination host";
				return;
			}
			if (uri.Scheme == "https")
				uri = new UriBuilder(uri) { Scheme = "http" }.Uri;
			request = form == null ? client.GetAsync(uri) : client.PostAsync(uri, new FormUrlEncodedContent(form.fields));
			lock (pending)
				pending.Add(this);
		}

		public bool isDone {
			get {
				if (request == null || body != null || failure != null)
					return true;
				if (!request.IsCompleted)
					return false;
				try {
					HttpResponseMessage response = request.Result;
					bodyBytes = response.Content.ReadAsByteArrayAsync().Result;
					body = System.Text.Encoding.UTF8.GetString(bodyBytes);
					if (!response.IsSuccessStatusCode)
						failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				} catch (AggregateException e) {
					failure = e.InnerException.Message;
				}
				return true;
			}
		}

		public string text { get { return isDone ? body ?? string.Empty : string.Empty; } }

		// A PNG answer gives a blank texture of the image's size (its header holds width and height).
		public Texture2D texture {
			get {
				byte[] b = isDone && bodyBytes != null ? bodyBytes : new byte[0];
				if (b.Length < 24 || b[1] != 'P' || b[2] != 'N' || b[3] != 'G')
					return null;
				return new Texture2D(b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19], b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23]);
			}
		}

		public string error { get { return isDone ? failure : null; } }

		public void Dispose()
		{
			lock (pending)
				pending.Remove(this);
		}

		// A frame lasts at least as long as the network is busy, up to the frame's own time.
		internal static void waitForNetwork(float seconds)
		{
			Task[] busy;
			lock (pending) {
				pending.RemoveAll(w => w.request.IsCompleted);
				busy = pending.ConvertAll(w => (Task)w.request).ToArray();
			}
			if (busy.Length > 0)
				Task.WaitAny(busy, TimeSpan.FromSeconds(seconds));
		}
	}
}
