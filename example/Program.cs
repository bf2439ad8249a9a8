// The example host's start: starts the replacement servers, builds the scene and runs the commands read from
// standard input, one a line, until the input ends or the game quits.
using System;
using Stubs;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        ReplacementServer server = ReplacementServer.Start();
        server.UseAsWebProxy();
        Console.WriteLine("data folder: " + Application.persistentDataPath);
        var host = new Host(new SceneBuilder().Build(server.Url + "lottery"));
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            try
            {
                host.Execute(line);
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                Console.WriteLine("bad command: " + line);
            }
        }
        server.Stop();
    }
}
