// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement) and its
// Social sign-in service: only the members that the menu and its start call. Not the engine: it keeps
// objects, values and saved data, and prints what the engine would show or load.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine {

	public class Component {
		public GameObject gameObject;
		public T GetComponent<T> () where T : Component {
			return gameObject.GetComponent<T> ();
		}
	}

	public class MonoBehaviour : Component {
	}

	public class ScriptableObject {
		public static T CreateInstance<T> () where T : ScriptableObject, new() {
			return new T ();
		}
	}

	// Holds its components and its active flag; children are not kept, so the search covers its own components
	public class GameObject {
		public string name;
		private readonly List<Component> components = new List<Component> ();
		public GameObject (string name) {
			this.name = name;
		}
		public bool activeSelf { get; private set; } = true;
		public void SetActive (bool value) {
			activeSelf = value;
		}
		public T AddComponent<T> () where T : Component, new() {
			var component = new T { gameObject = this };
			components.Add (component);
			return component;
		}
		public T GetComponent<T> () where T : Component {
			return components.OfType<T> ().FirstOrDefault ();
		}
		public T GetComponentInChildren<T> () where T : Component {
			return GetComponent<T> ();
		}
	}

	public class Texture {
		public string name;
	}

	public class Material {
		public Texture mainTexture;
	}

	public class Camera : Component {
		// Set by the scene to its camera tagged MainCamera
		public static Camera main;
	}

	public class AudioSource : Component {
		public bool mute;
	}

	public static class AudioListener {
		public static float volume = 1f;
	}

	public static class QualitySettings {
		private static int level;
		public static void SetQualityLevel (int index) {
			level = index;
		}
		public static int GetQualityLevel () {
			return level;
		}
	}

	public enum KeyCode {
		None,
		Escape
	}

	public static class Input {
		// The key that the start hands over for the current frame
		public static KeyCode keyDown;
		public static bool GetKeyDown (KeyCode key) {
			return key == keyDown;
		}
	}

	public static class Application {
		// Read by the start to end
		public static bool quitRequested;
		public static void Quit () {
			quitRequested = true;
		}
	}

	public static class Mathf {
		public static float Floor (float f) {
			return (float)Math.Floor (f);
		}
	}

	public static class Debug {
		public static void Log (object message) {
			Console.WriteLine (message);
		}
	}

	// Saved values in a plain text file in the working directory, one key=value a line
	public static class PlayerPrefs {
		public const string path = "PlayerPrefs.txt";
		private static Dictionary<string, string> Read () {
			var values = new Dictionary<string, string> ();
			if (File.Exists (path)) {
				foreach (var line in File.ReadAllLines (path)) {
					int split = line.IndexOf ('=');
					if (split > 0) {
						values [line.Substring (0, split)] = line.Substring (split + 1);
					}
				}
			}
			return values;
		}
		private static void Write (string key, string value) {
			var values = Read ();
			values [key] = value;
			File.WriteAllLines (path, values.Select (pair => pair.Key + "=" + pair.Value));
		}
		public static bool HasKey (string key) {
			return Read ().ContainsKey (key);
		}
		public static string GetString (string key, string defaultValue) {
			string value;
			return Read ().TryGetValue (key, out value) ? value : defaultValue;
		}
		public static void SetString (string key, string value) {
			Write (key, value);
		}
		public static int GetInt (string key, int defaultValue = 0) {
			int value;
			return int.TryParse (GetString (key, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
		}
		public static void SetInt (string key, int value) {
			Write (key, value.ToString (CultureInfo.InvariantCulture));
		}
		public static float GetFloat (string key, float defaultValue = 0f) {
			float value;
			return float.TryParse (GetString (key, null), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
		}
	}

	// The social platform: a local player who is always let in, and what was reported to it
	public class LocalUser {
		public bool authenticated;
		public void Authenticate (Action<bool> callback) {
			authenticated = true;
			callback (true);
		}
	}

	public static class Social {
		public static LocalUser localUser = new LocalUser ();
		public static readonly Dictionary<string, double> reportedProgress = new Dictionary<string, double> ();
		public static readonly Dictionary<string, long> reportedScores = new Dictionary<string, long> ();
		public static void ReportProgress (string achievementID, double progress, Action<bool> callback) {
			reportedProgress [achievementID] = progress;
			callback (true);
		}
		public static void ReportScore (long score, string board, Action<bool> callback) {
			reportedScores [board] = score;
			callback (true);
		}
		public static void ShowAchievementsUI () {
			Console.WriteLine ("Achievements:");
			foreach (var pair in reportedProgress) {
				Console.WriteLine ("  " + pair.Key + " " + pair.Value + "%");
			}
		}
		public static void ShowLeaderboardUI () {
			Console.WriteLine ("Leaderboards:");
			foreach (var pair in reportedScores) {
				Console.WriteLine ("  " + pair.Key + " " + pair.Value);
			}
		}
	}
}

namespace UnityEngine.UI {

	public class Text : Component {
		public string text = "";
	}

	public class Button : Component {
		public bool interactable = true;
	}

	public class Toggle : Component {
		public bool isOn;
	}

	public class InputField : Component {
		public string text = "";
	}
}

namespace UnityEngine.SceneManagement {

	public static class SceneManager {
		public static void LoadScene (string sceneName) {
			Console.WriteLine ("Loading scene " + sceneName);
		}
	}
}
