using System;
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
			Host host = new Host(Console.WriteLine);
			host.Start(args.Length > 0 ? args[0] : "0");
			host.Run(Console.In);
			host.Quit();
		}
	}
}
