using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// Campaign → quest 1 (two small waves) → the battle → its result → back to the Campaign (and quest 1's next mission); a battle restarted from the pause window, and one resumed; the fortress's skill; rules checked on the field.
public class BattleTests
{
	// Player 1 at home, with what opens over it at the start closed (login bonuses, notices: "Later").
	static GameRun Home(GameRun run)
	{
		Assert.True(run.WaitFor("LoginBonus Tap ["), run.Screen());
		for (int idle = 0; idle < 5; )
		{
			string s = run.Screen();
			if (s.Contains("LoginBonus Tap [")) run.Host.Tap("LoginBonus Tap");
			else if (s.Contains("Label2 [ZUILabel]")) run.Host.Tap("Board/Button2");
			else { idle++; PlayerLoop.RunFrames(100); continue; }
			idle = 0;
			PlayerLoop.RunFrames(30);
		}
		return run;
	}

	// Home → Campaign (closing its one-time "unlocked" notices) → stage 1 → quest 1 → Start; waits for the deck buttons.
	static void StartQuest1(GameRun run)
	{
		run.Tap("QuestButton");
		for (int i = 0; i < 60 && (Host.FindActive("Stage_0") == null || run.Screen().Contains("ErrorWindow [")); i++)
		{
			run.Host.Tap("Board/Button1");
			PlayerLoop.RunFrames(30);
		}
		Assert.True(Host.FindActive("Stage_0") != null, run.Screen());
		run.Tap("Stage_0/Stage Base/Stage Button");
		StartListedQuest1(run, 1);
	}

	// From the stage's quest list: quest 1, its detail showing the mission to play → Start; waits for the deck buttons.
	static void StartListedQuest1(GameRun run, int mission)
	{
		Assert.True(run.WaitFor("QuestPanel1Button"), run.Screen());
		PlayerLoop.RunFrames(100);	// the panels slide in
		run.Tap("QuestPanel1Button");
		Assert.True(run.WaitFor("start [PN_Button] ("), run.Screen());
		PlayerLoop.RunFrames(100);
		Assert.Contains("\"ミッション" + mission + "達成条件\"", run.Screen());
		run.Tap("start");
		Assert.True(run.WaitFor("Button_0 [ZUIButton] ("), run.Screen());
	}

	// Runs the battle (summoning from the whole deck, or not at all) until its result screen, then taps
	// through the result until the Campaign's quest list is back.
	static void Fight(GameRun run, bool summon)
	{
		for (int i = 0; i < 80 && Host.FindActive("ResultPlane") == null; i++)
		{
			for (int b = 0; summon && b < 4; b++) run.Host.Tap("Button_" + b);
			PlayerLoop.RunFrames(150);
		}
		Assert.NotNull(Host.FindActive("ResultPlane"));
		for (int i = 0; i < 100 && Host.FindActive("QuestPanel2Button") == null; i++)
		{
			if (Host.FindActive("ResultPhaseButton") != null) run.Host.Tap("ResultPhaseButton");
			PlayerLoop.RunFrames(100);
		}
		Assert.True(run.WaitFor("QuestPanel2Button"), run.Screen());
	}

	static JObject Server(GameRun run)
	{
		JObject root = JObject.Parse(File.ReadAllText(Path.Combine(run.ServerDir, "server_state.json")));
		return root["players"].Cast<JObject>().First(p => (int)p["Player"]["id"] == 1);
	}

	static JObject Quest(JObject player, int id)
	{
		return player["Player_Quest"].Cast<JObject>().FirstOrDefault(q => (int)q["quest_id"] == id);
	}

	// Area 1 cleared and area 2 (the last one) opened: the Campaign shows area 2's unlock in its area list, and the next
	// start opens the Campaign in area 2.
	[Fact]
	public void LastAreaIsUnlockedThenOpened()
	{
		string dir;
		using (GameRun run = CastleTests.SeededHome(p =>
		{
			p["Player_Area"][0]["clear_flag"] = true;
			JObject area = (JObject)p["Player_Area"].First.DeepClone();
			area["id"] = 2; area["area_id"] = 2;
			((JArray)p["Player_Area"]).Add(area);
			p["Player_Stage"][0]["clear_flag"] = true;
			for (int id = 2; id <= 3; id++)
			{
				JObject stage = (JObject)p["Player_Stage"].First.DeepClone();
				stage["id"] = id; stage["stage_id"] = id; stage["clear_flag"] = id == 2; stage["player_area_id"] = id == 2 ? 1 : 2;
				((JArray)p["Player_Stage"]).Add(stage);
			}
			p["Player_Quest"][0]["clear_count"] = 1;
			for (int id = 2; id <= 4; id++)
			{
				JObject quest = (JObject)p["Player_Quest"].First.DeepClone();
				quest["id"] = id; quest["quest_id"] = id; quest["clear_count"] = id < 4 ? 1 : 0;
				quest["player_stage_id"] = id == 2 ? 1 : id - 1; quest["quest_index"] = id == 2 ? 2 : 1;
				((JArray)p["Player_Quest"]).Add(quest);
			}
		}))
		{
			dir = run.DataDir;
			foreach (int f in System.Enum.GetValues(typeof(eUnlockFactorCategory)))
				PN_SaveManager.Instance.SetData<int>(eSaveType.UnlockInfomation, f, 1);
			run.Tap("QuestButton");
			for (int i = 0; i < 40 && PlayerPrefs.GetInt("UNLOCK_AREA_ANIM_ID_KEY") != 2; i++)
				PlayerLoop.RunFrames(30);
			Assert.Equal(2, PlayerPrefs.GetInt("UNLOCK_AREA_ANIM_ID_KEY"));
		}
		using (GameRun run = new GameRun(dir))
		{
			Assert.True(run.WaitFor("MailButton"), run.Screen());
			ShopTests.TapIdle(run, "QuestButton");
			Assert.True(run.WaitFor("Area Name [ZUILabel] ("), run.Screen());
			Assert.Matches("Area Name [^\n]*\"Rocky Hills\"", run.Screen());
		}
	}

	[Fact]
	public void QuestWonOpensTheNextQuest()
	{
		using (GameRun run = Home(GameRun.ExistingPlayer()))
		{
			int gold = (int)Server(run)["Player"]["game_money"];
			StartQuest1(run);
			Fight(run, true);

			JObject p = Server(run);
			Assert.Equal(1, (int)Quest(p, 1)["clear_count"]);
			Assert.NotNull(Quest(p, 2));
			Assert.True((int)p["Player"]["game_money"] >= gold + 300 + 500);	// both waves' gold and the first-clear reward
			Assert.True(run.WaitFor("txt_txt_new_ssa"), run.Screen());	// quest 2 unlocks, marked new
			string s = run.Screen();
			Assert.Contains("txt_txt_clear_ssa", s);
			Assert.DoesNotContain("Lock [", s.Substring(s.IndexOf("Quest Panel2")));
			Assert.Contains("\"" + ((int)p["Player"]["game_money"]).ToString("#,0", CultureInfo.InvariantCulture).Replace(",", " ") + "\"", s);
			// Each of the team got the waves' 60 exp, as the result screen counted it: the levels home and deck show.
			int[] team = { 1, 2, 3, 4 }, levels = { 4, 3, 2, 2 };
			Assert.Equal(levels, team.Select(id => (int)p["Player_Monster"].First(m => (int)m["id"] == id)["level"]));
			Assert.Equal(levels, team.Select(id => PN_P_MonsterData.hash[id].level));

			// Quest 1 again: its next mission, played and cleared.
			StartListedQuest1(run, 2);
			Fight(run, true);
			Assert.Contains(Server(run)["Player_Mission"], m => (int)m["mission_id"] == 5);
		}
	}

	[Fact]
	public void RestartedBattleIsWonAsItsOwnPlay()
	{
		using (GameRun run = Home(GameRun.ExistingPlayer()))
		{
			StartQuest1(run);
			PlayerLoop.RunFrames(300);
			run.Tap("Pause");
			Assert.True(run.WaitFor("Init Button ["), run.Screen());
			run.Tap("Init Button");
			Assert.True(run.WaitFor("Button_0 [ZUIButton] ("), run.Screen());
			Fight(run, true);
			Assert.Equal(1, (int)Quest(Server(run), 1)["clear_count"]);
		}
	}

	[Fact]
	public void QuestLostWhenTheFortressFalls()
	{
		using (GameRun run = Home(GameRun.ExistingPlayer()))
		{
			StartQuest1(run);
			Fight(run, false);	// the continue offer runs out unused

			JObject p = Server(run);
			Assert.Equal(1, (int)Quest(p, 1)["play_count"]);
			Assert.Equal(0, (int)Quest(p, 1)["clear_count"]);
			Assert.Null(Quest(p, 2));
			string s = run.Screen();
			Assert.Contains("Lock [", s.Substring(s.IndexOf("Quest Panel2")));
		}
	}

	[Fact]
	public void QuestGivenUpInTheSecondWaveKeepsTheFirstWavesGold()
	{
		using (GameRun run = Home(GameRun.ExistingPlayer()))
		{
			StartQuest1(run);
			PN_Battle battle = PN_Battle.GetInstance();
			for (int i = 0; i < 80 && battle.mWaveNumber == 0; i++)
			{
				for (int b = 0; b < 4; b++) run.Host.Tap("Button_" + b);
				PlayerLoop.RunFrames(30);
			}
			Assert.Equal(1, battle.mWaveNumber);
			for (int i = 0; i < 100 && !run.Screen().Contains("Sarender Btn ["); i++)
			{
				run.Host.Tap("Pause");
				PlayerLoop.RunFrames(10);
			}
			ShopTests.TapIdle(run, "Sarender Btn");
			Fight(run, false);

			Assert.Equal(0, (int)Quest(Server(run), 1)["clear_count"]);
			// One wave cleared: its gold (100, data/master/master_wave.csv) is given for the lost quest.
			Assert.Equal(100, battle.netTDEndData.wave_clear_resources.Where(r => r.resource_type == 3).Sum(r => r.resource_value));
		}
	}

	[Fact]
	public void FortressSkillEffectEndsWithItsAnimation()
	{
		using (GameRun run = Home(GameRun.ExistingPlayer()))
		{
			StartQuest1(run);
			Assert.True(run.WaitFor("BombMaxButton [ZUIButton] ("), run.Screen());	// the skill charged
			PlayerLoop.RunFrames(60);
			run.Tap("BombMaxButton");
			Assert.True(run.WaitFor("mParticleRoot ["), run.Screen());	// the stone fort's fan blows
			for (int i = 0; i < 30 && run.Screen().Contains("mParticleRoot ["); i++) PlayerLoop.RunFrames(10);
			Assert.DoesNotContain("Ballet [", run.Screen());
		}
	}

	// On quest 1's field: the fortress's longest target within its scaled range; soul from a kill keeps a castle's
	// raised cap; a belly drum on a deck slot past the wave's status rows (attack 200%, speed 50%: power ×4);
	// hypnosis passing over a boss that stands nearest.
	[Fact]
	public void BattleRulesOnTheField()
	{
		using (GameRun run = Home(GameRun.ExistingPlayer()))
		{
			StartQuest1(run);
			PN_Battle battle = PN_Battle.GetInstance();
			PN_UnitMonster[] near = null;
			for (int i = 0; i < 300 && (battle.ownFortress == null || (near = battle.ownFortress.GetAnyTargets(battle.mUnitList, 1f, 100)) == null); i++)
				PlayerLoop.RunFrames(5);
			Assert.NotNull(near);
			Assert.Contains(battle.ownFortress.GetLongestTarget(battle.mUnitList, 1f), near);

			PN_BattlePlayer own = battle.ownPlayer;
			battle.specialAbilityFactor.maxFlareSoulUp = 2f;
			own.flareSoul = own.maxFlareSoul;
			own.GainFlareSoul(1f);
			Assert.Equal(own.maxFlareSoul, own.flareSoul);

			FieldInfo power = typeof(PN_UnitMonster).GetField("power", BindingFlags.NonPublic | BindingFlags.Instance);
			float before = (float)power.GetValue(near[0]);
			near[0].ReceiveBellyDorum(1f, 1f, 99);
			Assert.Equal(before * 4, (float)power.GetValue(near[0]), 2);

			for (int i = 0; i < 300 && battle.mUnitList.OfType<PN_UnitMonster>().Where(u => u.isEnemy).Select(u => u.monster.masterId).Distinct().Count() < 2; i++)
				PlayerLoop.RunFrames(5);
			PN_UnitMonster boss = (PN_UnitMonster)battle.GetNearestUnit(true);
			PN_M_MonsterData master = boss.monster.master;
			master.boss_flg = 1;
			try
			{
				battle.balletMan.CreateFortressBallet(battle, battle.GetCharacterLayer(), battle.ownFortress, ballet.balletKind.__Hypnogenesis);
				PlayerLoop.RunFrames(90);
				Assert.True(boss.isEnemy);
				Assert.Contains(battle.mUnitList.OfType<PN_UnitMonster>(), u => u.isBrainWashing);
			}
			finally { master.boss_flg = 0; }
		}
	}

	[Fact]
	public void InterruptedBattleResumesAtTheNextStart()
	{
		string dir;
		int resultId;
		const string name = "Friend, A: 1|2";	// the first helper's name, with the characters the resume data splits on
		using (GameRun run = CastleTests.SeededHome(p => p.Parent.Cast<JObject>().First(o => (int)o["Player"]["id"] == 2)["Player"]["name"] = name))
		{
			dir = run.DataDir;
			StartQuest1(run);
			PlayerLoop.RunFrames(300);
			Assert.True(PlayerPrefs.HasKey("BATTLE_RESUME"));
			resultId = (int)Server(run)["quest_result"]["id"];
		}	// the program ends mid-battle

		using (GameRun run = new GameRun(dir))
		{
			Assert.True(run.WaitFor("A battle was interrupted. Resume it?"), run.Screen());
			ShopTests.TapIdle(run, "Board/Button1");
			Assert.True(run.WaitFor("Button_0 [ZUIButton] ("), run.Screen());
			Assert.Equal(resultId, (int)Server(run)["quest_result"]["id"]);	// the same play, not a new start
			Assert.Contains(name, PN_Battle.GetInstance().resumeData.helpHistoryUserName);
			Fight(run, true);
			Assert.Equal(1, (int)Quest(Server(run), 1)["clear_count"]);
			Assert.False(PlayerPrefs.HasKey("BATTLE_RESUME"));
		}
	}
}
