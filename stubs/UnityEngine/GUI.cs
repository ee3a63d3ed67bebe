// Stands in for Unity: GUI and GUILayout. Nothing is drawn; a control returns its input value unless the host acts on it.
namespace UnityEngine {
	public class GUIStyle {
		public string name;
		public GUIStyle(string styleName) { name = styleName; }
		/// <summary>
		/// Makes a new style that carries only the name, where Unity looks the name up in the
		/// current skin.
		/// </summary>
		public static implicit operator GUIStyle(string styleName) { return new GUIStyle(styleName); }
	}

	public sealed class GUILayoutOption {}

	public static class GUI {
		public static GUISkin skin;
		public static Matrix4x4 matrix = Matrix4x4.identity;

		public static void Box(Rect position, string text) { Host.guiTexts.Add(text); }
		public static void Box(Rect position, string text, GUIStyle style) { Host.guiTexts.Add(text); }
		public static bool Button(Rect position, string text) { return Host.GuiButton(text, null); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Host.GuiButton(text, style); }
		public static int Toolbar(Rect position, int selected, string[] texts) { return Host.GuiToolbar(selected, texts); }
		public static void BeginGroup(Rect position) {}
		public static void EndGroup() {}
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }
		public static void EndScrollView() {}
	}

	public static class GUILayout {
		/// <summary>
		/// The width is ignored and the option is empty, unlike Unity's, which fixes the control's
		/// width.
		/// </summary>
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
		public static GUILayoutOption MaxHeight(float maxHeight) { return new GUILayoutOption(); }

		public static void Label(string text, params GUILayoutOption[] options) { Host.guiTexts.Add(text); }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { Host.guiTexts.Add(text); }
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return Host.GuiButton(text, style); }
		public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return Host.GuiToggle(value, text); }
		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) {
			return Mathf.Clamp(Host.GuiSlider(value), Mathf.Min(leftValue, rightValue), Mathf.Max(leftValue, rightValue));
		}
		public static void BeginVertical(params GUILayoutOption[] options) {}
		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) {}
		public static void EndVertical() {}
		public static void BeginHorizontal(params GUILayoutOption[] options) {}
		public static void EndHorizontal() {}
	}
}
