// Stand-in for the Unity engine, written from the game scripts' calls: not the engine.
// Time, input, logging, the screen, the application, saved preferences and resources.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode
	{
		Escape,
		Menu
	}

	public static class Time
	{
		private static float scale = 1;

		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }

		public static float timeScale
		{
			get { return scale; }
			set { scale = value; }
		}
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key)
		{
			return Engine.keysDown.Contains(key);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Engine.Print("log: " + message);
		}
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 1024;
		public static int height { get; internal set; } = 768;
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }

		public static void Quit()
		{
			Engine.quitRequested = true;
			Engine.Print("quit");
		}

		public static void LoadLevel(string name)
		{
			Engine.pendingScene = name;
		}
	}

	public enum RuntimeInitializeLoadType
	{
		BeforeSceneLoad
	}

	/// <summary>Marks a static method that the engine runs once when the game starts.</summary>
	[System.AttributeUsage(System.AttributeTargets.Method)]
	public class RuntimeInitializeOnLoadMethodAttribute : System.Attribute
	{
		public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType)
		{
		}
	}

	/// <summary>Kept in a plain text file, one key=value a line, read on first use.</summary>
	public static class PlayerPrefs
	{
		private static Dictionary<string, int> values;
		internal static string path = "PlayerPrefs.txt";

		private static Dictionary<string, int> Values
		{
			get
			{
				if (values == null)
				{
					values = File.Exists(path)
						? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
						: new Dictionary<string, int>();
				}
				return values;
			}
		}

		/// <summary>For the host (not the engine's API): keep the preferences in another file.</summary>
		internal static void UseFile(string file)
		{
			path = file;
			values = null;
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return Values.TryGetValue(key, out int value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static void Save()
		{
			File.WriteAllLines(path, Values.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class Resources
	{
		/// <summary>A Texture2D for a picture Resources/PATH.png beside the program, else null.</summary>
		public static Object Load(string path)
		{
			string file = Path.Combine(System.AppContext.BaseDirectory, "Resources", path + ".png");
			return File.Exists(file) ? new Texture2D { name = path } : null;
		}
	}
}
