using System;
using System.IO;
using UnityEngine;
using Xunit;

public class BootTests
{
	// An existing player boots Logo → GameStart → Download → Title → MyFarm with the server's data;
	// a second start on the same data keeps the master data it has (version unchanged).
	[Fact]
	public void ExistingPlayerReachesHomeAndKeepsItsMasterData()
	{
		string dir;
		DateTime saved;
		using (GameRun run = CastleTests.ToHome(GameRun.ExistingPlayer()))
		{
			Assert.Contains("Player Name [ZUILabel]", run.Screen());
			Assert.Contains("\"Player\"", run.Screen());
			Assert.Contains("MoneyNumber [ZUILabel]", run.Screen());
			Assert.Equal(run.Host.Server.BaseUrl + "master/master.zip", PlayerPrefs.GetString("MASTER_DATA_URL"));
			dir = run.DataDir;
			saved = File.GetLastWriteTimeUtc(Path.Combine(dir, "master.zip"));
		}
		using (GameRun again = new GameRun(dir))
		{
			Assert.True(again.WaitFor("Player Name [ZUILabel]"), again.Screen());
			Assert.Equal(saved, File.GetLastWriteTimeUtc(Path.Combine(dir, "master.zip")));
		}
	}

	// An endpoint the server does not serve answers a non-zero status; the game shows Master_Error's
	// fallback row (9999) with its text and buttons.
	[Fact]
	public void UnservedEndpointShowsTheErrorWindow()
	{
		using (GameRun run = CastleTests.ToHome(GameRun.ExistingPlayer()))
		{
			new PN_NetItemAPI().All();
			PN_SceneManager.GetInstance().StartCoroutine(PN_Network.IE_ConnectNetwork());
			Assert.True(run.WaitFor("\"The server could not do that.\""), run.Screen());
			Assert.Contains("\"Continue\"", run.Screen());
			Assert.Contains("\"Title\"", run.Screen());
		}
	}
}
