// Stand-in for UnityHTTP's Request: an HTTP request sent in the background over System.Net.Http;
// the game polls isDone each frame and then reads response.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace HTTP
{
	public class Request
	{
		static readonly HttpClient g_client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

		string m_method;
		string m_url;
		byte[] m_bytes;
		List<KeyValuePair<string, string>> m_headers = new List<KeyValuePair<string, string>>();
		volatile bool m_isDone;
		volatile Response m_response;

		public Request(string method, string url, byte[] bytes)
		{
			m_method = method;
			m_url = url;
			m_bytes = bytes;
		}

		/// <summary>True once the answer (or the failure, as status 0) is in response.</summary>
		public bool isDone
		{
			get { return m_isDone; }
		}

		public Response response
		{
			get { return m_response; }
		}

		public void AddHeader(string name, string value)
		{
			m_headers.Add(new KeyValuePair<string, string>(name, value));
		}

		/// <summary>Starts the request and returns at once.</summary>
		public void Send()
		{
			Task.Run(Run);
		}

		async Task Run()
		{
			Response result;
			try
			{
				using (HttpRequestMessage message = BuildMessage())
				using (HttpResponseMessage answer = await g_client.SendAsync(message))
				{
					string text = await answer.Content.ReadAsStringAsync();
					result = new Response((int)answer.StatusCode, text);
				}
			}
			catch (Exception)
			{
				// No connection, a bad address or a timeout: there is no HTTP status.
				result = new Response(0, string.Empty);
			}
			m_response = result;
			m_isDone = true;
		}

		HttpRequestMessage BuildMessage()
		{
			HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(m_method.ToUpperInvariant()), m_url);
			if (m_bytes != null)
			{
				message.Content = new ByteArrayContent(m_bytes);
			}
			foreach (KeyValuePair<string, string> header in m_headers)
			{
				string name = header.Key.ToLowerInvariant();
				if (name == "content-length")
				{
					continue;
				}
				if (name.StartsWith("content-"))
				{
					if (message.Content != null)
					{
						message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
					}
				}
				else
				{
					message.Headers.TryAddWithoutValidation(header.Key, header.Value);
				}
			}
			return message;
		}
	}
}
