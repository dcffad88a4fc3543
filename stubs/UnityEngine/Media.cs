// Stand-in for the Unity engine (not Unity's code): sound, animation, rendering and gizmos. Nothing
// is heard or seen: a sound played and a gizmo drawn print a line each.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	public class AudioClip : Object { }

	public static class AudioListener {
		public static bool pause;
	}

	public class AudioSource : Component {
		public AudioClip clip;
		public void Play () { Engine.Print("sound " + (clip ? clip.name : "(none)")); }
		public void PlayOneShot (AudioClip clip) { Engine.Print("sound " + (clip ? clip.name : "(none)")); }
	}

	public class AnimationState {
		public string name;
		public float speed = 1;
		public bool enabled;
	}

	// A clip's state is made the first time it is played.
	public class Animation : Component, IEnumerable {
		readonly List<AnimationState> states = new List<AnimationState>();

		public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }

		public bool Play (string animation) {
			if (this[animation] == null)
				states.Add(new AnimationState { name = animation });
			foreach (AnimationState s in states)
				s.enabled = s.name == animation;
			return true;
		}

		public IEnumerator GetEnumerator () { return states.GetEnumerator(); }
	}

	public class Material {
		public Color color = Color.white;
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material material = new Material();
	}

	public static class Gizmos {
		public static void DrawSphere (Vector3 center, float radius) { Engine.Print("gizmo sphere " + center + " " + radius); }
	}
}
