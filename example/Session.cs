// One run of the game: the options, the commands a player types, and `show`, which prints the
// screen as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

public class Session
{
	/// <summary>
	/// Reads the flag that the quit command and Application.Quit set, which also stops Engine.Run
	/// early.
	/// </summary>
	public bool Quit { get { return Engine.quit; } }

	public Session(string[] args, TextWriter output)
	{
		Engine.Out = output;
		string scene = "Splash";
		// Options with a value read the next argument through ++i, so a trailing one throws
		// IndexOutOfRangeException; any other argument names the scene, the last one winning.
		for (int i = 0; i < args.Length; i++)
		{
			switch (args[i])
			{
			case "-screen-width": Screen.width = int.Parse(args[++i]); break;
			case "-screen-height": Screen.height = int.Parse(args[++i]); break;
			case "-touch": Scenes.touch = true; break;
			case "-data": Application.persistentDataPath = args[++i]; break;
			default: scene = args[i]; break;
			}
		}
		Scenes.Register();
		int index;
		// A scene given as digits loads by build index, so "2" loads index 2; anything else loads
		// by name.
		if (int.TryParse(scene, out index))
			Application.LoadLevel(index);
		else
			Application.LoadLevel(scene);
		// The scene loads at the end of the first frame, and its scripts start on the next.
		Engine.Frame();
		Engine.Frame();
	}

	public void Execute(string line)
	{
		List<string> words = Split(line);
		if (words.Count == 0)
			return;
		try
		{
			switch (words[0])
			{
			case "click":
				if (Point(words[1]))
				{
					// A click spans two frames: the press frame sends OnMouseDown, and the release
					// frame sends OnMouseUpAsButton if the pointer is still on that collider.
					Input.SetMouseButton(true);
					Engine.Frame();
					Input.SetMouseButton(false);
					Engine.Frame();
				}
				break;
			case "press":
				// The button stays down through later commands until release, so a wait in between
				// acts as a held touch.
				if (Point(words[1]))
				{
					Input.SetMouseButton(true);
					Engine.Frame();
				}
				break;
			case "release":
				Input.SetMouseButton(false);
				Engine.Frame();
				break;
			case "key":
				// An unknown key name makes Enum.Parse throw ArgumentException; the key counts as
				// down for this one frame only.
				Input.SetKeyDown((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
				Engine.Frame();
				break;
			case "hold":
				// No frame runs here, so the value takes effect on the next command that advances
				// time.
				float value = float.Parse(words[2], CultureInfo.InvariantCulture);
				// Axes are clamped to -1..1, so "hold Horizontal 3" sets 1; any other name is a
				// button held while the value is nonzero.
				if (words[1] == "Horizontal" || words[1] == "Vertical")
					Input.SetAxis(words[1], Math.Max(-1, Math.Min(1, value)));
				else
					Input.SetButton(words[1], value != 0);
				break;
			case "wait":
				// Runs round(seconds × frame rate) frames, so wait 0.5 at the default 60 gives 30.
				Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
				break;
			case "show":
				Show();
				break;
			case "quit":
				Engine.quit = true;
				break;
			default:
				Engine.Out.WriteLine("unknown command: " + line);
				break;
			}
		}
		catch (Exception e)
		{
			// A missing word throws ArgumentOutOfRangeException, an ArgumentException, so it is
			// reported like a parse failure; other exceptions reach the caller.
			if (!(e is FormatException || e is ArgumentException))
				throw;
			Engine.Out.WriteLine("bad command: " + line);
		}
	}

	static List<string> Split(string line)
	{
		List<string> words = new List<string>();
		StringBuilder word = null;
		bool quoted = false;
		// The appended space flushes the last word.
		foreach (char c in line.Trim() + " ")
		{
			// A quote starts a word even if empty, so "" gives an empty word and "Play Button" one
			// word; an unclosed quote drops its word, as the closing space is then text.
			if (c == '"')
			{
				quoted = !quoted;
				word = word ?? new StringBuilder();
			}
			else if (char.IsWhiteSpace(c) && !quoted)
			{
				if (word != null)
					words.Add(word.ToString());
				word = null;
			}
			else
				(word = word ?? new StringBuilder()).Append(c);
		}
		return words;
	}

	// Puts the mouse on the screen point of the named object's collider, if it is on the screen.
	static bool Point(string name)
	{
		// Only the first active match with an enabled collider is tried; if it is off-screen the
		// loop breaks, so a later object with that name is never used.
		foreach (GameObject go in Engine.Objects)
		{
			Collider c = go.GetComponent<Collider>();
			if (go.name == name && go.activeInHierarchy && c != null && c.enabled)
			{
				Vector3 point = Engine.WorldToScreen(go, c.bounds.center);
				if (point.x < 0 || point.x >= Screen.width || point.y < 0 || point.y >= Screen.height)
					break;
				Input.mousePosition = point;
				return true;
			}
		}
		Engine.Out.WriteLine("nothing named " + name + " on the screen to touch");
		return false;
	}

	static void Show()
	{
		Engine.Out.WriteLine("show " + Engine.loadedLevelName + " " + Application.loadedLevel);
		foreach (GameObject go in Engine.Objects)
		{
			Renderer r = go.renderer;
			if (r == null || !r.enabled || !go.activeInHierarchy)
				continue;
			StringBuilder line = new StringBuilder("  " + go.name + " " + go.transform.position);
			tk2dSprite sprite = go.GetComponent<tk2dSprite>();
			tk2dAnimatedSprite anim = sprite as tk2dAnimatedSprite;
			if (anim != null && anim.CurrentClip != null)
				line.Append(" clip=" + anim.CurrentClip.name);
			else if (sprite != null && sprite.spriteName != null)
				line.Append(" sprite=" + sprite.spriteName);
			// Colour and alpha appear only when they differ from white and full opacity.
			if (sprite != null && !sprite.color.Equals(Color.white))
				line.Append(" color=" + sprite.color);
			if (r.sharedMaterial != null && r.sharedMaterial.color.a < 1)
				line.Append(" alpha=" + r.sharedMaterial.color.a.ToString("0.00", CultureInfo.InvariantCulture));
			tk2dTextMesh text = go.GetComponent<tk2dTextMesh>();
			if (text != null)
				line.Append(" text=\"" + text.shownText + "\"");
			Animation animation = go.GetComponent<Animation>();
			if (animation != null && animation.isPlaying)
				line.Append(" animation=playing");
			Engine.Out.WriteLine(line);
		}
		// Only looping sources that are playing are listed, so one-shot sounds don't appear.
		foreach (GameObject go in Engine.Objects)
		{
			AudioSource source = go.GetComponent<AudioSource>();
			if (source != null && source.loop && source.isPlaying && go.activeInHierarchy)
				Engine.Out.WriteLine("  playing " + source.clip.name + " " + source.volume.ToString("0.00", CultureInfo.InvariantCulture));
		}
	}
}
