/*
 * Drives the bike-selection level, level 1, on the engine stub: it loads the level, advances
 * frames, clicks drawn controls by name and checks transforms, drawn items, saved prefs, the
 * loaded level and printed lines. Most tests call SelectionReady first, so the bike's ride-in is
 * over before any click. The first theory checks the screen both during and after the ride-in.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BikeSelectionTests : World {

	// The bike has ridden in and the frames and circle menu stand.
	static void SelectionReady () {
		Engine.Load(1);
		Frames(170);
	}

	/// <summary>
	/// GetComponentsInChildren skips inactive subtrees, so a part under an inactive object is not
	/// found and First throws.
	/// </summary>
	static Transform Part (GameObject bike, string name) {
		return bike.GetComponentsInChildren(typeof(Transform)).Cast<Transform>().First(t => t.name == name);
	}

	[Theory]
	[InlineData("HayabusaBike", "FrontWheeling", "FrontWheelingDown")]
	[InlineData("HarleyVRodRed", null, "Stunt")]
	public void TheChosenBikeRidesInThenTheFramesAndTheCircleMenuCome (string name, string bikeClip, string riderClip) {
		// PlayerBike is set before loading so the scene builds that bike; the next assert checks
		// that exactly one of the four bikes exists.
		GameControl.PlayerBike = name;
		Engine.Load(1);
		Frames(2);
		GameObject bike = Find(name);
		Assert.Single(new[] { "HayabusaBike", "HayabusaBikeBlue", "HarleyVRodDef", "HarleyVRodRed" }, n => Find(n) != null);
		// The rear wheel's rotation is taken before one more step and compared after it, so the
		// test needs the wheels to be turning during the ride-in.
		Quaternion wheel = Part(bike, "tyre_b").rotation;
		Engine.Step();
		Assert.NotEqual(wheel, Part(bike, "tyre_b").rotation);
		Assert.Null(Drawn("Circular_Menu"));

		Frames(170);
		// The bike stops between z 9.8 and 10; the Harley row passes null for bikeClip because
		// only the rider's clip is checked for that bike.
		Assert.InRange(bike.transform.position.z, 9.8f, 10);
		if (bikeClip != null)
			Assert.True(bike.transform.animation[bikeClip].enabled);
		Assert.True(Part(bike, "character").animation[riderClip].enabled);
		Assert.Equal(18, Drawn("Frame1").screen.y, 0.5f);
		Assert.NotNull(Drawn("Circular_Menu"));
		Transform camera = Find("Main Camera").transform;
		// Both vectors use the camera's unit forward, so the dot product exceeding 0.999 times the
		// distance means the camera points within about 2.6 degrees of a spot 1 unit above the
		// bike.
		Vector3 toBike = bike.transform.position + Vector3.up - camera.position, forward = camera.TransformDirection(Vector3.forward);
		Assert.True(forward.x * toBike.x + forward.y * toBike.y + forward.z * toBike.z > 0.999f * toBike.magnitude);
		NoErrors();
	}

	[Fact]
	public void TheTopFrameShowsTheSavedCoinsAndTheBestScore () {
		// Prefs are written as key=value strings before the level loads; after one step the top
		// frame draws the saved coins and best score as text.
		Prefs("first_start=false", "coins_collected=700", "best_score=12");
		Engine.Load(1);
		Engine.Step();
		Assert.NotNull(Drawn("700"));
		Assert.NotNull(Drawn("12"));
	}

	[Fact]
	public void CircleButtonsTurnTheCircleAndShowTheBikeOrItsLockedImage () {
		// A bike pref of true marks that bike as locked; after the unlock in a later test the same
		// pref reads false.
		Prefs("HarleyVRodDef=true");
		SelectionReady();
		ClickOn("character2");
		Engine.Step();
		// After a click and one step the chosen button sits at screen y 97 to 100, so the circle
		// turns in a single frame.
		Assert.InRange(Drawn("character2").screen.y, 97, 100);
		Assert.NotNull(Drawn("Character2Locked"));
		Assert.NotNull(Drawn("Harley Davidson VRod"));
		Assert.NotNull(Drawn("Progress2"));
		Assert.NotNull(Drawn("Requires:"));
		// 600 is the price asked for the second bike, and the unlock test below pays exactly that:
		// 700 coins become 100.
		Assert.NotNull(Drawn("600"));
		Assert.Contains("sound rotate", Lines);

		ClickOn("character4");
		Engine.Step();
		Assert.InRange(Drawn("character4").screen.y, 97, 100);
		ClickOn("character1");
		Engine.Step();
		Assert.InRange(Drawn("character1").screen.y, 97, 100);
		Assert.NotNull(Drawn("CharacterBtn1"));
		Assert.NotNull(Drawn("Suzuki Hayabusa White"));
		Assert.Null(Drawn("Requires:"));
	}

	[Fact]
	public void TheCentreOpensTheUnlockDialogOrSwapsTheBike () {
		Prefs("HarleyVRodDef=true", "HarleyVRodRed=false");
		SelectionReady();
		// With no bike picked, the current one rides off and in again.
		ClickOn("CharacterBtn1");
		Frames(250);
		Assert.InRange(Find("HayabusaBike").transform.position.z, 9.8f, 10);
		ClickOn("character2");
		ClickOn("Character2Locked");
		Engine.Step();
		Assert.NotNull(Drawn("UnlockOff"));
		Assert.Null(Drawn("Circular_Menu"));
		ClickOn("CancelOff");

		ClickOn("character4");
		ClickOn("CharacterBtn4");
		// The choice is not applied at once: PlayerBike still names the old bike until it has
		// ridden off, which 130 frames cover.
		Assert.Equal("HayabusaBike", GameControl.PlayerBike);
		Frames(130);
		Assert.Null(Find("HayabusaBike"));
		Assert.Equal("HarleyVRodRed", GameControl.PlayerBike);
		GameObject red = Find("HarleyVRodRed");
		// The new bike then rides in over another 120 frames, and only then is the circle menu
		// drawn again.
		Frames(120);
		Assert.InRange(red.transform.position.z, 9.8f, 10);
		Assert.NotNull(Drawn("Circular_Menu"));
		NoErrors();
	}

	[Fact]
	public void UnlockPaysThePriceOnlyWithEnoughCoinsAndCancelCloses () {
		Prefs("first_start=false", "coins_collected=700", "HayabusaBikeBlue=true", "HarleyVRodDef=true", "HarleyVRodRed=true");
		SelectionReady();
		ClickOn("character3");
		ClickOn("Character3Locked");
		ClickOn("UnlockOff");
		// Unlocking the third bike with 700 coins leaves both the coins and the lock untouched, so
		// that bike costs more than 700.
		Assert.Equal("700", SavedPref("coins_collected"));
		Assert.Equal("true", SavedPref("HayabusaBikeBlue"));

		ClickOn("character2");
		ClickOn("Character2Locked");
		ClickOn("UnlockOff");
		// 700 minus the 600 price leaves 100, and the second bike's pref turns false, which is the
		// unlocked state.
		Assert.Equal("100", SavedPref("coins_collected"));
		Assert.Equal("false", SavedPref("HarleyVRodDef"));
		Engine.Step();
		Assert.NotNull(Drawn("100"));
		Assert.NotNull(Drawn("CharacterBtn2"));

		ClickOn("character4");
		ClickOn("Character4Locked");
		// Cancel closes the dialog without paying; coins stay 100 and the fourth bike stays
		// locked.
		ClickOn("CancelOff");
		Engine.Step();
		Assert.Null(Drawn("UnlockOff"));
		Assert.Equal("100", SavedPref("coins_collected"));
		Assert.Equal("true", SavedPref("HarleyVRodRed"));
	}

	[Fact]
	public void BackGoesToTheMenuAndPlayOnlyWithAnOpenBikeToTheRide () {
		SelectionReady();
		ClickOn("ButtonBackOff");
		Assert.Equal(0, Engine.LoadedLevel);

		Prefs("HarleyVRodDef=true");
		SelectionReady();
		ClickOn("character2");
		Engine.Step();
		// The Play button is not drawn while the circle points at a locked bike, and clicking it
		// on an open bike loads level 2.
		Assert.Null(Drawn("ButtonPlayOff"));
		ClickOn("character1");
		ClickOn("ButtonPlayOff");
		Assert.Contains("log play", Lines);
		Assert.Equal(2, Engine.LoadedLevel);
	}

	[Fact]
	public void BikeAnimationIsTheSameScreenUnderAnotherName () {
		// Level 1 is registered again with a BikeAnimation script on the camera, given a click
		// sound, and the same flow of ride-in, unlock, swap and play must pass.
		Engine.Register(1, "BikeSelection", () => Scenes.BikeSelection(camera => {
			var menu = camera.AddComponent<BikeAnimation>();
			menu.ClickSound = new AudioClip { name = "click" };
		}));
		Prefs("first_start=false", "coins_collected=700", "HarleyVRodDef=true");
		SelectionReady();
		Assert.InRange(Find("HayabusaBike").transform.position.z, 9.8f, 10);
		Assert.Equal(18, Drawn("Frame1").screen.y, 0.5f);
		ClickOn("CharacterBtn1");
		Frames(250);
		Assert.InRange(Find("HayabusaBike").transform.position.z, 9.8f, 10);
		ClickOn("character2");
		ClickOn("Character2Locked");
		ClickOn("UnlockOff");
		Assert.Equal("100", SavedPref("coins_collected"));
		ClickOn("CharacterBtn2");
		Frames(250);
		Assert.Equal("HarleyVRodDef", GameControl.PlayerBike);
		ClickOn("ButtonPlayOff");
		Assert.Equal(2, Engine.LoadedLevel);
		NoErrors();
	}
}
