// Stand-in for the Unity engine's runtime services: Time, Input, Screen, Camera, Application, PlayerPrefs,
// Debug and a few settings. Input and the screen size are set by the host (see Host); nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine {

	public static class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		/// <summary>
		/// Unity smooths this over recent frames; here it is just deltaTime.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
	}

	/// <summary>
	/// Only these keys exist, and their numbers are not Unity's, where Space is 32 and A is 97, so
	/// a cast to int differs.
	/// </summary>
	public enum KeyCode { None, Backspace, Tab, Return, Escape, Space, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, UpArrow, DownArrow, LeftArrow, RightArrow, Mouse0 }

	public static class Input {
		public static Vector3 mousePosition { get { return Host.MousePosition; } }
		public static int touchCount { get { return Host.TouchCount; } }
		public static float GetAxis(string name) {
			// An axis or button name with no value set gives 0 here; Unity throws for a name not
			// set up in its input settings.
			if (name == "Fire1") return Host.MouseHeld ? 1f : 0f;
			float v;
			return Host.axes.TryGetValue(name, out v) ? v : 0f;
		}
		public static bool GetButton(string name) { return GetAxis(name) != 0f; }
		public static bool GetKeyDown(KeyCode key) { return Host.keysDown.Contains(key); }
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen {
		public static int width { get; internal set; } = 1024;
		public static int height { get; internal set; } = 768;
		public static bool fullScreen { get; set; }
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		/// <summary>Host side: the size of the window the game runs in.</summary>
		public static void SetSize(int w, int h) { width = w; height = h; }
	}

	public enum TransparencySortMode { Default, Perspective, Orthographic }

	public class Camera : Behaviour {
		public TransparencySortMode transparencySortMode;
		public float orthographicSize = 5f;
		public float aspect { get { return Screen.width / (float)Screen.height; } }
		public static Camera main {
			get {
				return Host.ActiveObjects().Where(g => g.tag == "MainCamera")
					.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
			}
		}
		/// <summary>
		/// Maps as for an unrotated orthographic camera; Unity also applies the camera's rotation
		/// and perspective projection.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p) {
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect,
				c.y + (p.y / Screen.height - 0.5f) * 2f * orthographicSize, c.z + p.z);
		}
		public Vector3 WorldToViewportPoint(Vector3 p) {
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / (2f * orthographicSize * aspect) + 0.5f, (p.y - c.y) / (2f * orthographicSize) + 0.5f, p.z - c.z);
		}
	}

	public class AsyncOperation : YieldInstruction {
		internal string level;
		public bool isDone { get { return Application.loadedLevelName == level; } }
		/// <summary>
		/// Jumps from 0 to 1 here; Unity reports progress while loading.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
	}

	public static class Application {
		public static string loadedLevelName { get; internal set; } = "";
		public static int loadedLevel { get; internal set; } = -1;
		public static void LoadLevel(string name) { Host.RequestLevel(name); }
		public static void LoadLevel(int index) { Host.RequestLevel(Host.SceneName(index)); }
		public static AsyncOperation LoadLevelAsync(string name) { Host.RequestLevel(name, Host.AsyncLoadFrames); return new AsyncOperation { level = name }; }
		public static AsyncOperation LoadLevelAsync(int index) { return LoadLevelAsync(Host.SceneName(index)); }
		public static void ExternalCall(string functionName, params object[] args) {
			Page(functionName + "(" + string.Join(", ", (args ?? new object[0]).Select(a => a is string ? JsonSerializer.Serialize(a) : Convert.ToString(a, System.Globalization.CultureInfo.InvariantCulture))) + ")");
		}
		public static void ExternalEval(string script) { Page("eval: " + script); }
		static void Page(string call) { Host.ExternalCalls.Add(call); Console.WriteLine("[page] " + call); }
		public static void Quit() { Host.QuitRequested = true; Console.WriteLine("[quit]"); }
		public static string persistentDataPath {
			get { string p = Path.GetFullPath(Host.DataPath); Directory.CreateDirectory(p); return p; }
		}
	}

	public static class PlayerPrefs {
		static Dictionary<string, string> strings;
		static Dictionary<string, int> ints;
		static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		internal static void Reload() { strings = null; ints = null; }
		static void Load() {
			if (strings != null) return;
			strings = new Dictionary<string, string>(); ints = new Dictionary<string, int>();
			if (!System.IO.File.Exists(File)) return;
			var saved = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(System.IO.File.ReadAllText(File));
			foreach (var kv in saved) {
				if (kv.Value.ValueKind == JsonValueKind.Number) ints[kv.Key] = kv.Value.GetInt32();
				else strings[kv.Key] = kv.Value.GetString();
			}
		}
		static void Save() {
			var all = new Dictionary<string, object>();
			foreach (var kv in strings) all[kv.Key] = kv.Value;
			foreach (var kv in ints) all[kv.Key] = kv.Value;
			System.IO.File.WriteAllText(File, JsonSerializer.Serialize(all));
		}
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { Load(); string v; return strings.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetString(string key, string value) { Load(); ints.Remove(key); strings[key] = value; Save(); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { Load(); int v; return ints.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { Load(); strings.Remove(key); ints[key] = value; Save(); }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
	}

	public static class Gizmos {
		public static Color color { get; set; }
		public static void DrawSphere(Vector3 center, float radius) { }
	}

	public static class RenderSettings {
		public static float ambientIntensity { get; set; } = 1f;
	}

	public static class LayerMask {
		static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		/// <summary>
		/// Project-defined layer names give -1 here, where Unity gives their index.
		/// </summary>
		public static int NameToLayer(string name) { return string.IsNullOrEmpty(name) ? -1 : Array.IndexOf(builtIn, name); }
	}
}
