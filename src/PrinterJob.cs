/*
 * Turns a game record into a plain-text ticket and prints it, with a Code 128 barcode of the
 * ticket number, on the default printer through System.Drawing.Printing. CreateData chooses the
 * text layout from the print type and UIManager.Instance.gameType. It uses helper methods to turn
 * coded seat numbers into card or roulette labels and to pad columns with spaces, then passes the
 * header, body and footer to CreateFile. CreateFile stores the print type in PT, the text in
 * streamDataReader and the barcode bytes in barcodeReader, and then calls Print. The PrintPage
 * handlers read those fields while Print runs, so the fields must be set before each Print call.
 * CreateReportData prints any text through the same text field with a second handler that draws no
 * barcode.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Text;
using UnityEngine;
using Font = System.Drawing.Font;
using FontStyle = System.Drawing.FontStyle;

/// <summary>
/// A MonoBehaviour, so it sits on a scene object. It gets the agent name from
/// GameController.Instance and the game type from UIManager.Instance each time it builds a ticket,
/// so both singletons must exist before CreateData is called.
/// </summary>
public class PrinterJob : MonoBehaviour
{
    /// <summary>
    /// Holds the TEMP environment folder with a trailing backslash, set in Start. If TEMP is not
    /// set, the null result concatenates to just the backslash.
    /// </summary>
    string pathToDownload;
    /// <summary>
    /// Reader over the text being printed. Each CreateFile or CreateReportData call replaces it,
    /// and the PrintPage handlers consume it line by line, so two prints must not overlap on one
    /// instance.
    /// </summary>
    StreamReader streamDataReader;
    /// <summary>
    /// Wraps the barcode image bytes built in CreateFile; pd_PrintPage decodes its BaseStream as an
    /// image.
    /// </summary>
    StreamReader barcodeReader;

    /// <summary>
    /// Chooses the ticket layout. BETSAVED and REPRINT print the bet list with the marked ticket
    /// number and a barcode. CANCEL prints a short cancel slip. ALL_CLAIM, AUTO_CLAIM and CLAIM
    /// share one claim layout.
    /// </summary>
    public enum PrintType
    {
        ALL_CLAIM,
        AUTO_CLAIM,
        BETSAVED,
        REPRINT,
        CLAIM,
        CANCEL
    }
    /// <summary>
    /// Print type of the ticket in progress. CreateFile sets it before printing, and pd_PrintPage
    /// reads it to decide whether to draw the barcode.
    /// </summary>
    PrintType PT;

    /// <summary>
    /// Set by CreateFile to true for BETSAVED, REPRINT and CANCEL, and to false for the claim
    /// types.
    /// </summary>
    bool tickIDResize;

    // Use this for initialization
    void Start()
    {
        // Unity calls Start once before the first frame, so pathToDownload is empty until then.
        pathToDownload = Environment.GetEnvironmentVariable("TEMP") + @"\";
    }

    /// <summary>
    /// Returns 0 for any text int.TryParse rejects, such as null, "" or "12a", because TryParse
    /// sets the out value to 0 on failure. A parsed "0" therefore looks the same as a failed parse.
    /// </summary>
    private static int parseInt(string data)
    {
        int number;
        int.TryParse(data, out number);
        return number;
    }

    /// <summary>
    /// Padding placed after a seat number or chip value in the three-pair bet rows. Lengths 1 to 5
    /// get 8, 6, 4, 2 and 0 spaces, and any other length gets none. For example, seat "7" is
    /// followed by 8 spaces, and a five-digit chip count is followed by nothing.
    /// </summary>
    static string spacing(int length)
    {
        string space = string.Empty;
        switch (length)
        {
            case 1:
                space = "        ";
                break;
            case 2:
                space = "      ";
                break;
            case 3:
                space = "    ";
                break;
            case 4:
                space = "  ";
                break;
            case 5:
                space = string.Empty;
                break;
        }
        return space;
    }

    /// <summary>
    /// Padding after a rank-then-suit label from JJResultProcess or JJ16ResultProcess. Jack labels
    /// get one space more than queen, king and ace labels. Any other text, including the empty
    /// label produced for an unrecognised code, gets no padding.
    /// </summary>
    string groupSpacing(string card)
    {
        string space = string.Empty;
        switch (card)
        {
            case "JH":
            case "JS":
            case "JD":
            case "JC":
                space = "           ";
                break;
            case "QH":
            case "QS":
            case "QD":
            case "QC":
            case "KH":
            case "KS":
            case "KD":
            case "KC":
                space = "          ";
                break;
            case "AH":
            case "AS":
            case "AD":
            case "AC":
                space = "          ";
                break;
        }
        return space;
    }

    /// <summary>
    /// Padding after a suit-then-rank label from JJ52ResultProcess. The initial value is always
    /// replaced, because the switch has a default. Ten labels such as "H10" are a character longer
    /// than the others and get one space less than Q, K and A. Jacks and the plain number ranks
    /// (the default case) get one space more.
    /// </summary>
    string groupSpacing52(string card)
    {
        string space = "           ";
        switch (card)
        {
            case "HJ":
            case "SJ":
            case "DJ":
            case "CJ":
                space = "            ";
                break;
            case "HQ":
            case "SQ":
            case "DQ":
            case "CQ":
            case "HK":
            case "SK":
            case "DK":
            case "CK":
                space = "           ";
                break;
            case "HA":
            case "SA":
            case "DA":
            case "CA":
                space = "           ";
                break;
            case "H10":
            case "S10":
            case "D10":
            case "C10":
                space = "          ";
                break;
            default:
                space = "            ";
                break;
        }
        return space;
    }

    /// <summary>
    /// Padding after a chip value in the grouped bet rows, chosen by the value's digit count.
    /// Counts 1 to 5, 8, 9 and 11 have set pads. Any other count, such as 6, 7 or 10, gets no
    /// padding, so a seven-digit stake runs straight into the next column.
    /// </summary>
    string groupBetSpacing(int length)
    {
        string space = string.Empty;
        switch (length)
        {
            case 1:
                space = "              ";
                break;
            case 2:
                space = "            ";
                break;
            case 3:
                space = "          ";
                break;
            case 4:
                space = "        ";
                break;
            case 5:
                space = "         ";
                break;
            case 11:
                space = "             ";
                break;
            case 8:
                space = "                   ";
                break;
            case 9:
                space = "                 ";
                break;
        }
        return space;
    }

    /// <summary>
    /// Builds the two-column grouped bet list for GameJJ1, Game16C and Game52C, with two bets per
    /// text line. Only the first 200 bets are printed. For any other game type the switch matches
    /// nothing and the result is empty. For example, three bets give one line with bets 0 and 1,
    /// then a line with bet 2 followed by ten-space fillers.
    /// </summary>
    string groupBetItems(List<GroupBets> groupBet)
    {
        string temp1 = string.Empty;
        string temp2 = string.Empty;
        string temp3 = string.Empty;
        string temp4 = string.Empty;
        string totalString = string.Empty;
        int length = groupBet.Count > 200 ? 200 : groupBet.Count;
        string seatNoCard = string.Empty;
        int seatNoCardCount = 0;

        string seatNoCard2 = string.Empty;
        int seatNoCard2Count = 0;

        for (int i = 0; i < length; i++)
        {
            // The game type is read again on every pass, so a change in UIManager during the loop
            // would switch the label format partway through the list.
            switch (UIManager.Instance.gameType)
            {
                case UIManager.GameType.GameJJ1:
                    seatNoCard = JJResultProcess(groupBet[i].seatNo);
                    // Despite its name, this holds the digit count of the chip value, which picks
                    // the padding after the chips, not after the label.
                    seatNoCardCount = groupBet[i].chips.ToString().Length;
                    temp1 = JJResultProcess(groupBet[i].seatNo) + groupSpacing(seatNoCard);
                    temp2 = groupBet[i].chips + groupBetSpacing(seatNoCardCount);
                    // Pairs the next bet onto the same line. The extra i++ stops the loop from
                    // printing that bet again on the following line.
                    if (i + 1 < length)
                    {
                        seatNoCard2 = JJResultProcess(groupBet[i + 1].seatNo);
                        seatNoCard2Count = groupBet[i + 1].chips.ToString().Length;
                        temp3 = JJResultProcess(groupBet[i + 1].seatNo) + groupSpacing(seatNoCard2);
                        temp4 = groupBet[i + 1].chips + groupBetSpacing(seatNoCard2Count);
                        i++;
                    }
                    else
                    {
                        // An odd bet count leaves the last line with only one bet, so fillers
                        // stand in for the missing second column.
                        temp3 = "          ";
                        temp4 = "          ";
                    }
                    totalString += temp1 + temp2 + string.Empty + temp3 + temp4 + "\n";
                    break;
                case UIManager.GameType.Game16C:
                    seatNoCard = JJ16ResultProcess(groupBet[i].seatNo);
                    seatNoCardCount = groupBet[i].chips.ToString().Length;
                    temp1 = JJ16ResultProcess(groupBet[i].seatNo) + groupSpacing(seatNoCard);
                    temp2 = groupBet[i].chips + groupBetSpacing(seatNoCardCount);
                    if (i + 1 < length)
                    {
                        seatNoCard2 = JJ16ResultProcess(groupBet[i + 1].seatNo);
                        seatNoCard2Count = groupBet[i + 1].chips.ToString().Length;
                        temp3 = JJ16ResultProcess(groupBet[i + 1].seatNo) + groupSpacing(seatNoCard2);
                        temp4 = groupBet[i + 1].chips + groupBetSpacing(seatNoCard2Count);
                        i++;
                    }
                    else
                    {
                        temp3 = "          ";
                        temp4 = "          ";
                    }
                    totalString += temp1 + temp2 + string.Empty + temp3 + temp4 + "\n";
                    break;
                case UIManager.GameType.Game52C:
                    seatNoCard = JJ52ResultProcess(groupBet[i].seatNo);
                    seatNoCardCount = groupBet[i].chips.ToString().Length;
                    // Game52C labels put the suit first (for example "DQ"), so they need
                    // groupSpacing52 rather than groupSpacing.
                    temp1 = JJ52ResultProcess(groupBet[i].seatNo) + groupSpacing52(seatNoCard);
                    temp2 = groupBet[i].chips + groupBetSpacing(seatNoCardCount);
                    if (i + 1 < length)
                    {
                        seatNoCard2 = JJ52ResultProcess(groupBet[i + 1].seatNo);
                        seatNoCard2Count = groupBet[i + 1].chips.ToString().Length;
                        temp3 = JJ52ResultProcess(groupBet[i + 1].seatNo) + groupSpacing52(seatNoCard2);
                        temp4 = groupBet[i + 1].chips + groupBetSpacing(seatNoCard2Count);
                        i++;
                    }
                    else
                    {
                        temp3 = "          ";
                        temp4 = "          ";
                    }
                    totalString += temp1 + temp2 + string.Empty + temp3 + temp4 + "\n";
                    break;
            }

        }
        return totalString;
    }

    /// <summary>
    /// Builds the three-column list of seat and chips pairs for the non-grouped games, capped at
    /// the first 200 bets. Each seat and each chip value is padded on its own by spacing. For
    /// example, four bets give a line with bets 0, 1 and 2, then a line with bet 3 followed by two
    /// pairs of fillers.
    /// </summary>
    static string betItems(List<Bets> bets)
    {
        string temp1 = string.Empty;
        string temp2 = string.Empty;
        string temp3 = string.Empty;
        string temp4 = string.Empty;
        string temp5 = string.Empty;
        string temp6 = string.Empty;
        string totalString = string.Empty;
        int length = bets.Count > 200 ? 200 : bets.Count;
        int len1 = 0, len2 = 0, len3 = 0, len4 = 0, len5 = 0, len6 = 0;
        for (int i = 0; i < length; i++)
        {
            len1 = bets[i].seatNo.Length;
            len2 = bets[i].chips.ToString().Length;
            temp1 = bets[i].seatNo + spacing(len1);
            temp2 = bets[i].chips + spacing(len2);
            // Each taken neighbour advances i, so the loop's own i++ then moves to the first bet
            // not yet printed.
            if (i + 1 < length)
            {
                len3 = bets[i + 1].seatNo.Length;
                len4 = bets[i + 1].chips.ToString().Length;
                temp3 = bets[i + 1].seatNo + spacing(len3);
                temp4 = bets[i + 1].chips + spacing(len4);
                i++;
            }
            else
            {
                // When there is no second bet, the check below also fails, so both remaining
                // columns become fillers.
                temp3 = "          ";
                temp4 = "          ";
            }

            // This check uses i after any advance above, so it looks at the third bet of the line.
            if (i + 1 < length)
            {
                len5 = bets[i + 1].seatNo.Length;
                len6 = bets[i + 1].chips.ToString().Length;
                temp5 = bets[i + 1].seatNo + spacing(len5);
                temp6 = bets[i + 1].chips + spacing(len6);
                i++;
            }
            else
            {
                temp5 = "          ";
                temp6 = "          ";
            }
            totalString += temp1 + temp2 + string.Empty + temp3 + temp4 + string.Empty + temp5 + temp6 + "\n";
        }
        return totalString;
    }

    /// <summary>
    /// Decodes a two-character code whose first digit is the rank (0 J, 1 Q, 2 K) and whose second
    /// digit is the suit (0 H, 1 S, 2 D, 3 C). For example, "12" gives "QD". Any other length
    /// returns an empty string. An unknown digit leaves its half empty, so "31" gives just "S". A
    /// null code throws on the Length check.
    /// </summary>
    static string JJResultProcess(string data)
    {
        string afterChanges = string.Empty;
        if (data.Length == 2)
        {
            string num1J = string.Empty;
            string num2T = string.Empty;

            switch (data.Substring(0, 1))
            {
                case "0":
                    num1J = "J";
                    break;
                case "1":
                    num1J = "Q";
                    break;
                case "2":
                    num1J = "K";
                    break;
            }

            switch (data.Substring(1, 1))
            {
                case "0":
                    num2T = "H";
                    break;
                case "1":
                    num2T = "S";
                    break;
                case "2":
                    num2T = "D";
                    break;
                case "3":
                    num2T = "C";
                    break;
            }
            afterChanges = num1J + num2T;
        }
        return afterChanges;
    }

    /// <summary>
    /// Same layout as JJResultProcess, but with four ranks: 0 A, 1 J, 2 Q, 3 K. For example, "03"
    /// gives "AC" and "21" gives "QS".
    /// </summary>
    static string JJ16ResultProcess(string data)
    {
        string afterChanges = string.Empty;
        if (data.Length == 2)
        {
            string num1J = string.Empty;
            string num2T = string.Empty;

            switch (data.Substring(0, 1))
            {
                case "0":
                    num1J = "A";
                    break;
                case "1":
                    num1J = "J";
                    break;
                case "2":
                    num1J = "Q";
                    break;
                case "3":
                    num1J = "K";
                    break;
            }

            switch (data.Substring(1, 1))
            {
                case "0":
                    num2T = "H";
                    break;
                case "1":
                    num2T = "S";
                    break;
                case "2":
                    num2T = "D";
                    break;
                case "3":
                    num2T = "C";
                    break;
            }
            afterChanges = num1J + num2T;
        }
        return afterChanges;
    }

    /// <summary>
    /// Decodes a suit digit (0 H, 1 S, 2 D, 3 C) followed by a rank number from 0 to 12 (A, 2 to
    /// 10, J, Q, K). The result is suit first: "211" gives "DQ" and "09" gives "H10". Codes shorter
    /// than two characters throw in Substring, and codes longer than three use only their second
    /// character as the rank. Unmatched parts are returned unchanged, so "4x" gives "4x".
    /// </summary>
    static string JJ52ResultProcess(string data)
    {
        string firstString;
        string secondString;

        firstString = data.Substring(0, 1);
        secondString = data.Substring(1, 1);

        // Ranks 10 to 12 need two digits, so three-character codes take both remaining characters
        // as the rank.
        if (data.Length == 3)
            secondString = data.Substring(1, 2);

        switch (firstString)
        {
            case "0":
                firstString = "H";
                break;
            case "1":
                firstString = "S";
                break;
            case "2":
                firstString = "D";
                break;
            case "3":
                firstString = "C";
                break;
        }

        switch (secondString)
        {
            case "0":
                secondString = "A";
                break;
            case "1":
                secondString = "2";
                break;
            case "2":
                secondString = "3";
                break;
            case "3":
                secondString = "4";
                break;
            case "4":
                secondString = "5";
                break;
            case "5":
                secondString = "6";
                break;
            case "6":
                secondString = "7";
                break;
            case "7":
                secondString = "8";
                break;
            case "8":
                secondString = "9";
                break;
            case "9":
                secondString = "10";
                break;
            case "10":
                secondString = "J";
                break;
            case "11":
                secondString = "Q";
                break;
            case "12":
                secondString = "K";
                break;
        }
        return firstString + secondString;
    }

    /// <summary>
    /// Display name printed on the ticket for each game type. Any other type prints an empty name.
    /// </summary>
    static string GameName()
    {
        string gameName = string.Empty;

        switch (UIManager.Instance.gameType)
        {
            case UIManager.GameType.TC1:
                gameName = "Triple Chance timer";
                break;
            case UIManager.GameType.GameS2W:
                gameName = "Fun Target timer";
                break;
            case UIManager.GameType.DOUBLE_CHANCE:
                gameName = "Double Chance timer";
                break;
            case UIManager.GameType.GameJJ1:
                gameName = "Lucky Card";
                break;
            case UIManager.GameType.Game16C:
                gameName = "16 Card Timer";
                break;
            case UIManager.GameType.Game52C:
                gameName = "52 Card Timer";
                break;
            case UIManager.GameType.RT1:
                gameName = "Roulette Timer";
                break;
        }
        return gameName;
    }

    /// <summary>
    /// Builds the ticket text from one history record, logs it, and hands the sections to
    /// CreateFile together with the ticket id. The index argument is passed on unchanged. The text
    /// is built again on every call, so a reprint shows the current agent name and game type rather
    /// than those at the time the bet was placed.
    /// </summary>
    public void CreateData(GameHistory gameHistory, PrinterJob.PrintType pType, int index)
    {
        string header = string.Empty;
        string header2 = string.Empty;
        string data = string.Empty;
        string footer = string.Empty;

        // Supplies the agent name printed on every layout.
        Galnevio.GameController gameController = Galnevio.GameController.Instance;

        string drawTime = gameHistory.drawT;
        string tickTime = gameHistory.tickTime;
        int tickID = gameHistory.ticketId;
        string gameId = gameHistory.gameId;

        string gameDetails = string.Empty;
        string betDetails = string.Empty;
        // newBetItem merges the BetS, BetD and BetT lists for the three-column games, and groupBet
        // collects the grouped bets for the card and roulette games. Only the BETSAVED and REPRINT
        // branches fill them.
        List<Bets> newBetItem = new List<Bets>();
        List<GroupBets> groupBet = new List<GroupBets>();
        string luckyNoAndTimeDetails = gameHistory.luckyNo;
        int playedPoints = gameHistory.playedChips;
        int claimPoints = gameHistory.winChips;

        // Every print type starts with these two header lines. The print handlers enlarge the
        // second line, because it is the second line read.
        header = "For Amusement Only" + "\n";
        header2 = "      Lucky Casino" + "\n";

        switch (pType)
        {
            case PrintType.BETSAVED:
                for (int i = 0; i < gameHistory.BetS.Count; i++)
                    newBetItem.Add(gameHistory.BetS[i]);
                for (int i = 0; i < gameHistory.BetD.Count; i++)
                    newBetItem.Add(gameHistory.BetD[i]);
                for (int i = 0; i < gameHistory.BetT.Count; i++)
                    newBetItem.Add(gameHistory.BetT[i]);
                for (int i = 0; i < gameHistory.groupBets.Count; i++)
                    groupBet.Add(gameHistory.groupBets[i]);

                // The default clause is listed first, but C# still tries the named cases before
                // it. Game types without their own case get the same layout as TC1.
                switch (UIManager.Instance.gameType)
                {
                    default:
                        gameDetails = "Agent : " + gameController.userName + "\n" + "Game ID : " + gameId + "\n" + "Game Name : " + GameName() + "\n";
                        betDetails = "Draw Time : " + drawTime + "\n" + "Ticket Time : " + tickTime + "\n" + "Total Point : " + playedPoints + "\n" + "Item   point" + "  Item   point" + "  Item   point" + "\n" + betItems(newBetItem) + "\n";
                        break;
                    // For DOUBLE_CHANCE, BetS is printed under "Andar" and BetD is printed after
                    // it under "Double"; BetT is left out. Each heading appears only when its list
                    // has bets, but the column header line is printed even when there are no Andar
                    // bets.
                    case UIManager.GameType.DOUBLE_CHANCE:
                        List<Bets> andarBets = new List<Bets>();
                        List<Bets> doubleBets = new List<Bets>();
                        for (int i = 0; i < gameHistory.BetS.Count; i++)
                            andarBets.Add(gameHistory.BetS[i]);
                        for (int i = 0; i < gameHistory.BetD.Count; i++)
                            doubleBets.Add(gameHistory.BetD[i]);

                        string totalMessage1 = andarBets.Count > 0 ? "Andar " + "\n" : string.Empty;
                        string totalMessage2 = doubleBets.Count > 0 ? "Double " + "\n" + betItems(doubleBets) + "\n" : string.Empty;
                        gameDetails = "Agent : " + gameController.userName + "\n" + "Game ID : " + gameId + "\n" + "Game Name : " + GameName() + "\n";
                        betDetails = "Draw Time : " + drawTime + "\n" + "Ticket Time : " + tickTime + "\n" + "Total Point : " + playedPoints + "\n" + "\n" + totalMessage1 + "Item   point" + "  Item   point" + "  Item   point" + "\n" + betItems(andarBets) + "\n" + totalMessage2;
                        break;
                    case UIManager.GameType.TC1:
                        gameDetails = "Agent : " + gameController.userName + "\n" + "Game ID : " + gameId + "\n" + "Game Name : " + GameName() + "\n";
                        betDetails = "Draw Time : " + drawTime + "\n" + "Ticket Time : " + tickTime + "\n" + "Total Point : " + playedPoints + "\n" + "Item   point" + "  Item   point" + "  Item   point" + "\n" + betItems(newBetItem) + "\n";
                        break;
                    case UIManager.GameType.GameS2W:
                        gameDetails = "Agent : " + gameController.userName + "\n" + "Game ID : " + gameId + "\n" + "Game Name : " + GameName() + "\n";
                        betDetails = "Draw Time : " + drawTime + "\n" + "Ticket Time : " + tickTime + "\n" + "Total Point : " + playedPoints + "\n" + "Item   point" + "  Item   point" + "  Item   point" + "\n" + betItems(newBetItem) + "\n";
                        break;
                    // Roulette bets are listed one per line with a wide label column. In BETSAVED
                    // the game name comes before the game id, while the REPRINT roulette layout
                    // keeps the usual order.
                    case UIManager.GameType.RT1:
                        gameDetails = "Agent : " + gameController.userName + "\n" + "Game Name : " + GameName() + "\n" + "Game ID : " + gameId + "\n";
                        betDetails = "Draw Time : " + drawTime + "\n" + "Ticket Time : " + tickTime + "\n" + "Total Point : " + playedPoints + "\n" + "Item" + "                            " + "point" + "\n" + groupBetItemsRT(groupBet) + "\n";
                        break;
                    case UIManager.GameType.GameJJ1:
                        gameDetails = "Agent : " + gameController.userName + "\n" + "Game ID : " + gameId + "\n" + "Game Name : " + GameName() + "\n";
                        betDetails = "Draw Time : " + drawTime + "\n" + "Ticket Time : " + tickTime + "\n" + "Total Point : " + playedPoints + "\n" + "Item" + "        " + "point" + "        " + "Item" + "        " + "point" + "\n" + groupBetItems(groupBet) + "\n";
                        break;
                    case UIManager.GameType.Game16C:
                    case UIManager.GameType.Game52C:
                        gameDetails = "Agent : " + gameController.userName + "\n" + "Game ID : " + gameId + "\n" + "Game Name : " + GameName() + "\n";
                        betDetails = "Draw Time : " + drawTime + "\n" + "Ticket Time : " + tickTime + "\n" + "Total Point : " + playedPoints + "\n" + "Item" + "        " + "point" + "        " + "Item" + "        " + "point" + "\n" + groupBetItems(groupBet) + "\n";
                        break;
                }
    
                data = gameDetails + betDetails;
                // The footer is the ticket number with the game's two-letter marker in its middle,
                // indented by ten spaces.
                footer = "          " + ticketIDWithIdMark(tickID.ToString()) + "\n";
                break;

            // A cancel slip puts the ticket id in the body and lists no bets. The footer stamps
            // the local time in the "g" format, which is short date plus short time.
            case PrintType.CANCEL:
                gameDetails = "      CANCEL TICKET" + "\n" + "GAME NAME : " + GameName() + "\n" + "Agent : " + gameController.userName + "\n" + "Game ID : " + gameId + "\n" + "Ticket ID: " + tickID + "\n";
                betDetails = "DRAW TIME : " + drawTime + "\n" + "Total Point : " + playedPoints + "\n";
                footer = "Cancel Time : " + "\n" + DateTime.Now.ToString("g") + "\n";
                data = gameDetails + betDetails;
                break;

            // All three claim types print the same slip: the played and won points with the time
            // of the claim. No bet list is printed.
            case PrintType.ALL_CLAIM:
            case PrintType.AUTO_CLAIM:
            case PrintType.CLAIM:
                gameDetails = "      CLAIM TICKET" + "\n" + "Agent : " + gameController.userName + "\n" + "Game ID : " + gameId + "\n" + "GAME NAME : " + GameName() + "\n";
                betDetails = "TICKET ID: " + tickID + "\n" + "Draw Time : " + drawTime + "\n" + "Play Points : " + playedPoints + "\n" + "Claim Points : " + claimPoints + "\n";
                data = gameDetails + betDetails;
                footer = "Claim Time : " + "\n" + DateTime.Now.ToString("g") + "\n";
                break;

            // Same layout as BETSAVED, but this switch has no default. A game type not listed here
            // leaves gameDetails and betDetails empty, so only the header and footer print.
            case PrintType.REPRINT:
                for (int i = 0; i < gameHistory.BetS.Count; i++)
                    newBetItem.Add(gameHistory.BetS[i]);
                for (int i = 0; i < gameHistory.BetD.Count; i++)
                    newBetItem.Add(gameHistory.BetD[i]);
                for (int i = 0; i < gameHistory.BetT.Count; i++)
                    newBetItem.Add(gameHistory.BetT[i]);
                for (int i = 0; i < gameHistory.groupBets.Count; i++)
                    groupBet.Add(gameHistory.groupBets[i]);

                switch (UIManager.Instance.gameType)
                {
                    case UIManager.GameType.DOUBLE_CHANCE:
                        List<Bets> andarBets = new List<Bets>();
                        List<Bets> doubleBets = new List<Bets>();
                        for (int i = 0; i < gameHistory.BetS.Count; i++)
                            andarBets.Add(gameHistory.BetS[i]);
                        for (int i = 0; i < gameHistory.BetD.Count; i++)
                            doubleBets.Add(gameHistory.BetD[i]);

                        string totalMessage1 = andarBets.Count > 0 ? "Andar " + "\n" : string.Empty;
                        string totalMessage2 = doubleBets.Count > 0 ? "Double " + "\n" + betItems(doubleBets) + "\n" : string.Empty;
                        Debug.Log(totalMessage2);
                        gameDetails = "Agent : " + gameController.userName + "\n" + "Game ID : " + gameId + "\n" + "Game Name : " + GameName() + "\n";
                        betDetails = "Draw Time : " + drawTime + "\n" + "Ticket Time : " + tickTime + "\n" + "Total Point : " + playedPoints + "\n" + "\n" + totalMessage1 + "Item   point" + "  Item   point" + "  Item   point" + "\n" + betItems(andarBets) + "\n" + totalMessage2;
                        break;
                    case UIManager.GameType.TC1:
                        gameDetails = "Agent : " + gameController.userName + "\n" + "Game ID : " + gameId + "\n" + "Game Name : " + GameName() + "\n";
                        betDetails = "Draw Time : " + drawTime + "\n" + "Ticket Time : " + tickTime + "\n" + "Total Point : " + playedPoints + "\n" + "Item   point" + "  Item   point" + "  Item   point" + "\n" + betItems(newBetItem) + "\n";
                        break;
                    case UIManager.GameType.GameS2W:
                        gameDetails = "Agent : " + gameController.userName + "\n" + "Game ID : " + gameId + "\n" + "Game Name : " + GameName() + "\n";
                        betDetails = "Draw Time : " + drawTime + "\n" + "Ticket Time : " + tickTime + "\n" + "Total Point : " + playedPoints + "\n" + "Item   point" + "  Item   point" + "  Item   point" + "\n" + betItems(newBetItem) + "\n";
                        break;
                    case UIManager.GameType.RT1:
                        gameDetails = "Agent : " + gameController.userName + "\n" + "Game ID : " + gameId + "\n" + "Game Name : " + GameName() + "\n";
                        betDetails = "Draw Time : " + drawTime + "\n" + "Ticket Time : " + tickTime + "\n" + "Total Point : " + playedPoints + "\n" + "Item" + "                            " + "point" + "\n" + groupBetItemsRT(groupBet) + "\n";
                        break;
                    case UIManager.GameType.GameJJ1:
                        gameDetails = "Agent : " + gameController.userName + "\n" + "Game ID : " + gameId + "\n" + "Game Name : " + GameName() + "\n";
                        betDetails = "Draw Time : " + drawTime + "\n" + "Ticket Time : " + tickTime + "\n" + "Total Point : " + playedPoints + "\n" + "Item" + "        " + "point" + "        " + "Item" + "        " + "point" + "\n" + groupBetItems(groupBet) + "\n";
                        break;

                    case UIManager.GameType.Game16C:
                    case UIManager.GameType.Game52C:
                        gameDetails = "Agent : " + gameController.userName + "\n" + "Game ID : " + gameId + "\n" + "Game Name : " + GameName() + "\n";
                        betDetails = "Draw Time : " + drawTime + "\n" + "Ticket Time : " + tickTime + "\n" + "Total Point : " + playedPoints + "\n" + "Item" + "        " + "point" + "        " + "Item" + "        " + "point" + "\n" + groupBetItems(groupBet) + "\n";
                        break;
                }
                data = gameDetails + betDetails;
                footer = "          " + ticketIDWithIdMark(tickID.ToString()) + "\n";
                break;
        }
        Debug.Log(header + header2 + data + footer);
        // CreateFile also builds the barcode from tickID and starts the actual print.
        CreateFile(header, header2, data, footer, tickID, index, pType);
    }

    /// <summary>
    /// Splits the id at half its length, rounded down, and inserts the game marker there. For
    /// example, "12345" under TC1 becomes "12TC345". An empty id prints the marker alone, and a
    /// game type without a marker leaves the id unchanged.
    /// </summary>
    string ticketIDWithIdMark(string ticketID)
    {
        string ticketIDwithIdMark = string.Empty;
        int index = ticketID.Length / 2;
        string left = ticketID.Substring(0, index);
        string right = ticketID.Substring(index, ticketID.Length - index);
        ticketIDwithIdMark = left + gameIDMarker() + right;
        return ticketIDwithIdMark;
    }

    /// <summary>
    /// Two-letter code for each game type. Game types not listed get an empty marker.
    /// </summary>
    static string gameIDMarker()
    {
        string gameIdMarker = string.Empty;
        switch (UIManager.Instance.gameType)
        {
            case UIManager.GameType.TC1:
                gameIdMarker = "TC";
                break;
            case UIManager.GameType.GameS2W:
                gameIdMarker = "SW";
                break;
            case UIManager.GameType.DOUBLE_CHANCE:
                gameIdMarker = "DC";
                break;
            case UIManager.GameType.GameJJ1:
                gameIdMarker = "JJ";
                break;
            case UIManager.GameType.Game16C:
                gameIdMarker = "SC";
                break;
            case UIManager.GameType.Game52C:
                gameIdMarker = "FC";
                break;
            case UIManager.GameType.RT1:
                gameIdMarker = "RT";
                break;
        }
        return gameIdMarker;
    }

    /// <summary>
    /// Builds the roulette bet list with one bet per line: the label from RTResultProcess, padding
    /// chosen from that label, then the chips. Only the first 200 bets are printed. RTResultProcess
    /// runs twice for each bet, so its log lines appear twice.
    /// </summary>
    string groupBetItemsRT(List<GroupBets> groupBet)
    {
        string temp1 = string.Empty;
        string temp2 = string.Empty;

        string totalString = string.Empty;
        int length = groupBet.Count > 200 ? 200 : groupBet.Count;
        string seatNoCard = string.Empty;
        int seatNoCardCount = 0;

        for (int i = 0; i < length; i++)
        {
            seatNoCard = RTResultProcess(groupBet[i].seatNo, groupBet[i].groupID);
            seatNoCardCount = groupBet[i].chips.ToString().Length;
            temp1 = RTResultProcess(groupBet[i].seatNo, groupBet[i].groupID) + groupBetSpacingRT(seatNoCard);
            temp2 = groupBet[i].chips.ToString();
            totalString += temp1 + temp2 + "\n";
        }
        return totalString;
    }

    /// <summary>
    /// Converts a roulette bet's group id and its seat data into the printed label. Numbered groups
    /// keep their comma-separated numbers, with 37 shown as "00". Column and row groups are named
    /// by finding the scene button connector whose button list matches the data. Outside bets get
    /// fixed names such as "Red" or "First 18". An unknown group id returns an empty label.
    /// </summary>
    static string RTResultProcess(string data, string groupName)
    {
        Debug.Log(data + @"\\\\\\\\\\\\\\\\\ " + groupName);
        string afterChanges = string.Empty;
        switch (groupName)
        {
            case "R_GRP1":
            case "R_GRP2":
            case "R_GRP3":
            case "R_GRP4":
            case "R_GRP5":
            case "R_GRP6":
                // The split keeps any spaces around each number, so only an exact "37" is
                // replaced. For example, "36,37" becomes "36,00", but "36, 37" is unchanged.
                string[] datas = data.Split(new char[] { ',' });
                Debug.Log(data);
                for (int i = 0; i < datas.Length; i++)
                {
                    Debug.Log("|"+datas[i]+"|");
                    if (datas[i] == "37")
                    {
                        datas[i] = "00";
                    }
                }
                afterChanges = String.Join(",", datas); //x,y,z
                break;
            case "R_GRPC12":
                afterChanges = "Column";

                // Get Button Connector
                ButtonConnecter[] buttonConnectors = FindObjectsOfType<ButtonConnecter>();
                foreach (var btnConnector in buttonConnectors)
                {
                    string afterChangesConnector = String.Join(",", btnConnector.ConnectButtons); //x1,y1,z1
                    // The joined button list must equal the data exactly, including order and
                    // spacing.
                    if (data.Length == afterChangesConnector.Length && data == afterChangesConnector)
                    {
                        afterChanges = btnConnector.name;
                    }
                }

                switch (afterChanges)
                {
                    case "C1":
                        afterChanges = "Column 1";
                        break;
                    case "C2":
                        afterChanges = "Column 2";
                        break;
                    case "C3":
                        afterChanges = "Column 3";
                        break;
                }
                break;
            case "R_GRPR12":
                afterChanges = "Row";

                // Get Button Connector
                ButtonConnecter[] buttonConnectors2 = FindObjectsOfType<ButtonConnecter>();
                foreach (var btnConnector in buttonConnectors2)
                {
                    string afterChangesConnector = String.Join(",", btnConnector.ConnectButtons); //x1,y1,z1
                    if (data.Length == afterChangesConnector.Length && data == afterChangesConnector)
                    {
                        afterChanges = btnConnector.name;
                    }
                }

                switch (afterChanges)
                {
                    case "R1":
                        afterChanges = "R3";
                        break;
                    case "R3":
                        afterChanges = "R1";
                        break;
                }

                switch (afterChanges)
                {
                    case "R1":
                        afterChanges = "Line 1";
                        break;
                    case "R2":
                        afterChanges = "Line 2";
                        break;
                    case "R3":
                        afterChanges = "Line 3";
                        break;
                }
                break;
            case "R_GRP1-18":
                afterChanges = "First 18";
                break;
            case "R_GRP19-36":
                afterChanges = "Second 18";
                break;
            case "R_GRPR":
                afterChanges = "Red";
                break;
            case "R_GRPB":
                afterChanges = "Black";
                break;
            case "R_GRPO":
                afterChanges = "Odd";
                break;
            case "R_GRPE":
                afterChanges = "Even";
                break;
        }
        return afterChanges;
    }

    /// <summary>
    /// Pads the roulette label so that the chips column lines up. "Column 1" to "Column 3" and
    /// "Second 18" are padded to 29 characters, and the line, "First 18", colour and odd/even
    /// labels are padded to 32. For example, "Red" gets 29 spaces. Number lists and the unmatched
    /// "Column" or "Row" fall to the length table, where "5" gets 33 spaces and "1,2" gets 30.
    /// Labels longer than 17 characters get none.
    /// </summary>
    string groupBetSpacingRT(string data)
    {
        string space = string.Empty;
        switch (data)
        {
            case "Column 1":
            case "Column 2":
            case "Column 3":
            case "Second 18":
                space = new string(' ', 29 - data.Length);
                break;
            case "Line 1":
            case "Line 2":
            case "Line 3":
            case "First 18":
            case "Red":
            case "Black":
            case "Odd":
            case "Even":
                space = new string(' ', 32 - data.Length);
                break;
            default:
                switch (data.Length)
                {

                    case 1:
                        space = new string(' ', 33);
                        break;
                    case 2:
                        space = new string(' ', 32);
                        break;
                    case 3:
                        space = new string(' ', 30);
                        break;
                    case 4:
                        space = new string(' ', 28);
                        break;
                    case 5:
                        space = new string(' ', 26);
                        break;
                    case 6:
                        space = new string(' ', 26);
                        break;
                    case 7:
                        space = new string(' ', 24);
                        break;
                    case 8:
                        space = new string(' ', 22);
                        break;
                    case 9:
                        space = new string(' ', 21);
                        break;
                    case 10:
                        space = new string(' ', 20);
                        break;
                    case 11:
                        space = new string(' ', 17);
                        break;
                    case 12:
                        space = new string(' ', 17);
                        break;
                    case 13:
                        space = new string(' ', 15);
                        break;
                    case 14:
                        space = new string(' ', 13);
                        break;
                    case 15:
                        space = new string(' ', 12);
                        break;
                    case 16:
                        space = new string(' ', 10);
                        break;
                    case 17:
                        space = new string(' ', 9);
                        break;
                }
                break;
        }
        return space;
    }

	/// <summary>
	/// Encoding.GetBytes adds no byte-order mark, so the reader's first line starts with the ticket
	/// text itself. Closing the StreamReader built on this stream also closes the stream.
	/// </summary>
	public Stream GenerateStreamFromString(string s)
	{
		return new MemoryStream(Encoding.UTF8.GetBytes(s));
	}

    /// <summary>
    /// Prints arbitrary text with pd_PrintReportPage: no barcode, and no page unit set, so the
    /// graphics keep their default unit. Any exception, such as having no printer, is logged by
    /// message only and not rethrown, so callers cannot tell whether printing happened.
    /// </summary>
    public void CreateReportData(string data)
    {
        try
        {
            string finalData = data;

            streamDataReader = new StreamReader(GenerateStreamFromString(finalData));
            try
            {
                // A new PrintDocument targets the default printer. Print raises PrintPage again
                // for as long as the handler sets HasMorePages.
                PrintDocument pd = new PrintDocument();
                pd.PrintPage += new PrintPageEventHandler(pd_PrintReportPage);
                pd.Print();
            }
            finally
            {
                streamDataReader.Close();
            }
        }
        catch (Exception e)
        {
            Debug.Log (e.Message);
        }
    }
        
    /// <summary>
    /// Combines the sections, builds the barcode, and prints through pd_PrintPage. BETSAVED,
    /// REPRINT and CANCEL get five blank lines before the footer. pd_PrintPage draws the barcode
    /// over that gap for BETSAVED and REPRINT only, so on a cancel slip the gap stays blank.
    /// </summary>
    public void CreateFile(string header,string header2,string data,string footer,int tickID, int index, PrinterJob.PrintType pType)
    {
        try
        {
            string finalData = string.Empty;

            // PT must be set before Print, because pd_PrintPage reads it while printing.
            PT = pType;

            switch(PT)
            {
                case PrintType.BETSAVED:
                case PrintType.REPRINT:
                case PrintType.CANCEL:
                    tickIDResize = true;
                    finalData = header + header2 + data + "\n\n\n\n\n" + footer;
                    break;
                default:
                    tickIDResize = false;
                    finalData = header + header2 + data + footer;
                    break;
            }

            streamDataReader = new StreamReader(GenerateStreamFromString(finalData));

            #region Barcode
            // Encodes the ticket id as Code 128 with its text hidden, sized in pixels at 96 DPI
            // and with all margins set to zero. On bet tickets the number is already printed in
            // the footer.
            OnBarcode.Barcode.Linear barcode = new OnBarcode.Barcode.Linear();
            barcode.Type = OnBarcode.Barcode.BarcodeType.CODE128;
            barcode.Data = tickID.ToString();
            barcode.ShowText = false;
            barcode.N = 3f;
            barcode.UOM = OnBarcode.Barcode.UnitOfMeasure.PIXEL;
            barcode.X = 1.5f;
            barcode.Y = 40f;
            barcode.LeftMargin = 0f;
            barcode.RightMargin = 0f;
            barcode.TopMargin = 0f;
            barcode.BottomMargin = 0f;
            barcode.Resolution = 96;
            barcode.Rotate = OnBarcode.Barcode.Rotate.Rot0;

            // The bytes are wrapped in a StreamReader only to keep the stream in a field.
            // pd_PrintPage decodes BaseStream directly as an image, starting at position 0.
            byte[] bytes = barcode.drawBarcodeAsBytes();
            MemoryStream barcodeStream = new MemoryStream(bytes);
            barcodeReader = new StreamReader(barcodeStream);

            #endregion
            try
            {
                PrintDocument pd = new PrintDocument();
                pd.PrintPage += new PrintPageEventHandler(pd_PrintPage);
                pd.Print();
            }
            finally
            {
                // The text reader is closed whether or not Print throws. A failure anywhere in the
                // try, including while building the barcode, is caught below and only its message
                // is logged, so nothing is printed.
                streamDataReader.Close();
            }
        }
        catch (Exception e)
        {
            Debug.Log (e.Message);
        }
    }

    /// <summary>
    /// Font shared by both handlers across pages. Each handler disposes the previous instance
    /// before creating a new one.
    /// </summary>
    Font printFont;
    /// <summary>
    /// Draws lines from streamDataReader in 8-point Arial, starting 90 units left of and 100 units
    /// above the margin bounds. The line at slot 1 is drawn at 15 points and takes two slots. For
    /// example, the first header line sits at slot 0, the second at slot 1, and the next line at
    /// slot 3. count restarts on each page, so the second line of every page is enlarged.
    /// </summary>
    void pd_PrintReportPage(object sender, PrintPageEventArgs ev)
    {
        float linesPerPage = 0;
        float yPos = 0;
        int count = 0;
        float leftMargin = ev.MarginBounds.Left-90;
        float topMargin = ev.MarginBounds.Top-100;
        string line = null;
        // The null-conditional handles the first page ever printed, when no font exists yet.
        printFont?.Dispose();
        printFont = new Font("Arial", 8);
        // The page capacity uses the 8-point line height, and the enlarged line uses two of those
        // slots.
        linesPerPage = ev.MarginBounds.Height / printFont.GetHeight(ev.Graphics);

        // count is checked before ReadLine, so when the page is full the loop stops without
        // reading and no line is lost. If the loop stops because the page is full, line still
        // holds the last drawn line, which is not null, so another page is requested for the rest.
        while (count < linesPerPage && ((line = streamDataReader.ReadLine()) != null))
        {
            // Positions always step by the 8-point height, whatever size the line is drawn at.
            yPos = topMargin + (count * printFont.GetHeight(ev.Graphics));
            printFont.Dispose();

            if (count == 1)
            {
                printFont = new Font("Arial", 15, FontStyle.Regular);
                // The extra step leaves a second slot for the 15-point line, so the line after it
                // does not overlap it.
                count++;
            }
            else
                printFont = new Font("Arial", 8, FontStyle.Regular);

            ev.Graphics.DrawString(line, printFont, Brushes.Black, leftMargin, yPos, new StringFormat());
            printFont.Dispose();
            printFont = new Font("Arial", 8);
            count++;
        }
        // After the loop, yPos is the top of the first unused slot.
        yPos = topMargin + (count * printFont.GetHeight(ev.Graphics));
        if (line != null)
            ev.HasMorePages = true;
        else
            ev.HasMorePages = false;
    }

    /// <summary>
    /// Prints a ticket the same way as pd_PrintReportPage, but in points, and it can also place the
    /// barcode. A ticket long enough to need a second page runs the barcode step again on that
    /// page.
    /// </summary>
    void pd_PrintPage(object sender, PrintPageEventArgs ev)
    {
        // Mono prints text in points whatever the page unit but images in the page unit, so the
        // page is laid out in points.
        ev.Graphics.PageUnit = GraphicsUnit.Point;
        float linesPerPage = 0;
        float yPos = 0;
        int count = 0;
        float leftMargin = ev.MarginBounds.Left-90;
        float topMargin = ev.MarginBounds.Top-100;
        string line = null;
        printFont?.Dispose();
        printFont = new Font("Arial", 8);
        linesPerPage = ev.MarginBounds.Height / printFont.GetHeight(ev.Graphics);

        while (count < linesPerPage && ((line = streamDataReader.ReadLine()) != null))
        {
            yPos = topMargin + (count * printFont.GetHeight(ev.Graphics));
            printFont.Dispose();

            if (count == 1)
            {
                printFont = new Font("Arial", 15, FontStyle.Regular);
                count++;
            }
            else
                printFont = new Font("Arial", 8, FontStyle.Regular);

            ev.Graphics.DrawString(line, printFont, Brushes.Black, leftMargin, yPos, new StringFormat());
            printFont.Dispose();
            printFont = new Font("Arial", 8);
            count++;
        }
        yPos = topMargin + (count * printFont.GetHeight(ev.Graphics));
        if (line != null)
            ev.HasMorePages = true;
        else
            ev.HasMorePages = false;

        // Only bet tickets get the barcode. Cancel slips keep the blank gap, and claim slips have
        // neither gap nor barcode.
        switch (PT)
        {
            case PrintType.BETSAVED:
            case PrintType.REPRINT:
                // The image is drawn 60 points above the position after the last text line. That
                // puts it over the five blank lines CreateFile inserts before the footer, so it
                // sits between the bets and the ticket number, at the text's left margin.
                ev.Graphics.DrawImage(Image.FromStream(barcodeReader.BaseStream), leftMargin, yPos-60);
                break;
        }
    }
}
