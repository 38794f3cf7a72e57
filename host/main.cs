// The start: does for this game what Unity's player does. It loads scene logo, then reads
// commands from standard input, one a line, until its end or until the game quits:
//   wait S            run S seconds of game time
//   click NAME        click the active object NAME, as NGUI does (it is sent OnClick)
//   key K             key K is down for the next frame
//   axis NAME VALUE   hold an input axis (NAME may hold a space, as in Mouse X)
//   touch X Y PHASE   one touch for the next frame
//   mouseup X Y       the left mouse button comes up at that screen point
//   platform NAME     Application.platform
//   show [TEXT]       the active objects whose path holds TEXT: path, position, text or sprite
//   prefs             the saved prefs
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class game_host
{
    public static void Main()
    {
        start(Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt");
        string line;
        while (!PlayerLoop.QuitRequested && (line = Console.ReadLine()) != null) command(line);
    }

    /// <summary>A new world on the given prefs file, at scene logo.</summary>
    public static void start(string prefs)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        PlayerPrefs.Open(prefs);
        PlayerLoop.Reset();
        PlayerLoop.LevelBuilder = game_scenes.build;
        PlayerLoop.Load("logo");
    }

    public static void command(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        string rest = string.Join(" ", words.Skip(1));
        try
        {
            switch (words[0])
            {
                case "wait": wait(float.Parse(rest)); break;
                case "click": click(rest); break;
                case "key": Input.KeysDown.Add(rest); break;
                case "axis": Input.Axes[string.Join(" ", words.Skip(1).SkipLast(1))] = float.Parse(words.Last()); break;
                case "touch":
                    Input.Touches.Add(new Touch
                    {
                        position = new Vector2(float.Parse(words[1]), float.Parse(words[2])), phase = Enum.Parse<TouchPhase>(words[3], true)
                    });
                    break;
                case "mouseup":
                    Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
                    Input.MouseUp = true;
                    break;
                case "platform": Application.platform = Enum.Parse<RuntimePlatform>(rest, true); break;
                case "show": show(rest); break;
                case "prefs": foreach (var pref in PlayerPrefs.Lines) Console.WriteLine(pref); break;
                default: Console.WriteLine("unknown command " + words[0]); break;
            }
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
        {
            Console.WriteLine($"cannot read \"{line}\": {e.Message}");
        }
    }

    public static void wait(float seconds)
    {
        for (int i = (int)Math.Round(seconds * 30); i > 0 && !PlayerLoop.QuitRequested; i--) PlayerLoop.RunFrame();
    }

    /// <summary>NGUI sends a click to an active object, and to none while its camera is off.</summary>
    public static void click(string name)
    {
        var target = PlayerLoop.SceneObjects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        var ui = UnityEngine.Object.FindObjectOfType<UICamera>();
        if (!target) Console.WriteLine("no active object " + name);
        else if (ui && !ui.enabled) Console.WriteLine("the screen takes no click now");
        else target.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
    }

    static void show(string text)
    {
        IEnumerable<GameObject> tree(GameObject o) => new[] { o }.Concat(o.transform.Cast<Transform>().SelectMany(c => tree(c.gameObject)));
        foreach (var o in PlayerLoop.SceneObjects.Where(o => o.transform.parent == null).SelectMany(tree)
            .Where(o => o.activeInHierarchy && o.transform.path.Contains(text)))
        {
            var label = o.GetComponent<UILabel>();
            var sprite = o.GetComponent<UISprite>();
            Console.WriteLine($"{o.transform.path} {o.transform.position}{(label ? " " + label.text : sprite ? " " + sprite.spriteName : "")}");
        }
    }
}
