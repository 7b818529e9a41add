// Stand-in for the Unity engine (UnityEngine.WWW, WWWForm): a real HTTP request through HttpClient,
// started in the constructor and waited on as a yield instruction.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		internal readonly List<(string name, byte[] data, string fileName)> files = new List<(string name, byte[] data, string fileName)>();

		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}

		public void AddBinaryData(string fieldName, byte[] contents, string fileName)
		{
			files.Add((fieldName, contents, fileName));
		}

		internal HttpContent Content()
		{
			if (files.Count == 0)
				return new FormUrlEncodedContent(fields);
			var content = new MultipartFormDataContent();
			foreach (var f in fields)
				content.Add(new StringContent(f.Value), f.Key);
			foreach (var f in files)
				content.Add(new ByteArrayContent(f.data), f.name, f.fileName);
			return content;
		}
	}

	public class WWW : CustomYieldInstruction
	{
		static readonly HttpClient client = new HttpClient();

		volatile bool done;

		public bool isDone => done;
		public byte[] bytes { get; private set; }
		public string text => bytes == null ? string.Empty : Encoding.UTF8.GetString(bytes);
		// null on success; the status line ("404 Not Found") or the connection failure's message.
		public string error { get; private set; }
		// Frames run in simulated time: the request is answered from the next frame on, and the first
		// frame that waits on it then holds until the answer (at most 10 s) comes from the loopback server.
		readonly int frame = Time.frameCount;
		public override bool keepWaiting => Time.frameCount == frame || !SpinWait.SpinUntil(() => done, 10000);

		public WWW(string url)
		{
			Send(() => new HttpRequestMessage(HttpMethod.Get, url));
		}

		public WWW(string url, WWWForm form)
		{
			Send(() => new HttpRequestMessage(HttpMethod.Post, url) { Content = form.Content() });
		}

		async void Send(Func<HttpRequestMessage> request)
		{
			try
			{
				using var response = await client.SendAsync(request()).ConfigureAwait(false);
				bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
				if (!response.IsSuccessStatusCode)
					error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = e.GetBaseException().Message;
			}
			done = true;
		}
	}
}
