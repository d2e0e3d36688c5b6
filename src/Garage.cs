/*
 * Shows the coin count saved in PlayerPrefs and switches the garage's panels by telling
 * GameMenuState which state to enter. Start refreshes the coins and enters MenuGarage, the same
 * state CarSelectBtn picks. PlayLevel stores the chosen level under LevelChosen before loading the
 * Game scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class Garage : MonoBehaviour
{
    public Text CoinText;

    // Use this for initialization
    void Start()
    {
        RefreshCoins();
        GameMenuState.NGMS.ChangeState(GameMenuState.State.MenuGarage);
    }

    public void RefreshCoins()
    {
        CoinText.text = PlayerPrefs.GetInt("Coins", 0).ToString();
    }

    public void CarSelectBtn()
    {
        GameMenuState.NGMS.ChangeState(GameMenuState.State.MenuGarage);
    }

    public void LvlSelectBtn()
    {
        GameMenuState.NGMS.ChangeState(GameMenuState.State.MenuLvlSelect);
    }

    public void ShopBtn()
    {
        GameMenuState.NGMS.ChangeState(GameMenuState.State.MenuShop);
    }

    public void PlayLevel(int lvlNum)
    {
        PlayerPrefs.SetInt("LevelChosen", lvlNum);
        Application.LoadLevel("Game");
    }
}
