using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// Clearing an area whose download tag (master_area "download_tag") is not fetched yet goes through DownloadWithTag.
public class TagDownloadTests
{
	[Fact]
	public void AreaClearFetchesItsTagThenGoesOn()
	{
		using (GameRun run = CastleTests.SeededHome(p =>
		{
			// Only quest 1 is left of area 1 (quest 2 and stage 2 already cleared).
			JObject quest = (JObject)p["Player_Quest"].First.DeepClone();
			quest["id"] = 102; quest["quest_id"] = 2; quest["quest_index"] = 2; quest["clear_count"] = 1;
			((JArray)p["Player_Quest"]).Add(quest);
			JObject stage = (JObject)p["Player_Stage"].First.DeepClone();
			stage["id"] = 102; stage["stage_id"] = 2; stage["clear_flag"] = true;
			((JArray)p["Player_Stage"]).Add(stage);
		}))
		{
			// The unlock notices this state brings count as seen (two at once would stack over the Campaign).
			foreach (int f in System.Enum.GetValues(typeof(eUnlockFactorCategory)))
				PN_SaveManager.Instance.SetData<int>(eSaveType.UnlockInfomation, f, 1);
			run.Tap("QuestButton");
			for (int i = 0; i < 40 && Host.FindActive("QuestPanel1Button") == null; i++)
			{
				run.Host.Tap("Stage_0/Stage Base/Stage Button");	// once the cleared-stage path has played
				PlayerLoop.RunFrames(100);
			}
			PlayerLoop.RunFrames(100);
			run.Tap("QuestPanel1Button");
			Assert.True(run.WaitFor("start [PN_Button] ("), run.Screen());
			PlayerLoop.RunFrames(100);
			run.Tap("start");
			Assert.True(run.WaitFor("Button_0 [ZUIButton] ("), run.Screen());
			bool tagScene = false;
			for (int i = 0; i < 150 && !tagScene; i++)
			{
				for (int b = 0; b < 4; b++) run.Host.Tap("Button_" + b);
				if (Host.FindActive("ResultPhaseButton") != null) run.Host.Tap("ResultPhaseButton");
				for (int f = 0; f < 10; f++)
				{
					PlayerLoop.RunFrames(5);
					tagScene |= Object.FindObjectOfType<PN_Scene_9100_DownloadWithTag>() != null;
				}
			}
			Assert.True(tagScene, run.Screen());
			Assert.True(run.WaitFor("Checking area data", 100), run.Screen());	// the local label list's text, not its key
			Assert.True(run.WaitFor("txt_txt_clear_ssa"), run.Screen());	// on to the Campaign's area, its stages cleared
			Assert.True((bool)ShopTests.ServerPlayer(run)["Player_Area"].First(a => (int)a["area_id"] == 1)["clear_flag"]);
		}
	}
}
