// Stand-in for the Unity engine (UnityEngine immediate-mode GUI and gizmos: GUI, GUILayout, GUILayoutOption, GUIContent, GUISkin, Gizmos): draws nothing and takes no clicks, holding the settings it is given, so the game's scripts run outside Unity.
namespace UnityEngine
{
	/// <summary>A look for GUI controls; held, never used to draw.</summary>
	public class GUISkin : Object
	{
	}

	/// <summary>A control's text and image; only the empty one is asked for, and nothing is drawn.</summary>
	public class GUIContent
	{
		public static GUIContent none { get { return new GUIContent(); } }
	}

	/// <summary>A size rule for one GUILayout element; nothing is laid out, so it holds no value.</summary>
	public sealed class GUILayoutOption
	{
	}

	/// <summary>Immediate-mode GUI calls: nothing is drawn and no control is ever clicked.</summary>
	public static class GUI
	{
		/// <summary>The skin set by the game; null means the engine's own.</summary>
		public static GUISkin skin { get; set; }

		public static void Label(Rect position, string text) { }

		public static void Box(Rect position, string text) { }
		public static void Box(Rect position, GUIContent content) { }

		public static bool Button(Rect position, string text) { return false; }

		/// <summary>Nothing scrolls: the position stays as given.</summary>
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical) { return scrollPosition; }
		public static void EndScrollView() { }
	}

	/// <summary>Automatic-layout GUI calls: nothing is drawn and no control is ever clicked.</summary>
	public static class GUILayout
	{
		public static void Box(string text, params GUILayoutOption[] options) { }

		public static bool Button(string text, params GUILayoutOption[] options) { return false; }

		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }

		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }

		public static GUILayoutOption MaxWidth(float maxWidth) { return new GUILayoutOption(); }
	}

	/// <summary>Editor drawing aids: the color and matrix are held, nothing is drawn.</summary>
	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}
}
