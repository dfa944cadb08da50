using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example's scenes in a data folder of the test's own and types the host's commands.</summary>
public static class game
{
    public static string folder;

    public static void start(string scene = "title")
    {
        folder = Path.Combine(Path.GetTempPath(), "robotgame-tests", Guid.NewGuid().ToString());
        Directory.CreateDirectory(folder);
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", folder);
        Engine.Reset();
        variables.variable.Clear();
        scenes.register();
        Engine.LoadScene("title");
        if (scene == "title") return;
        // the title stores the default settings before any stage
        Engine.Step();
        Engine.LoadScene(scene);
    }

    /// <summary>Runs the commands and returns what they print.</summary>
    public static string run(params string[] lines)
    {
        var output = new StringWriter();
        foreach (string line in lines) host.run(line, output);
        return output.ToString();
    }

    public static string show() => run("show");

    public static T find<T>(string name) where T : Component => host.find(name).GetComponent<T>();

    /// <summary>From the title into the tutorial, where the player builds on its fixedcube.</summary>
    public static void tutorial()
    {
        start();
        run("press Space", "frames 30", "press W", "frames 60");
    }

    /// <summary>Places the chosen part on the face the player looks at.</summary>
    public static void place() => run("press Mouse1", "frames 2");

    /// <summary>One ":robot" line of save's text.</summary>
    public static string part(string type, float x, float y, float z, Quaternion r, string data = "") =>
        "{\"blocktype\":\"" + type + "\",\"position\":{\"x\":" + x + ",\"y\":" + y + ",\"z\":" + z + "},\"angle\":{\"x\":" + r.x +
        ",\"y\":" + r.y + ",\"z\":" + r.z + ",\"w\":" + r.w + "},\"blockdata\":\"" + data + "\"}";

    /// <summary>A stage with no mission, its robot loaded by save as entering a stage does.</summary>
    public static void enter(params string[] robot)
    {
        start("fps");
        find<save>("EventSystem").allload(":robot\n" + string.Join("\n", robot) + "\n:program\n");
        run("frames 2");
    }

    /// <summary>Escape, then the pause menu's start (or stop) button.</summary>
    public static void startbutton() => run("press Escape", "frames 2", "click startbutton", "frames 1");

    public static string log() => File.ReadAllText(Path.Combine(folder, "Player.log"));
}
