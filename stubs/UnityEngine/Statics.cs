// Stand-in for UnityEngine's static services: Time, Input, Screen, SystemInfo, Debug, Application, PlayerPrefs, Resources (plain engine stand-in).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		internal static double now;
		internal static bool inFixed;
		public static float timeScale { get; set; } = 1;
		public static float fixedDeltaTime { get { return 1 / 60f; } }
		public static float unscaledDeltaTime { get { return 1 / 60f; } }
		public static float deltaTime { get { return inFixed ? fixedDeltaTime : unscaledDeltaTime * timeScale; } }
		public static float time { get { return (float)now; } }
		internal static int frameCount;
		internal static void Reset() { now = 0; frameCount = 0; timeScale = 1; inFixed = false; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
		public int tapCount { get; set; }
	}

	public static class Input
	{
		internal static bool hostHeld, pressed, released, held, down, up;
		internal static Vector3 hostPos, lastPos, delta;
		public static Vector3 mousePosition { get { return hostPos; } }
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		public static int touchCount { get { return held || up ? 1 : 0; } }
		public static Touch GetTouch(int index)
		{
			if (index >= touchCount) throw new ArgumentException("Index out of bounds.");
			TouchPhase phase = down ? TouchPhase.Began : up ? TouchPhase.Ended : delta != Vector3.zero ? TouchPhase.Moved : TouchPhase.Stationary;
			return new Touch { position = hostPos, deltaPosition = delta, phase = phase, tapCount = 1 };
		}
		internal static void NextFrame()
		{
			down = pressed;
			up = released;
			held = hostHeld || pressed;
			pressed = released = false;
			delta = hostPos - lastPos;
			lastPos = hostPos;
		}
		internal static void Reset() { hostHeld = pressed = released = held = down = up = false; hostPos = lastPos = delta = Vector3.zero; }
	}

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }
	}

	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static float dpi { get { return 160; } }
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "PC"; } }
		public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
		public static string deviceUniqueIdentifier
		{
			get { return string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(Engine.DataPath)).Select(b => b.ToString("x2"))); }
		}
	}

	public static class Debug
	{
		public static void Log(object message) { if (Engine.Verbose) Console.Out.WriteLine("[Log] " + message); }
		public static void LogWarning(object message) { if (Engine.Verbose) Console.Out.WriteLine("[Warning] " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("[Error] " + message); }
	}

	public static class Application
	{
		public static RuntimePlatform platform
		{
			get { return OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer; }
		}
		public static string persistentDataPath { get { Directory.CreateDirectory(Engine.DataPath); return Engine.DataPath; } }
		public static string loadedLevelName { get { return Engine.CurrentScene; } }
		public static void LoadLevel(string name) { Engine.nextLevel = name; }
		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation { level = name };
			Engine.loads.Add(op);
			return op;
		}
		public static void OpenURL(string url) { Engine.LastURL = url; }
		public static void ExternalCall(string functionName, params object[] args) { }
	}

	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
		}
		static Store store;
		static string file;
		static Store S
		{
			get
			{
				string f = Path.Combine(Engine.DataPath, "PlayerPrefs.json");
				if (store == null || f != file)
				{
					file = f;
					store = File.Exists(f) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(f)) : new Store();
				}
				return store;
			}
		}
		internal static void Forget() { store = null; }
		public static void Save()
		{
			Store s = S;
			Directory.CreateDirectory(Engine.DataPath);
			File.WriteAllText(file, JsonSerializer.Serialize(s));
		}
		static void Set<T>(Dictionary<string, T> d, string key, T value)
		{
			DeleteKey(key);
			d[key] = value;
			Save();
		}
		public static void SetInt(string key, int value) { Set(S.Ints, key, value); }
		public static void SetFloat(string key, float value) { Set(S.Floats, key, value); }
		public static void SetString(string key, string value) { Set(S.Strings, key, value); }
		public static int GetInt(string key, int defaultValue = 0) { int v; return S.Ints.TryGetValue(key, out v) ? v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0) { float v; return S.Floats.TryGetValue(key, out v) ? v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { string v; return S.Strings.TryGetValue(key, out v) ? v : defaultValue; }
		public static bool HasKey(string key) { return S.Ints.ContainsKey(key) || S.Floats.ContainsKey(key) || S.Strings.ContainsKey(key); }
		public static void DeleteKey(string key)
		{
			S.Ints.Remove(key); S.Floats.Remove(key); S.Strings.Remove(key);
			Save();
		}
		public static void DeleteAll()
		{
			store = new Store();
			file = Path.Combine(Engine.DataPath, "PlayerPrefs.json");
			Save();
		}
	}

	public class TextAsset : Object
	{
		public TextAsset() { }
		public TextAsset(string text) { this.text = text; }
		public string text { get; internal set; }
	}

	public static class Resources
	{
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type type)
		{
			GameObject prefab = type.IsAssignableFrom(typeof(GameObject)) ? Engine.Prefab(path) : null;
			if (prefab != null || !type.IsAssignableFrom(typeof(TextAsset))) return prefab;
			foreach (string ext in new[] { ".txt", ".json", ".csv", ".bytes", ".xml", "" })
			{
				string f = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
				if (File.Exists(f)) return new TextAsset { name = Path.GetFileNameWithoutExtension(path), text = File.ReadAllText(f) };
			}
			return null;
		}
		public static ResourceRequest LoadAsync(string path) { return new ResourceRequest { asset = Load(path), isDone = true, progress = 1 }; }
	}

	public class WWW
	{
		public WWW(string url) { this.url = url; }
		public string url { get; private set; }
		public bool isDone { get { return true; } }
		public string error { get { return "Cannot connect to destination host (no network)"; } }
		public void LoadImageIntoTexture(Texture2D texture) { }
	}

	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className, params object[] args) { throw new Exception("AndroidJavaObject " + className + ": Java is only available on Android."); }
		public T Call<T>(string methodName, params object[] args) { throw new Exception("AndroidJavaObject." + methodName + ": Java is only available on Android."); }
	}
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
