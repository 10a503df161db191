// The level jobs, played in scene 6: the hero starts at x 0, the bee waits at x -6, the
// collectable, heal and hedgehog lie at x 3, 6 and 9, checkpoints at 14 and 33, the pit at 21–25 (a shaking platform over 21–24.5)
// and the level end at 40.
using Xunit;

public class LevelTests
{
	internal static void Walk(Game game, int direction, float seconds)
	{
		// Holds the Horizontal axis at the given direction, 1 for right and -1 for left, for the
		// given seconds, then releases it.
		game.Run("hold Horizontal " + direction, "wait " + seconds, "hold Horizontal 0");
	}

	internal static void Jump(Game game)
	{
		// A 0.1 s press of the Vertical axis starts a jump. Holding the axis negative crouches
		// instead, as the keyboard test shows.
		game.Run("hold Vertical 1", "wait 0.1", "hold Vertical 0");
	}

	internal static string Press(Game game, string button)
	{
		// The button name is quoted because names such as Attack A contain a space. The 0.3 s
		// after the release is part of the returned output, so the sounds of a hit show in it.
		return game.Run("hold \"" + button + "\" 1", "wait 0.1", "hold \"" + button + "\" 0", "wait 0.3");
	}

	internal static dynamic Hero(Game game)
	{
		// The hero is spawned as Hero(Clone) and keeps its state, such as HP and bPaused, on
		// DinoController.
		return game.Component("Hero(Clone)", "DinoController");
	}

	internal static float X(Game game, string name)
	{
		// Find gives null for an inactive or missing object, so X and Y throw on a piece that is
		// gone.
		return (float)game.Find(name).transform.position.x;
	}

	internal static float Y(Game game, string name)
	{
		return (float)game.Find(name).transform.position.y;
	}

	// The lives that the HUD shows in their place rather than tossed away.
	internal static int Lives(Game game)
	{
		int shown = 0;
		for (int i = 1; i <= 5; i++)
			shown += Y(game, "life_" + i) < 5.5f ? 1 : 0;
		return shown;
	}

	// From the start over the hedgehog and the pit: checkpoint 2 at about 4.5 s, the level end at about 12.5 s.
	internal static string RunRight(Game game, float seconds)
	{
		// The jump comes 2 s in and is held 0.1 s, and the last wait makes up the total:
		// RunRight(game, 14) waits 2, then 0.1, then 11.9 s. Horizontal stays held at the end, so
		// a caller that must stop releases it.
		return game.Run("hold Horizontal 1", "wait 2", "hold Vertical 1", "wait 0.1", "hold Vertical 0", "wait " + (seconds - 2.1f));
	}

	[Fact]
	public void LevelStartsWithHeroHudAndTimer()
	{
		Game game = new Game("6");
		// At the start the hero sprite stands idle at (0, 0.5), the score shows six digits and the
		// hedgehog counter reads 0 of the scene's 1.
		Assert.Equal("  hero_sprite (0.00, 0.50, 0.00) clip=Idle", game.Shown("hero_sprite"));
		Assert.Contains("text=\"000000\"", game.Shown("hud_score"));
		Assert.Equal("  hud_hedgehogs (-5.33, 4.00, 0.00) text=\"0/1\"", game.Shown("hud_hedgehogs"));
		game.Run("wait 2");
		// The level timer follows the time and is checked to one decimal place after 2 s. The main
		// camera then follows the hero's x exactly.
		Assert.Equal(2f, (float)game.Field(game.Component("LevelController", "LevelController"), "timer"), 1);
		Walk(game, 1, 1);
		Assert.Equal(X(game, "Hero(Clone)"), X(game, "MainCamera"));
		// The level hides the cursor and sorts transparency orthographically. It sizes the HUD
		// strip to 13.33 wide at y 5 and sets the water's render queue to 3001. The
		// RenderQueueSetter object is still found but no longer has that component.
		Assert.False((bool)game.Field(null, "showCursor", "UnityEngine.Screen"));
		Assert.Equal("Orthographic", game.Component("MainCamera", "UnityEngine.Camera").transparencySortMode.ToString());
		Assert.Equal(13.33f, (float)game.Find("hud_background").transform.localScale.x, 2);
		Assert.Equal(5f, Y(game, "hud_background"));
		Assert.Equal(3001, (int)game.Find("water").renderer.sharedMaterial.renderQueue);
		Assert.Null(game.Component("RenderQueueSetter", "RenderQueueSetter"));
	}

	[Fact]
	public void KeyboardWalksRunsCrouchesAndJumps()
	{
		Game game = new Game("6");
		// Walking for 1 s covers 2.5 to 3.1 units. With Run held, 0.5 s more reaches 5 to 5.7,
		// faster than walking.
		game.Run("hold Horizontal 1", "wait 1");
		Assert.InRange(X(game, "Hero(Clone)"), 2.5f, 3.1f);
		Assert.Contains("clip=Walk", game.Shown("hero_sprite"));
		game.Run("hold Run 1", "wait 0.5");
		Assert.Contains("clip=Run", game.Shown("hero_sprite"));
		Assert.InRange(X(game, "Hero(Clone)"), 5, 5.7f);
		// Turning left flips the sprite, so its local x scale becomes -1.
		game.Run("hold Run 0", "hold Horizontal -1", "wait 0.2");
		Assert.Equal(-1f, (float)game.Find("hero_sprite").transform.localScale.x);
		// Holding Vertical down crouches and shrinks the character controller to height 0.6.
		// Moving while crouched crawls, covering 0.8 to 1.1 units in 0.5 s.
		game.Run("hold Horizontal 0", "hold Vertical -1", "wait 0.3");
		Assert.Contains("clip=Crouch", game.Shown("hero_sprite"));
		Assert.Equal(0.6f, (float)game.Component("Hero(Clone)", "UnityEngine.CharacterController").height);
		float x = X(game, "Hero(Clone)");
		game.Run("hold Horizontal -1", "wait 0.5");
		Assert.Contains("clip=Crawl", game.Shown("hero_sprite"));
		Assert.InRange(x - X(game, "Hero(Clone)"), 0.8f, 1.1f);
		// After standing up, 0.4 s of held Vertical has the hero above y 2 in Jump_Normal_Up. It
		// lands with the landing sound back at y 0.5, its starting height.
		game.Run("hold Horizontal 0", "hold Vertical 0", "wait 0.3", "hold Vertical 1", "wait 0.4");
		Assert.Contains("clip=Jump_Normal_Up", game.Shown("hero_sprite"));
		Assert.True(Y(game, "Hero(Clone)") > 2);
		Assert.Contains("sound landing", game.Run("hold Vertical 0", "wait 1.5"));
		Assert.Equal(0.5f, Y(game, "Hero(Clone)"), 2);
	}

	[Fact]
	public void TouchButtonsTintAndDriveTheHero()
	{
		// With -touch the on-screen zones drive the hero. A held zone tints its sprite to (1, 0.8,
		// 0.2) and walks, and releasing clears the tint.
		Game game = new Game("-touch", "6");
		game.Run("wait 0.5", "press touch_zone_right", "wait 1");
		Assert.Contains("color=(1.00, 0.80, 0.20, 1.00)", game.Shown("sprite_right"));
		Assert.Contains("clip=Walk", game.Shown("hero_sprite"));
		game.Run("release");
		Assert.DoesNotContain("color=", game.Shown("sprite_right"));
		float x = X(game, "Hero(Clone)");
		Assert.True(x > 2);
		// A click followed at once by a press on the same zone runs instead of walking.
		game.Run("click touch_zone_left", "press touch_zone_left", "wait 0.3");
		Assert.Contains("clip=Run", game.Shown("hero_sprite"));
		game.Run("release", "press touch_zone_jump", "wait 0.3");
		Assert.True(Y(game, "Hero(Clone)") > 1.5f);
		// The crouch zone crouches while held. The staff and tail zones each play their swing
		// sound, the staff with Attack_Kij_Normalny, here 1.2 s apart.
		game.Run("release", "wait 1.5", "press touch_zone_crouch", "wait 0.2");
		Assert.Contains("clip=Crouch", game.Shown("hero_sprite"));
		Assert.Contains("sound staff_swing", game.Run("release", "click touch_zone_staff"));
		Assert.Contains("clip=Attack_Kij_Normalny", game.Shown("hero_sprite"));
		Assert.Contains("sound tail_swing", game.Run("wait 1.2", "click touch_zone_tail"));

		// At 960 by 640 the jump button sits at (4.46, -1.53, -4.5) instead of (5.5, -2, -5).
		Game phone = new Game("-touch", "-screen-width", "960", "-screen-height", "640", "6");
		Assert.Equal("  sprite_jump (4.46, -1.53, -4.50) sprite=sprite_jump", phone.Shown("sprite_jump"));
		Assert.Equal("  sprite_jump (5.50, -2.00, -5.00) sprite=sprite_jump", game.Shown("sprite_jump"));
	}

	[Fact]
	public void StaffAndTailHitWhatLiesInTheirRadius()
	{
		Game game = new Game("6");
		// A staff hit at the start pushes the crate to the right.
		Press(game, "Attack A");
		Assert.True((float)game.Component("crate", "UnityEngine.Rigidbody").velocity.x > 0);
		game.Run("wait 1.2");
		// Walking left 1.4 s brings the bee at -6 within the staff's radius. The swing and slap
		// sounds play, the bee drops to 1 HP, and a Boom effect shows for under 0.5 s.
		Walk(game, -1, 1.4f);
		string hit = Press(game, "Attack A");
		Assert.Contains("sound staff_swing", hit);
		Assert.Contains("sound slap", hit);
		Assert.Equal(1, (int)game.Component("bee", "EnemyBee").HP);
		Assert.Contains("clip=Boom", game.Shown("sfx_boom"));
		game.Run("wait 0.5");
		Assert.Null(game.Shown("sfx_boom"));
		// A 0.05 s tap to the right turns the hero with the bee still on its left, and the tail,
		// Attack B, still reaches the bee and kills it.
		game.Run("wait 0.7", "hold Horizontal 1", "wait 0.05", "hold Horizontal 0");
		Assert.Contains("sound bee_death", Press(game, "Attack B"));
	}

	[Fact]
	public void EnemiesHurtOnContactAndDieOfHits()
	{
		Game game = new Game("6");
		// Walking into the bee costs the hero one HP with the light-damage clip and knocks it back
		// to the right of -3. The bee holds its place for the moment and loses no HP.
		Assert.Contains("sound bee_hit", game.Run("hold Horizontal -1", "wait 1.5"));
		Assert.Contains("clip=Hit_LightDamage", game.Shown("hero_sprite"));
		float bee = X(game, "bee");
		game.Run("wait 0.5", "hold Horizontal 0");
		Assert.Equal(bee, X(game, "bee"));
		Assert.True(X(game, "Hero(Clone)") > -3);
		Assert.Equal(4, (int)Hero(game).HP);
		Assert.Equal(2, (int)game.Component("bee", "EnemyBee").HP);
		// 1.5 s later the HUD shows 4 lives and the bee is moving again. Two staff hits 0.9 s
		// apart kill it: Bee_Dead shows, the bee plays no animation, and it is gone a second
		// later.
		game.Run("wait 1.5");
		Assert.Equal(4, Lives(game));
		Assert.NotEqual(bee, X(game, "bee"));
		Walk(game, -1, 0.9f);
		Press(game, "Attack A");
		game.Run("wait 0.9");
		Press(game, "Attack A");
		Assert.Contains("clip=Bee_Dead", game.Shown("bee_sprite"));
		Assert.DoesNotContain("animation=", game.Shown("bee"));
		game.Run("wait 1");
		Assert.Null(game.Find("bee"));

		// A hit while the bee pauses after its attack leaves it free to patrol again.
		game = new Game("6");
		game.Component("bee", "EnemyBee").attack.AttackTimer = 2f;
		game.Run("hold Horizontal -1", "wait 1.5", "hold Horizontal 0", "wait 0.7");
		Walk(game, -1, 0.5f);
		Press(game, "Attack A");
		Assert.Equal(1, (int)game.Component("bee", "EnemyBee").HP);
		bee = X(game, "bee");
		game.Run("wait 2");
		Assert.NotEqual(bee, X(game, "bee"));
	}

	[Fact]
	public void WaterKillsAndTheHeroRespawnsAtTheActiveCheckpoint()
	{
		Game game = new Game("6");
		// Running 7.3 s and then stopping drops the hero into the pit between 21 and 25. A splash
		// shows and HP falls to 0.
		RunRight(game, 7.3f);
		game.Run("hold Horizontal 0");
		game.Run("wait 2.5");
		Assert.NotNull(game.Shown("water_splash(Clone)"));
		Assert.Equal(0, (int)Hero(game).HP);
		// 1.3 s later the hero is back at the checkpoint at x 14 with 5 HP. The shaking platform
		// is reset to (22.75, -0.15), the middle of its span from 21 to 24.5, and the HUD needs
		// 1.5 s more to show all 5 lives.
		game.Run("wait 1.3");
		Assert.Equal(14f, X(game, "Hero(Clone)"));
		Assert.Equal(5, (int)Hero(game).HP);
		Assert.Equal("  shake_platform (22.75, -0.15, 0.00)", game.Shown("shake_platform"));
		game.Run("wait 1.5");
		Assert.Equal(5, Lives(game));
	}

	[Fact]
	public void CheckpointActivatesAndSetsTheOthersInactive()
	{
		Game game = new Game("6");
		// At 5 s the run has passed checkpoint 2 at x 14, so its flag plays Activate while
		// checkpoint 3's flag is InActive. 6.5 s later, past x 33, the two swap.
		RunRight(game, 5);
		Assert.Contains("clip=Activate", game.Shown("checkpoint_2_flag"));
		Assert.Contains("clip=InActive", game.Shown("checkpoint_3_flag"));
		game.Run("wait 6.5");
		Assert.Contains("clip=InActive", game.Shown("checkpoint_2_flag"));
		Assert.Contains("clip=Activate", game.Shown("checkpoint_3_flag"));
	}

	[Fact]
	public void PickupsScoreHealAndFreeTheHedgehog()
	{
		Game game = new Game("6");
		// Walking left 2 s into the bee costs one HP, so the heal has something to restore.
		game.Run("hold Horizontal -1", "wait 2", "hold Horizontal 0", "wait 0.7");
		Assert.Equal(4, (int)Hero(game).HP);
		// Walking right 4 s picks up the collectable at x 3 and the heal at x 6. Collect plays at
		// 0.78, which is volume 7 of 9, and the score reaches 100. The collectable is scaled to 0,
		// HP is back to 5, and the heal is gone.
		string walk = game.Run("hold Horizontal 1", "wait 4");
		Assert.Contains("sound collect 0.78", walk);
		Assert.Contains("text=\"000100\"", game.Shown("hud_score"));
		Assert.Equal(0f, (float)game.Find("collectable_1").transform.localScale.x);
		Assert.Equal(5, (int)Hero(game).HP);
		Assert.Null(game.Find("heal"));
		game.Run("hold Horizontal 0");
		// The first staff hit on the hedgehog at x 9 gives no points. A second hit 1.2 s later
		// frees it: hedgehog_youpi plays, the score rises by 5000 to 5100, the counter reads 1/1
		// and the hedgehog plays Happy.
		Press(game, "Attack A");
		Assert.Contains("text=\"000100\"", game.Shown("hud_score"));
		game.Run("wait 1.2");
		Assert.Contains("sound hedgehog_youpi", Press(game, "Attack A"));
		Assert.Contains("text=\"005100\"", game.Shown("hud_score"));
		Assert.Contains("text=\"1/1\"", game.Shown("hud_hedgehogs"));
		Assert.Contains("clip=Happy", game.Shown("hedgehog_sprite"));
	}

	[Fact]
	public void LevelPiecesReactToTheHero()
	{
		Game game = new Game("6");
		// In the first 2.5 s the crate lands with its thud at 0.44, and the pieces named water and
		// KillZone write log lines. Carriage returns are stripped so the newline check holds
		// whatever the line ending.
		string start = game.Run("wait 2.5");
		Assert.Contains("sound crate_thud 0.44", start);
		Assert.Contains("log water\n", start.Replace("\r", ""));
		Assert.Contains("log KillZone", start);
		RunRight(game, 5.6f);
		// Running over the falling platform sinks it below y 2.4, and it is gone by the time the
		// hero rides the moving platform.
		Assert.True(Y(game, "fall_platform") < 2.4f);
		game.Run("wait 3.5", "hold Horizontal 0");
		// Standing on the moving platform parents the hero to it, so both rise by the same 0.5 in
		// a second.
		Assert.Equal("moving_platform", (string)game.Find("Hero(Clone)").transform.parent.name);
		Assert.Null(game.Find("fall_platform"));
		float platform = Y(game, "moving_platform"), hero = Y(game, "Hero(Clone)");
		game.Run("wait 1");
		Assert.Equal(0.5f, Y(game, "moving_platform") - platform, 2);
		Assert.Equal(0.5f, Y(game, "Hero(Clone)") - hero, 2);
		// The animated piece plays only once the hero comes near it and ends at (31, 3). After it,
		// the hero stands above y 0.9.
		Assert.DoesNotContain("animation=", game.Shown("animated_thing"));
		game.Run("hold Horizontal 1", "wait 1");
		Assert.Contains("animation=playing", game.Shown("animated_thing"));
		game.Run("wait 0.5");
		Assert.Equal("  animated_thing (31.00, 3.00, 0.00)", game.Shown("animated_thing"));
		game.Run("wait 1.5");
		Assert.True(Y(game, "Hero(Clone)") > 0.9f);
	}

	[Fact]
	public void LevelEndSavesTheResultAndShowsThePanel()
	{
		Game game = new Game("6");
		RunRight(game, 14);
		// Reaching the level end at x 40 shows the end panel at (0, 1, -6) and pauses the hero.
		Assert.Equal("  end_background (0.00, 1.00, -6.00)", game.Shown("end_background"));
		Assert.True((bool)Hero(game).bPaused);
		string profile = game.Profile;
		// The result is saved at once: 10839 points in about 12.6 s, level 6 finished, and level 7
		// unlocked with a score and time of zero.
		Assert.Contains("<levelID>6</levelID><finishScore>10839</finishScore><finishTime>12.6", profile);
		Assert.Contains("<bLevelFinished>true</bLevelFinished>", profile);
		Assert.Contains("<levelID>7</levelID><finishScore>0</finishScore><finishTime>0</finishTime><bLevelUnlocked>true</bLevelUnlocked>", profile);
		// The third time digit shows 6. The score counts up over 12 s to 10839, so digits 1, 3 and
		// 5 show 1, 8 and 9. That score earns star 1 but not star 2, and this first finish shows
		// the new-record badge.
		Assert.Contains("sprite=n_6", game.Shown("end_time_3"));
		game.Run("wait 12");
		Assert.Contains("sprite=n_1", game.Shown("end_score_1"));
		Assert.Contains("sprite=n_8", game.Shown("end_score_3"));
		Assert.Contains("sprite=n_9", game.Shown("end_score_5"));
		Assert.NotNull(game.Shown("end_star_1"));
		Assert.Null(game.Shown("end_star_2"));
		Assert.NotNull(game.Shown("end_new_record"));
		Assert.Contains("scene WorldMap 2", game.Run("click touch_zone_next"));
	}

	[Fact]
	public void PauseMenuStopsTheHeroAndSwitchesTheBlur()
	{
		Game game = new Game("6");
		// Escape opens the pause menu at (0, 1, -5) and pauses the hero, so held input no longer
		// moves it.
		game.Run("key Escape", "wait 1");
		Assert.Equal("  pause_background (0.00, 1.00, -5.00)", game.Shown("pause_background"));
		Assert.True((bool)Hero(game).bPaused);
		game.Run("hold Horizontal 1", "wait 0.5");
		Assert.Equal(0f, X(game, "Hero(Clone)"));
		// Volumes step by one of nine as they do in the options: music from 7 to 8 plays at 0.89,
		// and sound from 7 to 6 clicks at 0.67.
		game.Run("click touch_zone_music_right");
		Assert.Contains("sprite=n_8", game.Shown("sprite_music_value"));
		Assert.Contains("  playing music 0.89", game.Run("show"));
		Assert.Contains("sound click 0.67", game.Run("click touch_zone_sfx_left"));
		// While blur is on, the plane camera gets a new target texture within 0.1 s. Once blur is
		// off the texture stays the same, the main camera draws only layer 0 (mask 1), and the
		// blur component is disabled. Turning blur back on draws every layer except layer 8.
		dynamic plane = game.Component("PlaneCamera_4", "UnityEngine.Camera");
		object texture = plane.targetTexture;
		game.Run("wait 0.1");
		Assert.NotSame(texture, (object)plane.targetTexture);
		Assert.Contains("blur is now disabled", game.Run("click touch_zone_blur_off"));
		texture = plane.targetTexture;
		game.Run("wait 0.1");
		Assert.Same(texture, (object)plane.targetTexture);
		Assert.Equal(1, (int)game.Component("MainCamera", "UnityEngine.Camera").cullingMask);
		Assert.False((bool)game.Component("MainCamera", "MulitiplanarBlur").enabled);
		game.Run("click touch_zone_blur_on");
		Assert.Equal(~(1 << 8), (int)game.Component("MainCamera", "UnityEngine.Camera").cullingMask);
		// Resume lets the hero move again. Leaving through back to map or main menu saves the
		// changed volume to the profile.
		game.Run("click touch_zone_resume", "wait 0.5");
		Assert.True(X(game, "Hero(Clone)") > 1);
		game.Run("key Escape", "wait 1");
		Assert.Contains("scene WorldMap 2", game.Run("click touch_zone_back_to_map"));
		Assert.Contains("<soundMusicVol>8</soundMusicVol>", game.Profile);

		game = new Game("6");
		game.Run("key Escape", "wait 1", "click touch_zone_sfx_left");
		Assert.Contains("scene Menu 1", game.Run("click touch_zone_main_menu"));
		Assert.Contains("<soundSFXVol>6</soundSFXVol>", game.Profile);
	}
}
