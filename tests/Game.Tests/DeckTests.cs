using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

// Team (deck) editing and monster fusion, from the home screen's slide menu.
public class DeckTests
{
	static void Open(GameRun run, string menu, string shown)
	{
		ShopTests.TapIdle(run, "MenuTab");
		ShopTests.TapIdle(run, menu);
		Assert.True(run.WaitFor(shown), run.Screen());
	}

	// Monsters dragged in (to slots 4 and 5) and out (from slots 2, 3 and 5), the team renamed (a too long name is refused
	// first), then saved.
	[Fact]
	public void TeamEditIsSaved()
	{
		using (GameRun run = CastleTests.ToHome(GameRun.ExistingPlayer()))
		{
			Open(run, "Deck", "MonsterBoad_Root_0");
			ShopTests.TapIdle(run, "Sort get label");	// the newest first: Pebble (6), Sprout (5), in no team
			Assert.True(run.Host.Drag("MonsterBoad_Root_0/MonsterBoard Image", "DropField Deck4"));
			Assert.True(run.Host.Drag("MonsterBoad_Root_1/MonsterBoard Image", "DropField Deck5"));
			Assert.True(run.Host.Drag("Sprite Ember", "DropField MonsterList"));
			Assert.True(run.Host.Drag("Sprite Droplet", "DropField MonsterList"));	// slot 3
			Assert.True(run.Host.Drag("Sprite Sprout", "DropField MonsterList"));	// the Sprout made last: slot 5's
			Assert.DoesNotContain("Sprite Ember", run.Screen());

			run.Tap("DeckNameTextField");
			Assert.True(run.Host.Type("TooLongName"));
			run.Tap("DeckNameButton");
			Assert.True(run.WaitFor("\"A team name needs 1 to 8 characters.\""), run.Screen());
			ShopTests.TapIdle(run, "Board/Button1");
			run.Tap("DeckNameTextField");
			Assert.True(run.Host.Type("Raiders"));
			run.Tap("DeckNameButton");
			ShopTests.TapIdle(run, "btn_set");
			Assert.True(run.WaitFor("MailButton"), run.Screen());
			Assert.Contains("PN_UI_UnitMonster_2", run.Screen());
			Assert.DoesNotContain("PN_UI_UnitMonster_3", run.Screen());	// Ember and Droplet left the active team
			Assert.DoesNotContain("PN_UI_UnitMonster_4", run.Screen());

			JObject p = ShopTests.ServerPlayer(run);
			var team = p["Player_Deck"].Where(d => (int)d["group_number"] == 0).OrderBy(d => (int)d["display_order"]).Select(d => (int)d["player_monster_id"]);
			Assert.Equal(new[] { 1, 2, 6 }, team);
			Assert.Equal("Raiders", (string)p["Player_Deck_Information"].First(d => (int)d["player_deck_group_number"] == 0)["deck_name"]);
		}
	}

	// The right arrow turns to the second team (Sprout alone); Set makes it the active one and the home screen shows it.
	[Fact]
	public void ActiveTeamIsSwitched()
	{
		using (GameRun run = CastleTests.ToHome(GameRun.ExistingPlayer()))
		{
			Open(run, "Deck", "MonsterBoad_Root_0");
			run.Tap("RightArrow");
			Assert.True(run.WaitFor("LeftArrow [ZUIView] ("), run.Screen());	// shown once the page stands still
			Assert.Contains("DeckNameTextField [ZUITextField] (468,369 180x28) \"Team 2\"", run.Screen());
			ShopTests.TapIdle(run, "btn_set");
			Assert.True(run.WaitFor("MailButton"), run.Screen());
			Assert.Contains("PN_UI_UnitMonster_1", run.Screen());
			Assert.DoesNotContain("PN_UI_UnitMonster_2", run.Screen());	// Team 1's Pebble is not on the farm

			Assert.Equal(1, (int)ShopTests.ServerPlayer(run)["Player_Status"]["active_player_deck_group_number"]);
		}
	}

	// Fuses what is set: the preview's level is the result's.
	static void Fuse(GameRun run, string level)
	{
		Assert.Matches("Level Num \\[ZUILabel\\] \\(864,435 12x24\\) \"" + level + "\"", run.Screen());
		ShopTests.TapIdle(run, "btn_fusion");
		Assert.True(run.WaitFor("Level_r [ZUILabel]"), run.Screen());
		Assert.Matches("Level_r .*\"" + level + "\"", run.Screen());
	}

	// The recommended material is fused into the base; then two experience orbs into the other Sprout, landing
	// exactly on level 5's threshold, which stays level 4. The preview's level is the result's and the server's.
	[Fact]
	public void FusionRaisesTheBase()
	{
		using (GameRun run = CastleTests.ToHome(GameRun.ExistingPlayer()))
		{
			Open(run, "Fusion", "MonsterBoad_Root_0");
			Assert.True(run.Host.Drag("MonsterBoad_Root_0/MonsterBoard Image", "DropField Base"));	// Sprout, level 3
			ShopTests.TapIdle(run, "btn_osusume");
			Assert.True(run.WaitFor("MaterialView [ZUIView] (284,419 464x152)\n        Sprite Pebble"), run.Screen());
			Fuse(run, "4");

			JObject p = ShopTests.ServerPlayer(run);
			JObject sprout = p["Player_Monster"].Cast<JObject>().First(m => (int)m["id"] == 1);
			Assert.Equal(4, (int)sprout["level"]);
			Assert.Equal(120 + 50, (int)sprout["experience"]);
			Assert.DoesNotContain(p["Player_Monster"], m => (int)m["id"] == 6);

			Assert.True(run.WaitFor("ResultPhaseButton ["), run.Screen());
			ShopTests.TapIdle(run, "ResultPhaseButton");
			ShopTests.TapIdle(run, "Sort get label");
			Assert.True(run.Host.Drag("MonsterBoad_Root_0/MonsterBoard Image", "DropField Base"));	// Sprout (5), level 1, exp 0
			foreach (string type in new[] { "Balance type", "Guard type", "Sky type", "Reach type" })
				ShopTests.TapIdle(run, type);	// the monsters filtered out: the orbs are left
			Assert.True(run.Host.Drag("MonsterBoad_Root_0/MonsterBoard Image", "DropField Deck0"));
			Assert.True(run.Host.Drag("MonsterBoad_Root_0/MonsterBoard Image", "DropField Deck1"));
			Fuse(run, "4");

			p = ShopTests.ServerPlayer(run);
			JObject other = p["Player_Monster"].Cast<JObject>().First(m => (int)m["id"] == 5);
			Assert.Equal(4, (int)other["level"]);
			Assert.Equal(100 + 100, (int)other["experience"]);
			Assert.DoesNotContain(p["Player_Item"], i => (int)i["item_id"] == 8);
		}
	}

	// The base dragged onto a material swaps the two, and the preview follows the new base: its level is the result's.
	[Fact]
	public void BaseSwappedWithAMaterialIsPreviewed()
	{
		using (GameRun run = CastleTests.SeededHome(p => ((JArray)p["Player_Monster"]).Add(new JObject { ["id"] = 7, ["player_id"] = 1, ["monster_id"] = 1,
			["level"] = 1, ["experience"] = 0, ["limit_break_count"] = 0, ["boost_count"] = 0, ["logical_delete_flag"] = false, ["score"] = 0 })))
		{
			Open(run, "Fusion", "MonsterBoad_Root_0");
			ShopTests.TapIdle(run, "Sort get label");	// the newest first: Sprout (7), Pebble (6), in no team
			Assert.True(run.Host.Drag("MonsterBoad_Root_0/MonsterBoard Image", "DropField Base"));
			Assert.True(run.Host.Drag("MonsterBoad_Root_1/MonsterBoard Image", "DropField Deck0"));
			Assert.True(run.Host.Drag("DropField Base", "DropField Deck0"));
			Assert.Contains("BaseView [ZUIView] (-29,421 180x152)\n        Sprite Pebble", run.Screen());
			Fuse(run, "2");

			JObject p = ShopTests.ServerPlayer(run);
			Assert.Equal(2, (int)p["Player_Monster"].First(m => (int)m["id"] == 6)["level"]);
			Assert.DoesNotContain(p["Player_Monster"], m => (int)m["id"] == 7);
		}
	}

	// A boosted Sprout (level 1, +5: 12 + 25% of 60) shows on its board the strength its battle unit gets, the boost counted once.
	[Fact]
	public void BoostedMonsterBoardShowsItsStrength()
	{
		using (GameRun run = CastleTests.SeededHome(p => ((JArray)p["Player_Monster"]).Add(new JObject { ["id"] = 7, ["player_id"] = 1, ["monster_id"] = 1,
			["level"] = 1, ["experience"] = 0, ["limit_break_count"] = 0, ["boost_count"] = 5, ["logical_delete_flag"] = false, ["score"] = 0 })))
		{
			Open(run, "Deck", "MonsterBoad_Root_0");
			ShopTests.TapIdle(run, "Sort get label");	// the newest first: the boosted Sprout (7)
			Assert.Equal(27, (int)PN_P_MonsterData.list.First(m => m.id == 7).dps);
			Assert.Matches("Power Num [^\n]*\"27\"\n *HP Label [^\n]*\n *HP Num [^\n]*\"270\"", run.Screen());
		}
	}

	// A material of rarity 4 or more asks first; "Cancel" fuses nothing.
	[Fact]
	public void RareMaterialAsksFirst()
	{
		using (GameRun run = CastleTests.SeededHome(p => ((JArray)p["Player_Monster"]).Add(new JObject { ["id"] = 7, ["player_id"] = 1, ["monster_id"] = 7,
			["level"] = 1, ["experience"] = 0, ["limit_break_count"] = 0, ["boost_count"] = 0, ["logical_delete_flag"] = false, ["score"] = 0 })))
		{
			Open(run, "Fusion", "MonsterBoad_Root_0");
			ShopTests.TapIdle(run, "Sort rarity");	// Thorn (rarity 4) first, then Droplet
			Assert.True(run.Host.Drag("MonsterBoad_Root_1/MonsterBoard Image", "DropField Base"));
			Assert.True(run.Host.Drag("MonsterBoad_Root_0/MonsterBoard Image", "DropField Deck0"));
			ShopTests.TapIdle(run, "btn_fusion");
			Assert.True(run.WaitFor("\"A rare monster is among the materials. Fuse anyway?\""), run.Screen());
			ShopTests.TapIdle(run, "Board/Button2");
			Assert.True(run.WaitFor("Sprite Thorn"), run.Screen());
			Assert.Contains(ShopTests.ServerPlayer(run)["Player_Monster"], m => (int)m["id"] == 7);
		}
	}
}
