// Stand-in for Unity's Input, Touch, KeyCode, Event and the immediate-mode GUI: the host fills the input
// state before each frame; the GUI calls draw nothing (and throw outside OnGUI), and a GUI button answers
// the touch that ends on it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325 }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public float deltaTime;
		public int tapCount;
		public TouchPhase phase;
	}

	public static class Input
	{
		static readonly List<Touch> touches = new List<Touch>();
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
		static bool mouseHeld, mouseDown, mouseUp;

		public static Vector3 mousePosition;
		public static Vector3 acceleration;

		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }

		/// <summary>Sets touch 0 for the next frame (the host's touches); the mouse follows it.</summary>
		public static void SetTouch(TouchPhase phase, Vector2 position, Vector2 delta, int tapCount)
		{
			touches.Clear();
			touches.Add(new Touch { fingerId = 0, phase = phase, position = position, deltaPosition = delta, tapCount = tapCount, deltaTime = Time.deltaTime });
			mousePosition = position;
			if (phase == TouchPhase.Began) { mouseDown = true; mouseHeld = true; }
			if (phase == TouchPhase.Ended || phase == TouchPhase.Canceled) { mouseUp = true; mouseHeld = false; }
		}

		/// <summary>Presses a key for the next frame.</summary>
		public static void PressKey(KeyCode key) { keysDown.Add(key); keysHeld.Add(key); }

		internal static void EndFrame()
		{
			for (int i = 0; i < touches.Count; i++)
			{
				Touch t = touches[i];
				if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) { touches.RemoveAt(i--); continue; }
				t.phase = TouchPhase.Stationary;
				t.deltaPosition = Vector2.zero;
				touches[i] = t;
			}
			keysDown.Clear();
			keysHeld.Clear();
			mouseDown = false;
			mouseUp = false;
		}

		internal static void Clear()
		{
			touches.Clear();
			EndFrame();
			mouseHeld = false;
		}

		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
		public static bool GetKey(KeyCode key) { return keysHeld.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return false; }
		public static float GetAxis(string axisName) { return 0f; }
	}

	public enum EventType { MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6, Repaint = 7, Layout = 8 }

	public class Event
	{
		public static Event current { get { return new Event(); } }
		public EventType type = EventType.Layout;
		public bool isMouse;
		public bool isKey;
		public bool capsLock;
		public bool alt;
		public bool control;
		public int button;
		public Vector2 delta;
		public KeyCode keyCode;
	}

	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public class GUIStyle
	{
		public int fontSize;
		public FontStyle fontStyle;
		public Font font;
	}

	public class GUISkin : Object { }

	public static class GUI
	{
		public static GUISkin skin;
		public static Color color = Color.white;
		/// <summary>Set by the frame loop while it calls OnGUI: GUI calls anywhere else throw, as in Unity.</summary>
		internal static bool inOnGUI;
		static void CheckOnGUI() { if (!inOnGUI) throw new ArgumentException("You can only call GUI functions from inside OnGUI."); }
		public static void Label(Rect position, string text) { CheckOnGUI(); }
		public static void Label(Rect position, string text, GUIStyle style) { CheckOnGUI(); }
		public static void Box(Rect position, string text) { CheckOnGUI(); }
		/// <summary>True in the frame a touch ends inside the rectangle (GUI y runs down from the top of the screen).</summary>
		public static bool Button(Rect position, string text)
		{
			CheckOnGUI();
			for (int i = 0; i < Input.touchCount; i++)
			{
				Touch t = Input.GetTouch(i);
				if (t.phase == TouchPhase.Ended && position.Contains(new Vector2(t.position.x, Screen.height - t.position.y))) return true;
			}
			return false;
		}
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}
}
