// Stand-in for the game server and its HTTP API: the server itself (listeners, rooms, the round
// clock) and the players read from the data file beside it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Sfs2X.Entities.Data;

namespace GameServer
{
    public class Player
    {
        public string Name;
        public string Password;
        public long Balance;
        public List<string> Rooms = new List<string>();
        public bool Blocked;
        public bool AutoClaim;
        public Session Session;     // the logged-in connection, or null

        /// <summary>One player a line: name password balance rooms(comma-separated) [blocked]; '#' starts a comment.</summary>
        public static List<Player> Load(string path)
        {
            List<Player> players = new List<Player>();
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Split('#')[0].Trim();
                if (line.Length == 0)
                {
                    continue;
                }
                string[] f = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                Player p = new Player();
                p.Name = f[0];
                p.Password = f[1];
                p.Balance = long.Parse(f[2], CultureInfo.InvariantCulture);
                p.Rooms.AddRange(f[3].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                p.Blocked = f.Length > 4 && f[4] == "blocked";
                players.Add(p);
            }
            return players;
        }
    }

    public class Server : IDisposable
    {
        public const string Zone = "LuckyCasinoPHP";
        public static readonly string[] GameRooms = { "TC1", "STW1", "DC1", "JJ1", "SC1", "FC1", "RT1" };

        internal readonly object Sync = new object();    // guards all game state
        internal readonly List<Player> Players;
        internal readonly List<Session> Sessions = new List<Session>();
        internal readonly List<GameRoom> Rooms = new List<GameRoom>();
        internal readonly GameRoom Lobby;
        internal readonly Tickets Tickets;

        private TcpListener sfsListener;
        private HttpApi http;
        private Thread clock;
        private volatile bool running;
        private int lastUserId;
        private long lastGameId = 100000;

        public Server(Settings s)
        {
            Settings = s;
            string file = s.PlayersFile;
            if (!Path.IsPathRooted(file))
            {
                file = Path.Combine(Path.GetDirectoryName(typeof(Server).Assembly.Location), file);
            }
            Players = Player.Load(file);
            Tickets = new Tickets();
            Lobby = new GameRoom(this, "Lobby", 1, false, 0);
            for (int i = 0; i < GameRooms.Length; i++)
            {
                Rooms.Add(new GameRoom(this, GameRooms[i], i + 2, true, s.Seed + i));
            }
        }

        public Settings Settings { get; private set; }

        public GameRoom Room(string name)
        {
            return Rooms.FirstOrDefault(r => r.Name == name);
        }

        public void Start()
        {
            IPAddress address = IPAddress.Parse(Settings.Host);
            sfsListener = new TcpListener(address, Settings.SfsPort);
            sfsListener.Start();
            Settings.SfsPort = ((IPEndPoint)sfsListener.LocalEndpoint).Port;
            http = new HttpApi(this, address, Settings.HttpPort);
            Settings.HttpPort = http.Port;
            running = true;
            lock (Sync)
            {
                foreach (GameRoom room in Rooms)
                {
                    room.StartRound(DateTime.UtcNow);
                }
            }
            Background(() => AcceptEach(sfsListener, Accept), "sfs accept");
            http.Start();
            clock = Background(ClockLoop, "round clock");
        }

        /// <summary>Sends "stop" to the players in game rooms unless it goes down as a killed server does, then closes every connection.</summary>
        public void Stop(bool killed = false)
        {
            if (!running)
            {
                return;
            }
            running = false;
            sfsListener.Stop();
            http.Stop();
            List<Session> sessions;
            lock (Sync)
            {
                foreach (GameRoom room in Rooms)
                {
                    foreach (Session user in room.Users)
                    {
                        if (!killed)
                        {
                            user.SendExt("stop", new SFSObject());
                        }
                    }
                }
                sessions = Sessions.ToList();
            }
            foreach (Session session in sessions)
            {
                session.Close();
            }
            clock.Join();
        }

        public void Dispose()
        {
            Stop();
        }

        internal int NextUserId()
        {
            return ++lastUserId;
        }

        internal long NextGameId()
        {
            return ++lastGameId;
        }

        internal static Thread Background(ThreadStart body, string name)
        {
            Thread t = new Thread(body);
            t.IsBackground = true;
            t.Name = name;
            t.Start();
            return t;
        }

        // Hands each connection on until the listener is stopped.
        internal static void AcceptEach(TcpListener listener, Action<TcpClient> serve)
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;     // the listener was stopped
                }
                serve(client);
            }
        }

        private void Accept(TcpClient client)
        {
            Session session = new Session(this, client);
            lock (Sync)
            {
                Sessions.Add(session);
            }
            Background(session.Run, "sfs session");
        }

        // Every game room runs its rounds on the real clock.
        private void ClockLoop()
        {
            while (running)
            {
                lock (Sync)
                {
                    foreach (GameRoom room in Rooms)
                    {
                        room.Tick(DateTime.UtcNow);
                    }
                }
                Thread.Sleep(50);
            }
        }
    }
}
