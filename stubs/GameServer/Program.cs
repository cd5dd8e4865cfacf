// Stands in for the game's server: `dotnet run --project stubs/GameServer -- <port> [device id ...]` serves on
// 127.0.0.1 (port 0 or none picks a free one), holding a registered player for each device id given (World), prints
// the base URL and runs until Ctrl-C.
using System;
using System.Linq;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            GameServerHost host = GameServerHost.Start(args.Length > 0 ? int.Parse(args[0]) : 0);
            World.Start(host.State, args.Skip(1).ToList());
            Console.WriteLine(host.BaseUrl);
            host.WaitForShutdown();
        }
    }
}
