// Stands in for the game's server: the players' state (one JSON tree seeded from data/player.json,
// kept in a state file when one is given) and the master tables the server's rules read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	class ApiError : Exception
	{
		public readonly int Code;
		public ApiError(string message, int code = 9999) : base(message) { Code = code; }
	}

	class World
	{
		public JObject Root;
		readonly string stateFile;
		readonly Dictionary<string, List<Dictionary<string, string>>> master = new Dictionary<string, List<Dictionary<string, string>>>();

		public static readonly string[] Tables = { "Player", "Player_Status", "Player_Login", "Player_Monster", "Player_Fortress",
			"Player_Deck_Information", "Player_Area", "Player_Stage", "Player_Quest", "Player_Mission", "Player_Item",
			"Player_Specificability", "Player_Deck", "Player_UnlockFactor", "Player_Tutorial" };

		public World(string dataDir, string stateFile)
		{
			this.stateFile = stateFile;
			foreach (string f in Directory.GetFiles(Path.Combine(dataDir, "master"), "*.csv"))
			{
				string[] lines = File.ReadAllLines(f).Where(l => l.Length > 0).ToArray();
				string[] head = lines[0].Split(',');
				master[Path.GetFileNameWithoutExtension(f).ToLower()] = lines.Skip(1).Select(l => l.Split(','))
					.Select(c => head.Select((h, i) => new { h, v = i < c.Length ? c[i].Trim('"') : "" }).ToDictionary(x => x.h, x => x.v)).ToList();
			}
			if (stateFile != null && File.Exists(stateFile))
				Root = JObject.Parse(File.ReadAllText(stateFile));
			else
			{
				Root = JObject.Parse(File.ReadAllText(Path.Combine(dataDir, "player.json")));
				foreach (JObject p in Root["players"])
				{
					Complete(p);
					Link(p);
				}
				// The seeded player has played the tutorial through (the save status of the master's last tutorial row).
				Create((string)Root["start_sollevik_user_id"], (string)Root["start"]["Player"]["name"])["tutorial_save_status"] =
					M("tutorial").Where(r => I(r, "next_id") == -1).Select(r => I(r, "save_status")).FirstOrDefault();
			}
		}

		public void Save()
		{
			if (stateFile != null)
				File.WriteAllText(stateFile, Root.ToString(Formatting.None));
		}

		public static int Now { get { return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds(); } }

		// ---- master tables ----
		public List<Dictionary<string, string>> M(string table) { return master["master_" + table]; }
		public Dictionary<string, string> M(string table, int id) { return M(table).FirstOrDefault(r => I(r, "id") == id); }
		public static int I(Dictionary<string, string> row, string col)
		{
			string v;
			return row != null && row.TryGetValue(col, out v) && v.Length > 0 ? (int)double.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : 0;
		}

		// ---- players ----
		public IEnumerable<JObject> Players { get { return Root["players"].Cast<JObject>(); } }
		public JObject ById(int id) { return Players.FirstOrDefault(p => (int)p["Player"]["id"] == id); }
		public JObject BySollevik(string sid) { return Players.FirstOrDefault(p => (string)p["Player"]["sollevik_user_id"] == sid); }

		/// <summary>A new player from the "start" template, with the template's friends and requests.</summary>
		public JObject Create(string sollevikUserId, string name)
		{
			var p = (JObject)Root["start"].DeepClone();
			int id = (int)Root["next_player_id"];
			Root["next_player_id"] = Math.Max(id, Players.Select(o => (int)o["Player"]["id"]).DefaultIfEmpty(0).Max()) + 1;
			p["Player"]["id"] = id;
			p["Player"]["name"] = name;
			p["Player"]["sollevik_user_id"] = sollevikUserId;
			p["Player"]["created_at"] = Now;
			p["Player_Status"]["invite_code"] = "INV" + id;
			foreach (JObject row in p.Descendants().OfType<JObject>().ToList())
			{
				foreach (string key in new[] { "player_id", "to_player_id" })
					if (row[key] != null)
						row[key] = id;
				if (row["created_at"] != null)
					row["created_at"] = Now;
			}
			foreach (JObject old in Players.Where(o => (string)o["Player"]["sollevik_user_id"] == sollevikUserId))
				old["Player"]["sollevik_user_id"] = "";
			((JArray)Root["players"]).Add(p);
			Link(p);
			return p;
		}

		/// <summary>Gives a seeded player the parts of the template it leaves out (empty lists, template rows).</summary>
		void Complete(JObject p)
		{
			foreach (var prop in ((JObject)Root["start"]).Properties().Where(t => p[t.Name] == null && t.Name != "friends"))
			{
				JToken v = prop.Value is JArray ? new JArray() : prop.Value.DeepClone();
				if (v is JObject && v["player_id"] != null)
					v["player_id"] = p["Player"]["id"];
				p[prop.Name] = v;
			}
		}

		/// <summary>Turns the seed's "friends" list of a player ({player, status}) into friendship rows.</summary>
		void Link(JObject p)
		{
			var links = p["friends"];
			if (links == null)
				return;
			p.Remove("friends");
			foreach (var l in links)
				SetFriend((int)p["Player"]["id"], (int)l["player"], (int)l["status"]);
		}

		public static IEnumerable<JObject> Rows(JObject p, string table)
		{
			JToken t = p[table];
			return t is JArray ? t.Cast<JObject>() : t is JObject ? new[] { (JObject)t } : Enumerable.Empty<JObject>();
		}

		public static JObject Add(JArray rows, JObject row)
		{
			row["id"] = rows.Count == 0 ? 1 : rows.Max(r => (int)r["id"]) + 1;
			rows.Add(row);
			return row;
		}

		// ---- friendships: one row per direction; status as seen by player_id (1 sent, 2 friends, 3 blocked, 4 received) ----
		public JArray Friends { get { return (JArray)Root["friends"]; } }

		public JObject Friend(int a, int b)
		{
			return Friends.Cast<JObject>().FirstOrDefault(f => (int)f["player_id"] == a && (int)f["friend_player_id"] == b);
		}

		public JObject SetFriend(int a, int b, int status)
		{
			int[] mirror = { 0, 4, 2, 0, 1 };
			Put(b, a, mirror[status]);
			return Put(a, b, status);
		}

		JObject Put(int a, int b, int status)
		{
			JObject f = Friend(a, b);
			if (f == null)
				f = Add(Friends, new JObject { ["player_id"] = a, ["friend_player_id"] = b, ["nice_last_excute_time"] = 0, ["created_at"] = Now });
			f["status"] = status;
			f["updated_at"] = Now;
			return f;
		}
	}
}
