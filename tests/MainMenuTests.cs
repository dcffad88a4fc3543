/*
 * Drives the main menu scene, level 0, through the engine harness. It clicks at fixed screen
 * points or on the centre of a named drawn item. It then checks GameControl state, the saved prefs
 * file, what was drawn last and the lines printed for sounds and opened pages.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MainMenuTests : World {

	[Fact]
	public void FirstStartLocksTheBikesOnceAndLaterStartsLeaveThePrefs () {
		Engine.Load(0);
		Engine.Step();
		Assert.Equal("true", SavedPref("HayabusaBikeBlue"));
		Assert.Equal("true", SavedPref("HarleyVRodDef"));
		Assert.Equal("true", SavedPref("HarleyVRodRed"));
		Assert.Equal("0", SavedPref("coins_collected"));
		Assert.Equal("false", SavedPref("first_start"));

		Prefs("first_start=false", "coins_collected=500", "HarleyVRodDef=false");
		Engine.Load(0);
		Engine.Step();
		Assert.Equal(500, PlayerPrefs.GetInt(GameControl.COINS_KEY));
		Assert.Equal("false", PlayerPrefs.GetString(GameControl.HARLEY_DEF_LOCKED_KEY));
	}

	[Fact]
	public void SoundToggleFlipsTheVolumeAndTheButtonImage () {
		Engine.Load(0);
		Click(60, 480);
		Engine.Step();
		Assert.False(GameControl.GetInstance().VolumeOn);
		Assert.NotNull(Drawn("btnSoundPressed"));
		Click(60, 480);
		Engine.Step();
		Assert.True(GameControl.GetInstance().VolumeOn);
		Assert.NotNull(Drawn("btnSound"));
	}

	[Fact]
	public void PlayShowsTheLoadingScreenAndLoadsTheBikeSelection () {
		Engine.Load(0);
		ClickOn("btnPlay");
		Assert.Contains("sound click", Lines);
		Assert.NotNull(Drawn("LoadingBg"));
		Assert.NotNull(Drawn("Loading..."));
		Assert.Equal(1, Engine.LoadedLevel);
	}

	[Fact]
	public void RateClicksAndMoreAppsOpensTheDeveloperPage () {
		Engine.Load(0);
		Click(900, 510);
		// Loading prints two lines first, so skipping them leaves only the click sound: this click
		// opens no page.
		Assert.Equal(new[] { "sound click" }, Lines.Skip(2));
		ClickOn("btnMoreApps");
		Assert.Equal("sound click", Lines[3]);
		Assert.StartsWith("open https://play.google.com/store/apps/developer?id=", Lines[4]);
	}

	[Fact]
	public void AboutOpensItsPageWhoseMoreAppsAndBackWork () {
		Engine.Load(0);
		ClickOn("btnAbout");
		Engine.Step();
		Assert.NotNull(Drawn("aboutus"));
		Click(940, 515);
		string menuPage = Lines.Last();
		Assert.StartsWith("open https://play.google.com/store/apps/developer?id=", menuPage);
		ClickOn("ButtonBackOff");
		Engine.Step();
		Assert.Null(Drawn("aboutus"));
		// Of the three clicks so far, only two log the click sound.
		Assert.Equal(2, Lines.Count(l => l == "sound click"));
		ClickOn("btnMoreApps");
		// The menu's More Apps opens a different page from the About page's.
		Assert.NotEqual(menuPage, Lines.Last());
	}

	[Fact]
	public void EscapeQuits () {
		Engine.Load(0);
		Key(KeyCode.Escape);
		Assert.True(Engine.QuitRequested);
		Assert.Equal("false", SavedPref("first_start"));
	}

	[Fact]
	public void ZoomOutButtonScalesAndMovesThePlayButtonOverASecond () {
		Engine.Load(0);
		Engine.Step();
		Find("Main Camera").GetComponent<MainMenuScript>().ZoomOutButton();
		Frames(30);
		// After 30 frames the width is still between 220 and 250; after 61 the rect is exactly
		// 550, 280, 220, 220, compared as text.
		Assert.InRange(Drawn("btnPlay").screen.width, 221, 249);
		Frames(31);
		Assert.Equal(new Rect(550, 280, 220, 220).ToString(), Drawn("btnPlay").screen.ToString());
		NoErrors();
	}
}
