// Test helper: one run of the program as a person starts it, in its own load context (so the game's statics start
// fresh, as in a new process), against a server stand-in the test holds, with its own data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using System.Text;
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
	public readonly string DataPath;

	public Player(GameServer.Server server, string scene = "Main2", string dataPath = null, string device = null)
		: this(server.BaseUrl, scene, dataPath, device)
	{
	}

	/// <summary>A run against the server at that URL (for a server that is not there, or not the stand-in).</summary>
	public Player(string serverUrl, string scene = "Main2", string dataPath = null, string device = null)
	{
		DataPath = dataPath ?? Directory.CreateTempSubdirectory("clawgame-").FullName;
		Context context = new Context();
		Assembly start = context.LoadFromAssemblyName(new AssemblyName("start"));
		start.GetType("Game").GetMethod("Setup").Invoke(null, new object[] { serverUrl, DataPath, device });
		Type host = context.LoadFromAssemblyName(new AssemblyName("UnityEngine")).GetType("UnityEngine.Host");
		execute = (Func<string, string>)host.GetMethod("Execute").CreateDelegate(typeof(Func<string, string>));
		host.GetMethod("LoadScene").Invoke(null, new object[] { scene });
		Do("wait 0.5");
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

/// <summary>Reading what the console printed: shared by the tests.</summary>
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
}
