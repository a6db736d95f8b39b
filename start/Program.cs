// The start: does the host's part that Unity does for the game (loads a scene, runs frames, reads the player's input).
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		Game.Setup(Environment.GetEnvironmentVariable("CLAWGAME_SERVER"),
			Environment.GetEnvironmentVariable("CLAWGAME_DATA"),
			Environment.GetEnvironmentVariable("CLAWGAME_DEVICE"));
		Console.WriteLine("[start] server " + RPC.API_URL + ", data " + Application.persistentDataPath);
		Host.LoadScene(args.Length > 0 ? args[0] : "Main2");
		Host.RunConsole(Console.In, Console.Out);
		Game.Stop();
		// the player's process ends, and the threads the game started with it (the PK socket's, when it quits in a scene without its Client)
		Environment.Exit(0);
		return 0;
	}
}

/// <summary>Settings and the server stand-in, shared by the start and the tests.</summary>
public static class Game
{
	public static GameServer.Server Server;

	/// <param name="serverUrl">an already running server stand-in (http://127.0.0.1:PORT/), or null to start one here</param>
	/// <param name="dataPath">Application.persistentDataPath (PlayerPrefs, caches), or null for the default</param>
	/// <param name="deviceSettings">the device settings file, or null for the default</param>
	public static void Setup(string serverUrl, string dataPath, string deviceSettings)
	{
		// the game downloads images and asset packages with blocking calls on the thread pool (ImageCache, AssetManager),
		// as Mono's pool allowed; a pool that grows slowly would hold up its other requests, and the server's, for seconds
		System.Threading.ThreadPool.SetMinThreads(64, 64);
		if (string.IsNullOrEmpty(serverUrl)) {
			Server = new GameServer.Server();
			Server.Start();
			serverUrl = Server.BaseUrl;
		}
		if (!serverUrl.EndsWith("/")) {
			serverUrl += "/";
		}
		RPC.API_URL = serverUrl + "api/";
		Constants.SERVER_URL = serverUrl;
		LocationUtil.GEO_URL = serverUrl + "maps/geo?";
		if (!string.IsNullOrEmpty(dataPath)) {
			Application.persistentDataPath = dataPath;
		}
		if (!string.IsNullOrEmpty(deviceSettings)) {
			Host.DeviceSettingsPath = deviceSettings;
		}
		Host.GameAssembly = typeof(ScenesBase).Assembly;
		Scenes.Register();
	}

	public static void Stop()
	{
		if (Server != null) {
			Server.Stop();
			Server = null;
		}
	}
}
