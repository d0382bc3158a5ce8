// Stand-in for the game server and its HTTP API: the tickets, kept in memory, and the commands
// that work on them (bet, claim, claim all, cancel, pay slip, auto claim).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Sfs2X.Entities.Data;

namespace GameServer
{
    /// <summary>One stake: a seat (seat games) or a group of seats with its group_id (group games).</summary>
    public class Stake
    {
        public string Group = "";
        public List<string> Seats = new List<string>();
        public int Chips;
        public int Win;
    }

    /// <summary>One line of a ticket as the client shows it: a seat or card, or for RT1 the stake's numbers.</summary>
    public class TicketLine
    {
        public string Seat;
        public string Group;
        public int Chips;
        public int Win;
        public int Prize;       // what the line pays if it wins
    }

    public class Ticket
    {
        public int Id;
        public Player Player;
        public GameRoom Room;
        public long GameId;
        public DateTime Time;       // local time
        public DateTime DrawTime;   // local time
        public List<Stake> Stakes;
        public bool Settled;
        public bool Claimed;
        public bool Cancelled;
        public string Result = "";
        public int Power = 1;       // the round's power spin value, once settled

        public int Played
        {
            get { return Stakes.Sum(s => s.Chips); }
        }

        public int Win
        {
            get { return Cancelled ? 0 : Stakes.Sum(s => s.Win); }
        }

        internal IEnumerable<TicketLine> Lines()
        {
            string game = Room.Name;
            foreach (Stake s in Stakes)
            {
                int prize = Rules.PrizeOf(game, s);
                if (!Rules.Grouped(game))
                {
                    yield return new TicketLine { Seat = s.Seats[0], Group = "", Chips = s.Chips, Win = s.Win, Prize = prize };
                }
                else if (game == "RT1")
                {
                    yield return new TicketLine { Seat = string.Join(",", s.Seats), Group = s.Group, Chips = s.Chips, Win = s.Win, Prize = prize };
                }
                else
                {
                    // A card group's stake is spread over its cards in whole chips; the drawn card carries the win.
                    for (int i = 0; i < s.Seats.Count; i++)
                    {
                        string card = s.Seats[i];
                        int chips = s.Chips / s.Seats.Count + (i < s.Chips % s.Seats.Count ? 1 : 0);
                        int win = Settled && card == Result ? s.Win : 0;
                        yield return new TicketLine { Seat = card, Group = s.Group, Chips = chips, Win = win, Prize = prize };
                    }
                }
            }
        }
    }

    public class Tickets
    {
        internal readonly List<Ticket> All = new List<Ticket>();
        private int lastId = 1000;

        internal IEnumerable<Ticket> OfRound(Player p, GameRoom room, long gameId)
        {
            return All.Where(t => t.Player == p && t.Room == room && t.GameId == gameId && !t.Cancelled);
        }

        /// <summary>Wins each ticket of the round by its game's rules; with auto claim on they are paid at once.</summary>
        internal void Settle(GameRoom room, Round round)
        {
            foreach (Ticket t in All.Where(x => x.Room == room && x.GameId == round.GameId))
            {
                t.Settled = true;
                t.Result = round.Result;
                t.Power = round.Power;
                if (t.Cancelled)
                {
                    continue;
                }
                foreach (Stake s in t.Stakes)
                {
                    s.Win = Rules.Win(room.Name, s, round.Result) * round.Power;
                }
                if (t.Win > 0 && t.Player.AutoClaim)
                {
                    t.Claimed = true;
                    t.Player.Balance += t.Win;
                }
            }
        }

        internal void Handle(Session user, string cmd, ISFSObject data)
        {
            switch (cmd)
            {
                case "PRINTER_BET":
                    Bet(user, data);
                    break;
                case "PRINTER_CLAIM_TICKET":
                    Claim(user, data.GetLong("ticket_id"));
                    break;
                case "PRINTER_CLAIM_TODAY_TICKETS":
                    ClaimToday(user, data.GetLong("from_date"), data.GetLong("to_date"));
                    break;
                case "PRINTER_DELETE":
                    Delete(user, data.GetLong("ticket_id"));
                    break;
                case "paySlip":
                    PaySlip(user);
                    break;
                case "PRINTER_AUTO_CLAIM":
                    user.Player.AutoClaim = data.GetBool("auto_claim");
                    SFSObject d = new SFSObject();
                    d.PutBool("auto_claim", user.Player.AutoClaim);
                    user.SendExt("auto_claim", d);
                    break;
            }
        }

        private void Bet(Session user, ISFSObject data)
        {
            GameRoom room = user.Room;
            List<Stake> stakes = ReadStakes(room, data.GetSFSArray("bets"));
            long total = stakes == null ? 0 : stakes.Sum(s => (long)s.Chips);
            if (stakes == null || !room.BettingOpen || total > user.Player.Balance)
            {
                user.SendExt("bet_not_saved", new SFSObject());
                return;
            }

            // A slip without stakes saves no ticket: the client shows ticket id 0 as not saved.
            DateTime now = DateTime.Now;
            Ticket t = new Ticket { Player = user.Player, Room = room, GameId = room.GameId, Time = now, DrawTime = room.DrawTime, Stakes = stakes };
            if (stakes.Count > 0)
            {
                t.Id = ++lastId;
                All.Add(t);
                user.Player.Balance -= total;
            }
            SFSArray seats = new SFSArray();
            foreach (TicketLine line in t.Lines())
            {
                SFSObject o = new SFSObject();
                o.PutText("seat", line.Seat);
                o.PutFloat("chips", line.Chips);
                o.PutText("groupId", line.Group);
                seats.AddSFSObject(o);
            }
            SFSObject betData = new SFSObject();
            betData.PutInt("game_id", (int)t.GameId);
            betData.PutLong("ticket_id", t.Id);
            betData.PutText("next_spin", room.DrawText);
            betData.PutText("ticket_time", now.ToString("yyyy-MM-dd HH:mm:ss"));
            betData.PutSFSArray("seats", seats);
            SFSObject d = new SFSObject();
            d.PutSFSObject("bet_data", betData);
            d.PutLong("ticket_id", t.Id);
            d.PutText("next_spin", room.DrawText);
            d.PutLong("balance", user.Player.Balance);
            user.SendExt("bet_saved", d);
        }

        // The stakes as the client sends them for the room's game; null when they can't be read.
        private static List<Stake> ReadStakes(GameRoom room, ISFSArray bets)
        {
            if (room == null || bets == null)
            {
                return null;
            }
            List<Stake> stakes = new List<Stake>();
            try
            {
                foreach (ISFSObject b in bets)
                {
                    Stake s = new Stake { Chips = b.GetInt("bet") };
                    if (Rules.Grouped(room.Name))
                    {
                        s.Group = b.GetText("group_id") ?? "";
                        foreach (ISFSObject seat in b.GetSFSArray("seats"))
                        {
                            s.Seats.Add(seat.GetText("seat"));
                        }
                    }
                    else
                    {
                        s.Seats.Add(b.GetText("seat"));
                    }
                    if (s.Chips > 0 && s.Seats.Count > 0 && !s.Seats.Any(string.IsNullOrEmpty))
                    {
                        stakes.Add(s);
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
            return stakes;
        }

        private Ticket Find(Player p, long id)
        {
            return All.FirstOrDefault(t => t.Id == id && t.Player == p);
        }

        private static bool Claimable(Ticket t)
        {
            return t.Settled && !t.Cancelled && !t.Claimed && t.Win > 0;
        }

        /// <summary>A ticket of the open round, or one already claimed, is answered with ticket id 0.</summary>
        private void Claim(Session user, long id)
        {
            Ticket t = Find(user.Player, id);
            bool ok = t != null && Claimable(t);
            if (ok)
            {
                t.Claimed = true;
                user.Player.Balance += t.Win;
            }
            SFSObject d = new SFSObject();
            d.PutLong("ticket_id", ok ? t.Id : 0);
            d.PutLong("balance", user.Player.Balance);
            user.SendExt("claim_ticket", d);
        }

        /// <summary>Claims every winning ticket of the dates (ms of local midnight), in the user's game room if in one.</summary>
        private void ClaimToday(Session user, long from, long to)
        {
            DateTime? start = ParseDate(from.ToString(CultureInfo.InvariantCulture));
            DateTime? end = ParseDate(to.ToString(CultureInfo.InvariantCulture));
            foreach (Ticket t in All.Where(x => x.Player == user.Player && (user.Room == null || x.Room == user.Room)))
            {
                if (Claimable(t) && InDates(t.Time, start, end))
                {
                    t.Claimed = true;
                    user.Player.Balance += t.Win;
                }
            }
            SFSObject d = new SFSObject();
            d.PutLong("balance", user.Player.Balance);
            user.SendExt("claim_today_tickets", d);
        }

        /// <summary>Cancels a ticket while its round takes bets and gives the stake back; else ticket id 0.</summary>
        private void Delete(Session user, long id)
        {
            Ticket t = Find(user.Player, id);
            bool ok = t != null && !t.Cancelled && t.GameId == t.Room.GameId && t.Room.BettingOpen;
            if (ok)
            {
                t.Cancelled = true;
                user.Player.Balance += t.Played;
            }
            SFSObject d = new SFSObject();
            d.PutLong("ticket_id", ok ? t.Id : 0);
            d.PutLong("balance", user.Player.Balance);
            user.SendExt("delete", d);
        }

        /// <summary>The user's stakes in the open round, a slot per seat: {seat, chip, winPrize}, by seat length 1/2/3.</summary>
        private void PaySlip(Session user)
        {
            SFSArray[] sections = { null, new SFSArray(), new SFSArray(), new SFSArray() };
            if (user.Room != null)
            {
                IEnumerable<TicketLine> lines = OfRound(user.Player, user.Room, user.Room.GameId).SelectMany(t => t.Lines());
                foreach (IGrouping<string, TicketLine> seat in lines.Where(l => l.Seat.Length <= 3).GroupBy(l => l.Seat).OrderBy(g => g.Key, StringComparer.Ordinal))
                {
                    SFSObject o = new SFSObject();
                    o.PutText("seat", seat.Key);
                    o.PutInt("chip", seat.Sum(l => l.Chips));
                    o.PutInt("winPrize", seat.Sum(l => l.Prize));
                    sections[seat.Key.Length].AddSFSObject(o);
                }
            }
            SFSObject d = new SFSObject();
            d.PutSFSArray("sb_pay_slip", sections[1]);
            d.PutSFSArray("db_pay_slip", sections[2]);
            d.PutSFSArray("tb_pay_slip", sections[3]);
            user.SendExt("paySlip", d);
        }

        /// <summary>A date as the client sends it: ms since 1970 of local midnight, or a written date.</summary>
        internal static DateTime? ParseDate(string value)
        {
            long ms;
            DateTime date;
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }
            if (long.TryParse(value, NumberStyles.None, CultureInfo.InvariantCulture, out ms))
            {
                return new DateTime(1970, 1, 1).AddMilliseconds(ms).Date;
            }
            string[] formats = { "yyyy-MM-dd", "dd-MM-yyyy", "dd/MM/yyyy", "yyyy/MM/dd", "d-M-yyyy", "d/M/yyyy" };
            if (DateTime.TryParseExact(value.Trim(), formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out date)
                || DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
            {
                return date.Date;
            }
            return null;
        }

        /// <summary>From the start of the first day to the end of the last; a missing bound is open.</summary>
        internal static bool InDates(DateTime time, DateTime? from, DateTime? to)
        {
            return (from == null || time >= from.Value) && (to == null || time < to.Value.AddDays(1));
        }
    }
}
