/*
 * Each theory runs once for JJ1, SC1 and FC1, driving the game through a Client that enters a
 * room, sends click commands by object path, reads the shown texts and steps the engine with
 * RunUntil until a condition holds. Amounts are worked out from the starting balance of 100000 and
 * the chips placed, and Card turns board keys into the names the game shows and prints. The
 * "engine" collection keeps xUnit from running these tests in parallel with each other, and each
 * Client is disposed when its test ends.
 */
using System;
using System.Linq;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The card games' jobs as a player runs them in JJ1, SC1 and FC1: entering, betting, submitting
/// the slip and the result.
/// </summary>
[Collection("engine")]
public class CardGameTests
{
    /// <summary>
    /// One board goes through placing, doubling, taking back and clearing chips, then is filled to
    /// the per-card cap of 10000 and to the whole 100000 balance to check both refusal messages.
    /// </summary>
    [Theory]
    [InlineData("JJ1")]
    [InlineData("SC1")]
    [InlineData("FC1")]
    public void ChipsGoOnCardsAndGroupsDoubleTakeBackClearAndStopAtTheLimits(string game)
    {
        using (Client c = new Client(120))
        {
            c.Enter(game);
            // JJ1 and SC1 spread a group chip over its four cards; FC1 keeps it on the group.
            bool spread = game != "FC1";
            // These are the board keys of the four kings, in the suit order H, S, D, C that Card
            // uses: 20 to 23 in JJ1, 30 to 33 in SC1, 012, 112, 212 and 312 in FC1; kings[2] is
            // the king of diamonds.
            string[] kings = Enumerable.Range(0, 4).Select(suit => spread ? (game == "JJ1" ? "2" : "3") + suit : suit + "12").ToArray();
            GroupButtonJJ ak = GameObject.Find("AK").GetComponent<GroupButtonJJ>();

            // The chip picked stays in force for later board clicks until another chip is picked,
            // which the three Chip5000 clicks further down rely on.
            c.Do("click " + game + "/Chip10");
            c.Do("click " + game + "/Board/00");
            c.Do("click " + game + "/Groups/AK");
            // One 10 on 00 plus the group chip: spread over four kings the group costs 4 × 10, so
            // 10 + 40 = 50; kept on the group in FC1 it costs 10, so 20.
            int inPlay = spread ? 50 : 20;
            Assert.Equal("10", c.Text("00/Value"));
            Assert.Equal(spread ? "10" : string.Empty, c.Text(kings[2] + "/Value"));
            Assert.Equal(spread ? "40" : "10", c.Text("AK/Value"));
            Assert.Equal(spread ? 1 : 0, ak.GroupbetCount);
            Assert.Equal(inPlay.ToString(), c.Text(game + "/InPlay"));
            // 100000 less what is in play gives 99950, or 99980 in FC1.
            Assert.Equal((100000 - inPlay).ToString(), c.Text(game + "/Balance"));

            // Double doubles every stake and charges for it: 00 becomes 20, AK 80 or 20, and the
            // balance drops by inPlay again, to 99900 or 99960.
            c.Do("click " + game + "/Double");
            Assert.Equal("20", c.Text("00/Value"));
            Assert.Equal(spread ? "80" : "20", c.Text("AK/Value"));
            Assert.Equal((100000 - 2 * inPlay).ToString(), c.Text(game + "/Balance"));

            // Take gives back the group's last chip: 10 on each of its cards, or 10 on the group.
            c.Do("click " + game + "/Take");
            Assert.Equal(spread ? "10" : string.Empty, c.Text(kings[2] + "/Value"));
            Assert.Equal(spread ? "40" : "10", c.Text("AK/Value"));
            Assert.Equal(0, ak.GroupbetCount);
            // 00 keeps its 20 and the group keeps 40 (four kings at 10) or 10, so InPlay is 100 −
            // 40 = 60, or 40 − 10 = 30 in FC1.
            Assert.Equal((2 * inPlay - (spread ? 40 : 10)).ToString(), c.Text(game + "/InPlay"));

            c.Do("click " + game + "/Clear");
            Assert.Equal(string.Empty, c.Text("00/Value"));
            Assert.Equal(string.Empty, c.Text("AK/Value"));
            Assert.Equal("0", c.Text(game + "/InPlay"));
            Assert.Equal("100000", c.Text(game + "/Balance"));

            // Doubling stops at a card that would pass the limit; the cards doubled before it are paid for.
            c.Do("click " + game + "/Board/00");
            c.Do("click " + game + "/Chip5000");
            c.Do("click " + game + "/Board/01");
            c.Do("click " + game + "/Chip10");
            c.Do("click " + game + "/Board/01");
            // 01 holds 5000 and then 10 more, 5010, so doubling it would give 10020, over the
            // 10000 cap checked below; whichever cards Double reached, InPlay must equal the two
            // values shown.
            c.Do("click " + game + "/Double");
            Assert.Equal(int.Parse(c.Text("00/Value")) + int.Parse(c.Text("01/Value")), int.Parse(c.Text(game + "/InPlay")));
            c.Do("click " + game + "/Clear");

            c.Do("click " + game + "/Chip5000");
            for (int i = 0; i < 3; i++)
            {
                // The first two 5000 chips make 10000, the per-card cap, and the third is refused
                // with the value left as it was.
                c.Do("click " + game + "/Board/00");
            }
            Assert.Equal("10000", c.Text("00/Value"));
            Assert.Equal("Max Limit Reached", c.Text(game + "/Status"));

            Transform board = GameObject.Find(game + "/Board").transform;
            // Children 1 to 9 take two 5000 chips each; with the 10000 already on 00 that is 10 ×
            // 10000 = 100000, so the balance comes out at 0 only if child 0 is card 00.
            for (int i = 1; i < 10; i++)
            {
                c.Do("click " + game + "/Board/" + board.GetChild(i).name);
                c.Do("click " + game + "/Board/" + board.GetChild(i).name);
            }
            Assert.Equal("0", c.Text(game + "/Balance"));
            // An eleventh card cannot be paid for, so the stake is refused and InPlay stays at
            // 100000.
            c.Do("click " + game + "/Board/" + board.GetChild(10).name);
            Assert.Equal("Not enough coins", c.Text(game + "/Status"));
            Assert.Equal("100000", c.Text(game + "/InPlay"));
        }
    }

    /// <summary>
    /// A slip with 10 on 00 and on AK is saved, its one printed copy is found by its footer, and
    /// Repeat must put the same stakes back and charge for them again.
    /// </summary>
    [Theory]
    [InlineData("JJ1")]
    [InlineData("SC1")]
    [InlineData("FC1")]
    public void TheSlipIsSavedPrintedWithItsCardsAndRepeats(string game)
    {
        using (Client c = new Client(60))
        {
            c.Enter(game);
            DateTime start = DateTime.Now;
            c.Do("click " + game + "/Chip10");
            c.Do("click " + game + "/Board/00");
            c.Do("click " + game + "/Groups/AK");
            c.Do("click " + game + "/Bet");
            Assert.True(c.RunUntil(() => c.Text(game + "/Status").StartsWith("Bet Saved, Ticket ID: ")));
            string ticket = c.Text(game + "/Status").Substring("Bet Saved, Ticket ID: ".Length);
            Assert.Equal(string.Empty, c.Text("00/Value"));

            // The footer is the ticket with the game's first two letters put in its middle: a
            // ticket 123456 in JJ1 gives 123JJ456.
            string footer = ticket.Insert(ticket.Length / 2, game.Substring(0, 2));
            // Single fails the test unless exactly one printed slip matches the start time and
            // footer.
            string text = Client.PdfText(c.Printed(start, footer).Single());
            // Card 00 prints as JH in JJ1, AH in SC1 and HA in FC1.
            Assert.Contains(Card(game, "00"), text);
            // The king of diamonds is printed in every game, even in FC1, where the group chip
            // stays on the group.
            Assert.Contains(game == "JJ1" ? "KD" : game == "SC1" ? "KD" : "DK", text);

            string balance = c.Text(game + "/Balance");
            c.Do("click " + game + "/Repeat");
            Assert.Equal("10", c.Text("00/Value"));
            Assert.Equal(game == "FC1" ? "10" : "40", c.Text("AK/Value"));
            // Repeat costs 50 again, or 20 in FC1, taken from the balance left after the saved
            // bet.
            Assert.Equal((int.Parse(balance) - (game == "FC1" ? 20 : 50)).ToString(), c.Text(game + "/Balance"));
        }
    }

    /// <summary>
    /// 100 goes on the card the room will draw next and the round settles with auto claim on; the
    /// result, the marks, the history and the payout are checked, then the player leaves and enters
    /// again.
    /// </summary>
    [Theory]
    [InlineData("JJ1")]
    [InlineData("SC1")]
    [InlineData("FC1")]
    public void TheDrawnCardTurnsInIsHighlightedPaysAndEnteringAgainShowsIt(string game)
    {
        using (Client c = new Client(12))
        {
            GameRoom room = c.Server.Room(game);
            // The wait lasts until more than 10 seconds remain in the room's round, and only then
            // does the player enter.
            Assert.True(c.RunUntil(() => room.SecondsLeft > 10, 30));
            c.Enter(game);
            // With auto claim on, a win is paid into the balance when the round settles.
            Assert.True(c.RunUntil(() => GameObject.Find("Header/AutoClaim").GetComponent<Toggle>().interactable));
            // The toggle is clicked only once it is interactable, and the test then waits for
            // UIManager to report auto claim as on.
            c.Do("click Header/AutoClaim");
            Assert.True(c.RunUntil(() => UIManager.Instance.AutoClaim));
            // NextResult is the board key the room will draw, so the 100 placed on it wins.
            string drawn = room.NextResult;
            c.Do("click " + game + "/Chip100");
            c.Do("click " + game + "/Board/" + drawn);
            c.Do("click " + game + "/Bet");
            Assert.True(c.RunUntil(() => c.Text(game + "/Status").StartsWith("Bet Saved")));
            Assert.Equal("99900", c.Text(game + "/Balance"));
            // The round id and draw time are kept here to check that both change once the round
            // settles.
            string round = c.Text(game + "/RoomID");
            string drawTime = c.Text(game + "/DrawTime");

            string card = Card(game, drawn);
            Assert.True(c.RunUntil(() => GameObject.Find(game + "/Result") != null && c.Text(game + "/Result") == card, 40));
            // FC1 names put the suit first and may have a two-character rank, so H10 splits into
            // rank 10 and suit H; in the other games KD splits into K and D.
            string rank = game == "FC1" ? card.Substring(1) : card.Substring(0, 1);
            string suit = game == "FC1" ? card.Substring(0, 1) : card.Substring(1);
            Assert.Equal(rank, c.Text(game + "/RankMark/Text"));
            Assert.Equal(suit, c.Text(game + "/SuitMark/Text"));
            Assert.Equal(card, c.Text(game + "/History/H0"));
            // The card's prize: JJ1 10, SC1 14, FC1 50 times the stake.
            string win = (100 * (game == "JJ1" ? 10 : game == "SC1" ? 14 : 50)).ToString();
            Assert.Equal(win, c.Text(game + "/Win"));
            // JJ1, for example, pays 1000, so the balance is 99900 + 1000 = 100900; SC1 gives
            // 101300 and FC1 104900.
            string balance = (99900 + int.Parse(win)).ToString();
            Assert.Equal(balance, c.Text(game + "/Balance"));
            Assert.NotEqual(round, c.Text(game + "/RoomID"));
            Assert.NotEqual(drawTime, c.Text(game + "/DrawTime"));

            // Entering again, the timer runs and the drawn card is in the history.
            c.Do("click Header/Close");
            Assert.True(c.RunUntil(() => GameObject.Find("Lobby/" + game) != null));
            c.Enter(game);
            Assert.Equal(card, c.Text(game + "/History/H0"));
            int seconds = int.Parse(c.Text(game + "/Timer"));
            Assert.True(c.RunUntil(() => int.Parse(c.Text(game + "/Timer")) < seconds, 3));
            Assert.NotEqual(string.Empty, c.Text(game + "/RoomID"));
            // The won balance is kept across leaving the room and entering it again.
            Assert.Equal(balance, c.Text(game + "/Balance"));
        }
    }

    /// <summary>
    /// The name a card key is shown and printed by: rank and suit, suit first in FC1.
    /// </summary>
    static string Card(string game, string key)
    {
        // Suit digits 0 to 3 stand for H, S, D and C in all three games.
        string[] suits = { "H", "S", "D", "C" };
        if (game == "FC1")
        {
            string[] ranks = { "A", "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K" };
            // An FC1 key is a suit digit followed by a rank number from 0 to 12: 310 gives C and
            // J, so CJ, and 212 gives DK.
            return suits[key[0] - '0'] + ranks[int.Parse(key.Substring(1))];
        }
        // A JJ1 or SC1 key is two digits, the rank index and then the suit index: 20 in JJ1 gives
        // K from JQK and H, so KH, and 31 in SC1 gives K from AJQK and S, so KS.
        return (game == "JJ1" ? "JQK" : "AJQK")[key[0] - '0'] + suits[key[1] - '0'];
    }
}
