// Stand-in for the game server and its HTTP API: the rooms with their timed rounds (init, lucky,
// reset) and the rules of each game (result format, prize table, wins).
using System;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Entities.Data;

namespace GameServer
{
    /// <summary>A settled round: its result and power spin value (1 = none), drawn at the round's start.</summary>
    public class Round
    {
        public long GameId;
        public int SpinNo;
        public string Result;
        public int Power;
        public DateTime DrawTime;   // local time
    }

    public class GameRoom
    {
        public const int SingleLimit = 5000, DoubleLimit = 2000, TripleLimit = 1000;

        public readonly string Name;
        internal readonly int Id;
        internal readonly bool IsGame;
        internal readonly List<Session> Users = new List<Session>();
        internal readonly List<Round> Results = new List<Round>();     // newest first

        private readonly Server server;
        private readonly Random random;
        private string result;
        private int power;
        private DateTime roundEnd;      // UTC
        private bool settled;
        private long gameId;
        private int spinNo;

        internal GameRoom(Server server, string name, int id, bool isGame, int seed)
        {
            this.server = server;
            Name = name;
            Id = id;
            IsGame = isGame;
            random = new Random(seed);
        }

        /// <summary>The result already drawn for the running round.</summary>
        public string NextResult
        {
            get { lock (server.Sync) { return result; } }
        }

        /// <summary>The running round's power spin value: 1 for a plain round, 2 or more for a power spin.</summary>
        public int NextPower
        {
            get { lock (server.Sync) { return power; } }
        }

        public int SecondsLeft
        {
            get { lock (server.Sync) { return Math.Max(0, (int)Math.Ceiling((roundEnd - DateTime.UtcNow).TotalSeconds)); } }
        }

        public long GameId
        {
            get { lock (server.Sync) { return gameId; } }
        }

        /// <summary>Bets and cancels are taken until 5 s before the draw.</summary>
        internal bool BettingOpen
        {
            get { return !settled && SecondsLeft > 5; }
        }

        internal string DrawText
        {
            get { return roundEnd.ToLocalTime().ToString("HH:mm:ss"); }
        }

        internal DateTime DrawTime
        {
            get { return roundEnd.ToLocalTime(); }
        }

        internal void StartRound(DateTime start)
        {
            gameId = server.NextGameId();
            spinNo++;
            roundEnd = start.AddSeconds(server.Settings.RoundSeconds);
            result = Rules.Draw(Name, random);
            power = server.Settings.PowerSpin > 0 && random.Next(server.Settings.PowerSpin) == 0 ? random.Next(2, 6) : 1;
            settled = false;
        }

        /// <summary>At 1 s left the round is settled and "lucky" goes out; at its end the next round starts with "reset".</summary>
        internal void Tick(DateTime now)
        {
            if (!settled && now >= roundEnd.AddSeconds(-1))
            {
                Settle();
            }
            if (now >= roundEnd)
            {
                StartRound(now - roundEnd < TimeSpan.FromSeconds(1) ? roundEnd : now);
                foreach (Session user in Users)
                {
                    user.SendExt("reset", RoundData(new SFSObject()));
                }
            }
        }

        private void Settle()
        {
            settled = true;
            Round round = new Round { GameId = gameId, SpinNo = spinNo, Result = result, Power = power, DrawTime = DrawTime };
            Results.Insert(0, round);
            server.Tickets.Settle(this, round);
            foreach (Session user in Users)
            {
                int[] won = new int[4];
                foreach (Ticket t in server.Tickets.OfRound(user.Player, this, gameId))
                {
                    foreach (Stake s in t.Stakes)
                    {
                        won[Rules.Section(Name, s)] += s.Win;
                    }
                }
                SFSObject d = new SFSObject();
                d.PutText("tc", result);
                d.PutBool("psa", power > 1);
                d.PutInt("psv", power);
                d.PutInt("win", won.Sum());
                d.PutInt("single_bet_won", won[1]);
                d.PutInt("double_bet_won", won[2]);
                d.PutInt("triple_bet_won", won[3]);
                d.PutInt("balance", (int)user.Player.Balance);
                d.PutInt("inplay", 0);
                d.PutSFSArray("lucky_nos", History());
                user.SendExt("lucky", d);
            }
        }

        internal void SendInit(Session user)
        {
            SFSObject d = new SFSObject();
            d.PutBool("started", true);
            // Once the round is settled its lucky is gone; a countdown at 0 takes the coming reset at once.
            d.PutInt("sec", settled ? 0 : SecondsLeft);
            d.PutInt("id", user.UserId);
            d.PutInt("balance", (int)user.Player.Balance);
            d.PutInt("inPlay", settled ? 0 : server.Tickets.OfRound(user.Player, this, gameId).Sum(t => t.Played));
            d.PutSFSArray("result", History());
            d.PutBool("auto_claim", user.Player.AutoClaim);
            user.SendExt("init", RoundData(d));
        }

        // The round's values that init and reset share.
        private SFSObject RoundData(SFSObject d)
        {
            d.PutLong("game_id", gameId);
            d.PutInt("spin_no", spinNo);
            d.PutText("next_spin", DrawText);
            if (!d.ContainsKey("sec"))
            {
                d.PutInt("sec", SecondsLeft);
            }
            d.PutText("rules", Rules.Text(Name));
            d.PutInt("single_bet_limit", SingleLimit);
            d.PutInt("double_bet_limit", DoubleLimit);
            d.PutInt("triple_bet_limit", TripleLimit);
            d.PutBool("power_spin_mode", power > 1);
            d.PutInt("power_spin_value", power);
            d.PutSFSArray("prize_chips", Rules.PrizeChips(Name));
            return d;
        }

        private SFSArray History()
        {
            SFSArray a = new SFSArray();
            foreach (Round r in Results.Take(Name == "DC1" ? 6 : 10))
            {
                SFSObject o = new SFSObject();
                o.PutText("lucky_no", r.Result);
                o.PutInt("bonus", r.Power);
                o.PutText("time", r.DrawTime.ToString("HH:mm:ss"));
                a.AddSFSObject(o);
            }
            return a;
        }
    }

    /// <summary>
    /// Results and prize tables. A prize is what a winning stake pays back, stake included.
    /// TC1, DC1, STW1 (seat games): a seat of 1, 2 or 3 digits wins when the result ends with it,
    /// paying stake times the prize of its section (its length). JJ1, SC1, FC1: a stake covers its
    /// cards, spread evenly; it wins when the drawn card is among them, paying stake times the card
    /// prize divided by the number of cards. RT1: a stake on n numbers wins when the number is among
    /// them, paying stake times the prize for n (the client's GameR.winPrizes odds plus the stake).
    /// </summary>
    internal static class Rules
    {
        private static readonly Dictionary<string, Dictionary<int, int>> Prizes = new Dictionary<string, Dictionary<int, int>>
        {
            { "TC1", new Dictionary<int, int> { { 1, 9 }, { 2, 90 }, { 3, 900 } } },
            { "DC1", new Dictionary<int, int> { { 1, 9 }, { 2, 90 } } },
            { "STW1", new Dictionary<int, int> { { 1, 9 } } },
            { "JJ1", new Dictionary<int, int> { { 2, 10 } } },
            { "SC1", new Dictionary<int, int> { { 2, 14 } } },
            { "FC1", new Dictionary<int, int> { { 2, 50 }, { 3, 50 } } },
            { "RT1", new Dictionary<int, int> { { 1, 36 }, { 2, 18 }, { 3, 12 }, { 4, 9 }, { 5, 7 }, { 6, 6 }, { 12, 3 }, { 18, 2 } } }
        };

        internal static bool Grouped(string game)
        {
            return game == "JJ1" || game == "SC1" || game == "FC1" || game == "RT1";
        }

        internal static string Draw(string game, Random r)
        {
            switch (game)
            {
                case "TC1":
                    return r.Next(1000).ToString("D3");
                case "DC1":
                    return r.Next(100).ToString("D2");
                case "STW1":
                    return r.Next(10).ToString();
                case "JJ1":
                    return r.Next(3).ToString() + r.Next(4);    // rank J Q K, suit H S D C
                case "SC1":
                    return r.Next(4).ToString() + r.Next(4);    // rank A J Q K, suit H S D C
                case "FC1":
                    return r.Next(4).ToString() + r.Next(13);   // suit H S D C, rank A 2..10 J Q K
                default:
                    return r.Next(38).ToString();               // RT1: 0..36, 37 = 00
            }
        }

        internal static int Prize(string game, int section)
        {
            int prize;
            return Prizes[game].TryGetValue(section, out prize) ? prize : 0;
        }

        /// <summary>What the stake pays if one of its seats is drawn.</summary>
        internal static int PrizeOf(string game, Stake s)
        {
            if (game == "RT1")
            {
                return s.Chips * Prize(game, s.Seats.Count);
            }
            if (Grouped(game))
            {
                return s.Chips * Prize(game, s.Seats[0].Length) / s.Seats.Count;
            }
            return s.Chips * Prize(game, s.Seats[0].Length);
        }

        internal static int Win(string game, Stake s, string result)
        {
            bool hit = Grouped(game) ? s.Seats.Contains(result) : result.EndsWith(s.Seats[0], StringComparison.Ordinal);
            return hit ? PrizeOf(game, s) : 0;
        }

        /// <summary>1, 2 or 3 for a single, double or triple seat; every group game's stake counts as single.</summary>
        internal static int Section(string game, Stake s)
        {
            return Grouped(game) ? 1 : Math.Min(3, s.Seats[0].Length);
        }

        internal static SFSArray PrizeChips(string game)
        {
            SFSArray a = new SFSArray();
            foreach (KeyValuePair<int, int> p in Prizes[game])
            {
                SFSObject o = new SFSObject();
                o.PutInt("prize", p.Value);
                o.PutInt("section", p.Key);
                a.AddSFSObject(o);
            }
            return a;
        }

        internal static string Text(string game)
        {
            string what = game == "RT1" ? " numbers" : Grouped(game) ? "-character card" : "-digit seat";
            return "Prize (times the stake): " + string.Join(", ", Prizes[game].Select(p => p.Key + what + " " + p.Value));
        }
    }
}
