// Stand-in for the SmartFox client library: the client (Sfs2X.SmartFox), its events
// (Sfs2X.Core), its settings and error texts (Sfs2X.Util) and its log (Sfs2X.Logging). It talks
// to the game server stand-in (stubs/GameServer) over one TCP socket with the frames of
// Sfs2X.Protocol.Wire. Left out: BlueBox/HTTP tunnelling, UDP, encryption, reconnection, room
// and buddy lists, and every request and event that src/ does not use.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Sockets;
using System.Threading;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Logging;
using Sfs2X.Protocol;
using Sfs2X.Requests;
using Sfs2X.Util;

namespace Sfs2X
{
    public class SmartFox
    {
        private static readonly Stopwatch Clock = Stopwatch.StartNew();

        private readonly Dictionary<string, List<EventListenerDelegate>> listeners = new Dictionary<string, List<EventListenerDelegate>>();
        private readonly Queue<Action> queue = new Queue<Action>();
        private readonly object writeLock = new object();
        private readonly List<Room> joinedRooms = new List<Room>();

        private TcpClient socket;
        private NetworkStream stream;
        private Timer lagTimer;
        private volatile bool connected;
        private volatile bool connecting;
        private volatile bool manualDisconnect;

        public SmartFox()
        {
            ThreadSafeMode = true;
            UserManager = new UserManager();
        }

        /// <summary>When true, events wait in a queue until ProcessEvents; else they run on the socket's thread.</summary>
        public bool ThreadSafeMode { get; set; }

        public bool IsConnected
        {
            get { return connected; }
        }

        public bool IsConnecting
        {
            get { return connecting; }
        }

        /// <summary>
        /// Always false in this stub, which has no UDP; in the SmartFox client it becomes true once
        /// InitUDP has succeeded.
        /// </summary>
        public bool UdpInited
        {
            get { return false; }
        }

        internal ConfigData Config { get; private set; }
        public string CurrentZone { get; private set; }
        public Room LastJoinedRoom { get; private set; }
        public User MySelf { get; private set; }
        public UserManager UserManager { get; private set; }

        public void AddEventListener(string eventType, EventListenerDelegate listener)
        {
            lock (listeners)
            {
                List<EventListenerDelegate> list;
                if (!listeners.TryGetValue(eventType, out list))
                {
                    list = new List<EventListenerDelegate>();
                    listeners[eventType] = list;
                }
                list.Add(listener);
            }
        }

        public void RemoveAllEventListeners()
        {
            lock (listeners)
            {
                listeners.Clear();
            }
        }

        /// <summary>Connects in the background; CONNECTION tells whether it worked.</summary>
        public void Connect(ConfigData cfg)
        {
            if (connected || connecting)
            {
                return;
            }
            Config = cfg;
            connecting = true;
            manualDisconnect = false;
            Thread reader = new Thread(() => Run(cfg.Host, cfg.Port));
            reader.IsBackground = true;
            reader.Name = "Sfs2X reader";
            reader.Start();
        }

        public void Disconnect()
        {
            manualDisconnect = true;
            EnableLagMonitor(false, 0);
            TcpClient s = socket;
            if (s != null)
            {
                s.Close();
            }
        }

        public void Send(BaseRequest request)
        {
            ISFSObject msg = request.Message(this);
            NetworkStream s = stream;
            if (!connected || s == null)
            {
                Logger.Log(Config, "not connected, dropped: " + msg.GetText("a"));
                return;
            }
            try
            {
                lock (writeLock)
                {
                    Wire.Write(s, msg);
                }
                Logger.Log(Config, "sent " + msg.GetText("a"));
            }
            catch (Exception e)
            {
                // The reader sees the closed socket and raises CONNECTION_LOST.
                Logger.Log(Config, "send failed: " + e.Message);
                socket.Close();
            }
        }

        /// <summary>Sends a ping every interval seconds; each pong raises PING_PONG with the round trip in ms.</summary>
        public void EnableLagMonitor(bool enabled, int interval)
        {
            Timer old = Interlocked.Exchange(ref lagTimer, null);
            if (old != null)
            {
                old.Dispose();
            }
            if (enabled)
            {
                Timer timer = new Timer(_ => SendPing(), null, interval * 1000, interval * 1000);
                old = Interlocked.Exchange(ref lagTimer, timer);
                if (old != null)
                {
                    old.Dispose();
                }
            }
        }

        /// <summary>Runs the queued events on the calling thread.</summary>
        public void ProcessEvents()
        {
            while (true)
            {
                Action next;
                lock (queue)
                {
                    if (queue.Count == 0)
                    {
                        return;
                    }
                    next = queue.Dequeue();
                }
                next();
            }
        }

        private void SendPing()
        {
            if (!connected)
            {
                return;
            }
            SFSObject msg = new SFSObject();
            msg.PutText("a", "ping");
            msg.PutLong("t", Clock.ElapsedMilliseconds);
            try
            {
                lock (writeLock)
                {
                    Wire.Write(stream, msg);
                }
            }
            catch (Exception e)
            {
                Logger.Log(Config, "ping failed: " + e.Message);
            }
        }

        // The reader thread: connect, then read frames until the socket ends.
        private void Run(string host, int port)
        {
            TcpClient s = new TcpClient();
            socket = s;
            try
            {
                // A Disconnect meanwhile closes the socket, and the connect fails.
                s.Connect(host, port);
                s.NoDelay = true;
            }
            catch (Exception e)
            {
                Logger.Log(Config, "connect failed: " + e.Message);
                s.Close();
                connecting = false;
                Enqueue(() => Dispatch(SFSEvent.CONNECTION, "success", false, "errorMessage", e.Message));
                return;
            }
            stream = s.GetStream();
            connected = true;
            connecting = false;
            Enqueue(() => Dispatch(SFSEvent.CONNECTION, "success", true));
            try
            {
                ISFSObject msg;
                while ((msg = Wire.Read(stream)) != null)
                {
                    ISFSObject m = msg;
                    Enqueue(() => Handle(m));
                }
            }
            catch (Exception e)
            {
                Logger.Log(Config, "read failed: " + e.Message);
            }
            connected = false;
            s.Close();
            EnableLagMonitor(false, 0);
            // This stub only ever reports manual or unknown; the SmartFox client can also report
            // idle, kick and ban as the reason for CONNECTION_LOST.
            string reason = manualDisconnect ? "manual" : "unknown";
            Enqueue(() =>
            {
                ClearSession();
                Dispatch(SFSEvent.CONNECTION_LOST, "reason", reason);
            });
        }

        private void Enqueue(Action a)
        {
            if (!ThreadSafeMode)
            {
                a();
                return;
            }
            lock (queue)
            {
                queue.Enqueue(a);
            }
        }

        // One server message: update the session, then raise its event.
        private void Handle(ISFSObject msg)
        {
            string action = msg.GetText("a");
            Logger.Log(Config, "received " + action);
            switch (action)
            {
                case "login":
                    SFSUser me = new SFSUser(msg.GetInt("id"), msg.GetText("name"), true);
                    UserManager.Add(me);
                    MySelf = me;
                    CurrentZone = msg.GetText("zone");
                    Dispatch(SFSEvent.LOGIN, "user", me, "zone", CurrentZone);
                    break;
                case "login_error":
                    int code = msg.GetInt("code");
                    Dispatch(SFSEvent.LOGIN_ERROR, "errorMessage", SFSErrorCodes.GetErrorMessage(code), "errorCode", (short)code);
                    break;
                case "logout":
                    ClearSession();
                    Dispatch(SFSEvent.LOGOUT);
                    break;
                case "join":
                    ISFSObject r = msg.GetSFSObject("room");
                    Room room = new Room(r.GetInt("id"), r.GetText("name"), r.GetBool("game"));
                    joinedRooms.RemoveAll(x => x.Id == room.Id);
                    joinedRooms.Add(room);
                    LastJoinedRoom = room;
                    ISFSArray users = msg.GetSFSArray("users");
                    if (users != null)
                    {
                        foreach (ISFSObject u in users)
                        {
                            KnownUser(u.GetInt("id")).Name = u.GetText("name");
                        }
                    }
                    Dispatch(SFSEvent.ROOM_JOIN, "room", room);
                    break;
                case "join_error":
                    Dispatch(SFSEvent.ROOM_JOIN_ERROR, "errorMessage", msg.GetText("message"));
                    break;
                case "exit":
                    Room left = joinedRooms.Find(x => x.Id == msg.GetInt("room"));
                    if (left == null)
                    {
                        break;
                    }
                    User user = KnownUser(msg.GetInt("user"));
                    if (user.IsItMe)
                    {
                        joinedRooms.Remove(left);
                        LastJoinedRoom = joinedRooms.Count > 0 ? joinedRooms[joinedRooms.Count - 1] : null;
                    }
                    Dispatch(SFSEvent.USER_EXIT_ROOM, "room", left, "user", user);
                    break;
                case "uvars":
                    SFSUser owner = KnownUser(msg.GetInt("user"));
                    List<string> changed = new List<string>();
                    foreach (KeyValuePair<string, object> v in msg.GetSFSObject("vars"))
                    {
                        owner.SetVariable(new UserVariable(v.Key, v.Value));
                        changed.Add(v.Key);
                    }
                    Dispatch(SFSEvent.USER_VARIABLES_UPDATE, "user", owner, "changedVars", changed);
                    break;
                case "ext":
                    Dispatch(SFSEvent.EXTENSION_RESPONSE, "cmd", msg.GetText("cmd"), "params", msg.GetSFSObject("params") ?? new SFSObject());
                    break;
                case "pong":
                    // This stub reports the round trip of this one ping; the SmartFox client's
                    // PING_PONG instead carries the average of its last several measured lag
                    // values.
                    int lag = (int)(Clock.ElapsedMilliseconds - msg.GetLong("t"));
                    Dispatch(SFSEvent.PING_PONG, "lagValue", lag);
                    break;
            }
        }

        // The user with this id, made (nameless) if the server has not named it yet.
        private SFSUser KnownUser(int id)
        {
            SFSUser u = UserManager.Get(id);
            if (u == null)
            {
                u = new SFSUser(id, "", MySelf != null && MySelf.Id == id);
                UserManager.Add(u);
            }
            return u;
        }

        private void ClearSession()
        {
            EnableLagMonitor(false, 0);
            joinedRooms.Clear();
            LastJoinedRoom = null;
            MySelf = null;
            CurrentZone = null;
            UserManager.Clear();
        }

        // Raises an event with its parameters given as name, value pairs.
        private void Dispatch(string type, params object[] pairs)
        {
            Dictionary<string, object> p = new Dictionary<string, object>();
            for (int i = 0; i + 1 < pairs.Length; i += 2)
            {
                p[(string)pairs[i]] = pairs[i + 1];
            }
            SFSEvent evt = new SFSEvent(p);
            List<EventListenerDelegate> list;
            lock (listeners)
            {
                if (!listeners.TryGetValue(type, out list))
                {
                    return;
                }
                list = new List<EventListenerDelegate>(list);
            }
            foreach (EventListenerDelegate listener in list)
            {
                listener(evt);
            }
        }
    }
}

namespace Sfs2X.Core
{
    public delegate void EventListenerDelegate(BaseEvent evt);

    public class BaseEvent
    {
        public BaseEvent(Dictionary<string, object> parameters)
        {
            Params = parameters;
        }

        public Dictionary<string, object> Params { get; private set; }
    }

    public class SFSEvent : BaseEvent
    {
        public const string CONNECTION = "connection";
        public const string CONNECTION_LOST = "connectionLost";
        public const string LOGIN = "login";
        public const string LOGIN_ERROR = "loginError";
        public const string LOGOUT = "logout";
        public const string ROOM_JOIN = "roomJoin";
        public const string ROOM_JOIN_ERROR = "roomJoinError";
        public const string USER_EXIT_ROOM = "userExitRoom";
        public const string USER_VARIABLES_UPDATE = "userVariablesUpdate";
        public const string EXTENSION_RESPONSE = "extensionResponse";
        public const string PING_PONG = "pingPong";

        public SFSEvent(Dictionary<string, object> parameters) : base(parameters)
        {
        }
    }
}

namespace Sfs2X.Util
{
    public class ConfigData
    {
        public string Host { get; set; }
        public int Port { get; set; }
        public string Zone { get; set; }
        /// <summary>Logs the traffic to standard error.</summary>
        public bool Debug { get; set; }
        /// <summary>Not supported: the stand-in always uses the plain socket.</summary>
        public bool UseBlueBox { set { } }
    }

    /// <summary>The texts that LOGIN_ERROR carries for the codes the server sends.</summary>
    public static class SFSErrorCodes
    {
        private static readonly Dictionary<int, string> Messages = new Dictionary<int, string>();

        public static void SetErrorMessage(int code, string message)
        {
            lock (Messages)
            {
                Messages[code] = message;
            }
        }

        internal static string GetErrorMessage(int code)
        {
            lock (Messages)
            {
                string message;
                return Messages.TryGetValue(code, out message) ? message : "Login failed, error code " + code;
            }
        }
    }
}

namespace Sfs2X.Logging
{
    internal static class Logger
    {
        public static void Log(ConfigData cfg, string text)
        {
            if (cfg != null && cfg.Debug)
            {
                Console.Error.WriteLine("[Sfs2X] " + text);
            }
        }
    }
}
