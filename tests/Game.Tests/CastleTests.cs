using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// Castle level-up (player level) and fortresses, from the home screen.
public class CastleTests
{
	// Player 1 at home after the server's state was changed by edit (a first short start writes the state).
	internal static GameRun SeededHome(Action<JObject> edit)
	{
		string dir, file;
		using (GameRun first = GameRun.ExistingPlayer())
		{
			dir = first.DataDir;
			file = Path.Combine(first.ServerDir, "server_state.json");
			for (int i = 0; i < 300 && !File.Exists(file); i++)
				PlayerLoop.RunFrames(10);
			PlayerLoop.RunFrames(30);
		}
		JObject root = JObject.Parse(File.ReadAllText(file));
		edit(root["players"].Cast<JObject>().First(p => (int)p["Player"]["id"] == 1));
		File.WriteAllText(file, root.ToString());
		return ToHome(new GameRun(dir));
	}

	// Closes what opens over the home screen at the start: login bonuses, notices ("Later"), news dialogs.
	internal static GameRun ToHome(GameRun run)
	{
		Assert.True(run.WaitFor("LoginBonus Tap"), run.Screen());
		for (int idle = 0; idle < 4; )
		{
			string s = run.Screen();
			if (s.Contains("LoginBonus Tap [")) ShopTests.TapIdle(run, "LoginBonus Tap");
			else if (s.Contains("close btn [")) ShopTests.TapIdle(run, "close btn");
			else if (s.Contains("Label2 [ZUILabel]")) ShopTests.TapIdle(run, "Board/Button2");
			else { idle++; PlayerLoop.RunFrames(100); continue; }
			idle = 0;
		}
		return run;
	}

	[Fact]
	public void CastleLevelsUpWithGold()
	{
		using (GameRun run = ToHome(GameRun.ExistingPlayer()))
		{
			int gold = (int)ShopTests.ServerPlayer(run)["Player"]["game_money"];
			ShopTests.TapIdle(run, "Castle");
			Assert.True(run.WaitFor("\"A castle of level 1.\""), run.Screen());
			Assert.True(run.WaitFor("Level Up Button [PN_Button] ("), run.Screen());
			ShopTests.TapIdle(run, "Level Up Button");
			Assert.True(run.WaitFor(" → 2\""), run.Screen());
			ShopTests.TapIdle(run, "LevelUpBtn");
			Assert.True(run.WaitFor("\"A castle of level 2.\""), run.Screen());
			Assert.Matches("Price Label .*\"3 000\"", run.Screen());

			JObject p = ShopTests.ServerPlayer(run);
			Assert.Equal(2, (int)p["Player"]["level"]);
			Assert.Equal(gold - 1000 + 500, (int)p["Player"]["game_money"]);	// the price, then the level's reward
			Assert.Contains(p["Player_Specificability"], a => (int)a["castle_specific_ability_id"] == 5);

			// Level 2 raised the castle's level cap: the next visit of the home screen tells so.
			Assert.True(run.WaitFor("Back_Button_Castle [PN_Button] (6,2"), run.Screen());
			ShopTests.TapIdle(run, "Back_Button_Castle");
			ShopTests.TapIdle(run, "MenuTab");
			ShopTests.TapIdle(run, "Deck");
			Assert.True(run.WaitFor("btn_set"), run.Screen());
			ShopTests.TapIdle(run, "BackButton");
			Assert.True(run.WaitFor("UnlockWindow [PN_UnlockWindowCastleLvUp]"), run.Screen());
		}
	}

	// A second start on the same day has no login bonus to end the home's tap mask: the castle still takes the tap,
	// levels up, and does again once its panel was closed.
	[Fact]
	public void CastleOnTheDaysSecondStart()
	{
		string dir;
		using (GameRun first = ToHome(GameRun.ExistingPlayer()))
			dir = first.DataDir;
		using (GameRun run = new GameRun(dir))
		{
			Assert.True(run.WaitFor("MailButton"), run.Screen());
			for (int level = 1; level <= 2; level++)
			{
				ShopTests.TapIdle(run, "Castle");
				Assert.True(run.WaitFor("Level Up Button [PN_Button] ("), run.Screen());
				ShopTests.TapIdle(run, "Level Up Button");
				ShopTests.TapIdle(run, "LevelUpBtn");
				Assert.True(run.WaitFor("\"A castle of level " + (level + 1) + ".\""), run.Screen());
				Assert.True(run.WaitFor("Back_Button_Castle [PN_Button] (6,2"), run.Screen());
				ShopTests.TapIdle(run, "Back_Button_Castle");
			}
			Assert.Equal(3, (int)ShopTests.ServerPlayer(run)["Player"]["level"]);
		}
	}

	// Short of gold the castle offers lapis; short of lapis as well, the shop. Nothing is bought.
	[Fact]
	public void CastleShortOfMoneyLeadsToTheShop()
	{
		using (GameRun run = SeededHome(p => { p["Player"]["game_money"] = 0; p["Player"]["real_money"] = 0; }))
		{
			JObject before = ShopTests.ServerPlayer(run);	// what the login bonus gave
			ShopTests.TapIdle(run, "Castle");
			Assert.True(run.WaitFor("Level Up Button [PN_Button] ("), run.Screen());
			ShopTests.TapIdle(run, "Level Up Button");
			ShopTests.TapIdle(run, "LevelUpBtn");
			Assert.True(run.WaitFor("GoldShortageWindow"), run.Screen());
			Assert.Matches("GoldLabel .*\"" + (1000 - (int)before["Player"]["game_money"]) + "\"", run.Screen());
			ShopTests.TapIdle(run, "RapisButton");
			Assert.True(run.WaitFor("RapisShortageWindow"), run.Screen());
			ShopTests.TapIdle(run, "RapisShortageWindow/FrameImage/RapisButton");
			Assert.True(run.WaitFor("Lapis_Tab"), run.Screen());

			JObject p = ShopTests.ServerPlayer(run);
			Assert.Equal(1, (int)p["Player"]["level"]);
			Assert.Equal((int)before["Player"]["real_money"], (int)p["Player"]["real_money"]);
		}
	}

	// Buy the second fortress, level it up and make it the active one (its purchase opens once quest 2 is open).
	[Fact]
	public void FortressIsBoughtLevelledAndMadeActive()
	{
		using (GameRun run = SeededHome(p => ((JArray)p["Player_Quest"]).Add(new JObject { ["id"] = 2, ["player_id"] = 1, ["player_stage_id"] = 1,
			["quest_id"] = 2, ["quest_index"] = 2, ["quest_type"] = 1, ["play_count"] = 0, ["clear_count"] = 0, ["last_played_time"] = 0 })))
		{
			int gold = (int)ShopTests.ServerPlayer(run)["Player"]["game_money"];
			ShopTests.TapIdle(run, "FortressButton");
			Assert.True(run.WaitFor("#Unlock_2"), run.Screen());
			PlayerLoop.RunFrames(200);	// the new fortress's unlock show takes the input for a while
			ShopTests.TapIdle(run, "LvCheckWindowButton_2");
			Assert.True(run.WaitFor("#LvUp_2"), run.Screen());
			PlayerLoop.RunFrames(200);	// and so does its purchase show
			ShopTests.TapIdle(run, "LvCheckWindowButton_2");
			Assert.True(run.WaitFor("\"→2\""), run.Screen());
			ShopTests.TapIdle(run, "Dialog View/LvCheckWindowButton_2");
			Assert.True(run.WaitFor("HpNumLabel_2 [PN_NumLabel] (815,452 51x24) \"3 000\""), run.Screen());
			Assert.True(run.WaitFor("SetButton [PN_Button] (890,2 64x64) button #"), run.Screen());
			ShopTests.TapIdle(run, "SetButton");
			Assert.True(run.WaitFor("FortressButton [PN_Button] (155,230 200x300) button"), run.Screen());
			Assert.Contains("PN_UI_UnitFortress_2", run.Screen());

			JObject p = ShopTests.ServerPlayer(run);
			JObject f = p["Player_Fortress"].Cast<JObject>().First(r => (int)r["fortress_id"] == 2);
			Assert.Equal(2, (int)f["status"]);
			Assert.Equal(2, (int)f["level"]);
			Assert.Equal((int)f["id"], (int)p["Player_Status"]["active_player_fortress_id"]);
			Assert.Equal(gold - 2000 - 500, (int)p["Player"]["game_money"]);
		}
	}
}
