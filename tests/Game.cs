using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

// The tests share the singletons and the engine's one scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Opens a screen as the example does, on a clean PlayerPrefs file holding the given key=value lines.
static class Game
{
	public static StringWriter output;

	public static void open(string screen, params string[] prefs)
	{
		string path = Path.GetTempFileName();
		File.WriteAllLines(path, prefs);
		Environment.SetEnvironmentVariable("PLAYER_PREFS", path);
		Console.SetOut(output = new StringWriter());
		ScreenHost.open(screen);
	}

	public static void run(params string[] commands)
	{
		foreach (string command in commands) ScreenHost.execute(command);
	}

	public static string text(string name) { return GameObject.Find(name).GetComponent<exSpriteFont>().text; }

	public static string[] texts(string prefix) { return Enumerable.Range(0, 10).Select(i => text(prefix + i)).ToArray(); }
}

// The leaderboard stand-in on a free loopback port, holding the given "name:score" players.
sealed class Leaderboard : IDisposable
{
	Process server;

	public Leaderboard(params string[] players)
	{
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		int port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		server = Process.Start(new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Scoreoid.dll") + "\" " + port) { RedirectStandardOutput = true });
		server.StandardOutput.ReadLine();
		Environment.SetEnvironmentVariable("WWW_HOST", "http://127.0.0.1:" + port);
		foreach (string player in players)
		{
			WWWForm form = new WWWForm();
			form.AddField("username", player.Split(':')[0]);
			form.AddField("score", player.Split(':')[1]);
			Assert.Contains("success", new WWW("https://www.scoreoid.com/api/createPlayer", form).text);
		}
	}

	public void Dispose() { server.Kill(); server.WaitForExit(); }
}
