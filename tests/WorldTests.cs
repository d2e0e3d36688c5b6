/*
 * Checks the car's contact with the ground, the coins earned for tricks and pickups, and the
 * camera, background, dust, end text and ground line of a run. The air, front, back and land steps
 * set which wheels touch the ground, so a test can stage a trick without driving it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests : PlayTest
{
    static Vector3 CarAt => Scenes.Run.Car.transform.position;

    [Fact]
    public void WheelsReportTouchingAndLeavingTheGroundOnly()
    {
        StartRun();
        Assert.True(Scenes.Run.contactBack && Scenes.Run.contactFront);
        Do("air");
        Assert.False(Scenes.Run.contactBack || Scenes.Run.contactFront);
        Do("front");
        Assert.True(Scenes.Run.contactFront && !Scenes.Run.contactBack);
        Do("back");
        Assert.True(Scenes.Run.contactBack && !Scenes.Run.contactFront);
        // An exit that carries the car's own collider must leave the back contact set.
        Scenes.Run.LowPoint[0].SendMessage("OnCollisionExit2D", new Collision2D { collider = Scenes.Run.Car.GetComponent<Collider2D>() });
        Assert.True(Scenes.Run.contactBack);
    }

    [Fact]
    public void CarThreeSparksOnlyWithItsRearWheelOnTheGround()
    {
        PlayerPrefs.SetInt("ChosenCar", 3);
        StartRun();
        Do("air", "press accel");
        Assert.False(Scenes.Run.Sparks.activeSelf);
        Do("release accel", "land", "press accel");
        Assert.True(Scenes.Run.Sparks.activeSelf);
    }

    [Theory]
    [InlineData("air", "land", "Airtime", 5, 8)]
    [InlineData("air", "back", "Airtime", 20, 30)]
    [InlineData("back", "land", "Wheelie", 2, 4)]
    [InlineData("back", "air", "Wheelie", 10, 15)]
    public void DrivingOnOneWheelOrNoneEarnsCoins(string trick, string end, string name, int least, int most)
    {
        StartRun();
        Do("press accel", "wait 20", trick, "wait 90", end);
        // The combo reads "+N Name". N is parsed from it and must appear in the coin count one
        // wait later.
        var coins = int.Parse(Scenes.Run.Combo.text.Split(' ')[0]);
        Assert.Equal("+" + coins + " " + name, Scenes.Run.Combo.text);
        Assert.InRange(coins, least, most);
        Do("wait 1");
        Assert.Equal(coins.ToString(), Scenes.Run.CoinCount.text);
    }

    [Theory]
    [InlineData(-360, "+100 Flip", 100)]
    [InlineData(-720, "+400 Flip x2", 200)]
    [InlineData(360, "+100 Backflip", 100)]
    public void FlipsLandedEarnCoinsAndTheComboFades(float turn, string combo, int coins)
    {
        StartRun();
        Do("air", "turn " + turn, "wait 160", "land");
        Assert.Equal(combo, Scenes.Run.Combo.text);
        Do("wait 1");
        Assert.Equal(coins.ToString(), Scenes.Run.CoinCount.text);
        // Once landed, the combo fades: it is nearly gone after 181 waits and fully transparent
        // after 211.
        Do("wait 180");
        Assert.InRange(Scenes.Run.Combo.color.a, 0.01f, 0.15f);
        Do("wait 30");
        Assert.Equal(0, Scenes.Run.Combo.color.a);
    }

    [Theory]
    [InlineData(-370)]
    [InlineData(710)]
    public void EachLandedFlipCountsTheNextFromZero(float turn)
    {
        StartRun();
        // -370 is one flip with 10 degrees over, and 710 is one backflip with 350 over. The
        // leftover must not add to the later -10 turn, so the count stays at a single 100.
        Do("air", "turn " + turn, "wait 160", "land", "air", "turn -10", "wait 10", "land", "wait 1");
        Assert.Equal("100", Scenes.Run.CoinCount.text);
    }

    [Fact]
    public void PickupsAreTakenInARunAndLeftBehind()
    {
        StartRun();
        var values = new[] { 10, 50, 100, 250, 500 };
        var coin = Scenes.Pickups[0];
        var sprite = coin.GetComponent<SpriteRenderer>().sprite;
        // A pickup with no sprite is worth 5. Otherwise the sprite's index in coin.coins picks
        // from these values.
        var value = sprite == null ? 5 : values[System.Array.IndexOf(coin.coins, sprite)];
        Do("tap pause");
        // Triggered while paused, the coin survives the next 120 waits and is gone after 170, with
        // its value then in the count.
        coin.gameObject.SendMessage("OnTriggerEnter2D", Scenes.Run.Car.GetComponent<Collider2D>());
        Do("tap pause", "press accel", "wait 120");
        Assert.True(coin);
        Do("wait 50");
        Assert.False(coin);
        Assert.Equal(value.ToString(), Scenes.Run.CoinCount.text);

        Do("wait 70");
        // At x 30 to 39 the gauge is under 0.8, and 50 waits later it is over 0.95, so the tank
        // was refilled on the way.
        Assert.InRange(CarAt.x, 30, 39);
        Assert.True(Scenes.Run.fuelGauge.value < 0.8f);
        Do("wait 50");
        Assert.True(Scenes.Run.fuelGauge.value > 0.95f);

        // Pickup 2 still exists with the car at x 105 and is gone once the car is at 115.
        Scenes.Run.Car.transform.position = new Vector3(105, 0);
        Do("wait 1");
        Assert.True(Scenes.Pickups[2]);
        Scenes.Run.Car.transform.position = new Vector3(115, 0);
        Do("wait 1");
        Assert.False(Scenes.Pickups[2]);
    }

    [Fact]
    public void RewardedAdInARunFillsTheTank()
    {
        StartRun();
        Do("press accel", "wait 120", "release accel");
        Assert.True(Scenes.Run.fuelGauge.value < 0.9f);
        Do("tap reward");
        Assert.Equal(1, Scenes.Run.fuelGauge.value);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void CameraKeepsTheCarAtAFifthOfTheScreenAndZoomsWithSpeed()
    {
        StartRun();
        Do("press accel", "wait 60");
        // The car must sit a fifth of the way across and halfway up the view. The view widens past
        // 5.2 at speed and narrows again as the car slows.
        var seen = Scenes.Camera.WorldToViewportPoint(CarAt);
        Assert.Equal(0.2f, seen.x, 2);
        Assert.Equal(0.5f, seen.y, 2);
        var size = Scenes.Camera.orthographicSize;
        Assert.True(size > 5.2f);
        Do("release accel", "wait 120");
        Assert.True(Scenes.Camera.orthographicSize < size - 0.1f);
    }

    [Fact]
    public void BackgroundShowsTheLevelAndScrollsSlowly()
    {
        PlayerPrefs.SetInt("BoughtLvl2", 1);
        StartRun(2);
        var background = Scenes.Camera.GetComponentInChildren<Background>().transform;
        Assert.Equal("Level2", background.GetComponent<SpriteRenderer>().sprite.name);
        Do("press accel", "wait 60");
        // The background moves the opposite way to the camera, at 0.03 of its x. At x 1100 the
        // expected position adds 95.8 to that.
        Assert.Equal(-Scenes.Camera.transform.position.x * 0.03f, background.localPosition.x, 3);
        Scenes.Run.Car.transform.position = new Vector3(1100, 0);
        Do("wait 2");
        Assert.Equal(-Scenes.Camera.transform.position.x * 0.03f + 95.8f, background.localPosition.x, 3);
    }

    /// <summary>
    /// Level 0 puffs dust at wheel 0 on the accelerator, level 1 at wheel 1 on the brake, and level
    /// 2 puffs none. The puff uses the level's cloud, starts half a unit under the wheel, fades in
    /// 30 waits and is gone by 60.
    /// </summary>
    [Theory]
    [InlineData(0, "accel", 0)]
    [InlineData(1, "brake", 1)]
    [InlineData(2, "accel", -1)]
    public void PedalsPuffDustAtTheWheelThatDrives(int level, string pedal, int wheel)
    {
        PlayerPrefs.SetInt("BoughtLvl" + level, 1);
        StartRun(level);
        Do("press " + pedal);
        var dust = (Dust)Object.FindObjectOfType(typeof(Dust));
        if (wheel < 0)
        {
            Assert.Null(dust);
            return;
        }
        Assert.Equal(Scenes.Run.Clouds[level].name, dust.gameObject.name);
        var puffed = Scenes.Run.LowPoint[wheel].transform.position - new Vector3(0, 0.5f);
        Assert.Equal(puffed.x + 1 / 60f, dust.transform.position.x, 3);
        Assert.Equal(puffed.y, dust.transform.position.y, 3);
        Do("wait 30");
        Assert.True(dust.GetComponent<SpriteRenderer>().color.a < 0.5f);
        Do("wait 30");
        Assert.False(dust);
    }

    [Fact]
    public void EndTextPulsesByUpToATenth()
    {
        StartRun();
        var scales = Enumerable.Range(0, 60).Select(_ =>
        {
            Do("wait 1");
            return Scenes.EndText.transform.localScale.x;
        }).ToArray();
        // Over 60 waits the scale must come within 0.01 of both 0.9 and 1.1.
        Assert.InRange(scales.Min(), 0.9f, 0.91f);
        Assert.InRange(scales.Max(), 1.09f, 1.1f);
    }

    [Fact]
    public void GroundLineDrawsTheEdgeReversedAndBehind()
    {
        StartRun();
        var line = GameObject.FindGameObjectWithTag("ground").GetComponent<LineRenderer>();
        Assert.Equal(4, line.positionCount);
        // The first point is at x 500 and the last at -50, so the line runs right to left, all at
        // z 5.
        Assert.Equal(new Vector3(500, 1, 5), line.GetPosition(0));
        Assert.Equal(new Vector3(-50, -1, 5), line.GetPosition(3));
    }
}
