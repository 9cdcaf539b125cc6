// Stand-in for Unity's Application, Debug, PlayerPrefs, Screen, SystemInfo, Resources and WWW: the parts
// the scripts call, with the settings PLAYERPREFS and LANG pointing them at this machine.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }
	public enum DeviceType { Unknown, Handheld, Console, Desktop }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
		Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
		Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
		Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
	}

	public static class Application
	{
		/// <summary>
		/// These are fixed answers: never the editor, always playing, and always Android on any
		/// machine, whereas Unity reports the real platform.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static int targetFrameRate = -1;
		/// <summary>
		/// This is always NotReachable here, while Unity reports the device's actual connection.
		/// </summary>
		public static NetworkReachability internetReachability { get { return NetworkReachability.NotReachable; } }

		// The system language comes from the LANG setting (de, fr, nl, es, pt, ru; anything else is English).
		public static SystemLanguage systemLanguage
		{
			get
			{
				string lang = (Environment.GetEnvironmentVariable("LANG") ?? "").ToLowerInvariant();
				if (lang.StartsWith("de")) return SystemLanguage.German;
				if (lang.StartsWith("fr")) return SystemLanguage.French;
				if (lang.StartsWith("nl")) return SystemLanguage.Dutch;
				if (lang.StartsWith("es")) return SystemLanguage.Spanish;
				if (lang.StartsWith("pt")) return SystemLanguage.Portuguese;
				if (lang.StartsWith("ru")) return SystemLanguage.Russian;
				return SystemLanguage.English;
			}
		}

		public static int loadedLevel { get { return Runtime.loadedLevel; } }
		public static string loadedLevelName { get { return Runtime.loadedLevelName; } }

		public static void LoadLevel(int index) { Runtime.RequestLoad(index, null); }
		public static void LoadLevel(string name) { Runtime.RequestLoad(Runtime.SceneIndex(name), null); }
		public static AsyncOperation LoadLevelAsync(int index)
		{
			AsyncOperation operation = new AsyncOperation();
			Runtime.RequestLoad(index, operation);
			return operation;
		}
		public static AsyncOperation LoadLevelAsync(string name) { return LoadLevelAsync(Runtime.SceneIndex(name)); }

		/// <summary>
		/// Nothing is opened: the address only goes to the host's report, where Unity hands it to
		/// the system browser.
		/// </summary>
		public static void OpenURL(string url) { Runtime.Report("OpenURL: " + url); }
		public static void Quit()
		{
			Runtime.Report("Application.Quit");
			Runtime.QuitRequested = true;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Runtime.Report("Log: " + message); }
		public static void LogWarning(object message) { Runtime.Report("Warning: " + message); }
		public static void LogError(object message) { Runtime.Report("Error: " + message); }
		public static void LogException(Exception exception)
		{
			string where = (exception.StackTrace ?? "").Split('\n')[0].Trim();
			Runtime.Report("Exception: " + exception.GetType().Name + ": " + exception.Message + " " + where);
		}
		/// <summary>
		/// Both DrawLine overloads draw nothing here; in Unity they draw in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public static class Screen
	{
		/// <summary>
		/// The screen is a fixed 1024 by 768, where Unity gives the real display size.
		/// </summary>
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
	}

	public static class SystemInfo
	{
		public static DeviceType deviceType { get { return DeviceType.Handheld; } }
		public static string operatingSystem { get { return "Android OS (stand-in)"; } }
	}

	public static class RenderSettings
	{
		public static Color ambientLight = Color.black;
	}

	// Kept in the file that the PLAYERPREFS setting names (default playerprefs.txt), one "type key value" entry a line.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;

		static string FilePath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("PLAYERPREFS");
				return string.IsNullOrEmpty(path) ? "playerprefs.txt" : path;
			}
		}

		static Dictionary<string, object> Values
		{
			get
			{
				if (values == null) Reload();
				return values;
			}
		}

		internal static void Reload()
		{
			values = new Dictionary<string, object>();
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath))
			{
				string[] parts = line.Split(new[] { '\t' }, 3);
				if (parts.Length < 3) continue;
				string key = Uri.UnescapeDataString(parts[1]);
				if (parts[0] == "int") values[key] = int.Parse(parts[2], CultureInfo.InvariantCulture);
				else if (parts[0] == "float") values[key] = float.Parse(parts[2], CultureInfo.InvariantCulture);
				else values[key] = Uri.UnescapeDataString(parts[2]);
			}
		}

		public static void Save()
		{
			StringBuilder text = new StringBuilder();
			foreach (KeyValuePair<string, object> pair in Values.OrderBy(p => p.Key, StringComparer.Ordinal))
			{
				string type = pair.Value is int ? "int" : (pair.Value is float ? "float" : "string");
				string value = pair.Value is string ? Uri.EscapeDataString((string)pair.Value) : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
				text.Append(type).Append('\t').Append(Uri.EscapeDataString(pair.Key)).Append('\t').Append(value).Append('\n');
			}
			File.WriteAllText(FilePath, text.ToString());
		}

		/// <summary>Every key with its value, for the host's prefs command.</summary>
		public static IEnumerable<KeyValuePair<string, object>> All() { return Values.OrderBy(p => p.Key, StringComparer.Ordinal).ToList(); }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { object v; return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void DeleteAll() { Values.Clear(); }
	}

	// Loads from the Resources folder beside the program: a .wav there becomes an AudioClip named after its file.
	public static class Resources
	{
		public static string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");

		/// <summary>
		/// Only a .wav file at that path is found and any other asset gives null, while Unity loads
		/// any asset type under Resources.
		/// </summary>
		public static Object Load(string path)
		{
			string wav = Path.Combine(Folder, path + ".wav");
			if (File.Exists(wav)) return AudioClip.FromWav(wav);
			return null;
		}
		public static Object Load(string path, Type type)
		{
			Object found = Load(path);
			return found != null && type.IsInstanceOfType(found) ? found : null;
		}
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
	}

	// Reads file:// addresses from disk; anything else is out of reach here.
	public class WWW
	{
		public string url;
		public string error;
		public byte[] bytes;
		/// <summary>
		/// The request is done at once because the constructor reads the file synchronously,
		/// whereas Unity's WWW downloads in the background until isDone turns true.
		/// </summary>
		public bool isDone { get { return true; } }
		public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); } }

		public WWW(string url)
		{
			this.url = url;
			if (url.StartsWith("file://"))
			{
				string path = url.Substring("file://".Length);
				if (File.Exists(path)) bytes = File.ReadAllBytes(path);
				else error = "Couldn't open file " + path;
			}
			else error = "Cannot resolve destination host";
		}

		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
		public void Dispose() { bytes = null; }
	}

	public struct LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

		public static string LayerToName(int layer) { return layer >= 0 && layer < names.Length ? names[layer] : ""; }
		public static int NameToLayer(string name) { return Array.IndexOf(names, name); }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(int index) { Application.LoadLevel(index); }
		public static void LoadScene(string name) { Application.LoadLevel(name); }
	}
}

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok, NotInitialized, AnalyticsDisabled, TooManyItems, SizeLimitReached, TooManyRequests, InvalidData, UnsupportedPlatform }

	public static class Analytics
	{
		public static AnalyticsResult CustomEvent(string customEventName) { return CustomEvent(customEventName, null); }
		/// <summary>
		/// Nothing is sent: the event is only reported to the host, and the result is always Ok.
		/// </summary>
		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			string data = eventData == null ? "" : " " + string.Join(", ", eventData.Select(p => p.Key + "=" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
			Runtime.Report("analytics: " + customEventName + data);
			return AnalyticsResult.Ok;
		}
	}
}
