using System;
using System.Globalization;
using UnityEngine;

namespace Example
{
	/// <summary>
	/// Starts the game in the host: scene 0 (or the scene named on the command line), then one command a
	/// line from standard input; at the end of input the game quits as the player does.
	/// </summary>
	public static class Program
	{
		public static void Main(string[] args)
		{
			// .NET reads its culture from LANG, which the host keeps for the device's language alone.
			CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			// Without a setting, the expansion file is the placeholder shipped beside the host.
			if (Environment.GetEnvironmentVariable("OBB_PATH") == null)
				Environment.SetEnvironmentVariable("OBB_PATH", System.IO.Path.Combine(AppContext.BaseDirectory, "obb"));
			Host host = new Host(Console.WriteLine);
			host.Start(args.Length > 0 ? args[0] : "0");
			host.Run(Console.In);
			host.Quit();
		}
	}
}
