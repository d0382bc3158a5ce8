/*
 * Plays roulette in RT1 through the client UI against the test server and checks the table,
 * balance, printed slip, ball and wins. Each test makes its own Client, enters RT1 and places
 * chips by clicking paths under RT1/Table. Expected amounts are worked out from a starting balance
 * of 100000, and a single number pays 36 times its stake. Tests on results read the server room's
 * next number, and in power spin rounds its multiplier, before betting, then follow the ball and
 * the labels. Number 37 is shown as 00, which Shown maps, and Colour gives the colour expected for
 * a number.
 */
using System;
using System.Linq;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The roulette's jobs as a player runs them in RT1: entering, betting, submitting the slip and
/// the result.
/// </summary>
[Collection("engine")]
public class RouletteTests
{
    [Fact]
    public void ChipsGoOnNumbersAndGroupsDoubleClearAndStopAtTheLimit()
    {
        using (Client c = new Client(120))
        {
            c.Enter("RT1");
            c.Do("click RT1/Chips/Chip100");
            c.Do("click RT1/Table/17");
            c.Do("click RT1/Table/17");
            c.Do("click RT1/Table/RED");
            c.Do("click RT1/Table/0,00");
            // Two clicks on 17 stack to 200, so 200 + 100 + 100 = 400 is in play.
            Assert.Equal("200", c.Text("RT1/Table/17/Value"));
            Assert.Equal("100", c.Text("RT1/Table/RED/Value"));
            Assert.Equal("100", c.Text("RT1/Table/0,00/Value"));
            Assert.Equal("400", c.Text("RT1/InPlay"));
            Assert.Equal("99600", c.Text("RT1/Balance"));

            // Double doubles every stake, so 800 is in play.
            c.Do("click RT1/Double");
            Assert.Equal("400", c.Text("RT1/Table/17/Value"));
            Assert.Equal("200", c.Text("RT1/Table/RED/Value"));
            Assert.Equal("800", c.Text("RT1/InPlay"));
            Assert.Equal("99200", c.Text("RT1/Balance"));

            // A number takes at most 5000.
            c.Do("click RT1/Chips/Chip5000");
            // 17 already holds 400, and 400 + 5000 passes the limit, so the click changes nothing.
            c.Do("click RT1/Table/17");
            Assert.Equal("400", c.Text("RT1/Table/17/Value"));
            Assert.Equal("99200", c.Text("RT1/Balance"));

            c.Do("click RT1/Clear");
            Assert.Equal(string.Empty, c.Text("RT1/Table/17/Value"));
            Assert.Equal(string.Empty, c.Text("RT1/Table/RED/Value"));
            Assert.Equal("0", c.Text("RT1/InPlay"));
            Assert.Equal("100000", c.Text("RT1/Balance"));
        }
    }

    [Fact]
    public void TheSlipIsSavedPrintedWithItsGroupsAndRepeats()
    {
        using (Client c = new Client(60))
        {
            c.Enter("RT1");
            DateTime start = DateTime.Now;
            c.Do("click RT1/Chips/Chip10");
            c.Do("click RT1/Table/37");
            c.Do("click RT1/Table/C1");
            c.Do("click RT1/Table/R1");
            c.Do("click RT1/Table/1,2");
            c.Do("click RT1/Bet");
            Assert.True(c.RunUntil(() => c.Text("RT1/Status").StartsWith("Bet Saved, Ticket ID: ")));
            Assert.Equal(string.Empty, c.Text("RT1/Table/37/Value"));
            string ticket = c.Text("RT1/Status").Substring("Bet Saved, Ticket ID: ".Length);

            string pdf = c.Printed(start, ticket.Insert(ticket.Length / 2, "RT")).Single();
            // Collapses runs of spaces in each line so the layout's column spacing does not affect
            // the matches.
            string[] lines = Client.PdfText(pdf).Split('\n').Select(l => string.Join(" ", l.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))).ToArray();
            Assert.Contains("00 10", lines);
            Assert.Contains("Column 1 10", lines);
            Assert.Contains("Line 3 10", lines);
            Assert.Contains("1,2 10", lines);

            // Read after the slip is saved, so Repeat's charge of four 10 chips is measured from
            // here.
            string balance = c.Text("RT1/Balance");
            c.Do("click RT1/Repeat");
            Assert.Equal("10", c.Text("RT1/Table/37/Value"));
            Assert.Equal("10", c.Text("RT1/Table/1,2/Value"));
            Assert.Equal((int.Parse(balance) - 40).ToString(), c.Text("RT1/Balance"));
        }
    }

    [Fact]
    public void TheBallRunsToTheDrawnNumberShownInItsColourMarkedAndPaidAndEnteringAgainShowsIt()
    {
        using (Client c = new Client(14))
        {
            GameRoom room = c.Server.Room("RT1");
            // More than 12 s left, so the bet falls in the round whose NextResult is read below.
            Assert.True(c.RunUntil(() => room.SecondsLeft > 12, 30));
            c.Enter("RT1");
            GameR view = UIManager.Instance.game.GetComponent<GameR>();
            BallR ball = view.wheel.GetComponent<WheelR1>().ball;
            string drawn = room.NextResult;
            // Wins are paid into the balance with auto claim on.
            Toggle autoClaim = GameObject.Find("Header/AutoClaim").GetComponent<Toggle>();
            // Waits for the box to be unlocked and off, then for it to be on after the click, so
            // the bet is placed with auto claim set.
            Assert.True(c.RunUntil(() => autoClaim.interactable && !autoClaim.isOn, 5));
            c.Do("click Header/AutoClaim");
            Assert.True(c.RunUntil(() => autoClaim.interactable && autoClaim.isOn, 5));
            c.Do("click RT1/Chips/Chip100");
            c.Do("click RT1/Table/" + drawn);
            c.Do("click RT1/Bet");
            Assert.True(c.RunUntil(() => c.Text("RT1/Status").StartsWith("Bet Saved")));
            Assert.Equal("99900", c.Text("RT1/Balance"));

            // First the ball must be running on the spinning part of the wheel, then it must come
            // to rest in the pocket named after the drawn number.
            Assert.True(c.RunUntil(() => ball.gameObject.activeInHierarchy && ball.enabled && ball.transform.parent == view.spinWheelCtrl.transform, 40));
            Assert.True(c.RunUntil(() => !ball.enabled && ball.transform.parent.name == "Pocket" + drawn, 15));
            Assert.True(c.RunUntil(() => view.Result.gameObject.activeInHierarchy && view.Result.text == Shown(drawn), 5));
            Assert.Equal(Colour(drawn), view.Result.color);
            Assert.True(UIManager.Instance.winMarker.activeSelf);
            // The win marker sits on the drawn number's bet button, indexed by the number.
            Assert.Equal(view.BetButtons[int.Parse(drawn)].transform.position, UIManager.Instance.winMarker.transform.position);
            Assert.Equal("3600", c.Text("RT1/Win"));
            Assert.Equal(Shown(drawn), c.Text("RT1/History/H0/Number"));
            // 99900 + 3600 = 103500 once the win is claimed automatically.
            Assert.True(c.RunUntil(() => c.Text("RT1/Balance") == "103500", 5));
            Assert.Equal("Place Your Bets", c.Text("RT1/Status"));

            // Entering again, the ball rests in the drawn pocket and the history shows its colour.
            c.Do("click Header/Close");
            Assert.True(c.RunUntil(() => GameObject.Find("Lobby/RT1") != null));
            c.Enter("RT1");
            view = UIManager.Instance.game.GetComponent<GameR>();
            Assert.Equal(Shown(drawn), c.Text("RT1/History/H0/Number"));
            Assert.Equal(Colour(drawn), GameObject.Find("RT1/History/H0/Number").GetComponent<Text>().color);
            Assert.Equal("Pocket" + drawn, view.wheel.GetComponent<WheelR1>().ball.transform.parent.name);
            Assert.Contains("RT", c.Text("RT1/RoomID"));
            Assert.Equal("103500", c.Text("RT1/Balance"));
        }
    }

    [Fact]
    public void APowerSpinRoundShowsItsImageAndPaysThePrizeTimesItsValue()
    {
        using (Client c = new Client(14, powerSpin: 1))
        {
            GameRoom room = c.Server.Room("RT1");
            Assert.True(c.RunUntil(() => room.SecondsLeft > 12, 30));
            c.Enter("RT1");
            Galnevio.GameController controller = Galnevio.GameController.Instance;
            string round = controller.spinID;
            string drawn = room.NextResult;
            int power = room.NextPower;
            // A power spin round carries a multiplier of at least 2.
            Assert.True(power >= 2);
            Assert.NotNull(GameObject.Find("RT1/PowerSpin"));
            c.Do("click RT1/Chips/Chip10");
            c.Do("click RT1/Table/" + drawn);
            c.Do("click RT1/Bet");
            Assert.True(c.RunUntil(() => c.Text("RT1/Status").StartsWith("Bet Saved, Ticket ID: ")));
            string ticket = c.Text("RT1/Status").Substring("Bet Saved, Ticket ID: ".Length);
            // A 10 chip on one number wins 360, times the power; e.g. power 3 gives 1080.
            string won = (360 * power).ToString();
            Assert.True(c.RunUntil(() => c.Text("RT1/Win") == won, 20));

            // The history marks the tickets of the client's open round, so it is loaded once the next one opens.
            Assert.True(c.RunUntil(() => controller.spinID != round, 20));
            c.Do("click RT1/Info");
            c.Do("click InfoPanel/Results");
            Assert.True(c.RunUntil(() => GameObject.Find("0R/result/Text") != null));
            // The results row shows the display number, so 37 with power 3 reads "00 - 3X"; the
            // ticket row below uses the raw number and "-3X".
            Assert.Equal(Shown(drawn) + " - " + power + "X", c.Text("0R/result/Text"));
            c.Do("click InfoPanel/History");
            Assert.True(c.RunUntil(() => GameObject.Find(ticket + "H") != null));
            Assert.Equal(won, c.Text(ticket + "H/WonTxt/Text"));
            Assert.Equal(drawn + " -" + power + "X", c.Text(ticket + "H/ResultTxt/Text"));
            DateTime start = DateTime.Now;
            // Selects the ticket row before claiming, and the claim slip is printed with the
            // amount won.
            c.Do("click " + ticket + "H");
            c.Do("click InfoPanel/HistoryTab/Claim");
            Assert.Contains(ticket, Client.PdfText(c.Printed(start, "Claim Points : " + won).Single()));
        }
    }

    static string Shown(string number)
    {
        // 37 is displayed as 00.
        return number == "37" ? "00" : number;
    }

    static Color Colour(string number)
    {
        // The red numbers; 0 and 37 are green, and every other number is black.
        int[] red = { 1, 3, 5, 7, 9, 12, 14, 16, 18, 19, 21, 23, 25, 27, 30, 32, 34, 36 };
        return red.Contains(int.Parse(number)) ? Color.red : number == "0" || number == "37" ? Color.green : Color.black;
    }
}
