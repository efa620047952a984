using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// Friends, a friend's farm and invitations, reached from the home screen.
// The server seeds player 1 (this device) with friends 2 "Friend A" and 3 "Friend B", 4 "Newcomer"
// (request waiting) and 5 "Stranger".
public class FriendTests
{
	// An existing player at home, the login bonuses and notices closed.
	static GameRun Home()
	{
		GameRun run = GameRun.ExistingPlayer();
		Assert.True(run.WaitFor("LoginBonus Tap"), run.Screen());
		while (run.WaitFor("LoginBonus Tap", 300))
			Tap(run, "LoginBonus Tap");
		Assert.True(run.WaitFor("MailButton"), run.Screen());
		while (run.WaitFor("Label2 [ZUILabel]", 300))	// notices of what the player can now do: "Later"
			Tap(run, "Board/Button2");
		return run;
	}

	// Taps the object once no fade covers the screen.
	static void Tap(GameRun run, string name)
	{
		for (int i = 0; i < 60 && run.Screen().Contains("Fade Screen"); i++)
			PlayerLoop.RunFrames(5);
		run.Tap(name);
	}

	// Opens the slide menu and picks an item.
	static void Menu(GameRun run, string item)
	{
		Tap(run, "MenuBoard/MenuTab");
		Assert.True(run.WaitFor("BlackScreen ["), run.Screen());
		PlayerLoop.RunFrames(60);
		Tap(run, item);
	}

	// The screen listing's line of the named object ("" when not shown).
	static string Line(GameRun run, string name)
	{
		return run.Screen().Split('\n').FirstOrDefault(l => l.TrimStart().StartsWith(name + " [")) ?? "";
	}

	static bool Until(Func<bool> done)
	{
		for (int i = 0; i < 300 && !done(); i++)
			PlayerLoop.RunFrames(5);
		return done();
	}

	// The server stand-in's saved state (read again while the server is writing it).
	static JObject Server(GameRun run)
	{
		for (int i = 0; ; i++)
			try { return JObject.Parse(File.ReadAllText(Path.Combine(run.ServerDir, "server_state.json"))); }
			catch (Exception) when (i < 10) { System.Threading.Thread.Sleep(20); }
	}

	static int FriendStatus(GameRun run, int a, int b)
	{
		JToken f = Server(run)["friends"].FirstOrDefault(r => (int)r["player_id"] == a && (int)r["friend_player_id"] == b);
		return f == null ? 0 : (int)f["status"];
	}

	static JObject Player(GameRun run, int id)
	{
		return Server(run)["players"].Cast<JObject>().First(p => (int)p["Player"]["id"] == id);
	}

	// Search by name, pick the player, send a friend request: pending on both sides.
	[Fact]
	public void FriendRequestBySearch()
	{
		using (GameRun run = Home())
		{
			Menu(run, "Friend");
			Assert.True(run.WaitFor("\"Friend A\""), run.Screen());
			Tap(run, "FriendName");
			run.Host.Type("stran");
			Tap(run, "Search Button");
			Assert.True(Until(() => Line(run, "NameLabel_0").EndsWith("\"Stranger\"")), run.Screen());
			Assert.DoesNotContain("\"Friend A\"", run.Screen());
			Tap(run, "FriendFrame_0/PN_Button");
			Assert.True(Until(() => Line(run, "btn_apply").EndsWith(" button")), run.Screen());
			Tap(run, "btn_apply");
			Assert.True(Until(() => FriendStatus(run, 1, 5) == 1), run.Screen());
			Assert.Equal(4, FriendStatus(run, 5, 1));
		}
	}

	// Visit a friend's farm from the list: their name, castle, fortress and team; ending the friendship there
	// shows in the list on the way back.
	[Fact]
	public void VisitFriendFarmAndEndFriendship()
	{
		using (GameRun run = Home())
		{
			Menu(run, "Friend");
			Assert.True(Until(() => Line(run, "NameLabel_0").EndsWith("\"Friend A\"")), run.Screen());
			Assert.Equal(2, run.Screen().Split('\n').Count(l => l.Contains("FriendMark")));
			Tap(run, "FriendFrame_0/PN_Button");
			Assert.True(Until(() => Line(run, "btn_visit").EndsWith(" button")), run.Screen());
			Tap(run, "btn_visit");
			Assert.True(Until(() => Line(run, "Player Name").EndsWith("\"Friend A\"")), run.Screen());
			string farm = run.Screen();
			Assert.Contains("Castle Button", farm);
			Assert.Contains("FortressButton", farm);
			Assert.Contains("MonsterDetailWindow", farm);
			Assert.Contains("#Friend", farm);
			PlayerLoop.RunFrames(60);	// the farm's buttons slide in

			Tap(run, "Friend");
			Assert.True(run.WaitFor("AlertWindowFrame"), run.Screen());
			Tap(run, "AlertWindowFrame/0");
			Assert.True(Until(() => FriendStatus(run, 1, 2) == 0), run.Screen());
			Assert.Equal(0, FriendStatus(run, 2, 1));

			Tap(run, "Back");
			Assert.True(run.WaitFor("NameLabel_0"), run.Screen());
			Assert.DoesNotContain("\"Friend A\"", run.Screen());
			Assert.Equal(1, run.Screen().Split('\n').Count(l => l.Contains("FriendMark")));
		}
	}

	// The invite screen shows the player's code and shares it; a friend's code gives the invitation gift.
	[Fact]
	public void EnterFriendsInviteCode()
	{
		using (GameRun run = Home())
		{
			Menu(run, "Invite");
			Assert.True(run.WaitFor("Invite Code [ZUILabel]"), run.Screen());
			Assert.Contains("\"INV1\"", run.Screen());
			PlayerLoop.RunFrames(60);	// the share buttons slide in
			Tap(run, "LineButton");
			Assert.Contains(Application.openedURLs, u => u.StartsWith("http://line.me/R/msg/text/?") && u.EndsWith("INV1"));

			Tap(run, "Invite Code Name");
			run.Host.Type("FRIENDA");
			Tap(run, "OKButton");
			Assert.True(run.WaitFor("AlertWindowFrame"), run.Screen());
			Assert.DoesNotContain("ErrorWindow", run.Screen());
			Assert.Equal(2, (int)Player(run, 1)["Player_Status"]["invite_player_id"]);
			Assert.Equal(1, (int)Player(run, 2)["Player_Status"]["invite_count"]);
			Assert.Contains(Player(run, 1)["presents"], p => (string)p["title"] == "Invitation gift");
		}
	}

	// An empty field is refused on the device; a code the server does not accept shows its refusal.
	[Fact]
	public void InviteCodeRefusals()
	{
		using (GameRun run = Home())
		{
			Menu(run, "Invite");
			Assert.True(run.WaitFor("OKButton"), run.Screen());
			Tap(run, "OKButton");
			Assert.True(run.WaitFor("Please enter an invite code."), run.Screen());
			Tap(run, "Board/Button1");
			Assert.True(Until(() => !run.Screen().Contains("ErrorWindow")), run.Screen());

			Tap(run, "Invite Code Name");
			run.Host.Type("GIFT2024");
			Tap(run, "OKButton");
			Assert.True(run.WaitFor("The code or password was not accepted."), run.Screen());
			Assert.Equal(0, (int)Player(run, 1)["Player_Status"]["invite_player_id"]);
			Assert.DoesNotContain(Player(run, 1)["presents"], p => (string)p["title"] == "Serial code gift");
		}
	}

	// The social log asks for the page it is given, as news and the friend search send theirs.
	[Fact]
	public void SocialLogAsksForItsPage()
	{
		using (GameRun run = Home())
		{
			new PN_NetSocialLogAPI().Get(2);
			var queue = (System.Collections.Generic.Queue<PN_NetRequest>)typeof(PN_Network)
				.GetField("mRequestQueue", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(PN_Network.GetInstance());
			Assert.Equal(2, queue.Last().parameter.GetInt("page_number"));
		}
	}
}
