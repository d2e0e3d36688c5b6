/*
 * Plays runs of a level through Program's commands and checks the car, its HUD and what the end of
 * a run saves. StartRun goes from the menu through the garage to a level, and prefs set beforehand
 * choose the car, character, upgrades and record. Pedals are held with press and release and time
 * passes in wait steps. The random seed set in PlayTest keeps results such as the number of ads
 * the same on every run.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class RunTests : PlayTest
{
    /// <summary>
    /// Read afresh on each use, so it finds the joints of the car the current run built.
    /// </summary>
    static WheelJoint2D[] Wheels => Scenes.Run.Car.GetComponents<WheelJoint2D>();

    [Fact]
    public void PlayingALevelOpensTheRunAndALockedLevelStaysShut()
    {
        // Level 1 is locked, so tapping it leaves the garage open. Level 0 then starts a run and
        // saves its index as the chosen level.
        Start("tap play", "tap levels", "tap level1");
        Assert.Equal("Garage", Application.loadedLevelName);
        Do("tap level0");
        Assert.Equal(0, PlayerPrefs.GetInt("LevelChosen", -1));
        Assert.Equal("Game", Application.loadedLevelName);
        Assert.Equal(GameMenuState.State.Normal, GameMenuState.NGMS.getState());
        Assert.True(GameMenuState.NGMS.GameMenu.activeSelf);
        Assert.False(GameMenuState.NGMS.PauseMenu.activeSelf);
        Assert.False(GameMenuState.NGMS.EndgameMenu.activeSelf);
    }

    [Fact]
    public void RunStartsWithTheChosenCarCharacterAndUpgrades()
    {
        PlayerPrefs.SetInt("ChosenCar", 2);
        PlayerPrefs.SetInt("ChosenChar", 3);
        PlayerPrefs.SetInt("Engine2", 1);
        PlayerPrefs.SetInt("Tires2", 2);
        StartRun();
        Assert.Equal("Car2", Scenes.Run.Car.name);
        Assert.Equal("Motor2", Scenes.Run.GetComponent<AudioSource>().clip.name);
        Assert.Equal("Head3", Scenes.Run.CharHead.sprite.name);
        Assert.Equal("Body3", Scenes.Run.CharBody.sprite.name);
        // Engine2 at 1 and Tires2 at 2 land at indices 1 and 3 of the run's upgrade levels.
        Assert.Equal(new[] { 0, 1, 0, 2 }, Scenes.Run.upgradeLevels);
        Assert.Equal(0.9f, Scenes.Run.Tires.friction, 4);
        Assert.Equal(1, Scenes.Run.fuelGauge.value);
    }

    /// <summary>
    /// The target shown is the first one above the record, so a record equal to a target moves on,
    /// as 150 shows 250. Targets of a thousand or more are written with K or M.
    /// </summary>
    [Theory]
    [InlineData(0, "0/150")]
    [InlineData(150, "0/250")]
    [InlineData(250, "0/500")]
    [InlineData(1000, "0/2K")]
    [InlineData(10000, "0/25K")]
    [InlineData(25000, "0/50K")]
    [InlineData(100000, "0/1M")]
    public void FirstTargetStepsOnFromTheSavedRecord(float record, string shown)
    {
        PlayerPrefs.SetFloat("recordGame", record);
        StartRun();
        Assert.Equal(shown, Scenes.Run.distanceText.text);
    }

    [Fact]
    public void PedalsDriveTheWheelMotors()
    {
        PlayerPrefs.SetInt("Engine0", 1);
        PlayerPrefs.SetInt("4WD0", 1);
        StartRun();
        Do("press accel", "wait 30");
        Assert.All(Wheels, wheel => Assert.True(wheel.useMotor));
        // Forward motion to an x above 3 comes with a motor speed between -1500 and -1400, so
        // forward drive is a negative speed.
        Assert.InRange(Wheels[0].motor.motorSpeed, -1500, -1400);
        Assert.Equal(1400, Wheels[1].motor.maxMotorTorque);
        Assert.Equal(1.1f, Scenes.Run.GetComponent<AudioSource>().pitch);
        var x = Scenes.Run.Car.transform.position.x;
        Assert.True(x > 3);

        Do("release accel", "wait 10");
        Assert.All(Wheels, wheel => Assert.False(wheel.useMotor));
        Assert.Equal(0.9f, Scenes.Run.GetComponent<AudioSource>().pitch);
        x = Scenes.Run.Car.transform.position.x;
        Do("wait 10");
        Assert.Equal(x, Scenes.Run.Car.transform.position.x);
        Do("press brake", "wait 30");
        Assert.True(Scenes.Run.Car.transform.position.x < x);
    }

    [Fact]
    public void SparksShowWhileCarOneAccelerates()
    {
        PlayerPrefs.SetInt("ChosenCar", 1);
        StartRun();
        var sparks = Scenes.Run.Sparks;
        Assert.False(sparks.activeSelf);
        Do("press accel");
        Assert.True(sparks.activeSelf);
        Do("release accel");
        Assert.False(sparks.activeSelf);
        Do("press accel", "press brake", "wait 800");
        Assert.NotEqual(GameMenuState.State.Normal, GameMenuState.NGMS.getState());
        Assert.False(sparks.activeSelf);
    }

    [Fact]
    public void FuelDrainsWhileAPedalIsHeldAndTheRunEndsWhenItIsOut()
    {
        StartRun();
        Do("press accel", "press brake", "wait 58");
        // 60 * 8 / 60 / 100 is 0.08, so the gauge should read 0.92. At that rate a full tank lasts
        // about 750 steps, so the run is still going after 738 waits and over after 758.
        Assert.Equal(1 - 60 * 8 / 60f / 100, Scenes.Run.fuelGauge.value, 3);
        Do("wait 680");
        Assert.Equal(GameMenuState.State.Normal, GameMenuState.NGMS.getState());
        Do("wait 20");
        Assert.NotEqual(GameMenuState.State.Normal, GameMenuState.NGMS.getState());
    }

    [Fact]
    public void DistanceTextShowsTheDistanceOverTheTarget()
    {
        StartRun();
        Do("press accel", "wait 60");
        Assert.Equal((int)Scenes.Run.Car.transform.position.x + "/150", Scenes.Run.distanceText.text);
        // At x 1500 the distance is floored to thousands as 1K, and the target has stepped on to
        // 2K.
        Scenes.Run.Car.transform.position = new Vector3(1500, 0);
        Do("wait 1");
        Assert.Equal("1K/2K", Scenes.Run.distanceText.text);
    }

    [Theory]
    [InlineData(500, 0, "Try again!", "Distance: ")]
    [InlineData(0, 0, "Well done!", "New record: ")]
    [InlineData(0, 200, "Outstanding!", "New record: ")]
    public void RunEndsWithItsVerdictAndSavesTheTotals(float record, float jump, string verdict, string label)
    {
        PlayerPrefs.SetFloat("recordGame", record);
        StartRun();
        // A full forward turn in the air, a stretch on the back wheel and a landing earn airtime,
        // wheelie and one flip. The jump then adds distance before both pedals drain the tank to
        // end the run.
        Do("press accel", "air", "turn -360", "wait 100", "back", "wait 80", "land");
        Scenes.Run.Car.transform.position += new Vector3(jump, 0);
        Do("press brake", "wait 800");
        var distance = PlayerPrefs.GetFloat("TotalDistance", 0);
        // With a record of 500, a run of 20 to 30 does not beat it. With a record of 0 both cases
        // set a new record, and the 200 jump lifts the verdict to Outstanding.
        Assert.InRange(distance, 20 + jump, 30 + jump);
        Assert.InRange(PlayerPrefs.GetFloat("TotalAirtime", 0), 10, 15);
        Assert.InRange(PlayerPrefs.GetFloat("TotalWheelie", 0), 8, 15);
        Assert.Equal(1, PlayerPrefs.GetInt("TotalFlips", 0));
        Assert.Equal(verdict, Scenes.EndText.text);
        Assert.StartsWith(label + Mathf.Floor(distance), Scenes.Run.RecordLabel.text);
        Assert.Equal(record == 0, Scenes.Run.RecordLabel.gameObject.activeSelf);
        Assert.Equal(0.5f, Time.timeScale);
        Assert.Equal(Mathf.Max(record, distance), PlayerPrefs.GetFloat("recordGame", 0));
        var money = PlayerPrefs.GetInt("TotalMoney", 0);
        Assert.Equal(money, PlayerPrefs.GetInt("Coins", 0));
        // Coins start at zero, so they equal the saved money: the run's coin count plus one coin
        // per 25 of distance, floored. A distance of 225, for example, adds 9.
        Assert.Equal(int.Parse(Scenes.Run.CoinCount.text) + (int)(distance / 25), money);
    }

    [Fact]
    public void PauseStopsTimeShowsTheMenuAndSometimesAnAd()
    {
        StartRun();
        Do("press accel", "wait 10", "tap pause");
        var x = Scenes.Run.Car.transform.position.x;
        Do("wait 30");
        Assert.Equal(GameMenuState.State.Paused, GameMenuState.NGMS.getState());
        Assert.Equal(0, Time.timeScale);
        Assert.True(GameMenuState.NGMS.PauseMenu.activeSelf);
        Assert.Equal(x, Scenes.Run.Car.transform.position.x);
        Do("tap pause");
        Assert.Equal(GameMenuState.State.Normal, GameMenuState.NGMS.getState());
        Assert.True(Scenes.Run.Car.transform.position.x > x);

        // Eighteen more taps make nine more pauses, each one resumed, so the run ends unpaused
        // after ten pauses in all.
        for (int i = 0; i < 18; i++)
        {
            Do("tap pause");
        }
        Assert.InRange(Regex.Matches(Log.ToString(), "Ad shown: video").Count, 5, 15);

        var run = Scenes.Run;
        // Restart must build a new run object, with the car back at x 0 and the first target shown
        // again.
        Do("tap restart");
        Assert.NotSame(run, Scenes.Run);
        Assert.Equal("Game", Application.loadedLevelName);
        Assert.Equal("0/150", Scenes.Run.distanceText.text);
        Assert.Equal(0, Scenes.Run.Car.transform.position.x);
        Do("tap menu");
        Assert.Equal("Garage", Application.loadedLevelName);
    }
}
