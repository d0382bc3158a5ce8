// Stand-in for the game server and its HTTP API: the API at http://games.example/api/, reached
// through http_proxy, so requests come with absolute URLs ("GET http://games.example/api/... HTTP/1.1").
// It answers history and results from the stored tickets and rounds, in the JSON the client reads.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace GameServer
{
    public class HttpApi
    {
        private const int PageSize = 200;

        private readonly Server server;
        private readonly TcpListener listener;

        public HttpApi(Server server, IPAddress address, int port)
        {
            this.server = server;
            listener = new TcpListener(address, port);
            listener.Start();
        }

        public int Port
        {
            get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
        }

        public void Start()
        {
            Server.Background(() => Server.AcceptEach(listener, client => Server.Background(() => Serve(client), "http request")), "http accept");
        }

        public void Stop()
        {
            listener.Stop();
        }

        private void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    stream.ReadTimeout = 10000;
                    string request = ReadLine(stream);
                    string header;
                    while ((header = ReadLine(stream)) != null && header.Length > 0)
                    {
                    }
                    string status = "200 OK";
                    string body = Answer(request);
                    if (body == null)
                    {
                        status = "404 Not Found";
                        body = "{}";
                    }
                    byte[] content = Encoding.UTF8.GetBytes(body);
                    string head = "HTTP/1.1 " + status + "\r\nContent-Type: application/json; charset=utf-8\r\nContent-Length: "
                        + content.Length + "\r\nConnection: close\r\n\r\n";
                    byte[] h = Encoding.ASCII.GetBytes(head);
                    stream.Write(h, 0, h.Length);
                    stream.Write(content, 0, content.Length);
                }
                catch (IOException)
                {
                }
            }
        }

        private static string ReadLine(Stream s)
        {
            StringBuilder line = new StringBuilder();
            int b;
            while ((b = s.ReadByte()) >= 0 && b != '\n')
            {
                if (b != '\r')
                {
                    line.Append((char)b);
                }
            }
            return b < 0 && line.Length == 0 ? null : line.ToString();
        }

        /// <summary>The JSON for a request line, or null for an unknown path.</summary>
        internal string Answer(string request)
        {
            if (request == null || request.IndexOf(' ') < 0)
            {
                return null;
            }
            // The target runs to " HTTP/": a raw query value may hold spaces (time=2024-01-01 10:00:00.000).
            int start = request.IndexOf(' ') + 1;
            int end = request.LastIndexOf(" HTTP/", StringComparison.Ordinal);
            string target = end > start ? request.Substring(start, end - start) : request.Substring(start);
            if (target.StartsWith("http://", StringComparison.OrdinalIgnoreCase))
            {
                int slash = target.IndexOf('/', 7);
                target = slash < 0 ? "/" : target.Substring(slash);
            }
            int q = target.IndexOf('?');
            string path = q < 0 ? target : target.Substring(0, q);
            Dictionary<string, string> query = new Dictionary<string, string>();
            if (q >= 0)
            {
                foreach (string pair in target.Substring(q + 1).Split('&'))
                {
                    int eq = pair.IndexOf('=');
                    string key = eq < 0 ? pair : pair.Substring(0, eq);
                    query[Uri.UnescapeDataString(key)] = eq < 0 ? "" : Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
                }
            }
            lock (server.Sync)
            {
                switch (path)
                {
                    case "/api/playerGamesNew.php":
                    case "/api/gameHistoryREST/playerGamesNew":
                        return History(query);
                    case "/api/listTodayGames.php":
                        return Results(query);
                    default:
                        return null;
                }
            }
        }

        private static string Get(Dictionary<string, string> query, string key)
        {
            string v;
            return query.TryGetValue(key, out v) ? v : null;
        }

        /// <summary>The user's tickets (of the game and dates when given), newest first, a page of 200 from offset.</summary>
        private string History(Dictionary<string, string> query)
        {
            string user = Get(query, "username");
            string game = Get(query, "game");
            DateTime? from = Tickets.ParseDate(Get(query, "fromDate"));
            DateTime? to = Tickets.ParseDate(Get(query, "toDate"));
            int offset;
            int.TryParse(Get(query, "offset"), out offset);
            List<Ticket> tickets = server.Tickets.All
                .Where(t => t.Player.Name == user && (game == null || t.Room.Name == game) && Tickets.InDates(t.Time, from, to))
                .OrderByDescending(t => t.Id)
                .ToList();
            StringBuilder json = new StringBuilder();
            json.Append("{\"totalCount\":").Append(tickets.Count).Append(",\"data\":{\"printer\":[");
            bool first = true;
            foreach (Ticket t in tickets.Skip(Math.Max(0, offset)).Take(PageSize))
            {
                json.Append(first ? "" : ",");
                first = false;
                Printer(json, t);
            }
            json.Append("],\"normal\":[]}}");
            return json.ToString();
        }

        private static void Printer(StringBuilder json, Ticket t)
        {
            json.Append("{\"ticketId\":").Append(t.Id)
                .Append(",\"playedChips\":").Append(t.Played)
                .Append(",\"winChips\":").Append(t.Win)
                .Append(",\"claimed\":").Append(Bool(t.Claimed))
                .Append(",\"gameId\":").Append(t.GameId)
                .Append(",\"stokezPoints\":0.0")
                .Append(",\"luckyNo\":").Append(Str(t.Settled ? t.Result : ""))
                .Append(",\"bonusSpinVal\":").Append(t.Power)
                .Append(",\"spinTime\":").Append(Str(t.DrawTime.ToString("HH:mm:ss")))
                .Append(",\"ticketTime\":").Append(Str(t.Time.ToString("yyyy-MM-dd HH:mm:ss")))
                .Append(",\"cancelled\":").Append(Bool(t.Cancelled));
            bool grouped = Rules.Grouped(t.Room.Name);
            List<string> bets = new List<string>();
            List<string> groupBets = new List<string>();
            foreach (TicketLine line in t.Lines())
            {
                string item = "\"seatNo\":" + Str(line.Seat) + ",\"chips\":" + line.Chips + ",\"prize\":" + line.Win + "}";
                if (grouped)
                {
                    groupBets.Add("{\"group\":" + Str(line.Group) + "," + item);
                }
                else
                {
                    bets.Add("{" + item);
                }
            }
            json.Append(",\"bets\":[").Append(string.Join(",", bets))
                .Append("],\"groupBets\":[").Append(string.Join(",", groupBets)).Append("]}");
        }

        /// <summary>The game's drawn results of the dates (today when none), newest first.</summary>
        private string Results(Dictionary<string, string> query)
        {
            GameRoom room = server.Room(Get(query, "game") ?? "");
            DateTime? from = Tickets.ParseDate(Get(query, "fromDate")) ?? DateTime.Today;
            DateTime? to = Tickets.ParseDate(Get(query, "toDate")) ?? from;
            IEnumerable<Round> rounds = room == null ? Enumerable.Empty<Round>() : room.Results.Where(r => Tickets.InDates(r.DrawTime, from, to));
            return "{\"data\":[" + string.Join(",", rounds.Select(r =>
                "{\"spinTime\":" + Str(r.DrawTime.ToString("HH:mm:ss")) + ",\"luckyNo\":" + Str(r.Result) + ",\"bonusSpinVal\":\"" + r.Power + "\"}")) + "]}";
        }

        private static string Bool(bool b)
        {
            return b ? "true" : "false";
        }

        private static string Str(string s)
        {
            StringBuilder b = new StringBuilder("\"");
            foreach (char c in s)
            {
                if (c == '"' || c == '\\')
                {
                    b.Append('\\').Append(c);
                }
                else if (c < ' ')
                {
                    b.Append("\\u").Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
                }
                else
                {
                    b.Append(c);
                }
            }
            return b.Append('"').ToString();
        }
    }
}
