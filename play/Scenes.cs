using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's three scenes, built in code with the objects, names, child paths, components and
/// inspector values that the scripts look up, as the scene files would hold them.
/// </summary>
public static class Scenes {

	public static void Register () {
		Engine.Register(0, "MainMenu", MainMenu);
		Engine.Register(1, "BikeSelection", () => BikeSelection(camera => {
			var menu = camera.AddComponent<BikeSelectionMenu>();
			menu.RotSound = Clip("rotate");
			menu.ClickSound = Clip("click");
		}));
		Engine.Register(2, "Game", Game);
	}

	static GameObject Make (string name, GameObject parent = null, Vector3 position = default(Vector3)) {
		var o = new GameObject(name);
		if (parent != null)
			o.transform.parent = parent.transform;
		o.transform.localPosition = position;
		return o;
	}

	static AudioClip Clip (string name) { return new AudioClip { name = name }; }

	static void MainMenu () {
		GameObject camera = Make("Main Camera");
		camera.AddComponent<AudioSource>().clip = Clip("click");
		camera.AddComponent<MainMenuScript>().BackgroundTexture = camera.AddComponent<GUITexture>();
	}

	// The bikes face -z and ride toward lower z past the markers: the camera turns with the bike
	// from FirstPosition, the front wheelie starts at ThirdPosition, the bike stops at
	// SecondPosition and rides off as far as ForthPosition.
	// addMenu puts the selection script on the camera, once the bikes and markers stand.
	public static void BikeSelection (Action<GameObject> addMenu) {
		foreach (string name in new[] { "HayabusaBike", "HayabusaBikeBlue", "HarleyVRodDef", "HarleyVRodRed" }) {
			GameObject bike = Make(name, null, new Vector3(0, 0, 24));
			bike.transform.rotation = Quaternion.Euler(0, 180, 0);
			bike.AddComponent<Animation>();
			Make("character", bike).AddComponent<Animation>();
			GameObject frame = name.StartsWith("Hayabusa") ? Make("hayabusa_backwheel", Make("hayabusa_frontwheel", bike)) : Make("body", bike);
			Make("tyre_f", Make("handle", frame, new Vector3(0, 0.4f, 0.7f)));
			Make("tyre_b", frame, new Vector3(0, 0.3f, -0.7f));
		}
		Make("FirstPosition", null, new Vector3(0, 0, 20));
		Make("ThirdPosition", null, new Vector3(0, 0, 14));
		Make("SecondPosition", null, new Vector3(0, 0, 10));
		Make("ForthPosition", null, new Vector3(0, 0, -6));

		GameObject camera = Make("Main Camera", null, new Vector3(5, 2, 6));
		camera.AddComponent<AudioSource>().clip = Clip("swoosh");
		addMenu(camera);
	}

	static void Game () {
		GameObject canvas = Make("Canvas");
		GameObject pauseMenu = Make("PauseMenu", canvas);
		foreach (string name in new[] { "Resume", "Restart", "Levels", "Exit" })
			Make(name, pauseMenu);
		GameObject failedMenu = Make("LevelFailedMenu", canvas);
		Text failedText = Make("LevelFailedText", failedMenu).AddComponent<Text>();
		Make("FailedRestart", failedMenu);
		Make("FailedExit", failedMenu);
		GameObject coin = Make("Coin", canvas);
		Text coinText = Make("CoinText", coin).AddComponent<Text>();

		GameObject player = Make("Nissan R34", null, new Vector3(250, 0, 0));
		player.AddComponent<touchscreen>();
		player.AddComponent<CollisionDetection>();
		player.AddComponent<BoxCollider>().size = new Vector3(1, 2, 2.5f);
		Make(GameControl.PlayerBike, player);

		GameObject camera = Make("Camera", null, new Vector3(250, 5, -10));
		camera.AddComponent<AudioSource>();
		var follow = camera.AddComponent<CameraSmoothFollow>();
		follow.target = player.transform;
		follow.TransformPosZ = 20;

		GameObject controller = Make("Controller");
		controller.AddComponent<AudioSource>();
		var gui = controller.AddComponent<GameGUI>();
		gui.PickCoinAudio = Resources.Load("coin") as AudioClip;
		gui.CoinText = coinText;
		var ui = controller.AddComponent<UIGameManager>();
		ui.PauseMenu = pauseMenu;
		ui.btn_Pause = Make("btn_Pause", canvas);
		ui.LevelFailedMenu = failedMenu;
		ui.LevelFailedText = failedText;
		ui.levelCompleteMenu = Make("levelCompleteMenu", canvas);
		ui.Speed = Make("Speed", canvas);
		ui.Coin = coin;
		ui.LoadingBar = Make("LoadingBar", canvas);
		ui.ClickedSound = Clip("click");

		// The traffic ahead, placed as the game's spawner places it.
		Traffic<AccordAIScript>("Accord1", 250, 80).setPosition(CarDirection.Normal);
		Traffic<AccordAIScript>("Accord2", 246, 150).setPosition(CarDirection.Right);
		Traffic<TruckAIScript>("Truck1", 254, 230).setPosition(CarDirection.Left);
		Traffic<AccordAIScript>("Accord3", 244, 320).setPosition(CarDirection.Normal);
		Traffic<TruckAIScript>("Truck2", 250, 420).setPosition(CarDirection.Static);
		Traffic<AccordAIScript>("Accord4", 256, 500).setPosition(CarDirection.Left);
	}

	static T Traffic<T> (string name, float x, float z) where T : MonoBehaviour, new() {
		GameObject vehicle = Make(name, null, new Vector3(x, 0, z));
		Make("RightIndicator", vehicle, new Vector3(1, 0.5f, -2)).AddComponent<Renderer>();
		Make("LeftIndicator", vehicle, new Vector3(-1, 0.5f, -2)).AddComponent<Renderer>();
		vehicle.AddComponent<Animation>();
		vehicle.AddComponent<AudioSource>();
		vehicle.AddComponent<BoxCollider>().size = typeof(T) == typeof(TruckAIScript) ? new Vector3(2.5f, 3.5f, 12) : new Vector3(2, 1.5f, 4.5f);
		return vehicle.AddComponent<T>();
	}

	// A button of the game scene's UI, pressed if its object is active: its UIGameManager handler
	// runs and a frame follows.
	public static bool Press (string button) {
		GameObject controller = GameObject.Find("Controller");
		UIGameManager ui = controller ? controller.GetComponent<UIGameManager>() : null;
		Action handler = ui == null ? null : button switch {
			"Pause" => ui.OnPause, "Resume" => ui.OnResume, "Restart" => ui.OnRestart, "Levels" => ui.OnLevels,
			"Exit" => ui.OnExit, "FailedRestart" => ui.failedOnRestart, "FailedExit" => ui.failedOnExit, _ => null
		};
		if (handler == null || !GameObject.Find(button == "Pause" ? "btn_Pause" : button))
			return false;
		handler();
		Engine.Step();
		return true;
	}
}
