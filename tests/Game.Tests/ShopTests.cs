using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// Shop: gacha draws and the lapis shop (the SDK's billing mock answers unpaid unless a test says pay).
public class ShopTests
{
	// An existing player at home, with what opens over it at the start closed.
	internal static GameRun Home()
	{
		return CastleTests.ToHome(GameRun.ExistingPlayer());
	}

	// Taps the object once the screen has settled.
	internal static void TapIdle(GameRun run, string name)
	{
		Settle(run, name);
		run.Tap(name);
	}

	// Runs frames until no fade covers the screen and the named objects stand still (windows open with a motion).
	internal static void Settle(GameRun run, string name)
	{
		string last = null, now = Where(run, name);
		for (int i = 0; i < 60 && (run.Screen().Contains("Fade Screen") || now != last); i++)
		{
			PlayerLoop.RunFrames(5);
			last = now;
			now = Where(run, name);
		}
	}

	static string Where(GameRun run, string name)
	{
		string leaf = name.Substring(name.LastIndexOf('/') + 1) + " [";
		return string.Join("\n", run.Screen().Split('\n').Where(l => l.TrimStart().StartsWith(leaf)));
	}

	// Player 1 as the server stand-in keeps it.
	internal static JObject ServerPlayer(GameRun run)
	{
		JObject root = JObject.Parse(File.ReadAllText(Path.Combine(run.ServerDir, "server_state.json")));
		return root["players"].Cast<JObject>().First(p => (int)p["Player"]["id"] == 1);
	}

	// The home screen's gacha: a draw for lapis, confirmed, the reveal, back at the gacha tab; the monster is the player's.
	[Fact]
	public void GachaDrawGivesAMonsterForLapis()
	{
		using (GameRun run = Home())
		{
			TapIdle(run, "GachaButton");
			Assert.True(run.WaitFor("GachaLabel"), run.Screen());
			TapIdle(run, "DeckView_0/0");
			Assert.True(run.WaitFor("Draw for 5 lapis?"), run.Screen());
			TapIdle(run, "Board/Button1");
			Assert.True(run.WaitFor("PN_Battle_ResultNextButton [PN_Battle_ResultNextButton] (0,0 960x640)"), run.Screen());
			Assert.Contains("\"Gust\"", run.Screen());
			TapIdle(run, "PN_Battle_ResultNextButton/ResultPhaseButton");
			Assert.True(run.WaitFor("GachaLabel"), run.Screen());
			Assert.Matches("OrbNumber .*\"45\"", run.Screen());

			JObject p = ServerPlayer(run);
			Assert.Equal(45, (int)p["Player"]["real_money"]);
			Assert.Contains(p["Player_Monster"], m => (int)m["monster_id"] == 5);
			Assert.Contains(PN_P_MonsterData.list, m => m.masterId == 5);
			Assert.Equal(5, PN_M_LapisConsumption.GetCost(eLapisConsumptionCategoryType.Continue));	// the master's row
			Assert.Equal(0, PN_M_LapisConsumption.GetCost(eLapisConsumptionCategoryType.None));	// no row, no fallback: nothing to pay
		}
	}

	// The lapis shop after the age check (its registration); the billing mock answers unpaid: error window, balance kept.
	[Fact]
	public void UnpaidPurchaseEndsInTheErrorWindow()
	{
		using (GameRun run = Home())
		{
			TapIdle(run, "Orb Buy Button");
			Assert.True(run.WaitFor("DeckImage_0"), run.Screen());
			Assert.Equal("1986-03", PlayerPrefs.GetString("SollevikMock.Birthmonth.seed-user-1"));
			TapIdle(run, "DeckImage_0");
			Assert.True(run.WaitFor("The purchase was not completed."), run.Screen());
			Assert.Equal(50, PN_Player.playerOrb);
			Assert.Equal(50, (int)ServerPlayer(run)["Player"]["real_money"]);
		}
	}

	// Only a test makes the billing mock pay: the product's lapis go to the SDK's wallet, and as the seeded
	// lapis campaign (+20%, once) is on, /purchase/end gives the server's bonus and uses the campaign up.
	[Fact]
	public void PaidPurchaseInALapisCampaignEndsIt()
	{
		using (GameRun run = Home())
		{
			TapIdle(run, "Orb Buy Button");
			Assert.True(run.WaitFor("DeckImage_0"), run.Screen());
			Assert.Matches("NumLabel .*\"6個\"", run.Screen());
			Sollevik.PurchaseMockService.pay = true;
			try
			{
				TapIdle(run, "DeckImage_0");
				for (int i = 0; i < 100 && ServerPlayer(run)["campaign_uses"] == null; i++)
					PlayerLoop.RunFrames(5);
			}
			finally
			{
				Sollevik.PurchaseMockService.pay = false;
			}
			Assert.DoesNotContain("The purchase was not completed.", run.Screen());
			Assert.Equal(5, PlayerPrefs.GetInt("SollevikMock.PaidCurrency.seed-user-1"));
			JObject p = ServerPlayer(run);
			Assert.Equal(1, (int)p["campaign_uses"]["1"]);
			Assert.Equal(70, (int)p["Player"]["real_money"]);
			Assert.Equal(70, PN_Player.playerOrb);
		}
	}
}
