// Stands in for the game's server: the console start of GameServer.
// Usage: GameServer [port] [data-file]   (defaults: 8085, server-data.json beside the executable)
using System;
using System.IO;
using System.Threading;

namespace GameServerStub;

public static class Program
{
    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8085;
        string dataFile = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "server-data.json");
        GameServer server = new GameServer(dataFile);
        server.Start(port);
        Console.WriteLine("Game server stand-in listening on " + server.Url + ", data " + Path.GetFullPath(dataFile));
        ManualResetEvent done = new ManualResetEvent(false);
        Console.CancelKeyPress += (sender, e) =>
        {
            e.Cancel = true;
            done.Set();
        };
        done.WaitOne();
        server.Stop();
    }
}
