// The host program: plays the Unity player for the game's scripts. It registers the scene and
// prefab tables, loads the first scene and runs the frames; between frames it runs the commands it
// reads from standard input, or from the file named on the command line (see Commands).
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static int Main(string[] args)
    {
        Scenes.Register();
        SceneManager.LoadScene(Scenes.First);
        var lines = new BlockingCollection<string>();
        TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        new Thread(() =>
        {
            string line;
            while ((line = input.ReadLine()) != null) lines.Add(line);
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();
        while (!Engine.QuitRequested)
        {
            Engine.RunFrame();
            Engine.Pace();
            if (lines.TryTake(out string line))
            {
                Console.WriteLine("> " + line);
                if (!Commands.Run(line)) break;
            }
            else if (lines.IsCompleted) break;
        }
        return 0;
    }
}
