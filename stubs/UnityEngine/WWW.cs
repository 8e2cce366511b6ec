// Stand-in for Unity's WWW (the host, not a rebuilt engine): http(s):// fetched with HttpClient in the
// background, file:// read from disk. Yield it in a coroutine to wait for isDone; error is null on success.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

		readonly string address;
		volatile bool done;
		string failure;
		byte[] data;

		public WWW(string url)
		{
			address = url ?? "";
			if (address.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || address.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
			{
				Task.Run(Fetch);
			}
			else if (address.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
			{
				try
				{
					data = File.ReadAllBytes(new Uri(address).LocalPath);
				}
				catch (Exception e)
				{
					failure = "Couldn't open file " + address + ": " + e.Message;
				}
				done = true;
			}
			else
			{
				failure = "<url> malformed";
				done = true;
			}
		}

		async Task Fetch()
		{
			try
			{
				using (HttpResponseMessage response = await Client.GetAsync(address))
				{
					byte[] body = await response.Content.ReadAsByteArrayAsync();
					if (response.IsSuccessStatusCode)
						data = body;
					else
						failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				failure = e.InnerException != null ? e.InnerException.Message : e.Message;
			}
			done = true;
		}

		public string url
		{
			get { return address; }
		}

		public bool isDone
		{
			get { return done; }
		}

		public string error
		{
			get { return done ? failure : null; }
		}

		public byte[] bytes
		{
			get { return done && data != null ? data : new byte[0]; }
		}

		public string text
		{
			get { return done && data != null ? new StreamReader(new MemoryStream(data), Encoding.UTF8, true).ReadToEnd() : ""; }
		}

		public Texture2D texture
		{
			get
			{
				Texture2D tex = new Texture2D(2, 2);
				tex.LoadImage(bytes);
				return tex;
			}
		}

		/// <summary>
		/// Does nothing in this stub: a running fetch goes on and its result stays readable,
		/// whereas Unity's Dispose aborts the request and releases it.
		/// </summary>
		public void Dispose()
		{
		}
	}
}
