// The host's typed commands: the frame loop's input and a look at the screen (see README).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Commands
{
    /// <summary>
    /// Invariant culture makes "0.5" parse the same on any locale; text that is not a number throws
    /// FormatException.
    /// </summary>
    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>Runs one command line; what it has to say goes to output.</summary>
    public static void Execute(string line, TextWriter output)
    {
        // Empty entries are dropped, so extra spaces between words are harmless.
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines starting with # do nothing.
        if (w.Length == 0 || w[0].StartsWith("#")) return;
        switch (w[0])
        {
            case "wait": Engine.RunSeconds(F(w[1])); break;
            // Each input command queues its event and steps one frame so the scripts see it. The
            // finger index defaults to 0, and a missing coordinate throws
            // IndexOutOfRangeException.
            case "down": Input.QueueDown(F(w[1]), F(w[2]), w.Length > 3 ? int.Parse(w[3]) : 0); Engine.Step(); break;
            case "move": Input.QueueMove(F(w[1]), F(w[2])); Engine.Step(); break;
            case "up": Input.QueueUp(w.Length > 1 ? int.Parse(w[1]) : 0); Engine.Step(); break;
            // The key name is matched without regard to case, so "key space" gives KeyCode.Space.
            case "key": Input.QueueKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true)); Engine.Step(); break;
            case "click":
                // GameObject.Find sees only active objects, so a button on a hidden panel is
                // reported as not found.
                var button = GameObject.Find(w[1])?.GetComponent<Button>();
                if (button == null) output.WriteLine("no active button " + w[1]);
                else { button.onClick.Invoke(); Engine.Step(); }
                break;
            case "send":
                var target = GameObject.Find(w[1]);
                if (target == null) { output.WriteLine("no active object " + w[1]); break; }
                // At most one argument is passed on, converted by Arg.
                target.SendMessage(w[2], w.Length > 3 ? Arg(w[3]) : null);
                Engine.Step();
                break;
            case "show": Show(output); break;
            default: output.WriteLine("unknown command: " + w[0]); break;
        }
    }

    /// <summary>
    /// Tried in the order bool, int, float, then string: "true" gives a bool, "3" an int, "2.5" a
    /// float and "abc" a string.
    /// </summary>
    static object Arg(string s) =>
        bool.TryParse(s, out bool b) ? b : int.TryParse(s, out int i) ? i : float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? (object)f : s;

    /// <summary>
    /// Walks up to the root, giving for example Canvas/MainPanel/startBtn.
    /// </summary>
    static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

    /// <summary>The screen: the scene, the active panels, texts and buttons, and the hero.</summary>
    public static void Show(TextWriter output)
    {
        output.WriteLine("scene: " + Engine.CurrentScene + "  time: " + Time.time.ToString("F1") + "  timeScale: " + Time.timeScale);
        var canvas = GameObject.Find("Canvas");
        // Only Canvas's direct children count as panels; each is listed with its active direct
        // children.
        if (canvas != null)
            foreach (Transform panel in canvas.transform)
                if (panel.gameObject.activeSelf)
                    output.WriteLine("panel " + panel.name + ": " + string.Join(" ", panel.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name)));
        foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.text != ""))
            output.WriteLine("  " + PathOf(text.transform) + " = " + text.text);
        output.WriteLine("buttons: " + string.Join(" ", UnityEngine.Object.FindObjectsOfType<Button>().Select(b => PathOf(b.transform))));
        foreach (var r in UnityEngine.Object.FindObjectsOfType<MeshRenderer>())
            output.WriteLine("  " + r.name + " at " + r.transform.position + " layer " + r.gameObject.layer + " colour " + r.sharedMaterial.color);
        var traps = UnityEngine.Object.FindObjectsOfType<XR_XianJingCol>();
        if (traps.Length > 0) output.WriteLine("traps: " + string.Join(" ", traps.Select(t => t.name + (t.isAttack ? " firing" : " ready"))));
        var game = UnityEngine.Object.FindObjectOfType<XR_GameCol>();
        // Unity's bool test on Player is false for a destroyed hero as well as for null.
        if (game != null && game.Player)
            output.WriteLine("hero: " + game.Player.name + " at " + game.Player.transform.position + "  playing: " + game.isPlaying
                + "  enemies: " + string.Join(" ", game.enemys1.Concat(game.enemys2).Concat(game.enemys3).Select(e => e.transform.position)));
    }
}
