using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[CollectionDefinition("engine", DisableParallelization = true)]
public class EngineCollection { }

// Each test starts a new engine with the game's scenes registered, its own prefs file and the
// printed lines collected; the engine's state is static, so the tests run one at a time.
[Collection("engine")]
public abstract class World : IDisposable {
	protected readonly List<string> Lines = new List<string>();
	protected readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");

	protected World () {
		Environment.SetEnvironmentVariable("PLAYERPREFS", PrefsFile);
		Engine.Reset();
		Engine.Output = Lines.Add;
		Scenes.Register();
		GameControl.PlayerBike = "HayabusaBike";
	}

	public void Dispose () {
		Engine.Output = Console.WriteLine;
		File.Delete(PrefsFile);
	}

	// Prefs as a player's earlier runs left them, read at the engine's next use.
	protected void Prefs (params string[] lines) {
		File.WriteAllLines(PrefsFile, lines);
		Engine.Reset();
		Engine.Output = Lines.Add;
	}

	protected string SavedPref (string name) {
		return File.ReadAllLines(PrefsFile).Where(l => l.StartsWith(name + "=")).Select(l => l.Substring(name.Length + 1)).SingleOrDefault();
	}

	protected static void Frames (int n) {
		for (int i = 0; i < n; i++)
			Engine.Step();
	}

	protected static void Click (float x, float y) {
		Input.Click(x, y);
		Engine.Step();
	}

	protected static void Key (KeyCode key) {
		Input.Press(key);
		Engine.Step();
		Input.Release(key);
		Engine.Step();
	}

	protected static GUI.Drawn Drawn (string name) { return Engine.LastDrawn.LastOrDefault(d => d.name == name); }

	// Runs a frame, then clicks the middle of what it drew under that name.
	protected static void ClickOn (string name) {
		Engine.Step();
		Rect r = Drawn(name).screen;
		Click(r.x + r.width / 2, r.y + r.height / 2);
	}

	protected static GameObject Find (string name) { return GameObject.Find(name); }

	protected void NoErrors () { Assert.DoesNotContain(Lines, l => l.StartsWith("error")); }
}
