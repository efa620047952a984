using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Option screen: volumes, notification switches, full download; transfer codes made there and taken over at Title.
public class OptionTests
{
	// Option from home, through the slide menu.
	static void OpenOption(GameRun run)
	{
		ShopTests.TapIdle(run, "MenuTab");
		ShopTests.TapIdle(run, "Option");
		Assert.True(run.WaitFor("DownLoad"), run.Screen());
		PlayerLoop.RunFrames(30);
	}

	static T Find<T>(string root, string name) where T : Component
	{
		return GameObject.Find(root).GetComponentsInChildren<T>().First(c => c.name == name);
	}

	[Fact]
	public void VolumeAndNotificationsOutliveARestart()
	{
		string dir;
		using (GameRun run = ShopTests.Home())
		{
			dir = run.DataDir;
			OpenOption(run);
			Assert.Contains("DebugMode : False", run.Screen());
			run.Tap("BGM");
			Assert.Equal(0.5f, PN_Player.bgmVolume);
			run.Tap("507 295");	// local notification OFF (the switches share one name: tapped at their points)
			run.Tap("507 227");	// server notification OFF
			run.Tap("Transfer");
			ShopTests.Settle(run, "Password Code Name");
			run.Tap("471 358");	// the issue half's password field (the take-over half's has the same name)
			run.Host.Type("secret12");
			Assert.Contains("Password Code Name [ZUITextField] (336,344 270x28) \"secret12\"", run.Screen());
			run.Tap("CloseButton");
			run.Tap("DownLoad");
			Assert.True(run.WaitFor("ProgressRatio"), run.Screen());
			Assert.True(run.WaitFor("DownLoad"), run.Screen());
			Assert.Equal(1, PlayerPrefs.GetInt("FullDownload_0"));
			ShopTests.TapIdle(run, "btn_close");
			Assert.True(run.WaitFor("MailButton"), run.Screen());
			Assert.False((bool)ShopTests.ServerPlayer(run)["push_receive"]);
			Assert.Contains("PlayerBgmVolume\t0.5", File.ReadAllText(Path.Combine(dir, "playerprefs.txt")));
		}
		PN_Player.bgmVolume = 1f;	// forgotten in memory: the restart reads it back from PlayerPrefs
		using (GameRun run = new GameRun(dir, "playerServer=PRODUCTION"))
		{
			Assert.True(run.WaitFor("MailButton"), run.Screen());
			Assert.Equal(0.5f, PN_Player.bgmVolume);
			OpenOption(run);
			Assert.Equal(0.4f, Host.FindActive("BGM").GetComponent<ZUIScrollBar>().state);	// volume 0.5: the knob travels 1 - 0.2 of the track
			// The switches in order (local ON, OFF, server ON, OFF); the chosen side is the disabled one.
			string[] chosen = Regex.Matches(run.Screen(), "PN_Button\\] \\([^)]*\\) button( disabled)?\\n *Label \\[ZUILabel\\] \\([^)]*\\) \"(ON|OFF)\"")
				.Cast<Match>().Where(m => m.Groups[1].Success).Select(m => m.Groups[2].Value).ToArray();
			Assert.Equal(new[] { "OFF", "OFF" }, chosen);
			Assert.DoesNotContain("DebugMode", run.Screen());
		}
	}

	[Fact]
	public void TransferCodeMovesTheAccountToANewDevice()
	{
		string code;
		using (GameRun run = ShopTests.Home())
		{
			OpenOption(run);
			run.Tap("Transfer");
			Assert.True(run.WaitFor("Transfer Window"), run.Screen());
			GameObject password = Find<ZUITextField>("Transfer Window", "Password Code Name").gameObject;
			foreach (string typed in new[] { "abc", "secret12" })
			{
				Assert.True(run.Host.Tap(password));
				run.Host.Type(typed);
				run.Tap("OK");
				Assert.True(run.WaitFor(typed == "abc" ? "The password needs 6 to 12 characters." : "The transfer password was saved."), run.Screen());
				run.Tap("Button1");
			}
			Assert.True(run.WaitFor("Transfer Show Window"), run.Screen());
			code = Find<ZUILabel>("Transfer Show Window", "Invite Code Name").text;
			Assert.Contains("\"secret12\"", run.Screen());
		}

		// A new device, a new data folder with nothing copied into it, on the same servers' folder (GameRun keeps
		// GAME_SERVER_DIR for a folder given to it).
		string dirB = GameRun.TempDir();
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dirB);
		GameRun.DismissNotices();
		PlayerPrefs.Save();
		using (GameRun run = new GameRun(dirB))
		{
			Assert.True(run.WaitFor("transferButton"), run.Screen());
			string guid = PlayerPrefs.GetString("SollevikMock.Guid");
			run.Tap("transferButton");
			Assert.True(run.WaitFor("Code input"), run.Screen());
			run.Tap("Invite Code Name");
			run.Host.Type(code);
			foreach (string typed in new[] { "secret13", "secret12" })
			{
				run.Tap("Password Code Name");
				run.Host.Type(typed);
				run.Tap("OK");
				Assert.True(run.WaitFor(typed == "secret13" ? "The code or password was not accepted." : "The data was transferred."), run.Screen());
				Assert.Equal(typed == "secret13" ? guid : "seed-user-1", PlayerPrefs.GetString("SollevikMock.Guid"));
				run.Tap("Button1");
			}
			// The reboot signs in as the account taken over; the terms are still to be agreed on this device.
			Assert.True(run.WaitFor("acquiesceButton"), run.Screen());
			run.Tap("Disable");
			run.Tap("acquiesceButton");
			Assert.True(run.WaitFor("Player Name [ZUILabel]"), run.Screen());
			Assert.Contains("\"Player\"", run.Screen());
			Assert.Equal(1, PN_Player.playerId);
		}
	}

	// Recovery counts and countdowns, the notifications' times: AP last used 60 s past a multiple of 128 s (a float
	// would round it away) shows the countdown from that second; a count that differs from the last one drops only
	// when its interval node lies past the elapsed seconds.
	[Fact]
	public void RecoveryTimesFromTheLastUse()
	{
		int max = PN_Player.playerLifeMax, server = PN_Player.serverPlayerLife, life = PN_Player.playerLife;
		float gain = PN_Player.playerLifeGainTime;
		var used = PN_Player.questEnergyLastUsedTime;
		try
		{
			int now = PN_CommonUtility.GetUnixTime(DateTime.Now), last = (now - 70) / 128 * 128 + 60;
			PN_Player.playerLifeMax = 5;
			PN_Player.serverPlayerLife = 0;
			PN_Player.playerLifeGainTime = 300;
			PN_Player.questEnergyLastUsedTime = last;
			PN_Player.RecoverLifeAndAura();
			string[] left = PN_Player.GetApRecoverIntevalTimeString().Split(':');
			Assert.InRange(int.Parse(left[0]) * 60 + int.Parse(left[1]), 300 - (now - last) - 2, 300 - (now - last));
		}
		finally
		{
			PN_Player.playerLifeMax = max;
			PN_Player.serverPlayerLife = server;
			PN_Player.playerLife = life;
			PN_Player.questEnergyLastUsedTime = used;
			PN_Player.playerLifeGainTime = gain;
		}
		DateTime start = new DateTime(2024, 5, 1, 12, 0, 0);
		Assert.Equal(3, PN_CommonUtility.GetCourseMinutePoint(start.AddSeconds(910), start, new DateTime().AddMinutes(5), 10, 1, 1));
	}
}
