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
    /// The scene's scripts, on the objects that hold them, as the scene would load them.
    /// </summary>
    public static GameObject LoadScene()
    {
        GameObject scene = new GameObject("Scene");
        scene.AddComponent<GameManager>();
        scene.AddComponent<UnityAdsInitializer>();
        scene.AddComponent<IAPHandler>();
        GameObject.Find("/CONSTANTS/MENU/MAIN_MODES/ChangeMode").AddComponent<RotateScript>();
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
