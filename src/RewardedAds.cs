/*
 * Plays a rewarded video ad on request and freezes game time while it shows. When the ad reports
 * its result, a completed view adds 2000 saved coins and 100 fuel through the Garage and
 * CarControl on the Player-tagged object. Time is restored for every result.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class RewardedAds : MonoBehaviour {
	
	private Garage mainscript;
	private CarControl carScript;

	// Use this for initialization
	void Start () {
		mainscript = GameObject.FindGameObjectWithTag ("Player").GetComponent<Garage>();
		carScript = GameObject.FindGameObjectWithTag ("Player").GetComponent<CarControl>();
	}

	public void ShowRewardedAd()
	{
		// If the ad isn't loaded, nothing happens and time stays running.
		if (Advertisement.IsReady("rewardedVideo"))
		{
			var options = new ShowOptions { resultCallback = HandleShowResult };
			Advertisement.Show("rewardedVideo", options);
			// Time is frozen only once Show has started, and HandleShowResult is what unfreezes
			// it.
			Time.timeScale = 0;
			Time.fixedDeltaTime = 0f;
		}
	}


	void HandleShowResult (ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			Debug.Log ("The ad was successfully shown.");
			// Give coins etc.
			if (mainscript != null) {
				int coins = PlayerPrefs.GetInt("Coins", 0);
				PlayerPrefs.SetInt("Coins", coins + 2000);
				mainscript.RefreshCoins();

			}

			if (carScript != null) {
				carScript.addFuel(100);
			}
			break;
		case ShowResult.Skipped:
			Debug.Log ("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			Debug.LogError ("The ad failed to be shown.");
			break;
		}
		// A fixed step of 0.02 seconds restores 50 physics steps per second.
		Time.timeScale = 1;
		Time.fixedDeltaTime = 0.02f;
	}
	
}
