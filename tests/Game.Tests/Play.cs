using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>
	/// Plays the example's scenes through the host, as a player would, with PlayerPrefs in a file of its
	/// own and the settings (LANG, OBB_PATH) set for the run.
	/// </summary>
	public sealed class Play : IDisposable
	{
		public readonly List<string> Lines = new List<string>();
		public readonly string Folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		readonly Host host;

		public Play(string lang = "en")
		{
			Directory.CreateDirectory(Folder);
			Environment.SetEnvironmentVariable("PLAYERPREFS", Path.Combine(Folder, "playerprefs.txt"));
			Environment.SetEnvironmentVariable("LANG", lang);
			Environment.SetEnvironmentVariable("OBB_PATH", Path.Combine(Folder, "obb"));
			// The buy screen's internet check goes to a closed loopback port and never leaves this machine.
			Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:9");
			host = new Host(Lines.Add);
			Runtime.Reset();
		}

		public Play Start(string scene)
		{
			Lines.Clear();
			host.Start(scene);
			return this;
		}

		public Play Do(params string[] commands)
		{
			foreach (string command in commands) host.Execute(command);
			return this;
		}

		/// <summary>Runs a command and gives back the lines it printed.</summary>
		public string Ask(string command)
		{
			int before = Lines.Count;
			host.Execute(command);
			return string.Join("\n", Lines.Skip(before));
		}

		public void Quit() { host.Quit(); }

		public static T Find<T>(string name) where T : Component { return Runtime.FindAny(name).GetComponent<T>(); }

		public static GameObject Object(string name) { return Runtime.FindAny(name); }

		public bool Printed(string line) { return Lines.Contains(line); }

		/// <summary>Runs frames until the condition holds (true) or the game time runs out (false).</summary>
		public bool Until(Func<bool> condition, float seconds)
		{
			for (float t = 0f; t < seconds; t += 0.1f)
			{
				if (condition()) return true;
				Do("wait 0.1");
			}
			return condition();
		}

		public static bool InputAllowed { get { return Find<InputController>("InputController").IsInputAllowed; } }

		/// <summary>Taps what a player would tap next (null: nothing now) until the game leaves its scene.</summary>
		public void TapUntilLeaving(string scene, Func<string> next, float seconds)
		{
			Until(() =>
			{
				if (Application.loadedLevelName != scene) return true;
				string target = next();
				if (target != null) Do("tap " + target, "wait 0.1");
				return false;
			}, seconds);
		}

		/// <summary>A private field of a script, as the host's get command reads it.</summary>
		public static T Field<T>(object target, string name)
		{
			return (T)target.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(target);
		}

		/// <summary>Starts the hub on a save (the intro already heard) and taps a character to enter its game.</summary>
		public Play Enter(string character, string gameData)
		{
			PlayerPrefs.SetString("GameData", gameData);
			PlayerPrefs.Save();
			Start("HUB_Main").Do("wait 0.5");
			Until(() => Find<InputController>("InputController").IsInputAllowed, 10f);
			Do("tap " + character);
			Until(() => Application.loadedLevelName != "HUB_Main", 6f);
			ReactionTimeGameController.circledIcon = -1;
			return Do("wait 0.1");
		}

		/// <summary>Starts the hub with every star earned and good night won, and taps the music box of the given time of day.</summary>
		public Play EnterMusicBox(int state)
		{
			PlayerPrefs.SetInt("GameNewChallenge", 1);
			return Enter("MusicBox" + state, state + "|1,1,1,True|1,1,1|1,1,1,True|1,1,1,True|1,1,1,True|False|False|False|0|1|1|True");
		}

		/// <summary>
		/// A save at the given time of day where each character (Heidi, Goat, Joseph, Grandpa, Peter)
		/// has the given stars there, all unlocked and the times of day up to this one open.
		/// </summary>
		public static string Save(int state, int heidi, int goat, int joseph, int grandpa, int peter)
		{
			System.Func<int, string> stars = n => string.Join(",", new[] { 0, 1, 2 }.Select(s => s < state ? "1" : s == state ? n.ToString() : "0"));
			return state + "|" + stars(joseph) + ",True|" + stars(heidi) + "|" + stars(peter) + ",True|" + stars(grandpa) + ",True|" + stars(goat) + ",True|"
				+ (state < 1) + "|" + (state < 2) + "|True|0|1|1|True";
		}

		public static GameManager Game { get { return GameManager.Instance; } }

		public void Dispose()
		{
			Runtime.Reset();
			try { Directory.Delete(Folder, true); } catch (IOException) { }
		}
	}
}
