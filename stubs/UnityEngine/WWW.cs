// Part of the stand-in for the Unity engine: WWW and WWWForm (real HTTP GET and form POST, file:// reads).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>Form fields for a POST, sent as application/x-www-form-urlencoded.</summary>
	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
		}

		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString(CultureInfo.InvariantCulture));
		}
	}

	/// <summary>
	/// A download started at construction on a background task. The engine waits for every request in flight
	/// before the frame's coroutines run, so a coroutine that yields one resumes on the next frame with it done.
	/// </summary>
	public sealed class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		static readonly List<WWW> inFlight = new List<WWW>();
		static readonly Regex scheme = new Regex("^[A-Za-z][A-Za-z0-9+.-]*:");

		readonly CancellationTokenSource cancel = new CancellationTokenSource();
		Task task;
		byte[] body = Array.Empty<byte>();
		string failure;
		volatile bool done;

		/// <summary>Starts a GET (or a file read for a file:// URL).</summary>
		public WWW(string url)
			: this(url, null)
		{
		}

		/// <summary>Starts a form POST.</summary>
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			string resolved;
			try
			{
				resolved = Resolve(url);
			}
			catch (Exception e)
			{
				Complete(Array.Empty<byte>(), e.Message);
				return;
			}
			HttpContent content = form == null ? null : new FormUrlEncodedContent(form.fields);
			CancellationToken token = cancel.Token;
			task = Task.Run(() => Fetch(resolved, content, token));
			inFlight.Add(this);
		}

		public string url { get; private set; }

		public bool isDone
		{
			get { return done; }
		}

		/// <summary>Null on success; the HTTP status ("404 Not Found") or what went wrong otherwise.</summary>
		public string error
		{
			get { return done ? failure : null; }
		}

		/// <summary>The body received (also for an HTTP error status); empty until done.</summary>
		public byte[] bytes
		{
			get { return done ? body : Array.Empty<byte>(); }
		}

		/// <summary>The body as UTF-8 text, without a byte order mark; empty until done.</summary>
		public string text
		{
			get
			{
				byte[] b = bytes;
				int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(b, skip, b.Length - skip);
			}
		}

		/// <summary>A new texture loaded from the body each time it is read.</summary>
		public Texture2D texture
		{
			get
			{
				var t = new Texture2D(2, 2);
				t.LoadImage(bytes);
				return t;
			}
		}

		/// <summary>Loads the body into an existing texture; bytes that are not an image leave it as it was.</summary>
		public void LoadImageIntoTexture(Texture2D tex)
		{
			if (tex != null)
				tex.LoadImage(bytes);
		}

		/// <summary>Stops the request if it is still running.</summary>
		public void Dispose()
		{
			if (!done)
				cancel.Cancel();
			inFlight.Remove(this);
		}

		/// <summary>Percent-encodes a string for a URL.</summary>
		public static string EscapeURL(string s)
		{
			return Uri.EscapeDataString(s);
		}

		/// <summary>Decodes %XX escapes; '+' stands for a space.</summary>
		public static string UnEscapeURL(string s)
		{
			return Uri.UnescapeDataString(s.Replace('+', ' '));
		}

		/// <summary>A URL without a scheme is relative to the page, as in the web player.</summary>
		static string Resolve(string url)
		{
			if (string.IsNullOrEmpty(url))
				throw new ArgumentException("Couldn't resolve an empty URL");
			if (scheme.IsMatch(url))
				return url;
			if (string.IsNullOrEmpty(Application.absoluteURL))
				throw new InvalidOperationException("Couldn't resolve relative URL '" + url + "': Application.absoluteURL is empty");
			return new Uri(new Uri(Application.absoluteURL), url).AbsoluteUri;
		}

		async Task Fetch(string address, HttpContent content, CancellationToken token)
		{
			byte[] received = Array.Empty<byte>();
			string problem = null;
			try
			{
				if (address.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
				{
					string path = FilePath(address);
					try
					{
						received = await File.ReadAllBytesAsync(path, token).ConfigureAwait(false);
					}
					catch (Exception e) when (e is FileNotFoundException || e is DirectoryNotFoundException || e is UnauthorizedAccessException)
					{
						problem = "Couldn't open file " + path;
					}
				}
				else
				{
					var uri = new Uri(address);
					using (HttpResponseMessage response = content == null
						? await client.GetAsync(uri, token).ConfigureAwait(false)
						: await client.PostAsync(uri, content, token).ConfigureAwait(false))
					{
						received = await response.Content.ReadAsByteArrayAsync(token).ConfigureAwait(false);
						if (!response.IsSuccessStatusCode)
							problem = (int)response.StatusCode + " " + (response.ReasonPhrase ?? response.StatusCode.ToString());
					}
				}
			}
			catch (Exception e)
			{
				problem = e.Message;
			}
			finally
			{
				content?.Dispose();
			}
			Complete(received, problem);
		}

		/// <summary>The local path of a file:// URL, URL-decoded ("file:///C:/x" gives "C:/x" on Windows).</summary>
		static string FilePath(string address)
		{
			string path = address.Substring("file://".Length);
			if (path.StartsWith("localhost/", StringComparison.OrdinalIgnoreCase))
				path = path.Substring("localhost".Length);
			path = Uri.UnescapeDataString(path);
			if (Regex.IsMatch(path, "^/[A-Za-z]:"))
				path = path.Substring(1);
			return path;
		}

		void Complete(byte[] received, string problem)
		{
			body = received;
			failure = problem;
			done = true;
		}

		/// <summary>Waits (10 s at most) for every request in flight, so frames do not depend on network timing.</summary>
		internal static void Settle()
		{
			if (inFlight.Count == 0)
				return;
			Task[] tasks = inFlight.Select(w => w.task).ToArray();
			try
			{
				Task.WaitAll(tasks, TimeSpan.FromSeconds(10));
			}
			catch (AggregateException)
			{
			}
			inFlight.RemoveAll(w => w.done);
		}

		/// <summary>Cancels and forgets every request in flight (engine reset).</summary>
		internal static void Reset()
		{
			foreach (WWW w in inFlight)
				w.cancel.Cancel();
			inFlight.Clear();
		}
	}
}
