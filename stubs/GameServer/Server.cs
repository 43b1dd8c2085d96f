// Stand-in for the game's API, resource and web servers: one loopback HTTP listener.
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServer
{
	/// <summary>
	/// Listens on 127.0.0.1: "api/" answers the NetworkElement_* requests, "res/" the resource packs,
	/// "web/" plain pages, "log" takes the request log copies.
	/// </summary>
	public partial class Server
	{
		private HttpListener m_Listener;
		private string m_strRoot;
		private Packs m_Packs;
		private readonly object m_Lock = new object();
		/// <summary>The platform the current request comes from (its X-Platform header).</summary>
		private string m_strPlatform = "";

		public string ApiURL { get { return m_strRoot + "api/"; } }
		public string ResourceURL { get { return m_strRoot + "res/"; } }
		public string WebURL { get { return m_strRoot + "web/"; } }
		public string LogURL { get { return m_strRoot + "log"; } }

		/// <summary>
		/// Starts the server; with a state file, the players it saved are back and every change is written to it.
		/// Its clock starts at the wall clock (or at GAME_SERVER_DATE) and runs on with the seconds that clock counts: the
		/// game time of the app it serves, so that the app and the server see the same time pass.
		/// </summary>
		public static Server Start(string projectRoot, string stateFile, Func<double> clock)
		{
			Server server = new Server();
			if(!DateTime.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_DATE"), out m_dtStart)) m_dtStart = DateTime.Now;
			m_Clock = clock;
			if(int.TryParse(Environment.GetEnvironmentVariable("GAME_RANDOM_SEED"), out int seed)) server.m_Random = new Random(seed);
			server.m_Packs = new Packs(Path.Combine(projectRoot, "Resources_Additions", "Additions"));
			server.LoadMaster(Path.Combine(projectRoot, "Resources_Additions", "Additions", "Text"));
			server.m_strStateFile = stateFile;
			server.Load();
			server.AddStaff();
			for(int i = 0; ; i++)
			{
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				int port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
				server.m_strRoot = "http://127.0.0.1:" + port + "/";
				server.m_Listener = new HttpListener();
				server.m_Listener.Prefixes.Add(server.m_strRoot);
				try { server.m_Listener.Start(); break; }
				catch(HttpListenerException) { if(i >= 10) throw; }
			}
			Task.Run(server.Loop);
			return server;
		}

		public void Stop()
		{
			try { m_Listener.Stop(); m_Listener.Close(); } catch(ObjectDisposedException) {}
		}

		private async Task Loop()
		{
			while(m_Listener.IsListening)
			{
				HttpListenerContext ctx;
				try { ctx = await m_Listener.GetContextAsync(); }
				catch(Exception) { return; }
				_ = Task.Run(() => Serve(ctx));
			}
		}

		private void Serve(HttpListenerContext ctx)
		{
			try
			{
				string path = ctx.Request.Url.AbsolutePath.TrimStart('/');
				byte[] body;
				using(MemoryStream ms = new MemoryStream()) { ctx.Request.InputStream.CopyTo(ms); body = ms.ToArray(); }
				int status = 200;
				string type = "application/json";
				byte[] answer;
				if(path.StartsWith("res/"))
				{
					answer = m_Packs.Get(path.Substring(4));
					type = "application/octet-stream";
					if(answer == null) { status = 404; answer = new byte[0]; }
				}
				else if(path.StartsWith("web/"))
				{
					type = "text/html; charset=utf-8";
					answer = Encoding.UTF8.GetBytes(Page(path.Substring(4)));
				}
				else if(path == "log")
				{
					answer = Encoding.UTF8.GetBytes("{}");
				}
				else if(path.StartsWith("api/"))
				{
					JsonObject post = null;
					if(body.Length > 0)
					{
						try { post = JsonNode.Parse(body) as JsonObject; } catch(Exception) {}
					}
					JsonObject json;
					lock(m_Lock) { m_strPlatform = ctx.Request.Headers["X-Platform"] ?? ""; json = Api(path.Substring(4), ctx.Request.Headers["X-Uuid"] ?? "", ctx.Request.Headers["X-Backup-id"] ?? "", post ?? new JsonObject()); Save(); }
					answer = Encoding.UTF8.GetBytes(json.ToJsonString());
				}
				else { status = 404; answer = new byte[0]; }
				ctx.Response.StatusCode = status;
				ctx.Response.ContentType = type;
				ctx.Response.ContentLength64 = answer.Length;
				ctx.Response.OutputStream.Write(answer, 0, answer.Length);
				ctx.Response.Close();
			}
			catch(Exception e)
			{
				Console.Error.WriteLine("GameServer: " + e);
				try { ctx.Response.StatusCode = 500; ctx.Response.Close(); } catch(Exception) {}
			}
		}

		private string m_strStateFile, m_strState;
		private static readonly JsonSerializerOptions STATE = new JsonSerializerOptions { IncludeFields = true };

		/// <summary>What the state file keeps: the players by UUID and the next public id.</summary>
		private class State
		{
			public long m_lNextPublicID;
			public Dictionary<string, Player> m_aPlayer;
		}

		private void Load()
		{
			if(m_strStateFile == null || !File.Exists(m_strStateFile)) return;
			State state = JsonSerializer.Deserialize<State>(File.ReadAllText(m_strStateFile), STATE);
			foreach(var p in state.m_aPlayer) m_aPlayer[p.Key] = p.Value;
			m_lNextPublicID = state.m_lNextPublicID;
		}

		/// <summary>Writes the state file when a request has changed something.</summary>
		private void Save()
		{
			if(m_strStateFile == null) return;
			string json = JsonSerializer.Serialize(new State { m_lNextPublicID = m_lNextPublicID, m_aPlayer = m_aPlayer }, STATE);
			if(json == m_strState) return;
			m_strState = json;
			File.WriteAllText(m_strStateFile, json);
		}

		/// <summary>A plain page for every name asked under web/ (agreement, help, FAQ, ...).</summary>
		private static string Page(string name)
		{
			string title = name switch {
				"agreement_android.html" or "agreement_ios.html" => "Terms of use",
				"help.html" => "Help",
				_ => Path.GetFileNameWithoutExtension(name),
			};
			return "<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>" + WebUtility.HtmlEncode(title) + "</title></head><body><h1>"
				+ WebUtility.HtmlEncode(title) + "</h1><p>This is the local stand-in page for " + WebUtility.HtmlEncode(name) + ".</p></body></html>";
		}
	}
}
