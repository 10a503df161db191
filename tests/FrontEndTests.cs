/*
 * Drives the front-end scenes through Game. Each test starts a fresh run on a given scene, or on
 * the default start whose first screen is the splash, feeds it commands such as click, press, key
 * and wait, and checks what show prints or what the game wrote. A scene load shows as "scene" with
 * its name and build index, from Menu 1 to Level_2 7. Profile tests work through Wrrr.data in the
 * run's data folder: Game.Edit changes it between runs and Game.Again starts a later run on the
 * same folder, so what one run saves is what the next one reads.
 */
using System.IO;
using Xunit;

public class FrontEndTests
{
	[Fact]
	public void SplashPagesFadeInTurnThenMenuLoads()
	{
		Game game = new Game();
		// At 1.6 s splash_1 is fully in at the origin. A click on the skip zone and Return on the
		// last page each move on about 1.5 s later, and after the last page the menu (index 1)
		// loads.
		game.Run("wait 1.6");
		Assert.Equal("  splash_1 (0.00, 0.00, 0.00)", game.Shown("splash_1"));
		game.Run("click touch_zone_skip", "wait 1.5");
		Assert.Equal("  splash_2 (0.00, 0.00, 0.00)", game.Shown("splash_2"));
		Assert.Contains("scene Menu 1", game.Run("key Return", "wait 1.5"));
	}

	[Fact]
	public void SplashPageGivesWayAfterItsTime()
	{
		Game game = new Game();
		// With the second splash object's timer at 6 s, splash_1 is still fully in at 2.9 s, is
		// fading (its line shows an alpha) by 3.3 s, and splash_2 is fully in by 7.8 s.
		game.Component("SplashScreenController", "SplashScreenController").splashObjects[1].timer = 6f;
		game.Run("wait 2.9");
		Assert.Equal("  splash_1 (0.00, 0.00, 0.00)", game.Shown("splash_1"));
		game.Run("wait 0.4");
		Assert.Contains("alpha=", game.Shown("splash_1"));
		game.Run("wait 4.5");
		Assert.Equal("  splash_2 (0.00, 0.00, 0.00)", game.Shown("splash_2"));
	}

	[Fact]
	public void MainMenuTintsAndActs()
	{
		Game game = new Game("Menu");
		// Pressing a menu zone tints its sprite to (1, 0.8, 0.2). The action comes on release,
		// which here loads WorldMap (index 2).
		game.Run("press touch_zone_start");
		Assert.Contains("color=(1.00, 0.80, 0.20, 1.00)", game.Shown("sprite_start"));
		Assert.Contains("scene WorldMap 2", game.Run("release"));

		game = new Game("Menu");
		// Opening options slides its background to (0, 0, -1) within a second and sets MainMenu
		// inactive. Until back is clicked, the credits zone and a second options click do nothing.
		game.Run("click touch_zone_options", "wait 1");
		Assert.Equal("  options_background (0.00, 0.00, -1.00)", game.Shown("options_background"));
		Assert.False(game.Component("MainMenu", "MainMenu").bActive);
		Assert.DoesNotContain("scene", game.Run("click touch_zone_credits", "click touch_zone_options", "wait 1"));
		Assert.Equal("  options_background (0.00, 0.00, -1.00)", game.Shown("options_background"));
		Assert.Contains("scene Credits 3", game.Run("click touch_zone_back", "wait 1", "click touch_zone_credits"));

		game = new Game("Menu");
		// The exit zone quits the game.
		Assert.Contains("quit", game.Run("click touch_zone_exit"));
	}

	[Fact]
	public void OptionsStepVolumesAndBackSaves()
	{
		Game game = new Game("Menu");
		game.Run("click touch_zone_options", "wait 1");
		// Volumes run from 0 to 9 and play at step / 9. Two steps right take music from 7 to 9,
		// played at 1.00. One step left takes sound from 7 to 6, so the click plays at 6/9 = 0.67,
		// the volume also set on SoundController's AudioSource.
		game.Run("click touch_zone_music_right", "click touch_zone_music_right");
		Assert.Contains("sprite=n_9", game.Shown("sprite_music_value"));
		Assert.Contains("  playing music 1.00", game.Run("show"));
		Assert.Contains("sound click 0.67", game.Run("click touch_zone_sfx_left"));
		Assert.Contains("sprite=n_6", game.Shown("sprite_sfx_value"));
		Assert.Equal(6f / 9, (float)game.Component("SoundController", "UnityEngine.AudioSource").volume, 3);
		// The chosen blur button is tinted and the other one is not.
		game.Run("click touch_zone_blur_off");
		Assert.Contains("color=", game.Shown("sprite_blur_off"));
		Assert.DoesNotContain("color=", game.Shown("sprite_blur_on"));

		// Back writes both volumes and the blur setting to the profile. It also slides the options
		// background up to y 11, removes the graybox and makes the main menu active again.
		game.Run("click touch_zone_back", "wait 1");
		Assert.Contains("<soundSFXVol>6</soundSFXVol><soundMusicVol>9</soundMusicVol>", game.Profile);
		Assert.Contains("<blurSetting>false</blurSetting>", game.Profile);
		Assert.Equal("  options_background (0.00, 11.00, -1.00)", game.Shown("options_background"));
		Assert.Null(game.Shown("graybox"));
		Assert.True(game.Component("MainMenu", "MainMenu").bActive);
	}

	[Fact]
	public void VolumesStayBetweenZeroAndNine()
	{
		Game game = new Game("Menu");
		game.Run("click touch_zone_options", "wait 1");
		// Four steps right from 7 stop at 9 and eight steps left from 7 stop at 0. A further step
		// at 0 plays no click.
		for (int i = 0; i < 4; i++)
			game.Run("click touch_zone_music_right");
		Assert.Contains("sprite=n_9", game.Shown("sprite_music_value"));
		for (int i = 0; i < 8; i++)
			game.Run("click touch_zone_sfx_left");
		Assert.Contains("sprite=n_0", game.Shown("sprite_sfx_value"));
		Assert.DoesNotContain("sound click", game.Run("click touch_zone_sfx_left"));
	}

	[Fact]
	public void ProfileIsWrittenThenReadBack()
	{
		Game first = new Game("Menu");
		// A first run writes a default profile with both volumes at 7 and a level list ending at
		// levelID 14.
		Assert.Contains("<soundSFXVol>7</soundSFXVol><soundMusicVol>7</soundMusicVol>", first.Profile);
		Assert.Contains("<levelID>14</levelID>", first.Profile);
		first.Run("click touch_zone_options", "wait 1", "click touch_zone_music_left", "click touch_zone_blur_off", "click touch_zone_back", "quit");
		// Between runs the profile is edited so that level 7 is the current, unlocked level with
		// 1234 points.
		Game.Edit(first.data, "currentLvl", 7);
		Game.Edit(first.data, "bLevelUnlocked", true, 7);
		Game.Edit(first.data, "finishScore", 1234, 7);

		// The next run reads back music 6 and blur off. Starting puts the map character on level
		// 7's point at (-3, 0.8) and shows its score padded to six digits.
		Game second = Game.Again(first.data, "Menu");
		Assert.Contains("sprite=n_6", second.Shown("sprite_music_value"));
		Assert.Contains("color=", second.Shown("sprite_blur_off"));
		second.Run("click touch_zone_start", "wait 0.1");
		Assert.StartsWith("  map_character (-3.00, 0.80, 0.00)", second.Shown("map_character"));
		Assert.Contains("text=\"001234\"", second.Shown("label_score"));
	}

	[Fact]
	public void ProfileWithOtherLevelCountIsReplaced()
	{
		string data = Directory.CreateTempSubdirectory().FullName;
		// A saved profile that lists only level 6 is replaced by the default one, volumes
		// included.
		File.WriteAllText(Path.Combine(data, "Wrrr.data"), "<Profile><currentLvl>7</currentLvl><soundSFXVol>2</soundSFXVol><soundMusicVol>2</soundMusicVol>"
			+ "<Levels><CLevelFinish><levelID>6</levelID></CLevelFinish></Levels><blurSetting>false</blurSetting></Profile>");
		Game game = Game.Again(data, "Menu");
		Assert.Contains("<levelID>14</levelID>", game.Profile);
		Assert.Contains("<soundSFXVol>7</soundSFXVol><soundMusicVol>7</soundMusicVol>", game.Profile);
		Assert.Contains("sprite=n_7", game.Shown("sprite_music_value"));
	}

	[Fact]
	public void CreditsSkipGoesToMenu()
	{
		// Skip in the credits returns to the menu.
		Assert.Contains("scene Menu 1", new Game("Credits").Run("click touch_zone_skip"));
	}

	[Fact]
	public void ComicsPagesComeInTurnThenLoadTheNextScene()
	{
		// Comic pages advance like the splash pages, on the skip zone, Space or Return. The last
		// page of Comics_02 loads Credits, and Comics_01 left alone loads Level_1 (index 6) within
		// 12 s.
		Game game = new Game("Comics_02");
		game.Run("wait 1.6");
		Assert.Equal("  comic_page_1 (0.00, 0.00, 0.00)", game.Shown("comic_page_1"));
		game.Run("click touch_zone_skip", "wait 1.5");
		Assert.Equal("  comic_page_2 (0.00, 0.00, 0.00)", game.Shown("comic_page_2"));
		game.Run("key Space", "wait 1.5");
		Assert.Equal("  comic_page_3 (0.00, 0.00, 0.00)", game.Shown("comic_page_3"));
		Assert.Contains("scene Credits 3", game.Run("key Return", "wait 1.5"));

		Assert.Contains("scene Level_1 6", new Game("Comics_01").Run("wait 12"));

		// A page that gives way after its time hands the next page its own time.
		game = new Game("Comics_01");
		game.Component("Comics", "Comics").splashObjects[1].timer = 6f;
		game.Run("wait 7.8");
		Assert.Equal("  comic_page_2 (0.00, 0.00, 0.00)", game.Shown("comic_page_2"));
	}

	[Fact]
	public void WorldMapShowsPointsAndMovesBetweenThem()
	{
		// The profile is edited so that level 6 is finished in 42.5 s and level 7 is unlocked, and
		// the map is then started again on that profile.
		Game game = new Game("WorldMap");
		Game.Edit(game.data, "bLevelFinished", true, 6);
		Game.Edit(game.data, "finishTime", 42.5, 6);
		Game.Edit(game.data, "bLevelUnlocked", true, 7);
		game = Game.Again(game.data, "WorldMap");
		game.Run("wait 0.1");
		// A staff stands at each unlocked point (7 but not 8) and a flag at each finished one (6
		// but not 7). The selected level's time shows to two decimals.
		Assert.NotNull(game.Shown("staff_7"));
		Assert.Null(game.Shown("staff_8"));
		Assert.Contains("clip=Flag", game.Shown("flag_6"));
		Assert.Null(game.Shown("flag_7"));
		Assert.Contains("text=\"42.50s\"", game.Shown("label_time"));

		// Clicking an unlocked point moves the character there, names the level and records it as
		// AppController.lastLevel, while clicking a locked point changes nothing. Clicking point 6
		// when it is already selected starts it, going through Comics_01 (index 4).
		game.Run("click touch_zone_point_7");
		Assert.StartsWith("  map_character (-3.00, 0.80, 0.00)", game.Shown("map_character"));
		Assert.Contains("text=\"LEVEL 2\"", game.Shown("label_level_name"));
		Assert.Equal(7, game.Component("AppController", "AppController").lastLevel);
		game.Run("click touch_zone_point_8");
		Assert.Contains("text=\"LEVEL 2\"", game.Shown("label_level_name"));
		game.Run("click touch_zone_point_6");
		Assert.Contains("text=\"LEVEL 1\"", game.Shown("label_level_name"));
		Assert.Contains("scene Comics_01 4", game.Run("click touch_zone_point_6"));

		game = Game.Again(game.data, "WorldMap");
		// The play zone starts the selected level, and point 7 is Level_2 (index 7). Back returns
		// to the menu.
		game.Run("wait 0.1", "click touch_zone_point_7");
		Assert.Contains("scene Level_2 7", game.Run("click touch_zone_play"));
		Assert.Contains("scene Menu 1", new Game("WorldMap").Run("wait 0.1", "click touch_zone_back"));
	}

	[Fact]
	public void WorldMapLayoutFollowsScreenWidth()
	{
		// At the default screen size the play button sits at (5.5, -4). At 960 by 640 it moves to
		// (5.2, -3.8) and its scale becomes 1.2.
		Assert.Equal("  sprite_play (5.50, -4.00, 0.00) sprite=sprite_play", new Game("WorldMap").Shown("sprite_play"));
		Game phone = new Game("-screen-width", "960", "-screen-height", "640", "WorldMap");
		Assert.Equal("  sprite_play (5.20, -3.80, 0.00) sprite=sprite_play", phone.Shown("sprite_play"));
		Assert.Equal(1.2f, (float)phone.Find("sprite_play").transform.localScale.x);
	}
}
