// Stand-in for Unity's WWW (UnityEngine), see README.
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	// A real HTTP GET (or form POST), always sent to GAME_SERVER_URL: the code's scheme, host and port
	// are replaced, its path and query kept, so only this machine is reached.
	public sealed class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task request;
		byte[] reply = new byte[0];
		string failure;

		public WWW(string url) : this(url, null)
		{
		}

		public WWW(string url, byte[] postData)
		{
			request = Send(url, postData);
		}

		async Task Send(string url, byte[] postData)
		{
			try
			{
				string server = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
				if (string.IsNullOrEmpty(server))
				{
					failure = "GAME_SERVER_URL is not set";
					return;
				}
				string target = server.TrimEnd('/') + new Uri(url).PathAndQuery;
				HttpResponseMessage answer;
				if (postData == null)
					answer = await client.GetAsync(target);
				else
				{
					ByteArrayContent form = new ByteArrayContent(postData);
					form.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
					answer = await client.PostAsync(target, form);
				}
				reply = await answer.Content.ReadAsByteArrayAsync();
				if (!answer.IsSuccessStatusCode)
					failure = (int)answer.StatusCode + " " + answer.ReasonPhrase;
			}
			catch (Exception e)
			{
				failure = e.Message;
			}
		}

		// Waits for the reply (within the client's timeout), so a request is done by the frame after it
		// starts and a run does not depend on how fast frames go.
		public bool isDone
		{
			get { return request.Wait(TimeSpan.FromSeconds(15)); }
		}

		public string error
		{
			get { return isDone ? failure : null; }
		}

		public byte[] bytes
		{
			get { return isDone ? reply : new byte[0]; }
		}

		public string text
		{
			get { return Encoding.UTF8.GetString(bytes); }
		}

		// As in Unity, data that is no image still gives a (blank) texture.
		public Texture2D texture
		{
			get
			{
				Texture2D image = new Texture2D(2, 2);
				image.LoadImage(bytes);
				return image;
			}
		}

		public static string UnEscapeURL(string s)
		{
			return WebUtility.UrlDecode(s);
		}
	}
}
