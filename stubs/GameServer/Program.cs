// Stand-in for the game server and its HTTP API: the start of the program and its settings.
// It serves the SmartFox side (the frames of Sfs2X.Protocol.Wire) and the HTTP API that the
// client reaches through http_proxy, until stopped (Ctrl+C or "quit" on standard input).
using System;
using System.Globalization;
using System.Threading;

namespace GameServer
{
    public class Settings
    {
        public string Host = "127.0.0.1";
        public int SfsPort = 9946;      // 0 = any free port (the bound port is written back)
        public int HttpPort = 8088;     // 0 = any free port (the bound port is written back)
        public int RoundSeconds = 60;
        public int Seed = 1;
        public int PowerSpin = 10;      // about one round in N is a power spin (value 2 to 5); 1 = every round, 0 = none
        public string PlayersFile = "players.txt";  // a relative path is taken beside the exe
        public string GameVersion = "1.0";          // lowest game_version that may log in
    }

    public static class Program
    {
        public static int Main(string[] args)
        {
            Settings settings = new Settings();
            for (int i = 0; i < args.Length; i += 2)
            {
                string value = i + 1 < args.Length ? args[i + 1] : null;
                switch (value == null ? "" : args[i])
                {
                    case "--host":
                        settings.Host = value;
                        break;
                    case "--sfs-port":
                        settings.SfsPort = int.Parse(value, CultureInfo.InvariantCulture);
                        break;
                    case "--http-port":
                        settings.HttpPort = int.Parse(value, CultureInfo.InvariantCulture);
                        break;
                    case "--round":
                        settings.RoundSeconds = int.Parse(value, CultureInfo.InvariantCulture);
                        break;
                    case "--seed":
                        settings.Seed = int.Parse(value, CultureInfo.InvariantCulture);
                        break;
                    case "--power-spin":
                        settings.PowerSpin = int.Parse(value, CultureInfo.InvariantCulture);
                        break;
                    case "--players":
                        settings.PlayersFile = value;
                        break;
                    case "--game-version":
                        settings.GameVersion = value;
                        break;
                    default:
                        Console.Error.WriteLine("usage: GameServer.exe [--host H] [--sfs-port N] [--http-port N] [--round S] [--seed N] [--power-spin N] [--players F] [--game-version V]");
                        return 2;
                }
            }

            ManualResetEvent stopped = new ManualResetEvent(false);
            using (Server server = new Server(settings))
            {
                server.Start();
                Console.WriteLine("game server on " + settings.Host + ":" + settings.SfsPort + ", HTTP API on port " + settings.HttpPort + ", rounds of " + settings.RoundSeconds + " s");
                Console.CancelKeyPress += (s, e) =>
                {
                    e.Cancel = true;
                    stopped.Set();
                };
                Thread input = new Thread(() =>
                {
                    // End of input (a run in the background) does not stop the server.
                    string line;
                    while ((line = Console.ReadLine()) != null)
                    {
                        if (line.Trim() == "quit")
                        {
                            stopped.Set();
                            return;
                        }
                    }
                });
                input.IsBackground = true;
                input.Start();
                stopped.WaitOne();
                Console.WriteLine("stopping");
            }
            return 0;
        }
    }
}
