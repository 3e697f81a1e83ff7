// Plain stand-in of the Unity engine: input, screen, application, logging, JSON, saved preferences
// and the bridge to the Android activity, which writes each call to the console and answers nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public enum KeyCode { Escape }

	public enum Space { World, Self }

	public enum RuntimePlatform { Android, IPhonePlayer }

	public static class Input
	{
		// Set by the host: the keys that go down in the next frame, and the pointer.
		public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static bool mouseHeld;
		public static Vector3 mousePosition { get; set; }

		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
	}

	public static class Screen
	{
		public static int width { get; } = 720;
		public static int height { get; } = 1280;
	}

	public static class LayerMask
	{
		static readonly Dictionary<string, int> layers = new Dictionary<string, int> { { "Default", 0 }, { "Enemy", 8 }, { "Spawn", 9 } };

		public static int NameToLayer(string layerName)
		{
			int layer;
			return layers.TryGetValue(layerName, out layer) ? layer : -1;
		}
	}

	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string bundleIdentifier { get; } = "com.example.game";

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			Engine.quit = true;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogException(Exception exception) { Console.WriteLine(exception); }
	}

	public static class JsonUtility
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

		/// <summary>Fills public fields; a missing field keeps its default; malformed JSON throws.</summary>
		public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
	}

	/// <summary>Kept in a JSON file named by the environment variable PLAYERPREFS_FILE (playerprefs.json when unset).</summary>
	public static class PlayerPrefs
	{
		static string loadedPath;
		static Dictionary<string, string> loaded;

		static string path { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.json"; } }

		static Dictionary<string, string> values
		{
			get
			{
				if (loadedPath != path)
				{
					loadedPath = path;
					loaded = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
				}
				return loaded;
			}
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			string value;
			return values.TryGetValue(key, out value) ? int.Parse(value) : defaultValue;
		}

		public static void SetInt(string key, int value) { values[key] = value.ToString(); }

		public static void Save() { File.WriteAllText(path, JsonSerializer.Serialize(values)); }
	}

	public class AndroidJavaObject : IDisposable
	{
		protected readonly string className;

		public AndroidJavaObject(string className) { this.className = className; }

		public void Call(string methodName, params object[] args)
		{
			Console.WriteLine("Android: " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
		}

		/// <summary>getChannel, the only call with an answer, answers the environment variable ANDROID_CHANNEL.</summary>
		public T Call<T>(string methodName, params object[] args)
		{
			Call(methodName, args);
			return (T)(object)Environment.GetEnvironmentVariable("ANDROID_CHANNEL");
		}

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }

		/// <summary>UnityPlayer.currentActivity: the game's activity.</summary>
		public T GetStatic<T>(string fieldName) { return (T)(object)new AndroidJavaObject(className + "." + fieldName); }
	}
}
