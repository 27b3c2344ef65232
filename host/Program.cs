// Does Unity's part for the game: makes the first scene (the EventSystem and the object carrying
// LoadGame) and hands over to the engine stand-in's frame loop and console.
using System;
using System.IO;
using UnityEngine;
using UnityStub;

public static class Program
{
    public static void Main()
    {
        Run(Directory.GetCurrentDirectory(), Console.In, Console.Out);
    }

    /// <summary>
    /// Saves go to workDir/SaveRes, as LocalDataBase maps the Assets folder.
    /// </summary>
    public static void Run(string workDir, TextReader input, TextWriter output)
    {
        Application.dataPath = workDir.Replace('\\', '/').TrimEnd('/') + "/Assets";
        new GameObject("EventSystem");
        new GameObject("Main").AddComponent<LoadGame>();
        Engine.RunConsole(input, output);
    }
}
