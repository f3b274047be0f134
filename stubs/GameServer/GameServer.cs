// Stand-in for the game's own server (ServerCommunications.Remote talks to it): answers the posted
// {"method","ppid","session","params"} in memory, registered with WWW for its host (Config.ServerUrl).
// auth gives a session; every other method needs that session. Progress is one save per player;
// a board keeps each player's best points.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace GameServer
{
	public static class Server
	{
		public const string Host = "game-server.local";

		private static readonly Dictionary<string, int> _sessions = new Dictionary<string, int>();
		private static readonly Dictionary<string, string> _names = new Dictionary<string, string>();
		private static readonly Dictionary<string, string> _progress = new Dictionary<string, string>();
		private static readonly Dictionary<string, Dictionary<string, int>> _boards = new Dictionary<string, Dictionary<string, int>>();

		public static void Register()
		{
			WWW.RegisterHandler(Host, Handle);
		}

		public static string Handle(string url, byte[] body)
		{
			return Handle(JObject.Parse(Encoding.UTF8.GetString(body))).ToString();
		}

		private static JObject Handle(JObject request)
		{
			var method = (string)request["method"];
			var ppid = (string)request["ppid"] ?? string.Empty;
			var p = request["params"] as JObject ?? new JObject();
			if (method == "auth")
			{
				_sessions[ppid] = _sessions.Count == 0 ? 1 : _sessions.Values.Max() + 1;
				_names[ppid] = (string)p["name"];
				return Reply(new JObject { ["player"] = new JObject { ["session"] = _sessions[ppid] } });
			}

			int session;
			if (!_sessions.TryGetValue(ppid, out session) || session != (int)request["session"])
				return new JObject { ["success"] = false, ["error"] = "not authenticated" };

			switch (method)
			{
				case "save_progress":
					_progress[ppid] = (string)p["data"];
					return Reply(null);
				case "load_progress":
					string data;
					_progress.TryGetValue(ppid, out data);
					return Reply(data);
				case "set_leaderboards":
					var board = Board((string)p["type"]);
					int best;
					if (!board.TryGetValue(ppid, out best) || (int)p["points"] > best)
						board[ppid] = (int)p["points"];
					return Reply(null);
				case "get_leaderboards":
					var place = 0;
					return Reply(new JArray(Board((string)p["type"]).OrderByDescending(row => row.Value).Select(row => new JObject
					{
						["ppid"] = row.Key,
						["points"] = row.Value,
						["place"] = ++place,
						["name"] = _names[row.Key]
					})));
				case "get_packs":
					return Reply(new JArray());
				default:
					return new JObject { ["success"] = false, ["error"] = "unknown method" };
			}
		}

		private static Dictionary<string, int> Board(string id)
		{
			Dictionary<string, int> board;
			if (!_boards.TryGetValue(id ?? string.Empty, out board))
				_boards[id ?? string.Empty] = board = new Dictionary<string, int>();
			return board;
		}

		private static JObject Reply(JToken data)
		{
			return new JObject { ["success"] = true, ["data"] = data };
		}
	}
}
