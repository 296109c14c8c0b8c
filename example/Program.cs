// Starts the game as the engine would and reads commands, one a line, from standard input.
using System;
using System.Collections.Concurrent;
using System.Threading;

/// <summary>
/// Takes the save folder from CATS_SAVE_DIR, overridden by a "--save &lt;dir&gt;" argument. A
/// background thread queues standard-input lines while the main loop runs a frame whenever no
/// command is waiting. Queued commands go to Host.Run, and non-empty output is printed. The loop
/// ends on "quit" or end of input, and Quit runs after either.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        string save = Environment.GetEnvironmentVariable("CATS_SAVE_DIR");
        // The bound i + 1 < args.Length ignores a trailing "--save" with no value; a later
        // "--save" wins.
        for (int i = 0; i + 1 < args.Length; i++)
            if (args[i] == "--save")
                save = args[i + 1];
        var commands = new BlockingCollection<string>();
        // Reading on another thread keeps frames running while ReadLine blocks; IsBackground stops
        // the thread from keeping the process alive.
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
                commands.Add(line);
            // Once adding is complete, IsCompleted turns true only after the queue drains, so
            // lines already read still run.
            commands.CompleteAdding();
        }) { IsBackground = true }.Start();

        var host = new Host(save);
        Console.WriteLine("ready: save folder " + UnityEngine.Application.persistentDataPath);
        while (!commands.IsCompleted)
        {
            if (!commands.TryTake(out string line))
            {
                host.Frame();
                continue;
            }
            // "quit" is caught here so the loop breaks; surrounding spaces are ignored.
            if (line.Trim() == "quit")
                break;
            string output = host.Run(line);
            if (output.Length > 0)
                Console.WriteLine(output);
        }
        host.Quit();
    }
}
