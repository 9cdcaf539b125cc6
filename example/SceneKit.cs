using System;
using System.Reflection;
using UnityEngine;

namespace Example
{
	/// <summary>
	/// Small helpers for the scene builders: objects with components, and blank placeholders for the
	/// serialised references a scene would assign (named after the field), so a builder sets only what
	/// its scripts look up by name, tag, size or value.
	/// </summary>
	public static class SceneKit
	{
		public static GameObject Make(string name, Transform parent, params Type[] components)
		{
			GameObject go = new GameObject(name);
			if (parent != null) go.transform.SetParent(parent, false);
			foreach (Type t in components) Fill(go.AddComponent(t));
			return go;
		}

		public static GameObject Make(string name, params Type[] components) { return Make(name, null, components); }

		/// <summary>Adds the script with its references filled, but for the fields named, which the scene leaves empty.</summary>
		public static T Add<T>(GameObject go, params string[] leaveEmpty) where T : Component
		{
			T c = go.AddComponent<T>();
			Fill(c, leaveEmpty);
			return c;
		}

		/// <summary>
		/// A SpriteButton as the game's prefab has it: children text, shadow, sprite and overlay, an
		/// Animator, and the callback sent to CallBackObj when it is tapped.
		/// </summary>
		public static SpriteButton Button(string name, Transform parent, Vector3 position, GameObject callBackObj, string function, string argument = "", int type = 0)
		{
			GameObject go = new GameObject(name);
			if (parent != null) go.transform.SetParent(parent, false);
			go.transform.position = position;
			Make("Text", go.transform, typeof(MeshRenderer), typeof(TextMesh));
			Make("Shadow", go.transform, typeof(MeshRenderer), typeof(TextMesh));
			Make("Sprite", go.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().sprite = BlankSprite(name);
			Make("Overlay", go.transform, typeof(SpriteRenderer));
			go.AddComponent<Animator>().stateLength = 0.25f;
			SpriteButton button = go.AddComponent<SpriteButton>();
			button.NormalSprite = go.transform.GetChild(2).GetComponent<SpriteRenderer>().sprite;
			button.ReleasedClip = BlankClip("button_release", 0.2f);
			button.CallBackObj = callBackObj;
			button.CallBackFunction = function;
			button.CallBackString = argument;
			button.CallBackType = type;
			return button;
		}

		/// <summary>A UI button (RectTransform, Image, Button) whose onClick runs the given call, as the scene wires it.</summary>
		public static GameObject UIButton(string name, Transform parent, UnityEngine.Events.UnityAction onClick)
		{
			GameObject go = new GameObject(name, typeof(RectTransform), typeof(UnityEngine.UI.Image), typeof(UnityEngine.UI.Button));
			if (parent != null) go.transform.SetParent(parent, false);
			go.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(onClick);
			return go;
		}

		public static Sprite BlankSprite(string name, float width = 100f, float height = 100f)
		{
			Sprite s = Sprite.Create(new Texture2D((int)width, (int)height), new Rect(0f, 0f, width, height), new Vector2(0.5f, 0.5f));
			s.name = name;
			return s;
		}

		public static AudioClip BlankClip(string name, float seconds = 1f)
		{
			return AudioClip.Create(name, (int)(seconds * 1000f), 1, 1000, false);
		}

		public static AudioClip[] Clips(params string[] names)
		{
			return Array.ConvertAll(names, n => BlankClip(n, n.StartsWith("sfx_") ? 0.3f : 1f));
		}

		/// <summary>The game parts that the builders hand to the scripts themselves, so they get no placeholder.</summary>
		static readonly string[] Handed = { "ProgressBar", "ProgressBarObject", "WinAnimationGameObject" };

		/// <summary>Fills each empty serialised reference of an engine type with a blank placeholder named after the field.</summary>
		public static void Fill(Component c, params string[] leaveEmpty)
		{
			if (c.GetType().Assembly == typeof(GameObject).Assembly) return;
			for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.IsInitOnly || f.IsNotSerialized) continue;
					if (Array.IndexOf(leaveEmpty, f.Name) >= 0 || Array.IndexOf(Handed, f.Name) >= 0) continue;
					UnityEngine.Object current = f.GetValue(c) as UnityEngine.Object;
					if (current != null) continue;
					object value = Placeholder(f.FieldType, f.Name);
					if (value != null) f.SetValue(c, value);
				}
			}
		}

		static object Placeholder(Type type, string name)
		{
			if (type == typeof(GameObject)) return new GameObject(name);
			if (type == typeof(Transform)) return new GameObject(name).transform;
			if (type == typeof(Sprite)) return BlankSprite(name);
			if (type == typeof(AudioClip)) return BlankClip(name);
			if (type == typeof(Material)) return new Material((Shader)null) { name = name };
			if (type == typeof(Texture2D)) return new Texture2D(4, 4) { name = name };
			if (typeof(Component).IsAssignableFrom(type) && type.Assembly == typeof(GameObject).Assembly && !type.IsAbstract)
				return new GameObject(name, type).GetComponent(type);
			return null;
		}
	}
}
