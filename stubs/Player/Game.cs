// Stand-in for Unity's player and the device's touch screen and keys: starts the game from the Loading
// scene and applies the input channel's commands (click, type, key, wait, dump, quit). The console
// program (Program.cs) and the tests drive the game through this class.
using System;
using System.Globalization;
using UnityEngine;

namespace Player
{
	public static class Game
	{
		// Registers the scenes and loads "Loading" (the first scene of the build).
		public static void Start()
		{
			Scenes.Register();
			Host.LoadScene("Loading");
		}

		// True once `quit` ran or the game called Application.Quit.
		public static bool Finished
		{
			get { return Host.QuitRequested; }
		}

		// Applies one command line; returns what it prints ("" when nothing, "error: ..." when it failed).
		//   click <object path or component name> <Method>   SendMessage(Method) on that object (a tap)
		//   type <object path> <text>                        the UIInput on that object (or under it) gets text
		//   key <KeyCode>                                    e.g. key Escape: Input.GetKeyDown next frame
		//   wait <seconds>                                   runs frames for that long
		//   dump                                             the active objects, components, label texts
		//   quit                                             Application.Quit
		public static string Command(string line)
		{
			line = (line ?? "").Trim();
			if (line.Length == 0 || line.StartsWith("#"))
				return "";
			int space = line.IndexOf(' ');
			string verb = space < 0 ? line : line.Substring(0, space);
			string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
			switch (verb)
			{
				case "click":
					return Click(rest);
				case "type":
					return Type(rest);
				case "key":
					if (!Enum.TryParse(rest, true, out KeyCode key))
						return "error: unknown key '" + rest + "'";
					Host.PressKey(key);
					Host.Step();
					return "";
				case "wait":
					if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
						return "error: wait <seconds>";
					Host.Run(seconds);
					return "";
				case "dump":
					return Host.Dump();
				case "quit":
					Application.Quit();
					return "";
				default:
					return "error: unknown command '" + verb + "' (click, type, key, wait, dump, quit)";
			}
		}

		static string Click(string rest)
		{
			int last = rest.LastIndexOf(' ');
			if (last < 0)
				return "error: click <object path or component name> <Method>";
			string target = rest.Substring(0, last).Trim();
			string method = rest.Substring(last + 1);
			GameObject go = Host.FindObject(target);
			if (go == null)
				return "error: no active object or component '" + target + "'";
			go.SendMessage(method);
			return "";
		}

		static string Type(string rest)
		{
			int space = rest.IndexOf(' ');
			string target = space < 0 ? rest : rest.Substring(0, space);
			string text = space < 0 ? "" : rest.Substring(space + 1);
			GameObject go = Host.FindObject(target);
			if (go == null)
				return "error: no active object '" + target + "'";
			UIInput input = FindInput(go.transform);
			if (input == null)
				return "error: '" + target + "' holds no UIInput";
			input.value = text;
			// NGUI's UIInput tells its On Change listener (ChangeEditext shows its clear button).
			if (go.TryGetComponent(out ChangeEditext change))
				change.OnchangEditext();
			return "";
		}

		static UIInput FindInput(Transform t)
		{
			if (t.gameObject.TryGetComponent(out UIInput input))
				return input;
			foreach (Transform child in t)
			{
				if (!child.gameObject.activeSelf)
					continue;
				UIInput found = FindInput(child);
				if (found != null)
					return found;
			}
			return null;
		}
	}
}
