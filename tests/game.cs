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
        Echo.SendMessagebox.Clear();
        Echo.ReceiveMessagebox.Clear();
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

    /// <summary>From the title into the stage at that column, with the robot pasted into textLoadField (the robot row's column 1).</summary>
    public static void stage(int column, params string[] robot)
    {
        start();
        run("press Space", "frames 30");
        for (int i = 0; i < column; i++) run("press D", "frames 20");
        run("press W", "frames 30", "press D", "frames 20",
            "type textLoadField :robot\\n" + string.Join("\\n", robot) + "\\n:program\\n" + startline, "frames 40");
    }

    /// <summary>Places the chosen part on the face the player looks at.</summary>
    public static void place() => run("press Mouse1", "frames 2");

    /// <summary>One ":robot" line of save's text.</summary>
    public static string part(string type, float x, float y, float z, Quaternion r, string data = "") =>
        "{\"blocktype\":\"" + type + "\",\"position\":{\"x\":" + x + ",\"y\":" + y + ",\"z\":" + z + "},\"angle\":{\"x\":" + r.x +
        ",\"y\":" + r.y + ",\"z\":" + r.z + ",\"w\":" + r.w + "},\"blockdata\":\"" + data + "\"}";

    /// <summary>A stage with no mission, its robot and start block loaded by save as entering a stage does.</summary>
    public static void enter(params string[] robot) => load(robot, new string[0]);

    public static void load(string[] robot, string[] program)
    {
        start("fps");
        find<save>("EventSystem").allload(":robot\n" + string.Join("\n", robot) + "\n:program\n" + startline + "\n" + string.Join("\n", program));
        run("frames 2");
    }

    /// <summary>One ":program" line of save's text, from a spec "type|input|input..".</summary>
    public static string line(string spec, float x, float z)
    {
        string[] words = spec.Split('|');
        return "{\"blocktype\":\"" + words[0] + "\",\"position\":{\"x\":" + x + ",\"y\":1,\"z\":" + z + "},\"name\":\"" + words[0] +
            "\",\"inputs\":[\"" + string.Join("\",\"", words, 1, words.Length - 1) + "\"]}";
    }

    /// <summary>The start block's line, where a new robot's text has it.</summary>
    public static string startline => line("start", -3, 47);

    /// <summary>The lines of a chain after the start block, each block at the slot its previous block's connectpos gives.</summary>
    public static string[] chain(params string[] specs)
    {
        var lines = new string[specs.Length];
        Vector3 at = new Vector3(-2, 1, 47);
        for (int i = 0; i < specs.Length; i++)
        {
            string type = specs[i].Split('|')[0];
            lines[i] = line(specs[i], at.x, at.z);
            at += type == "loop" || type == "while" || type == "if" || type == "case" ? new Vector3(1, 0, 1) : type == "end" ? new Vector3(1, 0, -1) : type == "swich" ? new Vector3(2, 0, 0) : new Vector3(1, 0, 0);
        }
        return lines;
    }

    /// <summary>A stage with that chain loaded after its start block.</summary>
    public static void program(params string[] specs) => load(new string[0], chain(specs));

    /// <summary>The program blocks of that name, in the order they were made.</summary>
    public static GameObject[] blocks(string name) => System.Array.FindAll(GameObject.FindGameObjectsWithTag("programblock"), g => g.name == name);

    /// <summary>Escape, then the pause menu's start (or stop) button.</summary>
    public static void startbutton() => run("press Escape", "frames 2", "click startbutton", "frames 1");

    public static string log() => File.ReadAllText(Path.Combine(folder, "Player.log"));
}
