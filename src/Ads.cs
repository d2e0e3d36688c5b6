/*
 * Plays the "video" ad when it is ready: after a short delay on menu screens, or at random when
 * paused.
 */
using UnityEngine;
using UnityEngine.Advertisements;


public class Ads : MonoBehaviour {

    public bool isMenu;
	// Use this for initialization
	void Start () {
        if (isMenu)
        {
            Invoke("ShowAd", 0.5f);
        }

	}

    public void ShowAdOnPause()
    {
        // Integer Range excludes 100, so 50 of the 100 values pass.
        if(Random.Range(0,100) < 50)
        {
            ShowAd();
        }
    }

    public void ShowAd()
    {
        if (Advertisement.IsReady("video"))
        {
            Advertisement.Show("video");

        }
    }
	
}
