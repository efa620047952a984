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
	public readonly Host Host;
	readonly StringWriter mLog = new StringWriter();

	// A new device (fresh PlayerPrefs), or the folder of an earlier run to start again on it.
	public GameRun(string dataDir = null, params string[] sets)
	{
		DataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(DataDir);
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
		int port = FreePort();
		Environment.SetEnvironmentVariable("GAME_SERVER_PORT", port.ToString());
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + port + "/");
		PlayerLoop.Reset();
		Host = new Host(mLog);
		Host.Start(sets, null);
	}

	// A device already signed in to the server's seeded player 1, with the terms agreed.
	public static GameRun ExistingPlayer()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
		PlayerPrefs.SetString("SollevikMock.Guid", "seed-user-1");
		PlayerPrefs.SetInt("SollevikMock.Terms", 1);
		PlayerPrefs.Save();
		return new GameRun(dir);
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
