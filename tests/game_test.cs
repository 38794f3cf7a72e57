// What every test starts from: a fresh world on its own prefs file, with the host's output
// captured. Tests that use the engine stand-in run one at a time.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class game_test : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly StringWriter output = new StringWriter();
    readonly string prefs = Path.GetTempFileName();

    protected game_test()
    {
        Console.SetOut(output);
        UnityEngine.Random.InitState(1);
        ingame.is_mission = false;
        ingame.cur_stage = ingame.cur_mission = ingame.player_ship_id = 0;
        loading.showad = false;
        lduniad.ad_info_cache = null;
        lduniad.showed_ad_id = null;
        lduniad.last_show_time = 0;
        lduniad.not_first_launch = false;
    }

    /// <summary>Starts the host at logo on prefs of "key type value" lines (without any, on the
    /// prefs saved so far), then loads the scene and runs its first frame.</summary>
    protected void start(string scene, params string[] prefs_lines)
    {
        if (prefs_lines.Length > 0) File.WriteAllLines(prefs, prefs_lines);
        game_host.start(prefs);
        if (scene != "logo") PlayerLoop.Load(scene);
        PlayerLoop.RunFrame();
    }

    protected static void run(params string[] commands)
    {
        foreach (var command in commands) game_host.command(command);
    }

    protected string text => output.ToString();

    protected static GameObject obj(string name) => PlayerLoop.SceneObjects.First(o => o.name == name);

    protected static T find<T>() where T : Component => UnityEngine.Object.FindObjectOfType<T>();

    protected static string label(string name) => obj(name).GetComponent<UILabel>().text;

    public virtual void Dispose()
    {
        Console.SetOut(console);
        File.Delete(prefs);
    }
}
