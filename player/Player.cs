// The player: does the engine's part. It loads level 0, turns each line of standard input into the
// input it stands for, runs frames and prints the screen as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public class Player
{
    /// <summary>Simulated time a command runs: enough for the 1 s game-over delay and the animations.</summary>
    public const float Settle = 2f;
    /// <summary>
    /// Indexed by Engine.level, so a render before any level is loaded (level -1) would throw;
    /// Start loads level 0 first.
    /// </summary>
    private static readonly string[] levelNames = { "menu", "game", "guide" };
    public static readonly Vector3 middle = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
    /// <summary>
    /// Each swipe presses at the middle of the screen and releases 100 units away along one axis.
    /// For example, "left" releases at middle plus (-100, 0, 0).
    /// </summary>
    public static readonly Dictionary<string, Vector3> swipes = new Dictionary<string, Vector3>
    {
        { "up", new Vector3(0, 100, 0) }, { "down", new Vector3(0, -100, 0) },
        { "left", new Vector3(-100, 0, 0) }, { "right", new Vector3(100, 0, 0) },
    };

    public static void Main()
    {
        Player player = new Player();
        Console.Write(player.Start());
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
            Console.Write(player.Run(line));
    }

    public Player()
    {
        // Reset comes first because it empties the scene and clears level, quit and prefs.
        // Register then fills in the level builders that LoadLevel calls.
        Engine.Reset();
        Scenes.Register();
    }

    public string Start()
    {
        Engine.LoadLevel(0);
        // The menu's scripts run for Settle seconds before the first screen is drawn.
        return Run("wait " + Settle.ToString(CultureInfo.InvariantCulture));
    }

    /// <summary>Runs one command; an unknown command or name says so and changes nothing.</summary>
    public string Run(string line)
    {
        // The line splits into at most two parts, the command and the rest, so "click NEW GAME"
        // gives the argument "NEW GAME".
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length > 0 ? words[0] : "";
        string argument = words.Length > 1 ? words[1].Trim() : "";
        // Every command except wait runs Settle seconds after its input; wait replaces this with
        // its own count.
        float seconds = Settle;
        switch (command)
        {
            case "swipe":
                if (!swipes.TryGetValue(argument, out Vector3 offset)) return "unknown direction: " + argument + "\n";
                Engine.Press(middle);
                Engine.Release(middle + offset);
                break;
            case "tap":
                // Matches names case-insensitively among active objects only; when names repeat,
                // the first in scene order is tapped.
                GameObject target = Engine.objects.FirstOrDefault(o => o.activeInHierarchy && string.Equals(o.name, argument, StringComparison.OrdinalIgnoreCase));
                if (target == null) return "no object named " + argument + "\n";
                Engine.Press(target.transform.position);
                Engine.Release(target.transform.position);
                break;
            case "click":
                // Buttons are the IMGUI lines that start with "[" once trimmed. The brackets are
                // cut off and the caption is passed as drawn, so "click new game" matching "[NEW
                // GAME]" clicks "NEW GAME".
                string caption = Engine.gui.Select(g => g.Trim()).Where(g => g.StartsWith("[")).Select(g => g.Trim('[', ']'))
                    .FirstOrDefault(c => string.Equals(c, argument, StringComparison.OrdinalIgnoreCase));
                if (caption == null) return "no button " + argument + "\n";
                Engine.Click(caption);
                break;
            case "key":
                if (!string.Equals(argument, "escape", StringComparison.OrdinalIgnoreCase)) return "unknown key: " + argument + "\n";
                Engine.Key(KeyCode.Escape);
                break;
            case "wait":
                // The invariant culture means "0.5" parses whatever the system locale is. Negative
                // or non-numeric values are refused before any frame runs.
                if (!float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0)
                    return "wait takes a number of seconds: " + argument + "\n";
                break;
            case "quit":
                Engine.quit = true;
                return "";
            default:
                return "unknown command: " + line + "\n";
        }
        // Runs ceil(seconds × 60) frames: "wait 2" runs 120, "wait 0.01" runs one, and "wait 0"
        // runs none but still renders.
        for (int frame = 0; frame < seconds * 60 && !Engine.quit; frame++)
            Engine.Frame();
        return Render();
    }

    /// <summary>What is drawn, top first and left to right (nearest drawing where they overlap), then the
    /// IMGUI drawn in the last frame, then what happened since the last command.</summary>
    public static string Render()
    {
        StringBuilder screen = new StringBuilder("== " + levelNames[Engine.level] + " ==\n");
        // Keyed by x and y rounded to hundredths, holding the z and text of the nearest drawing
        // seen at that spot.
        Dictionary<(double, double), (float z, string text)> drawn = new Dictionary<(double, double), (float, string)>();
        foreach (GameObject go in Engine.objects.Where(o => o.activeInHierarchy))
        {
            string text = Drawing(go);
            Vector3 p = go.transform.position;
            var cell = (Math.Round(p.x, 2), Math.Round(p.y, 2));
            // Lower z is nearer; on equal z the first object in scene order stays.
            if (text != null && (!drawn.TryGetValue(cell, out var nearest) || p.z < nearest.z))
                drawn[cell] = (p.z, text);
        }
        // Rows bucket y to the nearest quarter unit, so y 4.2 lands in 4.25 while 3.5 forms its
        // own row. Rows print top first and cells left to right, each padded to eight characters.
        foreach (var row in drawn.GroupBy(d => Math.Round(d.Key.Item2 * 4) / 4).OrderByDescending(r => r.Key))
            screen.AppendLine(string.Join(" ", row.OrderBy(d => d.Key.Item1).Select(d => d.Value.text.PadRight(8))).TrimEnd());
        foreach (string control in Engine.gui)
            screen.AppendLine(control);
        foreach (string e in Engine.events)
            screen.AppendLine("> " + e.TrimEnd().Replace("\n", "\n  "));
        // Cleared after printing, so each event is printed once.
        Engine.events.Clear();
        return screen.ToString();
    }

    /// <summary>A TextMesh's text, a sprite's name, or a coloured renderer's colour as #RRGGBB.</summary>
    private static string Drawing(GameObject go)
    {
        // An empty TextMesh falls through to the checks below. A SpriteRenderer without a sprite
        // is still a Renderer, so its material colour can show.
        TextMesh mesh = go.GetComponent<TextMesh>();
        if (mesh != null && !string.IsNullOrEmpty(mesh.text)) return mesh.text;
        SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
        if (sprite != null && sprite.sprite != null) return sprite.sprite.name;
        if (go.renderer == null || go.renderer.material.colors.Count == 0) return null;
        Color c = go.renderer.material.colors.Values.First();
        // Alpha is dropped and each channel rounds half to even: (1, 0.5, 0) gives 255, 128, 0,
        // i.e. "#FF8000".
        return "#" + string.Concat(new[] { c.r, c.g, c.b }.Select(v => ((int)Math.Round(v * 255)).ToString("X2")));
    }
}
