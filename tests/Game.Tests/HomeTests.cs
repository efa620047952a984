using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// The home screen (MyFarm): the login bonus of the day, helper requests and the profile window. The server
// seeds player 1 with 5000 gold, 100 social points and help requests from Friend A and Friend B.
public class HomeTests
{
	// The first home page of the day plays the day's board (200 gold) and the SP board (100 SP become 100 gold);
	// the next start on the same day brings no bonus.
	[Fact]
	public void LoginBonusOncePerDay()
	{
		string dir;
		using (GameRun run = GameRun.ExistingPlayer())
		{
			dir = run.DataDir;
			Assert.True(run.WaitFor("LoginBonus Tap"), run.Screen());
			Assert.Contains("\"200ゴールドGet\"", run.Screen());
			ShopTests.TapIdle(run, "LoginBonus Tap");
			Assert.True(run.WaitFor("\"0 SP\""), run.Screen());
			Assert.True(run.WaitFor("LoginBonus Tap"), run.Screen());
			ShopTests.TapIdle(run, "LoginBonus Tap");
			Assert.True(run.WaitFor("\"5 300\""), run.Screen());
			Assert.DoesNotContain("LoginBonus Tap", run.Screen());
			JObject p = ShopTests.ServerPlayer(run);
			Assert.Equal(5300, (int)p["Player"]["game_money"]);
			Assert.Equal(0, (int)p["Player"]["social_point"]);
		}
		using (GameRun run = new GameRun(dir))
		{
			Assert.True(run.WaitFor("MailButton"), run.Screen());
			Assert.False(run.WaitFor("LoginBonus Tap", 200), run.Screen());
			Assert.Equal(1, (int)ShopTests.ServerPlayer(run)["login_days"]);
		}
	}

	// A day's board without social points (no SP board): the gold label ends at the server's gold, bonus included.
	[Fact]
	public void DayBoardAloneLeavesTheGoldLabelAtTheServersGold()
	{
		using (GameRun run = CastleTests.SeededHome(p => { p["Player"]["social_point"] = 0; p["login_date"] = ""; }))
		{
			string gold = ((int)ShopTests.ServerPlayer(run)["Player"]["game_money"]).ToString("#,0", CultureInfo.InvariantCulture);
			Assert.Matches("MoneyNumber [^\n]*\"" + gold.Replace(',', ' ') + "\"", run.Screen());
		}
	}

	// One social point, drained before a particle flies: the SP board still ends and leaves the home screen.
	[Fact]
	public void SpBoardOfOnePointEnds()
	{
		using (GameRun run = CastleTests.SeededHome(p => { p["Player"]["social_point"] = 1; p["login_date"] = ""; }))
		{
			Assert.True(run.WaitFor("MailButton"), run.Screen());
			Assert.DoesNotContain("SpLabel", run.Screen());
		}
	}

	// The help board lists both requests; help is sent to Friend A only: that request is answered and gives
	// social points, Friend B's stays on the board.
	[Fact]
	public void HelpOneOfTwoRequests()
	{
		using (GameRun run = ShopTests.Home())
		{
			Assert.Matches("SOSCounter [^\n]* 2\n", run.Screen());
			ShopTests.TapIdle(run, "RequestButton");
			Assert.True(run.WaitFor("\"Friend B\""), run.Screen());
			ShopTests.Settle(run, "HelpButton");
			Transform row = Object.FindObjectsOfType(typeof(ZUILabel)).Cast<ZUILabel>().First(l => l.name == "userName" && l.text == "Friend A").transform.parent;
			Assert.True(run.Host.Tap(row.Find("HelpButton").gameObject));
			Assert.True(run.WaitFor("\"Help sent\""), run.Screen());
			ShopTests.TapIdle(run, "HelpBoard/Dialog View/CloseButton");
			for (int i = 0; i < 60 && run.Screen().Contains("HelpBoard"); i++)
				PlayerLoop.RunFrames(5);
			Assert.Matches("SOSCounter [^\n]* 1\n", run.Screen());

			JObject p = ShopTests.ServerPlayer(run);
			Assert.Equal(new[] { 2, 1 }, p["supporter_requests"].Select(s => (int)s["request_status"]));
			Assert.Equal(10, (int)p["Player"]["social_point"]);
		}
	}

	// The name plate opens the profile: an empty name is refused, a new one reaches the server and the plate.
	[Fact]
	public void RenameFromTheNamePlate()
	{
		using (GameRun run = ShopTests.Home())
		{
			ShopTests.TapIdle(run, "Player Name");
			Assert.True(run.WaitFor("NameChangeButton"), run.Screen());
			ShopTests.TapIdle(run, "NameChangeButton");
			Assert.True(run.WaitFor("\"Please enter a name.\""), run.Screen());
			ShopTests.TapIdle(run, "Board/Button1");

			ShopTests.TapIdle(run, "PlayerNameText/- Clipper");
			Assert.True(run.Host.Type("Bob"));
			ShopTests.TapIdle(run, "NameChangeButton");
			Assert.True(run.WaitFor("\"The name was changed.\""), run.Screen());
			ShopTests.TapIdle(run, "Board/Button1");
			Assert.Matches("Player Name [^\n]*\"Bob\"", run.Screen());
			Assert.Equal("Bob", (string)ShopTests.ServerPlayer(run)["Player"]["name"]);
		}
	}
}
