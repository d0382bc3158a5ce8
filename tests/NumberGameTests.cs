/*
 * Plays the three number games through the client UI against the test server and checks what the
 * screen shows. Each test makes its own Client with a round length suited to it, enters the room
 * and places chips by clicking paths under the game object. It then compares the stake, InPlay,
 * Balance and Status labels with amounts worked out from a starting balance of 100000. Some tests
 * read the server room's next result and countdown, either to bet on the number that will be drawn
 * or to time their entry. Stake and Shown read labels back, treating an empty stake as 0 and a
 * hidden label as null.
 */
using System;
using System.Linq;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The number games' jobs as a player runs them in TC1, STW1 and DC1: entering, betting,
/// submitting the slip, the round's closing and the result.
/// </summary>
[Collection("engine")]
public class NumberGameTests
{
    [Theory]
    [InlineData("TC1", "Doubles/Row4", 10)]
    [InlineData("STW1", "Odd", 5)]
    [InlineData("DC1", "Doubles/Col5", 10)]
    public void ChipsGoOnSeatsAndLinesRandomDoubleTakeBackClearAndStopAtTheLimit(string game, string line, int lineSeats)
    {
        // A 120 s round keeps betting open for the whole test.
        using (Client c = new Client(120))
        {
            c.Enter(game);
            // STW1 keeps its single seats under BetContainer, the other games under Singles.
            string singles = game + (game == "STW1" ? "/BetContainer/" : "/Singles/");
            c.Do("click " + game + "/Chips/Chip10");
            c.Do("click " + singles + "7");
            // One chip on seat 7 plus one on each seat the line covers; e.g. TC1 gives 10 + 10*10
            // = 110, and the double and seat 347 below raise it to 130.
            int inPlay = 10 + 10 * lineSeats;
            if (game != "STW1")
            {
                c.Do("click " + game + "/Doubles/07");
                inPlay += 10;
            }
            if (game == "TC1")
            {
                c.Do("click TC1/RightPanel/Tab3");
                c.Do("click TC1/RightPanel/Page3/InnerFrame/347");
                inPlay += 10;
                Assert.Equal("10", c.Text("347/Text"));
            }
            c.Do("click " + game + "/" + line);
            // A seat covered by the line in each game, used to check the line's chips.
            string lineSeat = game == "TC1" ? "45" : game == "DC1" ? "35" : "3";
            Assert.Equal("10", c.Text(lineSeat + "/Text"));
            // In STW1 the Odd line also covers seat 7, so 7 holds 20 there; in the other games 7
            // stays at 10.
            Assert.Equal(game == "STW1" ? "20" : "10", c.Text(singles + "7/Text"));
            Assert.Equal(inPlay.ToString(), c.Text(game + "/InPlay"));
            Assert.Equal((100000 - inPlay).ToString(), c.Text(game + "/Balance"));

            // Double doubles every stake, so both InPlay and the amount taken from the balance
            // double.
            c.Do("click " + game + "/Double");
            Assert.Equal("20", c.Text(lineSeat + "/Text"));
            Assert.Equal((2 * inPlay).ToString(), c.Text(game + "/InPlay"));
            Assert.Equal((100000 - 2 * inPlay).ToString(), c.Text(game + "/Balance"));

            // In remove mode a seat or a line gives one chip back from each of its seats.
            c.Do("click " + game + "/Remove");
            c.Do("click " + singles + "7");
            c.Do("click " + game + "/" + line);
            c.Do("click " + game + "/Remove");
            // From the doubled total, seat 7 gives back one chip and the line one chip per seat;
            // e.g. STW1: 2*60 - 10 - 50 = 60.
            inPlay = 2 * inPlay - 10 - 10 * lineSeats;
            Assert.Equal("10", c.Text(lineSeat + "/Text"));
            Assert.Equal(inPlay.ToString(), c.Text(game + "/InPlay"));
            Assert.Equal((100000 - inPlay).ToString(), c.Text(game + "/Balance"));

            // A random pick replaces the section's stakes with five seats of the chip.
            Transform board = GameObject.Find(singles.TrimEnd('/')).transform;
            // Records the stakes on single seats 0 to 9 before the pick, because the pick removes
            // them.
            int singleStakes = Enumerable.Range(0, 10).Sum(n => Stake(board.Find(n.ToString())));
            c.Do("click " + game + "/" + (game == "STW1" ? "Random" : "Singles/Random"));
            Assert.Equal(5, Enumerable.Range(0, 10).Count(n => Stake(board.Find(n.ToString())) == 10));
            inPlay += 50 - singleStakes;
            Assert.Equal(inPlay.ToString(), c.Text(game + "/InPlay"));

            // Clear returns every stake to the balance and blanks the seats.
            c.Do("click " + game + "/Clear");
            Assert.Equal(string.Empty, c.Text(lineSeat + "/Text"));
            Assert.Equal("0", c.Text(game + "/InPlay"));
            Assert.Equal("100000", c.Text(game + "/Balance"));

            c.Do("click " + game + "/Chips/Chip500");
            // Eleven 500 chips would make 5500, but the seat stops at 5000 and the eleventh click
            // only sets the status, so exactly 5000 leaves the balance.
            for (int i = 0; i < 11; i++)
            {
                c.Do("click " + singles + "3");
            }
            Assert.Equal("5000", c.Text(singles + "3/Text"));
            Assert.Equal("Max Limit Reached", c.Text(game + "/Status"));
            Assert.Equal("95000", c.Text(game + "/Balance"));
        }
    }

    [Fact]
    public void PastTheBalanceAChipOrLineIsRefusedAndARandomPickTakesWhatFits()
    {
        using (Client c = new Client(120))
        {
            // bob's balance shows 50 here, so a 100 chip and a line of 20 per seat are both
            // refused and nothing is placed.
            c.Login("bob", "bob123");
            c.Enter("TC1");
            c.Do("click TC1/Chips/Chip100");
            c.Do("click TC1/Singles/3");
            Assert.Equal("Not enough coins", c.Text("TC1/Status"));
            c.Do("click TC1/Chips/Chip20");
            c.Do("click TC1/Doubles/Row2");
            Assert.Equal(string.Empty, c.Text("23/Text"));
            Assert.Equal("50", c.Text("TC1/Balance"));

            // The random pick places only as many 20 chips as the balance covers: two, leaving 50
            // - 40 = 10.
            c.Do("click TC1/RightPanel/Random");
            Transform page = GameObject.Find("TC1/RightPanel/Page0/InnerFrame").transform;
            // Counts over the 100 seats of Page0.
            Assert.Equal(2, Enumerable.Range(0, 100).Count(n => Stake(page.GetChild(n)) == 20));
            Assert.Equal("40", c.Text("TC1/InPlay"));
            Assert.Equal("10", c.Text("TC1/Balance"));
        }
    }

    [Theory]
    [InlineData("STW1", "SW")]
    [InlineData("DC1", "DC")]
    public void TheSlipIsSavedPrintedWithItsSeatsAndRepeats(string game, string tag)
    {
        using (Client c = new Client(60))
        {
            c.Enter(game);
            // Taken before the bet, so Printed only counts PDFs written after it.
            DateTime start = DateTime.Now;
            string seat = game == "STW1" ? "BetContainer/4" : "Doubles/64";
            c.Do("click " + game + "/Chips/Chip10");
            c.Do("click " + game + "/" + seat);
            c.Do("click " + game + "/Bet");
            Assert.True(c.RunUntil(() => c.Text(game + "/Status").StartsWith("Bet Saved, Ticket ID: ")));
            string ticket = c.Text(game + "/Status").Substring("Bet Saved, Ticket ID: ".Length);
            // A saved slip clears the board, but its stake stays spent: the balance is 10 lower.
            Assert.Equal(string.Empty, c.Text(game + "/" + seat + "/Text"));
            Assert.Equal("0", c.Text(game + "/InPlay"));
            Assert.Equal("99990", c.Text(game + "/Balance"));

            // The printed ticket has the game tag in the middle of its ID; e.g. a 10-character ID
            // gets the tag after its fifth character. Single fails unless exactly one such PDF
            // turned up.
            string pdf = c.Printed(start, ticket.Insert(ticket.Length / 2, tag)).Single();
            // The slip lists the seat's last two characters, without a slash, next to its stake: 4
            // for STW1 and 64 for DC1.
            Assert.Matches(@"\n\s*" + seat.Substring(seat.Length - 2).TrimStart('/') + @"\s+10\s*\n", Client.PdfText(pdf));

            // Repeat places the last submitted slip again and charges it, 99990 - 10.
            c.Do("click " + game + "/Repeat");
            Assert.Equal("10", c.Text(game + "/" + seat + "/Text"));
            Assert.Equal("99980", c.Text(game + "/Balance"));
        }
    }

    [Fact]
    public void TheRoundWarnsAtTenAndEightAndFromFiveClosesBettingAndReturnsUnsentChips()
    {
        // The lag monitor takes a second off the countdown once a round, at its first ping, 10 s
        // after login; entering early in the first 14 s round puts that jump after 5.
        using (Client c = new Client(14))
        {
            GameRoom room = c.Server.Room("TC1");
            c.Login();
            // Waits for a fresh round with more than 11 s left, so every warning below comes while
            // the client is in the room.
            Assert.True(c.RunUntil(() => room.SecondsLeft > 11, 30));
            c.Enter("TC1");
            c.Do("click TC1/Chips/Chip50");
            c.Do("click TC1/Singles/2");
            Assert.Equal("99950", c.Text("TC1/Balance"));
            // With a single chip on the board the warning appears at timer 10.
            Assert.True(c.RunUntil(() => c.Text("TC1/Status") == "Bet At Least 2 Chips", 20));
            Assert.Equal("10", c.Text("TC1/Timer"));
            // Betting closes at timer 8.
            Assert.True(c.RunUntil(() => c.Text("TC1/Status") == "No More Bets", 3));
            Assert.Equal("8", c.Text("TC1/Timer"));
            // At timer 5 the unsent chip returns to the balance, and later clicks place nothing.
            Assert.True(c.RunUntil(() => c.Text("TC1/InPlay") == "0", 4));
            Assert.Equal("5", c.Text("TC1/Timer"));
            Assert.Equal("100000", c.Text("TC1/Balance"));
            Assert.Equal(string.Empty, c.Text("TC1/Singles/2/Text"));
            c.Do("click TC1/Singles/2");
            Assert.Equal(string.Empty, c.Text("TC1/Singles/2/Text"));
            Assert.Equal("100000", c.Text("TC1/Balance"));
        }
    }

    [Theory]
    [InlineData("TC1")]
    [InlineData("STW1")]
    [InlineData("DC1")]
    public void TheReelsTurnToTheDrawnNumberItIsHighlightedPaysAndEnteringAgainShowsIt(string game)
    {
        // STW1 shows the win 11 s after the draw; its longer round leaves time to enter again.
        using (Client c = new Client(game == "STW1" ? 16 : 12))
        {
            GameRoom room = c.Server.Room(game);
            // Waits for a round with more than 10 s left, so the bet falls in the round whose
            // NextResult is read below.
            Assert.True(c.RunUntil(() => room.SecondsLeft > 10, 30));
            c.Enter(game);
            // Auto claim pays a win at once; the box is locked until the server has answered.
            Assert.True(c.RunUntil(() => GameObject.Find("Header/AutoClaim").GetComponent<Toggle>().interactable, 5));
            c.Do("click Header/AutoClaim");
            // The server already holds the number it will draw, so betting on it makes the win
            // certain.
            string drawn = room.NextResult;
            c.Do("click " + game + "/Chips/Chip100");
            if (game == "TC1")
            {
                // A TC1 seat lies on the page chosen by its first digit.
                c.Do("click TC1/RightPanel/Tab" + drawn[0]);
                c.Do("click TC1/RightPanel/Page" + drawn[0] + "/InnerFrame/" + drawn);
            }
            else
            {
                c.Do("click " + game + (game == "STW1" ? "/BetContainer/" : "/Doubles/") + drawn);
            }
            c.Do("click " + game + "/Bet");
            Assert.True(c.RunUntil(() => c.Text(game + "/Status").StartsWith("Bet Saved")));
            Assert.Equal("99900", c.Text(game + "/Balance"));

            // Reel3 shows the last digit, and H0 is the newest history entry.
            string last = drawn.Substring(drawn.Length - 1);
            Assert.True(c.RunUntil(() => Shown(game + "/Reel3") == last && Shown(game + "/History/H0") == drawn, 40));
            if (game == "STW1")
            {
                Assert.Equal(drawn, Shown("STW1/Highlight/HighLightBG"));
            }
            else
            {
                // In TC1 and DC1 the middle ring shows the second-to-last digit and the inner ring
                // the last.
                Assert.Equal(drawn.Substring(drawn.Length - 2, 1), c.Text(game + "/Highlight/Mid/Text"));
                Assert.Equal(last, c.Text(game + "/Highlight/Inner/Text"));
                Assert.NotNull(GameObject.Find(game + "/Highlight/Frame"));
            }
            // The server pays the stake times the prize of the seat's length, shown in the game.
            int win = 100 * (game == "TC1" ? 900 : game == "DC1" ? 90 : 9);
            Assert.True(c.RunUntil(() => Shown(game + "/Win") == win.ToString(), 15));
            // The win is shown in the game, not in the header.
            Assert.Null(GameObject.Find("Header/Win"));
            // e.g. TC1: 100 * 900 = 90000, so the balance becomes 99900 + 90000 = 189900.
            string balance = (99900 + win).ToString();
            Assert.True(c.RunUntil(() => c.Text(game + "/Balance") == balance, 10));

            // Entering again, the round's number is in the history and on the reels.
            c.Do("click Header/Close");
            Assert.True(c.RunUntil(() => GameObject.Find("Lobby/" + game) != null));
            c.Enter(game);
            Assert.Equal(drawn, c.Text(game + "/History/H0"));
            Assert.Equal(last, c.Text(game + "/Reel3"));
            // Checks that the countdown keeps running after re-entry.
            int seconds = int.Parse(c.Text(game + "/Timer"));
            Assert.True(c.RunUntil(() => int.Parse(c.Text(game + "/Timer")) < seconds, 3));
            Assert.NotEqual(string.Empty, c.Text(game + "/RoomID"));
            Assert.NotEqual(string.Empty, c.Text(game + "/DrawTime"));
            Assert.Equal(balance, c.Text(game + "/Balance"));
        }
    }

    /// <summary>
    /// A seat's first child holds its stake text, and a blank text means no stake.
    /// </summary>
    static int Stake(Transform seat)
    {
        string text = seat.GetChild(0).GetComponent<Text>().text;
        return text == string.Empty ? 0 : int.Parse(text);
    }

    /// <summary>
    /// The text at path, or null while it is not shown.
    /// </summary>
    static string Shown(string path)
    {
        GameObject found = GameObject.Find(path);
        return found == null ? null : found.GetComponent<Text>().text;
    }
}
