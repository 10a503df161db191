// Plays one run of the example, as its start command would, in an isolated load context so that
// each run begins with the game's statics fresh.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using Xunit;

sealed class Game
{
	sealed class Context : AssemblyLoadContext
	{
		protected override Assembly Load(AssemblyName name)
		{
			string path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
			return new[] { "Example", "Game", "UnityEngine" }.Contains(name.Name) ? LoadFromAssemblyPath(path) : null;
		}
	}

	readonly object session;
	readonly MethodInfo execute;
	readonly StringWriter output = new StringWriter();
	public readonly string data;
	public readonly Assembly engine;

	public Game(params string[] args) : this(Directory.CreateTempSubdirectory().FullName, args) { }

	public Game(string data, params string[] args)
	{
		this.data = data;
		Context context = new Context();
		Assembly example = context.LoadFromAssemblyName(new AssemblyName("Example"));
		engine = context.LoadFromAssemblyName(new AssemblyName("UnityEngine"));
		Type type = example.GetType("Session");
		session = Activator.CreateInstance(type, new object[] { new[] { "-data", data }.Concat(args).ToArray(), output });
		execute = type.GetMethod("Execute");
	}

	public string Profile { get { return File.ReadAllText(Path.Combine(data, "Wrrr.data")); } }

	// Runs the commands, one a line, and returns what the game wrote meanwhile.
	public string Run(params string[] commands)
	{
		int start = output.GetStringBuilder().Length;
		foreach (string command in commands)
			execute.Invoke(session, new object[] { command });
		string written = output.ToString().Substring(start);
		Assert.DoesNotContain("exception", written);
		return written;
	}

	// The line that `show` prints for the named object, or null when it is not on the screen.
	public string Shown(string name)
	{
		return Run("show").Split('\n').FirstOrDefault(l => l.StartsWith("  " + name + " "));
	}

	// A game object by name, for what the screen does not show (an audio volume, a camera mask).
	public dynamic Find(string name)
	{
		Type type = engine.GetType("UnityEngine.Engine");
		foreach (dynamic go in (System.Collections.IEnumerable)type.GetProperty("Objects").GetValue(null))
			if (go.name == name)
				return go;
		return null;
	}
}
