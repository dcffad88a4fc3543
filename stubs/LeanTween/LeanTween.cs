// Stand-in for the LeanTween tweening library (not served by NuGet; not its code), written from
// this game's calls: move, alpha, rotate and scale change an LTRect over game time with the named
// easing, after an optional delay, and call the completion when done. An object that LeanTween
// keeps in the scene updates the tweens each frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { linear, easeOutQuad, easeOutElastic }

public class LTRect {
	Rect value;
	public float alpha = 1;
	public float rotation;

	public LTRect (float x, float y, float width, float height) { value = new Rect(x, y, width, height); }

	public Rect rect { get { return value; } internal set { this.value = value; } }
}

public class LTDescr {
	internal float time, delay, passed;
	internal LeanTweenType ease;
	internal Func<float[]> read;
	internal Action<float[]> write;
	internal float[] from, to;
	internal Action onComplete;

	public LTDescr setEase (LeanTweenType easeType) { ease = easeType; return this; }
	public LTDescr setDelay (float delay) { this.delay = delay; return this; }
	public LTDescr setOnComplete (Action onComplete) { this.onComplete = onComplete; return this; }

	// Advances by dt; true when done.
	internal bool Update (float dt) {
		if (delay > 0) {
			delay -= dt;
			return false;
		}
		if (from == null)
			from = read();
		passed += dt;
		float t = time <= 0 ? 1 : Math.Min(passed / time, 1);
		float e = Ease(t);
		var now = new float[to.Length];
		for (int i = 0; i < to.Length; i++)
			now[i] = from[i] + (to[i] - from[i]) * e;
		write(now);
		return t >= 1;
	}

	float Ease (float t) {
		switch (ease) {
		case LeanTweenType.easeOutQuad:
			return 1 - (1 - t) * (1 - t);
		case LeanTweenType.easeOutElastic:
			return t <= 0 || t >= 1 ? t : (float)(Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * 2 * Math.PI / 3) + 1);
		default:
			return t;
		}
	}
}

public static class LeanTween {
	static readonly List<LTDescr> tweens = new List<LTDescr>();
	static GameObject holder;

	class Updater : MonoBehaviour {
		void Update () {
			foreach (LTDescr d in tweens.ToArray())
				if (tweens.Contains(d) && d.Update(Time.deltaTime)) {
					tweens.Remove(d);
					d.onComplete?.Invoke();
				}
		}
	}

	static LTDescr Add (float time, Func<float[]> read, Action<float[]> write, params float[] to) {
		if (!holder) {
			tweens.Clear();
			holder = new GameObject("~LeanTween");
			holder.AddComponent<Updater>();
		}
		var d = new LTDescr { time = time, read = read, write = write, to = to };
		tweens.Add(d);
		return d;
	}

	public static LTDescr move (LTRect ltRect, Vector2 to, float time) {
		return Add(time, () => new[] { ltRect.rect.x, ltRect.rect.y },
			v => ltRect.rect = new Rect(v[0], v[1], ltRect.rect.width, ltRect.rect.height), to.x, to.y);
	}

	// The options are name, value pairs; "ease" is the one this game passes.
	public static LTDescr move (LTRect ltRect, Vector2 to, float time, object[] optional) {
		LTDescr d = move(ltRect, to, time);
		for (int i = 0; i + 1 < optional.Length; i += 2)
			if ((string)optional[i] == "ease")
				d.setEase((LeanTweenType)optional[i + 1]);
		return d;
	}

	public static LTDescr scale (LTRect ltRect, Vector2 to, float time) {
		return Add(time, () => new[] { ltRect.rect.width, ltRect.rect.height },
			v => ltRect.rect = new Rect(ltRect.rect.x, ltRect.rect.y, v[0], v[1]), to.x, to.y);
	}

	public static LTDescr alpha (LTRect ltRect, float to, float time) {
		return Add(time, () => new[] { ltRect.alpha }, v => ltRect.alpha = v[0], to);
	}

	public static LTDescr rotate (LTRect ltRect, float to, float time) {
		return Add(time, () => new[] { ltRect.rotation }, v => ltRect.rotation = v[0], to);
	}
}
