using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Developer scenes (inspector scene + directJump), ZUI samples, demos and debug components (host --component).
public class DeveloperScenesTests
{
	// A developer starts these in a fresh session: no tutorial master data left by an earlier run in this process.
	public DeveloperScenesTests() { PN_M_TutorialData.hash = null; }

	// Runs the body with the engine's log (standard error) caught, and fails on any exception the player loop logged.
	static void NoException(Action body)
	{
		TextWriter old = Console.Error;
		StringWriter log = new StringWriter();
		Console.SetError(log);
		try { body(); }
		finally { Console.SetError(old); }
		Assert.False(log.ToString().Contains("[engine] Exception"), log.ToString());
	}

	[Theory]
	[InlineData("TestWelvorio", "PN_Scene_8300_TestWelvorio", "\"セレクトモード\"")]
	[InlineData("Experiment", "PN_Scene_9408_Fortress", "Button [ZUIButton]")]
	[InlineData("Inherit", "PN_Scene_9500_Inherit", "\"AuthorizeWithDevice\"")]
	[InlineData("Template", "PN_Scene_9800_Template", "Button L [PN_Button]")]
	[InlineData("OverlayTemplate", "PN_Scene_9900_OverlayTemplate", "\"オーバーレイテンプレートスクリーン\"")]
	[InlineData("Viewer", "PN_Scene_9200_Select", "PlayScreen2D [ZUIScreen]")]
	public void DeveloperSceneOpens(string scene, string page, string view)
	{
		NoException(() =>
		{
			using (GameRun run = new GameRun(null, "scene=" + scene, "directJump=true"))
			{
				PlayerLoop.RunFrames(10);
				Assert.True(run.WaitFor(view, 60), run.Screen());
				Assert.NotNull(UnityEngine.Object.FindObjectOfType(typeof(PN_SceneManager).Assembly.GetType(page)));
			}
		});
	}

	[Theory]
	[InlineData("Sample_Arc", "Arc [ZUIArc]")]
	[InlineData("Sample_Click", "Button [ZUIButton]")]
	[InlineData("Sample_ColorAnimation", "Image [ZUIImage]")]
	[InlineData("Sample_ColorTransition", "Image [ZUIImage]")]
	[InlineData("Sample_DragAndDrop", "DropBox [ZUIImage]")]
	[InlineData("Sample_DynamicFont", "\"あ.い,う_え'お\"")]
	[InlineData("Sample_Click,Sample_GUI_Button", "\"ボタン\"")]	// decorates the scene's "Button"
	[InlineData("Sample_GridEffect", "GridEffect [ZUIGridEffect]")]
	[InlineData("Sample_ImagePadding", "Image [ZUIImage]")]
	[InlineData("Sample_JSON", null)]
	[InlineData("Sample_Label", "TextView [ZUITextField]")]
	[InlineData("Sample_Line", "Line [ZUILine]")]
	[InlineData("Sample_Mesh", "Mesh [ZUIMesh]")]
	[InlineData("Sample_Motion", "Image [ZUIImage]")]
	[InlineData("Sample_Number", "PlayScreen2D [ZUIScreen]")]
	[InlineData("Sample_Particle", "Particle [ZUIParticle]")]
	[InlineData("Sample_Pinch", "Circle [ZUICircle]")]
	[InlineData("Sample_Screen", "Number [ZUINumber]")]
	[InlineData("Sample_ScrollView", "Button-00 [ZUIButton]")]
	[InlineData("Sample_TextField", "Text Field [ZUITextField]")]
	[InlineData("Sample_TransitionCurve", "Image [ZUIImage]")]
	[InlineData("Demo_SceneManager,ZUIScreen=Screen2D,Demo_SceneController_00", "Screen2D [ZUIScreen]")]
	[InlineData("Demo_SceneManager,ZUIScreen=Screen2D,Demo_SceneController_01", "Screen2D [ZUIScreen]")]
	[InlineData("PN_BattleDebugger,PN_GameDbObserver,PN_GameObserver,Keyboard,PN_ClipboardMan,PN_SuspendManager,ChekMusicPlayer", null)]
	public void ComponentRuns(string components, string view)
	{
		NoException(() =>
		{
			using (GameRun run = GameRun.Components(components.Split(',')))
			{
				PlayerLoop.RunFrames(10);
				if (view != null) Assert.Contains(view, run.Screen());
			}
		});
	}

	// The 8300 menu opens a page and comes back; the drum-roll number counts up past 100 (a new digit rolls in).
	[Fact]
	public void TestWelvorioPageGoesBackAndDrumRollCounts()
	{
		NoException(() =>
		{
			using (GameRun run = new GameRun(null, "scene=TestWelvorio", "directJump=true"))
			{
				PlayerLoop.RunFrames(120);	// the fade in
				run.Tap("DragButton");
				Assert.True(run.WaitFor("dropview [ZUIImage]", 300), run.Screen());
				PlayerLoop.RunFrames(120);
				run.Tap("backScene");
				Assert.True(run.WaitFor("\"セレクトモード\"", 300), run.Screen());
				PlayerLoop.RunFrames(120);
				run.Tap("DrumNumUpButton");
				PlayerLoop.RunFrames(900);
				// The digits in place (the rolled-out ones lie a digit's height off), left to right.
				Assert.Equal("108", string.Concat(GameObject.Find("DNumberScreen").GetComponentsInChildren<ZUIImage>()
					.Where(i => i.location.y == 0f).OrderBy(i => i.location.x).Select(i => i.sourceName)));
			}
		});
	}

	// Template: a tap asks "scene change?"; yes fades out and switches to MyFarm.
	[Fact]
	public void TemplateChangesSceneOnYes()
	{
		using (GameRun run = new GameRun(null, "scene=Template", "directJump=true"))
		{
			Assert.True(run.WaitFor("Button L", 60), run.Screen());
			run.Tap("Root");
			Assert.True(run.WaitFor("\"シーンを遷移しますか？\"", 60), run.Screen());
			run.Tap("AlertWindowFrame/0");
			Assert.True(run.WaitFor("BaseRoot", 300), run.Screen());
			Assert.NotNull(UnityEngine.Object.FindObjectOfType(typeof(PN_Scene_0100_MyFarm)));
		}
	}

	// Effects on placed views, on the particle sample's screen: a particle object made (from a texture or a
	// prefab) sits at its view; the treasure effect flies to its counter icon (the third is the second's child);
	// the ticket's and the lapis counter's falling numbers have their atlas.
	[Fact]
	public void EffectsSitAtTheirViews()
	{
		using (GameRun run = GameRun.Components("Sample_Particle"))
		{
			PlayerLoop.RunFrames(2);
			ZUIParticle p = GameObject.Find("Particle").GetComponent<ZUIParticle>();
			p.MakeParticleObject(new Texture2D());
			Assert.True(Vector3.Distance(p.transform.position, p.system.transform.position) < 0.01f);
			p.SetParticleObject(Resources.Load("Effect/FortressSmoke/smoke3/smoke3", typeof(GameObject)) as GameObject);
			Assert.True(Vector3.Distance(p.transform.position, p.system.transform.position) < 0.01f);

			ZUIView screen = GameObject.Find("PlayScreen2D").GetComponent<ZUIView>();
			PN_Battle battle = new PN_Battle();
			battle.mRoot = screen;
			battle.uiScale = 1f;
			PN_UI_Treasure treasure = new PN_UI_Treasure();
			treasure.Create(battle, screen);
			treasure.AddEffect(0f, 0f, 1f, 2);
			Vector2 end = screen.transform.GetChild(screen.transform.childCount - 1).GetComponent<ZUIView>().transition.Get("Location").location.end;
			Rect icon = GameObject.Find("TreasureIcon2").GetComponent<ZUIView>().GetAbsoluteArea();
			Assert.True(Vector2.Distance(end, new Vector2(icon.x, icon.y)) < 0.01f, end + " " + icon);

			if (PN_P_ItemData.list == null) PN_P_ItemData.list = new System.Collections.Generic.List<PN_P_ItemData>();
			PN_UI_Ticket ticket = new PN_UI_Ticket();
			ticket.Create(screen, 0f, null);
			ticket.SetTicket(PN_Player.gachaTicketNum + 1);
			ticket.UpdateTicket();
			Assert.NotNull(GameObject.Find("DelTicketNumber").GetComponent<ZUINumber>().atlas);
			new GameObject("Tutorial").AddComponent<PN_TutorialManager>();	// as the boot scene holds it: the lapis counter asks it
			PN_UI_Lapis lapis = new PN_UI_Lapis();
			lapis.Create(screen, 0f, null);
			lapis.SetLapis(PN_Player.playerOrb + 1);
			lapis.UpdateLapis();
			Assert.NotNull(GameObject.Find("DelLapisNumber").GetComponent<ZUINumber>().atlas);
		}
	}

	// Attached while running (host command "component"), it removes the saved battle snapshot.
	[Fact]
	public void DeleteResumeDataRemovesTheBattleSnapshot()
	{
		using (GameRun run = GameRun.Components("Sample_JSON"))
		{
			PlayerPrefs.SetString("BATTLE_RESUME", "snapshot");
			run.Host.Execute("component PN_DeleteResumeData");
			Assert.False(PlayerPrefs.HasKey("BATTLE_RESUME"));
		}
	}
}
