using System;
using System.Linq;

/// <summary>
/// Starts a scene and reads commands from standard input, one per line, printing what happens.
/// Usage: dotnet run --project host -- &lt;Scene&gt; [--seed N]
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        string scene = args.FirstOrDefault(a => !a.StartsWith("--"));
        int seedAt = Array.IndexOf(args, "--seed");
        int? seed = seedAt >= 0 && seedAt + 1 < args.Length ? int.Parse(args[seedAt + 1]) : (int?)null;
        if (scene == null || seed.ToString() == scene)
        {
            Console.WriteLine("usage: Host <Scene> [--seed N]; scenes: " + string.Join(", ", Scenes.Names));
            return 1;
        }
        var host = new Host(scene, seed, Console.WriteLine);
        host.Frames(1);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
            Console.WriteLine("> " + line.Trim());
            try
            {
                string output = host.Run(line);
                if (output != null) Console.Write(output);
            }
            catch (Exception ex) { Console.WriteLine("! " + ex.Message); }
        }
        return 0;
    }
}
