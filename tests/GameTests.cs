/*
 * Every test starts from the same state. The scene and the prefs are static and outlive a test, so
 * the constructor clears the saved prefs, resets the sound switch, the master volume and the
 * trophy flag, and then loads the Menu through Example.Start. Steps go through Example.Run, and
 * the Run helper asserts that each reply is empty, so a command that cannot be carried out fails
 * the test at once. Other helpers read texts, texture and sprite names, visibility, and the ball
 * script's fields by reflection. Score, WrongColor and CheckRing hold the play-scene steps and
 * checks shared by the three stages.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in keeps one scene and the saved prefs for the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the scenes through the example's commands, as a player would, from a fresh Menu.
/// </summary>
public class GameTests
{
	/// <summary>
	/// Indexed by the ball script's currentBallColor, so entry 0 is empty and entries 1 to 4 follow
	/// Blue to Yellow, as the bar fields do.
	/// </summary>
	static readonly string[] Colors = { "", "Blue", "Green", "Red", "Yellow" };

	/// <summary>
	/// The reset must come before Example.Start so that the Menu's scripts start against the
	/// default prefs and sound state.
	/// </summary>
	public GameTests()
	{
		PlayerPrefs.DeleteAll();
		soundOnOffScript.soundStatus = 1;
		AudioListener.volume = 1;
		GameOverScript.flag_getTrophy = false;
		Example.Start();
	}

	static void Run(params string[] lines)
	{
		foreach (string line in lines) Assert.Equal("", Example.Run(line));
	}

	static GameObject Find(string name) { return GameObject.Find(name); }
	static string Text(string name) { return Find(name).guiText.text; }
	static string Texture(string name) { return Find(name).guiTexture.texture.name; }
	static string Sprite(string name) { return ((SpriteRenderer)Find(name).GetComponent(typeof(SpriteRenderer))).sprite.name; }

	static bool Shown(string name)
	{
		GameObject go = Find(name);
		// When an object has both a text and a texture, the text decides.
		return go.guiText != null ? go.guiText.enabled : go.guiTexture.enabled;
	}

	// A field of the loaded play scene's ball script (NewBallScript8, 10 or 12).
	static object Ball(string field)
	{
		// GetComponent returns the first MonoBehaviour, which is the ball script because Build
		// adds it before trailRendererShowing.
		Component script = Find("Ball").GetComponent(typeof(MonoBehaviour));
		return script.GetType().GetField(field).GetValue(script);
	}

	static GameObject[] Bars() { return Scene.objects.Where(o => o.name.StartsWith("bar_")).ToArray(); }
	/// <summary>
	/// Only copies on the ring are counted, and their names end in "(Clone)"; the prefab bars are
	/// not in the scene.
	/// </summary>
	static int Bars(string color) { return Bars().Count(b => b.name == "bar_" + color + "(Clone)"); }

	// Hits a bar of the ball's colour, then waits out the 0.3 s lock, once for each hit.
	static void Score(int hits)
	{
		// The ball's colour is read again before every hit, so each hit matches the ball at that
		// moment.
		for (int i = 0; i < hits; i++) Run("hit " + Colors[(int)Ball("currentBallColor")], "wait 0.3");
	}

	static string WrongColor()
	{
		// Returns the tag of the first bar collider that differs from the ball's colour; First
		// throws if every bar matches.
		return Scene.objects.First(o => o.transform.parent != null && o.tag != Colors[(int)Ball("currentBallColor")]).tag;
	}

	// The bars stand on different slots, unit degrees apart, counted from the ring's turn.
	static void CheckRing(int bars, float unit)
	{
		float ring = Find("Map").transform.rotation.eulerAngles.z;
		// With the ring at 10°, a bar at 100° and unit 45, the slot is (90 % 360 + 360) % 360 / 45
		// = 2. The added 360 folds negative differences back: a bar at 5° gives −5, which becomes
		// 355.
		float[] slots = Bars().Select(b => ((b.transform.rotation.eulerAngles.z - ring) % 360 + 360) % 360 / unit).ToArray();
		Assert.Equal(bars, slots.Length);
		// Each bar must sit within 0.01 of a whole slot.
		Assert.All(slots, s => Assert.Equal(Math.Round(s), s, 2));
		// 360/unit is the slot count (45 → 8, 36 → 10, 30 → 12); a slot that rounds up to the
		// count folds back to 0, and the distinct count shows that no two bars share a slot.
		Assert.Equal(bars, slots.Select(s => Math.Round(s) % Math.Round(360 / unit)).Distinct().Count());
	}

	// Loads the stage again and again until one start puts a bar on slot 0 of the ring.
	static bool SlotZeroTaken(string stage)
	{
		// The check tries at most 30 loads, and Any stops at the first start whose barAngle array
		// holds 0.
		return Enumerable.Range(0, 30).Any(_ => { Run("load " + stage, "wait 0.1"); return ((float[])Ball("barAngle")).Contains(0); });
	}

	[Fact]
	public void MenuClickShowsTheStageChoice()
	{
		Run("click Click", "click Click");
		Assert.DoesNotContain(new[] { "1_Score", "3_Settings", "logo", "logo_2", "Click" }, Shown);
		Assert.All(new[] { "menu_arrow_left", "menu_arrow_right", "BestScore", "BestScore_int", "BestLevel", "BestLevel_int", "BestLevel_add", "menu_text", "btn_Back" }, n => Assert.True(Shown(n)));
		// Each of the two clicks instantiates the polygon prefab once.
		Assert.Equal(2, Scene.objects.Count(o => o.name == "polygon(Clone)"));
		Assert.True(Find("button_sound").audio.isPlaying);
	}

	[Fact]
	public void SoundButtonMutesAndUnmutes()
	{
		Run("click music_on");
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal("music_off_tex", Texture("music_on"));
		// The off texture survives a reload because soundStatus is static, which is why the
		// constructor resets it.
		Run("load Menu", "wait 0.1");
		Assert.Equal("music_off_tex", Texture("music_on"));
		Run("click music_on");
		Assert.Equal(1, AudioListener.volume);
		Assert.Equal("music_on_tex", Texture("music_on"));
	}

	[Fact]
	public void TutorialTurnsPagesWithWraparound()
	{
		Run("load Tutorial", "wait 0.1");
		Assert.Equal("tut_1 seq_1", Texture("tutorial") + " " + Texture("seq"));
		Run("touch 540 100");
		Assert.Equal("tut_2 seq_2", Texture("tutorial") + " " + Texture("seq"));
		// On the 1080-wide screen, touches left of x 540 go back: tut_2 goes to tut_1, which wraps
		// back to tut_3.
		Run("touch 539 100", "touch 10 100");
		Assert.Equal("tut_3 seq_3", Texture("tutorial") + " " + Texture("seq"));
		// A touch on the right half from tut_3 wraps forward to tut_1.
		Run("touch 1000 100", "wait 1");
		Assert.Equal("tut_1 seq_1", Texture("tutorial") + " " + Texture("seq"));
	}

	[Fact]
	public void LoadingTurnsTheRingThenStartsStage08()
	{
		Run("load Loading", "wait 1");
		// The ring turns 18° in the first second of Loading.
		Assert.Equal(18, Find("Map").transform.rotation.eulerAngles.z, 1);
		Assert.Equal("Loading", Application.loadedLevelName);
		// The stage loads a little over 3 s after Loading began.
		Run("wait 2.05");
		Assert.Equal("2_PlayGame_08", Application.loadedLevelName);
	}

	[Fact]
	public void Stage08ScoresLevelsUpAndWinsTheTrophy()
	{
		Assert.True(SlotZeroTaken("2_PlayGame_08"));
		Run("load 2_PlayGame_08", "wait 0.1");
		CheckRing(5, 45);
		Assert.Equal(5, Bars("Blue"));
		Assert.Equal("Ready", Text("Ready"));
		Run("wait 2.3");
		Assert.Equal("go!", Text("Ready"));
		Assert.True(Shown("Ready") && Shown("arrow"));
		Run("wait 0.8");
		Assert.False(Shown("Ready") || Shown("arrow"));
		Assert.InRange(Find("Ball").rigidbody2D.velocity.magnitude, 1.64f, 1.8f);

		GameObject hit = Bars()[0];
		float slot = hit.transform.rotation.eulerAngles.z;
		// The second hit comes within the lock, so the score is only 1 and the countdown drops
		// from 100 to 99.
		Run("hit Blue", "hit Blue");
		Assert.Equal("1", Text("Score_count"));
		Assert.Equal("99", Text("CountDown"));
		Assert.DoesNotContain(hit, Scene.objects);
		// The new bar takes a slot other than the one just cleared.
		Assert.NotEqual(slot, Bars().Last().transform.rotation.eulerAngles.z, 1);
		CheckRing(5, 45);
		Assert.True(Find("ball_sound").audio.isPlaying);

		Run("wait 0.3");
		// Together with the first hit this makes 10 hits, which reaches level 2; further levels
		// come at 20, 40 and 60 hits, and 100 hits win the trophy.
		Score(9);
		Assert.Equal("2", Text("Level_count"));
		CheckRing(5, 45);
		Assert.Equal(2, Bars("Green"));
		Assert.Equal(Sprite("Ball").Replace("ball", "bg"), Sprite("BG"));
		Score(10);
		Assert.Equal("3", Text("Level_count"));
		CheckRing(4, 45);
		Score(20);
		Assert.Equal("4", Text("Level_count"));
		Assert.Equal(1, Bars("Red"));
		Score(20);
		Assert.Equal("5", Text("Level_count"));
		CheckRing(3, 45);
		Assert.False(Shown("success"));
		Score(40);
		Assert.Equal("100", Text("Score_count"));
		Assert.True(Shown("success") && Shown("Trophy-0201") && Shown("Trophy-0202"));
		Assert.False(Shown("CountDown"));

		Run("hit " + WrongColor());
		Assert.Equal("3_GameOver", Application.loadedLevelName);
		Assert.Equal(5, GameOverScript.currentLevel);
	}

	[Fact]
	public void Stage10HasSixBarsOnTenSlotsAndEndsOutsideTheRing()
	{
		Assert.True(SlotZeroTaken("2_PlayGame_10"));
		Run("load 2_PlayGame_10", "wait 3.2");
		CheckRing(6, 36);
		Assert.Equal(3, Bars("Green"));
		Score(10);
		Assert.Equal("2", Text("Level_count"));
		CheckRing(6, 36);
		Assert.Equal(2, Bars("Red"));
		Assert.Equal("10", Text("Score_count"));
		Run("leave");
		Assert.Equal("3_GameOver", Application.loadedLevelName);
		Assert.Equal(2, GameOverScript.currentLevel);
	}

	[Fact]
	public void Stage12HasEightBarsOnTwelveSlotsAndYellowFromLevel2()
	{
		Assert.True(SlotZeroTaken("2_PlayGame_12"));
		Run("load 2_PlayGame_12", "wait 3.2");
		CheckRing(8, 30);
		Assert.Equal(0, Bars("Yellow"));
		Score(10);
		Assert.Equal("2", Text("Level_count"));
		CheckRing(8, 30);
		Assert.Equal(2, Bars("Yellow"));
		Run("hit " + WrongColor());
		Assert.Equal("3_GameOver", Application.loadedLevelName);
	}

	[Fact]
	public void RestartPlaysTheStageOfTheRunAgain()
	{
		Run("load 2_PlayGame_10", "wait 3.2");
		Score(2);
		Run("hit " + WrongColor(), "wait 0.1", "click restart");
		Assert.Equal(0, GameOverScript.currentTotalScore);
		Assert.Equal("2_PlayGame_10", Application.loadedLevelName);
	}

	[Fact]
	public void FinishedRunShowsOnTheScoreScreen()
	{
		Run("load 2_PlayGame_08", "wait 3.2");
		Score(12);
		Run("hit " + WrongColor(), "wait 0.1", "load Score", "wait 1");
		Assert.Equal("2", Text("1_BestLevel_int"));
		Assert.Equal("12", Text("1_BestScore_int"));
	}

	[Fact]
	public void LowerRunKeepsTheBestAndATrophyCountsOnce()
	{
		PlayerPrefs.SetInt("10_bestScore", 50);
		PlayerPrefs.SetInt("10_bestLevel", 4);
		Run("load 2_PlayGame_10", "wait 3.2");
		Component script = Find("Ball").GetComponent(typeof(NewBallScript10));
		((NewBallScript10)script).countDown = 1;
		Score(1);
		Assert.True(Shown("success"));
		// Two runs end outside the ring; the second one adds no trophy because GameOverScript
		// cleared the flag after the first.
		Run("leave", "wait 0.1", "load 2_PlayGame_10", "wait 3.2", "leave", "wait 0.1");
		Assert.Equal(50, PlayerPrefs.GetInt("10_bestScore"));
		Assert.Equal(4, PlayerPrefs.GetInt("10_bestLevel"));
		Assert.Equal(1, PlayerPrefs.GetInt("10_numOfTrophy"));
	}

	[Fact]
	public void ScoreScreenCountsUpToTheSavedBests()
	{
		PlayerPrefs.SetInt("08_bestScore", 30);
		PlayerPrefs.SetInt("08_bestLevel", 3);
		PlayerPrefs.SetInt("10_numOfTrophy", 2);
		Run("load Score", "wait 0.1");
		// After 0.1 s the texts are still counting; after 1.5 s more they show the saved bests.
		Assert.Equal("2", Text("1_BestLevel_int"));
		Assert.Equal("0", Text("1_BestScore_int"));
		Run("wait 1.5");
		Assert.Equal("3", Text("1_BestLevel_int"));
		Assert.Equal("30", Text("1_BestScore_int"));
		Assert.False(Shown("trophyText-02") || Shown("trophyText_addon-02"));
		Assert.True(Shown("NumOfTrophy-02"));
		Assert.Equal("Silver: 2", Text("NumOfTrophy-02"));
		// A stage with trophies tints its image to half red, while a stage without keeps a red
		// value of 1.
		Assert.Equal(0.5f, Find("Trophy-02").guiTexture.color.r);
		Assert.Equal("0", Text("3_BestScore_int"));
		Assert.True(Shown("trophyText-03") && !Shown("NumOfTrophy-03"));
		Assert.Equal(1, Find("Trophy-03").guiTexture.color.r);
	}

	[Fact]
	public void SceneDressingTurnsTintsAndSilences()
	{
		float turn = Find("circle").transform.rotation.eulerAngles.z;
		Run("wait 1");
		// Sixty frames turn the circle by 4°.
		Assert.Equal(4, Find("circle").transform.rotation.eulerAngles.z - turn, 2);
		// Time.time is read after the wait; it is the same time the scripts used in the last
		// frame, so the expected tints match to three decimals.
		float t = Mathf.PingPong(Time.time, 2) / 2;
		Assert.Equal(1 - t, Find("Click").guiText.color.r, 3);
		Assert.Equal(t, Find("logo").guiTexture.color.b, 3);
		Assert.Equal(1, Find("PolygonEvolution_ost").audio.volume);
		Run("load 2_PlayGame_12", "wait 0.1");
		Assert.Equal(0, Find("PolygonEvolution_ost").audio.volume);
		Assert.Equal("Ball", ((TrailRenderer)Find("Ball").GetComponent(typeof(TrailRenderer))).sortingLayerName);
	}

	[Fact]
	public void BannerShowsInMenuAndGameOverOnly()
	{
		Assert.StartsWith("level Menu, volume 1, banner shown", Example.Run("show"));
		Run("load 2_PlayGame_08", "wait 0.1");
		Assert.StartsWith("level 2_PlayGame_08, volume 1, banner hidden", Example.Run("show"));
		Run("load 3_GameOver", "wait 0.1");
		Assert.StartsWith("level 3_GameOver, volume 1, banner shown", Example.Run("show"));
	}

	[Fact]
	public void LinesThatCannotBeCarriedOutSaySoAndTheExampleGoesOn()
	{
		// Each of these lines gives exactly one error line and runs no frame; afterwards the Menu
		// still answers clicks.
		foreach (string line in new[] { "jump", "load Moon", "click Nothing", "hit Blue", "leave", "wait soon", "touch 5" })
			Assert.Single(Example.Run(line).Split('\n', StringSplitOptions.RemoveEmptyEntries));
		Run("click Click");
		Assert.True(Shown("btn_Back"));
	}
}
