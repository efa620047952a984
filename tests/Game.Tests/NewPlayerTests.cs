using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// A new device's first run: terms, name, the tutorial (opening movie, scripted first battle, closing help), home.
public class NewPlayerTests
{
	// The players as the server stand-in keeps them.
	static JObject[] Players(GameRun run)
	{
		return JObject.Parse(File.ReadAllText(Path.Combine(run.ServerDir, "server_state.json")))["players"].Cast<JObject>().ToArray();
	}

	static JObject ServerPlayer(GameRun run, string name)
	{
		return Players(run).FirstOrDefault(p => (string)p["Player"]["name"] == name);
	}

	// Taps through the tutorial's pages until the text shows (a notice window over them closed first).
	static void TapPagesUntil(GameRun run, string text)
	{
		for (int i = 0; i < 60 && !run.Screen().Contains(text); i++)
		{
			if (Host.FindActive("Board/Button2") != null)
				run.Host.Tap("Board/Button2");
			else if (run.Screen().Contains("TutorialPanel"))
				run.Host.Tap("TutorialPanel");
			PlayerLoop.RunFrames(50);
		}
		Assert.True(run.WaitFor(text, 10), run.Screen());
	}

	[Fact]
	public void NewPlayerAgreesNamesPlaysTheTutorialAndComesBackHome()
	{
		string dir, guid;
		using (GameRun run = new GameRun())
		{
			dir = run.DataDir;
			Assert.True(run.WaitFor("acquiesceButton"), run.Screen());
			run.Tap("acquiesceButton");	// the box is not ticked
			Assert.True(run.WaitFor("Please tick the box to agree to the terms of use."), run.Screen());
			Assert.Equal(0, PlayerPrefs.GetInt("SollevikMock.Terms"));
			run.Tap("Button1");
			run.Tap("Disable");
			run.Tap("acquiesceButton");
			Assert.True(run.WaitFor("Invite Code Name"), run.Screen());
			Assert.Equal(1, PlayerPrefs.GetInt("SollevikMock.Terms"));
			PlayerLoop.RunFrames(60);

			// A blank name and one over 8 characters are refused on the device.
			foreach (string name in new[] { "   ", "Alexandra" })
			{
				run.Tap("Invite Code Name");
				run.Host.Type(name);
				run.Tap("OK");
				Assert.True(run.WaitFor(name == "   " ? "Please enter a name." : "A name needs 1 to 8 characters."), run.Screen());
				run.Tap("Button1");
			}
			Assert.Equal(5, Players(run).Length);	// the seeded ones only
			run.Tap("Invite Code Name");
			run.Host.Type("Alice");
			run.Tap("OK");

			// The opening movie, then the scripted first battle.
			Assert.True(run.WaitFor("Welcome! This is your first battle."), run.Screen());
			Assert.Equal("Movie-OP.mp4", PN_Work.flashName);
			JObject alice = ServerPlayer(run, "Alice");
			Assert.Equal(PlayerPrefs.GetString("SollevikMock.Guid"), (string)alice["Player"]["sollevik_user_id"]);
			Assert.Equal((int)alice["Player"]["id"], PN_Player.playerId);
			TapPagesUntil(run, "Tap a monster card below to send it out.");
			TapPagesUntil(run, "Sending monsters out costs flare soul.");
			TapPagesUntil(run, "Well fought! This is your home.");
			Assert.Equal(1, (int)ServerPlayer(run, "Alice")["tutorial_save_status"]);
			TapPagesUntil(run, "New monsters join you from the gacha.");
			TapPagesUntil(run, "MailButton");
			Assert.Equal(5, (int)ServerPlayer(run, "Alice")["tutorial_save_status"]);
			Assert.True(PN_TutorialManager.Instance.isTutorialFinished);
			guid = PlayerPrefs.GetString("SollevikMock.Guid");
		}

		// The next start on this device: same account, no terms or name, the saved player at home, the tutorial done.
		using (GameRun run = new GameRun(dir))
		{
			Assert.True(run.WaitFor("MailButton"), run.Screen());
			Assert.Contains("\"Alice\"", run.Screen());
			Assert.DoesNotContain("TutorialADVBoard", run.Screen());
			Assert.Equal(guid, PlayerPrefs.GetString("SollevikMock.Guid"));
			Assert.Equal((int)ServerPlayer(run, "Alice")["Player"]["id"], PN_Player.playerId);
			Assert.True(PN_TutorialManager.Instance.isTutorialFinished);
		}
	}
}
