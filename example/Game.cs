// The host side of the start: sets up the engine stand-in, registers the scenes and prefabs, runs typed commands.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Game
{
    readonly TextWriter output;

    Game(TextWriter output)
    {
        this.output = output;
    }

    /// <summary>
    /// Starts at scene MainMenu. Options: --tablet (1536x2048 at 264 dpi, else a 1080x1920 phone at 440 dpi),
    /// --data DIR (where saves go, default ./save).
    /// </summary>
    public static Game Start(string[] args, TextWriter output)
    {
        Host.Reset();
        bool tablet = args.Contains("--tablet");
        int data = Array.IndexOf(args, "--data");
        Application.persistentDataPath = Path.GetFullPath(data >= 0 && data + 1 < args.Length ? args[data + 1] : "save");
        Directory.CreateDirectory(Application.persistentDataPath);
        if (tablet)
            Host.SetScreen(1536, 2048, 264);
        else
            Host.SetScreen(1080, 1920, 440);
        Scenes.Register();
        // On the phone the engine's ads service starts with the app.
        UnityAdsHelper.Initialize();
        SceneManager.LoadScene("MainMenu");
        // The first frame loads the scene; the second runs its scripts' Start, as the engine does before it draws.
        Host.Frame();
        Host.Frame();
        return new Game(output);
    }

    /// <summary>
    /// Runs one command line; false once the game has quit.
    /// </summary>
    public bool Execute(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return true;
        string arg = words.Length > 1 ? words[1] : null;
        try
        {
            switch (words[0])
            {
                case "run":
                    Host.Run(Number(arg));
                    break;
                case "click":
                    Click(Find(arg));
                    break;
                case "slider":
                    Find(arg).GetComponent<Slider>().value = Number(words[2]);
                    break;
                case "scroll":
                    GameObject go = Find(arg);
                    go.GetComponent<ScrollRect>().horizontalNormalizedPosition = Number(words[2]);
                    foreach (IEndDragHandler handler in go.GetComponentsInChildren<MonoBehaviour>().OfType<IEndDragHandler>())
                        if (((MonoBehaviour)handler).gameObject == go)
                            handler.OnEndDrag(new PointerEventData());
                    break;
                case "touch":
                case "move":
                    Host.SetMousePosition(Number(arg), Screen.height / 2f);
                    if (words[0] == "touch")
                        Host.SetMouse(true);
                    break;
                case "release":
                    Host.SetMouse(false);
                    break;
                case "focus":
                    if (arg != "on" && arg != "off")
                        throw new ArgumentException("focus takes on or off.");
                    Host.Focus(arg == "on");
                    break;
                case "show":
                    foreach (Text text in Host.Live<Text>())
                        output.WriteLine("{0}: {1}", Host.PathOf(text.gameObject), text.text);
                    break;
                case "quit":
                    Host.Quit();
                    return false;
                default:
                    output.WriteLine("Unknown command {0}. Commands: run SECONDS, click NAME, slider NAME VALUE, scroll NAME X, touch X, move X, release, focus on|off, show, quit.", words[0]);
                    break;
            }
        }
        catch (ArgumentException e)
        {
            output.WriteLine(e.Message);
        }
        return true;
    }

    static float Number(string word)
    {
        float value;
        if (word == null || !float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            throw new ArgumentException(string.Format("Not a number: {0}.", word));
        return value;
    }

    static GameObject Find(string path)
    {
        GameObject go = path == null ? null : Host.Find(path);
        if (go == null)
            throw new ArgumentException(string.Format("No active object {0}.", path));
        return go;
    }

    /// <summary>
    /// Presses the Button, or turns on the Toggle, of the object.
    /// </summary>
    static void Click(GameObject go)
    {
        Button button = go.GetComponent<Button>();
        Toggle toggle = go.GetComponent<Toggle>();
        if (button != null)
            button.onClick.Invoke();
        else if (toggle != null)
            toggle.isOn = true;
        else
            throw new ArgumentException(string.Format("{0} is neither a button nor a toggle.", go.name));
    }
}
