/*
 * Runs the game headless from standard input. Main starts a scene, given as the first argument or
 * "MainMenu", then reads lines until the input ends or Engine.Quitting is set, passing each line
 * to Run. Run splits the line into words and turns each command into simulated play: keys held or
 * released on Input, the pointer moved, button listeners invoked and dropdown values set, with
 * frames stepped through Engine.Frame at FrameRate. Show prints the visible objects in place of a
 * renderer. A malformed line is reported and skipped; it does not end the loop.
 */
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The game's start: loads a scene, then plays it from typed commands, one a line, until the input
/// ends or the game quits.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        try
        {
            // An unregistered scene name makes Engine.Builder throw ArgumentException, so the
            // program prints it and exits before reading any input.
            Start(args.Length > 0 ? args[0] : "MainMenu");
        }
        catch (ArgumentException e)
        {
            Console.WriteLine(e.Message);
            return;
        }
        string line;
        // Quitting is tested before reading, so a quit caused by the last command stops the loop
        // without waiting for more input.
        while (!Engine.Quitting && (line = Console.ReadLine()) != null)
        {
            try
            {
                // A missing word ("hold" alone) throws IndexOutOfRangeException, a bad number
                // FormatException, and an unknown key name ArgumentException; each is printed and
                // the next line is read, while any other exception ends the program.
                Run(line);
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
            {
                Console.WriteLine($"cannot read '{line}': {e.Message}");
            }
        }
    }

    /// <summary>
    /// A fresh start: nothing is kept from an earlier game, persistent objects included.
    /// </summary>
    public static void Start(string scene)
    {
        // Reset also sets targetFrameRate to -1, so FrameRate falls back to 60 until a script sets
        // its own rate.
        Engine.Reset();
        Scenes.Register();
        Engine.Load(scene);
    }

    /// <summary>
    /// Example: with targetFrameRate at -1, FrameRate is 60 and each frame advances time by 1/60 s.
    /// </summary>
    static int FrameRate => Application.targetFrameRate > 0 ? Application.targetFrameRate : 60;

    public static void Run(string line)
    {
        // RemoveEmptyEntries drops the empty words made by repeated spaces, so a blank line gives
        // no words and is skipped.
        string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (word.Length == 0 || word[0].StartsWith("#"))
        {
            return;
        }
        switch (word[0])
        {
            case "hold":
                Input.Hold(Key(word[1]));
                break;
            case "release":
                Input.Release(Key(word[1]));
                break;
            case "press":
                // One frame runs between hold and release, so scripts see the key held during
                // exactly one Update.
                Input.Hold(Key(word[1]));
                Frames(1);
                Input.Release(Key(word[1]));
                break;
            case "mouse":
                MoveMouse(Number(word[1]), Number(word[2]));
                break;
            case "wait":
                // Example: "wait 0.5" at 60 fps runs Math.Round(30) = 30 frames; a negative time
                // rounds to a negative count, so no frame runs.
                Frames((int)Math.Round(Number(word[1]) * FrameRate));
                break;
            case "click":
                var button = Find<Button>(word[1]);
                if (button != null)
                {
                    button.onClick.Invoke();
                    // One frame runs after the click so that its effects, such as a pending scene
                    // load, take place before the next command.
                    Frames(1);
                }
                break;
            case "pick":
                var dropdown = Find<TMP_Dropdown>(word[1]);
                if (dropdown != null)
                {
                    dropdown.value = int.Parse(word[2]);
                }
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine($"unknown command '{word[0]}'");
                break;
        }
    }

    /// <summary>
    /// The parse ignores case, so "space" gives KeyCode.Space; Enum.Parse also accepts a numeric
    /// string.
    /// </summary>
    static KeyCode Key(string word) => Enum.Parse<KeyCode>(word, true);

    /// <summary>
    /// The invariant culture makes "0.5" read the same on any machine locale.
    /// </summary>
    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    static void Frames(int count)
    {
        // The loop stops early if a script quits partway through a wait.
        for (int i = 0; i < count && !Engine.Quitting; i++)
        {
            Engine.Frame(1f / FrameRate);
        }
    }

    /// <summary>
    /// Moves the pointer in a straight line, 10 pixels a frame, as a hand would.
    /// </summary>
    static void MoveMouse(float x, float y)
    {
        Vector3 from = Input.mousePosition;
        // Example: moving from (0, 0) to (30, 40) gives a distance of 50, so five frames are run
        // at 10, 20, 30, 40 and 50 pixels, and the last one lands exactly on the target. A zero
        // distance runs no frame and never divides by zero.
        float dx = x - from.x, dy = y - from.y, distance = MathF.Sqrt(dx * dx + dy * dy);
        for (float moved = 0; moved < distance && !Engine.Quitting;)
        {
            moved = Math.Min(moved + 10, distance);
            Input.mousePosition = new Vector3(from.x + dx * moved / distance, from.y + dy * moved / distance);
            Frames(1);
        }
    }

    static T Find<T>(string name) where T : Component
    {
        // Only objects that are active in the hierarchy are searched. The first one in creation
        // order that has a T wins, and a same-named object without a T is skipped.
        var found = Engine.Objects.Where(o => o.name == name).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
        if (found == null)
        {
            Console.WriteLine($"no {typeof(T).Name} named {name} on screen");
        }
        return found;
    }

    /// <summary>
    /// The stand-in for the renderer: each object on screen with its position, sprite and text.
    /// </summary>
    static void Show()
    {
        Console.WriteLine($"scene {SceneManager.GetActiveScene().name}");
        foreach (var shown in Engine.Objects)
        {
            var at = shown.transform.position;
            // Invariant formatting keeps the decimal point a dot, and "0.##" drops trailing zeros,
            // so 1.943 prints as 1.94 and 2.0 prints as 2.
            string line = FormattableString.Invariant($"  {shown.name} ({at.x:0.##}, {at.y:0.##})");
            var sprite = shown.GetComponent<SpriteRenderer>()?.sprite;
            if (sprite != null)
            {
                line += $" sprite {sprite.name}";
            }
            var text = shown.GetComponent<TextMeshProUGUI>()?.text;
            if (text != null)
            {
                // Newlines are replaced so that each object stays on one output line.
                line += $" \"{text.Replace("\n", " ")}\"";
            }
            var dropdown = shown.GetComponent<TMP_Dropdown>();
            if (dropdown != null)
            {
                line += $" value {dropdown.value}";
            }
            Console.WriteLine(line);
        }
    }
}
