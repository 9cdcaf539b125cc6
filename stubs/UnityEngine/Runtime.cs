// The stand-in engine's player loop: it keeps the scene's objects, runs Awake/OnEnable/Start/Update/
// coroutines/Invoke/LateUpdate/OnGUI/destruction each frame, loads scenes from the table the host fills,
// sends messages by reflection and reports what happens to the host through Output.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal interface IEngineTick
	{
		void Tick();
	}

	public static class Runtime
	{
		const BindingFlags InstanceMembers = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		/// <summary>Every line the engine reports (scene loads, clips, analytics, logs, URLs, quit).</summary>
		public static Action<string> Output = Console.WriteLine;
		public static float FrameTime = 1f / 30f;
		public static bool QuitRequested { get; set; }

		internal static readonly List<GameObject> Roots = new List<GameObject>();
		static readonly Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
		static readonly List<KeyValuePair<Object, double>> pendingDestroys = new List<KeyValuePair<Object, double>>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
		static int suspended;
		static int pendingLoad = -1;
		static AsyncOperation pendingOperation;

		class InvokeEntry
		{
			public MonoBehaviour target;
			public string method;
			public double due;
			public float repeat;
		}

		public static void Report(string line) { if (Output != null) Output(line); }

		// ---------------------------------------------------------------- objects

		internal static void AddRoot(GameObject go) { if (!Roots.Contains(go)) Roots.Add(go); }
		internal static void RemoveRoot(GameObject go) { Roots.Remove(go); }

		public static IEnumerable<GameObject> AllObjects(bool includeInactive)
		{
			return Roots.ToArray().Where(r => !r.destroyed).SelectMany(r => r.SelfAndDescendants(includeInactive)).Where(g => !g.destroyed).ToList();
		}

		internal static IEnumerable<Component> AllComponents(bool includeInactive)
		{
			return AllObjects(includeInactive).SelectMany(g => g.components.Where(c => !c.destroyed)).ToList();
		}

		/// <summary>Finds an object by name or path, inactive ones included (for the host).</summary>
		public static GameObject FindAny(string name)
		{
			GameObject active = GameObject.Find(name);
			if (active != null) return active;
			if (name.Contains("/"))
			{
				string[] parts = name.Split(new[] { '/' }, 2);
				foreach (GameObject root in AllObjects(true).Where(g => g.name == parts[0]))
				{
					Transform t = root.transform.Find(parts[1]);
					if (t != null) return t.gameObject;
				}
				return null;
			}
			return AllObjects(true).FirstOrDefault(g => g.name == name);
		}

		// ---------------------------------------------------------------- life cycle

		internal static void ComponentAdded(Component c)
		{
			if (c is MonoBehaviour) Refresh(c.gameObject);
		}

		internal static void Activate(GameObject go) { Refresh(go); }
		internal static void Deactivate(GameObject go)
		{
			foreach (GameObject g in go.SelfAndDescendants(true).ToArray())
				foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray())
					if (mb.live) Disable(mb);
		}
		internal static void ActiveChanged(GameObject go, bool wasActive)
		{
			if (wasActive && !go.activeInHierarchy) Deactivate(go);
			else Refresh(go);
		}
		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || suspended > 0) return;
			if (!mb.enabledValue && mb.live) Disable(mb);
			else Refresh(mb.gameObject, mb);
		}

		// Wakes and enables what has become active, as Unity does when an object enters the scene.
		internal static void Refresh(GameObject go, MonoBehaviour only = null)
		{
			if (suspended > 0 || go.destroyed) return;
			foreach (GameObject g in go.SelfAndDescendants(false).ToArray())
			{
				foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray())
				{
					if (only != null && mb != only) continue;
					if (mb.destroyed || !g.activeInHierarchy) continue;
					if (!mb.awoken)
					{
						mb.awoken = true;
						Call(mb, "Awake");
					}
					if (mb.enabledValue && !mb.live && !mb.destroyed && g.activeInHierarchy)
					{
						mb.live = true;
						Call(mb, "OnEnable");
					}
				}
			}
		}

		static void Disable(MonoBehaviour mb)
		{
			mb.live = false;
			Call(mb, "OnDisable");
			if (!mb.gameObject.activeInHierarchy || mb.destroyed)
			{
				foreach (Coroutine c in mb.routines) c.stopped = true;
				mb.routines.Clear();
			}
		}

		// ---------------------------------------------------------------- reflection calls

		static MethodInfo FindMethod(Type type, string name, bool withArgument)
		{
			string key = type.FullName + ":" + name + ":" + withArgument;
			MethodInfo found;
			if (methodCache.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo[] candidates = t.GetMethods(InstanceMembers).Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod).ToArray();
				found = candidates.FirstOrDefault(m => m.GetParameters().Length == (withArgument ? 1 : 0)) ?? candidates.FirstOrDefault();
				if (found != null) break;
			}
			methodCache[key] = found;
			return found;
		}

		internal static bool HasMethod(MonoBehaviour mb, string name) { return FindMethod(mb.GetType(), name, false) != null; }

		internal static object CallMethod(MonoBehaviour mb, string name, object argument, bool withArgument)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, withArgument);
			if (m == null) return null;
			object[] args = m.GetParameters().Length == 0 ? null : new object[] { argument };
			if (args != null && argument != null && !m.GetParameters()[0].ParameterType.IsInstanceOfType(argument))
			{
				try { args[0] = Convert.ChangeType(argument, m.GetParameters()[0].ParameterType); }
				catch (Exception) { }
			}
			try
			{
				return m.Invoke(mb, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			catch (ArgumentException e)
			{
				Debug.LogError("Failed to call function " + name + " of class " + mb.GetType().Name + ": " + e.Message);
			}
			return null;
		}

		internal static void Call(MonoBehaviour mb, string name)
		{
			if (FindMethod(mb.GetType(), name, false) == null) return;
			IEnumerator routine = CallMethod(mb, name, null, false) as IEnumerator;
			if (routine != null && !mb.destroyed) StartCoroutine(mb, routine, name);
		}

		internal static bool Send(GameObject go, string method, object value, bool withArgument, SendMessageOptions options)
		{
			bool found = false;
			if (go.activeInHierarchy)
			{
				foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
				{
					if (mb.destroyed || FindMethod(mb.GetType(), method, withArgument) == null) continue;
					found = true;
					IEnumerator routine = CallMethod(mb, method, value, withArgument) as IEnumerator;
					if (routine != null) StartCoroutine(mb, routine, method);
				}
			}
			if (!found && options == SendMessageOptions.RequireReceiver) NoReceiver(go, method);
			return found;
		}

		internal static void NoReceiver(GameObject go, string method)
		{
			Debug.LogError("SendMessage " + method + " has no receiver! (" + go.name + ")");
		}

		// ---------------------------------------------------------------- coroutines and Invoke

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string name)
		{
			if (mb.destroyed || !mb.gameObject.activeInHierarchy)
			{
				Debug.LogWarning("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = mb, routine = routine, methodName = name };
			mb.routines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			bool more;
			try
			{
				more = c.routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (!more || c.stopped)
			{
				c.done = true;
				c.owner.routines.Remove(c);
				return;
			}
			object current = c.routine.Current;
			c.waitFrame = Time.frameCount;
			c.waitingOn = current;
			WaitForSeconds wait = current as WaitForSeconds;
			if (wait != null) c.resumeTime = Time.now + wait.seconds - 1E-6;
			IEnumerator nested = current as IEnumerator;
			if (nested != null) c.waitingOn = StartCoroutine(c.owner, nested, null);
		}

		static bool Ready(Coroutine c, bool endOfFrame)
		{
			if (c.waitingOn is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame || Time.frameCount <= c.waitFrame) return false;
			if (c.waitingOn is WaitForSeconds) return Time.now >= c.resumeTime;
			Coroutine other = c.waitingOn as Coroutine;
			if (other != null) return other.finished;
			AsyncOperation operation = c.waitingOn as AsyncOperation;
			if (operation != null) return operation.isDone;
			WWW www = c.waitingOn as WWW;
			if (www != null) return www.isDone;
			// Any other yield value, WaitForFixedUpdate included, resumes on the next frame here;
			// in Unity WaitForFixedUpdate waits for the next physics step.
			return true;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (MonoBehaviour mb in AllComponents(false).OfType<MonoBehaviour>())
			{
				foreach (Coroutine c in mb.routines.ToArray())
				{
					if (c.stopped) { mb.routines.Remove(c); continue; }
					if (!mb.destroyed && Ready(c, endOfFrame)) Step(c);
				}
			}
		}

		internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat)
		{
			invokes.Add(new InvokeEntry { target = mb, method = method, due = Time.now + time, repeat = repeat });
		}
		internal static void CancelInvoke(MonoBehaviour mb, string method)
		{
			invokes.RemoveAll(i => i.target == (object)mb && (method == null || i.method == method));
		}
		internal static bool IsInvoking(MonoBehaviour mb, string method)
		{
			return invokes.Any(i => i.target == (object)mb && (method == null || i.method == method));
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry entry in invokes.ToArray())
			{
				if (!invokes.Contains(entry)) continue;
				if (entry.target.destroyed) { invokes.Remove(entry); continue; }
				if (Time.now + 1E-6 < entry.due || !entry.target.gameObject.activeInHierarchy) continue;
				if (entry.repeat > 0f) entry.due += entry.repeat;
				else invokes.Remove(entry);
				Call(entry.target, entry.method);
			}
		}

		// ---------------------------------------------------------------- destruction

		internal static void Destroy(Object obj, float delay)
		{
			if (obj == null) return;
			if (delay <= 0f && obj is GameObject) ((GameObject)obj).pendingDestroy = true;
			pendingDestroys.Add(new KeyValuePair<Object, double>(obj, Time.now + delay));
		}

		// The active scripts, less those on objects that Destroy removes at the end of this frame.
		static List<MonoBehaviour> LiveBehaviours()
		{
			return AllObjects(false).Where(g => !Doomed(g)).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
		}

		static bool Doomed(GameObject go)
		{
			for (Transform t = go.transform; t != null; t = t.parentTransform)
				if (t.gameObject.pendingDestroy) return true;
			return false;
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				Deactivate(go);
				foreach (GameObject g in go.SelfAndDescendants(true).ToArray())
				{
					foreach (Component c in g.components.ToArray()) DestroyComponent(c);
					g.destroyed = true;
				}
				if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
				else RemoveRoot(go);
				return;
			}
			Component component = obj as Component;
			if (component != null && !(component is Transform))
			{
				MonoBehaviour mb = component as MonoBehaviour;
				if (mb != null && mb.live) Disable(mb);
				DestroyComponent(component);
				component.gameObject.components.Remove(component);
				return;
			}
			// A Transform is only marked destroyed here, whereas Unity refuses to destroy a
			// Transform component and logs an error.
			obj.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				foreach (Coroutine r in mb.routines) r.stopped = true;
				mb.routines.Clear();
				invokes.RemoveAll(i => i.target == (object)mb);
				if (mb.awoken) Call(mb, "OnDestroy");
			}
			c.destroyed = true;
		}

		// ---------------------------------------------------------------- serialised fields and Instantiate

		internal static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
		}

		static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(InstanceMembers))
					if (IsSerialized(f)) yield return f;
		}

		static bool IsSerializableClass(Type t)
		{
			return t.IsClass && !typeof(Object).IsAssignableFrom(t) && t.IsSerializable && !t.IsAbstract && t != typeof(string)
				&& !typeof(Delegate).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null;
		}

		/// <summary>Gives the fields Unity would serialise its defaults: "" for strings, empty arrays and lists, [Serializable] classes created.</summary>
		public static void InitSerializedFields(object target) { InitSerializedFields(target, 0); }

		static void InitSerializedFields(object target, int depth)
		{
			if (depth > 6 || target.GetType().Assembly == typeof(Runtime).Assembly) return;
			foreach (FieldInfo f in SerializedFields(target.GetType()))
			{
				if (f.GetValue(target) != null) continue;
				Type t = f.FieldType;
				if (t == typeof(string)) f.SetValue(target, "");
				else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(t));
				else if (IsSerializableClass(t))
				{
					object value = Activator.CreateInstance(t);
					InitSerializedFields(value, depth + 1);
					f.SetValue(target, value);
				}
			}
		}

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject sourceObject = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (sourceObject == null) return original.ShallowCopy();

			Dictionary<object, object> map = new Dictionary<object, object>();
			suspended++;
			GameObject copy;
			try
			{
				copy = CloneObject(sourceObject, null, map);
				copy.name = sourceObject.name + "(Clone)";
				foreach (KeyValuePair<object, object> pair in map.ToArray())
					if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
			}
			finally
			{
				suspended--;
			}
			copy.transform.position = position ?? sourceObject.transform.position;
			copy.transform.rotation = rotation ?? sourceObject.transform.rotation;
			Refresh(copy);
			return (Object)map[original];
		}

		static GameObject CloneObject(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.activeSelfValue = source.activeSelfValue;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components.Skip(1))
				if (!c.destroyed) map[c] = copy.AddComponentInternal(c.GetType());
			if (parent != null)
			{
				RemoveRoot(copy);
				copy.transform.parentTransform = parent;
				parent.children.Add(copy.transform);
			}
			foreach (Transform child in source.transform.children)
				CloneObject(child.gameObject, copy.transform, map);
			return copy;
		}

		static void CopyFields(object source, object target, Dictionary<object, object> map)
		{
			bool engineType = source.GetType().Assembly == typeof(Runtime).Assembly;
			for (Type t = source.GetType(); t != null && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(InstanceMembers))
				{
					if (f.IsStatic || f.IsInitOnly || f.IsLiteral) continue;
					if (t == typeof(Transform) && f.Name == "parentTransform") continue;
					if (t == typeof(MonoBehaviour) || t == typeof(Behaviour) ? f.Name != "enabledValue" : !(engineType || IsSerialized(f))) continue;
					f.SetValue(target, CopyValue(f.GetValue(source), map, 0));
				}
			}
		}

		static object CopyValue(object value, Dictionary<object, object> map, int depth)
		{
			if (value == null || value is string || value.GetType().IsValueType) return value;
			object mapped;
			if (value is Object) return map.TryGetValue(value, out mapped) ? mapped : value;
			if (depth > 6) return value;
			Array array = value as Array;
			if (array != null)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
				return copy;
			}
			IList list = value as IList;
			if (list != null && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(CopyValue(item, map, depth + 1));
				return copy;
			}
			if (IsSerializableClass(value.GetType()))
			{
				object copy = Activator.CreateInstance(value.GetType());
				foreach (FieldInfo f in SerializedFields(value.GetType())) f.SetValue(copy, CopyValue(f.GetValue(value), map, depth + 1));
				return copy;
			}
			return value;
		}

		// ---------------------------------------------------------------- scenes

		/// <summary>Adds a build scene: its index, its name and the builder that creates its objects.</summary>
		public static void AddScene(int index, string name, Action build)
		{
			scenes[index] = new KeyValuePair<string, Action>(name, build);
		}

		public static int loadedLevel { get; private set; }
		public static string loadedLevelName { get; private set; }

		internal static int SceneIndex(string name)
		{
			foreach (KeyValuePair<int, KeyValuePair<string, Action>> s in scenes)
				if (s.Value.Key == name) return s.Key;
			return -1;
		}

		internal static void RequestLoad(int index, AsyncOperation operation)
		{
			if (!scenes.ContainsKey(index))
			{
				Debug.LogError("Scene '" + index + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			pendingLoad = index;
			pendingOperation = operation;
		}

		/// <summary>Destroys every object not kept by DontDestroyOnLoad, runs the scene's builder, then wakes the new objects.</summary>
		public static void LoadScene(int index)
		{
			KeyValuePair<string, Action> scene;
			if (!scenes.TryGetValue(index, out scene))
			{
				Debug.LogError("Scene '" + index + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			foreach (GameObject root in Roots.ToArray())
				if (!root.keepOnLoad) DestroyNow(root);
			// Waiting delayed destroys are cleared for every object, kept ones included, so a
			// delayed Destroy on a DontDestroyOnLoad object never happens here; in Unity that
			// object is still destroyed when its delay runs out.
			pendingDestroys.Clear();
			loadedLevel = index;
			loadedLevelName = scene.Key;
			Time.levelLoadTime = Time.now;
			List<GameObject> before = Roots.ToList();
			suspended++;
			try
			{
				if (scene.Value != null) scene.Value();
			}
			finally
			{
				suspended--;
			}
			Report("scene loaded: " + index + " " + scene.Key);
			foreach (GameObject root in Roots.ToArray())
				if (!before.Contains(root)) Refresh(root);
		}
		public static void LoadScene(string name) { LoadScene(SceneIndex(name)); }

		// ---------------------------------------------------------------- the frame

		/// <summary>Runs one frame of FrameTime seconds.</summary>
		public static void Frame()
		{
			Time.frameCount++;
			// deltaTime is always FrameTime, so each frame lasts the same game time however long
			// it really took; Unity measures the time the frame took.
			Time.deltaTime = FrameTime;
			Time.now += FrameTime;

			// Objects that Destroy removes at the end of this frame get no more calls.
			List<MonoBehaviour> behaviours = LiveBehaviours();
			foreach (MonoBehaviour mb in behaviours)
			{
				if (mb.live && !mb.started && !mb.destroyed)
				{
					mb.started = true;
					Call(mb, "Start");
				}
			}
			foreach (Component c in AllComponents(false).Where(c => c is IEngineTick).ToList())
				if (!c.destroyed && (!(c is Behaviour) || ((Behaviour)c).enabled)) ((IEngineTick)c).Tick();
			// No FixedUpdate is called anywhere in this loop and physics is one Step per frame,
			// whereas Unity calls FixedUpdate and steps physics on a fixed time step.
			Physics.Step();
			foreach (MonoBehaviour mb in behaviours) if (mb.live && mb.started && !mb.destroyed) Call(mb, "Update");
			RunCoroutines(false);
			RunInvokes();
			foreach (MonoBehaviour mb in behaviours) if (mb.live && mb.started && !mb.destroyed) Call(mb, "LateUpdate");
			GUI.inOnGUI = true;
			// OnGUI runs once per frame here, while Unity calls it at least twice per frame, for
			// layout and repaint, and again for each input event.
			foreach (MonoBehaviour mb in behaviours) if (mb.live && mb.started && !mb.destroyed) Call(mb, "OnGUI");
			GUI.inOnGUI = false;
			RunCoroutines(true);

			foreach (KeyValuePair<Object, double> entry in pendingDestroys.ToArray())
			{
				if (entry.Value > Time.now + 1E-6) continue;
				pendingDestroys.Remove(entry);
				DestroyNow(entry.Key);
			}
			Input.EndFrame();

			if (pendingLoad >= 0)
			{
				int index = pendingLoad;
				AsyncOperation operation = pendingOperation;
				pendingLoad = -1;
				pendingOperation = null;
				LoadScene(index);
				if (operation != null) operation.done = true;
			}
		}

		/// <summary>Sends OnApplicationPause to every active script.</summary>
		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour mb in AllComponents(false).OfType<MonoBehaviour>().ToList())
				if (FindMethod(mb.GetType(), "OnApplicationPause", true) != null) CallMethod(mb, "OnApplicationPause", paused, true);
		}

		/// <summary>Sends OnApplicationQuit to every active script and writes PlayerPrefs, as the player does when it closes.</summary>
		public static void Quit()
		{
			// Objects are not destroyed here, so no OnDisable or OnDestroy follows, while Unity's
			// player sends those to every object after OnApplicationQuit as it shuts down.
			foreach (MonoBehaviour mb in LiveBehaviours()) Call(mb, "OnApplicationQuit");
			PlayerPrefs.Save();
		}

		/// <summary>Drops every object and timer, as a fresh start of the player does (for the host and tests).</summary>
		public static void Reset()
		{
			foreach (GameObject root in Roots.ToArray()) DestroyNow(root);
			Roots.Clear();
			pendingDestroys.Clear();
			invokes.Clear();
			pendingLoad = -1;
			pendingOperation = null;
			QuitRequested = false;
			Time.now = 0;
			Time.levelLoadTime = 0;
			Time.frameCount = 0;
			Input.Clear();
			PlayerPrefs.Reload();
		}
	}
}
