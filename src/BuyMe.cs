using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Works as an unlock button for a level bought with saved coins. Start hides it if "BoughtLvl"
/// plus LvlNum is already set; otherwise it locks the linked play button and disables buying when
/// coins fall short. Pressed deducts the cost, records the purchase, re-enables play and refreshes
/// the Garage coin display.
/// </summary>
public class BuyMe : MonoBehaviour 
{
	public int LvlNum;
	public int cost;
    public Button linkedButton;
	public Button buyButton;
    public Image playBtn;
    public Text linkedText;
    private bool isPaid = false;

	// Use this for initialization
	void Start () 
	{
		buyButton = GetComponent<Button>();
        if(PlayerPrefs.GetInt("BoughtLvl" + LvlNum.ToString(), 0) != 0)
        {
            isPaid = true;
            gameObject.SetActive(false);
        }
        else
        {
            linkedButton.interactable = false;
            // The price text is fixed per level number and is not built from cost.
            if (LvlNum == 1)
            {
                linkedText.text = "Unlock for 10000";
            }
            if (LvlNum == 2)
            {
                linkedText.text = "Unlock for 40000";
            }
        }

        if (!isPaid && PlayerPrefs.GetInt("Coins",0) < cost)
        {
            buyButton.interactable = false;
            playBtn.enabled = false;

        }

	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Pressed()
    {
        // Coins are reread from PlayerPrefs on each press, so the check uses the current balance.
        if (PlayerPrefs.GetInt("Coins", 0) >= cost)
        {
            PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins", 0) - cost);
            PlayerPrefs.SetInt("BoughtLvl" + LvlNum.ToString(), 1);
            linkedButton.interactable = true;
            playBtn.enabled = true;
            gameObject.SetActive(false);
            GameObject.FindGameObjectWithTag("Player").GetComponent<Garage>().RefreshCoins();
        }
    }


}
