// Stand-in for Unity's Application, Debug, Time, Input, Screen, SystemInfo, Handheld and
// TouchScreenKeyboard (the host, not a rebuilt engine). Debug writes to Host.Log.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static bool runInBackground { get; set; }

		public static string loadedLevelName
		{
			get { return Host.LoadedScene; }
		}

		public static string persistentDataPath
		{
			get
			{
				Directory.CreateDirectory(Host.DataPath);
				return Host.DataPath;
			}
		}

		// Applied at the end of the current frame.
		public static void LoadLevel(string name)
		{
			Host.RequestLoad(name, null);
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation();
			Host.RequestLoad(name, op);
			return op;
		}

		public static void OpenURL(string url)
		{
			Host.Write("Application.OpenURL: " + url);
		}

		public static void Quit()
		{
			Host.Quit();
		}

		// Writes a blank file under persistentDataPath.
		public static void CaptureScreenshot(string filename)
		{
			string path = Path.Combine(persistentDataPath, filename);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllBytes(path, new byte[0]);
			Host.Write("Application.CaptureScreenshot: " + path);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Host.Write(message == null ? "Null" : message.ToString());
		}

		public static void LogError(object message)
		{
			Host.Write("Error: " + (message == null ? "Null" : message.ToString()));
		}

		public static void LogException(Exception exception)
		{
			Host.Write("Exception: " + exception);
		}
	}

	public static class Time
	{
		// Real seconds since the previous frame.
		public static float deltaTime
		{
			get { return Host.DeltaTime; }
		}

		public static float time
		{
			get { return Host.FrameTime; }
		}
	}

	public static class Input
	{
		// True during the frame after Host.PressKey(key).
		public static bool GetKeyDown(KeyCode key)
		{
			return Host.IsKeyDown(key);
		}
	}

	public static class Screen
	{
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class SystemInfo
	{
		public static string deviceName
		{
			get { return Environment.MachineName; }
		}
	}

	public static class Handheld
	{
		public static void Vibrate()
		{
			Host.Write("Handheld.Vibrate");
		}
	}

	public class TouchScreenKeyboard
	{
		public static bool visible
		{
			get { return false; }
		}
	}
}
