/*
 * Drives the game scripts from text commands. Each input line has any # comment removed, is split
 * on spaces and tabs, and is dispatched by its first word to load scenes, feed touches, run
 * frames, click buttons, send messages or print state. Touches go through Input.SetTouch followed
 * by Runtime.Frame, one frame per touch phase, so every gesture advances the simulation. Objects
 * are found by name through Runtime.FindAny, members are read by reflection, and Format turns
 * values into text. Any exception from a command is caught in Execute and printed as one error
 * line, and the input keeps running.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// Plays Unity's part for the scripts: loads scenes, runs frames, passes the player's touches in and
	/// prints what happens. Each command of ../shared/scenes.md is one line.
	/// </summary>
	public class Host
	{
		readonly Action<string> print;

		public Host(Action<string> print)
		{
			this.print = print;
			// Output is wired before the scenes are registered, and Runtime prints through the
			// same delegate as this host.
			Runtime.Output = print;
			Scenes.Register();
		}

		/// <summary>A fresh start of the game at the given scene (index or name).</summary>
		public void Start(string scene)
		{
			Runtime.Reset();
			LoadScene(scene);
		}

		public void Quit() { Runtime.Quit(); }

		public void Run(TextReader input)
		{
			string line;
			// QuitRequested is checked before each line is read, so reading stops once it is set
			// or the input ends.
			while (!Runtime.QuitRequested && (line = input.ReadLine()) != null)
				Execute(line);
		}

		static void LoadScene(string scene)
		{
			int index;
			// A numeric argument loads by build index and anything else by scene name, e.g. "3"
			// loads index 3.
			if (int.TryParse(scene, out index)) Runtime.LoadScene(index);
			else Runtime.LoadScene(scene);
		}

		public void Execute(string line)
		{
			int hash = line.IndexOf('#');
			if (hash >= 0) line = line.Substring(0, hash);
			string[] a = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (a.Length == 0) return;
			try
			{
				Command(a);
			}
			catch (Exception e)
			{
				// Exceptions raised inside reflection calls such as Member's arrive wrapped, so
				// the inner one is reported; only the first stack line is kept, so each error
				// stays on one line.
				if (e is System.Reflection.TargetInvocationException) e = e.InnerException;
				print("error: " + line.Trim() + ": " + e.Message + " " + (e.StackTrace ?? "").Split('\n')[0].Trim());
			}
		}

		void Command(string[] a)
		{
			switch (a[0])
			{
				case "scene":
					if (a.Length == 1) print("scene: " + Application.loadedLevel + " " + Application.loadedLevelName);
					else LoadScene(a[1]);
					break;
				case "tap":
					// A tap takes two frames: Began, then Ended at the same point, with no
					// movement.
					Vector2 at = Point(a, 1);
					Touch(TouchPhase.Began, at, Vector2.zero);
					Touch(TouchPhase.Ended, at, Vector2.zero);
					break;
				case "hold":
					Vector2 held = ScreenPoint(Find(a[1]));
					Touch(TouchPhase.Began, held, Vector2.zero);
					Frames(float.Parse(a[2], CultureInfo.InvariantCulture));
					Touch(TouchPhase.Ended, held, Vector2.zero);
					break;
				case "drag":
					Vector2 from = ScreenPoint(Find(a[1]));
					Vector2 to = Point(a, 2);
					Move(from, to);
					break;
				case "swipe":
					float y = Screen.height / 2f;
					// Swipes cross 60% of the screen width at mid height: left goes from 80% to
					// 20% of the width, right the reverse.
					if (a[1] == "left") Move(new Vector2(Screen.width * 0.8f, y), new Vector2(Screen.width * 0.2f, y));
					else Move(new Vector2(Screen.width * 0.2f, y), new Vector2(Screen.width * 0.8f, y));
					break;
				case "click":
					GameObject clicked = Find(a[1]);
					// Inactive buttons are refused; an active button's onClick runs directly, with
					// no touch and no frame.
					if (!clicked.activeInHierarchy) throw new ArgumentException(a[1] + " is not active");
					clicked.GetComponent<Button>().onClick.Invoke();
					break;
				case "call":
					GameObject target = Find(a[1]);
					// Everything after the method name is joined into one argument and converted
					// by Argument, so call sends at most one parameter.
					if (a.Length > 3) target.SendMessage(a[2], Argument(string.Join(" ", a.Skip(3))));
					else target.SendMessage(a[2]);
					break;
				case "key":
					Input.PressKey(KeyCode.Escape);
					Runtime.Frame();
					break;
				case "wait":
					Frames(float.Parse(a[1], CultureInfo.InvariantCulture));
					break;
				case "show":
					print(Show(Find(a[1])));
					break;
				case "get":
					print(a[1] + " " + a[2] + " = " + Format(Get(Find(a[1]), a[2])));
					break;
				case "prefs":
					foreach (KeyValuePair<string, object> pair in PlayerPrefs.All())
						print("pref " + pair.Key + " = " + Format(pair.Value));
					break;
				case "quit":
					Runtime.QuitRequested = true;
					break;
				default:
					print("unknown command: " + a[0]);
					break;
			}
		}

		static object Argument(string text)
		{
			int i;
			float f;
			bool b;
			// Tried in order int, float, bool, then string: "3" gives int 3, "3.5" a float, "True"
			// or "false" a bool, and anything else stays text.
			if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) return i;
			if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) return f;
			if (bool.TryParse(text, out b)) return b;
			return text;
		}

		static void Frames(float seconds)
		{
			// At least one frame always runs; with a FrameTime of 0.02, wait 0.5 runs 25 frames
			// and wait 0 runs one.
			int count = Mathf.Max(1, Mathf.RoundToInt(seconds / Runtime.FrameTime));
			for (int i = 0; i < count && !Runtime.QuitRequested; i++) Runtime.Frame();
		}

		static void Touch(TouchPhase phase, Vector2 position, Vector2 delta)
		{
			Input.SetTouch(phase, position, delta, 1);
			Runtime.Frame();
		}

		static void Move(Vector2 from, Vector2 to)
		{
			// Steps of about 20 pixels, never fewer than 8: a 600-pixel move takes 30 Moved frames
			// and a 100-pixel one 8, plus one Began and one Ended frame; each Moved touch carries
			// its delta from the previous point.
			int steps = Mathf.Max(8, Mathf.CeilToInt(Vector2.Distance(from, to) / 20f));
			Touch(TouchPhase.Began, from, Vector2.zero);
			Vector2 last = from;
			for (int i = 1; i <= steps; i++)
			{
				Vector2 next = Vector2.Lerp(from, to, (float)i / steps);
				Touch(TouchPhase.Moved, next, next - last);
				last = next;
			}
			Touch(TouchPhase.Ended, to, Vector2.zero);
		}

		static GameObject Find(string name)
		{
			GameObject go = Runtime.FindAny(name);
			if (go == null) throw new ArgumentException("no object named " + name);
			return go;
		}

		Vector2 Point(string[] a, int i)
		{
			float x, y;
			// Two numbers after the command are taken as pixel coordinates; otherwise the word is
			// an object name and that object's screen point is used.
			if (a.Length > i + 1 && float.TryParse(a[i], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
				&& float.TryParse(a[i + 1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
				return new Vector2(x, y);
			return ScreenPoint(Find(a[i]));
		}

		/// <summary>The object's renderer bounds centre (or its position) through its camera, in pixels.</summary>
		public static Vector2 ScreenPoint(GameObject go)
		{
			Renderer r = go.GetComponent<Renderer>();
			Vector3 world = r != null ? r.bounds.center : go.transform.position;
			// Objects on the UI layer go through the HUDCamera-tagged camera, falling back to the
			// main camera; with no camera at all the world point is returned unprojected, with z
			// dropped.
			string cameraTag = LayerMask.LayerToName(go.layer) == "UI" ? "HUDCamera" : "MainCamera";
			GameObject cam = GameObject.FindWithTag(cameraTag) ?? GameObject.FindWithTag("MainCamera");
			if (cam == null) return world;
			return cam.GetComponent<Camera>().WorldToScreenPoint(world);
		}

		static object Get(GameObject go, string path)
		{
			// The path is a component type name, or GameObject for the object itself, followed by
			// one or more dot-separated members, e.g. Image.fillAmount; a component matches by its
			// type's simple name, and the first match wins.
			string[] parts = path.Split(new[] { '.' }, 2);
			object target = parts[0] == "GameObject" ? (object)go : go.GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == parts[0]);
			if (target == null) throw new ArgumentException(go.name + " has no " + parts[0]);
			foreach (string member in parts[1].Split('.')) target = Member(target, member);
			return target;
		}

		static object Member(object target, string name)
		{
			const BindingFlags all = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
			// At each class up the chain, a field wins over a property and a property over a
			// parameterless method; walking the base types reaches private members of base classes
			// that a lookup on the derived type does not return.
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, all);
				if (f != null) return f.GetValue(target);
				PropertyInfo p = t.GetProperty(name, all);
				if (p != null) return p.GetValue(target);
				MethodInfo m = t.GetMethod(name, all, null, Type.EmptyTypes, null);
				if (m != null) return m.Invoke(target, null);
			}
			throw new ArgumentException(target.GetType().Name + " has no member " + name);
		}

		public static string Format(object value)
		{
			if (value == null) return "null";
			// A destroyed Unity object tests false and prints as null, the same as a real null.
			if (value is UnityEngine.Object) return (UnityEngine.Object)value ? ((UnityEngine.Object)value).name : "null";
			if (value is string) return (string)value;
			// Floats print with a dot and at most three decimals, e.g. 1/3 as 0.333; strings are
			// handled before the IEnumerable check so they are not printed as lists of characters.
			if (value is float) return ((float)value).ToString("0.###", CultureInfo.InvariantCulture);
			if (value is IEnumerable) return "[" + string.Join(", ", ((IEnumerable)value).Cast<object>().Select(Format)) + "]";
			return Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		static string Short(string text)
		{
			text = text.Replace("\n", "\\n");
			// Newlines are escaped so the text stays on one output line, then anything over 60
			// characters is cut and ends with an ellipsis.
			return text.Length > 60 ? text.Substring(0, 60) + "..." : text;
		}

		/// <summary>What the show command prints of an object's state.</summary>
		public static string Show(GameObject go)
		{
			List<string> s = new List<string> { go.name + ": active=" + go.activeInHierarchy + " pos=" + go.transform.position };
			SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
			if (sr != null) s.Add("sprite=" + Format(sr.sprite) + " color=" + sr.color + (sr.enabled ? "" : " (hidden)"));
			Image image = go.GetComponent<Image>();
			if (image != null) s.Add("image=" + Format(image.sprite) + " color=" + image.color + " fill=" + Format(image.fillAmount));
			TextMesh tm = go.GetComponent<TextMesh>();
			if (tm != null) s.Add("text=\"" + Short(tm.text) + "\"");
			Text text = go.GetComponent<Text>();
			if (text != null) s.Add("text=\"" + Short(text.text) + "\" color=" + text.color + (text.enabled ? "" : " (hidden)"));
			Slider slider = go.GetComponent<Slider>();
			if (slider != null) s.Add("value=" + Format(slider.value));
			Animator an = go.GetComponent<Animator>();
			// Lists every animator parameter, the last trigger set, and the current state when
			// there is one.
			if (an != null) s.Add("animator{" + string.Join(", ", an.parameters.Select(p => p.Key + "=" + Format(p.Value))) + "} trigger=" + an.lastTrigger + (an.currentState.Length > 0 ? " state=" + an.currentState : ""));
			foreach (AudioSource au in go.GetComponents<AudioSource>())
				s.Add("clip=" + Format(au.clip) + " playing=" + au.isPlaying + " volume=" + Format(au.volume));
			shaderGlow glow = go.GetComponent<shaderGlow>();
			if (glow != null) s.Add("glow=" + glow.glowing);
			return string.Join(" ", s);
		}
	}
}
