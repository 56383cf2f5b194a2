/*
 * Runs the game from the console. Start registers Scene0.Build as scene 0, loads it and runs a
 * first frame. Main then reads lines, passes each to Run and prints Describe's one-line state
 * after every accepted command. Run turns a word into the GameManager method a button would call,
 * then advances the engine by 0.02 s frames. Describe reads the GameManager and UIManager
 * singletons. Tests call Start, Run and Describe directly, so every wait is counted in this frame
 * length.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The host: loads scene 0, runs its frames, and takes typed commands in place of the scene's buttons.
/// </summary>
public static class Program
{
    private const float frameSeconds = 0.02f;

    public static void Main()
    {
        Start();
        Console.WriteLine(Describe());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Run(line) ? Describe() : "usage: play | pause | restart | throw | jump | copjump | shoot | wait SECONDS");
        }
    }

    public static void Start()
    {
        SceneManager.Register(0, Scene0.Build);
        SceneManager.LoadScene(0);
        Engine.Frame(frameSeconds);
    }

    // Presses the button that a command stands for, then runs one frame; false for an unknown command.
    public static bool Run(string command)
    {
        GameManager game = GameManager.Instance;
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float seconds = 0;
        // Only a single word, or "wait" with exactly one argument, picks a case. Anything else
        // switches on the empty string and falls to default, so "play now" is rejected.
        switch (words.Length == 1 || words.Length == 2 && words[0] == "wait" ? words[0] : "")
        {
            case "play": game.PlayClic(); break;
            case "pause": game.TriggerPause(); break;
            case "restart": game.RestartClic(); break;
            case "throw": game.TriggerLightLeft(); break;
            case "jump": game.TriggerLightRight(); break;
            case "copjump": game.TriggerDarkLeft(); break;
            case "shoot": game.TriggerDarkRight(); break;
            // A wait whose number does not parse fails this guard, reaches default and returns
            // false.
            case "wait" when words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds):
                // The wait becomes a whole number of frames. For "wait 0.3", 0.3 / 0.02 rounds to
                // 15 frames, and the frame after the switch makes 16 in all. "wait 0" runs only
                // that final frame.
                for (int i = 0; i < Math.Round(seconds / frameSeconds); i++)
                {
                    Engine.Frame(frameSeconds);
                }
                break;
            default: return false;
        }
        Engine.Frame(frameSeconds);
        return true;
    }

    public static string Describe()
    {
        GameManager game = GameManager.Instance;
        UIManager ui = UIManager.Instance;
        // The win panels are tested with activeInHierarchy because they sit inside winMenu and
        // show only while it is active too. The first match wins, so a shown win panel masks
        // whatever menu lies beneath it.
        string page = ui.winCop.activeInHierarchy ? "police" : ui.winRunner.activeInHierarchy ? "protester"
            : ui.startMenu.activeSelf ? "start" : ui.pauseMenuAndroid.activeSelf ? "pause" : ui.hud.activeSelf ? "game" : "none";
        // bar is the progress bar's local x, printed to one decimal place.
        return string.Format(CultureInfo.InvariantCulture, "page={0} music={1} bar={2:0.0} runner {3} cop {4} bullets={5} cans={6} spills={7} bins={8}",
            page, game.GetComponent<AudioSource>().isPlaying ? "on" : "off", game.progressBar.transform.localPosition.x,
            Describe(game.goodRunner), Describe(game.badCop), Count<Bullet>(), Count<Throwable>(), Count<Spill>(), Count<Trash>());
    }

    public static int Count<T>() where T : UnityEngine.Object
    {
        // Only components on active objects are counted, so the prefabs under the inactive holder
        // in Scene0 never add to these counts.
        return UnityEngine.Object.FindObjectsOfType<T>().Length;
    }

    private static string Describe(Runner runner)
    {
        Vector3 p = runner.transform.position;
        return string.Format(CultureInfo.InvariantCulture, "x={0:0.00} y={1:0.00} speed={2:0.00} {3}", p.x, p.y, runner.speed, runner.GetComponent<Animator>().state);
    }
}
