// Stands in for the game's server: the game API's envelope, the request context and the handlers for
// the player, campaign, battle, castle, fortress, deck, fusion and shop paths.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	class Ctx
	{
		public World W;
		public JObject Req, Common, P;
		public string Base;
		public readonly HashSet<string> Touched = new HashSet<string>();
		public readonly Dictionary<string, JArray> Gone = new Dictionary<string, JArray>();

		public int In(string key, int def = 0) { return Int(Req, key, def); }
		public string Str(string key) { return (string)Req[key] ?? ""; }
		public int[] Ids(string key) { return (Req[key] as JArray ?? new JArray()).Select(t => (int)t).ToArray(); }
		public static int Int(JToken o, string key, int def = 0)
		{
			JToken t = o == null ? null : o[key];
			return t == null || t.Type == JTokenType.Null ? def : (int)t;
		}

		public int Id { get { return (int)P["Player"]["id"]; } }
		public JObject Pl { get { return (JObject)P["Player"]; } }
		public JObject St { get { return (JObject)P["Player_Status"]; } }
		public JArray T(string table) { return (JArray)P[table]; }
		public void Touch(params string[] tables) { Touched.UnionWith(tables); }
		public JObject Other(int id) { return W.ById(id) ?? throw new ApiError("No player " + id); }

		public void Remove(string table, JObject row)
		{
			row.Remove();
			row["logical_delete_flag"] = true;
			JArray gone;
			if (!Gone.TryGetValue(table, out gone))
				Gone[table] = gone = new JArray();
			gone.Add(row);
			Touch(table);
		}

		/// <summary>The save models of the given tables (rows removed by this request first, flagged deleted).</summary>
		public JObject Models(IEnumerable<string> tables)
		{
			var m = new JObject();
			foreach (string t in World.Tables.Where(tables.Contains))
			{
				JArray gone;
				var rows = Gone.TryGetValue(t, out gone) ? new JArray(gone) : new JArray();
				foreach (JObject r in World.Rows(P, t))
					rows.Add(r.DeepClone());
				m[t] = rows;
			}
			return m;
		}

		/// <summary>Takes a price in "game_money", "real_money" or "social_point"; refuses when short.</summary>
		public void Pay(string money, int amount)
		{
			if ((int)Pl[money] < amount)
				throw new ApiError("Not enough " + money.Replace('_', ' '));
			Pl[money] = (int)Pl[money] - amount;
			Touch("Player");
		}

		/// <summary>Gives a resource (1 monster, 2 item, 3 gold, 4 lapis, 5 social point) and describes it as a save resource.</summary>
		public JObject Give(int type, int content, int value)
		{
			var r = new JObject { ["resource_type"] = type, ["resource_content"] = content, ["resource_value"] = value, ["save_type"] = 0 };
			if (type == 1)
			{
				bool isNew = !T("Player_Monster").Any(m => (int)m["monster_id"] == content);
				AddMonster(content);
				r["save_options"] = new JObject { ["new_get_monster_flag"] = isNew };
			}
			else if (type == 2)
				for (int i = 0; i < Math.Max(1, value); i++)
					World.Add(T("Player_Item"), new JObject { ["player_id"] = Id, ["item_id"] = content,
						["category"] = World.I(W.M("item", content), "category"), ["logical_delete_flag"] = false });
			string money = type == 3 ? "game_money" : type == 4 ? "real_money" : type == 5 ? "social_point" : null;
			if (money != null)
				Pl[money] = (int)Pl[money] + value;
			Touch(type == 1 ? "Player_Monster" : type == 2 ? "Player_Item" : "Player");
			return r;
		}

		void AddMonster(int monsterId)
		{
			var m = W.M("monster", monsterId) ?? throw new ApiError("No monster " + monsterId);
			World.Add(T("Player_Monster"), new JObject { ["player_id"] = Id, ["monster_id"] = monsterId,
				["level"] = Math.Max(1, World.I(m, "initial_level")), ["experience"] = World.I(m, "initial_experience"),
				["limit_break_count"] = World.I(m, "initial_limit_break_count"), ["boost_count"] = 0, ["logical_delete_flag"] = false, ["score"] = 0 });
			Counted();
		}

		public void Counted()
		{
			St["monster_count"] = T("Player_Monster").Count;
			St["friend_count"] = W.Friends.Count(f => (int)f["player_id"] == Id && (int)f["status"] == 2);
			Touch("Player_Status");
		}

		/// <summary>Rewards of one Master_Reward group, all given.</summary>
		public JArray Rewards(int group)
		{
			return new JArray(group == 0 ? new JObject[0] : W.M("reward").Where(r => World.I(r, "group_number") == group)
				.Select(r => Give(World.I(r, "resource_type"), World.I(r, "resource_content"), World.I(r, "resource_value"))).ToArray());
		}

		/// <summary>AP now: the stored value plus one point per interval since it was last used.</summary>
		public int Ap()
		{
			int elapsed = World.Now - (int)Pl["quest_energy_last_used_time"];
			return elapsed >= 86400 ? Api.ApMax : Math.Min(Api.ApMax, (int)Pl["quest_energy"] + elapsed / Api.ApInterval);
		}
	}

	static partial class Api
	{
		public const int NotServed = 9404, ApMax = 5, ApInterval = 300;

		static readonly HashSet<string> Open = new HashSet<string> { "player", "player/create", "startup", "master/update/check" };
		static readonly Dictionary<string, Func<Ctx, JObject>> Handlers = new Dictionary<string, Func<Ctx, JObject>>();

		static Api()
		{
			Player();
			Campaign();
			Monsters();
			Social();
		}

		/// <summary>One API call: the handler of the path inside the envelope; application errors come back as non-zero status codes.</summary>
		public static string Call(World w, string path, Dictionary<string, string> form, string baseUrl, int masterVersion)
		{
			var c = new Ctx { W = w, Base = baseUrl, Req = Parse(form, "request_parameter"), Common = Parse(form, "common_request_parameter") };
			c.P = w.ById(Ctx.Int(c.Common, "player_id"));
			JObject common, res;
			try
			{
				Func<Ctx, JObject> h;
				if (!Handlers.TryGetValue(path, out h))
					throw new ApiError("The stand-in server does not serve " + path, NotServed);
				if (c.P == null && !Open.Contains(path))
					throw new ApiError("Unknown player");
				res = h(c) ?? new JObject();
				int now = World.Now;
				common = new JObject { ["status_code"] = 0, ["player"] = c.P == null ? new JObject() : c.P["Player"],
					["master_last_update_time"] = now, ["client_application_version"] = 1, ["server_application_version"] = 1,
					["resource_version"] = 1, ["master_version"] = masterVersion, ["server_time"] = now,
					["quest_energy_recovery_interval_time"] = ApInterval, ["raid_energy_recovery_interval_time"] = ApInterval };
				if (c.Touched.Count > 0)
					common["save_models"] = c.Models(c.Touched);
				w.Save();
			}
			catch (Exception e)
			{
				var ae = e as ApiError;
				if (ae == null)
					Console.Error.WriteLine("GameServer " + path + ": " + e);
				common = new JObject { ["status_code"] = ae == null ? 9999 : ae.Code, ["api_error_message"] = e.Message };
				res = new JObject();
			}
			return new JObject { ["common_response_parameter"] = common, ["response_parameter"] = res }.ToString(Formatting.None);
		}

		static JObject Parse(Dictionary<string, string> form, string key)
		{
			string s;
			return form.TryGetValue(key, out s) && s.Trim().StartsWith("{") ? JObject.Parse(s) : new JObject();
		}

		static void On(string path, Func<Ctx, JObject> h) { Handlers[path] = h; }

		static JObject PlayerReply(JObject p)
		{
			return new JObject { ["player"] = p["Player"], ["player_status"] = p["Player_Status"] };
		}

		static void Name(string name)
		{
			if (name.Trim().Length == 0 || name.Length > 8)
				throw new ApiError("The name must have 1 to 8 characters", 2501);
		}

		static void Player()
		{
			On("player", c =>
			{
				if (c.Req["sollevik_user_id"] == null)
					return PlayerReply(c.Other(c.In("player_id", c.P == null ? 0 : c.Id)));
				c.P = c.W.BySollevik(c.Str("sollevik_user_id"));
				return c.P == null ? new JObject { ["player"] = new JObject { ["id"] = 0 }, ["player_status"] = new JObject { ["player_id"] = 0 } } : PlayerReply(c.P);
			});
			On("player/create", c =>
			{
				Name(c.Str("player_name"));
				c.P = c.W.Create((string)c.Common["sollevik_user_id"] ?? "", c.Str("player_name"));
				c.Touch(World.Tables);
				return PlayerReply(c.P);
			});
			On("startup", c => new JObject
			{
				["access_url"] = new JObject { ["api_server_address"] = c.Base, ["master_db_address"] = c.Base + "master/master.zip",
					["resource_address"] = c.Base + "resource/", ["store_address"] = c.Base + "store" },
				["dialog"] = c.W.Root["dialog"]
			});
			On("player/load", c => c.Models(World.Tables));
			On("master/update/check", c => null);
			On("app/review", c => null);
			On("player/tutorial/get", c => new JObject { ["tutorial_save_status"] = c.P["tutorial_save_status"] });
			On("player/tutorial/set", c =>
			{
				c.P["tutorial_save_status"] = c.In("tutorial_save_status");
				return new JObject { ["tutorial_save_status"] = c.P["tutorial_save_status"] };
			});
			On("player/rename", c =>
			{
				string before = (string)c.Pl["name"];
				Name(c.Str("player_name"));
				c.Pl["name"] = c.Str("player_name");
				c.Touch("Player");
				return new JObject { ["before_name"] = before, ["after_name"] = c.Pl["name"] };
			});
			On("player/icon/get", c => new JObject
			{
				["player_icons"] = new JArray(c.P["icons"].Concat(c.T("Player_Monster").Select(m => (int)m["monster_id"]).Distinct()
					.Select(id => new JObject { ["icon_type"] = 1, ["icon_id"] = id })))
			});
			On("player/icon/set", c =>
			{
				var r = new JObject { ["before_icon_graphic_type"] = c.St["icon_graphic_type"], ["before_icon_graphic_id"] = c.St["icon_graphic_id"] };
				c.St["icon_graphic_type"] = r["after_icon_graphic_type"] = c.In("icon_graphic_type");
				c.St["icon_graphic_id"] = r["after_icon_graphic_id"] = c.In("icon_graphic_id");
				c.Touch("Player_Status");
				return r;
			});
			On("player/recover/ap", c =>
			{
				c.Pay("real_money", c.In("payment_cost"));
				c.Pl["quest_energy"] = ApMax;
				c.Pl["quest_energy_last_used_time"] = World.Now;
				return null;
			});
			// Castle level = player level; the next level's first unlock condition is its gold price, the second its lapis price.
			On("player/levelup", c =>
			{
				int level = (int)c.Pl["level"], type = c.In("payment_type", 1);
				var prices = c.W.M("castle_unlock_condition").Where(r => World.I(r, "level") == level + 1).ToList();
				if (c.W.M("castle").All(r => World.I(r, "level") != level + 1) || prices.Count < type)
					throw new ApiError("The castle is at its highest level");
				int price = World.I(prices[type - 1], "unlock_condition_value");
				c.Pay(type == 1 ? "game_money" : "real_money", price);
				c.Pl["level"] = level + 1;
				foreach (var a in c.W.M("castle_specific_ability_unlock_condition").Where(r => World.I(r, "unlock_condition_type") == 1 && World.I(r, "unlock_condition_value") == level + 1))
					World.Add(c.T("Player_Specificability"), new JObject { ["player_id"] = c.Id, ["castle_specific_ability_id"] = World.I(a, "castle_specific_ability_id"),
						["castle_specific_ability_type"] = World.I(c.W.M("castle_specific_ability", World.I(a, "castle_specific_ability_id")), "type") });
				c.Touch("Player_Specificability");
				var rewards = c.W.M("castle_reward").Where(r => World.I(r, "level") == level + 1)
					.Select(r => c.Give(World.I(r, "resource_type"), World.I(r, "resource_content"), World.I(r, "resource_value"))).ToArray();
				return new JObject { ["before_level"] = level, ["after_level"] = level + 1, ["used_money_type"] = type,
					["used_money_value"] = price, ["save_resource"] = new JArray(rewards) };
			});
			On("player/specificability/all", c => new JObject { ["player_specific_ability"] = new JArray(c.T("Player_Specificability")) });
		}

		static void Campaign()
		{
			On("campaign/area/all", c => new JObject
			{
				["player_areas"] = new JArray(c.T("Player_Area").Select(a =>
				{
					var o = (JObject)a.DeepClone();
					o["clear_flag"] = (bool)a["clear_flag"] ? 1 : 0;
					return o;
				}))
			});
			On("campaign/area/stage/quest/towerdefense/start", c =>
			{
				int questId = c.In("quest_id");
				if (c.W.M("quest", questId) == null || !c.T("Player_Quest").Any(q => (int)q["quest_id"] == questId))
					throw new ApiError("This quest is not open");
				int ap = c.Ap();
				if (ap < 1)
					throw new ApiError("Not enough AP");
				c.Pl["quest_energy"] = ap - 1;
				c.Pl["quest_energy_last_used_time"] = World.Now;
				c.Touch("Player");
				int resultId = Ctx.Int(c.P["quest_result"], "id") + 1;
				c.P["quest_result"] = new JObject { ["id"] = resultId, ["quest_id"] = questId };
				int max = Math.Max(1, World.I(c.W.M("castle").FirstOrDefault(r => World.I(r, "level") == (int)c.Pl["level"]), "quest_supporter_count_max"));
				var helpers = c.W.Players.Where(p => p != c.P).OrderBy(p => (int?)c.W.Friend(c.Id, (int)p["Player"]["id"])?["status"] == 2 ? 0 : 1)
					.Take(max).Select(p => new JObject { ["id"] = p["Player"]["id"], ["player"] = p["Player"],
						["player_monster"] = Leader(p), ["player_icon"] = Icon(p) });
				return new JObject { ["player_quest_result"] = new JObject { ["id"] = resultId }, ["supporters"] = new JArray(helpers) };
			});
			On("campaign/area/stage/quest/towerdefense/continue", c =>
			{
				if (c.Req["tutorial_flag"] == null || !(bool)c.Req["tutorial_flag"])
					c.Pay("real_money", c.In("payment_cost"));
				return null;
			});
			On("campaign/area/stage/quest/towerdefense/end", End);
		}

		/// <summary>
		/// A quest's end: the quest is cleared when every wave of the mission played was cleared. Clearing
		/// counts the clear, gives the first-clear and mission rewards and opens the quests that wait on it.
		/// </summary>
		static JObject End(Ctx c)
		{
			var result = c.P["quest_result"];
			if (result == null || (int)result["id"] != c.In("player_quest_result_id"))
				throw new ApiError("No such quest play");
			int questId = (int)result["quest_id"], order = Math.Max(1, Math.Min(4, c.In("mission_order_number", 1)));
			var quest = c.W.M("quest", questId);
			var mission = c.W.M("mission", World.I(quest, "mission" + order + "_id"));
			var waves = c.W.M("wave").Where(w => World.I(w, "group_number") == World.I(mission, "wave_group_number")).ToList();
			int cleared = Math.Min(c.In("clear_wave_count"), waves.Count);
			bool clear = waves.Count > 0 && cleared == waves.Count;

			var pq = c.T("Player_Quest").First(q => (int)q["quest_id"] == questId);
			pq["play_count"] = (int)pq["play_count"] + 1;
			pq["last_played_time"] = World.Now;
			c.Touch("Player_Quest");
			var r = new JObject { ["player_quest_result_id"] = result["id"], ["events"] = new JArray(), ["cleared_quest_id"] = 0, ["next_quest_id"] = 0,
				["is_first_clear_mission"] = false, ["given_first_clear_rewards"] = new JArray(), ["mission_rewards"] = new JArray() };
			int exp = waves.Take(cleared).Sum(w => World.I(w, "gain_experience"));
			r["wave_clear_resources"] = new JArray(c.Give(3, 0, waves.Take(cleared).Sum(w => World.I(w, "gain_game_money"))),
				new JObject { ["resource_type"] = 6, ["resource_content"] = 0, ["resource_value"] = exp, ["save_type"] = 0 });
			r["quest_drop_resources"] = new JArray(((c.Req["drop_resources"] as JArray) ?? new JArray())
				.Select(d => c.Give(Ctx.Int(d, "resource_type"), Ctx.Int(d, "resource_content"), Ctx.Int(d, "resource_value"))).ToArray());
			r["supporter_player_friends"] = new JArray(c.Ids("supporter_passive_buffer_ids").Select(c.W.ById).Where(p => p != null).Select(p => Entry(c, p)));
			if (!clear)
				return r;

			// As the win's result screen counts it: each monster of the active team below its highest level gets all the exp.
			int group = (int)c.St["active_player_deck_group_number"];
			foreach (JObject m in c.T("Player_Monster").Where(x => c.T("Player_Deck").Any(d => (int)d["group_number"] == group && (int)d["player_monster_id"] == (int)x["id"])))
				if ((int)m["level"] < MaxLevel(c, m))
				{
					m["experience"] = (int)m["experience"] + exp;
					m["level"] = Level(c, m);
				}
			c.Touch("Player_Monster");
			bool first = (int)pq["clear_count"] == 0;
			pq["clear_count"] = (int)pq["clear_count"] + 1;
			r["cleared_quest_id"] = questId;
			if (first)
				r["given_first_clear_rewards"] = c.Rewards(World.I(quest, "first_clear_reward_group_number"));
			if (c.Req["mission_clear_flag"] != null && (bool)c.Req["mission_clear_flag"] && mission != null
				&& !c.T("Player_Mission").Any(m => (int)m["mission_id"] == World.I(mission, "id")))
			{
				World.Add(c.T("Player_Mission"), new JObject { ["player_id"] = c.Id, ["quest_id"] = questId, ["mission_id"] = World.I(mission, "id"),
					["order_number"] = order, ["player_quest_result_id"] = result["id"] });
				r["is_first_clear_mission"] = true;
				r["mission_rewards"] = c.Rewards(World.I(mission, "clear_reward_group_number"));
				c.Touch("Player_Mission");
			}
			foreach (var next in c.W.M("quest").Where(q => World.I(q, "open_conditon_quest_id") == questId))
			{
				r["next_quest_id"] = World.I(next, "id");
				OpenQuest(c, next);
			}
			var stage = c.W.M("stage", World.I(quest, "stage_id"));
			if (c.W.M("quest").Where(q => World.I(q, "stage_id") == World.I(stage, "id")).All(q => Cleared(c, World.I(q, "id"))))
			{
				Row(c, "Player_Stage", "stage_id", World.I(stage, "id"))["clear_flag"] = true;
				foreach (var s in c.W.M("stage").Where(s => World.I(s, "open_condition_stage_id") == World.I(stage, "id")))
					Row(c, "Player_Stage", "stage_id", World.I(s, "id"));
				int area = World.I(stage, "area_id");
				if (c.W.M("stage").Where(s => World.I(s, "area_id") == area).All(s => c.T("Player_Stage").Any(p => (int)p["stage_id"] == World.I(s, "id") && (bool)p["clear_flag"])))
				{
					Row(c, "Player_Area", "area_id", area)["clear_flag"] = true;
					foreach (var a in c.W.M("area").Where(a => World.I(a, "open_condition_area_id") == area))
						Row(c, "Player_Area", "area_id", World.I(a, "id"));
				}
			}
			return r;
		}

		static bool Cleared(Ctx c, int questId)
		{
			return c.T("Player_Quest").Any(q => (int)q["quest_id"] == questId && (int)q["clear_count"] > 0);
		}

		static void OpenQuest(Ctx c, Dictionary<string, string> quest)
		{
			var stage = c.W.M("stage", World.I(quest, "stage_id"));
			var ps = Row(c, "Player_Stage", "stage_id", World.I(stage, "id"));
			ps["player_area_id"] = Row(c, "Player_Area", "area_id", World.I(stage, "area_id"))["id"];
			var pq = Row(c, "Player_Quest", "quest_id", World.I(quest, "id"));
			pq["player_stage_id"] = ps["id"];
			pq["quest_index"] = World.I(quest, "index");
			pq["quest_type"] = World.I(quest, "type");
		}

		/// <summary>The player's progress row of an area, stage or quest, made (unplayed) when missing.</summary>
		static JObject Row(Ctx c, string table, string key, int id)
		{
			c.Touch(table);
			return c.T(table).Cast<JObject>().FirstOrDefault(r => (int)r[key] == id) ?? World.Add(c.T(table), new JObject
			{
				["player_id"] = c.Id, [key] = id, ["play_count"] = 0, ["last_played_time"] = 0,
				[table == "Player_Quest" ? "clear_count" : "clear_flag"] = table == "Player_Quest" ? (JToken)0 : false
			});
		}

		static JObject Leader(JObject p)
		{
			int group = (int)p["Player_Status"]["active_player_deck_group_number"];
			var slot = World.Rows(p, "Player_Deck").Where(d => (int)d["group_number"] == group).OrderBy(d => (int)d["display_order"]).FirstOrDefault();
			return World.Rows(p, "Player_Monster").FirstOrDefault(m => slot != null && (int)m["id"] == (int)slot["player_monster_id"])
				?? World.Rows(p, "Player_Monster").FirstOrDefault() ?? new JObject();
		}

		static JObject Icon(JObject p)
		{
			return new JObject { ["icon_graphic_type"] = p["Player_Status"]["icon_graphic_type"], ["icon_graphic_id"] = p["Player_Status"]["icon_graphic_id"] };
		}

		static void Monsters()
		{
			On("deck/update", c =>
			{
				foreach (JObject d in c.T("Player_Deck").ToList())
					c.Remove("Player_Deck", d);
				foreach (var d in (c.Req["player_decks"] as JArray) ?? new JArray())
				{
					int mid = Ctx.Int(d, "player_monster_id");
					if (!c.T("Player_Monster").Any(m => (int)m["id"] == mid))
						throw new ApiError("No monster " + mid);
					World.Add(c.T("Player_Deck"), new JObject { ["player_id"] = c.Id, ["player_monster_id"] = mid,
						["group_number"] = Ctx.Int(d, "group_number"), ["display_order"] = Ctx.Int(d, "display_order"), ["logical_delete_flag"] = false });
				}
				var names = (c.Req["player_deck_names"] as JArray) ?? new JArray();
				for (int i = 0; i < names.Count; i++)
				{
					JToken n = names[i];
					if (n.Type == JTokenType.Object)
						DeckName(c, Ctx.Int(n, "group_number", i), (string)n["deck_name"]);
					else
						DeckName(c, i, (string)n);
				}
				return new JObject { ["player_decks"] = new JArray(c.T("Player_Deck")) };
			});
			On("deck/active/update", c =>
			{
				c.St["active_player_deck_group_number"] = c.In("active_player_deck_group_number");
				c.Touch("Player_Status");
				return null;
			});
			On("deck/name/update", c =>
			{
				DeckName(c, c.In("player_deck_group_number"), c.Str("player_deck_name"));
				return null;
			});
			On("deck/all", c => new JObject { ["player_decks"] = new JArray(c.T("Player_Deck")) });
			On("fortress/all", c => new JObject { ["player_fortresses"] = new JArray(c.T("Player_Fortress")) });
			// The id is a player fortress row, or a master fortress the player has no row of yet.
			On("fortress/buy", c =>
			{
				int id = c.In("player_fortress_id");
				var f = c.T("Player_Fortress").Cast<JObject>().FirstOrDefault(r => (int)r["id"] == id)
					?? c.T("Player_Fortress").Cast<JObject>().FirstOrDefault(r => (int)r["fortress_id"] == id);
				var m = c.W.M("fortress", f == null ? id : (int)f["fortress_id"]) ?? throw new ApiError("No fortress " + id);
				if (f != null && (int)f["status"] == 2)
					throw new ApiError("The fortress is owned already");
				bool gold = c.In("payment_type", 1) == 1;
				c.Pay(gold ? "game_money" : "real_money", World.I(m, gold ? "amount_of_game_money" : "amount_of_real_money"));
				if (f == null)
					f = World.Add(c.T("Player_Fortress"), new JObject { ["player_id"] = c.Id, ["fortress_id"] = World.I(m, "id") });
				f["status"] = 2;
				f["level"] = 1;
				c.Touch("Player_Fortress");
				return new JObject { ["player_fortress"] = new JObject { ["player_fortress"] = f } };
			});
			// The price of a level is in the next level's row.
			On("fortress/levelup", c =>
			{
				var f = OwnedFortress(c);
				var before = f.DeepClone();
				var beforePlayer = c.Pl.DeepClone();
				var next = c.W.M("fortress_level_information").FirstOrDefault(r => World.I(r, "fortress_id") == (int)f["fortress_id"] && World.I(r, "level") == (int)f["level"] + 1)
					?? throw new ApiError("The fortress is at its highest level");
				bool gold = c.In("payment_type", 1) == 1;
				c.Pay(gold ? "game_money" : "real_money", World.I(next, gold ? "unlock_cost_of_game_money" : "unlock_cost_of_real_money"));
				f["level"] = (int)f["level"] + 1;
				c.Touch("Player_Fortress");
				return new JObject { ["player_fortress"] = new JObject { ["before_fortress"] = before, ["after_fortress"] = f, ["before_player"] = beforePlayer, ["after_player"] = c.Pl } };
			});
			On("fortress/active", c =>
			{
				var f = OwnedFortress(c);
				c.St["active_player_fortress_id"] = f["id"];
				c.Touch("Player_Status");
				return new JObject { ["player_fortress"] = new JObject { ["after_active_player_fortress"] = f } };
			});
			On("monster/fuse", Fuse);
			On("gacha/play", c =>
			{
				var g = c.W.Root["gachas"].FirstOrDefault(x => (int)x["id"] == c.In("gacha_id")) ?? throw new ApiError("No such gacha");
				int count = Math.Max(1, c.In("play_count", 1));
				if (c.In("payment_type", 1) == 2)
				{
					var tickets = c.T("Player_Item").Cast<JObject>().Where(i => (int)i["item_id"] == (int)g["item_gacha_ticket_id"])
						.Take((int)g["necessary_gacha_ticket_count"] * count).ToList();
					if (tickets.Count < (int)g["necessary_gacha_ticket_count"] * count || tickets.Count == 0)
						throw new ApiError("Not enough tickets");
					foreach (var t in tickets)
						c.Remove("Player_Item", t);
				}
				else
					c.Pay("real_money", (int)g["price"] * count);
				// Plain rule: the draws go round the gacha's monster list, starting after the last draw.
				var pool = g["monsters"].Select(t => (int)t).ToArray();
				var draws = new JArray();
				for (int i = 0; i < count * Math.Max(1, Ctx.Int(g, "distribute_count", 1)); i++)
				{
					int n = Ctx.Int(c.P, "gacha_draws");
					c.P["gacha_draws"] = n + 1;
					draws.Add(c.Give(1, pool[n % pool.Length], 1));
				}
				return new JObject { ["save_resources"] = draws };
			});
			On("shop", c => new JObject
			{
				["gachas"] = new JArray(c.W.Root["gachas"].Select(g => { var o = (JObject)g.DeepClone(); o.Remove("monsters"); return o; })),
				["gacha_showcases"] = new JArray(c.W.Root["showcases"].Select(s => new JObject { ["id"] = s["id"], ["monster_id"] = s["monster_id"], ["player"] = c.Other((int)s["player_id"])["Player"] })),
				["realmoney_increase_campaigns"] = new JArray(c.W.Root["lapis_campaigns"].Select(k =>
				{
					var o = (JObject)k.DeepClone();
					o["log_count"] = Ctx.Int(c.P["campaign_uses"], (string)k["campaign_id"]);
					return o;
				}))
			});
			// The end of a purchase in a lapis campaign: the bonus coins are given, once per use the campaign allows.
			On("purchase/end", c =>
			{
				var k = c.W.Root["lapis_campaigns"].FirstOrDefault(x => (int)x["campaign_id"] == c.In("campaign_id")
					&& (int)x["start_unixtime"] <= World.Now && World.Now <= (int)x["end_unixtime"]) ?? throw new ApiError("No such campaign");
				var uses = (JObject)(c.P["campaign_uses"] ?? (c.P["campaign_uses"] = new JObject()));
				string id = (string)k["campaign_id"];
				if ((int)k["limitation"] != 0 && Ctx.Int(uses, id) >= (int)k["limitation"])
					throw new ApiError("The campaign is used up");
				uses[id] = Ctx.Int(uses, id) + 1;
				c.Give(4, 0, Math.Max(0, c.In("increased_coin")));
				return null;
			});
		}

		static JObject OwnedFortress(Ctx c)
		{
			int id = c.In("player_fortress_id");
			return c.T("Player_Fortress").Cast<JObject>().FirstOrDefault(r => (int)r["id"] == id && (int)r["status"] == 2)
				?? throw new ApiError("The fortress is not owned");
		}

		static void DeckName(Ctx c, int group, string name)
		{
			if (name == null)
				return;
			var info = c.T("Player_Deck_Information").Cast<JObject>().FirstOrDefault(d => (int)d["player_deck_group_number"] == group)
				?? World.Add(c.T("Player_Deck_Information"), new JObject { ["player_id"] = c.Id, ["player_deck_group_number"] = group, ["deck_score"] = 0 });
			info["deck_name"] = name;
			c.Touch("Player_Deck_Information");
		}

		/// <summary>
		/// Fusion by the client's preview rule: each material gives (its experience + its rarity's level-1 total)
		/// times the rate for the rarity gap (same or other element), an item its effect_point; the castle's fusion
		/// bonus multiplies the sum. The level is the preview's (Level).
		/// </summary>
		static JObject Fuse(Ctx c)
		{
			var monsters = c.T("Player_Monster").Cast<JObject>().ToList();
			var b = monsters.FirstOrDefault(m => (int)m["id"] == c.In("base_player_monster_id")) ?? throw new ApiError("No base monster");
			var bm = c.W.M("monster", (int)b["monster_id"]);
			int rarity = World.I(bm, "rarity");
			var before = b.DeepClone();
			var used = new JArray();
			double gain = 0;
			foreach (int id in c.Ids("material_player_monster_ids"))
			{
				var m = monsters.FirstOrDefault(x => (int)x["id"] == id && x != b) ?? throw new ApiError("No material monster " + id);
				if (c.T("Player_Deck").Any(d => (int)d["player_monster_id"] == id))
					throw new ApiError("A monster in a team cannot be a material");
				var mm = c.W.M("monster", (int)m["monster_id"]);
				int mr = World.I(mm, "rarity");
				var rate = c.W.M("monster_experience_increase_rate").FirstOrDefault(r => World.I(r, "rarity_gap") == mr - rarity);
				double exp = (int)m["experience"] + World.I(c.W.M("monster_levelup_experience").FirstOrDefault(r => World.I(r, "level") == 1), "rarity" + mr + "_total_experience");
				gain += Math.Ceiling(exp * World.I(rate, World.I(mm, "element_type") == World.I(bm, "element_type") ? "same_battle_type_increase_rate" : "another_battle_type_increase_rate") / 100.0);
				used.Add(m.DeepClone());
				c.Remove("Player_Monster", m);
			}
			foreach (int id in c.Ids("material_player_item_ids"))
			{
				var item = c.T("Player_Item").Cast<JObject>().FirstOrDefault(i => (int)i["id"] == id) ?? throw new ApiError("No material item " + id);
				gain += World.I(c.W.M("item", (int)item["item_id"]), "effect_point");
				c.Remove("Player_Item", item);
			}
			// The castle's fusion bonus (ability type 3, the highest rank held) is a percentage of the sum.
			var bonus = c.T("Player_Specificability").Select(a => c.W.M("castle_specific_ability", (int)a["castle_specific_ability_id"]))
				.Where(a => World.I(a, "type") == 3).OrderByDescending(a => World.I(a, "rank")).FirstOrDefault();
			if (bonus != null)
				gain = (int)((float)gain * (World.I(bonus, "parameter") * 0.01f));
			b["experience"] = (int)b["experience"] + (int)gain;
			b["level"] = Math.Max((int)b["level"], Level(c, b));
			c.Counted();
			return new JObject { ["base_player_monster_before_fusion"] = before, ["base_player_monster_after_fusion"] = b, ["material_player_monsters"] = used,
				["increase_experience"] = (int)gain, ["success_type"] = 1, ["excute_evolution_flag"] = 0 };
		}

		static int MaxLevel(Ctx c, JObject m)
		{
			var mm = c.W.M("monster", (int)m["monster_id"]);
			return World.I(mm, "level_max") + (int)m["limit_break_count"] * World.I(mm, "increase_level_of_limit_break");
		}

		/// <summary>
		/// The level of a monster's experience by the client's rule: the rarity's necessary experience per level,
		/// a level reached only when the experience passes its threshold (on it, the lower level), up to the highest level.
		/// </summary>
		static int Level(Ctx c, JObject m)
		{
			int max = MaxLevel(c, m), rarity = World.I(c.W.M("monster", (int)m["monster_id"]), "rarity"), level = 1, need = 0;
			foreach (var row in c.W.M("monster_levelup_experience").OrderBy(r => World.I(r, "level")).Where(r => World.I(r, "level") > 1))
			{
				need += World.I(row, "rarity" + rarity + "_necessary_experience");
				if (level >= max || need >= (int)m["experience"])
					break;
				level = World.I(row, "level");
			}
			return level;
		}
	}
}
