// Stand-in for the game's HTTP server: `dotnet run --project stubs/GameServer -- --port 3000`.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = 3000;
            int i = Array.IndexOf(args, "--port");
            if (i >= 0 && i + 1 < args.Length) port = int.Parse(args[i + 1]);
            var server = new Server(port);
            server.Start();
            Console.WriteLine("Game server stand-in on " + server.Url);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
