// Stand-in for the Unity player on the device: the console program that runs the game (stubs/Player).
// Usage: Player [--server HOST:PORT] [--data DIR]
// Reads commands from standard input (see Game.Command) while it keeps stepping frames; prints the
// game's Debug.Log lines and the command results. Ends on `quit`, Application.Quit or end of input.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Threading;
using UnityEngine;

namespace Player
{
	public static class Program
	{
		static volatile bool inputEnded;

		public static int Main(string[] args)
		{
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--server" && i + 1 < args.Length)
				{
					string address = args[++i];
					int colon = address.LastIndexOf(':');
					if (colon < 0 || !int.TryParse(address.Substring(colon + 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out int port))
					{
						Console.Error.WriteLine("--server HOST:PORT");
						return 2;
					}
					NetworkModel.ServerIp = address.Substring(0, colon);
					NetworkModel.ServerPort = port;
				}
				else if (args[i] == "--data" && i + 1 < args.Length)
				{
					Host.DataPath = args[++i];
				}
				else
				{
					Console.Error.WriteLine("usage: Player [--server HOST:PORT] [--data DIR]");
					return 2;
				}
			}

			ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
			Thread reader = new Thread(() =>
			{
				string line;
				while ((line = Console.ReadLine()) != null)
					lines.Enqueue(line);
				inputEnded = true;
			});
			reader.IsBackground = true;
			reader.Start();

			Game.Start();
			while (!Game.Finished)
			{
				Host.Step();
				while (!Game.Finished && lines.TryDequeue(out string line))
				{
					string output = Game.Command(line);
					if (output.Length > 0)
						Console.WriteLine(output.TrimEnd('\n'));
				}
				if (inputEnded && lines.IsEmpty)
					Application.Quit();
				Thread.Sleep(10);
			}
			return 0;
		}
	}
}
