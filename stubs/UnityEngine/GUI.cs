// Stand-in for the Unity engine (not Unity's code): the immediate-mode GUI. Nothing is painted:
// every control is recorded with its screen rectangle and name (the renderer's stand-in), and
// a click is taken back through GUI.matrix and the groups to the first control it hits.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Texture : Object { }
	public class Texture2D : Texture { }

	public enum TextAnchor { MiddleLeft, MiddleCenter }
	public enum FontStyle { Normal, BoldAndItalic }

	public class GUIStyleState {
		public Texture2D background;
		public Color textColor;
	}

	public class GUIStyle {
		public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState();
		public int fontSize;
		public TextAnchor alignment;
		public FontStyle fontStyle;
	}

	public class GUITexture : Component {
		public Rect pixelInset;
	}

	public static class GUI {
		// kind: texture, label, button or toggle; name: the texture's, the label's text, or the
		// control's normal background.
		public record Drawn (string kind, string name, Rect screen);

		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static Color color = Color.white;

		internal static List<Drawn> drawn = new List<Drawn>();
		static readonly Stack<(Vector2 offset, Rect clip)> groups = new Stack<(Vector2, Rect)>();
		static Vector2? click;

		internal static void Begin (Vector2? point) {
			drawn = new List<Drawn>();
			click = point;
		}

		internal static void Reset () {
			matrix = Matrix4x4.identity;
			color = Color.white;
			groups.Clear();
		}

		static Vector2 Offset { get { return groups.Count == 0 ? new Vector2(0, 0) : groups.Peek().offset; } }

		public static void BeginGroup (Rect position) {
			Vector2 o = Offset;
			var r = new Rect(o.x + position.x, o.y + position.y, position.width, position.height);
			if (groups.Count > 0) {
				Rect c = groups.Peek().clip;
				float x = System.Math.Max(r.x, c.x), y = System.Math.Max(r.y, c.y);
				r = new Rect(x, y, System.Math.Max(0, System.Math.Min(r.x + r.width, c.x + c.width) - x),
					System.Math.Max(0, System.Math.Min(r.y + r.height, c.y + c.height) - y));
			}
			groups.Push((new Vector2(o.x + position.x, o.y + position.y), r));
		}

		public static void EndGroup () { groups.Pop(); }

		public static void DrawTexture (Rect position, Texture image) { Record("texture", image ? image.name : "(none)", position); }
		public static void Label (Rect position, string text, GUIStyle style) { Record("label", text, position); }

		public static bool Button (Rect position, string text, GUIStyle style) {
			Record("button", Name(style), position);
			return Hit(position);
		}

		public static bool Toggle (Rect position, bool value, string text, GUIStyle style) {
			Record("toggle", Name(style), position);
			return Hit(position) ? !value : value;
		}

		static string Name (GUIStyle style) { return style.normal.background ? style.normal.background.name : "(none)"; }

		static void Record (string kind, string name, Rect r) {
			Vector2 o = Offset;
			Vector3[] corners = {
				new Vector3(o.x + r.x, o.y + r.y), new Vector3(o.x + r.x + r.width, o.y + r.y),
				new Vector3(o.x + r.x, o.y + r.y + r.height), new Vector3(o.x + r.x + r.width, o.y + r.y + r.height) };
			Vector3[] s = corners.Select(matrix.MultiplyPoint).ToArray();
			float x = s.Min(p => p.x), y = s.Min(p => p.y);
			drawn.Add(new Drawn(kind, name, new Rect(x, y, s.Max(p => p.x) - x, s.Max(p => p.y) - y)));
		}

		static bool Hit (Rect r) {
			if (click == null)
				return false;
			Vector3 p = matrix.inverse.MultiplyPoint(new Vector3(click.Value.x, click.Value.y));
			Vector2 o = Offset;
			if (groups.Count > 0 && !groups.Peek().clip.Contains(p))
				return false;
			if (!r.Contains(new Vector2(p.x - o.x, p.y - o.y)))
				return false;
			click = null;
			return true;
		}

		internal static Vector2 Unclip (Vector2 p) { Vector2 o = Offset; return new Vector2(o.x + p.x, o.y + p.y); }
	}

	public static class GUIUtility {
		public static void RotateAroundPivot (float angle, Vector2 pivotPoint) {
			Vector2 p = GUI.Unclip(pivotPoint);
			GUI.matrix = Matrix4x4.Translate(new Vector3(p.x, p.y, 0)) * Matrix4x4.Rotate(Quaternion.Euler(0, 0, angle))
				* Matrix4x4.Translate(new Vector3(-p.x, -p.y, 0)) * GUI.matrix;
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Component {
		public string text = "";
	}
}
