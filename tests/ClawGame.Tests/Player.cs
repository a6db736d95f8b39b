// Test helper: one run of the program as a person starts it, in its own load context (so the game's statics start
// fresh, as in a new process), against a server stand-in the test holds, with its own data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Linq;
using System.Runtime.Loader;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public sealed class Player : IDisposable
{
	static readonly HashSet<string> Own = new HashSet<string> { "ClawGame", "UnityEngine", "Plugins", "Json", "Thrift", "start" };

	class Context : AssemblyLoadContext
	{
		protected override Assembly Load(AssemblyName name)
		{
			string path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
			return Own.Contains(name.Name) ? LoadFromAssemblyPath(path) : null;
		}
	}

	readonly Func<string, string> execute;
	readonly AssemblyLoadContext context = new Context();
	public readonly string DataPath;

	public Player(GameServer.Server server, string scene = "Main2", string dataPath = null, string device = null)
		: this(server.BaseUrl, scene, dataPath, device)
	{
	}

	/// <summary>A run against the server at that URL (for a server that is not there, or not the stand-in).</summary>
	public Player(string serverUrl, string scene = "Main2", string dataPath = null, string device = null)
	{
		DataPath = dataPath ?? Directory.CreateTempSubdirectory("clawgame-").FullName;
		Assembly start = context.LoadFromAssemblyName(new AssemblyName("start"));
		start.GetType("Game").GetMethod("Setup").Invoke(null, new object[] { serverUrl, DataPath, device });
		Type host = context.LoadFromAssemblyName(new AssemblyName("UnityEngine")).GetType("UnityEngine.Host");
		execute = (Func<string, string>)host.GetMethod("Execute").CreateDelegate(typeof(Func<string, string>));
		host.GetMethod("LoadScene").Invoke(null, new object[] { scene });
		Do("wait 0.5");
	}

	/// <summary>The default device settings file with some settings changed (name, value, name, value...; null: none).</summary>
	public static string Device(params object[] changes)
	{
		JsonNode d = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "device.json")));
		for (int i = 0; i < changes.Length; i += 2) {
			d[(string)changes[i]] = JsonValue.Create(changes[i + 1]);
		}
		string path = Path.Combine(Directory.CreateTempSubdirectory("clawgame-device-").FullName, "device.json");
		File.WriteAllText(path, d.ToJsonString());
		return path;
	}

	/// <summary>A static field of the game's set, where the game keeps a setting of its own (a client-side interval).</summary>
	public void Set(string type, string field, object value)
	{
		context.Assemblies.Select(a => a.GetType(type)).First(t => t != null).GetField(field).SetValue(null, value);
	}

	/// <summary>One console command; returns what it printed.</summary>
	public string Do(string command)
	{
		return execute(command);
	}

	public void Dispose()
	{
		Do("quit");
	}
}

/// <summary>Reading what the console printed, and the steps the tests share.</summary>
public static class Screen
{
	/// <summary>Several console commands; what they printed.</summary>
	public static string Do(Player p, params string[] commands)
	{
		StringBuilder sb = new StringBuilder();
		foreach (string c in commands) {
			sb.Append(p.Do(c)).Append('\n');
		}
		return sb.ToString();
	}

	/// <summary>The object's line and its children's lines in a dump (the first object so named).</summary>
	public static string Block(string dump, string name)
	{
		string[] lines = dump.Split('\n');
		for (int i = 0; i < lines.Length; i++) {
			Match m = Regex.Match(lines[i], "^( *)" + Regex.Escape(name) + "( \\[|\\r?$)");
			if (!m.Success) {
				continue;
			}
			int indent = m.Groups[1].Length;
			StringBuilder sb = new StringBuilder(lines[i]).Append('\n');
			for (int k = i + 1; k < lines.Length && lines[k].Length - lines[k].TrimStart().Length > indent; k++) {
				sb.Append(lines[k]).Append('\n');
			}
			return sb.ToString();
		}
		return "";
	}

	/// <summary>The text of the first label so named.</summary>
	public static string Text(string dump, string name)
	{
		Match m = Regex.Match(dump, "^ *" + Regex.Escape(name) + @" \[[^\]]*\][^\n]* text=""([^""]*)""", RegexOptions.Multiline);
		return m.Success ? m.Groups[1].Value : null;
	}

	/// <summary>Whether an object so named is active in a dump.</summary>
	public static bool Shows(string dump, string name)
	{
		return Regex.IsMatch(dump, "^ *" + Regex.Escape(name) + @"( \[|\r?$)", RegexOptions.Multiline);
	}

	/// <summary>The sprite name of the first object so named.</summary>
	public static string Sprite(string dump, string name)
	{
		Match m = Regex.Match(dump, "^ *" + Regex.Escape(name) + @" \[[^\]]*\][^\n]* sprite=(\S+)", RegexOptions.Multiline);
		return m.Success ? m.Groups[1].Value : null;
	}

	/// <summary>The texts of the labels so named, in order.</summary>
	public static string[] Labels(string dump, string name)
	{
		return Regex.Matches(dump, "^ *" + Regex.Escape(name) + @" \[[^\]]*\][^\n]* text=""([^""]*)""", RegexOptions.Multiline).Select(m => m.Groups[1].Value).ToArray();
	}

	/// <summary>The texts of the toasts shown, oldest first.</summary>
	public static string[] Toasts(string dump)
	{
		return Labels(dump, "mGOLblToast");
	}

	/// <summary>The newest toast's text.</summary>
	public static string Toast(string dump)
	{
		return Toasts(dump).LastOrDefault();
	}

	/// <summary>The toys lying in the machine (root objects from the toys' asset bundles).</summary>
	public static string[] Toys(string dump)
	{
		return Regex.Matches(dump, @"^(toy\d+\(Clone\)) \[", RegexOptions.Multiline).Select(m => m.Groups[1].Value).ToArray();
	}

	/// <summary>The newer UI's Start button: the device's account signs in; a player past the start guide lands on the main page, a new one on the guide.</summary>
	public static void PressStart(Player p)
	{
		p.Do("send StartPage onBtnStart");
		p.Do("wait 2.5");
	}

	/// <summary>The start page's way on to the main page (where a new player's start guide leads).</summary>
	public static void EnterMainPage(Player p)
	{
		p.Do("send StartPage enterMainPage");
		p.Do("wait 0.5");
	}

	/// <summary>The older UI's "my toys" (its top bar's button), on the tab of MyToyAndAward's method (loadGoldToy, loadAward) when one is named.</summary>
	public static void MyToys(Player p, string tab = null)
	{
		p.Do("send ScenesMain onBtnMyToyClick");
		p.Do("wait 0.7");
		if (tab != null) {
			p.Do("send MyToyAndAward(Clone) " + tab);
			p.Do("wait 0.5");
		}
	}
}

/// <summary>Reading the server stand-in's state: shared by the tests.</summary>
public static class ServerState
{
	/// <summary>A value read under the state's lock.</summary>
	public static T Read<T>(this GameServer.Server server, Func<T> f)
	{
		lock (server.State) {
			return f();
		}
	}
}
