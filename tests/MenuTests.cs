// Runs the menu through the start's own scene: each thing it does, then the rules they rest on
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// The tests share static state (the saved-values file, Social, Camera.main, the volume and the
/// quality level). For that reason parallel runs are off, and each test rewrites the file through
/// Open.
/// </summary>
public class MenuTests {

	/// <summary>
	/// xUnit makes a new instance for each test, so the social record is cleared before every test.
	/// </summary>
	public MenuTests () {
		SignOut ();
	}

	private static void SignOut () {
		Social.localUser.authenticated = false;
		// Clearing the reports lets each start's reports be counted alone;
		// LeaderboardMillisecondsAndAchievementThresholds calls this between its two starts.
		Social.reportedProgress.Clear ();
		Social.reportedScores.Clear ();
	}

	// Saves only the given key=value lines, then starts the menu
	private static Scene Open (params string[] saved) {
		// A fixed culture makes money read "$5,000" on any machine, and it is set before Start
		// formats anything.
		CultureInfo.CurrentCulture = new CultureInfo ("en-US");
		// WriteAllLines replaces the whole file, so no key leaks in from an earlier test. With no
		// arguments the file is empty, which ChooseANickname relies on to get the nickname prompt.
		File.WriteAllLines (PlayerPrefs.path, saved);
		return new Scene ();
	}

	private static string Printed (Action action) {
		// Output is captured because leaderboards, achievements and scene loading print rather
		// than return. The finally block restores the console even if the action throws.
		var output = new StringWriter ();
		var console = Console.Out;
		Console.SetOut (output);
		try {
			action ();
		} finally {
			Console.SetOut (console);
		}
		return output.ToString ();
	}

	/// <summary>
	/// This reads each object's own flag only, not its parents'.
	/// </summary>
	private static bool[] Active (GameObject[] objects) {
		return objects.Select (o => o.activeSelf).ToArray ();
	}

	[Fact]
	public void OpenTheMenu () {
		// 5000 money crosses exactly two thresholds, so only the 1000 and 5000 achievements are
		// reported. The best time of 83.456 seconds on map 3 becomes 83456 on that map's board.
		var menu = Open ("username=bob", "Money=5000", "CurrentCar=2", "Car2=1", "BestTimeFloat3=83.456").menu;
		Assert.Equal (new[] { "ACHIEVEMENT_ID_MONEY_1000", "ACHIEVEMENT_ID_MONEY_5000" }, Social.reportedProgress.Keys);
		Assert.Equal (83456, Social.reportedScores ["LEADERBOARD_ID_MAP_3"]);
		Assert.Equal ("Hello bob", menu.mainPanel.usernametext.text);
		Assert.Equal ("$5,000", menu.topPanel.moneyText.text);
		Assert.True (menu.mainPanel.mainPanelPrefab.activeSelf && menu.topPanel.topPanelPrefab.activeSelf);
		Assert.False (menu.usernamenPanel.activeSelf);
		Assert.True (menu.carHolder.cars [2].prefab.activeSelf);
	}

	[Fact]
	public void ChooseANickname () {
		var scene = Open ();
		Assert.True (scene.menu.usernamenPanel.activeSelf);
		Assert.Equal ("Choose a nickname", scene.menu.usernamePaneltext.text);
		scene.Click ("LockInput bob");
		Assert.Equal ("bob", PlayerPrefs.GetString ("username", null));
		Assert.Equal ("Hello bob", scene.menu.mainPanel.usernametext.text);
		Assert.False (scene.menu.usernamenPanel.activeSelf);
		scene.Click ("ChangeMyName");
		Assert.True (scene.menu.usernamenPanel.activeSelf);
		// "abcdefghij" has ten characters, the upper bound, and is accepted.
		scene.Click ("LockInput abcdefghij");
		Assert.Equal ("Hello abcdefghij", scene.menu.mainPanel.usernametext.text);
	}

	/// <summary>
	/// Two and eleven characters fall just outside the 3-to-10 range. The prompt stays up with its
	/// message and no username is saved.
	/// </summary>
	[Theory]
	[InlineData ("ab", "minimum 3 characters required")]
	[InlineData ("abcdefghijk", "maximum 10 characters enabled")]
	public void NicknameOutsideTheBoundsKeepsThePrompt (string name, string message) {
		var scene = Open ();
		scene.Click ("LockInput " + name);
		Assert.Equal (message, scene.menu.usernamePaneltext.text);
		Assert.True (scene.menu.usernamenPanel.activeSelf);
		Assert.False (PlayerPrefs.HasKey ("username"));
	}

	[Fact]
	public void MoveBetweenScreens () {
		var scene = Open ("username=bob");
		var menu = scene.menu;
		// SwitchStatus numbers pick screens: 1 main, 2 settings, 3 shop, 4 settings again, 5
		// garage, 6 maps. Leaving a screen hides it, as checked for main and maps.
		scene.Click ("SwitchStatus 2");
		Assert.True (menu.settingsPanel.settingPanelPrefab.activeSelf);
		Assert.False (menu.mainPanel.mainPanelPrefab.activeSelf);
		scene.Click ("SwitchStatus 3");
		Assert.True (menu.shopPanel.shopPanelPrefab.activeSelf);
		scene.Click ("SwitchStatus 4");
		Assert.True (menu.settingsPanel.settingPanelPrefab.activeSelf);
		scene.Click ("SwitchStatus 5");
		Assert.True (menu.upgradePanel.upgradePanelPrefab.activeSelf);
		scene.Click ("SwitchStatus 6");
		Assert.True (menu.mapPanel.mapPanelPrefab.activeSelf);
		scene.Click ("SwitchStatus 1");
		Assert.True (menu.mainPanel.mainPanelPrefab.activeSelf);
		Assert.False (menu.mapPanel.mapPanelPrefab.activeSelf);
	}

	[Fact]
	public void MapsForACarNotOwnedTryToBuyIt () {
		// Car 1 costs 5000 and only 100 is saved. Asking for maps while that unowned car is shown
		// stays in the garage and opens the money pop-up.
		var scene = Open ("username=bob", "Money=100");
		scene.Click ("SwitchStatus 5");
		scene.Click ("NextCar");
		scene.Click ("SwitchStatus 6");
		Assert.False (scene.menu.mapPanel.mapPanelPrefab.activeSelf);
		Assert.True (scene.menu.upgradePanel.upgradePanelPrefab.activeSelf);
		Assert.Equal ("You dont have enough money", scene.menu.popUpPanel.titleText.text);
	}

	[Fact]
	public void BrowseTheGarage () {
		var scene = Open ("username=bob");
		var menu = scene.menu;
		scene.Click ("SwitchStatus 5");
		// PrevCar from car 0 wraps to car 5. That car is locked, so the lock, buy button and cover
		// show along with its price, and no model is active.
		scene.Click ("PrevCar");
		Assert.Equal ("Car 5", menu.carNameText.text);
		Assert.True (menu.upgradePanel.carlockImage.activeSelf && menu.upgradePanel.buyButton.activeSelf && menu.takaro.activeSelf);
		Assert.False (menu.upgradePanel.customizeButton.activeSelf);
		Assert.Equal ("$80,000", menu.upgradePanel.priceText.text);
		Assert.DoesNotContain (true, Active (menu.carHolder.cars.Select (c => c.prefab).ToArray ()));
		// NextCar from car 5 wraps back to car 0, which costs nothing, so it is open and only its
		// model shows.
		scene.Click ("NextCar");
		Assert.Equal ("Car 0", menu.carNameText.text);
		Assert.True (menu.upgradePanel.customizeButton.activeSelf);
		Assert.False (menu.upgradePanel.carlockImage.activeSelf || menu.upgradePanel.buyButton.activeSelf || menu.takaro.activeSelf);
		Assert.Equal (new[] { true, false, false, false, false, false }, Active (menu.carHolder.cars.Select (c => c.prefab).ToArray ()));
	}

	[Fact]
	public void BuyACar () {
		// 6000 minus car 1's 5000 leaves 1000, which is saved and shown as "$1,000"; Car1=1 marks
		// the car as owned.
		var scene = Open ("username=bob", "Money=6000");
		scene.Click ("SwitchStatus 5");
		scene.Click ("NextCar");
		scene.Click ("BuyCar");
		Assert.Equal (1000, PlayerPrefs.GetInt ("Money"));
		Assert.Equal ("$1,000", scene.menu.topPanel.moneyText.text);
		Assert.Equal (1, PlayerPrefs.GetInt ("Car1"));
		Assert.False (scene.menu.upgradePanel.carlockImage.activeSelf);
		Assert.True (scene.menu.carHolder.cars [1].prefab.activeSelf);
	}

	[Fact]
	public void NotEnoughMoneyForACarOrASkin () {
		// 4999 is one short of car 1's price. It is also below the 10000 that ReskinACar shows a
		// skin costs. PopUpAnswer 0 closes the first pop-up before the car is tried.
		var scene = Open ("username=bob", "Money=4999");
		scene.Click ("SwitchStatus 5");
		scene.Click ("ChangeTexture");
		scene.Click ("BuyTexture");
		Assert.Equal ("You dont have enough money", scene.menu.popUpPanel.titleText.text);
		Assert.True (scene.menu.popUpPanel.popUpPanelPrefab.activeSelf && scene.menu.popUpPanel.Ok.activeSelf);
		scene.Click ("PopUpAnswer 0");
		scene.Click ("NextCar");
		scene.Click ("BuyCar");
		Assert.True (scene.menu.popUpPanel.popUpPanelPrefab.activeSelf);
		Assert.Equal (4999, PlayerPrefs.GetInt ("Money"));
		Assert.False (PlayerPrefs.HasKey ("Car1") || PlayerPrefs.HasKey ("Car0Texture1"));
		Assert.True (scene.menu.upgradePanel.carlockImage.activeSelf);
	}

	[Fact]
	public void ReskinACar () {
		// Buying skin 1 takes all 10000 and saves Car0Texture1=1. While an unowned skin is being
		// previewed, its lock shows and the next-skin button is disabled.
		var scene = Open ("username=bob", "Money=10000");
		var car = scene.menu.carHolder.cars [0];
		scene.Click ("SwitchStatus 5");
		scene.Click ("ChangeTexture");
		Assert.Same (car.texture [1], car.material [0].mainTexture);
		Assert.True (scene.menu.upgradePanel.customizelockImage.activeSelf);
		Assert.False (scene.menu.upgradePanel.nextButton.interactable);
		scene.Click ("BuyTexture");
		Assert.Equal (0, PlayerPrefs.GetInt ("Money"));
		Assert.Equal (1, PlayerPrefs.GetInt ("Car0Texture1"));
		Assert.False (scene.menu.upgradePanel.customizelockImage.activeSelf);
		Assert.True (scene.menu.upgradePanel.nextButton.interactable);
	}

	[Fact]
	public void OwnedCarsSkinsAndMapsComeFromTheSavedKeys () {
		// Car3=0 still makes car 3 owned, so having the key is what counts, not its value. Skins 1
		// to 4 of car 0 are saved, so every ChangeTexture stays unlocked, and the fifth wraps to
		// skin 0.
		var scene = Open ("username=bob", "Car3=0", "Car0Texture1=1", "Car0Texture2=1", "Car0Texture3=1", "Car0Texture4=1", "Map4=1");
		var menu = scene.menu;
		scene.Click ("SwitchStatus 5");
		for (int skin = 1; skin <= 5; skin++) {
			scene.Click ("ChangeTexture");
			Assert.False (menu.upgradePanel.customizelockImage.activeSelf);
		}
		Assert.Same (menu.carHolder.cars [0].texture [0], menu.carHolder.cars [0].material [0].mainTexture);
		scene.Click ("NextCar");
		Assert.True (menu.upgradePanel.carlockImage.activeSelf);
		scene.Click ("NextCar");
		scene.Click ("NextCar");
		Assert.False (menu.upgradePanel.carlockImage.activeSelf);
		scene.Click ("SwitchStatus 6");
		Assert.Equal (new[] { false, true, true, true, false, true }, Active (menu.mapPanel.lockImages));
		// Each map button's interactable flag is the opposite of its lock image: maps 0 and 4 are
		// open.
		Assert.Equal (new[] { true, false, false, false, true, false }, menu.mapPanel.maps.Select (m => m.GetComponentInChildren<UnityEngine.UI.Button> ().interactable));
	}

	[Fact]
	public void PickAMap () {
		var scene = Open ("username=bob");
		var panel = scene.menu.mapPanel;
		scene.Click ("SwitchStatus 6");
		// Entering the maps screen selects map 0. SelectMap 2 moves the marker and enables the
		// race button.
		Assert.Equal (new[] { true, false, false, false, false, false }, Active (panel.selectpanels));
		scene.Click ("SelectMap 2");
		Assert.Equal (new[] { false, false, true, false, false, false }, Active (panel.selectpanels));
		Assert.True (panel.raceButton.interactable);
		scene.Click ("BuyMap 3");
		Assert.Equal ("You have to beat \n The GHOST \n at map 3 to unlock this track", scene.menu.popUpPanel.titleText.text);
		scene.Click ("PopUpAnswer 0");
		Assert.False (scene.menu.popUpPanel.popUpPanelPrefab.activeSelf);
		// Answer 0 cancels the unlock; answer 1 saves Map3, removes its lock and stays on the maps
		// screen.
		scene.Click ("BuyMap 3");
		scene.Click ("PopUpAnswer 1");
		Assert.True (PlayerPrefs.HasKey ("Map3"));
		Assert.False (panel.lockImages [3].activeSelf);
		Assert.True (panel.mapPanelPrefab.activeSelf);
	}

	[Fact]
	public void StartARace () {
		// With Car1 owned, NextCar picks car 1 straight from the main screen. STARTRACE then saves
		// the car and map, silences sound, shows the loading panel and loads "Game".
		var scene = Open ("username=bob", "Car1=1");
		scene.Click ("NextCar");
		scene.Click ("SwitchStatus 6");
		scene.Click ("SelectMap 2");
		Assert.Contains ("Loading scene Game", Printed (() => scene.Click ("STARTRACE")));
		Assert.Equal (0f, AudioListener.volume);
		Assert.True (scene.menu.loadingPanel.activeSelf);
		Assert.Equal (1, PlayerPrefs.GetInt ("CurrentCar"));
		Assert.Equal (2, PlayerPrefs.GetInt ("currentmap"));
	}

	[Fact]
	public void Settings () {
		var scene = Open ("username=bob");
		var panel = scene.menu.settingsPanel;
		scene.Click ("SwitchStatus 2");
		scene.Click ("Sound false");
		Assert.Equal (0f, AudioListener.volume);
		scene.Click ("Music false");
		Assert.True (Camera.main.GetComponent<AudioSource> ().mute);
		scene.Click ("NextQualityText");
		Assert.Equal ("Medium", panel.qualityText.text);
		Assert.Equal (1, QualitySettings.GetQualityLevel ());
		scene.Click ("NextDiffText");
		Assert.Equal ("Medium", panel.diffText.text);
		scene.Click ("SelectControl2");
		Assert.True (panel.control2.isOn && !panel.control1.isOn);
		Assert.True (RCC_Settings.Instance.useAccelerometerForSteering);
		// Quality, Diff and Control are saved one above their index, so Medium quality is level 1
		// and saved as 2. Switched-off sound and music save 0.
		Assert.Equal (new[] { 0, 0, 2, 2, 2 }, new[] { "Sound", "Music", "Quality", "Diff", "Control" }.Select (key => PlayerPrefs.GetInt (key)));
		scene.Click ("SelectControl1");
		Assert.False (RCC_Settings.Instance.useAccelerometerForSteering);
		scene.Click ("Sound true");
		scene.Click ("Music true");
		Assert.Equal (1f, AudioListener.volume);
		Assert.False (Camera.main.GetComponent<AudioSource> ().mute);
	}

	[Fact]
	public void QualityAndDifficultyStopAtBothEnds () {
		var scene = Open ("username=bob");
		var panel = scene.menu.settingsPanel;
		// Four steps past the bottom, past the top, then past the bottom again
		foreach (var (step, quality, diff, level) in new[] { ("Prev", "Simple", "Easy", 0), ("Next", "Fantastic", "Pro", 3), ("Prev", "Simple", "Easy", 0) }) {
			for (int i = 0; i < 4; i++) {
				scene.Click (step + "QualityText");
				scene.Click (step + "DiffText");
			}
			Assert.Equal (new[] { quality, diff }, new[] { panel.qualityText.text, panel.diffText.text });
			Assert.Equal (level, QualitySettings.GetQualityLevel ());
			Assert.Equal (new[] { level + 1, level + 1 }, new[] { PlayerPrefs.GetInt ("Quality", 1), PlayerPrefs.GetInt ("Diff", 1) });
		}
	}

	[Fact]
	public void SavedSettingsAreAppliedAtTheNextStart () {
		// Quality=3 gives level 2, "High"; Diff=4 gives "Pro"; and Control=2 turns on
		// accelerometer steering at start.
		var panel = Open ("username=bob", "Sound=0", "Music=0", "Quality=3", "Diff=4", "Control=2").menu.settingsPanel;
		Assert.Equal (0f, AudioListener.volume);
		Assert.True (Camera.main.GetComponent<AudioSource> ().mute);
		Assert.False (panel.soundToggle.isOn || panel.musicToggle.isOn || panel.control1.isOn);
		Assert.Equal (new[] { "High", "Pro" }, new[] { panel.qualityText.text, panel.diffText.text });
		Assert.Equal (2, QualitySettings.GetQualityLevel ());
		Assert.True (panel.control2.isOn && RCC_Settings.Instance.useAccelerometerForSteering);
	}

	[Fact]
	public void LeaderboardsAndAchievements () {
		var scene = Open ("username=bob", "Money=1000", "BestTimeFloat0=83.456");
		// Social prints each board as "id score" and each achievement as "id progress%".
		Assert.Contains ("LEADERBOARD_ID_MAP_0 83456", Printed (() => scene.Click ("ToLeaderboards")));
		Assert.Contains ("ACHIEVEMENT_ID_MONEY_1000 100%", Printed (() => scene.Click ("ToAchievements")));
	}

	[Fact]
	public void LeaderboardMillisecondsAndAchievementThresholds () {
		// 100000 money passes all five thresholds. 0.0015 seconds becomes 1 millisecond, with the
		// half dropped, and 61.5 seconds becomes 61500.
		Open ("Money=100000", "BestTimeFloat0=0.0015", "BestTimeFloat5=61.5");
		Assert.Equal (5, Social.reportedProgress.Count);
		Assert.Equal (new[] { "LEADERBOARD_ID_MAP_0", "LEADERBOARD_ID_MAP_5" }, Social.reportedScores.Keys);
		Assert.Equal (new long[] { 1, 61500 }, Social.reportedScores.Values);
		SignOut ();
		// 999 is below the first threshold, and 0.0009 seconds is under a millisecond, so nothing
		// at all is reported.
		Open ("Money=999", "BestTimeFloat1=0.0009");
		Assert.Empty (Social.reportedProgress);
		Assert.Empty (Social.reportedScores);
	}

	[Fact]
	public void BackKeyQuitsOnTheMainScreenOnly () {
		// Escape on the settings screen does not quit, and only Escape on the main screen sets the
		// quit flag.
		var scene = Open ("username=bob");
		scene.Click ("SwitchStatus 2");
		scene.Click ("Escape");
		Assert.False (Application.quitRequested);
		scene.Click ("SwitchStatus 1");
		scene.Click ("Escape");
		Assert.True (Application.quitRequested);
	}

	[Fact]
	public void FormatATime () {
		// 83.456 seconds formats as minutes, seconds and hundredths: 1 minute, 23 seconds, 45
		// hundredths.
		Assert.Equal ("01:23:45", Open ("username=bob").Click ("FormatTime 83.456"));
	}
}
