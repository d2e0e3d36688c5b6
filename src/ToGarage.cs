/*
 * Drives the menu scene. Awake makes sure a GameMenuState object exists, and Start colours each
 * achievement's Text from saved PlayerPrefs totals before hiding the achievements panel. The
 * display and hide buttons toggle that panel while locking or unlocking Play and the open button.
 * EnterGarage switches to the Garage scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToGarage : MonoBehaviour {

	public GameObject achievementsDisplay;
	public Button Play;
	public Button AchievementDisplayButton;
	public Text[] achievs;
	// Use this for initialization
	void Awake () {
		// A GameMenuState holder is created only when none is found, so entering the scene while
		// one already exists adds no second copy.
		if(FindObjectOfType(typeof(GameMenuState)) == null){
			GameObject GameMenuController = new GameObject();
			GameMenuController.name = "GameMenuController";
			GameMenuController.AddComponent<GameMenuState>();
		}
	}

	void Start () {
		// Colours are set once per scene load from saved values, and the panel stays hidden until
		// DisplayAchievements is called.
		AchievCheck ();
		achievementsDisplay.SetActive (false);

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void EnterGarage(){
		// The scene is loaded by name, so a scene called Garage has to be in the build.
		Application.LoadLevel ("Garage");
	}

	/// <summary>
	/// HideAchievements undoes exactly these three changes, so the two methods must be kept in
	/// step.
	/// </summary>
	public void DisplayAchievements(){
		achievementsDisplay.SetActive (true);
		Play.interactable = false;
		AchievementDisplayButton.gameObject.SetActive (false);
	}

	public void HideAchievements(){
		achievementsDisplay.SetActive (false);
		Play.interactable = true;
		AchievementDisplayButton.gameObject.SetActive (true);
	}

	/// <summary>
	/// Each achievement whose condition holds has its Text at a fixed index turned orange (236,
	/// 135, 5), while unmet ones keep the colour set in the editor. Missing keys read as 0, so a
	/// fresh save colours nothing. achievs needs at least 32 entries, indexes 0 to 31.
	/// </summary>
	private void AchievCheck(){
		//All car parts have been upgraded achievement check
		if (PlayerPrefs.GetInt ("4WDupgraded", 0) != 0 && PlayerPrefs.GetInt ("Engineupgraded", 0) != 0
		    && PlayerPrefs.GetInt ("Suspensionupgraded", 0) != 0 && PlayerPrefs.GetInt ("Tiresupgraded", 0) != 0) {
			achievs[0].color = new Color32(236, 135, 5, 255);
		}

		//Distance achievements
		if (PlayerPrefs.GetFloat ("TotalDistance", 0) >= 1000) {
			achievs[1].color = new Color32(236, 135, 5, 255);
		}
		if (PlayerPrefs.GetFloat ("TotalDistance", 0) >= 5000) {
			achievs[2].color = new Color32(236, 135, 5, 255);
		}
		if (PlayerPrefs.GetFloat ("TotalDistance", 0) >= 10000) {
			achievs[3].color = new Color32(236, 135, 5, 255);
		}
		if (PlayerPrefs.GetFloat ("TotalDistance", 0) >= 25000) {
			achievs[4].color = new Color32(236, 135, 5, 255);
		}
		if (PlayerPrefs.GetFloat ("TotalDistance", 0) >= 50000) {
			achievs[5].color = new Color32(236, 135, 5, 255);
		}
		if (PlayerPrefs.GetFloat ("TotalDistance", 0) >= 75000) {
			achievs[6].color = new Color32(236, 135, 5, 255);
		}
		if (PlayerPrefs.GetFloat ("TotalDistance", 0) >= 100000) {
			achievs[7].color = new Color32(236, 135, 5, 255);
		}
		if (PlayerPrefs.GetFloat ("TotalDistance", 0) >= 250000) {
			achievs[8].color = new Color32(236, 135, 5, 255);
		}
		if (PlayerPrefs.GetFloat ("TotalDistance", 0) >= 500000) {
			achievs[9].color = new Color32(236, 135, 5, 255);
		}
		if (PlayerPrefs.GetFloat ("TotalDistance", 0) >= 1000000) {
			achievs[10].color = new Color32(236, 135, 5, 255);
		}

		//Bought all cars achievement
		if (PlayerPrefs.GetInt ("BoughtCar0", 0) != 0
		    && PlayerPrefs.GetInt ("BoughtCar1", 0) != 0 && PlayerPrefs.GetInt ("BoughtCar2", 0) != 0
		    && PlayerPrefs.GetInt ("BoughtCar3", 0) != 0) {
			achievs[11].color = new Color32(236, 135, 5, 255);
		}

		//Earning more than ## coins/money
		if (PlayerPrefs.GetInt ("TotalMoney", 0) >= 1000) {
			achievs[12].color = new Color32(236, 135, 5, 255);
		}
		if (PlayerPrefs.GetInt ("TotalMoney", 0) >= 25000) {
			achievs[13].color = new Color32(236, 135, 5, 255);
		}
		if (PlayerPrefs.GetInt ("TotalMoney", 0) >= 100000) {
			achievs[14].color = new Color32(236, 135, 5, 255);
		}
		if (PlayerPrefs.GetInt ("TotalMoney", 0) >= 500000) {
			achievs[15].color = new Color32(236, 135, 5, 255);
		}
		if (PlayerPrefs.GetInt ("TotalMoney", 0) >= 1000000) {
			achievs[16].color = new Color32(236, 135, 5, 255);
		}
		if (PlayerPrefs.GetInt ("TotalMoney", 0) >= 5000000) {
			achievs[17].color = new Color32(236, 135, 5, 255);
		}
		if (PlayerPrefs.GetInt ("TotalMoney", 0) >= 10000000) {
			achievs[18].color = new Color32(236, 135, 5, 255);
		}

		//All cars, all upgrades
		if (PlayerPrefs.GetInt ("4WDupgraded0", 0) != 0 && PlayerPrefs.GetInt ("4WDupgraded1", 0) != 0
		    && PlayerPrefs.GetInt ("4WDupgraded2", 0) != 0 && PlayerPrefs.GetInt ("4WDupgraded3", 0) != 0
		    && PlayerPrefs.GetInt ("EngineupgradedFull0", 0) != 0 && PlayerPrefs.GetInt ("EngineupgradedFull1", 0) != 0 
		    && PlayerPrefs.GetInt ("EngineupgradedFull2", 0) != 0 && PlayerPrefs.GetInt ("EngineupgradedFull3", 0) != 0
		    && PlayerPrefs.GetInt ("SuspensionupgradedFull0", 0) != 0 && PlayerPrefs.GetInt ("SuspensionupgradedFull1", 0) != 0
		    && PlayerPrefs.GetInt ("SuspensionupgradedFull2", 0) != 0 && PlayerPrefs.GetInt ("SuspensionupgradedFull3", 0) != 0
		    && PlayerPrefs.GetInt ("TiresupgradedFull0", 0) != 0 && PlayerPrefs.GetInt ("TiresupgradedFull1", 0) != 0
		    && PlayerPrefs.GetInt ("TiresupgradedFull2", 0) != 0 && PlayerPrefs.GetInt ("TiresupgradedFull3", 0) != 0) {
			achievs[19].color = new Color32(236, 135, 5, 255);
		}

		//Front Flips
		if (PlayerPrefs.GetInt ("TotalFlips", 0) >= 100) {
			achievs[20].color = new Color32(236, 135, 5, 255);
		}
		//Back Flips
		if (PlayerPrefs.GetInt ("TotalBackFlips", 0) >= 100) {
			achievs[21].color = new Color32(236, 135, 5, 255);
		}

		//In Air Time
		if (PlayerPrefs.GetFloat ("TotalAirtime", 0) >= 1000) {
			achievs[22].color = new Color32(236, 135, 5, 255);
		}
		if (PlayerPrefs.GetFloat ("TotalAirtime", 0) >= 2500) {
			achievs[23].color = new Color32(236, 135, 5, 255);
		}
		if (PlayerPrefs.GetFloat ("TotalAirtime", 0) >= 5000) {
			achievs[24].color = new Color32(236, 135, 5, 255);
		}
		if (PlayerPrefs.GetFloat ("TotalAirtime", 0) >= 10000) {
			achievs[25].color = new Color32(236, 135, 5, 255);
		}
		if (PlayerPrefs.GetFloat ("TotalAirtime", 0) >= 100000) {
			achievs[26].color = new Color32(236, 135, 5, 255);
		}

		//Wheelie time
		if (PlayerPrefs.GetFloat ("TotalWheelie", 0) >= 1000) {
			achievs[27].color = new Color32(236, 135, 5, 255);
		}
		if (PlayerPrefs.GetFloat ("TotalWheelie", 0) >= 2500) {
			achievs[28].color = new Color32(236, 135, 5, 255);
		}
		if (PlayerPrefs.GetFloat ("TotalWheelie", 0) >= 5000) {
			achievs[29].color = new Color32(236, 135, 5, 255);
		}
		if (PlayerPrefs.GetFloat ("TotalWheelie", 0) >= 10000) {
			achievs[30].color = new Color32(236, 135, 5, 255);
		}
		if (PlayerPrefs.GetFloat ("TotalWheelie", 0) >= 100000) {
			achievs[31].color = new Color32(236, 135, 5, 255);
		}
	}
}
