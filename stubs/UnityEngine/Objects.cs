// Stand-in for the Unity engine (not Unity's code): objects, components, the transform hierarchy
// and the script base class, written from what the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	/// <summary>
	/// Stub of Unity's object, GameObject, Component, Transform and MonoBehaviour classes, holding
	/// every GameObject in the engine's list and running Awake through the engine when objects are
	/// made or switched on. Instantiate here accepts only a GameObject: a Component passed in fails
	/// the cast, unlike Unity, which clones the component's GameObject and returns the copied
	/// component. The stub copies components with MemberwiseClone, so arrays and lists stay shared
	/// with the original and private fields are copied too, while Unity copies serialized arrays
	/// and leaves non-serialized private fields at their defaults. GameObject.Find matches a whole
	/// name only, while Unity also accepts a '/' path.
	/// </summary>
	public class Object {
		public virtual string name { get; set; }
		internal bool destroyed;

		// As in Unity, a destroyed object tests false.
		public static implicit operator bool (Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

		public static void Destroy (Object obj) { Engine.destroyQueue.Add(obj); }

		// Clones a GameObject's hierarchy; references inside it are pointed at the copies.
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			var map = new Dictionary<Object, Object>();
			GameObject copy = Clone((GameObject)original, null, map);
			copy.name = original.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (Object o in map.Values) {
				if (!(o is Component c) || c is Transform)
					continue;
				for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.GetValue(c) is Object v && map.TryGetValue(v, out Object mapped))
							f.SetValue(c, mapped);
			}
			Engine.Awaken(copy);
			return copy;
		}

		static GameObject Clone (GameObject source, Transform parent, Dictionary<Object, Object> map) {
			var copy = new GameObject(source.name);
			copy.activeSelfValue = source.activeSelfValue;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.parent = parent;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			foreach (Component c in source.components) {
				if (c is Transform)
					continue;
				var clone = (Component)c.MemberwiseClone();
				clone.go = copy;
				if (clone is MonoBehaviour b)
					b.awoken = b.started = false;
				copy.components.Add(clone);
				map[c] = clone;
			}
			foreach (Transform child in source.transform.children)
				Clone(child.gameObject, copy.transform, map);
			return copy;
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		public Transform transform { get; private set; }

		public GameObject (string name) {
			this.name = name;
			Engine.objects.Add(this);
			transform = AddComponent<Transform>();
		}

		public bool activeSelf { get { return activeSelfValue; } }
		internal bool activeInHierarchy {
			get { return activeSelfValue && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive (bool value) {
			activeSelfValue = value;
			if (value)
				Engine.Awaken(this);
		}

		// Public GUIStyle fields are filled as Unity's serializer fills them; Awake runs at once
		// on an active object.
		public T AddComponent<T> () where T : Component, new() {
			var c = new T();
			c.go = this;
			components.Add(c);
			foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
				if (f.FieldType == typeof(GUIStyle) && f.GetValue(c) == null)
					f.SetValue(c, new GUIStyle());
			if (transform != null)
				Engine.Awaken(this);
			return c;
		}

		public T GetComponent<T> () {
			foreach (Component c in components)
				if (c is T found && !c.destroyed)
					return found;
			return default(T);
		}

		public Component GetComponent (string type) {
			return components.Find(c => c.GetType().Name == type && !c.destroyed);
		}

		public Component[] GetComponentsInChildren (Type type) {
			var found = new List<Component>();
			Collect(transform, type, found);
			return found.ToArray();
		}

		static void Collect (Transform t, Type type, List<Component> found) {
			if (!t.gameObject.activeInHierarchy)
				return;
			found.AddRange(t.gameObject.components.FindAll(c => type.IsInstanceOfType(c) && !c.destroyed));
			foreach (Transform child in t.children)
				Collect(child, type, found);
		}

		public static GameObject Find (string name) {
			return Engine.objects.Find(o => o.name == name && o.activeInHierarchy);
		}
	}

	public class Component : Object {
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }

		public T GetComponent<T> () { return go.GetComponent<T>(); }
		public Component GetComponent (string type) { return go.GetComponent(type); }

		// The old shortcuts.
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		internal T GetComponentInParent<T> () where T : Component {
			for (Transform t = transform; t != null; t = t.parent)
				if (t.GetComponent<T>() is T found)
					return found;
			return null;
		}
	}

	public class Transform : Component {
		Transform parentValue;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPositionValue;
		Quaternion localRotationValue = Quaternion.identity;

		// Keeps the world pose, as Unity's parent setter does.
		public Transform parent {
			get { return parentValue; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				if (parentValue != null)
					parentValue.children.Remove(this);
				parentValue = value;
				if (value != null)
					value.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Vector3 localPosition { get { return localPositionValue; } set { localPositionValue = value; } }
		public Quaternion localRotation { get { return localRotationValue; } set { localRotationValue = value.Normalized(); } }

		public Vector3 position {
			get { return parentValue == null ? localPositionValue : parentValue.TransformPoint(localPositionValue); }
			set { localPositionValue = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * (value - parentValue.position); }
		}

		public Quaternion rotation {
			get { return parentValue == null ? localRotationValue : parentValue.rotation * localRotationValue; }
			set {
				Quaternion q = value.Normalized();
				localRotationValue = parentValue == null ? q : (Quaternion.Inverse(parentValue.rotation) * q).Normalized();
			}
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }

		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint (Vector3 p) { return position + rotation * p; }
		public Vector3 TransformDirection (Vector3 d) { return rotation * d; }
		public void Translate (Vector3 t) { position += rotation * t; }
		public void RotateAround (Vector3 axis, float angle) { rotation = Quaternion.AngleAxis(angle, axis) * rotation; }

		public void LookAt (Transform target) {
			if (target)
				LookAt(target.position);
		}
		public void LookAt (Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }

		// A path of child names separated by '/'; inactive children are found too.
		public Transform Find (string path) {
			Transform t = this;
			foreach (string part in path.Split('/')) {
				t = t.children.Find(c => c.name == part && !c.destroyed);
				if (t == null)
					return null;
			}
			return t;
		}
	}

	public class MonoBehaviour : Component {
		internal bool awoken, started;

		public void StartCoroutine (IEnumerator routine) { Engine.StartCoroutine(this, routine); }

		// Calls the named method, with the value where it takes one, as a coroutine where it returns one.
		public void StartCoroutine (string methodName, object value) {
			MethodInfo m = Engine.FindMethod(GetType(), methodName);
			object result = Engine.Call(this, m, m.GetParameters().Length == 1 ? new[] { value } : null);
			if (result is IEnumerator routine)
				StartCoroutine(routine);
		}

		public void Invoke (string methodName, float time) { Engine.invokes.Add(new Engine.Invocation(this, methodName, Time.time + time)); }
		public void CancelInvoke (string methodName) { Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }

		public static void print (object message) { Debug.Log(message); }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute {
		public AddComponentMenu (string menuName) { }
	}
}
