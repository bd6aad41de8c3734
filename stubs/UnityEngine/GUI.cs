// Stand-in for the Unity engine's immediate-mode GUI (UnityEngine.GUI, GUILayout): nothing is
// drawn; each frame records the controls drawn, and a button is pressed on the frame the host
// clicks a button with that text. A text field takes the text the host typed under its label.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUILayoutOption
	{
	}

	public static class GUI
	{
		private static string _click;
		private static string _clicking;
		private static Dictionary<string, string> _typed = new Dictionary<string, string>();
		internal static string lastLabel;

		public static Matrix4x4 matrix;

		/// <summary>
		/// The controls drawn in the last frame, one line each.
		/// </summary>
		public static List<string> controls = new List<string>();
		private static List<string> _drawing = new List<string>();

		public static void Click(string text) { _click = text; }

		public static void Type(string label, string text) { _typed[label] = text; }

		internal static void BeginFrame()
		{
			_clicking = _click;
			_click = null;
			_drawing.Clear();
			lastLabel = null;
		}

		internal static void EndFrame()
		{
			controls = new List<string>(_drawing);
		}

		internal static void Draw(string line) { _drawing.Add(line); }

		internal static bool Clicked(string text)
		{
			if (_clicking != null && _clicking == text)
			{
				_clicking = null;
				return true;
			}
			return false;
		}

		internal static string Typed(string text)
		{
			string typed;
			if (lastLabel != null && _typed.TryGetValue(lastLabel, out typed))
			{
				_typed.Remove(lastLabel);
				return typed;
			}
			return text;
		}

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }

		public static void EndScrollView() { }
	}

	public static class GUILayout
	{
		public static void Space(float pixels) { }

		public static void BeginHorizontal() { }

		public static void EndHorizontal() { }

		public static GUILayoutOption MaxWidth(float maxWidth) { return new GUILayoutOption(); }

		public static void Label(string text)
		{
			GUI.lastLabel = text;
			GUI.Draw("label " + text);
		}

		public static bool Button(string text)
		{
			GUI.Draw("button " + text);
			return GUI.Clicked(text);
		}

		public static string TextField(string text, int maxLength, params GUILayoutOption[] options)
		{
			text = GUI.Typed(text);
			if (text != null && text.Length > maxLength)
				text = text.Substring(0, maxLength);
			GUI.Draw("field " + GUI.lastLabel + " = " + text);
			return text;
		}
	}
}
