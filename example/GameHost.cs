using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part of the game, as Unity's player does it: loads the game's scripts, fills the scene table,
/// starts the first scene, runs frames and takes typed commands (wait, tap, type, screen, pause, resume, quit).
/// </summary>
public class GameHost
{
    readonly bool paced;

    /// <param name="paced">true paces frames to the wall clock (the game also reads DateTime.Now); tests step them at once.</param>
    public GameHost(bool paced)
    {
        this.paced = paced;
        Engine.Reset();
        Assembly.Load("Game");
        Engine.Scenes["Loading"] = new[] { "Loading" };
        Engine.Scenes["Main"] = new[] { "Managers", "MainScreen" };
        Engine.Run(() => Application.LoadLevel("Loading"));
    }

    public bool Quit { get; private set; }

    /// <summary>Runs one typed command and returns what it prints.</summary>
    public string Command(string line)
    {
        var parts = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0) return string.Empty;
        switch (parts[0])
        {
            case "wait": Wait(double.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture)); return string.Empty;
            case "tap": return parts.Length > 2 && int.TryParse(parts[2], out var n) ? Tap(parts[1], n) : Tap(line.Trim().Substring(4).Trim());
            case "type": return Type(parts[1], parts.Length > 2 ? parts[2] : string.Empty);
            case "screen": return Screen();
            case "pause": Engine.ApplicationPause(true); return string.Empty;
            case "resume": Engine.ApplicationPause(false); return string.Empty;
            case "quit": Engine.ApplicationQuit(); Quit = true; return string.Empty;
            default: return "unknown command: " + parts[0];
        }
    }

    public void Wait(double seconds)
    {
        var clock = Stopwatch.StartNew();
        int frames = (int)Math.Round(seconds / Time.deltaTime);
        for (int i = 1; i <= frames; i++)
        {
            Engine.Frame();
            if (!paced) continue;
            var ahead = TimeSpan.FromSeconds(i * Time.deltaTime) - clock.Elapsed;
            if (ahead > TimeSpan.Zero) Thread.Sleep(ahead);
        }
    }

    /// <summary>Clicks the Nth (1 is the first) active, interactable Button of that name, in the order Screen lists them.</summary>
    public string Tap(string name, int n = 1)
    {
        var button = Find<Button>(name, b => b.interactable).Skip(n - 1).FirstOrDefault();
        if (button == null) return "no button " + name + (n == 1 ? "" : " " + n);
        Engine.Run(() => button.onClick.Invoke());
        return string.Empty;
    }

    public string Type(string name, string text)
    {
        var field = Find<InputField>(name, f => true).FirstOrDefault();
        if (field == null) return "no input field " + name;
        Engine.Run(() => field.text = text);
        return string.Empty;
    }

    System.Collections.Generic.IEnumerable<T> Find<T>(string name, Func<T, bool> usable) where T : Behaviour
    {
        foreach (var t in Shown())
        {
            var c = t.GetComponent<T>();
            if (t.name == name && c != null && c.isActiveAndEnabled && usable(c)) yield return c;
        }
    }

    /// <summary>Active objects in drawing order; an object moved off the screen (as the hidden battle is) is left out.</summary>
    public static System.Collections.Generic.IEnumerable<Transform> Shown() { return Engine.Roots.SelectMany(Walk); }

    static System.Collections.Generic.IEnumerable<Transform> Walk(Transform t)
    {
        if (!t.gameObject.activeInHierarchy || Math.Abs(t.localPosition.x) > UnityEngine.Screen.width) yield break;
        yield return t;
        for (int i = 0; i < t.childCount; i++)
            foreach (var c in Walk(t.GetChild(i))) yield return c;
    }

    static int Depth(Transform t) { return t.parent == null ? 0 : 1 + Depth(t.parent); }

    /// <summary>What would be shown: texts, buttons, images' sprites, input fields and the sound.</summary>
    public string Screen()
    {
        var sb = new StringBuilder();
        foreach (var t in Shown())
        {
            var shown = new StringBuilder();
            var button = t.GetComponent<Button>();
            if (button != null) shown.Append(" [" + t.name + "]" + (button.interactable ? "" : " (off)"));
            var image = t.GetComponent<Image>();
            if (image != null && image.sprite != null)
                shown.Append(" <" + image.sprite.name + (image.color == Color.black ? ", black" : "") + ">");
            var text = t.GetComponent<Text>();
            if (text != null && text.text.Length > 0) shown.Append(" \"" + text.text.Replace("\n", "\\n") + "\"");
            var input = t.GetComponent<InputField>();
            if (input != null) shown.Append(" input \"" + input.text + "\"");
            var audio = t.GetComponent<AudioSource>();
            if (audio != null && audio.clip != null)
                shown.Append(" sound " + audio.clip.name + (audio.isPlaying ? " playing" : " stopped") + (audio.mute ? " muted" : ""));
            if (shown.Length == 0) continue;
            sb.Append(new string(' ', 2 * Depth(t))).Append(t.name).Append(':').Append(shown).Append('\n');
        }
        return sb.ToString();
    }
}
