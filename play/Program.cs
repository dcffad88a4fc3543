using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

// Starts the game at the main menu and reads commands, one a line, until quit, the end of input,
// or the game quitting: frames N, click X Y, key NAME, hold NAME N, press NAME, look, quit.
Scenes.Register();
Engine.Load(0);
string line;
while (!Engine.QuitRequested && (line = Console.ReadLine()) != null) {
	string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	if (word.Length == 0)
		continue;
	if (word[0] == "quit")
		break;
	try {
		switch (word[0]) {
		case "frames":
			for (int i = int.Parse(word[1]); i > 0 && !Engine.QuitRequested; i--)
				Engine.Step();
			break;
		case "click":
			Input.Click(float.Parse(word[1], CultureInfo.InvariantCulture), float.Parse(word[2], CultureInfo.InvariantCulture));
			Engine.Step();
			break;
		case "key":
			Input.Press(Enum.Parse<KeyCode>(word[1]));
			Engine.Step();
			Input.Release(Enum.Parse<KeyCode>(word[1]));
			Engine.Step();
			break;
		case "hold":
			Input.Press(Enum.Parse<KeyCode>(word[1]));
			for (int i = int.Parse(word[2]); i > 0 && !Engine.QuitRequested; i--)
				Engine.Step();
			Input.Release(Enum.Parse<KeyCode>(word[1]));
			break;
		case "press":
			if (!Scenes.Press(word[1]))
				Console.WriteLine("no active button " + word[1]);
			break;
		case "look":
			Look();
			break;
		default:
			Console.WriteLine("unknown command: " + line);
			break;
		}
	} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException) {
		Console.WriteLine("bad command: " + line);
	}
}
PlayerPrefs.Save();

// The screen as text: what the last frame drew, the active UI objects, and a status line.
static void Look () {
	Console.WriteLine("screen " + Engine.LoadedLevel + " " + Application.loadedLevelName);
	foreach (GUI.Drawn d in Engine.LastDrawn)
		Console.WriteLine("  " + d.kind + " " + (d.kind == "label" ? "\"" + d.name + "\"" : d.name) + " " + d.screen);
	GameObject canvas = GameObject.Find("Canvas");
	if (canvas)
		foreach (Transform t in canvas.GetComponentsInChildren(typeof(Transform)))
			if (t.gameObject != canvas)
				Console.WriteLine("  ui " + t.name + (t.GetComponent<Text>() is Text text ? " \"" + text.text + "\"" : ""));
	GameObject player = GameObject.Find("Nissan R34");
	Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "status time {0:F2} timeScale {1} player {2} speed {3} score {4} coins {5}",
		Time.time, Time.timeScale, player ? player.transform.position.ToString() : "-", GameControl.Speed, GameControl.score, GameControl.coins));
}
