// Starts the game: scene "menus", frames at 30 per second of real time, and commands from standard
// input applied between frames (see the README). End of input quits after a pending wait.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;

static class Program
{
	static void Main()
	{
		var commands = new BlockingCollection<string>();
		new Thread(() =>
		{
			string line;
			while ((line = Console.ReadLine()) != null) commands.Add(line);
			commands.CompleteAdding();
		}) { IsBackground = true }.Start();

		Game.Boot();
		var clock = Stopwatch.StartNew();
		double next = 0, waitUntil = 0;
		while (!Game.Quitting)
		{
			while (!Game.Quitting && clock.Elapsed.TotalSeconds >= waitUntil && commands.TryTake(out string line))
			{
				string[] words = line.Trim().Split(' ');
				if (words[0] == "wait" && words.Length > 1) waitUntil = clock.Elapsed.TotalSeconds + double.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture);
				else Apply(line);
			}
			if (!Game.Quitting && commands.IsCompleted && clock.Elapsed.TotalSeconds >= waitUntil) Apply("quit");
			if (Game.Quitting) break;
			next += Game.Step;
			int sleep = (int) ((next - clock.Elapsed.TotalSeconds) * 1000);
			if (sleep > 0) Thread.Sleep(sleep);
			Game.Frame();
		}
		UnityEngine.PlayerPrefs.Save();
	}

	static void Apply(string line)
	{
		try { Game.Command(line); }
		catch (Exception e) { Console.WriteLine("command failed: " + e.Message); }
	}
}
