using System;
using UnityEngine;

/// <summary>
/// The console start: signs the player in, then runs one command a line from standard input
/// until quit, the end of input or Application.Quit.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        Host.Start(args.Length > 0 ? args[0] : "Player");
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and # comments let a file of commands carry notes.
            if (line == string.Empty || line.StartsWith("#"))
            {
                continue;
            }
            if (line == "quit")
            {
                break;
            }
            Console.WriteLine("# " + line);
            Host.Do(line);
        }
        if (Engine.QuitRequested)
        {
            Console.WriteLine("application quit");
        }
        return 0;
    }
}
