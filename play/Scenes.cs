// The objects that each scene of the game holds, in build order, with their fields set as Unity loads them from
// the scene files. The art and sounds are missing: blank placeholder sprites and clips stand in for them.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each builder runs inside Host.Load while Host.building is set, so no Awake runs until the whole
/// scene exists. Each one first clears Buttons, so only the loaded scene's buttons can be tapped.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// An entry's position is its build index for Application.LoadLevel, and Host.Start loads index
    /// 0, so Menu is the first scene shown.
    /// </summary>
    public static readonly (string, Action)[] BuildOrder = { ("Menu", Menu), ("Garage", Garage), ("Game", Game) };
    /// <summary>
    /// Maps the name used by the tap command to the button whose state is checked and the action
    /// that is called.
    /// </summary>
    public static readonly Dictionary<string, (Button button, Action onClick)> Buttons = new Dictionary<string, (Button, Action)>();
    public static ToGarage MainMenu;
    public static Garage GarageScreen;
    public static BuyMe[] Locks;
    public static CarControl Run;
    public static Text EndText;
    public static Camera Camera;
    public static Bonus[] Pickups;

    /// <summary>
    /// The stub's parent setter keeps the world position, so a new child starts at the world
    /// origin. Wheel and the background set localPosition afterwards to place themselves relative
    /// to their parent.
    /// </summary>
    static GameObject Make(string name, string tag = "Untagged", GameObject parent = null)
    {
        var made = new GameObject(name) { tag = tag };
        made.transform.parent = parent?.transform;
        return made;
    }

    /// <summary>
    /// Registering a second button under the same name replaces the first entry.
    /// </summary>
    static Button MakeButton(string name, Action onClick, GameObject parent = null)
    {
        var button = Make(name, parent: parent).AddComponent<Button>();
        Buttons[name] = (button, onClick);
        return button;
    }

    /// <summary>
    /// Each blank is named after its index, so Blanks&lt;Sprite&gt;("Head", 4) gives Head0 to
    /// Head3.
    /// </summary>
    static T[] Blanks<T>(string name, int count) where T : UnityEngine.Object, new()
    {
        var blanks = new T[count];
        for (int i = 0; i < count; i++)
        {
            blanks[i] = new T { name = name + i };
        }
        return blanks;
    }

    public static void Menu()
    {
        Buttons.Clear();
        MainMenu = Make("Menu").AddComponent<ToGarage>();
        MainMenu.achievementsDisplay = Make("Achievements");
        MainMenu.achievs = new Text[32];
        for (int i = 0; i < MainMenu.achievs.Length; i++)
        {
            MainMenu.achievs[i] = Make("Achievement" + i, parent: MainMenu.achievementsDisplay).AddComponent<Text>();
        }
        MainMenu.Play = MakeButton("play", MainMenu.EnterGarage);
        MainMenu.AchievementDisplayButton = MakeButton("achievements", MainMenu.DisplayAchievements);
        // The back button is a child of the achievements panel, so tap ignores it while the panel
        // is inactive.
        MakeButton("back", MainMenu.HideAchievements, MainMenu.achievementsDisplay);
        // The scene is still being built, so isMenu is already true by the time the Ads
        // component's Awake runs.
        Make("Ads").AddComponent<Ads>().isMenu = true;
    }

    public static void Garage()
    {
        Buttons.Clear();
        GarageScreen = Make("Garage", "Player").AddComponent<Garage>();
        GarageScreen.CoinText = Make("Coins").AddComponent<Text>();
        Make("CarSelect", "CarSelectMenu");
        var levels = Make("LevelSelect", "LevelSelectMenu");
        Make("Shop", "Shop");
        MakeButton("cars", GarageScreen.CarSelectBtn);
        MakeButton("levels", GarageScreen.LvlSelectBtn);
        MakeButton("shop", GarageScreen.ShopBtn);
        Locks = new BuyMe[3];
        for (int i = 0; i < 3; i++)
        {
            // A for loop has one i shared by all passes, so capturing i itself would make every
            // play button call PlayLevel(3). Copying it into level gives each lambda its own
            // value.
            int level = i;
            var play = MakeButton("level" + level, () => GarageScreen.PlayLevel(level), levels);
            if (level > 0)
            {
                // The BuyMe component does not exist yet, so the entry starts with no action and
                // is replaced below by its Pressed once the component is set up.
                var buy = MakeButton("buy" + level, null, levels);
                Locks[level] = buy.gameObject.AddComponent<BuyMe>();
                Locks[level].LvlNum = level;
                Locks[level].cost = level == 1 ? 10000 : 40000;
                Locks[level].linkedButton = play;
                Locks[level].playBtn = play.gameObject.AddComponent<Image>();
                Locks[level].linkedText = Make("Label", parent: play.gameObject).AddComponent<Text>();
                Locks[level].linkedText.text = "Level " + level;
                Buttons["buy" + level] = (buy, Locks[level].Pressed);
            }
        }
        MakeButton("reward", Make("RewardedAds").AddComponent<RewardedAds>().ShowRewardedAd);
    }

    public static void Game()
    {
        Buttons.Clear();
        var hud = Make("GameMenu", "GameMenu");
        Make("FuelSlider", "FuelSlider", hud).AddComponent<Slider>();
        Make("DistanceText", "DistanceText", hud).AddComponent<Text>();
        Make("CoinCounter", "CoinCounter", hud).AddComponent<Text>();
        Make("PauseMenu", "PauseMenu");
        var end = Make("EndgameMenu", "EndgameMenu");
        EndText = Make("EndgameText", "EndgameText", end).AddComponent<Text>();
        EndText.gameObject.AddComponent<WowImpulse>();
        Make("RecordLabel", "RecordLabel", end).AddComponent<Text>();
        Make("CharHead", "CharHead").AddComponent<SpriteRenderer>();
        Make("CharBody", "CharBody").AddComponent<SpriteRenderer>();
        Make("Sparks", "Sparks");

        var player = Make("Player", "Player");
        Run = player.AddComponent<CarControl>();
        player.AddComponent<AudioSource>();
        // Host.Prefab takes each car out of the running scene, and Physics2D moves only active
        // objects in Host.objects. So these originals stay still and only instantiated copies
        // roll.
        Run.Cars = new GameObject[4];
        for (int i = 0; i < Run.Cars.Length; i++)
        {
            Run.Cars[i] = Make("Car" + i, "Car");
            Run.Cars[i].AddComponent<Collider2D>();
            // The first joint's wheel, LP1, sits at x -1 and is not front; the second, LP2, sits
            // at x 1 and is front.
            Run.Cars[i].AddComponent<WheelJoint2D>().connectedBody = Wheel(Run.Cars[i], "LP1", -1, false);
            Run.Cars[i].AddComponent<WheelJoint2D>().connectedBody = Wheel(Run.Cars[i], "LP2", 1, true);
            Host.Prefab(Run.Cars[i]);
        }
        Run.Heads = Blanks<Sprite>("Head", 4);
        Run.Bodies = Blanks<Sprite>("Body", 4);
        Run.motorSound = Blanks<AudioClip>("Motor", 4);
        Run.Combo = Make("Combo", parent: hud).AddComponent<Text>();
        Run.Combo.color = new Color(1, 1, 1, 0);
        Run.Tires = new PhysicsMaterial2D { name = "Tires" };
        Run.Clouds = new GameObject[2];
        for (int i = 0; i < Run.Clouds.Length; i++)
        {
            Run.Clouds[i] = Make("Dust" + i);
            Run.Clouds[i].AddComponent<SpriteRenderer>();
            Run.Clouds[i].AddComponent<Dust>();
            Host.Prefab(Run.Clouds[i]);
        }

        var view = Make("Main Camera", "MainCamera");
        view.transform.position = new Vector3(0, 0, -10);
        Camera = view.AddComponent<Camera>();
        view.AddComponent<AudioSource>();
        view.AddComponent<CameraFollow2D>();
        var background = Make("Background", parent: view);
        // As a child of the camera, the background follows it. It sits at world z 10, 20 units
        // beyond the camera's -10.
        background.transform.localPosition = new Vector3(0, 0, 20);
        background.AddComponent<SpriteRenderer>();
        background.AddComponent<Background>().Images = Blanks<Sprite>("Level", 3);

        // The tag lets Physics2D find the ground. Without an active object tagged ground, no wheel
        // gets any collision message.
        var ground = Make("Ground", "ground");
        ground.transform.position = new Vector3(0, -1);
        ground.AddComponent<EdgeCollider2D>().points = new[] { new Vector2(-50, 0), new Vector2(100, 3), new Vector2(250, 0), new Vector2(500, 2) };
        ground.AddComponent<LineRenderer>();
        ground.AddComponent<visibleCollider>();
        var coins = Blanks<Sprite>("Coin", 5);
        var clips = Blanks<AudioClip>("Pickup", 2);
        // Each entry is x, y and a type: 0 makes fuel and any other value a coin. A trigger fires
        // only when the car's y is within 1 of it, so the coin at (60, 6) is taken only if the car
        // passes x 60 at a height between 5 and 7.
        var track = new[] { (20, 0, 1), (40, 0, 0), (60, 6, 1), (80, 0, 1), (120, 0, 0), (160, 0, 1) };
        Pickups = new Bonus[track.Length];
        for (int i = 0; i < track.Length; i++)
        {
            var pickup = Make(track[i].Item3 == 0 ? "Fuel" : "Coin");
            pickup.transform.position = new Vector3(track[i].Item1, track[i].Item2);
            pickup.AddComponent<SpriteRenderer>();
            pickup.AddComponent<CircleCollider2D>().isTrigger = true;
            Pickups[i] = pickup.AddComponent<Bonus>();
            Pickups[i].type = track[i].Item3;
            Pickups[i].coins = coins;
            Pickups[i].clip = clips;
        }

        var ads = Make("Ads").AddComponent<Ads>();
        // Pausing calls the run's PauseBtn first, then asks the Ads object for its pause ad.
        MakeButton("pause", () => { Run.PauseBtn(); ads.ShowAdOnPause(); });
        MakeButton("restart", Run.RestartBtn);
        MakeButton("menu", Run.MenuButton);
        MakeButton("reward", Make("RewardedAds").AddComponent<RewardedAds>().ShowRewardedAd);
    }

    /// <summary>
    /// The returned Rigidbody2D becomes the joint's connectedBody. Physics2D reaches the wheel's
    /// object, and its CircleCollider2D of default radius 0.5, through it.
    /// </summary>
    static Rigidbody2D Wheel(GameObject car, string tag, float x, bool front)
    {
        var wheel = Make(tag, tag, car);
        wheel.transform.localPosition = new Vector3(x, -0.5f);
        wheel.AddComponent<CircleCollider2D>();
        wheel.AddComponent<ContactCheck>().IsFront = front;
        return wheel.AddComponent<Rigidbody2D>();
    }
}
