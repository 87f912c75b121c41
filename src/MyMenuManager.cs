/*
 * Runs the main menu of a racing game. It switches which UI panels are shown, lets the player
 * browse and buy cars, car skins and maps, edits and saves settings, and starts a race. Persistent
 * state such as money, username, owned cars, skins and maps, the chosen car and map, and the
 * settings lives in PlayerPrefs. Fields like money, ownedCars and prevStatus mirror that state for
 * the session. Start loads the state and shows the main panel, and UI callbacks then go through
 * SwitchStatus, which calls CarSetup or MapSetup to refresh locks and buttons. STARTRACE saves the
 * chosen car and map before loading the "Game" scene.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// MonoBehaviour whose public methods are meant as UI callbacks. The nested serializable classes at
/// the bottom group the inspector references for each panel and each car.
/// </summary>
public class MyMenuManager : MonoBehaviour {

	//Panels
	public TopPanel topPanel;
	public MainPanel mainPanel;
	public SettingsPanel settingsPanel;
	public UpgradePanel upgradePanel;
	public MapPanel mapPanel;
	public ShopPanel shopPanel;
	public PopUpPanel popUpPanel;
	//Cars
	public CarHolder carHolder;
	public Text carNameText;
	public GameObject takaro;
	//UsernamePanel
	public GameObject usernamenPanel;
	public Text usernamePaneltext;
	//Loading Panel
	public GameObject loadingPanel;
	//Base Values
	private int prevStatus = 1;
	private string username;
	/// <summary>
	/// These two flags tell PopUpAnswer whether a confirmed popup buys the current car or the map
	/// in mapToBuy.
	/// </summary>
	private bool iambuyingCar = false;
	private bool iambuyingMap = false;
	/// <summary>
	/// Read as a negative money delta. PopUpAnswer compares money against its negation and passes
	/// it straight to UpdateMoney, so a cost of 500 would be held as -500.
	/// </summary>
	private int iambuyingForThisPrice;
	private int mapToBuy;
	//Cars & Maps
	private int currentCar;
	private int money;
	public float[] timesForCars;
	/// <summary>
	/// Index 0 is always true. Indices 1 to 5 are true when a PlayerPrefs key "Car1".."Car5"
	/// exists, whatever its stored value.
	/// </summary>
	private bool[] ownedCars;
	/// <summary>
	/// Same scheme as ownedCars with "Map1".."Map5" keys. It is rebuilt on every MapSetup call.
	/// </summary>
	private bool[] ownedMaps;
	/// <summary>
	/// Set by SelectMap and saved as "currentmap" by STARTRACE.
	/// </summary>
	private int selectedMap;

	void Start () {
		// The callback ignores the result. CheckAchievement and CheckLeaderBoard test
		// authentication themselves when they are called, so they report only if the user is
		// already signed in at this point.
		if (!Social.localUser.authenticated) {
			Social.localUser.Authenticate((bool success) =>
			{
			});
		}
		CheckAchievement ();
		CheckLeaderBoard ();
		ScriptableObject.CreateInstance<RCC_Settings>();
		//Username
		username = PlayerPrefs.GetString ("username", "user");
		if (username == "user") {
			ChangeMyName ();
		}
		topPanel.moneyText.text = money.ToString ("C0");
		mainPanel.usernametext.text = "Hello " + username;
		SwitchStatus (1);
		//My Cars
		currentCar = PlayerPrefs.GetInt ("CurrentCar");
		carHolder.cars [currentCar].prefab.SetActive (true);
		// CarSetup indexes this six-entry array with currentCar, so ownership only covers car
		// indices 0 to 5.
		ownedCars = new bool[] {true, PlayerPrefs.HasKey ("Car1"), PlayerPrefs.HasKey ("Car2"), PlayerPrefs.HasKey ("Car3"), PlayerPrefs.HasKey ("Car4"), PlayerPrefs.HasKey ("Car5")};
		for (int i = 0; i < carHolder.cars.Length; i++) {
			// Each car gets five skin flags, with skin 0 always owned. Keys match BuyTexture's
			// format, e.g. car 2 skin 3 is "Car2Texture3".
			carHolder.cars [i].ownedSkins = new bool[]{ true, PlayerPrefs.HasKey("Car" + i + "Texture1"), PlayerPrefs.HasKey("Car" + i + "Texture2"), PlayerPrefs.HasKey("Car" + i + "Texture3"), PlayerPrefs.HasKey("Car" + i + "Texture4")};
		}
		// Money is loaded here, after the first label write above, so the label is written again
		// on the next line with the saved amount.
		money = PlayerPrefs.GetInt ("Money",0);
		topPanel.moneyText.text = money.ToString ("C0");


	}
	/// <summary>
	/// Update Money
	/// </summary>
	/// <param name="num">Number.</param>
	private void UpdateMoney(int num){
		// num is a signed delta: negative to spend, positive to earn. The label uses "C0" currency
		// format with no decimals, and the new total is saved at once.
		money += num;
		topPanel.moneyText.text = money.ToString ("C0");
		PlayerPrefs.SetInt ("Money", money);
	}
	/// <summary>
	/// Rebuilds the upgrade panel for currentCar. First it sets the skin lock for the car's
	/// currentSkin. For example, an unowned skin 2 shows customizelockImage and disables
	/// nextButton. Then it hides every other car's prefab.
	/// </summary>
	private void CarSetup(){
		carNameText.text = carHolder.cars [currentCar].name;
		if (carHolder.cars [currentCar].ownedSkins [carHolder.cars [currentCar].currentSkin]) {
			upgradePanel.customizelockImage.SetActive (false);
			upgradePanel.nextButton.interactable = true;
		} else {
			upgradePanel.customizelockImage.SetActive (true);
			upgradePanel.nextButton.interactable = false;
		}
		for (int i = 0; i < carHolder.cars.Length; i++) {
			if (i != currentCar) {
				carHolder.cars [i].prefab.SetActive(false);
			} else {
				// An owned car shows its prefab and the customize button. An unowned car shows
				// takaro, the lock and the price, and leaves its prefab's active state as it was.
				if (ownedCars [currentCar]) {
					takaro.SetActive (false);
					upgradePanel.buyButton.SetActive (false);
					carHolder.cars [i].prefab.SetActive (true);
					upgradePanel.carlockImage.SetActive (false);
					upgradePanel.customizeButton.SetActive (true);
				} else {
					upgradePanel.carlockImage.SetActive (true);
					upgradePanel.priceText.text = carHolder.cars [i].price.ToString ("C0");
					upgradePanel.buyButton.SetActive (true);
					upgradePanel.customizeButton.SetActive (false);
					takaro.SetActive (true);
				}
			}
		}
	}
	public void NextCar(){
		// Wraps around. With six cars, index 5 goes to 0.
		if (currentCar < carHolder.cars.Length - 1) {
			currentCar++;
		} else {
			currentCar = 0;
		}
		CarSetup ();
	}
	public void PrevCar(){
		// Wraps backwards. Index 0 goes to the last car.
		if (currentCar > 0) {
			currentCar--;
		} else {
			currentCar = carHolder.cars.Length -1 ;
		}
		CarSetup ();
	}
	private void MapSetup(){
		// Reloaded from PlayerPrefs each time so that a map unlocked in another scene shows up.
		ownedMaps = new bool[] { true, PlayerPrefs.HasKey ("Map1"), PlayerPrefs.HasKey ("Map2"), PlayerPrefs.HasKey ("Map3"), PlayerPrefs.HasKey ("Map4"), PlayerPrefs.HasKey ("Map5") };
		// The race button stays disabled until SelectMap runs. SwitchStatus(6) calls SelectMap(0)
		// right after this.
		mapPanel.raceButton.interactable = false;
		foreach (var panel in mapPanel.selectpanels) {
			panel.SetActive (false);
		}
		// lockImages, maps and the six-entry ownedMaps are indexed together, so lockImages must
		// not be longer than either of them.
		for (int i = 0; i < mapPanel.lockImages.Length; i++) {
			if (ownedMaps [i]) {
				mapPanel.lockImages [i].SetActive (false);
				mapPanel.maps [i].GetComponentInChildren<Button> ().interactable = true;
			} else {
				mapPanel.lockImages [i].SetActive (true);
				mapPanel.maps [i].GetComponentInChildren<Button> ().interactable = false;
			}
			
		}
	}
	public void SelectMap(int num){
		// Only one highlight panel stays active: all are hidden, then the chosen one is shown.
		foreach (var panel in mapPanel.selectpanels) {
			panel.SetActive (false);
		}
		mapPanel.selectpanels [num].SetActive (true);
		mapPanel.raceButton.interactable = true;
		selectedMap = num;
	}

	//PopUp Methods
	public void BuyCar(){
		// Car 0 and any index above 5 fall to default, which sets the popup title without showing
		// the popup. Cases 1 to 5 all do the same thing. For example, with money 3000 and price
		// 2500, 500 is left and key "Car3" is saved.
		switch (currentCar) {
		case 1:
			if (money >= carHolder.cars[currentCar].price) {
				UpdateMoney (-carHolder.cars [currentCar].price);
				upgradePanel.carlockImage.SetActive (false);
				PlayerPrefs.SetInt ("Car" + currentCar, 1);
				upgradePanel.buyButton.SetActive (false);
			} else {
				// Not enough money: the popup opens with only the Ok button enabled here, and
				// nothing is saved.
				popUpPanel.titleText.text = "You dont have enough money";
				popUpPanel.popUpPanelPrefab.SetActive (true);
				popUpPanel.Ok.SetActive (true);
			}
			break;
		case 2:
			if (money >= carHolder.cars[currentCar].price) {
				UpdateMoney (-carHolder.cars [currentCar].price);
				upgradePanel.carlockImage.SetActive (false);
				PlayerPrefs.SetInt ("Car" + currentCar, 1);
				upgradePanel.buyButton.SetActive (false);
			} else {
				popUpPanel.titleText.text = "You dont have enough money";
				popUpPanel.popUpPanelPrefab.SetActive (true);
				popUpPanel.Ok.SetActive (true);
			}
			break;
		case 3:
			if (money >= carHolder.cars[currentCar].price) {
				UpdateMoney (-carHolder.cars [currentCar].price);
				upgradePanel.carlockImage.SetActive (false);
				PlayerPrefs.SetInt ("Car" + currentCar, 1);
				upgradePanel.buyButton.SetActive (false);
			} else {
				popUpPanel.titleText.text = "You dont have enough money";
				popUpPanel.popUpPanelPrefab.SetActive (true);
				popUpPanel.Ok.SetActive (true);
			}
			break;
		case 4:
			if (money >= carHolder.cars[currentCar].price) {
				UpdateMoney (-carHolder.cars [currentCar].price);
				upgradePanel.carlockImage.SetActive (false);
				PlayerPrefs.SetInt ("Car" + currentCar, 1);
				upgradePanel.buyButton.SetActive (false);
			} else {
				popUpPanel.titleText.text = "You dont have enough money";
				popUpPanel.popUpPanelPrefab.SetActive (true);
				popUpPanel.Ok.SetActive (true);
			}
			break;
		case 5:
			if (money >= carHolder.cars[currentCar].price) {
				UpdateMoney (-carHolder.cars [currentCar].price);
				upgradePanel.carlockImage.SetActive (false);
				PlayerPrefs.SetInt ("Car" + currentCar, 1);
				upgradePanel.buyButton.SetActive (false);
			} else {
				popUpPanel.titleText.text = "You dont have enough money";
				popUpPanel.popUpPanelPrefab.SetActive (true);
				popUpPanel.Ok.SetActive (true);
			}
			break;
		default:
			popUpPanel.titleText.text = "You own this car";
			break;
		}
		// Rebuilt from the saved keys so that CarSetup sees the car just bought as owned.
		ownedCars = new bool[] {true, PlayerPrefs.HasKey ("Car1"), PlayerPrefs.HasKey ("Car2"), PlayerPrefs.HasKey ("Car3"), PlayerPrefs.HasKey ("Car4"), PlayerPrefs.HasKey ("Car5")};
		CarSetup ();
	}
	public void BuyMap(int num){
		// The popup opens in map-purchase mode. PopUpAnswer uses mapToBuy and iambuyingMap if the
		// player confirms.
		popUpPanel.Ok.SetActive (true);
		popUpPanel.popUpPanelPrefab.SetActive (true);
		mapToBuy = num;
		iambuyingCar = false;
		iambuyingMap = true;
		// This price question stays only when num is outside 1 to 5. Cases 1 to 5 replace it with
		// a message naming the same num, e.g. BuyMap(3) mentions map 3.
		popUpPanel.titleText.text = "Would you like to buy this map for " + iambuyingForThisPrice.ToString("C0") + " ?";
		switch (num) {
		case 1:
			popUpPanel.titleText.text = "You have to beat \n The GHOST \n at map 1 to unlock this track";
			break;
		case 2:
			popUpPanel.titleText.text = "You have to beat \n The GHOST \n at map 2 to unlock this track";
			break;
		case 3:
			popUpPanel.titleText.text = "You have to beat \n The GHOST \n at map 3 to unlock this track";
			break;
		case 4:
			popUpPanel.titleText.text = "You have to beat \n The GHOST \n at map 4 to unlock this track";
			break;
		case 5:
			popUpPanel.titleText.text = "You have to beat \n The GHOST \n at map 5 to unlock this track";
			break;
		default:
			break;
		}
	}
	/// <summary>
	/// Popup reply. 0 closes the popup and 1 confirms the pending purchase. Any other value does
	/// nothing.
	/// </summary>
	public void PopUpAnswer(int num){
		if (num == 0) {
			popUpPanel.popUpPanelPrefab.SetActive (false);
		} else if (num == 1) {
			// The price is negative, so for a price of -2000 and money 2500 the check is 2500 >=
			// 2000. UpdateMoney(-2000) then leaves 500.
			if (money >= iambuyingForThisPrice * -1) {
				if (iambuyingCar) {
					PlayerPrefs.SetInt ("Car" + currentCar, 1);
					UpdateMoney (iambuyingForThisPrice);
					// SwitchStatus(4) goes back to the screen in prevStatus, which also hides the
					// popup.
					SwitchStatus (4);
				} else if (iambuyingMap) {
					PlayerPrefs.SetInt ("Map" + mapToBuy, 1);
					UpdateMoney (iambuyingForThisPrice);
					SwitchStatus (4);
				}
			} else {
				// The Yes and No buttons are swapped for Ok so the player can only dismiss the
				// message.
				popUpPanel.Yes.SetActive (false);
				popUpPanel.No.SetActive (false);
				popUpPanel.Ok.SetActive (true);
				popUpPanel.titleText.text = "You dont have enough $";
			}
		}
	}

	void Update () {
		//PhoneBackButton Quit
		if (Input.GetKeyDown (KeyCode.Escape) && mainPanel.mainPanelPrefab.activeSelf) {
			Application.Quit();
		}


	}
	public void STARTRACE(){
		// Mutes global audio while the scene loads. SettingWarmUp restores the saved volume when
		// the main panel is shown again.
		AudioListener.volume = 0;
		loadingPanel.SetActive (true);
		// Start and the game scene read these keys. The "Game" scene must be in the build settings
		// for LoadScene to find it by name.
		PlayerPrefs.SetInt ("CurrentCar", currentCar);
		PlayerPrefs.SetInt ("currentmap", selectedMap);
		SceneManager.LoadScene ("Game");

	}
	/// <summary>
	/// Lock the Input
	/// </summary>
	/// <param name="input">Input.</param>
	public void LockInput(InputField input){
		// Accepts 3 to 10 characters inclusive, counted as .NET string length. "Ana" is saved.
		// "Al" and an 11-character name only change the prompt text, and the panel stays open.
		if(input.text.Length >= 3 && input.text.Length  <= 10){
			username = input.text;
			mainPanel.usernametext.text = "Hello "+username;
			PlayerPrefs.SetString ("username", username);
			usernamenPanel.SetActive (false);
		} else if(input.text.Length < 3){
			usernamePaneltext.text = "minimum 3 characters required";
		} else if (input.text.Length > 10){
			usernamePaneltext.text = "maximum 10 characters enabled";
		}
	}
	/// <summary>
	/// Change the names
	/// </summary>
	public void ChangeMyName(){
		// Start calls this when no nickname is saved. The prompt text is reset in case a length
		// error message was left in it.
		usernamePaneltext.text = "Choose a nickname";
		usernamenPanel.SetActive (true);
	}
	/// <summary>
	/// Formats the time for the texts
	/// </summary>
	/// <returns>The time.</returns>
	/// <param name="time">Time.</param>
	public string FormatTime (float time){
		// Minutes are not capped at 59. For example, 3725 s gives 62 minutes, 5 seconds and 0
		// hundredths, which is "62:05:00".
		int minutes = (int)Mathf.Floor (time/60);
		int seconds = (int)time % 60;
		// 83.456 s gives 8345 % 100 = 45 hundredths, so the result is "01:23:45".
		int hundredths = (int)(time * 100f) % 100;
		return string.Format ("{0:00}:{1:00}:{2:00}",minutes,seconds,hundredths);
	}
	/// <summary>
	/// Next Skin of some of the cars
	/// </summary>
	public void ChangeTexture(){
		// Cycles currentSkin through 0 to 4, the five entries of ownedSkins. The car's texture
		// array needs at least five entries.
		if (carHolder.cars [currentCar].currentSkin < 4) {
			carHolder.cars [currentCar].currentSkin++;
		} else {
			carHolder.cars [currentCar].currentSkin = 0;
		}
		// The new texture is applied even to an unowned skin as a preview. CarSetup then shows the
		// skin lock for it.
		foreach (var material in carHolder.cars [currentCar].material) {
			material.mainTexture = carHolder.cars [currentCar].texture [carHolder.cars [currentCar].currentSkin];
		}
		CarSetup ();
	}
	/// <summary>
	/// Buy other skins for cars
	/// </summary>
	public void BuyTexture(){
		// Every skin costs a flat 10000. For example, money 12000 leaves 2000, and the skin is
		// marked owned both in memory and under its "Car{n}Texture{k}" key.
		if (money >= 10000) {
			UpdateMoney(-10000);
			upgradePanel.customizelockImage.SetActive (false);
			carHolder.cars [currentCar].ownedSkins [carHolder.cars [currentCar].currentSkin] = true;
			PlayerPrefs.SetInt ("Car" + currentCar + "Texture" + carHolder.cars [currentCar].currentSkin, 1);
			upgradePanel.nextButton.interactable = true;
		} else {
			popUpPanel.titleText.text = "You dont have enough money";
			popUpPanel.popUpPanelPrefab.SetActive (true);
			popUpPanel.Ok.SetActive (true);
		}
	}
	/// <summary>
	/// Switch of the Status , simulation of the scenes
	/// </summary>
	/// <param name="num">Number.</param>
	public void SwitchStatus(int num){
		switch (num) {
		//Main
		case 1:
			topPanel.topPanelPrefab.SetActive (true);
			mainPanel.mainPanelPrefab.SetActive (true);
			settingsPanel.settingPanelPrefab.SetActive (false);
			upgradePanel.upgradePanelPrefab.SetActive (false);
			mapPanel.mapPanelPrefab.SetActive (false);
			popUpPanel.popUpPanelPrefab.SetActive (false);
			shopPanel.shopPanelPrefab.SetActive (false);
			// Runs each time the main panel is shown, so the saved sound, music, quality and
			// control settings are reapplied.
			SettingWarmUp ();
			prevStatus = num;
			break;
		//Settings
		case 2:
			topPanel.topPanelPrefab.SetActive (true);
			mainPanel.mainPanelPrefab.SetActive (false);
			settingsPanel.settingPanelPrefab.SetActive (true);
			upgradePanel.upgradePanelPrefab.SetActive (false);
			mapPanel.mapPanelPrefab.SetActive (false);
			popUpPanel.popUpPanelPrefab.SetActive (false);
			shopPanel.shopPanelPrefab.SetActive (false);
			prevStatus = num;
			break;
		//Shop
		case 3:
			topPanel.topPanelPrefab.SetActive (true);
			mainPanel.mainPanelPrefab.SetActive (false);
			settingsPanel.settingPanelPrefab.SetActive (false);
			upgradePanel.upgradePanelPrefab.SetActive (false);
			mapPanel.mapPanelPrefab.SetActive (false);
			popUpPanel.popUpPanelPrefab.SetActive (false);
			shopPanel.shopPanelPrefab.SetActive (true);
			// Shop does not update prevStatus, so "back" from a popup opened after the shop goes
			// to the screen before the shop.
			break;
		//Back to the previous status
		case 4:
			// Recursion ends because prevStatus is only ever set to 1, 2, 5 or 6, never to 4.
			SwitchStatus (prevStatus);
			break;
		//Upgrade
		case 5:
			topPanel.topPanelPrefab.SetActive (true);
			mainPanel.mainPanelPrefab.SetActive (false);
			settingsPanel.settingPanelPrefab.SetActive (false);
			upgradePanel.upgradePanelPrefab.SetActive (true);
			mapPanel.mapPanelPrefab.SetActive (false);
			popUpPanel.popUpPanelPrefab.SetActive (false);
			shopPanel.shopPanelPrefab.SetActive (false);
			CarSetup ();
			prevStatus = num;
			break;
		//Maps
		case 6:
			// With the current car locked, the map panel does not open. A purchase is attempted
			// instead, and if it succeeds the player has to request the map panel again.
			if (!ownedCars [currentCar]) {
				BuyCar ();
			} else {
				MapSetup ();
				topPanel.topPanelPrefab.SetActive (true);
				mainPanel.mainPanelPrefab.SetActive (false);
				settingsPanel.settingPanelPrefab.SetActive (false);
				upgradePanel.upgradePanelPrefab.SetActive (false);
				mapPanel.mapPanelPrefab.SetActive (true);
				popUpPanel.popUpPanelPrefab.SetActive (false);
				shopPanel.shopPanelPrefab.SetActive (false);
				// Selects map 0 by default, which enables the race button that MapSetup disabled.
				SelectMap (0);
				prevStatus = num;
			}
			break;
		default:
			break;
		}
	}
	/// <summary>
	/// Settings fields Warmup
	/// </summary>
	private void SettingWarmUp(){
		//Sound Settings
		if(PlayerPrefs.GetInt ("Sound",1) == 0){
			settingsPanel.soundToggle.isOn = false;
			AudioListener.volume = 0f;
		} else{
			settingsPanel.soundToggle.isOn = true;
			AudioListener.volume = 1f;
		}
		//Music Settings
		if (PlayerPrefs.GetInt ("Music", 1) == 0) {
			settingsPanel.musicToggle.isOn = false;
			// Music is the AudioSource on the main camera. This needs a camera tagged MainCamera
			// that has an AudioSource.
			Camera.main.GetComponent<AudioSource> ().mute = true;
		} else {
			settingsPanel.musicToggle.isOn = true;
			Camera.main.GetComponent<AudioSource> ().mute = false;
		}
		//Graphics Settings
		if (PlayerPrefs.GetInt ("Quality", 1) == 1) {
			settingsPanel.qualityText.text = "Simple";
		} else if (PlayerPrefs.GetInt ("Quality", 1) == 2) {
			settingsPanel.qualityText.text = "Medium";
		} else if(PlayerPrefs.GetInt("Quality",1) == 3){
			settingsPanel.qualityText.text = "High";
		} else if(PlayerPrefs.GetInt("Quality",1) == 4){
			settingsPanel.qualityText.text = "Fantastic";
		}
		// Saved quality runs from 1 to 4 and Unity levels from 0, so saved 3 ("High") selects
		// level 2. A value outside 1 to 4 leaves the label as it was but still sets level value-1.
		QualitySettings.SetQualityLevel (PlayerPrefs.GetInt ("Quality", 1) - 1);
		//Difficalty Settings
		if (PlayerPrefs.GetInt ("Diff", 1) == 1) {
			settingsPanel.diffText.text = "Easy";
		} else if (PlayerPrefs.GetInt ("Diff", 1) == 2) {
			settingsPanel.diffText.text = "Medium";
		} else if (PlayerPrefs.GetInt ("Diff", 1) == 3) {
			settingsPanel.diffText.text = "Hard";
		} else if(PlayerPrefs.GetInt("Diff", 1) == 4){
			settingsPanel.diffText.text = "Pro";
		}
		//Control Settings
		if (PlayerPrefs.GetInt ("Control", 1) == 1) {
			// Control 1 turns accelerometer steering off and any other saved value turns it on.
			// The two toggles are kept opposite.
			settingsPanel.control1.isOn = true;
			settingsPanel.control2.isOn = false;
			RCC_Settings.Instance.useAccelerometerForSteering = false;
		} else {
			settingsPanel.control1.isOn = false;
			settingsPanel.control2.isOn = true;
			RCC_Settings.Instance.useAccelerometerForSteering = true;
		}
	}
	//Button methonds for settings
	public void Sound(bool toggle){
		// Saves the choice and applies it at once by setting the global listener volume.
		if (toggle) {
			PlayerPrefs.SetInt ("Sound", 1);
			AudioListener.volume = 1f;
		} else {
			PlayerPrefs.SetInt ("Sound", 0);
			AudioListener.volume = 0f;
		}
	}
	public void Music(bool toggle){
		// Saves the choice and mutes or unmutes the main camera's music source at once.
		if (toggle) {
			PlayerPrefs.SetInt ("Music", 1);
			Camera.main.GetComponent<AudioSource> ().mute = false;
		} else {
			PlayerPrefs.SetInt ("Music", 0);
			Camera.main.GetComponent<AudioSource> ().mute = true;
		}
	}
	//Select Quality - OnClick
	public void NextQualityText(){
		// The label text itself holds the current state. Each step saves the setting and applies a
		// Unity level one lower than the saved value. It stops at "Fantastic" with no wrap.
		if (settingsPanel.qualityText.text == "Simple") {
			settingsPanel.qualityText.text = "Medium";
			PlayerPrefs.SetInt ("Quality", 2);
			QualitySettings.SetQualityLevel (1);
		} else if (settingsPanel.qualityText.text == "Medium") {
			settingsPanel.qualityText.text = "High";
			PlayerPrefs.SetInt ("Quality", 3);
			QualitySettings.SetQualityLevel (2);
		} else if(settingsPanel.qualityText.text == "High"){
			settingsPanel.qualityText.text = "Fantastic";
			QualitySettings.SetQualityLevel (3);
			PlayerPrefs.SetInt ("Quality", 4);
		}
	}
	//Select Quality - OnClick
	public void PrevQualityText(){
		// Mirror of NextQualityText. It stops at "Simple".
		if (settingsPanel.qualityText.text == "Medium") {
			settingsPanel.qualityText.text = "Simple";
			PlayerPrefs.SetInt ("Quality", 1);
			QualitySettings.SetQualityLevel (0);
			Debug.Log ("Quality : 1");
		} else if (settingsPanel.qualityText.text == "High") {
			settingsPanel.qualityText.text = "Medium";
			PlayerPrefs.SetInt ("Quality", 2);
			QualitySettings.SetQualityLevel (1);
			Debug.Log ("Quality : 2");
		} else if(settingsPanel.qualityText.text == "Fantastic"){
			settingsPanel.qualityText.text = "High";
			PlayerPrefs.SetInt ("Quality", 3);
			QualitySettings.SetQualityLevel (2);
			Debug.Log ("Quality : 3");
		}
	}
	//Select Diff - OnClick
	public void NextDiffText(){
		// Steps Easy, Medium, Hard, Pro by label text and saves 1 to 4. Pro is the upper limit.
		if (settingsPanel.diffText.text == "Easy") {
			settingsPanel.diffText.text = "Medium";
			PlayerPrefs.SetInt ("Diff", 2);
		} else if (settingsPanel.diffText.text == "Medium") {
			settingsPanel.diffText.text = "Hard";
			PlayerPrefs.SetInt ("Diff", 3);
		} else if (settingsPanel.diffText.text == "Hard") {
			settingsPanel.diffText.text = "Pro";
			PlayerPrefs.SetInt ("Diff", 4);
		}
	}
	//Select Diff - OnClick
	public void PrevDiffText(){
		// Mirror of NextDiffText. It stops at Easy.
		if (settingsPanel.diffText.text == "Medium") {
			settingsPanel.diffText.text = "Easy";
			PlayerPrefs.SetInt ("Diff", 1);
		} else if (settingsPanel.diffText.text == "Hard") {
			settingsPanel.diffText.text = "Medium";
			PlayerPrefs.SetInt ("Diff", 2);
			Debug.Log ("Diff : 2");
		} else if (settingsPanel.diffText.text == "Pro") {
			settingsPanel.diffText.text = "Hard";
			PlayerPrefs.SetInt ("Diff", 3);
		}
	}
	//Select Control1 Toggle
	public void SelectControl1(){
		// Both toggles are set in code so only one stays on. The choice is saved and applied to
		// the RCC steering setting.
		settingsPanel.control1.isOn = true;
		settingsPanel.control2.isOn = false;
		PlayerPrefs.SetInt ("Control", 1);
		RCC_Settings.instance.useAccelerometerForSteering = false;
	}
	//Select Control2 Toggle
	public void SelectControl2(){
		settingsPanel.control1.isOn = false;
		settingsPanel.control2.isOn = true;
		PlayerPrefs.SetInt ("Control", 2);
		RCC_Settings.instance.useAccelerometerForSteering = true;
	}
	

	public void ToLeaderboards(){
		// Opens the platform leaderboard UI through Unity's Social API.
		Social.ShowLeaderboardUI ();
	}
	public void ToAchievements(){
		// Opens the platform achievements UI through Unity's Social API.
		Social.ShowAchievementsUI ();
	}

	/// <summary>
	/// Check Achievement unlock it if made the requirements
	/// </summary>
	private void CheckAchievement(){
		Debug.Log ("Trophies");
		if (Social.localUser.authenticated) {
			// Reads saved money instead of the money field because Start calls this before the
			// field is loaded. Each threshold reached reports full progress; for example, 12000
			// reports the 1000, 5000 and 10000 achievements.
			if (PlayerPrefs.GetInt ("Money",0) >= 1000) {
				Social.ReportProgress ("ACHIEVEMENT_ID_MONEY_1000", 100.0, (bool success) => {
					});
			}
			if (PlayerPrefs.GetInt ("Money",0) >= 5000) {
				Social.ReportProgress ("ACHIEVEMENT_ID_MONEY_5000", 100.0, (bool success) => {
				});
			}
			if (PlayerPrefs.GetInt ("Money",0) >= 10000) {
				Social.ReportProgress ("ACHIEVEMENT_ID_MONEY_10000", 100.0, (bool success) => {
				});
			}
			if (PlayerPrefs.GetInt ("Money",0) >= 50000) {
				Social.ReportProgress ("ACHIEVEMENT_ID_MONEY_50000", 100.0, (bool success) => {
				});
			}
			if (PlayerPrefs.GetInt ("Money",0) >= 100000) {
				Social.ReportProgress ("ACHIEVEMENT_ID_MONEY_100000", 100.0, (bool success) => {
				});
			}
		}
	}

	/// <summary>
	/// Check LeaderBoard get the shared preference and submits them if exits
	/// </summary>
	private void CheckLeaderBoard(){
		if (Social.localUser.authenticated) {
			// Best times are saved as float seconds per map index 0 to 5 and reported in
			// milliseconds, so 83.456 s becomes 83456. A missing key reads as 0 and is skipped.
			long bt0 = (long)(PlayerPrefs.GetFloat ("BestTimeFloat" + 0) * 1000);
			if (bt0 > 0) {
				Social.ReportScore (bt0, "LEADERBOARD_ID_MAP_0", (bool success) => {
				});
			}
			long bt1 = (long)(PlayerPrefs.GetFloat ("BestTimeFloat" + 1) * 1000);
			if (bt1 > 0) {
				Social.ReportScore (bt1, "LEADERBOARD_ID_MAP_1", (bool success) => {
				
				});
			}
			long bt2 = (long)(PlayerPrefs.GetFloat ("BestTimeFloat" + 2) * 1000);
			if (bt2 > 0) {
				Social.ReportScore (bt2, "LEADERBOARD_ID_MAP_2", (bool success) => {
					
				});
			}
			long bt3 = (long)(PlayerPrefs.GetFloat ("BestTimeFloat" + 3) * 1000);
			if (bt3 > 0) {
				Social.ReportScore (bt3, "LEADERBOARD_ID_MAP_3", (bool success) => {

				});
			}
			long bt4 = (long)(PlayerPrefs.GetFloat ("BestTimeFloat" + 4) * 1000);
			if (bt4 > 0) {
				Social.ReportScore (bt4, "LEADERBOARD_ID_MAP_4", (bool success) => {

				});
			}
			long bt5 = (long)(PlayerPrefs.GetFloat ("BestTimeFloat" + 5) * 1000);
			if (bt5 > 0) {
				Social.ReportScore (bt5, "LEADERBOARD_ID_MAP_5", (bool success) => {

				});
			}
		}
	}

	//Seriazable Classes
	/// <summary>
	/// Top panel of the Game gold chance mainly
	/// </summary>
	[System.Serializable]
	public class TopPanel{
		public GameObject topPanelPrefab;
		/// <summary>
		/// Written by UpdateMoney and Start in "C0" currency format.
		/// </summary>
		public Text moneyText;
	}
	/// <summary>
	/// main panel where the startbutton and the others stay
	/// </summary>
	[System.Serializable]
	public class MainPanel{
		public GameObject mainPanelPrefab;
		public Text usernametext;
	}
	/// <summary>
	/// Settings panel where we can decide more about the graphical styles and the control options
	/// </summary>
	[System.Serializable]
	public class SettingsPanel{
		public GameObject settingPanelPrefab;
		public Toggle soundToggle;
		public Toggle musicToggle;
		public Text qualityText;
		public Text diffText;
		public Toggle control1;
		public Toggle control2;
		public Toggle autoGas;
	}
	/// <summary>
	/// Nice Panel for the Upgradable Cars in the game you can see then in 360 and change your skin or Buy the next model
	/// </summary>
	[System.Serializable]
	public class UpgradePanel{
		public GameObject upgradePanelPrefab;
		public GameObject carlockImage;
		public GameObject customizelockImage;
		public GameObject customizeButton;
		public Text priceText;
		public Text nameText;
		public Button nextButton;
		public GameObject buyButton;
	}
	/// <summary>
	/// Choose the mapd for the game wih some other options
	/// </summary>
	[System.Serializable]
	public class MapPanel{
		public GameObject mapPanelPrefab;
		/// <summary>
		/// maps, selectpanels and lockImages are parallel arrays indexed by map number, the same
		/// index SelectMap and MapSetup use.
		/// </summary>
		public GameObject[] maps;
		public GameObject[] selectpanels;
		public GameObject[] lockImages;
		public Text lapText;
		public Text opponentText;
		public Button raceButton;
	}
	/// <summary>
	/// shop panel
	/// </summary>
	[System.Serializable]
	public class ShopPanel{
		public GameObject shopPanelPrefab;
	}
	/// <summary>
	/// Shared popup for purchase errors and confirmations. Yes and No are only hidden in this
	/// class, while Ok is shown for single-button messages.
	/// </summary>
	[System.Serializable]
	public class PopUpPanel{
		public GameObject popUpPanelPrefab;
		public Text titleText;
		public GameObject Yes;
		public GameObject No;
		public GameObject Ok;
	}

	/// <summary>
	/// Holder Class for the cars allows multiple cars of the same list to show one after another in the game
	/// </summary>
	[System.Serializable]
	public class CarHolder{
		/// <summary>
		/// The order of this array defines the car index used by currentCar, the "CarN" ownership
		/// keys and the skin keys.
		/// </summary>
		public MyCar[] cars;
	}
	/// <summary>
	/// Class with all of the properies each car must have textures materials skins prefab
	/// </summary>
	[System.Serializable]
	public class MyCar{
		public GameObject prefab;
		public string name;
		public Material[] material;
		public Texture[] texture;
		/// <summary>
		/// Filled in Start with five flags, where index 0 is the free default skin.
		/// </summary>
		public bool[] ownedSkins;
		/// <summary>
		/// Index from 0 to 4 into both texture and ownedSkins, advanced by ChangeTexture.
		/// </summary>
		public int currentSkin;
		/// <summary>
		/// Whole currency units, compared directly against money by BuyCar.
		/// </summary>
		public int price;
	}
}
