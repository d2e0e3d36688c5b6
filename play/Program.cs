// The program's start: Unity's part and no more. It opens the menu, reads the player's commands from standard input,
// a line each, relays them, runs the frames and prints what the screen shows after each.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Commands run in order and one screen line is printed after each.
/// </summary>
public static class Program
{
    /// <summary>
    /// Prints the first screen after the menu's first frame, then one screen after each command,
    /// until ReadLine returns null at the end of input.
    /// </summary>
    public static void Main()
    {
        Start();
        Console.WriteLine(Screen());
        for (string line; (line = Console.ReadLine()) != null; )
        {
            Do(line);
            Console.WriteLine(Screen());
        }
    }

    /// <summary>
    /// Host.Start clears anything a previous run left and builds the first scene, which runs Awake
    /// and OnLevelWasLoaded. Start methods run only inside Host.Frame, so this extra frame lets the
    /// first screen show their results.
    /// </summary>
    public static void Start()
    {
        Host.Start(Scenes.BuildOrder);
        Host.Frame();
    }

    // Each command is followed by one frame; wait N by N frames.
    public static void Do(string line)
    {
        // Runs of spaces give no empty words. A blank line gives no words at all, so
        // FirstOrDefault gives null, which falls to the help text, and the frame still runs.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int frames = 1;
        switch (words.FirstOrDefault())
        {
            case "tap":
                // Nothing happens unless the name is registered for the loaded scene, the button's
                // own object is active and interactable, and its direct parent, if it has one, is
                // active. The stored action is then called directly.
                if (Scenes.Buttons.TryGetValue(words[1], out var tapped) && tapped.button.gameObject.activeSelf && tapped.button.interactable
                    && (tapped.button.transform.parent?.gameObject.activeSelf ?? true))
                {
                    tapped.onClick();
                }
                break;
            case "wait":
                // wait 0, or any negative count, runs no frame at all.
                frames = int.Parse(words[1]);
                break;
            case "viewer":
                // Any word other than skip or fail gives Finished. The stub ad resets this after
                // one ad, so it holds for the next ad only.
                Advertisement.viewer = words[1] == "skip" ? ShowResult.Skipped : words[1] == "fail" ? ShowResult.Failed : ShowResult.Finished;
                break;
            // Press and release choose the accelerator only for the word accel, and the brake for
            // any other word.
            case "press":
                (words[1] == "accel" ? (Action)Scenes.Run.AccelBtnDown : Scenes.Run.BrakeBtnDown)();
                break;
            case "release":
                (words[1] == "accel" ? (Action)Scenes.Run.AccelBtnUp : Scenes.Run.BrakeBtnUp)();
                break;
            case "air":
            case "land":
            case "front":
            case "back":
                // LowPoint[0] stays on the ground for land and back, LowPoint[1] for land and
                // front, and air lifts both. This is only recorded; the wheels get their collision
                // messages during the next frame's physics step.
                Physics2D.Touch(Scenes.Run.LowPoint[0], words[0] == "land" || words[0] == "back");
                Physics2D.Touch(Scenes.Run.LowPoint[1], words[0] == "land" || words[0] == "front");
                break;
            case "turn":
                // Turns are queued and applied at most 5 degrees a frame. So turn 12 turns 5 in
                // its own frame and needs two more frames, 5 then 2, to finish.
                Physics2D.Turn(Scenes.Run.Car, float.Parse(words[1]));
                break;
            default:
                Console.WriteLine("commands: tap NAME, wait N, viewer finish|skip|fail, press|release accel|brake, air, land, front, back, turn DEG");
                break;
        }
        for (int i = 0; i < frames; i++)
        {
            Host.Frame();
        }
    }

    public static string Screen()
    {
        var screen = "[" + Application.loadedLevelName + "]";
        switch (Application.loadedLevelName)
        {
            case "Menu":
                // An achievement counts as lit only when its text colour equals this exact colour.
                // Indices 0 to 31 are listed in order.
                var lit = Enumerable.Range(0, 32).Where(i => Scenes.MainMenu.achievs[i].color.Equals((Color)new Color32(236, 135, 5, 255)));
                return screen + " achievements lit: " + string.Join(" ", lit) + " | panel " + (Scenes.MainMenu.achievementsDisplay.activeSelf ? "open" : "closed")
                    + " | play " + (Scenes.MainMenu.Play.interactable ? "on" : "off");
            case "Garage":
                var state = GameMenuState.NGMS;
                screen += " panel " + (state.CarSelect.activeSelf ? "cars" : state.LvlSelect.activeSelf ? "levels" : "shop") + " | coins " + Scenes.GarageScreen.CoinText.text;
                // Locks[0] is never set, because level 0 has no buy button, so it is skipped. Buy
                // reads gone once the lock's own object is inactive.
                foreach (var lvl in Scenes.Locks.Skip(1))
                {
                    screen += " | level" + lvl.LvlNum + " \"" + lvl.linkedText.text + "\" buy " + (lvl.gameObject.activeSelf ? lvl.buyButton.interactable ? "on" : "off" : "gone")
                        + " play " + (lvl.linkedButton.interactable ? "on" : "off");
                }
                return screen;
            default:
                var run = Scenes.Run;
                screen += " " + GameMenuState.NGMS.getState() + " | distance " + run.distanceText.text + " | fuel " + run.fuelGauge.value.ToString("0.00")
                    + " | coins " + run.CoinCount.text + " | car x " + run.Car.transform.position.x.ToString("0.0")
                    + " | camera x " + Scenes.Camera.transform.position.x.ToString("0.0") + " size " + Scenes.Camera.orthographicSize.ToString("0.00");
                // The combo is built with alpha 0, so it appears only once its alpha has been
                // raised.
                if (run.Combo.color.a > 0)
                {
                    screen += " | combo \"" + run.Combo.text + "\"";
                }
                if (GameMenuState.NGMS.PauseMenu.activeSelf)
                {
                    screen += " | pause menu";
                }
                if (GameMenuState.NGMS.EndgameMenu.activeSelf)
                {
                    screen += " | end \"" + Scenes.EndText.text + "\"" + (run.RecordLabel.gameObject.activeSelf ? " \"" + run.RecordLabel.text + "\"" : "");
                }
                return screen;
        }
    }
}
