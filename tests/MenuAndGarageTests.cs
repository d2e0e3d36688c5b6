/*
 * Drives the menu and garage through Program's text commands, then checks the scenes, the saved
 * prefs and the console log. PlayTest empties the prefs file for each test, so prefs set before
 * Start act as an earlier save. Prefs set after Start are only read at the next Start.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuAndGarageTests : PlayTest
{
    [Fact]
    public void MenuOpensWithOneLoopingMusicControllerThatSurvivesTheGarage()
    {
        Start();
        var controller = GameMenuState.NGMS;
        Assert.Equal("Menu", Application.loadedLevelName);
        Assert.Equal("GameMenuController", controller.gameObject.name);
        Assert.Equal("Itty Bitty 8 Bit", controller.audio.clip.name);
        Assert.True(controller.audio.loop);
        Assert.Equal(0.4f, controller.audio.volume);
        Do("tap play");
        Assert.Equal("Garage", Application.loadedLevelName);
        // The object's bool conversion is true only while it is not destroyed, so the menu's
        // controller must outlive the load of Garage. The next assert shows that no second
        // controller took its place.
        Assert.True(controller);
        Assert.Same(controller, GameMenuState.NGMS);
    }

    [Fact]
    public void SavedMilestonesLightTheirAchievementsAndThePanelOpensAndCloses()
    {
        foreach (var part in new[] { "4WD", "Engine", "Suspension", "Tires" })
        {
            PlayerPrefs.SetInt(part + "upgraded", 1);
        }
        for (int car = 0; car < 4; car++)
        {
            PlayerPrefs.SetInt("BoughtCar" + car, 1);
        }
        PlayerPrefs.SetFloat("TotalDistance", 25000);
        PlayerPrefs.SetInt("TotalMoney", 100000);
        PlayerPrefs.SetInt("TotalFlips", 100);
        PlayerPrefs.SetInt("TotalBackFlips", 99);
        PlayerPrefs.SetFloat("TotalAirtime", 2500);
        PlayerPrefs.SetFloat("TotalWheelie", 10000);
        Start();
        // The totals are set before Start so the menu reads them when it opens. An achievement
        // counts as lit when its colour equals this orange, converted from bytes to 0–1 floats so
        // it can be compared with Color.
        var lit = Enumerable.Range(0, 32).Where(i => Scenes.MainMenu.achievs[i].color.Equals((Color)new Color32(236, 135, 5, 255)));
        Assert.Equal(new[] { 0, 1, 2, 3, 4, 11, 12, 13, 14, 20, 22, 23, 27, 28, 29, 30 }, lit);

        // Opening the panel must disable Play and hide its own button, and back must restore both.
        Assert.False(Scenes.MainMenu.achievementsDisplay.activeSelf);
        Do("tap achievements");
        Assert.True(Scenes.MainMenu.achievementsDisplay.activeSelf);
        Assert.False(Scenes.MainMenu.Play.interactable);
        Assert.False(Scenes.MainMenu.AchievementDisplayButton.gameObject.activeSelf);
        Do("tap back");
        Assert.False(Scenes.MainMenu.achievementsDisplay.activeSelf);
        Assert.True(Scenes.MainMenu.Play.interactable);
        Assert.True(Scenes.MainMenu.AchievementDisplayButton.gameObject.activeSelf);
    }

    [Fact]
    public void GarageOpensOnTheCarPanelWithTheSavedCoinsAndSwitchesPanels()
    {
        PlayerPrefs.SetInt("Coins", 1234);
        Start("tap play");
        Assert.Contains("panel cars | coins 1234", Program.Screen());
        Assert.False(GameMenuState.NGMS.LvlSelect.activeSelf || GameMenuState.NGMS.Shop.activeSelf);
        Do("tap levels");
        Assert.Contains("panel levels", Program.Screen());
        Do("tap shop");
        Assert.Contains("panel shop", Program.Screen());
        Do("tap cars");
        Assert.Contains("panel cars", Program.Screen());
    }

    [Fact]
    public void LockedLevelCannotBeBoughtWithTooFewCoins()
    {
        // 9999 is one coin short of the first level's 10000 price, so its buy button stays off and
        // the tap changes nothing.
        PlayerPrefs.SetInt("Coins", 9999);
        Start("tap play", "tap levels", "tap buy1");
        Assert.Contains("level1 \"Unlock for 10000\" buy off play off | level2 \"Unlock for 40000\" buy off play off", Program.Screen());
        Assert.False(Scenes.Locks[1].playBtn.enabled);
        Assert.Equal(9999, PlayerPrefs.GetInt("Coins", 0));
        Assert.Equal(0, PlayerPrefs.GetInt("BoughtLvl1", 0));
    }

    [Fact]
    public void BuyingALevelTakesItsCostAndUnlocksItForGood()
    {
        PlayerPrefs.SetInt("Coins", 15000);
        Start("tap play", "tap levels");
        Assert.Contains("buy on play off | level2 \"Unlock for 40000\" buy off", Program.Screen());
        // 15000 minus the 10000 price leaves the 5000 checked below.
        Do("tap buy1");
        Assert.Equal(5000, PlayerPrefs.GetInt("Coins", 0));
        Assert.Equal(1, PlayerPrefs.GetInt("BoughtLvl1", 0));
        Assert.Contains("coins 5000 | level1 \"Unlock for 10000\" buy gone play on", Program.Screen());
        Assert.True(Scenes.Locks[1].playBtn.enabled);

        // Start again reloads from the same prefs file, so the purchase must survive it. The level
        // now shows its name instead of a price.
        Start("tap play");
        Assert.Contains("level1 \"Level 1\" buy gone play on | level2 \"Unlock for 40000\" buy off play off", Program.Screen());
    }

    [Theory]
    [InlineData("finish", 2000, "The ad was successfully shown.")]
    [InlineData("skip", 0, "The ad was skipped before reaching the end.")]
    [InlineData("fail", 0, "The ad failed to be shown.")]
    public void RewardedAdInTheGaragePaysOnlyWhenWatchedToTheEnd(string viewer, int coins, string said)
    {
        // Only finish pays 2000. In every case the log line after the ad names the result, the
        // garage text matches the saved coins and time runs at normal speed again.
        Start("tap play", "viewer " + viewer, "tap reward");
        Assert.Contains("Ad shown: rewardedVideo\n" + said, Log.ToString());
        Assert.Equal(coins, PlayerPrefs.GetInt("Coins", 0));
        Assert.Equal(coins.ToString(), Scenes.GarageScreen.CoinText.text);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void MenuShowsTheVideoAdHalfASecondAfterItOpens()
    {
        // The two waits bracket the menu's ad: it has not shown after 27 steps and has shown by
        // 30.
        Start("wait 27");
        Assert.DoesNotContain("Ad shown: video", Log.ToString());
        Do("wait 3");
        Assert.Contains("Ad shown: video", Log.ToString());
    }
}
