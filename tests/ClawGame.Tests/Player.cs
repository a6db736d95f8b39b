// Test helper: one run of the program as a person starts it, in its own load context (so the game's statics start
// fresh, as in a new process), against a server stand-in the test holds, with its own data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;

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
