/*
 * Keeps one persistent object that plays looping background music and switches which menu panels
 * are shown, along with the game's time scale. Awake sets up the shared static instance and its
 * audio. Init finds the panels again by tag after each scene load, so later ChangeState calls act
 * on the current scene's objects. ChangeState records the state, toggles the panels for it and
 * sets timeScale and fixedDeltaTime.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;

public class GameMenuState : MonoBehaviour {

	/*Contestual menu and pause/unpause system*/

	public enum State
	{
		Normal = 0,
		MenuGarage = 1,
		MenuLvlSelect = 2,
		MenuShop = 3,
		Paused = 4,
		Won = 5,
		LostWithRecord = 6,
		Lost = 7
	}

	/// <summary>
	/// Shared instance; the first Awake sets it and later copies remove themselves.
	/// </summary>
	public static GameMenuState NGMS;

	public AudioSource audio;
	private AudioClip bgMusic;
	public State state;

	public GameObject GameMenu;
	public GameObject PauseMenu;
	public GameObject EndgameMenu;
	public GameObject RecordLabel;
	public GameObject CarSelect;
	public GameObject LvlSelect;
	public GameObject Shop;

	private Text EndText;

	void Awake()
	{
		bgMusic = Resources.Load ("Itty Bitty 8 Bit") as AudioClip;
		//this is singleton pattern
		if (NGMS != null)
		{
			Destroy(this);
		}
		if (NGMS == null)
		{
			NGMS = this;
			//audio stuff
			audio = gameObject.AddComponent<AudioSource>();
			audio.clip = bgMusic;
			audio.volume = 0.4f;
			audio.loop = true;
			// Turning the new source off and on again makes it play its clip, since an AudioSource
			// starts playing when it is enabled with playOnAwake, which is on by default.
			audio.enabled = false;
			audio.enabled = true;
		}
		DontDestroyOnLoad(this);
		Init ();
	}

	void OnLevelWasLoaded()
	{
		Init ();
	}

	// Use this for initialization
	void Start () {
		
	}
	
	/// <summary>
	/// Writes into the shared instance. A tag with no active object in the scene leaves its field
	/// null, so a later ChangeState needing that panel throws.
	/// </summary>
	void Init () {
		NGMS.GameMenu = GameObject.FindGameObjectWithTag ("GameMenu");
		NGMS.PauseMenu = GameObject.FindGameObjectWithTag ("PauseMenu");
		NGMS.EndgameMenu = GameObject.FindGameObjectWithTag ("EndgameMenu");

		// The end text is only looked up in scenes that have an end-game menu.
		if(NGMS.EndgameMenu != null)
		{
			NGMS.EndText = GameObject.FindGameObjectWithTag ("EndgameText").GetComponent<Text>();
		}

		NGMS.RecordLabel = GameObject.FindGameObjectWithTag ("RecordLabel");
		NGMS.CarSelect = GameObject.FindGameObjectWithTag ("CarSelectMenu");
		NGMS.LvlSelect = GameObject.FindGameObjectWithTag ("LevelSelectMenu");
		NGMS.Shop = GameObject.FindGameObjectWithTag ("Shop");
	}

	public void ChangeState(State newState)
	{
		state = newState;
		switch (newState) 
		{
		case State.Normal:
			GameMenu.SetActive(true);
			PauseMenu.SetActive(false);
			RecordLabel.SetActive(false);
			EndgameMenu.SetActive(false);
			Time.timeScale = 1.0f;
			// 1.0 / 0.02 gives 50 physics steps per real second.
			Time.fixedDeltaTime = 0.02F;
			break;
		case State.MenuGarage:
			CarSelect.SetActive(true);
			LvlSelect.SetActive(false);
			Shop.SetActive(false);
			Time.timeScale = 1.0f;
			Time.fixedDeltaTime = 0.02F;
			break;
		case State.MenuLvlSelect:
			CarSelect.SetActive(false);
			LvlSelect.SetActive(true);
			Shop.SetActive(false);
			Time.timeScale = 1.0f;
			Time.fixedDeltaTime = 0.02F;
			break;
		case State.MenuShop:
			CarSelect.SetActive(false);
			LvlSelect.SetActive(false);
			Shop.SetActive(true);
			Time.timeScale = 1.0f;
			Time.fixedDeltaTime = 0.02F;
			break;
		case State.Paused:
			GameMenu.SetActive(false);
			PauseMenu.SetActive(true);
			RecordLabel.SetActive(false);
			EndgameMenu.SetActive(false);

			// Freezes scaled time and physics.
			Time.timeScale = 0.0f;
			break;
		case State.Won:
			GameMenu.SetActive(false);
			PauseMenu.SetActive(false);
			RecordLabel.SetActive(true);
			EndgameMenu.SetActive(true);

			// 0.5 / 0.01 still gives 50 physics steps per real second, so slow motion stays
			// smooth.
			Time.timeScale = 0.5f;
			Time.fixedDeltaTime = 0.01F;
			EndText.text = "Outstanding!";
			break;
		case State.Lost:
			GameMenu.SetActive(false);
			PauseMenu.SetActive(false);
			RecordLabel.SetActive(false);
			EndgameMenu.SetActive(true);

			Time.timeScale = 0.5f;
			Time.fixedDeltaTime = 0.01F;
			EndText.text = "Try again!";
			break;
		case State.LostWithRecord:
			GameMenu.SetActive(false);
			PauseMenu.SetActive(false);
			RecordLabel.SetActive(true);
			EndgameMenu.SetActive(true);

			Time.timeScale = 0.5f;
			Time.fixedDeltaTime = 0.01F;
			EndText.text = "Well done!";
			break;
		}
	}

	/// <summary>
	/// Returns the last state passed to ChangeState, or the serialized starting value (Normal by
	/// default).
	/// </summary>
	public State getState()
	{
		return state;
	}

}
