using System;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// The start: does the engine's part and no more. It puts the scene's scripts on their objects, runs
/// frames at 60 per second and reads commands from standard input (see README.md).
/// </summary>
public static class Program
{
    /// <summary>
    /// Buttons that the game knows only by the name that a hit reports, in the groups that show and
    /// hide them.
    /// </summary>
    static readonly string[] s_Buttons = { "/CONSTANTS/MENU/MAIN_SHOP/SHOP", "/CONSTANTS/MENU/MAIN/ProBanner/GET_PRO",
        "/CONSTANTS/MENU/MAIN/RESTORE/RESTORE_PURCHASE", "/CONSTANTS/MENU/MAIN_OPTIONS/OPTIONS/StatsButton", "/CONSTANTS/HUD/MAIN_HUD/HUD_SHOP",
        "/CONSTANTS/SUBMENU/STATS/InfoButton", "/CONSTANTS/SUBMENU/CREDITS/SFX", "/CONSTANTS/BALL_MENU/Selves/Slider", "/CONSTANTS/BALL_MENU/Selves/Random" };

    /// <summary>
    /// The balls on the shelves, in BallManager's order.
    /// </summary>
    static readonly string[] s_Balls = { "Tiger", "Cosmic", "Alien", "Bouncy", "FootBall", "BeachBall", "BasketBall", "TennisBall", "YinYang", "WoodBall",
        "Watermelon", "Smiley", "BabyMonster", "GrassBall", "RedStripes", "10-Ball", "BlueMonkey", "9-Ball", "Candy", "StarBall", "Pumpkin",
        "Checkers", "BaseBall", "StoneBall", "Pirate", "EyeBall", "DiscoBall", "8-Ball", "TennisBallDirty", "GolfBall" };

    /// <summary>
    /// The scene's scripts, on the objects that hold them, as the scene would load them.
    /// </summary>
    public static GameObject LoadScene()
    {
        GameObject scene = new GameObject("Scene");
        scene.AddComponent<GameManager>();
        scene.AddComponent<UnityAdsInitializer>();
        scene.AddComponent<IAPHandler>();
        GameObject.Find("/CONSTANTS/MENU/MAIN_MODES/ChangeMode").AddComponent<RotateScript>();
        foreach (string button in s_Buttons)
        {
            GameObject.Find(button);
        }
        // Each ball sits just behind the place where BallManager.Init puts its box: four in a block,
        // then two shelves from x -20 in steps of 2.
        for (int i = 0; i < s_Balls.Length; i++)
        {
            GameObject ball = GameObject.Find("/CONSTANTS/BALL_MENU/Selves/Balls/" + s_Balls[i]);
            ball.tag = "Ball";
            ball.transform.localPosition = i < 4 ? new Vector3(i < 2 ? -25f : -23f, i == 0 || i == 3 ? 2.2f : -0.8f, -4.4f)
                : new Vector3(-20f + 2f * ((i - 4) % 13), i < 17 ? 2.2f : -0.8f, -4.4f);
        }
        return scene;
    }

    /// <summary>
    /// The game state and every active text mesh with its path and text.
    /// </summary>
    public static string Show()
    {
        StringBuilder show = new StringBuilder();
        show.AppendLine("state: " + GameManager.CurrentGameState + ", menu: " + MenuManager.Instance.CurrentMenu);
        foreach (tk2dTextMesh text in Host.Active<tk2dTextMesh>())
        {
            if (!string.IsNullOrEmpty(text.text))
            {
                show.AppendLine(Host.PathOf(text.gameObject) + ": " + text.text.Replace("\n", "\\n"));
            }
        }
        return show.ToString();
    }

    static float Number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    static void Main()
    {
        LoadScene();
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                continue;
            }
            string tag = null;
            bool hit = true;
            switch (words[0])
            {
                case "tap":
                    tag = words.Length > 2 ? words[2] : null;
                    hit = Host.Tap(words[1], tag);
                    break;
                case "drag":
                    tag = words.Length > 4 ? words[4] : null;
                    hit = Host.Drag(words[1], Number(words[2]), Number(words[3]), tag);
                    break;
                case "key":
                    Host.Key(Enum.Parse<KeyCode>(words[1]));
                    break;
                case "wait":
                    Host.Wait(Number(words[1]));
                    break;
                case "screen":
                    Host.Screen(int.Parse(words[1]), int.Parse(words[2]));
                    Host.Frame();
                    break;
                case "touch":
                    if (TigerManager.Instance.Ball == null)
                    {
                        Console.WriteLine("(no ball in play)");
                        break;
                    }
                    Host.Touch(TigerManager.Instance.Ball, words[1]);
                    break;
                case "show":
                    Console.Write(Show());
                    break;
                default:
                    Console.WriteLine("(unknown command: " + words[0] + ")");
                    break;
            }
            if (!hit)
            {
                Console.WriteLine("(" + words[1] + " can't be hit now)");
            }
        }
    }
}
