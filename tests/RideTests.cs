/*
 * Plays the ride scene, level 2, against the player object "Nissan R34", the GameGUI on
 * "Controller" that pays dollars and draws popups, CollisionDetection's failed flag and the pause
 * and failed menus. Accord1 sits in the player's lane, so tests either disable it to avoid a crash
 * or move it onto the player with Crash. Statics such as score, coins, Speed, isLevelFailed and
 * keyboardInput are checked to reset on each load.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RideTests : World {

	static GameObject Player { get { return Find("Nissan R34"); } }
	static GameGUI Gui { get { return Find("Controller").GetComponent<GameGUI>(); } }

	static void Ride () {
		Engine.Load(2);
		Engine.Step();
	}

	// The car in the player's lane, moved onto the player.
	static void Crash () {
		Find("Accord1").transform.position = Player.transform.position;
		Frames(2);
	}

	[Fact]
	public void ThePlayerRidesAtTheGameSpeedAndSteersOnTheArrowKeys () {
		Ride();
		Input.Press(KeyCode.RightArrow);
		Frames(30);
		Input.Release(KeyCode.RightArrow);
		// Holding right for 30 frames leaves the player at x 257.5, and the keyboardInput flag is
		// mirrored into its pref as "True" or "False".
		Assert.Equal(257.5f, Player.transform.position.x, 0.01f);
		Frames(29);
		Assert.Equal(100, Player.transform.position.z, 0.01f);
		Assert.Equal("True", PlayerPrefs.GetString("keyboardInput"));

		touchscreen.keyboardInput = false;
		Frames(10);
		Assert.Equal(100, Player.transform.position.z, 0.01f);
		Assert.Equal("False", PlayerPrefs.GetString("keyboardInput"));
		NoErrors();
	}

	[Fact]
	public void RidingIntoTheCarAheadFailsTheLevelAndALoadStartsUnfailed () {
		Ride();
		// Left in its lane, Accord1 reaches the player within 90 frames.
		Frames(90);
		Assert.True(CollisionDetection.isLevelFailed);
		Engine.Load(2);
		Assert.False(CollisionDetection.isLevelFailed);
		Assert.True(touchscreen.keyboardInput);
	}

	[Fact]
	public void AddDollarsPaysScoresAndShowsARisingFadingPopup () {
		Ride();
		Find("Accord1").SetActive(false);
		Gui.AddDollars(30);
		// One AddDollars(30) adds 1 to score and 30 to coins, stores 30 under coinCounter, and
		// prints the amount before the coin sound; the score text catches up only on the next
		// frame.
		Assert.Equal(1, GameControl.score);
		Assert.Equal(30, GameControl.coins);
		Assert.Equal(30, PlayerPrefs.GetInt("coinCounter"));
		Assert.Equal(new[] { "log 30", "sound coin" }, Lines.Skip(Lines.Count - 2));
		Engine.Step();
		Assert.Equal("1", Find("CoinText").GetComponent<Text>().text);
		float y = Drawn("+30$").screen.y;
		Frames(30);
		// GUI y grows downward, so a smaller y means the popup rose; 61 frames in, it is gone.
		Assert.True(Drawn("+30$").screen.y < y);
		Frames(31);
		Assert.Null(Drawn("+30$"));
		NoErrors();
	}

	[Theory]
	[InlineData(19, 10)]
	[InlineData(29, 10)]
	[InlineData(49, 20)]
	[InlineData(69, 25)]
	[InlineData(99, 50)]
	public void ScoresOf20To100PayBonusDollars (int score, int bonus) {
		Ride();
		Find("Accord1").SetActive(false);
		GameControl.score = score;
		Gui.AddDollars(10);
		Frames(62);
		Assert.NotNull(Drawn("Bonus " + bonus + "$"));
		Assert.Equal(10 + bonus, GameControl.coins);
	}

	[Theory]
	[InlineData(5, 5)]
	[InlineData(0, 1)]
	public void AFailedRunSavesItsCoinsOnceAndKeepsTheBestScore (int best, int kept) {
		Prefs("first_start=false", "coins_collected=100", "best_score=" + best);
		Ride();
		Gui.AddDollars(30);
		Crash();
		Frames(30);
		Assert.Equal("130", SavedPref("coins_collected"));
		Assert.Equal(kept.ToString(), SavedPref("best_score"));
	}

	[Fact]
	public void EachRunStartsFromScoreCoinsAndSpeedAfresh () {
		GameControl.score = 5;
		GameControl.coins = 9;
		GameControl.Speed = 150;
		Ride();
		Assert.Equal(0, GameControl.score);
		Assert.Equal(0, GameControl.coins);
		Assert.Equal(100, GameControl.Speed);
	}

	[Fact]
	public void SetSpeedLimitsAddsOnlyWhileUnderTopSpeed () {
		GameControl.Speed = 230;
		GameControl.SetSpeedLimits(20);
		// 230 plus 20 reaches 250; the second call, made at 250, adds nothing.
		Assert.Equal(250, GameControl.Speed);
		GameControl.SetSpeedLimits(20);
		Assert.Equal(250, GameControl.Speed);
	}

	[Fact]
	public void StartHidesTheMenusAndShowsTheBanner () {
		Ride();
		foreach (string menu in new[] { "PauseMenu", "LevelFailedMenu", "levelCompleteMenu", "LoadingBar" })
			Assert.Null(Find(menu));
		Assert.NotNull(Find("btn_Pause"));
		Assert.Contains("ad banner", Lines);
	}

	[Fact]
	public void EscapePausesAndResumes () {
		Ride();
		Key(KeyCode.Escape);
		Assert.NotNull(Find("PauseMenu"));
		Assert.Null(Find("Speed"));
		Assert.Null(Find("Coin"));
		Assert.Null(Find("btn_Pause"));
		Assert.True(AudioListener.pause);
		Assert.False(touchscreen.keyboardInput);
		Assert.Contains("sound click", Lines);
		// Time.timeScale is still 1 right after the pause and reaches 0 only once 30 frames have
		// passed.
		Assert.Equal(1, Time.timeScale);
		Frames(30);
		Assert.Equal(0, Time.timeScale);
		float z = Player.transform.position.z;

		Key(KeyCode.Escape);
		Assert.Equal(1, Time.timeScale);
		Assert.Null(Find("PauseMenu"));
		Assert.NotNull(Find("Coin"));
		Assert.False(AudioListener.pause);
		Assert.True(touchscreen.keyboardInput);
		Engine.Step();
		Assert.True(Player.transform.position.z > z);

		// A resume within the half second keeps time going.
		Key(KeyCode.Escape);
		Frames(10);
		Key(KeyCode.Escape);
		Frames(30);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void AFailedLevelShowsItsMenuWithTheScoreAndEscapeNoLongerPauses () {
		Ride();
		Gui.AddDollars(30);
		Engine.Step();
		Crash();
		Assert.NotNull(Find("LevelFailedMenu"));
		Assert.Equal("1", Find("LevelFailedText").GetComponent<Text>().text);
		Assert.Null(Find("Coin"));
		Assert.Null(Find("btn_Pause"));
		Assert.False(touchscreen.keyboardInput);
		Key(KeyCode.Escape);
		// After a failure, Escape no longer opens the pause menu.
		Assert.Null(Find("PauseMenu"));
	}

	[Theory]
	[InlineData("Restart", "ad admob interstitial", 2)]
	[InlineData("FailedRestart", "ad unity interstitial", 2)]
	[InlineData("Exit", "ad admob interstitial", 0)]
	[InlineData("FailedExit", "ad unity interstitial", 0)]
	[InlineData("Levels", null, 2)]
	public void TheMenuButtonsShowAnAdAndTheLoadingBarAndLoadALevel (string button, string ad, int level) {
		Ride();
		if (button.StartsWith("Failed"))
			Crash();
		else {
			Key(KeyCode.Escape);
			Frames(30);
		}
		// Clearing the lines makes the ad line, if any, the first one the button prints.
		Lines.Clear();
		// The bar is read through UIGameManager because GameObject.Find returns only active
		// objects, and the bar starts hidden.
		GameObject bar = Find("Controller").GetComponent<UIGameManager>().LoadingBar;
		Assert.True(Scenes.Press(button));
		if (ad != null) {
			Assert.Equal(ad, Lines[0]);
			Assert.True(bar.activeSelf);
			// The ad shows for five seconds, paused or not, before the load.
			Frames(290);
			Assert.DoesNotContain(Lines, l => l.StartsWith("scene"));
			// The 290 frames end before any scene line, and the 20 more cross the start of the
			// load.
			Frames(20);
		}
		// Levels shows no ad and loads at once; after any press, time runs at scale 1 and audio is
		// unpaused.
		Assert.Equal(level, Engine.LoadedLevel);
		Assert.Contains("scene " + level + " " + Application.loadedLevelName, Lines);
		Assert.Equal(1, Time.timeScale);
		Assert.False(AudioListener.pause);
	}

	[Fact]
	public void TheCameraFollowsBehindAndAboveLookingAhead () {
		Ride();
		Frames(60);
		Transform camera = Find("Camera").transform, player = Player.transform;
		Assert.Equal(player.position.z - 10, camera.position.z, 0.01f);
		Assert.Equal(player.position.x, camera.position.x, 0.01f);
		Assert.InRange(camera.position.y, 4.5f, 5);
		Vector3 ahead = player.position + new Vector3(0, 4, 20) - camera.position, forward = camera.TransformDirection(Vector3.forward);
		// forward is a unit vector, so a dot product above 0.999 times the distance means the
		// camera looks within about 2.6 degrees of the point 4 above and 20 ahead of the player.
		Assert.True(forward.x * ahead.x + forward.y * ahead.y + forward.z * ahead.z > 0.999f * ahead.magnitude);
	}
}
