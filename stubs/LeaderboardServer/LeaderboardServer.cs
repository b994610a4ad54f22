// Stand-in for the game's leaderboard server (the address LeaderBoardWindow.serverUrl names): an HttpListener on
// 127.0.0.1, on a port it picks, that answers the POSTed actions of LeaderBoardWindow and StatisticsWindow from a
// table in memory, in the answers their code parses:
//   create_player (name)  -> the new player's id as plain text; "fail" for an empty name
//   change_name (id, name) -> "ok"; "fail" for an unknown id or an empty name
//   get_leaderboards (id)  -> a JSON array: {"name","wincount"} for each player in the table's order, then the
//                             asker's own record {"me","wincount"}; "fail" for an unknown id
//   round_won (id)         -> the player's new win count as plain text; "fail" for an unknown id
// The table is ranked by nobody here: the client sorts it. The host (and a test) starts it, seeds it, and points
// LeaderBoardWindow.serverUrl at Url. Each request is written to standard output.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

public static class LeaderboardServer
{
	class Player
	{
		public string id;
		public string name;
		public int wins;
	}

	static readonly object gate = new object();
	static readonly List<Player> table = new List<Player>();
	static int nextId = 1;
	static HttpListener listener;

	/// <summary>The address to post to while the server runs; null when it is stopped.</summary>
	public static string Url { get; private set; }

	/// <summary>Starts the server on a free port of 127.0.0.1 (once) and returns its address.</summary>
	public static string Start()
	{
		lock (gate)
		{
			if (listener != null)
			{
				return Url;
			}
			for (int attempt = 0; ; attempt++)
			{
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				int port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
				HttpListener http = new HttpListener();
				http.Prefixes.Add("http://127.0.0.1:" + port + "/");
				try
				{
					http.Start();
				}
				catch (Exception)
				{
					http.Close();
					if (attempt < 5)
					{
						continue;
					}
					throw;
				}
				listener = http;
				Url = "http://127.0.0.1:" + port + "/action.php";
				break;
			}
			HttpListener running = listener;
			new Thread(() => Serve(running)) { IsBackground = true, Name = "LeaderboardServer" }.Start();
			AppDomain.CurrentDomain.DomainUnload += (sender, e) => Stop();
			return Url;
		}
	}

	/// <summary>Stops the server; the table is kept for a later Start.</summary>
	public static void Stop()
	{
		lock (gate)
		{
			if (listener == null)
			{
				return;
			}
			try
			{
				listener.Close();
			}
			catch (Exception)
			{
			}
			listener = null;
			Url = null;
		}
	}

	/// <summary>Adds a player to the table, as other devices would have registered; returns its id.</summary>
	public static string AddPlayer(string name, int wins)
	{
		lock (gate)
		{
			return Add(name, wins).id;
		}
	}

	/// <summary>The name the table holds for this id, or null.</summary>
	public static string NameOf(string id)
	{
		lock (gate)
		{
			Player p = Find(id);
			return p == null ? null : p.name;
		}
	}

	/// <summary>The wins the table holds for this id, or -1.</summary>
	public static int WinsOf(string id)
	{
		lock (gate)
		{
			Player p = Find(id);
			return p == null ? -1 : p.wins;
		}
	}

	static Player Add(string name, int wins)
	{
		Player p = new Player { id = (nextId++).ToString(), name = name, wins = wins };
		table.Add(p);
		return p;
	}

	static Player Find(string id)
	{
		return table.Find(p => p.id == id);
	}

	static void Serve(HttpListener http)
	{
		while (true)
		{
			HttpListenerContext context;
			try
			{
				context = http.GetContext();
			}
			catch (Exception)
			{
				return;
			}
			try
			{
				string body;
				using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
				{
					body = reader.ReadToEnd();
				}
				Dictionary<string, string> form = ParseForm(body);
				string answer;
				lock (gate)
				{
					answer = Answer(form);
				}
				Console.WriteLine("LeaderboardServer: " + Field(form, "action") + " " + body + " -> " + answer);
				byte[] bytes = Encoding.UTF8.GetBytes(answer);
				context.Response.ContentType = "text/plain; charset=utf-8";
				context.Response.ContentLength64 = bytes.Length;
				context.Response.OutputStream.Write(bytes, 0, bytes.Length);
				context.Response.OutputStream.Close();
			}
			catch (Exception e)
			{
				Console.WriteLine("LeaderboardServer: " + e.Message);
			}
		}
	}

	static string Answer(Dictionary<string, string> form)
	{
		string name = Field(form, "name");
		Player player = Find(Field(form, "id"));
		switch (Field(form, "action"))
		{
		case "create_player":
			return name.Length == 0 ? "fail" : Add(name, 0).id;
		case "change_name":
			if (player == null || name.Length == 0)
			{
				return "fail";
			}
			player.name = name;
			return "ok";
		case "get_leaderboards":
			if (player == null)
			{
				return "fail";
			}
			List<object> rows = new List<object>();
			foreach (Player p in table)
			{
				rows.Add(new Dictionary<string, object> { { "name", p.name }, { "wincount", p.wins } });
			}
			rows.Add(new Dictionary<string, object> { { "me", player.id }, { "wincount", player.wins } });
			return JsonConvert.SerializeObject(rows);
		case "round_won":
			if (player == null)
			{
				return "fail";
			}
			player.wins++;
			return player.wins.ToString();
		default:
			return "fail";
		}
	}

	static string Field(Dictionary<string, string> form, string key)
	{
		string value;
		return form.TryGetValue(key, out value) ? value : "";
	}

	static Dictionary<string, string> ParseForm(string body)
	{
		Dictionary<string, string> form = new Dictionary<string, string>();
		foreach (string pair in body.Split('&'))
		{
			if (pair.Length == 0)
			{
				continue;
			}
			int eq = pair.IndexOf('=');
			string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
			form[key] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
		}
		return form;
	}
}
