// Stand-in for the game's server: HTTP on 127.0.0.1 serving the page folder (web/) to the player.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace GameServer
{
	/// <summary>A small HTTP server on the loopback address; it prints each request it serves.</summary>
	public sealed class Server : IDisposable
	{
		readonly HttpListener listener = new HttpListener();
		readonly string root;

		public int port { get; }

		/// <summary>The address of the game's page folder, ending in '/'.</summary>
		public string baseAddress
		{
			get { return "http://127.0.0.1:" + port + "/"; }
		}

		/// <summary>Serves the files under webRoot on the port (0: a free one).</summary>
		public Server(string webRoot, int port = 0)
		{
			root = Path.GetFullPath(webRoot);
			this.port = port != 0 ? port : FreePort();
			listener.Prefixes.Add(baseAddress);
			listener.Start();
			Task.Run(Serve);
		}

		static int FreePort()
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int p = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return p;
		}

		async Task Serve()
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = await listener.GetContextAsync();
				}
				catch (Exception)
				{
					return;
				}
				try
				{
					Answer(context);
				}
				catch (Exception e)
				{
					Console.WriteLine("[server] error: " + e.Message);
					context.Response.StatusCode = 500;
					context.Response.Close();
				}
			}
		}

		void Answer(HttpListenerContext context)
		{
			HttpListenerRequest request = context.Request;
			string path = Uri.UnescapeDataString(request.Url.AbsolutePath).TrimStart('/');
			string file = Path.GetFullPath(Path.Combine(root, path));
			int status = file.StartsWith(root) && File.Exists(file) ? 200 : 404;
			byte[] body = status == 200 ? File.ReadAllBytes(file) : System.Text.Encoding.UTF8.GetBytes("Not Found");
			Console.WriteLine("[server] " + request.HttpMethod + " /" + path + " " + status);
			context.Response.StatusCode = status;
			context.Response.ContentLength64 = body.Length;
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}

		public void Dispose()
		{
			listener.Close();
		}
	}
}
