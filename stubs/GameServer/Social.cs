// Stands in for the game's server: handlers for the home page, news and presents, friends, social logs,
// privileges and serial codes.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	static partial class Api
	{
		const int PageSize = 10, LikePoint = 10, HelpPoint = 10, LikesPerDay = 30;

		/// <summary>A player as seen by the requester: profile, icon and their friendship row (status 0 when none).</summary>
		static JObject Entry(Ctx c, JObject p)
		{
			int id = (int)p["Player"]["id"];
			return new JObject { ["player"] = p["Player"], ["player_icon"] = Icon(p),
				["player_friend"] = c.W.Friend(c.Id, id) ?? new JObject { ["id"] = 0, ["player_id"] = c.Id, ["friend_player_id"] = id, ["status"] = 0 } };
		}

		static JObject List(Ctx c, System.Collections.Generic.IEnumerable<JObject> players, int page = 1)
		{
			var all = players.Where(p => p != c.P).ToList();
			return new JObject { ["next_page_flag"] = all.Count > page * PageSize, ["display_limit"] = PageSize,
				["search_players"] = new JArray(all.Skip((page - 1) * PageSize).Take(PageSize).Select(p => Entry(c, p))) };
		}

		static JObject FriendChange(Ctx c, int status)
		{
			int target = c.In("target_player_id");
			c.Other(target);
			var f = c.W.SetFriend(c.Id, target, status);
			c.Counted();
			return new JObject { ["player_friend"] = f };
		}

		static void Log(JObject p, int from, int category, string message, JObject options)
		{
			World.Add((JArray)(p["sociallogs"] ?? (p["sociallogs"] = new JArray())), new JObject { ["player_id"] = p["Player"]["id"], ["from_player_id"] = from, ["category"] = category,
				["message"] = message, ["options"] = options, ["created_at"] = World.Now });
		}

		/// <summary>News: the player's own items, then one per friend request received and one per present.</summary>
		static JArray News(Ctx c)
		{
			var news = new JArray(c.P["news"].Children());
			foreach (var f in c.W.Friends.Where(f => (int)f["player_id"] == c.Id && (int)f["status"] == 4))
			{
				var from = c.W.ById((int)f["friend_player_id"]);
				news.Add(new JObject { ["category"] = 2, ["title"] = "Friend request", ["body"] = from["Player"]["name"] + " would like to be friends.",
					["created_at"] = f["updated_at"], ["collect_flag"] = false,
					["news_options"] = new JObject { ["player"] = from["Player"], ["player_friend"] = f, ["target_player"] = Entry(c, from) } });
			}
			foreach (var p in c.P["presents"])
				news.Add(new JObject { ["category"] = 6, ["title"] = p["title"], ["body"] = p["title"], ["created_at"] = p["created_at"],
					["collect_flag"] = false, ["news_options"] = new JObject { ["player_present"] = p } });
			return news;
		}

		static JArray Receive(Ctx c, System.Collections.Generic.IEnumerable<JToken> presents)
		{
			var got = new JArray();
			foreach (JObject p in presents.ToList())
			{
				got.Add(c.Give((int)p["resource_type"], (int)p["resource_content"], (int)p["resource_value"]));
				Log(c.P, (int)p["from_player_id"], 3, (string)p["title"], new JObject { ["player_present"] = p.DeepClone(), ["created_at"] = World.Now });
				p.Remove();
			}
			return got;
		}

		/// <summary>Likes: once a day per friend, the giver gets social points.</summary>
		static JObject Like(Ctx c, int[] ids)
		{
			int today = World.Now - World.Now % 86400, gain = 0;
			var done = new JArray();
			foreach (int id in ids)
			{
				var other = c.Other(id);
				var f = c.W.Friend(c.Id, id) ?? c.W.SetFriend(c.Id, id, 0);
				if ((int)f["nice_last_excute_time"] >= today || Ctx.Int(c.P, "likes_day") == today && Ctx.Int(c.P, "likes") >= LikesPerDay)
					continue;
				if (Ctx.Int(c.P, "likes_day") != today)
				{
					c.P["likes_day"] = today;
					c.P["likes"] = 0;
				}
				c.P["likes"] = Ctx.Int(c.P, "likes") + 1;
				f["nice_last_excute_time"] = World.Now;
				gain += LikePoint;
				done.Add(other["Player"]);
				Log(other, c.Id, 1, c.Pl["name"] + " liked you.", new JObject { ["created_at"] = World.Now });
			}
			if (gain > 0)
				c.Give(5, 0, gain);
			return new JObject { ["player_status"] = c.St, ["like_exec_players"] = done, ["like_exec_count"] = done.Count,
				["remaining_like_exec_count"] = LikesPerDay - Ctx.Int(c.P, "likes"), ["add_social_point"] = gain };
		}

		/// <summary>
		/// The SP bonus: all social points turn into rewards. A resource row (reward_type 1) gives its resource
		/// per social_point points; each gacha row (reward_type 2) whose social_point is reached draws one monster.
		/// </summary>
		static JObject SpBonus(Ctx c, int sp)
		{
			var rewards = new JArray();
			foreach (var row in c.W.M("loginbonus_socialpoint_reward").Where(x => World.I(x, "social_point") > 0))
			{
				int need = World.I(row, "social_point");
				if (World.I(row, "reward_type") == 1 && sp >= need)
					rewards.Add(c.Give(World.I(row, "resource_type"), World.I(row, "resource_content"), sp / need * World.I(row, "resource_value")));
				else if (World.I(row, "reward_type") == 2 && sp >= need)
				{
					var pool = c.W.Root["gachas"].First(g => (int)g["id"] == World.I(row, "gacha_id"))["monsters"];
					int n = Ctx.Int(c.P, "gacha_draws");
					c.P["gacha_draws"] = n + 1;
					rewards.Add(c.Give(1, (int)pool[n % pool.Count()], 1));
				}
			}
			c.Pl["social_point"] = 0;
			c.Touch("Player");
			return new JObject { ["rewards"] = rewards, ["before_social_point"] = sp };
		}

		static void Social()
		{
			On("mypage", c =>
			{
				var r = new JObject { ["friend_count"] = c.W.Friends.Count(f => (int)f["player_id"] == c.Id && (int)f["status"] == 2),
					["now_news_count"] = News(c).Count, ["gacha_executable_count"] = 0, ["events"] = new JArray(),
					["supporter_request_list"] = new JArray(c.P["supporter_requests"].Where(s => (int)s["request_status"] == 1).Select(s =>
					{
						var o = (JObject)s.DeepClone();
						var from = c.Other((int)s["from_player_id"]);
						o["player"] = from["Player"];
						o["player_icon"] = Icon(from);
						return o;
					})) };
				if (c.W.Root["dialog"] != null)
					r["dialog"] = r["news_dialog"] = c.W.Root["dialog"];
				// Standard login bonus: the first home page of a day gives the next calendar day's rewards.
				string today = DateTime.Now.ToString("yyyy-MM-dd");
				var days = c.W.M("loginbonus_standard_calendar").OrderBy(d => World.I(d, "order_number")).ToList();
				if ((string)c.P["login_date"] != today && days.Count > 0)
				{
					var login = (JObject)c.P["Player_Login"];
					c.P["login_date"] = today;
					var day = days[Ctx.Int(c.P, "login_days") % days.Count];
					c.P["login_days"] = Ctx.Int(c.P, "login_days") + 1;
					login["total_login_count"] = (int)login["total_login_count"] + 1;
					login["last_login_date"] = login["updated_at"] = World.Now;
					c.Touch("Player_Login");
					var rewards = c.W.M("loginbonus_standard_reward").Where(x => World.I(x, "loginbonus_standard_calendar_id") == World.I(day, "id"))
						.Select(x => c.Give(World.I(x, "resource_type"), World.I(x, "resource_content"), World.I(x, "resource_value"))).ToArray();
					r["login_bonus"] = new JObject { ["standard"] = new JObject { ["rewards"] = new JArray(rewards), ["status"] = new JObject {
						["id"] = c.P["login_days"], ["player_id"] = c.Id, ["loginbonus_standard_id"] = World.I(day, "loginbonus_standard_id"),
						["loginbonus_standard_calendar_id"] = World.I(day, "id"), ["created_at"] = World.Now, ["updated_at"] = World.Now } } };
					int sp = (int)c.Pl["social_point"];
					if (sp > 0)
						r["login_bonus"]["sp"] = SpBonus(c, sp);
				}
				return r;
			});
			On("campaign/quest/supporter/request/reply", c =>
			{
				var done = new JArray();
				foreach (int id in c.Ids("supporter_request_ids"))
				{
					var s = c.P["supporter_requests"].FirstOrDefault(x => (int)x["id"] == id && (int)x["request_status"] == 1);
					if (s == null)
						continue;
					s["request_status"] = 2;
					s["updated_at"] = World.Now;
					c.Give(5, 0, HelpPoint);
					var o = (JObject)s.DeepClone();
					o["add_social_point"] = HelpPoint;
					done.Add(o);
				}
				return new JObject { ["reply_result"] = done };
			});
			On("news", c =>
			{
				var all = News(c);
				int page = Math.Max(1, c.In("page_number", 1));
				return new JObject { ["next_page_flag"] = all.Count > page * PageSize, ["display_limit"] = PageSize, ["now_news_count"] = all.Count,
					["news_details"] = new JArray(all.Skip((page - 1) * PageSize).Take(PageSize)) };
			});
			On("present", c => new JObject { ["player_presents"] = c.P["presents"] });
			On("present/receive", c =>
			{
				var ids = c.Ids("player_present_ids");
				var got = Receive(c, c.P["presents"].Where(p => ids.Contains((int)p["id"])));
				return new JObject { ["present_receive_result"] = got, ["player_presents"] = c.P["presents"] };
			});
			On("present/receive/all", c => new JObject { ["present_receive_result"] = Receive(c, c.P["presents"]), ["player_presents"] = c.P["presents"] });
			On("player/sociallog/get", c => new JObject { ["player_sociallogs"] = new JArray(c.P["sociallogs"].Reverse()) });

			On("friend/all", c =>
			{
				int status = c.In("friend_status", -1);
				return List(c, c.W.Friends.Where(f => (int)f["player_id"] == c.Id && (status < 0 ? (int)f["status"] != 0 : (int)f["status"] == status))
					.Select(f => c.W.ById((int)f["friend_player_id"])).Where(p => p != null));
			});
			On("friend/search", c =>
			{
				string name = c.Str("search_name");
				return List(c, c.W.Players.Where(p => ((string)p["Player"]["name"]).IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0), Math.Max(1, c.In("page_number", 1)));
			});
			On("player/search", c => List(c, c.Ids("target_player_ids").Select(c.W.ById).Where(p => p != null)));
			On("friend/recommend/search", c => List(c, c.W.Players.Where(p => (int?)c.W.Friend(c.Id, (int)p["Player"]["id"])?["status"] != 2)));
			// Sending to someone whose request is waiting makes friends at once.
			On("friend/request/send", c => FriendChange(c, (int?)c.W.Friend(c.Id, c.In("target_player_id"))?["status"] == 4 ? 2 : 1));
			On("friend/request/accept", c =>
			{
				int target = c.In("target_player_id");
				if ((int?)c.W.Friend(c.Id, target)?["status"] != 4)
					throw new ApiError("No friend request from this player");
				var f = FriendChange(c, 2)["player_friend"];
				var other = c.Other(target);
				Log(other, c.Id, 2, c.Pl["name"] + " accepted your request.", new JObject { ["player_friend"] = c.W.Friend(target, c.Id), ["created_at"] = World.Now });
				Log(c.P, target, 2, other["Player"]["name"] + " is now your friend.", new JObject { ["player_friend"] = f, ["created_at"] = World.Now });
				return new JObject { ["player_friend"] = new JObject { ["player_id"] = c.Id, ["friend_player_id"] = target, ["status"] = 2, ["nice_last_execute_time"] = f["nice_last_excute_time"] } };
			});
			foreach (string path in new[] { "cancel", "deny", "remove", "unblock" })
				On("friend/request/" + path, c => FriendChange(c, 0));
			On("friend/request/block", c => FriendChange(c, 3));
			On("friend/like/send", c => Like(c, c.Ids("player_ids")));
			On("friend/like/send/all", c => Like(c, c.W.Friends.Where(f => (int)f["player_id"] == c.Id && (int)f["status"] == 2).Select(f => (int)f["friend_player_id"]).ToArray()));
			On("player/home/detail", c =>
			{
				var p = c.Other(c.In("target_player_id"));
				int group = (int)p["Player_Status"]["active_player_deck_group_number"];
				var decks = World.Rows(p, "Player_Deck").Where(d => (int)d["group_number"] == group).ToList();
				return new JObject { ["player"] = p["Player"], ["active_player_decks"] = new JArray(decks),
					["active_player_monsters"] = new JArray(World.Rows(p, "Player_Monster").Where(m => decks.Any(d => (int)d["player_monster_id"] == (int)m["id"]))),
					["player_specific_abilities"] = new JArray(World.Rows(p, "Player_Specificability")),
					["active_player_fortress"] = World.Rows(p, "Player_Fortress").FirstOrDefault(f => (int)f["id"] == (int)p["Player_Status"]["active_player_fortress_id"]) };
			});

			On("privilege/active", c => new JObject { ["privileges"] = JToken.Parse(c.W.Root["privileges"].ToString().Replace("{base}", c.Base)) });
			// A serial code (category 1) or another player's invite code (category 2); each code counts once per player.
			On("serial", c =>
			{
				string code = c.Str("code").Trim();
				bool invite = c.In("category") == 2;
				var used = (JArray)(c.P["used_codes"] ?? (c.P["used_codes"] = new JArray()));
				var inviter = !invite ? null : c.W.Players.FirstOrDefault(p => p != c.P && string.Equals((string)p["Player_Status"]["invite_code"], code, StringComparison.OrdinalIgnoreCase));
				var serial = invite ? null : c.W.Root["serials"].FirstOrDefault(s => string.Equals((string)s["code"], code, StringComparison.OrdinalIgnoreCase));
				if (used.Any(u => string.Equals((string)u, code, StringComparison.OrdinalIgnoreCase)) || inviter == null && serial == null || inviter != null && (int)c.St["invite_player_id"] != 0)
					return new JObject { ["is_confirmed"] = false, ["confirm_type"] = 0, ["received_gifts"] = new JArray(), ["message"] = "This code cannot be used." };
				used.Add(code);
				if (inviter != null)
				{
					c.St["invite_player_id"] = inviter["Player"]["id"];
					inviter["Player_Status"]["invite_count"] = (int)inviter["Player_Status"]["invite_count"] + 1;
					c.Touch("Player_Status");
					serial = c.W.Root["invite_reward"];
				}
				var gifts = new JArray();
				foreach (JObject g in serial["gifts"])
				{
					var p = World.Add((JArray)c.P["presents"], (JObject)g.DeepClone());
					p["from_player_id"] = 0;
					p["to_player_id"] = c.Id;
					p["created_at"] = World.Now;
					gifts.Add(p);
				}
				return new JObject { ["is_confirmed"] = true, ["confirm_type"] = inviter != null ? 2 : 1, ["received_gifts"] = gifts, ["message"] = serial["message"] };
			});
			// The path a privilege or notice button names (action_detail): it enters the campaign, which sends a present.
			On("campaign/entry", c =>
			{
				var p = World.Add((JArray)c.P["presents"], (JObject)c.W.Root["entry_present"].DeepClone());
				p["to_player_id"] = c.Id;
				p["created_at"] = World.Now;
				return null;
			});
			On("player/push/config/update", c =>
			{
				c.P["push_receive"] = c.Req["receive"] != null && (bool)c.Req["receive"];
				return new JObject { ["push_config"] = new JObject { ["id"] = c.Id, ["player_id"] = c.Id, ["receive"] = c.P["push_receive"],
					["created_at"] = c.Pl["created_at"], ["updated_at"] = World.Now } };
			});
		}
	}
}
