// The rules that the level jobs rest on. The enemies past the bee are reached by moving the hero
// in mid-jump, to land beside them: the plant at x -12, the pajunk at -18, the fire dino at -24,
// the ogre at -30 and the pumpkin at -36.
using Xunit;

public class LevelRuleTests
{
	// In the air the hero takes no push from where it was, so it lands where it is put.
	static void PlaceHero(Game game, float x)
	{
		// The hero is moved only once it is airborne, 0.3 s in and then a 0.1 s jump. The 1.6 s
		// wait lets it come down at the new x.
		game.Run("wait 0.3");
		LevelTests.Jump(game);
		game.Place("Hero(Clone)", x, 2);
		game.Run("wait 1.6");
	}

	// The plant turns left when it first gets bored, and right again at 6.8 s.
	static void PlantFacesRight(Game game)
	{
		game.Run("wait 6.5");
	}

	// The hero's clips, frame by frame, for that long.
	static string Clips(Game game, float seconds)
	{
		string clips = "";
		// Samples about 30 frames a second, each after a 0.034 s wait, so 2.5 s gives 75 samples.
		// Each sample keeps the rest of the show line after hero_sprite, so the joined string
		// holds every clip seen at a sampled moment.
		for (int frame = 0; frame < seconds * 30; frame++)
			clips += game.Run("wait 0.034", "show").Split("hero_sprite")[1].Split('\n')[0];
		return clips;
	}

	[Fact]
	public void HeavyAndInstantDamage()
	{
		// The turned plant at -12 strikes the hero placed to its right at -10 with a heavy blow.
		// The hero goes through Hit_Get, Hit_Fall and Hit_Wstawanie and never the light-damage
		// clip, loses one HP and is pushed right past -9.5.
		Game game = new Game("6");
		PlantFacesRight(game);
		PlaceHero(game, -10);
		game.Run("wait 1.9");
		string clips = Clips(game, 2.5f);
		Assert.Contains("clip=Hit_Get", clips);
		Assert.Contains("clip=Hit_Fall", clips);
		Assert.Contains("clip=Hit_Wstawanie", clips);
		Assert.DoesNotContain("clip=Hit_LightDamage", clips);
		Assert.Equal(4, (int)LevelTests.Hero(game).HP);
		Assert.True(LevelTests.X(game, "Hero(Clone)") > -9.5f);

		// The pajunk at -18 takes all of the hero's HP at once: walking left into it from -16.3
		// leaves 0.
		game = new Game("6");
		PlaceHero(game, -16.3f);
		game.Run("wait 1");
		Assert.Contains("clip=Pajunk_Idle", game.Shown("pajunk_sprite"));
		LevelTests.Walk(game, -1, 0.6f);
		Assert.Equal(0, (int)LevelTests.Hero(game).HP);
	}

	[Fact]
	public void StompFromAbove()
	{
		Game game = new Game("6");
		// Walking left 1.3 s brings the hero near the bee at -6, and the jump lands on it. The
		// stomp sound plays, the bee is left at 1 HP, the hero keeps all 5 and is thrown above y
		// 3.
		LevelTests.Walk(game, -1, 1.3f);
		LevelTests.Jump(game);
		Assert.Contains("sound stomp", game.Run("wait 2"));
		Assert.Equal(1, (int)game.Component("bee", "EnemyBee").HP);
		Assert.Equal(5, (int)LevelTests.Hero(game).HP);
		Assert.True(LevelTests.Y(game, "Hero(Clone)") > 3);
	}

	[Fact]
	public void EnemiesAttackInTheirOwnWays()
	{
		Game game = new Game("6");
		PlantFacesRight(game);
		PlaceHero(game, -9.3f);
		// At -9.3 the turned plant spits within 2.9 s, yet the hero keeps all 5 HP.
		Assert.Contains("sound plant_spit", game.Run("wait 2.9"));
		Assert.Equal(5, (int)LevelTests.Hero(game).HP);

		game = new Game("6");
		// The pajunk at -18 comes up with pajunk_up when the hero steps right for 0.3 s, and it is
		// off the screen a second later.
		PlaceHero(game, -16.3f);
		game.Run("wait 1");
		Assert.NotNull(game.Shown("pajunk_sprite"));
		Assert.Contains("sound pajunk_up", game.Run("hold Horizontal 1", "wait 0.3", "hold Horizontal 0", "wait 1"));
		Assert.Null(game.Shown("pajunk_sprite"));

		game = new Game("6");
		// From -21.5 the fire dino at -24 breathes fire, a fire demon ends in its Splat clip with
		// demon_noooo, and the hero loses one HP.
		PlaceHero(game, -21.5f);
		string fire = game.Run("wait 4.5");
		Assert.Contains("sound fire_dino_fire", fire);
		Assert.Contains("sound demon_noooo", fire);
		Assert.Contains("clip=FireDemon_Splat", game.Shown("fire_demon(Clone)"));
		Assert.Equal(4, (int)LevelTests.Hero(game).HP);

		game = new Game("6");
		// The ogre at -30 shows its Attack clip by 3.2 s, before any rock exists. The rock appears
		// within the next 0.3 s, and by 4.0 s the hero is down from 5 to 3 HP.
		PlaceHero(game, -27.5f);
		game.Run("wait 3.2");
		Assert.Null(game.Find("ogre_rock(Clone)"));
		Assert.Contains("clip=Attack", game.Shown("ogre_sprite"));
		game.Run("wait 0.3");
		Assert.NotNull(game.Find("ogre_rock(Clone)"));
		game.Run("wait 0.5");
		Assert.Equal(3, (int)LevelTests.Hero(game).HP);

		game = new Game("6");
		// Walking left 0.3 s from -34.8 toward the pumpkin at -36 sets off its Dynia_Jump clip and
		// throws the hero above y 5.
		PlaceHero(game, -34.8f);
		LevelTests.Walk(game, -1, 0.3f);
		game.Run("wait 0.5");
		Assert.Contains("clip=Dynia_Jump", game.Shown("pumpkin_sprite"));
		Assert.True(LevelTests.Y(game, "Hero(Clone)") > 5);
	}

	[Fact]
	public void LevelCompleteKeepsTheBestResults()
	{
		Game game = new Game("6");
		// The seeded best of 10 s, 99999 points and 2 hedgehogs beats a run to the end, so the
		// saved values stay and no new-record badge shows.
		Game.Edit(game.data, "finishTime", 10, 6);
		Game.Edit(game.data, "finishScore", 99999, 6);
		Game.Edit(game.data, "collectedJeze", 2, 6);
		game = Game.Again(game.data, "6");
		LevelTests.RunRight(game, 14);
		Assert.Contains("<levelID>6</levelID><finishScore>99999</finishScore><finishTime>10</finishTime>", game.Profile);
		Assert.Contains("<collectedJeze>2</collectedJeze>", game.Profile);
		game.Run("wait 12");
		Assert.Null(game.Shown("end_new_record"));

		// With the seeded time now worse than the run's, only the time is replaced. The score,
		// which is still higher, stays at 99999.
		Game.Edit(game.data, "finishTime", 50, 6);
		game = Game.Again(game.data, "6");
		LevelTests.RunRight(game, 14);
		Assert.Contains("<finishScore>99999</finishScore><finishTime>12.6", game.Profile);
	}

	[Fact]
	public void TimeBonusEndsAtTheMinimumTimeAndStarsNeedTheirThresholds()
	{
		Game game = new Game("6");
		// After 120 s idle the run ends at about 132.5 s with only 100 points, against 10839 for a
		// prompt run, so nothing of the time bonus remains and end_star_0 does not show.
		game.Run("wait 120");
		LevelTests.RunRight(game, 14);
		Assert.Contains("<finishScore>100</finishScore><finishTime>132.5", game.Profile);
		game.Run("wait 8");
		Assert.Null(game.Shown("end_star_0"));

		game = new Game("6");
		// Two staff hits 0.8 s apart, after 3 s of walking right, free the hedgehog (collectedJeze
		// 1), and this run earns end_star_2.
		game.Run("hold Horizontal 1", "wait 3", "hold Horizontal 0");
		LevelTests.Press(game, "Attack A");
		game.Run("wait 0.8");
		LevelTests.Press(game, "Attack A");
		LevelTests.RunRight(game, 14);
		Assert.Contains("<collectedJeze>1</collectedJeze>", game.Profile);
		game.Run("wait 20");
		Assert.NotNull(game.Shown("end_star_2"));
	}

	[Fact]
	public void EndPanelRepeatsLeavesAndEndsTheGameAfterTheLastLevel()
	{
		Game game = new Game("6");
		LevelTests.RunRight(game, 14);
		// Both end-panel buttons load a scene: repeat reloads Level_1 (index 6) and menu loads
		// Menu.
		Assert.Contains("scene Level_1 6", game.Run("click touch_zone_repeat"));
		LevelTests.RunRight(game, 14);
		Assert.Contains("scene Menu 1", game.Run("click touch_zone_menu"));

		// The level ends while the pause menu has stopped the time.
		game = new Game("6");
		game.Run("key Escape", "wait 1");
		// LevelFinished is static and takes no arguments, so it is invoked by reflection with
		// null.
		game.Type("LevelController").GetMethod("LevelFinished").Invoke(null, null);
		string counting = game.Run("wait 20");
		// More than two pieces after the split means at least two score ticks, so counting goes on
		// while the pause holds the time, and the star still reaches its full scale of 1. Repeat
		// then leaves Time.timeScale at 1.
		Assert.True(counting.Split("sound score_tick").Length > 2);
		Assert.NotNull(game.Shown("end_star_1"));
		Assert.Equal(1f, (float)game.Find("end_star_1").transform.localScale.x);
		Assert.Contains("scene Level_1 6", game.Run("click touch_zone_repeat"));
		Assert.Equal(1f, (float)game.Field(null, "timeScale", "UnityEngine.Time"));

		game = new Game("14");
		// Finishing the last level, 14, saves its result under levelID 14, and next leads to
		// Comics_02 rather than to the world map.
		LevelTests.RunRight(game, 14);
		Assert.Contains("<levelID>14</levelID><finishScore>10839</finishScore>", game.Profile);
		Assert.Contains("scene Comics_02 5", game.Run("click touch_zone_next"));
	}
}
