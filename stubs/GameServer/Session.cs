// Stand-in for the game server and its HTTP API: one client connection and the SmartFox side of
// the protocol (login, rooms, logout, ping, extension commands), in the wire contract's messages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using Sfs2X.Entities.Data;
using Sfs2X.Protocol;

namespace GameServer
{
    public class Session
    {
        private readonly Server server;
        private readonly TcpClient client;
        private readonly NetworkStream stream;
        private readonly object writeLock = new object();

        public Session(Server server, TcpClient client)
        {
            this.server = server;
            this.client = client;
            stream = client.GetStream();
        }

        public int UserId { get; private set; }
        public Player Player { get; private set; }
        public GameRoom Room { get; private set; }    // the game room the user is in, or null

        public void Run()
        {
            try
            {
                ISFSObject msg;
                while ((msg = Wire.Read(stream)) != null)
                {
                    lock (server.Sync)
                    {
                        Handle(msg);
                    }
                }
            }
            catch (Exception)
            {
                // A broken or closed connection ends the session like a disconnect.
            }
            lock (server.Sync)
            {
                Logout();
                server.Sessions.Remove(this);
            }
            Close();
        }

        public void Close()
        {
            client.Close();
        }

        public void Send(ISFSObject msg)
        {
            lock (writeLock)
            {
                try
                {
                    Wire.Write(stream, msg);
                }
                catch (Exception)
                {
                    client.Close();     // the reader then ends the session
                }
            }
        }

        public void SendExt(string cmd, ISFSObject data)
        {
            SFSObject msg = Message("ext");
            msg.PutText("cmd", cmd);
            msg.PutSFSObject("params", data);
            Send(msg);
        }

        internal static SFSObject Message(string action)
        {
            SFSObject msg = new SFSObject();
            msg.PutText("a", action);
            return msg;
        }

        private void Handle(ISFSObject msg)
        {
            switch (msg.GetText("a"))
            {
                case "login":
                    Login(msg.GetText("user"), msg.GetText("pass"), msg.GetSFSObject("params"));
                    break;
                case "logout":
                    if (Player != null)
                    {
                        Logout();
                        Send(Message("logout"));
                    }
                    break;
                case "leave":
                    if (Room != null && msg.GetInt("room") == Room.Id)
                    {
                        LeaveGame();
                    }
                    break;
                case "ext":
                    if (Player != null)
                    {
                        Extension(msg.GetText("cmd"), msg.GetSFSObject("params") ?? new SFSObject());
                    }
                    break;
                case "ping":
                    SFSObject pong = Message("pong");
                    pong.PutLong("t", msg.GetLong("t"));
                    Send(pong);
                    break;
            }
        }

        private void Login(string name, string pass, ISFSObject data)
        {
            Player p = server.Players.FirstOrDefault(x => x.Name == name);
            string version = data != null ? data.GetText("game_version") : null;
            int code = 0;
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(pass))
            {
                code = 200;
            }
            else if (p == null)
            {
                code = 202;
            }
            else if (p.Password != pass)
            {
                code = 201;
            }
            else if (p.Blocked)
            {
                code = 206;
            }
            else if (CompareVersions(version, server.Settings.GameVersion) < 0)
            {
                code = 204;
            }
            else if (p.Session != null || Player != null)
            {
                code = 203;
            }
            if (code != 0)
            {
                SFSObject error = Message("login_error");
                error.PutInt("code", code);
                Send(error);
                return;
            }

            Player = p;
            p.Session = this;
            UserId = server.NextUserId();
            SFSObject ok = Message("login");
            ok.PutInt("id", UserId);
            ok.PutText("name", p.Name);
            ok.PutText("zone", Server.Zone);
            Send(ok);

            SFSObject vars = new SFSObject();
            vars.PutText("name", p.Name);
            vars.PutText("balance", p.Balance.ToString());
            vars.PutText("rooms", string.Join(",", p.Rooms));
            SFSObject uvars = Message("uvars");
            uvars.PutInt("user", UserId);
            uvars.PutSFSObject("vars", vars);
            Send(uvars);

            Join(server.Lobby);
        }

        /// <summary>Leaves the game room and ends the login; the connection stays open.</summary>
        private void Logout()
        {
            if (Player == null)
            {
                return;
            }
            if (Room != null)
            {
                Room.Users.Remove(this);
                Room = null;
            }
            server.Lobby.Users.Remove(this);
            Player.Session = null;
            Player = null;
        }

        private void Join(GameRoom room)
        {
            room.Users.Add(this);
            if (room.IsGame)
            {
                Room = room;
            }
            SFSObject r = new SFSObject();
            r.PutInt("id", room.Id);
            r.PutText("name", room.Name);
            r.PutBool("game", room.IsGame);
            SFSArray users = new SFSArray();
            foreach (Session u in room.Users)
            {
                SFSObject user = new SFSObject();
                user.PutInt("id", u.UserId);
                user.PutText("name", u.Player.Name);
                users.AddSFSObject(user);
            }
            SFSObject join = Message("join");
            join.PutSFSObject("room", r);
            join.PutSFSArray("users", users);
            Send(join);
        }

        /// <summary>The user exits the game room and is back in the lobby, which it never left.</summary>
        private void LeaveGame()
        {
            SFSObject exit = Message("exit");
            exit.PutInt("room", Room.Id);
            exit.PutInt("user", UserId);
            Room.Users.Remove(this);
            Room = null;
            Send(exit);
        }

        private void Extension(string cmd, ISFSObject data)
        {
            switch (cmd)
            {
                case "join_room":
                    string name = data.GetText("room_name");
                    GameRoom room = server.Room(name);
                    if (room == null || !Player.Rooms.Contains(name))
                    {
                        SFSObject error = Message("join_error");
                        error.PutText("message", "Room " + name + " is not available");
                        Send(error);
                        return;
                    }
                    if (Room != null)
                    {
                        LeaveGame();
                    }
                    Join(room);
                    break;
                case "PRINTER_SPAWN_ME":
                    if (Room != null)
                    {
                        Room.SendInit(this);
                    }
                    break;
                case "dummy":
                    break;
                default:
                    server.Tickets.Handle(this, cmd, data);
                    break;
            }
        }

        /// <summary>Compares dotted versions part by part as numbers; a missing part counts as 0.</summary>
        internal static int CompareVersions(string a, string b)
        {
            int[] x = VersionParts(a);
            int[] y = VersionParts(b);
            for (int i = 0; i < Math.Max(x.Length, y.Length); i++)
            {
                int c = (i < x.Length ? x[i] : 0).CompareTo(i < y.Length ? y[i] : 0);
                if (c != 0)
                {
                    return c;
                }
            }
            return 0;
        }

        private static int[] VersionParts(string v)
        {
            List<int> parts = new List<int>();
            foreach (string part in (v ?? "").Split('.'))
            {
                int n;
                int.TryParse(new string(part.TakeWhile(char.IsDigit).ToArray()), out n);
                parts.Add(n);
            }
            return parts.ToArray();
        }
    }
}
