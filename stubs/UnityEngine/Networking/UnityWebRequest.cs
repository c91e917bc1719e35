// Stand-in for the engine's web request: a real HTTP GET made synchronously inside SendWebRequest (5 s timeout),
// so the simulated clock stays exact. When the environment variable GAME_SERVER_URL is set (e.g. http://127.0.0.1:8000),
// it replaces the scheme and host(+port) of the requested address and the path is kept; when it is not set,
// http://127.0.0.1:8000 takes their place, so no run reaches the outside. A failed connection sets isNetworkError, a non-2xx answer sets isHttpError.
using System;
using System.Net.Http;

namespace UnityEngine.Networking
{
	public class UnityWebRequest : IDisposable
	{
		private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };

		private string url;

		public DownloadHandler downloadHandler { get; } = new DownloadHandler();
		public bool isNetworkError { get; private set; }
		public bool isHttpError { get; private set; }
		public string error { get; private set; }

		public static UnityWebRequest Get(string uri)
		{
			return new UnityWebRequest { url = uri };
		}

		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			try
			{
				using (HttpResponseMessage response = client.Send(new HttpRequestMessage(HttpMethod.Get, Address(url))))
				{
					downloadHandler.text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
					if (!response.IsSuccessStatusCode)
					{
						isHttpError = true;
						error = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			}
			catch (Exception e)
			{
				isNetworkError = true;
				error = e.Message;
			}
			return new UnityWebRequestAsyncOperation();
		}

		private static string Address(string uri)
		{
			string server = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
			if (string.IsNullOrEmpty(server))
				server = "http://127.0.0.1:8000";
			Uri absolute;
			string path = Uri.TryCreate(uri, UriKind.Absolute, out absolute) ? absolute.PathAndQuery : "/" + uri.TrimStart('/');
			return server.TrimEnd('/') + path;
		}

		public void Dispose()
		{
		}
	}
}
