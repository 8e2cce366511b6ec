/*
 * Sets up and drives one game run for a test. The constructor writes an accounts file into a new
 * temp folder, starts the in-process server with short round timings on a port the system picks,
 * and points Host and NetworkModel at that folder and port. A test then calls Start or
 * StartLoggedIn, sends UI commands through Do, waits with Until, and reads objects by path with
 * Text and Active. Dispose closes the client connection, resets Host, stops the server and fails
 * the test if any logged line starts with "Exception". Tests run one at a time because all of this
 * sets shared static state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace XocDia.Tests
{
	// One game run per test: the server stand-in in-process on a free loopback port with short rounds,
	// a fresh PlayerPrefs folder, and the Player's scenes started from Loading.
	public sealed class Harness : IDisposable
	{
		public readonly Server Server;
		public readonly List<string> Log = new List<string>();
		/// <summary>
		/// A new folder for each harness, so the accounts file and PlayerPrefs.json of one test
		/// never reach another.
		/// </summary>
		readonly string dir = Path.Combine(Path.GetTempPath(), "xocdia-" + Guid.NewGuid().ToString("N"));

		// accounts: "name:password:chips" entries written to the server's accounts file before it starts.
		public Harness(Action<ServerSettings> configure = null, params string[] accounts)
		{
			Directory.CreateDirectory(dir);
			// Ids count from 1 in the order given, and chips go in unquoted, so the third field
			// must be a number: "anna:secret1:7000" becomes
			// {"Id":1,"Name":"anna","Password":"secret1","Chips":7000}.
			File.WriteAllText(Path.Combine(dir, "accounts.json"), "{\"Accounts\":[" + string.Join(",", accounts.Select((a, i) =>
			{
				string[] f = a.Split(':');
				return "{\"Id\":" + (i + 1) + ",\"Name\":\"" + f[0] + "\",\"Password\":\"" + f[1] + "\",\"Chips\":" + f[2] + "}";
			})) + "]}");
			// The settings file next to the test assembly gives the base values, and the lines
			// below override them.
			ServerSettings settings = ServerSettings.Load(Path.Combine(AppContext.BaseDirectory, "serversettings.json"));
			// Port 0 lets the system pick a free port; the real one is read back from Server.Port
			// only after Start.
			settings.Port = 0;
			settings.AccountsFile = Path.Combine(dir, "accounts.json");
			settings.StartSeconds = 0.5;
			settings.BetSeconds = 3;
			settings.StopSeconds = 0.5;
			settings.FinishSeconds = 1;
			// Runs after the defaults, so a test can change the round times or any other setting.
			if (configure != null)
				configure(settings);
			Server = new Server(settings);
			Server.Start();
			Host.Reset();
			Host.QuitRequested = false;
			Host.DataPath = dir;
			// Log is locked both when written and when copied in Logged, so a reader gets a copy
			// that later lines don't change.
			Host.Log = line => { lock (Log) Log.Add(line); };
			NetworkModel.ServerIp = "127.0.0.1";
			NetworkModel.ServerPort = Server.Port;
		}

		public void Start()
		{
			Player.Game.Start();
		}

		// Starts with a saved user, as the device would after an earlier login.
		public void StartLoggedIn(string user, string password)
		{
			SaveDataInfo.UserName = user;
			SaveDataInfo.Password = password;
			SaveDataInfo.IsGuest = 0;
			Start();
			Until(() => Application.loadedLevelName == "Lobby" && LobbyView.Instance != null, "reach the Lobby");
			Host.Run(0.5f);
		}

		public void Do(params string[] commands)
		{
			foreach (string command in commands)
			{
				string output = Player.Game.Command(command);
				// A command answering "error" fails the test, and one Host.Step after each command
				// lets the game react before the next one.
				Assert.False(output.StartsWith("error"), command + ": " + output);
				Host.Step();
			}
		}

		public void Until(Func<bool> condition, string what, float seconds = 10)
		{
			// On a timeout the failure message carries the last 30 log lines and the Host dump,
			// showing where the game stopped.
			Assert.True(Host.RunUntil(condition, seconds), "timed out waiting to " + what + "\n" + string.Join("\n", Logged().TakeLast(30)) + "\n" + Host.Dump());
		}

		public string Text(string path)
		{
			GameObject go = Host.FindObject(path);
			Assert.True(go != null, "no object " + path);
			return go.GetComponent<UILabel>().text;
		}

		public bool Active(string path)
		{
			GameObject go = Host.FindObject(path);
			// False both for a missing object and for an inactive one; only the object's own
			// active flag is checked.
			return go != null && go.activeSelf;
		}

		public string[] Logged()
		{
			lock (Log) return Log.ToArray();
		}

		public void Dispose()
		{
			try
			{
				if (NetworkModel.Instance != null && NetworkModel.Instance.gnet != null)
					NetworkModel.Instance.gnet.Close();
				Host.Reset();
			}
			finally
			{
				// In finally, so the server stops even when closing the connection or resetting
				// Host throws.
				Server.Stop();
			}
			// Runs after cleanup, so a logged exception fails the test even when its body passed.
			string[] failures = Logged().Where(l => l.StartsWith("Exception")).ToArray();
			Assert.True(failures.Length == 0, string.Join("\n", failures));
		}
	}
}
