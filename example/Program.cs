using System;
using UnityEngine;

/// <summary>Starts the game on the title and reads the typed commands from standard input until it ends.</summary>
public static class Program
{
    public static void Main()
    {
        scenes.register();
        Engine.LoadScene("title");
        string line;
        while ((line = Console.ReadLine()) != null) host.run(line, Console.Out);
    }
}
