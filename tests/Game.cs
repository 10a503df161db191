// Plays one run of the example, as its start command would, in an isolated load context so that
// each run begins with the game's statics fresh.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using System.Xml.Linq;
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
	readonly Assembly engine, example, game;

	public Game(params string[] args) : this(Directory.CreateTempSubdirectory().FullName, args) { }

	// A later start on the same data folder.
	public static Game Again(string data, params string[] args) { return new Game(data, args); }

	Game(string data, string[] args)
	{
		this.data = data;
		Context context = new Context();
		example = context.LoadFromAssemblyName(new AssemblyName("Example"));
		game = context.LoadFromAssemblyName(new AssemblyName("Game"));
		engine = context.LoadFromAssemblyName(new AssemblyName("UnityEngine"));
		Type type = example.GetType("Session");
		session = Activator.CreateInstance(type, new object[] { new[] { "-data", data }.Concat(args).ToArray(), output });
		execute = type.GetMethod("Execute");
	}

	public string Profile { get { return File.ReadAllText(Path.Combine(data, "Wrrr.data")); } }

	// Edits the saved profile: a top element, or with a level ID one of that level's elements.
	public static void Edit(string data, string element, object value, int level = 0)
	{
		string path = Path.Combine(data, "Wrrr.data");
		XDocument doc = XDocument.Load(path);
		XElement parent = level == 0 ? doc.Root : doc.Root.Element("Levels").Elements().First(l => (int)l.Element("levelID") == level);
		parent.Element(element).Value = value.ToString().ToLowerInvariant();
		doc.Save(path);
	}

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

	// A component of the named object, by its type's name.
	public dynamic Component(string name, string type)
	{
		return Find(name).GetComponent(Type(type));
	}

	public Type Type(string name)
	{
		return engine.GetType(name) ?? example.GetType(name) ?? game.GetType(name);
	}

	// Moves the named object, to set a rule's case up beside the piece that it concerns.
	public void Place(string name, float x, float y)
	{
		Find(name).transform.position = (dynamic)Activator.CreateInstance(Type("UnityEngine.Vector3"), x, y, 0f);
	}

	// A field of an object or, with a type name, a static one, public or not.
	public object Field(object target, string name, string type = null)
	{
		for (Type t = type == null ? target.GetType() : Type(type); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
			if (f != null)
				return f.GetValue(target);
		}
		throw new MissingFieldException(name);
	}

	// A game object by name, for what the screen does not show (an audio volume, a camera mask).
	public dynamic Find(string name)
	{
		Type type = engine.GetType("UnityEngine.Engine");
		foreach (dynamic go in (System.Collections.IEnumerable)type.GetProperty("Objects").GetValue(null))
			if (go.name == name && go.activeInHierarchy)
				return go;
		return null;
	}
}
