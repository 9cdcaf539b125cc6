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

		public static GameManager Game { get { return GameManager.Instance; } }

		public void Dispose()
		{
			Runtime.Reset();
			try { Directory.Delete(Folder, true); } catch (IOException) { }
		}
	}
}
