/*
 * Tests drive the game with Program's text commands and by setting controller fields directly,
 * then check GUIText texts, PlayerPrefs totals, the console log and which objects Find still sees.
 * Program.Start reloads the menu each time, but PlayerPrefs, Time, Screen, the static hovered
 * button and objects kept across loads carry over between tests, which share one static engine.
 * Drop clones an item template at a chosen point, so a catch is staged by placing a clone on the
 * keeper and stepping once or twice.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {
	
	static GameObject Find (string name) => GameObject.Find(name);
	/// <summary>
	/// Gives null for an inactive or missing object, because Find skips inactive ones.
	/// </summary>
	static string Text (string name) => Find(name)?.guiText.text;
	static GameController Controller () => Find("gameController").GetComponent<GameController>();
	static int[] Totals () => new[] { "goals", "savedGoals", "coins", "level" }.Select(PlayerPrefs.GetInt).ToArray();
	
	static StringWriter Log () {
		var log = new StringWriter();
		Console.SetOut(log);
		return log;
	}
	
	/// <summary>
	/// Clicking play loads the round, and 0.1 s is 5 steps for its scripts to start.
	/// </summary>
	static void Round () {
		Program.Start();
		Program.Run("click playButton");
		Program.Run("wait 0.1");
	}
	
	static GameObject Drop (GameObject template, float x, float y) {
		return (GameObject)UnityEngine.Object.Instantiate(template, new Vector3(x, y, 0), Quaternion.identity);
	}
	
	[Fact]
	public void RoundCountsDownSpawnsEndsAndSavesTotals () {
		PlayerPrefs.SetInt("goals", 1);
		PlayerPrefs.SetInt("savedGoals", 2);
		PlayerPrefs.SetInt("coins", 3);
		PlayerPrefs.SetInt("level", 9);
		Program.Start();
		Program.Run("click playButton");
		Program.Run("wait 1");
		Assert.Equal("29 Secs", Text("time"));
		Program.Run("wait 1.1");
		var item = GameObject.scene.Single(o => o.name.EndsWith("(Clone)")).transform.position;
		Assert.InRange(item.y, 5.5f, 6);
		Assert.InRange(item.x, -2.57f, 2.57f);
		
		var controller = Controller();
		// Cutting the clock to half a second ends the round within the next wait. The expected
		// goals total is the seeded 1 plus these 4, which makes 5.
		controller.timeLeft = 0.5f;
		controller.goals = 4;
		Program.Run("wait 2");
		Assert.Equal("0 Secs", Text("time"));
		Assert.NotNull(Find("gameOver"));
		Assert.Null(Find("restartButton"));
		Program.Run("wait 2");
		Assert.NotNull(Find("menuButton"));
		var player = controller.playerController;
		Assert.Equal(new[] { 5, 2 + player.collectedObjects, 3 + player.coins, 9 }, Totals());
		
		// With the saved level reset, the restarted round must store level 1 once it ends.
		PlayerPrefs.SetInt("level", 0);
		Program.Run("click restartButton");
		Controller().timeLeft = 0.5f;
		Program.Run("wait 6.1");
		Assert.Equal(1, Totals()[3]);
	}
	
	[Fact]
	public void CatchesAddTimeDropCoinsAndRaiseTheLevel () {
		var log = Log();
		Round();
		var keeper = Find("player").transform.position;
		var items = Controller().objectGame;
		
		// A clone placed on the keeper overlaps its colliders on the next step, which counts as a
		// catch.
		Drop(Find("coin"), keeper.x, keeper.y);
		Program.Run("wait 0.04");
		Assert.Equal("1 Coins", Text("coins"));
		Assert.Equal(Color.yellow, Find("coins").guiText.color);
		
		float before = Controller().timeLeft;
		Drop(items[0], keeper.x, keeper.y);
		Drop(items[1], keeper.x, keeper.y);
		Program.Run("wait 0.02");
		// Two catches should add 3 s in all, less the 0.02 s counted down during the one step. The
		// check is to 3 decimal places.
		Assert.Equal(3 - Time.deltaTime, Controller().timeLeft - before, 3);
		
		for (int i = 0; i < 6; i++) Drop(items[0], keeper.x, keeper.y);
		Program.Run("wait 0.04");
		Assert.Equal("Lv 2", Text("level"));
		// Social reports go through Debug.Log to the redirected console, named by the ids in
		// Config.
		Assert.Contains("score 2 for " + Config.Instance["GC_HI_LEVEL"], log.ToString());
		Assert.Contains(Config.Instance["GCA_2"] + " at 40%", log.ToString());
		Assert.Null(Find("levelUp"));
		Program.Run("wait 0.6");
		Assert.NotNull(Find("levelUp"));
		Program.Run("wait 1");
		Assert.Null(Find("levelUp"));
		Assert.Equal(4, GameObject.scene.Count(o => o.name == "coin(Clone)"));
	}
	
	[Fact]
	public void KeeperFollowsThePointerWithinTheScreen () {
		Round();
		var keeper = Find("player");
		Program.Run("mouse 700");
		Program.Run("wait 0.02");
		// Worked: the camera shows 10 units on 1920 pixels, which is 192 pixels a unit. Pointer
		// 700 against centre 540 gives (700 − 540) / 192 ≈ 0.833.
		Assert.Equal((700 - 540) / 192f, keeper.transform.position.x, 4);
		Program.Run("mouse 5000");
		Program.Run("wait 0.02");
		// A far pointer leaves the keeper's right edge at 540 / 192 = 2.8125, the right edge of
		// the screen.
		Assert.Equal(2.8125f, keeper.transform.position.x + keeper.renderer.bounds.extents.x, 4);
	}
	
	[Fact]
	public void ItemsThatFallOutOfThePlayAreaAreDestroyed () {
		Round();
		// Falling from y 0 under the stub's gravity, the half-unit box clears the boundary's
		// bottom at y −8 after about 1.3 s. It is still inside after 0.5 s and gone by 2 s.
		var item = Drop(Controller().objectGame[0], 0, 0);
		Program.Run("wait 0.5");
		Assert.True(item);
		Program.Run("wait 1.5");
		Assert.False(item);
	}
	
	[Fact]
	public void MenuShowsTotalsAndButtonsSwapTexturesAndLoadScenes () {
		PlayerPrefs.SetInt("goals", 7);
		Program.Start();
		Program.Run("wait 0.02");
		// Totals are in the order goals, saved, coins, level, so the label names are listed in
		// that same order.
		Assert.Equal(Totals().Select(t => t + ""), new[] { "statsNGoals", "statsNSaved", "statsNCoins", "statsNLevel" }.Select(Text));
		
		var play = Find("playButton").GetComponent<playButton>();
		Program.Run("hover playButton");
		Assert.Equal(play.buttonPushed, play.guiTexture.texture);
		// The exit is sent directly, so Program's hovered still holds playButton and the later
		// click sends no new enter.
		play.gameObject.SendMessage("OnMouseExit");
		Assert.Equal(play.buttonNormal, play.guiTexture.texture);
		Program.Run("click playButton");
		Assert.NotNull(Find("player"));
		Program.Run("click menuButton");
		Assert.Null(Find("player"));
		Assert.NotNull(Find("statsNGoals"));
	}
	
	[Fact]
	public void MusicStopsForTheRoundAndStaysOne () {
		Program.Start();
		Assert.True(GameMusic.Instance.audio.isPlaying);
		Program.Run("click playButton");
		Assert.False(GameMusic.Instance.audio.isPlaying);
		Program.Run("click menuButton");
		Assert.True(GameMusic.Instance.audio.isPlaying);
		Assert.Single(GameObject.scene, o => o.GetComponent<GameMusic>() != null);
	}
	
	[Fact]
	public void BackgroundIsScaledToTheScreenPlusAMargin () {
		var log = Log();
		Round();
		var scale = Find("background").transform.localScale;
		// Worked: 1080 / (4 × 192) = 1.40625 and 1920 / (8 × 192) = 1.25, each times 1.15 for the
		// margin.
		Assert.Equal(1080f / (4 * 192) * 1.15f, scale.x, 4);
		Assert.Equal(1920f / (8 * 192) * 1.15f, scale.y, 4);
		Assert.Contains("BG S: " + scale.x + "x" + scale.y, log.ToString());
		
		var background = Find("background");
		background.transform.position = new Vector3(1, 2, 0);
		background.transform.localScale = new Vector3(1, 1, 1);
		// Running Start again after moving and resetting the background must give the same scale,
		// so the result depends on neither the old scale nor the position.
		background.SendMessage("Start");
		Assert.Equal(scale, background.transform.localScale);
	}
	
	[Fact]
	public void TestBannerOutlivesLoadsAndStylesItsSkin () {
		// The width is halved only for the first frame, so the skin's font size is worked out at
		// 540 pixels, against the 1080 that FONT_SIZE is based on.
		Screen.width = 540;
		Program.Start();
		Program.Run("wait 0.02");
		Screen.width = 1080;
		var banner = GameObject.scene.Last(o => o.name == "TestBanner");
		var style = ((GUISkin)Resources.Load("MySkin")).FindStyle("LableTest");
		Assert.Equal(32, style.fontSize);
		Assert.Equal(Color.black, style.normal.textColor);
		Program.Run("click playButton");
		Assert.True(banner);
	}
	
	[Fact]
	public void ItemPlaysItsSoundOnlyWhenItHitsTheKeeper () {
		// The pointer is set before the round so the keeper starts at x 0. Its top is at −3.8, so
		// the clone at x 0 falls onto it, while the one at x 2 passes beside it.
		Program.Run("mouse 540");
		Round();
		var hit = Drop(Controller().objectGame[0], 0, -3.4f);
		var miss = Drop(Controller().objectGame[0], 2, -3.4f);
		Program.Run("wait 0.3");
		Assert.True(hit.GetComponent<AudioSource>().isPlaying);
		Assert.False(miss.GetComponent<AudioSource>().isPlaying);
	}
}
