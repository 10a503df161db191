// The scenes, built from the game's own components with their fields set as an inspector would.
// Art is a blank placeholder: sprites carry only their names.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Registers the scenes and builds every scene except the levels in code, each as a camera plus
	/// the game's controllers wired to quads, sprites and touch zones. Register adds the scenes in
	/// build order. It also passes a build step that creates the AppController with nine level
	/// records and the boom prefab. Obj underlies every helper: it creates, parents, positions and
	/// copies the parent's layer, and Quad, Sprite, Zone, Button and Animated build on it. touch,
	/// read by Hero and Hud, switches on touch controls; digits and selection are shared by the
	/// menus.
	/// </summary>
	public static bool touch;

	/// <summary>
	/// Ten sprite names, where index i names digit i, given to each digit sprite as its names.
	/// </summary>
	static readonly string[] digits = { "n_0", "n_1", "n_2", "n_3", "n_4", "n_5", "n_6", "n_7", "n_8", "n_9" };
	/// <summary>
	/// The highlight colour, opaque, with red 1, green 0.8 and blue 0.2.
	/// </summary>
	static readonly Color selection = new Color(1, 0.8f, 0.2f, 1);

	// The build order, the persistent AppController and the resources, as the engine has them at start.
	public static void Register()
	{
		// The order sets the build index: Splash 0, Menu 1, WorldMap 2, Credits 3, the comics 4
		// and 5, then Level_1 to Level_9 at 6 to 14.
		Engine.AddScene("Splash", Splash);
		Engine.AddScene("Menu", Menu);
		Engine.AddScene("WorldMap", WorldMap);
		Engine.AddScene("Credits", Credits);
		// Comics_01 is set to load index 6, the first level; Comics_02 is set to load index 3.
		Engine.AddScene("Comics_01", () => Comics(6));
		Engine.AddScene("Comics_02", () => Comics(3));
		for (int i = 6; i <= 14; i++)
		{
			// A fresh copy for each pass: a for loop's i is one variable shared by every pass, so
			// lambdas capturing i directly would all build with 15.
			int index = i;
			Engine.AddScene("Level_" + (i - 5), () => Level(index));
		}
		Engine.Build(() =>
		{
			// Nine records for indices 6 to 14, named Level 1 to Level 9, with only the first
			// unlocked and totalJeze 1 each; Prefabs follows.
			AppController app = new GameObject("AppController").AddComponent<AppController>();
			app.levels = new List<CLevelFinish>();
			for (int i = 6; i <= 14; i++)
			{
				CLevelFinish level = new CLevelFinish(i, 0, 0);
				level.name = "Level " + (i - 5);
				level.bLevelUnlocked = i == 6;
				level.totalJeze = 1;
				app.levels.Add(level);
			}
			Prefabs();
		});
	}

	#region helpers
	/// <summary>
	/// The parent is set first and then a local position, so x, y and z are relative to the parent,
	/// or world coordinates when it is null. The layer is copied from the parent only here, at
	/// creation; a later change to the parent's layer does not reach its children.
	/// </summary>
	static GameObject Obj(string name, Transform parent, float x, float y, float z = 0)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		if (parent != null)
			go.layer = parent.gameObject.layer;
		return go;
	}

	/// <summary>
	/// The scale carries the size. Each quad gets a new white material named after it with the
	/// given alpha, so alpha 0 quads such as the grayboxes and splash pages start clear, and
	/// changing one material touches no other quad.
	/// </summary>
	static Renderer Quad(string name, Transform parent, float x, float y, float width, float height, float alpha = 1)
	{
		GameObject go = Obj(name, parent, x, y);
		go.transform.localScale = new Vector3(width, height, 1);
		Renderer r = go.AddComponent<Renderer>();
		r.sharedMaterial = new Material((Shader)null) { name = name, color = new Color(1, 1, 1, alpha) };
		return r;
	}

	/// <summary>
	/// With no names given, the sprite's only name is its own object name; digit sprites pass the
	/// ten digit names instead.
	/// </summary>
	static tk2dSprite Sprite(string name, Transform parent, float x, float y, params string[] names)
	{
		tk2dSprite s = Obj(name, parent, x, y).AddComponent<tk2dSprite>();
		s.spriteNames = names.Length > 0 ? names : new string[] { name };
		return s;
	}

	// A touch zone over its parent: a box collider of the given size.
	static TouchZone Zone(string name, Transform parent, float width, float height)
	{
		GameObject go = Obj(name, parent, 0, 0);
		go.AddComponent<BoxCollider>().size = new Vector3(width, height, 1);
		return go.AddComponent<TouchZone>();
	}

	/// <summary>
	/// Builds the given number of blank frames, looping unless once. Only frame index eventFrame
	/// carries eventInfo, and the default -1 matches no index. For example, Clip("Attack", 8, 12,
	/// true, 5, "Throw") gives eight frames at 12 fps, played once, with Throw on the sixth.
	/// </summary>
	static tk2dSpriteAnimationClip Clip(string name, int frames, float fps, bool once, int eventFrame = -1, string eventInfo = "")
	{
		tk2dSpriteAnimationClip clip = new tk2dSpriteAnimationClip { name = name, fps = fps };
		clip.wrapMode = once ? tk2dSpriteAnimationClip.WrapMode.Once : tk2dSpriteAnimationClip.WrapMode.Loop;
		clip.frames = new tk2dSpriteAnimationFrame[frames];
		for (int i = 0; i < frames; i++)
			clip.frames[i] = new tk2dSpriteAnimationFrame { eventInfo = i == eventFrame ? eventInfo : "" };
		return clip;
	}

	static tk2dAnimatedSprite Animated(string name, Transform parent, float x, float y, params tk2dSpriteAnimationClip[] clips)
	{
		tk2dAnimatedSprite anim = Obj(name, parent, x, y).AddComponent<tk2dAnimatedSprite>();
		anim.clips = clips;
		return anim;
	}

	static tk2dTextMesh Text(string name, Transform parent, float x, float y, string text = "")
	{
		tk2dTextMesh mesh = Obj(name, parent, x, y).AddComponent<tk2dTextMesh>();
		mesh.text = text;
		return mesh;
	}

	static AudioClip Sound(string name) { return new AudioClip { name = name }; }
	/// <summary>
	/// Each name becomes a clip, in order. A bare call Sounds() resolves to the parameterless
	/// overload below, since C# prefers it over an empty params form.
	/// </summary>
	static List<AudioClip> Sounds(params string[] names) { return new List<AudioClip>(System.Array.ConvertAll(names, Sound)); }

	/// <summary>
	/// Cameras made here sit at z -10 and are tagged MainCamera unless given another tag; the HUD
	/// passes Untagged.
	/// </summary>
	static Camera Camera(string name, float x, float y, string tag = "MainCamera")
	{
		GameObject go = Obj(name, null, x, y, -10);
		go.tag = tag;
		return go.AddComponent<Camera>();
	}

	// The SoundController with its own source, and the music's source tagged AmbientSource.
	static void Sounds()
	{
		GameObject go = Obj("SoundController", null, 0, 0);
		go.AddComponent<AudioSource>();
		SoundController sound = go.AddComponent<SoundController>();
		sound.clipClick = Sound("click");
		sound.clips_Stomp = Sounds("stomp_1", "stomp_2");
		sound.clips_Attack = Sounds("attack_1", "attack_2");
		GameObject music = Obj("Music", null, 0, 0);
		music.tag = "AmbientSource";
		AudioSource source = music.AddComponent<AudioSource>();
		source.clip = Sound("music");
		// The music source loops.
		source.loop = true;
	}

	/// <summary>
	/// The sprite goes at x, y under the parent, and the zone is its child at the sprite's origin,
	/// so moving the sprite moves its touch area too.
	/// </summary>
	static TouchZone Button(string name, string zone, Transform parent, float x, float y, float width, float height, out tk2dSprite sprite)
	{
		sprite = Sprite(name, parent, x, y);
		return Zone(zone, sprite.transform, width, height);
	}
	#endregion

	static void Splash()
	{
		Camera("Camera", 0, 0);
		SplashScreenController splash = Obj("SplashScreenController", null, 0, 0).AddComponent<SplashScreenController>();
		splash.splashObjects = new List<SplashScreenController.Splash>();
		// Two full-view pages, 13.4 by 10, at alpha 0, and one full-view zone for skipping.
		for (int i = 1; i <= 2; i++)
			splash.splashObjects.Add(new SplashScreenController.Splash { o = Quad("splash_" + i, null, 0, 0, 13.4f, 10, 0).gameObject });
		splash.touch_zone_skip = Zone("touch_zone_skip", null, 13.4f, 10);
	}

	static void Comics(int next)
	{
		Camera("Camera", 0, 0);
		Comics comics = Obj("Comics", null, 0, 0).AddComponent<Comics>();
		comics.level2Load = next;
		comics.splashObjects = new List<Comics.Splash>();
		// Three comic pages of the same size and alpha as the splash pages.
		for (int i = 1; i <= 3; i++)
			comics.splashObjects.Add(new Comics.Splash { o = Quad("comic_page_" + i, null, 0, 0, 13.4f, 10, 0).gameObject });
		comics.touch_zone_skip = Zone("touch_zone_skip", null, 13.4f, 10);
	}

	static void Credits()
	{
		Camera("Camera", 0, 0);
		Quad("credits", null, 0, 0, 13.4f, 10);
		Obj("CREDITS", null, 0, 0).AddComponent<CREDITS>().touch_zone_skip = Zone("touch_zone_skip", null, 13.4f, 10);
	}

	static void Menu()
	{
		Camera("Camera", 0, 0);
		Sounds();
		Quad("menu_background", null, 0, 0, 13.4f, 10);

		MainMenu main = Obj("MainMenu", null, 0, 0).AddComponent<MainMenu>();
		main.selectionColor = selection;
		main.menu = new List<MainMenu.CMenuItem>();
		// Four buttons one unit apart, from y 1.5 down to -1.5. The cast makes each itemType equal
		// the index, so MainMenu.EMenuSelected values 0 to 3 must follow start, options, credits,
		// exit.
		string[] items = { "start", "options", "credits", "exit" };
		TouchZone[] zones = new TouchZone[4];
		for (int i = 0; i < 4; i++)
		{
			tk2dSprite sprite;
			zones[i] = Button("sprite_" + items[i], "touch_zone_" + items[i], main.transform, 0, 1.5f - i, 3, 0.8f, out sprite);
			main.menu.Add(new MainMenu.CMenuItem { name = items[i], sprite = sprite, itemType = (MainMenu.EMenuSelected)i });
		}
		main.touch_zone_start = zones[0];
		main.touch_zone_options = zones[1];
		main.touch_zone_credits = zones[2];
		main.touch_zone_exit = zones[3];

		OptionsMenu options = Obj("OptionsMenu", null, 0, 0).AddComponent<OptionsMenu>();
		main.options = options;
		options.selectionColor = selection;
		// The options panel starts at y 11 and moves toward destIn at the centre, both at z -1, in
		// front of the menu at 0, with the clear graybox between at -0.5.
		options.destIn = Obj("options_dest_in", null, 0, 0, -1).transform;
		options.destOut = Obj("options_dest_out", null, 0, 11, -1).transform;
		options.graybox = Quad("graybox", null, 0, 0, 13.4f, 10, 0).transform;
		options.graybox.position = new Vector3(0, 0, -0.5f);
		Transform panel = options.panel = Obj("options_panel", null, 0, 11, -1).transform;
		// Its collider lies behind the options' zones and in front of the menu's.
		Quad("options_background", panel, 0, 0, 8, 7).gameObject.AddComponent<BoxCollider>().center = new Vector3(0, 0, 0.2f);
		options.touch_zone_music_left = Button("sprite_music_left", "touch_zone_music_left", panel, -2, 1.5f, 1, 1, out options.mLeft);
		tk2dSprite music = Sprite("sprite_music_value", panel, 0, 1.5f, digits);
		options.touch_zone_music_right = Button("sprite_music_right", "touch_zone_music_right", panel, 2, 1.5f, 1, 1, out options.mRight);
		options.touch_zone_sfx_left = Button("sprite_sfx_left", "touch_zone_sfx_left", panel, -2, 0.5f, 1, 1, out options.sLeft);
		tk2dSprite sfx = Sprite("sprite_sfx_value", panel, 0, 0.5f, digits);
		options.touch_zone_sfx_right = Button("sprite_sfx_right", "touch_zone_sfx_right", panel, 2, 0.5f, 1, 1, out options.sRight);
		options.touch_zone_blur_on = Button("sprite_blur_on", "touch_zone_blur_on", panel, -1, -0.5f, 1.5f, 1, out options.blur_on);
		options.touch_zone_blur_off = Button("sprite_blur_off", "touch_zone_blur_off", panel, 1, -0.5f, 1.5f, 1, out options.blur_off);
		options.touch_zone_back = Button("sprite_back", "touch_zone_back", panel, 0, -2, 2, 0.8f, out options.back);
		// Back comes first in the list, though its button is last on the panel; the blur buttons
		// are not listed.
		options.menu = new List<OptionsMenu.CMenuItem>
		{
			new OptionsMenu.CMenuItem { name = "Back", sprite = options.back, itemType = OptionsMenu.EMenuSelected.Back },
			new OptionsMenu.CMenuItem { name = "Music", sprite = music, itemType = OptionsMenu.EMenuSelected.Music },
			new OptionsMenu.CMenuItem { name = "SFX", sprite = sfx, itemType = OptionsMenu.EMenuSelected.SFX },
		};
	}

	static void WorldMap()
	{
		Camera("Camera", 0, 0);
		Quad("map_background", null, 0, 0, 13.4f, 10);

		// MapController, added last, starts after the map character, which looks its points up.
		GameObject map = Obj("MapController", null, 0, 0);
		MapPoint next = null;
		MapPoint[] points = new MapPoint[9];
		// Built from 14 down to 6, so each point links to the one made just before it, the next
		// level: point 13 gets 14, and 14 gets null. x = -4 + (i - 6) runs from -4 to 4, and y
		// alternates, -0.5 for even and 0.5 for odd; point 7, for example, is at (-3, 0.5).
		for (int i = 14; i >= 6; i--)
		{
			MapPoint point = Obj("point_" + i, map.transform, -4 + (i - 6), i % 2 == 0 ? -0.5f : 0.5f).AddComponent<MapPoint>();
			point.levelID = i;
			point.nextPoint = next;
			point.staff = Sprite("staff_" + i, point.transform, 0, 0.5f, "staff").renderer;
			point.flag = Animated("flag_" + i, point.transform, 0.3f, 0.8f, Clip("Flag", 4, 8, false));
			point.touch_zone_point = Zone("touch_zone_point_" + i, point.transform, 0.9f, 0.9f);
			points[i - 6] = next = point;
		}

		MapCharacterController character = Obj("MapCharacter", null, 0, 0, -0.5f).AddComponent<MapCharacterController>();
		// points[0] is the point for level 6.
		character.currentPoint = points[0];
		character.selectionColor = selection;
		tk2dAnimatedSprite walker = Animated("map_character", character.transform, 0, 0.3f, Clip("Idle", 4, 8, false), Clip("Walk", 4, 8, false));
		walker.playAutomatically = true;

		MapLabelController label = Obj("MapLabel", null, 0, 3.5f).AddComponent<MapLabelController>();
		label.tm_levelName = Text("label_level_name", label.transform, 0, 0.5f);
		label.tm_time = Text("label_time", label.transform, -2, -0.3f);
		label.tm_score = Text("label_score", label.transform, 0, -0.3f);
		label.tm_jez = Text("label_hedgehogs", label.transform, 2, -0.3f);

		Transform buttons = Obj("map_buttons", null, 0, 0).transform;
		character.touch_zone_back = Button("sprite_back", "touch_zone_back", buttons, -5.5f, -4, 1.5f, 1, out character.sprite_back);
		character.touch_zone_play = Button("sprite_play", "touch_zone_play", buttons, 5.5f, -4, 1.5f, 1, out character.sprite_play);

		IOSMapResize resize = Obj("IOSMapResize", null, 0, 0).AddComponent<IOSMapResize>();
		// The iPad values repeat the positions set above, (0, 3.5) for the label and (±5.5, -4)
		// for the buttons; the iPhone values move them slightly.
		resize.mapElements = new List<IOSMapResize.CMapElement>
		{
			new IOSMapResize.CMapElement { name = "label", element = label.transform, iPad = new Vector4(0, 3.5f, 0, 1), iPhone = new Vector4(0, 3.2f, 0, 0.8f) },
			new IOSMapResize.CMapElement { name = "back", element = character.sprite_back.transform, iPad = new Vector4(-5.5f, -4, 0, 1), iPhone = new Vector4(-5.2f, -3.8f, 0, 1.2f) },
			new IOSMapResize.CMapElement { name = "play", element = character.sprite_play.transform, iPad = new Vector4(5.5f, -4, 0, 1), iPhone = new Vector4(5.2f, -3.8f, 0, 1.2f) },
		};
		map.AddComponent<MapController>();
	}
}
