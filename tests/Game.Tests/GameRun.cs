// Test helper: one run of the program from the host's start, with its own data folder and server port.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class GameRun : IDisposable
{
	public readonly string DataDir;
	public readonly string ServerDir;	// the servers' folder (GAME_SERVER_DIR): the game server's state, the SDK's records
	public readonly Host Host;
	readonly StringWriter mLog = new StringWriter();

	// A new device (fresh PlayerPrefs), or the folder of an earlier run to start again on it.
	public GameRun(string dataDir = null, params string[] sets) : this(dataDir, null, sets) { }

	// A scene made of the given scripts alone, as host --component builds it ("Type" or "Type=ObjectName").
	public static GameRun Components(params string[] components) { return new GameRun(null, components, null); }

	GameRun(string dataDir, string[] components, string[] sets)
	{
		DataDir = dataDir ?? NewDevice();
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
		if (dataDir == null) DismissNotices();
		ServerDir = Environment.GetEnvironmentVariable("GAME_SERVER_DIR");	// a restart keeps its servers' folder
		if (dataDir == null || Environment.GetEnvironmentVariable("GAME_SERVER_PORT") == null)	// and its server's address
		{
			int port = FreePort();
			Environment.SetEnvironmentVariable("GAME_SERVER_PORT", port.ToString());
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + port + "/");
		}
		PlayerLoop.Reset();
		PN_Network.ClearRequest();	// as in a new process: no request or error status left by an earlier run
		PN_P_CastleData.castleSpecificAbilityIdList.Clear();	// nor castle abilities, which the game only adds to
		PN_Player.Quest_Energy_Free_Period_Time = 0;	// nor the free-AP day of a player made earlier (kept once set)
		Host = new Host(mLog);
		Host.Start(sets, components);
	}

	// A device already signed in to the server's seeded player 1, with the terms agreed; of the server's
	// notices it shows only those given.
	public static GameRun ExistingPlayer(params int[] notices)
	{
		string dir = NewDevice();
		PlayerPrefs.SetString("SollevikMock.Guid", "seed-user-1");
		PlayerPrefs.SetInt("SollevikMock.Terms", 1);
		DismissNotices(notices);
		PlayerPrefs.Save();
		return new GameRun(dir);
	}

	// A new empty folder under the temporary folder.
	public static string TempDir()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	// A new device's data folder (GAME_DATA_DIR) on servers of its own (a new GAME_SERVER_DIR): no state shared with
	// earlier tests.
	static string NewDevice()
	{
		string dir = TempDir();
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
		Environment.SetEnvironmentVariable("GAME_SERVER_DIR", TempDir());
		return dir;
	}

	// The notices the server seeds (data/player.json "dialog", ids 1 to 7) count as dismissed for good
	// ("don't show again") on a new test device, except those shown.
	internal static void DismissNotices(params int[] shown)
	{
		for (int id = 1; id <= 7; id++)
			if (Array.IndexOf(shown, id) < 0) PlayerPrefs.SetInt("customDlg" + id, 1);
	}

	static int FreePort()
	{
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	public string Screen() { return Host.DescribeScreen(); }

	// Runs frames until the screen shows text (or the object is active), at most maxFrames.
	public bool WaitFor(string text, int maxFrames = 3000)
	{
		for (int i = 0; i < maxFrames; i += 10)
		{
			if (Screen().Contains(text)) return true;
			PlayerLoop.RunFrames(10);
		}
		return Screen().Contains(text);
	}

	public void Tap(string name) { Assert.True(Host.Tap(name), mLog.ToString()); }

	public void Dispose()
	{
		Host.Stop();
		PlayerLoop.Reset();
	}
}
