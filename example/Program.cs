// Does the host's part: builds the scenes, reads one command a line, runs frames and prints what
// the screen would show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Seconds per frame for every command that runs frames; "wait 1" runs Math.Round(1 / 0.02) =
    /// 50 of them.
    /// </summary>
    public const float Frame = 0.02f;
    private const string Usage = "usage: click NAME | press BUTTON | axis NAME VALUE | wait SECONDS";
    /// <summary>
    /// Set by the Application.quitting handler. Main checks it only before reading a line, so the
    /// command that quits still gets its state printed.
    /// </summary>
    private static bool quit;

    public static void Main()
    {
        // Subscribed before the menu opens, so a QuitGame clicked at any point ends the loop.
        Application.quitting += () => quit = true;
        Start();
        Console.WriteLine(State());
        string line;
        // Also stops at the end of input, when ReadLine gives null.
        while (!quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Do(line));
        }
    }

    /// <summary>Registers the scenes and opens the menu.</summary>
    public static void Start()
    {
        Scenes.Register();
        // LoadScene only marks the index as pending. The zero-second frame below performs the load
        // at its end and runs the new objects' Awake and Start without moving game time.
        SceneManager.LoadScene(0);
        Engine.RunFrame(0);
    }

    /// <summary>Runs one command and returns what it prints.</summary>
    public static string Do(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float value = 0;
        // True when the last word parses as a float in the invariant culture ("wait 0.5" gives
        // 0.5, "axis Vertical -1" gives -1). Only the axis and wait cases use it.
        bool number = words.Length > 0 && float.TryParse(words[^1], NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        switch (words.Length > 0 ? words[0] : "")
        {
            case "click" when words.Length == 2:
                // Takes the first component, in object order then component order, on an active
                // GameObject whose type has a public method with this name and no parameters.
                var button = Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<MonoBehaviour>())
                    .Select(b => (b, method: b.GetType().GetMethod(words[1], Type.EmptyTypes))).FirstOrDefault(x => x.method != null);
                // An unknown name runs no frame and prints the usage line instead of the state.
                if (button.method == null)
                {
                    return Usage;
                }
                button.method.Invoke(button.b, null);
                Engine.RunFrame(Frame);
                break;
            case "press" when words.Length == 2:
                // The press lasts for the single frame run next.
                Input.Press(words[1]);
                Engine.RunFrame(Frame);
                break;
            case "axis" when words.Length == 3 && number:
                // Runs no frame. The value stays until it is set again.
                Input.SetAxis(words[1], value);
                break;
            case "wait" when words.Length == 2 && number && value >= 0:
                // Rounds to whole frames: 0.5 gives 25 frames, while 0.005 gives 0 frames and
                // changes nothing.
                for (int i = (int)Math.Round(value / Frame); i > 0; i--)
                {
                    Engine.RunFrame(Frame);
                }
                break;
            default:
                return Usage;
        }
        return State();
    }

    public static string State()
    {
        int scene = SceneManager.GetActiveScene().buildIndex;
        var lines = new List<string> { $"scene {scene}, {(Time.timeScale > 0 ? "running" : "paused")}, {Screen.width}x{Screen.height}" };
        // The menu, scene 0, prints only the header line.
        if (scene > 0)
        {
            lines.Add($"lives {Scenes.Lives.value}");
            lines.Add("queue: " + string.Join(", ", Queue().Select(d => Shown(d))));
            // While the panel is hidden there is no item in the processor, and the line reads
            // "idle".
            lines.Add("processor: " + (Scenes.ProcessorPanel.activeSelf ? Shown(Scenes.ProcessorPanel.GetComponent<Text>()) : "idle"));
            if (Scenes.Player.activeSelf)
            {
                ItemBehaviour held = Active<ItemBehaviour>().FirstOrDefault(i => i.IsPicked());
                lines.Add($"player at {Place(Scenes.Player)} facing {Scenes.Player.transform.rotation.eulerAngles.y:F0}, holds {held?.GetNumber().ToString() ?? "nothing"}");
            }
            lines.AddRange(Active<ItemBehaviour>().Select(i => $"item {i.GetNumber()} {(i.IsPicked() ? "in hand" : i.IsSlotted() ? "in a slot" : "free")} at {Place(i.gameObject)}"));
            lines.AddRange(new[] { Scenes.VictoryScreen, Scenes.GameOverScreen }.Where(s => s.activeSelf).Select(s => s == Scenes.VictoryScreen ? "VICTORY" : "GAME OVER"));
        }
        return string.Join(Environment.NewLine, lines);
    }

    /// <summary>
    /// The entry's GameObject must hold both a Text and a Slider; for example "3 (75%)".
    /// </summary>
    private static string Shown(Component entry) => $"{entry.GetComponent<Text>().text} ({entry.GetComponent<Slider>().value:F0}%)";

    private static string Place(GameObject gameObject)
    {
        Vector3 p = gameObject.transform.position;
        // The invariant culture keeps the decimal point the same on every locale.
        return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", p.x, p.y, p.z);
    }

    /// <summary>The shown orders, front first.</summary>
    public static IEnumerable<ItemDisplayer> Queue()
    {
        // The front of the queue is the displayer whose Animator "index" is lowest.
        return Active<ItemDisplayer>().OrderBy(d => d.GetComponent<Animator>().GetInteger("index"));
    }

    /// <summary>The components of type T on active GameObjects.</summary>
    public static IEnumerable<T> Active<T>()
    {
        // Gives at most one component per GameObject, the first of type T.
        return Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).Where(c => c != null);
    }
}
