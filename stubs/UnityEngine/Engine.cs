// Stands in for Unity: Time, Input, PlayerPrefs, Application, Debug, Screen, SystemInfo, QualitySettings and WWW.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine {
	public static class Time {
		static float s_DeltaTime;
		static bool s_InFixed;
		public static float time;
		public static float fixedTime;
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
		public static int frameCount;

		public static float deltaTime { get { return s_InFixed ? fixedDeltaTime : s_DeltaTime; } }

		internal static void Reset() {
			time = fixedTime = s_DeltaTime = 0f;
			fixedDeltaTime = 0.02f;
			timeScale = 1f;
			frameCount = 0;
		}
		internal static void BeginFrame(float frameTime) {
			frameCount++;
			s_DeltaTime = frameTime * timeScale;
			time += s_DeltaTime;
		}
		internal static void BeginFixed() {
			fixedTime += fixedDeltaTime;
			s_InFixed = true;
		}
		internal static void EndFixed() { s_InFixed = false; }
	}

	public static class Input {
		public static bool GetKey(string name) { return Host.s_Held.Contains(name); }
		public static bool GetKeyDown(string name) { return Host.s_Held.Contains(name) && !Host.s_PrevHeld.Contains(name); }
		public static bool GetKeyUp(string name) { return !Host.s_Held.Contains(name) && Host.s_PrevHeld.Contains(name); }
		/// <summary>
		/// Buttons are read as key names here; Unity maps a button name to keys through the Input
		/// Manager.
		/// </summary>
		public static bool GetButton(string name) { return GetKey(name); }
		public static bool GetButtonDown(string name) { return GetKeyDown(name); }
		public static bool GetButtonUp(string name) { return GetKeyUp(name); }
		public static float GetAxis(string name) { return Host.s_Axes.TryGetValue(name, out float v) ? v : 0f; }
		public static float GetAxisRaw(string name) { return GetAxis(name); }
		public static bool anyKey { get { return Host.s_Held.Count > 0; } }
	}

	public static class PlayerPrefs {
		/// <summary>
		/// Values last only for the run, in this dictionary; Unity keeps them between runs.
		/// </summary>
		static Dictionary<string, object> s_Prefs = new Dictionary<string, object>();

		static T Get<T>(string key, T defaultValue) { return s_Prefs.TryGetValue(key, out object v) && v is T t ? t : defaultValue; }
		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return Get(key, string.Empty); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { s_Prefs[key] = value; }
		public static void SetFloat(string key, float value) { s_Prefs[key] = value; }
		public static void DeleteAll() { s_Prefs.Clear(); }
	}

	public static class Application {
		public static string loadedLevelName = string.Empty;

		// The level's objects go at the end of the frame; there are no scene files, the host builds the new level's objects.
		public static void LoadLevel(string name) {
			// loadedLevelName changes at once here; in Unity it changes only once the level has
			// loaded.
			loadedLevelName = name;
			Host.s_LevelToLoad = name;
		}

		/// <summary>
		/// The address is only stored and printed here; Unity opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) {
			Host.openedURL = url;
			Console.WriteLine("OpenURL: " + url);
		}

		public static void Quit() {
			Host.quitRequested = true;
			foreach (GameObject go in Host.s_Objects.ToArray())
				if (go.inScene && go.active) go.SendMessage("OnApplicationQuit");
		}
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void Log(object message, Object context) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
	}

	public static class Screen {
		public static int width = 1024;
		public static int height = 768;
	}

	public static class SystemInfo {
		public static bool supportsImageEffects;
		public static bool supportsShadows;
		public static bool supportsRenderTextures;
		public static bool supportsVertexPrograms;
		public static string graphicsDeviceVendor;
		public static string graphicsDeviceName;
		public static string graphicsDeviceVersion;
		public static int graphicsMemorySize;

		static SystemInfo() { Reset(); }
		internal static void Reset() {
			supportsImageEffects = supportsShadows = supportsRenderTextures = supportsVertexPrograms = true;
			graphicsDeviceVendor = "Stand-in";
			graphicsDeviceName = "Stand-in renderer";
			graphicsDeviceVersion = "None";
			graphicsMemorySize = 256;
		}
	}

	public static class QualitySettings {
		public static bool softVegetation;
	}

	// A real HTTP GET through http_proxy when it is set; a coroutine that yields it resumes once it is done.
	public sealed class WWW {
		readonly Task<string> m_Task;
		string m_Error;
		public WWW(string url) {
			m_Task = Fetch(url);
		}

		async Task<string> Fetch(string address) {
			string proxy = Environment.GetEnvironmentVariable("http_proxy") ?? Environment.GetEnvironmentVariable("HTTP_PROXY");
			var handler = new HttpClientHandler { UseProxy = !string.IsNullOrEmpty(proxy), Proxy = string.IsNullOrEmpty(proxy) ? null : new WebProxy(proxy) };
			try {
				using (var client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) }) {
					HttpResponseMessage response = await client.GetAsync(address).ConfigureAwait(false);
					if (!response.IsSuccessStatusCode) m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
					return await response.Content.ReadAsStringAsync().ConfigureAwait(false);
				}
			} catch (Exception e) {
				m_Error = e.Message;
				return string.Empty;
			}
		}

		internal bool Wait() {
			m_Task.Wait();
			return true;
		}

		public string error { get { Wait(); return m_Error; } }
		public string data { get { return m_Task.Result; } }
	}
}
