// The start: a console program doing Unity's part and no more. It sets the data paths and the
// server address, registers the scene table, loads the first scene, runs frames and reads the
// player's input as typed lines from standard input (see README.md).
using System;
using System.IO;
using UnityEngine.StandIn;

public static class Program
{
    public static int Main(string[] args)
    {
        string repo = Start.FindRepo();
        string data = Path.Combine(repo, ".data");
        string scene = null;
        for (int i = 0; i < args.Length - 1; i++)
        {
            if (args[i] == "--data")
            {
                data = Path.GetFullPath(args[i + 1]);
            }
            else if (args[i] == "--scene")
            {
                scene = args[i + 1];
            }
        }
        using (var start = new Start(repo, data))
        {
            start.FirstScene = scene ?? start.FirstScene;
            start.Boot();
            string line;
            while (!start.QuitRequested && (line = Console.In.ReadLine()) != null)
            {
                start.Command(line);
            }
            if (!start.QuitRequested)
            {
                // End of input: let what the last line started run on, then stop.
                start.Command("wait 2");
            }
        }
        return 0;
    }
}
