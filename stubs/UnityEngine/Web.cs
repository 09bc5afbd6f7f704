// Stand-in for Unity's UnityEngine.WWW and WWWForm (engine, plain stand-in): real HTTP through HttpClient.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}

	// GET, or POST of the form as application/x-www-form-urlencoded, on a background task; error worded as Unity's.
	public sealed class WWW : CustomYieldInstruction
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		byte[] body;
		string err;
		volatile bool finished;
		static int inFlight;

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			this.url = url;
			Interlocked.Increment(ref inFlight);
			Task.Run(() => Fetch(form));
		}

		internal static bool Busy { get { return Volatile.Read(ref inFlight) > 0; } }

		// While a request is out, a frame takes its real time, as on a device, so the answer comes on time.
		internal static void Pace(float seconds)
		{
			SpinWait.SpinUntil(() => Volatile.Read(ref inFlight) == 0, (int)(seconds * 1000));
		}

		async Task Fetch(WWWForm form)
		{
			try
			{
				// With the network taken away nothing leaves the device.
				if (Engine.InternetReachability == NetworkReachability.NotReachable) throw new HttpRequestException();
				using (HttpResponseMessage resp = form == null ? await client.GetAsync(url) : await client.PostAsync(url, new FormUrlEncodedContent(form.fields)))
				{
					body = await resp.Content.ReadAsByteArrayAsync();
					if (!resp.IsSuccessStatusCode)
					{
						err = (int)resp.StatusCode + " " + (resp.ReasonPhrase ?? resp.StatusCode.ToString());
					}
				}
			}
			catch (TaskCanceledException)
			{
				err = "Request timeout";
			}
			catch (HttpRequestException e) when (e.InnerException is SocketException s && (s.SocketErrorCode == SocketError.HostNotFound || s.SocketErrorCode == SocketError.TryAgain || s.SocketErrorCode == SocketError.NoData))
			{
				err = "Could not resolve host: " + new Uri(url).Host;
			}
			catch (HttpRequestException)
			{
				err = "couldn't connect to host";
			}
			catch (Exception e)
			{
				err = url + ": " + e.Message;
			}
			finished = true;
			Interlocked.Decrement(ref inFlight);
		}

		public string url { get; }
		public bool isDone { get { return finished; } }
		public string error { get { return finished ? err : null; } }
		public byte[] bytes { get { return finished && body != null ? body : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public override bool keepWaiting { get { return !finished; } }

		public Texture2D texture { get { return new Texture2D(2, 2); } }
	}
}
