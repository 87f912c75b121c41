// The engine's part: builds the menu scene's objects in code, fills MyMenuManager's fields, starts it,
// hands it clicks and keys, and tells what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene builds the menu's object tree in code, records each object's parent so it can tell what is
/// visible, and drives MyMenuManager by reflection. The constructor fills every field and then
/// sends Start, and each Click calls one public method and then sends Update as one frame.
/// </summary>
public class Scene {
	public readonly MyMenuManager menu;
	private readonly InputField nicknameInput;
	/// <summary>
	/// Each object made through Add maps to its parent, or to null at the top level. GameObject
	/// keeps no children, so this map is the only record of the tree, and its keys are every object
	/// Screen can list.
	/// </summary>
	private readonly Dictionary<GameObject, GameObject> parents = new Dictionary<GameObject, GameObject> ();

	public Scene () {
		// The quit flag is static and outlives a scene, so a new scene clears a quit left by an
		// earlier Escape; otherwise Program's loop would end at once.
		Application.quitRequested = false;
		menu = Add ("Menu Manager").AddComponent<MyMenuManager> ();
		var top = Add ("Top Panel");
		menu.topPanel = new MyMenuManager.TopPanel { topPanelPrefab = top, moneyText = Add<Text> ("Money Text", top) };
		var main = Add ("Main Panel");
		menu.mainPanel = new MyMenuManager.MainPanel { mainPanelPrefab = main, usernametext = Add<Text> ("Hello Text", main) };
		var settings = Add ("Settings Panel");
		menu.settingsPanel = new MyMenuManager.SettingsPanel {
			settingPanelPrefab = settings, soundToggle = Add<Toggle> ("Sound Toggle", settings), musicToggle = Add<Toggle> ("Music Toggle", settings),
			qualityText = Add<Text> ("Quality Text", settings), diffText = Add<Text> ("Difficulty Text", settings),
			control1 = Add<Toggle> ("Control 1 Toggle", settings), control2 = Add<Toggle> ("Control 2 Toggle", settings)
		};
		var garage = Add ("Garage Panel");
		menu.upgradePanel = new MyMenuManager.UpgradePanel {
			upgradePanelPrefab = garage, carlockImage = Add ("Car Lock", garage), customizelockImage = Add ("Skin Lock", garage),
			customizeButton = Add ("Customize Button", garage), priceText = Add<Text> ("Price Text", garage),
			nextButton = Add<Button> ("Next Skin Button", garage), buyButton = Add ("Buy Button", garage)
		};
		menu.carNameText = Add<Text> ("Car Name Text", garage);
		menu.takaro = Add ("Car Cover", garage);
		var maps = Add ("Map Panel");
		menu.mapPanel = new MyMenuManager.MapPanel {
			mapPanelPrefab = maps, raceButton = Add<Button> ("Race Button", maps),
			maps = Enumerable.Range (0, 6).Select (i => Add<Button> ("Map " + i, maps).gameObject).ToArray (),
			selectpanels = Enumerable.Range (0, 6).Select (i => Add ("Map " + i + " Select", maps, false)).ToArray (),
			lockImages = Enumerable.Range (0, 6).Select (i => Add ("Map " + i + " Lock", maps)).ToArray ()
		};
		menu.shopPanel = new MyMenuManager.ShopPanel { shopPanelPrefab = Add ("Shop Panel") };
		var popUp = Add ("PopUp Panel", null, false);
		menu.popUpPanel = new MyMenuManager.PopUpPanel {
			popUpPanelPrefab = popUp, titleText = Add<Text> ("PopUp Text", popUp),
			Yes = Add ("Yes Button", popUp), No = Add ("No Button", popUp), Ok = Add ("Ok Button", popUp, false)
		};
		// One price per car index, and car 0 costs nothing; BrowseTheGarage expects car 5 to show
		// "$80,000".
		int[] prices = { 0, 5000, 10000, 20000, 40000, 80000 };
		menu.carHolder = new MyMenuManager.CarHolder { cars = Enumerable.Range (0, 6).Select (i => {
			// Each car gets five skins named "Car i Skin n", and its material starts on skin 0.
			// Screen reports the material's current texture for each active model.
			var skins = Enumerable.Range (0, 5).Select (n => new Texture { name = "Car " + i + " Skin " + n }).ToArray ();
			// Car models start inactive and have no parent, so only their own flag decides whether
			// Screen lists them.
			return new MyMenuManager.MyCar { prefab = Add ("Car " + i + " Model", null, false), name = "Car " + i, price = prices [i],
				material = new[] { new Material { mainTexture = skins [0] } }, texture = skins };
		}).ToArray () };
		menu.usernamenPanel = Add ("Nickname Panel", null, false);
		menu.usernamePaneltext = Add<Text> ("Nickname Text", menu.usernamenPanel);
		// The field is kept so Argument can hand this same input to any method that takes an
		// InputField.
		nicknameInput = Add<InputField> ("Nickname Input", menu.usernamenPanel);
		menu.loadingPanel = Add ("Loading Panel", null, false);
		// Camera.main is static, so each new scene replaces the last one's camera. The AudioSource
		// on it is the one that Screen and the tests read for the music mute flag.
		Camera.main = Add<Camera> ("Main Camera");
		Camera.main.gameObject.AddComponent<AudioSource> ();
		// Start is sent last, once every field and the camera are set.
		Send ("Start");
	}

	private GameObject Add (string name, GameObject parent = null, bool active = true) {
		var gameObject = new GameObject (name);
		gameObject.SetActive (active);
		parents [gameObject] = parent;
		return gameObject;
	}

	private T Add<T> (string name, GameObject parent = null) where T : Component, new() {
		return Add (name, parent).AddComponent<T> ();
	}

	// Active with all its parents, as the engine draws it
	private bool Shown (GameObject gameObject) {
		// The recursion walks up the parent map until it reaches a null parent. For example,
		// "Price Text" counts as shown only while it and "Garage Panel" are both active. The
		// object must have been made through Add.
		return gameObject == null || gameObject.activeSelf && Shown (parents [gameObject]);
	}

	// Calls one of the script's own messages, as the engine calls Start and Update
	private void Send (string message) {
		// The message must name a non-public instance method that MyMenuManager itself declares.
		typeof (MyMenuManager).GetMethod (message, BindingFlags.Instance | BindingFlags.NonPublic).Invoke (menu, null);
	}

	// One line of input: "Escape" for the back key, else a public method's name and its argument; then a frame
	public object Click (string line) {
		object result = null;
		// The split stops after the first space, so the argument keeps its own spaces: "LockInput
		// ab cd" gives "LockInput" and "ab cd". A bare name gives an empty argument.
		string[] words = line.Trim ().Split (new[] { ' ' }, 2);
		string argument = words.Length > 1 ? words [1] : "";
		if (words [0] == "Escape") {
			Input.keyDown = KeyCode.Escape;
		} else {
			// An unknown name returns a message before Update, so no frame runs for it.
			MethodInfo method = typeof (MyMenuManager).GetMethod (words [0], BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
			if (method == null) {
				return "No such click: " + words [0];
			}
			// Every parameter is converted from the same text. "SwitchStatus 2" passes the int 2,
			// and a method with no parameters ignores the text.
			object[] arguments = method.GetParameters ().Select (parameter => Argument (parameter.ParameterType, argument)).ToArray ();
			// Sound and Music are the toggles' change handlers: the toggle turns first
			if (words [0] == "Sound") {
				// The toggle takes the converted value before its handler runs, so "Sound false"
				// turns the toggle off and then calls Sound(false).
				menu.settingsPanel.soundToggle.isOn = (bool)arguments [0];
			} else if (words [0] == "Music") {
				menu.settingsPanel.musicToggle.isOn = (bool)arguments [0];
			}
			// Invoke returns null for void methods, so only methods that return something, such as
			// FormatTime, print a result.
			result = method.Invoke (menu, arguments);
		}
		Send ("Update");
		// The key is cleared after the one Update, so GetKeyDown sees Escape in a single frame
		// only.
		Input.keyDown = KeyCode.None;
		return result;
	}

	private object Argument (Type type, string text) {
		if (type == typeof (InputField)) {
			nicknameInput.text = text;
			return nicknameInput;
		}
		// The invariant culture makes "83.456" parse the same on any machine; text that is not
		// valid for the type throws.
		return Convert.ChangeType (text, type, CultureInfo.InvariantCulture);
	}

	// What the screen shows
	public string Screen () {
		var lines = new List<string> ();
		var shown = parents.Keys.Where (Shown).ToList ();
		lines.Add ("Shown: " + string.Join (", ", shown.Select (o => o.name)));
		foreach (var gameObject in shown) {
			var text = gameObject.GetComponent<Text> ();
			var button = gameObject.GetComponent<Button> ();
			var toggle = gameObject.GetComponent<Toggle> ();
			// Each object reports one value: text first, then button, then toggle. Map buttons
			// have only a Button, so they show as enabled or disabled.
			if (text != null) {
				lines.Add (gameObject.name + ": " + text.text);
			} else if (button != null) {
				lines.Add (gameObject.name + ": " + (button.interactable ? "enabled" : "disabled"));
			} else if (toggle != null) {
				lines.Add (gameObject.name + ": " + (toggle.isOn ? "on" : "off"));
			}
		}
		foreach (var car in menu.carHolder.cars.Where (c => c.prefab.activeSelf)) {
			lines.Add (car.prefab.name + " skin: " + car.material [0].mainTexture.name);
		}
		lines.Add ("Sound volume: " + AudioListener.volume + ", music muted: " + Camera.main.GetComponent<AudioSource> ().mute
			+ ", quality level: " + QualitySettings.GetQualityLevel () + ", accelerometer steering: " + RCC_Settings.Instance.useAccelerometerForSteering);
		return string.Join (Environment.NewLine, lines);
	}
}
