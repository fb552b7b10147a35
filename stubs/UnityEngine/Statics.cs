// Stand-in for UnityEngine's static services: Time, Input, Screen, SystemInfo, Debug, Application, Resources (plain engine stand-in).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		internal static double now;
		internal static bool inFixed;
		public static float timeScale { get; set; } = 1;
		/// <summary>
		/// This is fixed at 1/60 and read-only here, while Unity's fixedDeltaTime can be set and
		/// defaults to 0.02.
		/// </summary>
		public static float fixedDeltaTime { get { return 1 / 60f; } }
		public static float unscaledDeltaTime { get { return 1 / 60f; } }
		public static float deltaTime { get { return inFixed ? fixedDeltaTime : unscaledDeltaTime * timeScale; } }
		public static float time { get { return (float)now; } }
		internal static int frameCount;
		internal static void Reset() { now = 0; frameCount = 0; timeScale = 1; inFixed = false; }
	}

	public static class Input
	{
		internal static bool hostHeld, pressed, held;
		internal static Vector3 hostPos;
		public static Vector3 mousePosition { get { return hostPos; } }
		/// <summary>
		/// Only button 0 can report held, whereas Unity also answers for buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		internal static void NextFrame()
		{
			held = hostHeld || pressed;
			pressed = false;
		}
		internal static void Reset() { hostHeld = pressed = held = false; hostPos = Vector3.zero; }
	}

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public static class Screen
	{
		/// <summary>
		/// These are fixed values, whereas Unity reports the real screen.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static float dpi { get { return 160; } }
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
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
		/// <summary>
		/// The message is discarded, whereas Unity writes it to the log.
		/// </summary>
		public static void Log(object message) { }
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
		/// <summary>
		/// The URL is only recorded, whereas Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Engine.LastURL = url; }
		public static void ExternalCall(string functionName, params object[] args) { }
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
		/// <summary>
		/// No request is sent, and LoadImageIntoTexture leaves the texture unchanged.
		/// </summary>
		public WWW(string url) { }
		public void LoadImageIntoTexture(Texture2D texture) { }
	}

	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className, params object[] args) { throw new Exception("AndroidJavaObject " + className + ": Java is only available on Android."); }
		public T Call<T>(string methodName, params object[] args) { throw new Exception("AndroidJavaObject." + methodName + ": Java is only available on Android."); }
	}
}
