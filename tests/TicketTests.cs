/*
 * Checks ticket handling in TC1 end to end, reading printed slips back as PDF text and, for the
 * bet slip, as a barcode. Enter waits for the print queue reported by lpstat to empty, then starts
 * a client with 10 second rounds and enters TC1, so each test finds only its own slips. Bet places
 * chips while more than 6 seconds remain and returns the new ticket id, WinningSeat reads the seat
 * the server's next result ends with, and NextRound waits for a new round. Stakes are 2 points a
 * seat, so a single win pays 18; the balance checks below rest on these sums.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using Galnevio;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Tickets as a player handles them in TC1, against the server stand-in, each slip read back
/// from the PDF printer: the bet slip, the history, claim, claim all, cancel, reprint, the
/// results, report and pay slip tabs, and auto claim.
/// </summary>
[Collection("engine")]
public class TicketTests
{
    [Fact]
    public void ASubmittedSlipPrintsItsTicketWithTheBarcodeOfItsId()
    {
        using (Client c = Enter())
        {
            DateTime since = DateTime.Now;
            // Two seats at 2 points each make the Total Point of 4 and the item row 5 2 12 2
            // checked below.
            int id = Bet(c, "5", "12");
            string gameId = GameController.Instance.spinID;
            string pdf = c.Printed(since, "Game ID : " + gameId).Single();
            string text = Client.PdfText(pdf);
            foreach (string line in new[] { "Lucky Casino", "Agent : alice", "Game Name : Triple Chance timer", "Total Point : 4" })
            {
                Assert.Contains(line, text);
            }
            Assert.Matches(@"Draw Time : \d\d:\d\d:\d\d", text);
            Assert.Matches(@"Ticket Time : \d{4}-\d\d-\d\d \d\d:\d\d:\d\d", text);
            Assert.Matches(@"Item\s+point\s+Item\s+point\s+Item\s+point\s+5\s+2\s+12\s+2", text);
            // The printed id has TC after its first two digits, so id 12345 prints as 12TC345,
            // while the barcode holds the plain id.
            Assert.Contains(id.ToString().Insert(2, "TC"), text);
            Assert.Equal(id.ToString(), Barcode(pdf));
        }
    }

    [Fact]
    public void HistoryListsTodaysTicketsWithTheirBetsAndPages()
    {
        using (Client c = Enter())
        {
            int id = Bet(c, "5", "12");
            OpenHistory(c);
            string row = id + "H";
            Assert.Equal(id.ToString(), c.Text(row + "/TicketIDTxt/Text"));
            Assert.Equal("4", c.Text(row + "/BetTxt/Text"));
            Assert.Equal(GameController.Instance.spinID, c.Text(row + "/GameIdTxt/Text"));
            c.Do("click " + row);
            c.Do("click InfoPanel/HistoryTab/Details");
            c.Run(0.1);
            Assert.Equal("Single : 5", c.Text("InfoPanel/BetDetails/Bets/Viewport/Content/5D/Seat/Text"));
            Assert.Equal("Double : 12", c.Text("InfoPanel/BetDetails/Bets/Viewport/Content/12D/Seat/Text"));
            Assert.False(Interactable("InfoPanel/HistoryTab/Next"));

            // Past 200 tickets a second page opens; these slips are not printed.
            UIManager.Instance.Print = false;
            for (int i = 0; i < 201; i++)
            {
                c.Do("click 5");
                c.Do("click TC1/Bet");
            }
            // Ticket ids run consecutively, so the last of the 201 new tickets has id + 201.
            Assert.True(c.RunUntil(() => GameController.Instance.ticketID == (id + 201).ToString()));
            OpenHistory(c);
            Assert.True(Interactable("InfoPanel/HistoryTab/Next"));
            c.Do("click InfoPanel/HistoryTab/Next");
            Assert.True(c.RunUntil(() => c.Text("InfoPanel/HistoryTab/Page") == "2"));
            Assert.True(Interactable("InfoPanel/HistoryTab/Prev") && !Interactable("InfoPanel/HistoryTab/Next"));
            // With 202 tickets in all, id + 1 lands on page 2 while id + 2 stays on page 1.
            Assert.NotNull(GameObject.Find((id + 1) + "H"));
            Assert.Null(GameObject.Find((id + 2) + "H"));

            // The date search runs again, and a request that fails ends its loading.
            Func<bool> searchEnded = () => !GameObject.Find("InfoPanel/HistoryTab/Loading") && Interactable("InfoPanel/HistoryTab/View");
            c.Do("click InfoPanel/HistoryTab/View");
            Assert.True(c.RunUntil(searchEnded));
            // Web requests now go through a proxy at port 1, where the search request fails, and
            // the search must still end its loading and free View.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:1");
            c.Do("click InfoPanel/HistoryTab/View");
            Assert.True(c.RunUntil(searchEnded));
        }
    }

    [Fact]
    public void AWinningTicketIsClaimedOnceAfterItsRoundWithItsSlip()
    {
        using (Client c = Enter())
        {
            // The seat is read before betting, while NextResult still names the result of the
            // round being bet on.
            string seat = WinningSeat(c);
            int id = Bet(c, seat);
            OpenHistory(c);
            c.Do("click " + id + "H");
            // A claim during the ticket's own round is refused with Last Spin Can't Be Claimed.
            c.Do("click InfoPanel/HistoryTab/Claim");
            Assert.Equal("Last Spin Can't Be Claimed", c.Text("TC1/Status"));
            c.Do("click InfoPanel/HistoryTab/Details");
            Assert.NotNull(GameObject.Find("InfoPanel/BetDetails/Bets/Viewport/Content/" + seat + "D"));

            NextRound(c);
            DateTime since = DateTime.Now;
            int balance = GameController.Instance.balance;
            OpenHistory(c);
            c.Do("click " + id + "H");
            c.Do("click InfoPanel/HistoryTab/Claim");
            // The second claim must report Ticket Already Claimed and leave the balance raised
            // only once, by 18, with a single claim slip.
            c.Do("click " + id + "H");
            c.Do("click InfoPanel/HistoryTab/Claim");
            Assert.True(c.RunUntil(() => c.Text("TC1/Status") == "Ticket Already Claimed"));
            Assert.Equal((balance + 18).ToString(), c.Text("Header/Balance"));
            string slip = Client.PdfText(c.Printed(since, "TICKET ID: " + id).Single());
            Assert.Contains("CLAIM TICKET", slip);
            Assert.Contains("Claim Points : 18", slip);
        }
    }

    [Fact]
    public void ClaimAllClaimsEveryWinAndPrintsEachSlip()
    {
        using (Client c = Enter())
        {
            string seat = WinningSeat(c);
            int first = Bet(c, seat);
            // The second ticket has two chips on the seat, so it claims 36; with the first
            // ticket's 18 the balance rises by 54.
            int second = Bet(c, seat, seat);
            NextRound(c);
            DateTime since = DateTime.Now;
            int balance = GameController.Instance.balance;
            OpenHistory(c);
            c.Do("click InfoPanel/HistoryTab/ClaimAll");
            Assert.True(c.RunUntil(() => c.Text("Header/Balance") == (balance + 54).ToString()));
            Assert.Equal("Win Added", c.Text("TC1/Status"));
            Assert.Contains("Claim Points : 18", Client.PdfText(c.Printed(since, "TICKET ID: " + first).Single()));
            Assert.Contains("Claim Points : 36", Client.PdfText(c.Printed(since, "TICKET ID: " + second).Single()));
        }
    }

    [Fact]
    public void CancellingATicketOfTheOpenRoundRefundsItAndPrintsItsSlip()
    {
        using (Client c = Enter())
        {
            int first = Bet(c, "5", "12");
            int second = Bet(c, "7");
            int balance = GameController.Instance.balance;
            DateTime since = DateTime.Now;
            OpenHistory(c);
            c.Do("click " + first + "H");
            c.Do("click InfoPanel/HistoryTab/Cancel");
            Assert.True(c.RunUntil(() => c.Text("TC1/Status") == "Ticket Canceled"));
            // Cancelling in the open round refunds the ticket's 4 points and prints a cancel slip
            // naming it.
            Assert.Equal((balance + 4).ToString(), c.Text("Header/Balance"));
            string slip = Client.PdfText(c.Printed(since, "CANCEL TICKET").Single());
            Assert.Contains("Ticket ID: " + first, slip);
            Assert.Contains("Total Point : 4", slip);

            NextRound(c);
            balance = GameController.Instance.balance;
            OpenHistory(c);
            c.Do("click " + second + "H");
            // Once its round has passed, the second ticket's cancel fails; the fixed one second
            // wait gives the reply time, and the balance stays unchanged.
            c.Do("click InfoPanel/HistoryTab/Cancel");
            c.Run(1);
            Assert.Equal("Ticket Cancel Failed", c.Text("TC1/Status"));
            Assert.Equal(balance.ToString(), c.Text("Header/Balance"));
        }
    }

    [Fact]
    public void TheTabsReprintShowResultsReportAndPaySlipAndTheRulesTabOpens()
    {
        using (Client c = Enter())
        {
            DateTime since = DateTime.Now;
            int id = Bet(c, "3", "12");
            // The result is read before the round ends so the results tab row can be checked
            // against it later.
            string result = c.Server.Room("TC1").NextResult;
            OpenHistory(c);
            c.Do("click " + id + "H");
            c.Do("click InfoPanel/HistoryTab/Reprint");
            Assert.Equal("Ticket Reprinted Successfully", c.Text("TC1/Status"));
            // The reprint adds a second slip with the same game id, so two slips are looked for
            // since the bet.
            Assert.Equal(2, c.Printed(since, "Game ID : " + GameController.Instance.spinID, 2).Count);

            c.Do("click InfoPanel/PaySlip");
            Assert.True(c.RunUntil(() => GameObject.Find("InfoPanel/PaySlipTab/Double/Viewport/Content/PaySlipRow(Clone)/PrizeTxt") != null));
            // The pay slip lists 180 for a double and 18 for a single.
            Assert.Equal("180", c.Text("InfoPanel/PaySlipTab/Double/Viewport/Content/PaySlipRow(Clone)/PrizeTxt"));
            Assert.Equal("18", c.Text("InfoPanel/PaySlipTab/Single/Viewport/Content/PaySlipRow(Clone)/PrizeTxt"));

            c.Do("click InfoPanel/Report");
            Assert.True(c.RunUntil(() => GameObject.Find("InfoPanel/ReportPanel/Sheet/Print") != null));
            Assert.Contains("Play Points : 4", c.Text("InfoPanel/ReportPanel/Sheet/Text"));
            c.Do("click InfoPanel/ReportPanel/Sheet/Print");
            Assert.Contains("Tickets : 1", Client.PdfText(c.Printed(since, "REPORT").Single()));

            c.Do("click InfoPanel/Rules");
            // Opening Rules replaces the report panel rather than stacking on it.
            Assert.True(GameObject.Find("InfoPanel/RulesTab") != null && GameObject.Find("InfoPanel/ReportPanel") == null);

            NextRound(c);
            OpenHistory(c);
            c.Do("click InfoPanel/Results");
            Assert.True(c.RunUntil(() => GameObject.Find("0R/result/Text") != null));
            // The first row of the results tab shows the round's result followed by " - 1 X".
            Assert.Equal(result + " - 1 X", c.Text("0R/result/Text"));
            c.Do("click InfoPanel/ResultTab/Calendar/Open");
            // Prev in the calendar moves to yesterday, and viewing that date leaves no result
            // rows.
            c.Do("click InfoPanel/ResultTab/Calendar/Popup/Prev");
            c.Do("click InfoPanel/ResultTab/View");
            Assert.Equal(DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd"), c.Text("InfoPanel/ResultTab/Calendar/Date"));
            Assert.True(c.RunUntil(() => GameObject.Find("0R") == null && Interactable("InfoPanel/ResultTab/View")));
        }
    }

    [Fact]
    public void AutoClaimOnPaysAndPrintsOnlyTheRoundsWinningTicketsAndOffLeavesThemUnclaimed()
    {
        using (Client c = Enter())
        {
            // AutoClaim is clicked only once its toggle becomes interactable.
            Assert.True(c.RunUntil(() => GameObject.Find("Header/AutoClaim").GetComponent<Toggle>().interactable));
            c.Do("click Header/AutoClaim");
            Assert.True(c.RunUntil(() => UIManager.Instance.AutoClaim));
            DateTime since = DateTime.Now;
            int balance = GameController.Instance.balance;
            string seat = WinningSeat(c);
            int won = Bet(c, seat);
            // The losing seat is the next seat modulo 10, so a winning 7 gives 8 and a winning 9
            // gives 0.
            int lost = Bet(c, ((int.Parse(seat) + 1) % 10).ToString());
            NextRound(c);
            Assert.Contains("Claim Points : 18", Client.PdfText(c.Printed(since, "TICKET ID: " + won).Single()));
            // Waiting for an empty print queue makes the missing slip for the losing ticket mean
            // it was never printed rather than still in the queue.
            Assert.True(c.RunUntil(() => Client.Run("lpstat", "-o") == string.Empty));
            Assert.Empty(c.Printed(since, "TICKET ID: " + lost, 1, 0));
            // Both stakes of 2 come off and 18 goes on, so the balance ends 14 above where it
            // stood: 18 - 2 - 2 = 14.
            Assert.True(c.RunUntil(() => c.Text("Header/Balance") == (balance + 14).ToString()));

            c.Do("click Header/AutoClaim");
            Assert.True(c.RunUntil(() => !UIManager.Instance.AutoClaim));
            int id = Bet(c, WinningSeat(c));
            NextRound(c);
            OpenHistory(c);
            // With auto claim off the winning ticket stays unclaimed, so only its stake of 2 comes
            // off and the balance ends 12 above the start.
            Assert.Equal("no", c.Text(id + "H/ClaimTxt/Text"));
            Assert.Equal((balance + 12).ToString(), c.Text("Header/Balance"));
        }
    }

    static Client Enter()
    {
        // Slips of earlier tests are all out before this one's are looked for.
        Stopwatch clock = Stopwatch.StartNew();
        // The queue is polled every 200 ms for at most 30 seconds; after that the test goes on
        // regardless.
        while (Client.Run("lpstat", "-o") != string.Empty && clock.Elapsed.TotalSeconds < 30)
        {
            Thread.Sleep(200);
        }
        Client c = new Client(roundSeconds: 10);
        c.Enter("TC1");
        return c;
    }

    /// <summary>
    /// Stakes a chip on each seat while bets are open, sends the slip and returns its ticket id.
    /// </summary>
    static int Bet(Client c, params string[] seats)
    {
        // More than 6 seconds left leaves time for the clicks and the submit to land before
        // betting closes.
        Assert.True(c.RunUntil(() => c.Server.Room("TC1").SecondsLeft > 6));
        string before = GameController.Instance.ticketID;
        foreach (string seat in seats)
        {
            c.Do("click " + seat);
        }
        c.Do("click TC1/Bet");
        // A changed ticketID is the sign that the slip was accepted; the new id is parsed as a
        // whole number.
        Assert.True(c.RunUntil(() => GameController.Instance.ticketID != before));
        return int.Parse(GameController.Instance.ticketID);
    }

    static string WinningSeat(Client c)
    {
        string result = c.Server.Room("TC1").NextResult;
        // Only the last character of the result counts, so a result ending in 7 names seat 7.
        return result.Substring(result.Length - 1);
    }

    static void NextRound(Client c)
    {
        string round = GameController.Instance.spinID;
        // Waiting for more than 6 seconds left in the new round lets a following Bet start at
        // once.
        Assert.True(c.RunUntil(() => GameController.Instance.spinID != round && c.Server.Room(UIManager.Instance.game.name).SecondsLeft > 6));
    }

    static void OpenHistory(Client c)
    {
        c.Do("click TC1/Info");
        // All is clicked only after the history has finished loading.
        Assert.True(c.RunUntil(() => !GameObject.Find("InfoPanel/HistoryTab/Loading")));
        c.Do("click InfoPanel/HistoryTab/All");
    }

    static bool Interactable(string path)
    {
        // Find returns null for a missing or inactive path, so calling GetComponent on it throws
        // instead of returning false.
        return GameObject.Find(path).GetComponent<Button>().interactable;
    }

    static string Barcode(string pdf)
    {
        // GetTempFileName creates an empty file, and pdftoppm with -singlefile writes its image to
        // that name plus .png, which is the file opened below.
        string png = Path.GetTempFileName();
        Client.Run("pdftoppm", "-png -r 150 -singlefile \"" + pdf + "\" \"" + png + "\"");
        using (Bitmap page = new Bitmap(png + ".png"))
        {
            ZXing.BarcodeReader reader = new ZXing.BarcodeReader();
            // TryHarder makes ZXing spend more effort searching the 150 dpi page for the barcode.
            reader.Options.TryHarder = true;
            return reader.Decode(page).Text;
        }
    }
}
