/*
 * Runs an information panel for several game types. It switches between the rules, pay check,
 * history, result and report tabs, fetches a player's tickets and draw results over HTTP, and
 * builds rows for them in scroll containers. History requests finish in loadData, which parses the
 * JSON into GameHistory entries in GameController.Instance.gameHistory, sets the paging fields and
 * the arrow buttons, then calls PrepareGameHistory to rebuild the rows. Result requests finish in
 * loadResult, which fills the private resulthistory list and calls PrepareResultHistory. Claim,
 * claim-all, delete and reprint act on the ticket named by selectedTicket, sending SFSConnect
 * extension requests or a print job. UIManager.Instance.gameType chooses the game code in each URL
 * and how results are formatted.
 */
using Galnevio;
using Sfs2X.Entities.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using WebSocketSharp;
using static PrinterJob;
using static UIManager;

/// <summary>
/// Panel component whose scene references are set in the Inspector. The history-related public
/// methods and loadData share the paging fields, selectedTicket and the game history list held by
/// GameController.Instance, so the order of calls matters. A history fetch must finish before
/// claim, print, delete or details can find a ticket.
/// </summary>
public class InfoPanel : MonoBehaviour
{
    /// <summary>
    /// Tab roots that TabsActivate shows or hides. Each one is null-checked there, so an unassigned
    /// tab is skipped. reportPanel must also carry a Report component, because OnReportPressed
    /// fetches it with GetComponent and uses it without a check.
    /// </summary>
    public GameObject rulesTab, payCheckTab, historyTab, resultTab, betDetailsTab, reportPanel;

    [Header("Calenders")]
    public CalendarController resultCalendar, gameHistory0, gameHistory1;

    [Space]
    public Button resultViewBtn;
    /// <summary>
    /// historyViewButton is disabled while a dated history query runs. loadData re-enables it
    /// whether the request fails or succeeds.
    /// </summary>
    public Button resultViewButton, historyViewButton;

    [Header("Prefabs")]
    public GameObject paySlipSlotPrefab;
    /// <summary>
    /// Row prefabs. Their child objects are found by name in the populate methods, for example
    /// TicketIDTxt, BetTxt and ResultTxt, so renaming a child in a prefab breaks row filling with a
    /// null reference.
    /// </summary>
    public GameObject gameHistoryPrefab, resultPrefab, BetDetailsItem;

    [Space]
    [Header("Game History Buttons")]
    public Button claimButtonGH;
    /// <summary>
    /// PopulateGameHistory sets these buttons. All four go off for an empty list. Details comes on
    /// for any non-empty list. All-claim comes on only while a shown row is a winning, unclaimed
    /// ticket that was not cancelled.
    /// </summary>
    public Button cancelButtonGH, allClaimButtonGH, detailsButtonGH;

    [Space]
    public GameObject singlePaySlipCont;
    /// <summary>
    /// Each container is expected to hold its scrolling content two levels down, at
    /// GetChild(0).GetChild(0). The clear methods and populate methods all use that path, and the
    /// content RectTransform is resized to fit the rows.
    /// </summary>
    public GameObject doublePaySlipCont, triplePaySlipCont, gameHistoryCont, resultCont, betDetailsConstant;
    public GameObject resultLoadingPanel, gameHistoryloadingPanel;
    public Button rulesBtn, historyBtn, resultBtn, detailsBtn, reportBtn;
    public Sprite pressedSprite, normalSprite;
    /// <summary>
    /// A ticket id followed by one trailing character. ClaimTicket, PrintTicket, DeleteTicket and
    /// DetailsPressed drop the last character before parsing the rest as an integer. History rows
    /// are named with the ticket id plus "H", which follows the same pattern.
    /// </summary>
    public string selectedTicket;
    /// <summary>
    /// When true, PopulateGameHistory shows every entry. When false, it shows only current-spin
    /// tickets that are not cancelled, and winning tickets that are unclaimed and not cancelled.
    /// AllHistory sets it and OnInfoPressed clears it.
    /// </summary>
    public bool showAllHistory;
    /// <summary>
    /// Last raw response text. Each run of loadData or loadResult overwrites it.
    /// </summary>
    private string data;
    [Header("Roulette")]
    public Image infoBG;
    public Sprite historyBG, helpBG;
    /// <summary>
    /// Number of 200-entry pages. loadData computes it from the server's totalCount. loadResult
    /// resets it to 0.
    /// </summary>
    public int totalPages;
    /// <summary>
    /// One-based page shown in pageNumberTxt. OnHistoryPressed and OnInfoPressed reset it to 1, and
    /// ChangeReportPage moves it by one.
    /// </summary>
    public int currentpageNumber;
    public int totalCurrentEntry;
    /// <summary>
    /// Offset sent in history queries. It moves by 200 per page change and resets to 0 when history
    /// is opened.
    /// </summary>
    public int currentOffset;
    public Button increaseBtn;
    public Button decreaseBtn;
    public Text pageNumberTxt;

    /// <summary>
    /// Covers the panel while a page-change request runs, so the arrows cannot be pressed again.
    /// loadData turns it off on both error and success.
    /// </summary>
    public GameObject blocker;
    /// <summary>
    /// Filled by loadResult and drawn by PopulateResultHistory. It is cleared at the start of each
    /// result load.
    /// </summary>
    List<ResultHistory> resulthistory = new List<ResultHistory>();
    public Text infoMsg;
    /// <summary>
    /// Holds the id of the last ticket sent for deletion by DeleteTicket.
    /// </summary>
    private long ticketID;
    public Text playTotalT, wonTotalT, endPTotalT;
    /// <summary>
    /// Running totals that PopulateGameHistory resets to zero and sums over the shown, non-current,
    /// non-cancelled rows.
    /// </summary>
    private int playTotal, wonTotal, endPTotal;
    private double commTotal;
    /// <summary>
    /// Sprites that ResultProcess52C searches by name, for example "DQ". A missing name returns
    /// null.
    /// </summary>
    public Sprite[] resultImages;
    private void Start()
    {
        // The result loading overlay and the blocker start hidden. Only the request paths turn
        // them on.
        resultLoadingPanel.SetActive(false);

        blocker.SetActive(false);
        // Runtime listeners are cleared before the two arrow handlers are added, so each click
        // triggers exactly one page change.
        increaseBtn.onClick.RemoveAllListeners();
        decreaseBtn.onClick.RemoveAllListeners();
        increaseBtn.onClick.AddListener(() => { ChangeReportPage(true); });
        decreaseBtn.onClick.AddListener(() => { ChangeReportPage(false); });
    }
    /// <summary>
    /// used when pressed multiple times on up and down button constant api calls will be made
    /// lock btn using coroutine and unlock after complete
    /// </summary>
    /// <param name="increase"></param>
    public void ChangeReportPage(bool increase)
    {
        // Page requests go to a different endpoint from the first history load. The query carries
        // only the username and offset, without game or date parameters.
        string getGameHistoryURL = "http://games.example/api/";
        DateTime origin = new DateTime(1970, 1, 1);
        DateTime baseTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        TimeSpan diff = baseTime - origin;
        if (increase)
        {
            // Forward moves only while the current page is between 1 and totalPages minus 1. For
            // example, page 1 of 3 at offset 0 becomes page 2 at offset 200.
            if (currentpageNumber < totalPages && currentpageNumber > 0)
            {
                currentOffset += 200;
                currentpageNumber++;
            }
        }
        else
        {
            // Back is allowed on any page from 1 to totalPages. The arrow states set at the end of
            // loadData keep the back button off on page 1.
            if (currentpageNumber > 0 && currentpageNumber <= totalPages)
            {
                Debug.Log(currentpageNumber + " page no " + totalCurrentEntry);
                currentOffset -= 200;
                currentpageNumber--;
            }
        }

        // The request is sent even when the guard above left the page unchanged, in which case the
        // same offset is fetched again.
        string getGameHistoryURLN = getGameHistoryURL + "gameHistoryREST/playerGamesNew" +
                  "?username=" + GameController.Instance.userName + "&offset=" + currentOffset;
        Debug.Log(getGameHistoryURLN);
        WWW wwwData = new WWW(getGameHistoryURLN);
        // The blocker goes up after the coroutine starts. The coroutine first waits at least one
        // frame, so loadData cannot turn the blocker off before this line runs.
        StartCoroutine(loadData(wwwData));
        blocker.SetActive(true);
    }

    /// <summary>
    /// Hides the whole panel. The tab handlers turn it back on.
    /// </summary>
    public void Init()
    {
        gameObject.SetActive(false);
    }

    public void OnRulesPressed()
    {
        AudioManager.Instance.PlayEffects(AudioManager.Effects.INFO_BTN_TC);
        // Marks rules as the pressed tab and resets the sprites of the others, then shows the help
        // background if one is assigned.
        reportBtn.interactable = true; rulesBtn.GetComponent<Image>().sprite = pressedSprite; reportBtn.GetComponent<Image>().sprite = normalSprite;
        historyBtn.GetComponent<Image>().sprite = normalSprite; resultBtn.GetComponent<Image>().sprite = normalSprite;
        gameObject.SetActive(true);
        if (infoBG)
        {
            infoBG.sprite = helpBG;
        }
        TabsActivate(true, false, false, false, false);
    }

    public void OnPayCheckPressed()
    {
        // Shows only the pay check tab. The report button sprite is not touched here.
        AudioManager.Instance.PlayEffects(AudioManager.Effects.INFO_BTN_TC);
        rulesBtn.GetComponent<Image>().sprite = normalSprite;
        historyBtn.GetComponent<Image>().sprite = normalSprite; resultBtn.GetComponent<Image>().sprite = normalSprite;
        gameObject.SetActive(true);
        TabsActivate(false, true, false, false, false);
    }

    public void OnReportPressed()
    {
        // The report object inside the Report component is hidden before Report.OnReportPressed
        // runs. This method does not activate the panel itself, so it relies on the panel already
        // being open.
        reportPanel.GetComponent<Report>().reportObject.SetActive(false);
        AudioManager.Instance.PlayEffects(AudioManager.Effects.INFO_BTN_TC);
        reportPanel.GetComponent<Report>().OnReportPressed();
        rulesBtn.GetComponent<Image>().sprite = normalSprite;
        historyBtn.GetComponent<Image>().sprite = normalSprite; resultBtn.GetComponent<Image>().sprite = normalSprite;
        reportBtn.GetComponent<Image>().sprite = pressedSprite;
        TabsActivate(false, false, false, false, true);
    }
    /// <summary>
    /// Returns the response text once the request is done, or the placeholder "not loaded"
    /// otherwise. Both callers wait for isDone first, so they get the response text.
    /// </summary>
    private string jsonData(WWW url)
    {
        if (url.isDone)
        {
            return url.text;
        }
        else
        {
            return "not loaded";
        }
    }
    /// <summary>
    /// Coroutine that finishes every history request. It waits for the download, parses the JSON,
    /// replaces the shared game history list, recomputes the page count and arrow states, and then
    /// rebuilds the rows.
    /// </summary>
    private IEnumerator loadData(WWW url)
    {
        Debug.Log(url.url);
        // Polls once per frame until the download completes. Yielding null resumes the coroutine
        // on the next frame.
        while (!url.isDone)
        {
            yield return null;
        }
        data = jsonData(url);
        // On a network error, the blocker and loading overlay are removed and the view button is
        // re-enabled, while the existing rows and history list are left as they were.
        if (!string.IsNullOrEmpty(url.error))
        {
            blocker.SetActive(false);
            gameHistoryloadingPanel.SetActive(false);
            historyViewButton.interactable = true;
            yield break;
        }
        // The explicit casts below expect each field's JSON type to match: int for numbers, bool
        // for flags, string for text. A mismatched or missing field stops the coroutine partway
        // through.
        var urlData = SFSLitJson.JsonMapper.ToObject(data);
        string gameID = string.Empty;
        // The shared list is cleared before it is refilled. Claim, print, delete and details
        // search it by ticket id, so it holds only the latest page.
        GameController.Instance.gameHistory.Clear();
        totalCurrentEntry = 0;
        Debug.Log(data);
        // The response's data object holds two arrays, printer and normal. Printer entries are
        // added first and normal entries after them.
        var GHdata = urlData["data"];
        var printerBets = GHdata["printer"];
        var normalBets = GHdata["normal"];

        int totalEntrys = (int)urlData["totalCount"];
        {
            // totalPages is reset here and then rebuilt from totalCount in steps of 200.
            totalPages = 0;
        }
        Debug.Log(totalEntrys + " total entrys");
        // A count of zero shows the no-data message. Any other count clears it.
        if (totalEntrys == 0)
        {
            infoMsg.text = "No data found !!!!";
        }
        else
        {
            infoMsg.text = string.Empty;
        }
        // Splits the count into 200-entry pages. For 450: after two loops the remainder is 50 and
        // totalPages is 2, and the remainder then adds a third page. For 400 the loop runs once,
        // leaving 200, which adds a second page.
        while (totalEntrys > 200)
        {
            totalPages++;
            totalEntrys -= 200;
        }
        if (totalEntrys > 0)
        {
            totalPages++;
        }
        //Printer REST CALL
        for (int i = 0; i < printerBets.Count; i++)
        {
            int tId = (int)printerBets[i]["ticketId"];
            int pCs = (int)printerBets[i]["playedChips"];
            int wCs = (int)printerBets[i]["winChips"];
            // The claimed and cancelled flags come only from printer entries. Normal entries are
            // built without them.
            bool claimedd = (bool)printerBets[i]["claimed"];
            int gameIdd = (int)printerBets[i]["gameId"];
            double comm = (double)printerBets[i]["stokezPoints"];
            string LN = (string)printerBets[i]["luckyNo"];
            int PSV = (int)printerBets[i]["bonusSpinVal"];
            string drawTime = (string)printerBets[i]["spinTime"];
            string ticketTime = (string)printerBets[i]["ticketTime"];
            bool canceled = (bool)printerBets[i]["cancelled"];
            string gameName = string.Empty;
            List<Bets> BetS = new List<Bets>();
            List<Bets> BetD = new List<Bets>();
            List<Bets> BetT = new List<Bets>();

            {
                // Builds the display game id by splitting the numeric id in half and inserting a
                // two-letter code for the game type. For example, 12345 gives index 2, "12" and
                // "345", and under TC1 becomes "12TC345". Any game type not listed keeps the plain
                // digits.
                gameID = gameIdd.ToString();
                string preString = gameID.ToString();
                int index = preString.Length / 2;
                string preGameIDA = preString.Substring(0, index);
                string preGameIDB = preString.Substring(index, preString.Length - index);

                switch (UIManager.Instance.gameType)
                {
                    case GameType.TC1:
                        gameID = preGameIDA + "TC" + preGameIDB;
                        break;
                    case GameType.DOUBLE_CHANCE:
                        gameID = preGameIDA + "DC" + preGameIDB;
                        break;
                    case GameType.GameS2W:
                        gameID = preGameIDA + "SW" + preGameIDB;
                        break;
                    case GameType.GameJJ1:
                        gameID = preGameIDA + "JJ" + preGameIDB;
                        break;
                    case GameType.Game16C:
                        gameID = preGameIDA + "SC" + preGameIDB;
                        break;
                    case GameType.Game52C:
                        gameID = preGameIDA + "FC" + preGameIDB;
                        break;
                    case GameType.RT1:
                        gameID = preGameIDA + "RT" + preGameIDB;
                        break;
                }
                int playP = pCs - wCs;
                // Each bet is sorted by the length of its seat number: one, two or three
                // characters go to the single, double or triple list. Any other length is dropped.
                for (int ii = 0; ii < printerBets[i]["bets"].Count; ii++)
                {
                    string betseat = (string)printerBets[i]["bets"][ii]["seatNo"];
                    int betchips = (int)printerBets[i]["bets"][ii]["chips"];
                    // The prize is read as an int before being widened to double, so a fractional
                    // JSON prize does not match this cast.
                    double betprize = (int)printerBets[i]["bets"][ii]["prize"];
                    Bets bet = new Bets(betseat, betchips, betprize);
                    if (betseat.Length == 1)
                    {
                        BetS.Add(bet);
                    }
                    else if (betseat.Length == 2)
                    {
                        BetD.Add(bet);
                    }
                    else if (betseat.Length == 3)
                    {
                        BetT.Add(bet);
                    }
                }
            }
            // Each list is sorted in place by numeric seat number, so the details view lists seats
            // in ascending order.
            sort(BetS);
            sort(BetD);
            sort(BetT);
            List<GroupBets> groupBets = new List<GroupBets>();
            // Group bets are copied as given, with no sorting. DetailsPressed shows them after the
            // single, double and triple bets.
            for (int ii = 0; ii < printerBets[i]["groupBets"].Count; ii++)
            {
                string groupNo = (string)printerBets[i]["groupBets"][ii]["group"];
                string seatNo = (string)printerBets[i]["groupBets"][ii]["seatNo"];
                int chips = (int)printerBets[i]["groupBets"][ii]["chips"];
                double prize = (int)printerBets[i]["groupBets"][ii]["prize"];
                GroupBets group = new GroupBets(groupNo, seatNo, chips, prize);
                groupBets.Add(group);
            }
            // Printer tickets are built with the "P" marker, the ticket id, both timestamps, the
            // cancelled flag and the commission value.
            GameHistory GH = new GameHistory(gameName, "P", gameID, pCs, wCs, claimedd, tId, BetS, BetD, BetT, LN, PSV, drawTime, ticketTime, canceled, comm, groupBets);
            GameController.Instance.gameHistory.Add(GH);
        }

        //Normal REST CALL
        for (int i = 0; i < normalBets.Count; i++)
        {
            int pCs = (int)normalBets[i]["playedChips"];
            int wCs = (int)normalBets[i]["winChips"];
            int gameIdd = (int)normalBets[i]["gameId"];
            int PSV = (int)normalBets[i]["bonusSpinVal"];
            string LN = (string)normalBets[i]["luckyNo"];
            string ticketTime = string.Empty;
            string drawTime = string.Empty;
            // Normal entries have no ticket id or timestamps, so they carry ticket id 0 and empty
            // times. Ticket lookups by id will not find a real ticket among them.
            int tId = 0;
            Debug.Log(tId);
            List<Bets> BetS = new List<Bets>();
            List<Bets> BetD = new List<Bets>();
            List<Bets> BetT = new List<Bets>();
            string gameName = string.Empty;

            {
                gameID = gameIdd.ToString();
                string preString = gameID.ToString();
                int index = preString.Length / 2;
                string preGameIDA = preString.Substring(0, index);
                string preGameIDB = preString.Substring(index, preString.Length - index);

                switch (UIManager.Instance.gameType)
                {
                    case GameType.TC1:
                        gameID = preGameIDA + "TC" + preGameIDB;
                        break;
                    case GameType.DOUBLE_CHANCE:
                        gameID = preGameIDA + "DC" + preGameIDB;
                        break;
                    case GameType.GameS2W:
                        gameID = preGameIDA + "SW" + preGameIDB;
                        break;
                    case GameType.GameJJ1:
                        gameID = preGameIDA + "JJ" + preGameIDB;
                        break;
                    case GameType.Game16C:
                        gameID = preGameIDA + "SC" + preGameIDB;
                        break;
                    case GameType.Game52C:
                        gameID = preGameIDA + "FC" + preGameIDB;
                        break;
                    case GameType.RT1:
                        gameID = preGameIDA + "RT" + preGameIDB;
                        break;
                }
                int playP = pCs - wCs;
                for (int ii = 0; ii < normalBets[i]["bets"].Count; ii++)
                {
                    string betseat = (string)normalBets[i]["bets"][ii]["seatNo"];
                    int betchips = (int)normalBets[i]["bets"][ii]["chips"];
                    double betprize = (int)normalBets[i]["bets"][ii]["prize"];
                    Bets bet = new Bets(betseat, betchips, betprize);
                    if (betseat.Length == 1)
                    {
                        BetS.Add(bet);
                    }
                    else if (betseat.Length == 2)
                    {
                        BetD.Add(bet);
                    }
                    else if (betseat.Length == 3)
                    {
                        BetT.Add(bet);
                    }
                }
            }
            sort(BetS);
            sort(BetD);
            sort(BetT);
            List<GroupBets> groupBets = new List<GroupBets>();
            for (int ii = 0; ii < normalBets[i]["groupBets"].Count; ii++)
            {
                string groupNo = (string)normalBets[i]["groupBets"][ii]["group"];
                string seatNo = (string)normalBets[i]["groupBets"][ii]["seatNo"];
                int chips = (int)normalBets[i]["groupBets"][ii]["chips"];
                double prize = (int)normalBets[i]["groupBets"][ii]["prize"];
                GroupBets group = new GroupBets(groupNo, seatNo, chips, prize);
                groupBets.Add(group);
            }
            // Uses the shorter GameHistory constructor, which takes no claimed, cancelled or
            // commission values.
            GameHistory GH = new GameHistory(pCs, wCs, gameID, PSV, LN, BetS, BetD, BetT, groupBets, tId, ticketTime, drawTime);
            GameController.Instance.gameHistory.Add(GH);
        }
        // The arrows are set only when more than one entry came back. With 0 or 1 entries both are
        // disabled.
        if (GameController.Instance.gameHistory.Count > 1)
        {
            // Page 1 of several has back off and forward on. A single page has both off. The last
            // page has back on and forward off. A middle page has both on.
            if (currentpageNumber == 1 && totalPages > 1)
            {
                decreaseBtn.interactable = false;
                increaseBtn.interactable = true;
            }
            else if (currentpageNumber == 1 && currentpageNumber == totalPages)
            {
                decreaseBtn.interactable = false;
                increaseBtn.interactable = false;
            }
            else if (currentpageNumber == totalPages && currentpageNumber > 1)
            {
                decreaseBtn.interactable = true;
                increaseBtn.interactable = false;
            }
            else
            {
                decreaseBtn.interactable = true;
                increaseBtn.interactable = true;
            }
        }
        else
        {
            decreaseBtn.interactable = false;
            increaseBtn.interactable = false;
            // Then replaced by the current page number on the next line, so the label always shows
            // currentpageNumber.
            pageNumberTxt.text = "0";
        }
        pageNumberTxt.text = currentpageNumber.ToString();

        blocker.SetActive(false);
        historyViewButton.interactable = true;
        // Rebuilds the rows only after the list, page count and buttons are final.
        // PrepareGameHistory reads the shared list and showAllHistory.
        PrepareGameHistory();
    }
    /// <summary>
    /// Bubble sort in place by seat number parsed as an integer, returning the same list. For seats
    /// "5", "2", "9", the first pass gives 2, 5, 9 and the later passes change nothing. A
    /// non-numeric seat makes int.Parse throw.
    /// </summary>
    public List<Bets> sort(List<Bets> list)
    {
        for (int j = 1; j <= list.Count; j++)
        {
            // After pass j the largest j values are already at the end, so the inner bound shrinks
            // by one each pass.
            for (int i = 0; i < list.Count - j; i++)
            {
                if (int.Parse(list[i].seatNo) > int.Parse(list[i + 1].seatNo))
                {
                    var temp = list[i];
                    list[i] = list[i + 1];
                    list[i + 1] = temp;
                }
            }
        }
        return list;
    }
    /// <summary>
    /// Opens the history tab for the current game: clears old rows, resets to page 1 at offset 0,
    /// and queries today's tickets. From and to are both the local midnight of today in
    /// milliseconds since 1970. The useDate parameter is not read.
    /// </summary>
    public void OnHistoryPressed(bool useDate = false)
    {
        ClearGameHistory(gameHistoryCont);
        AudioManager.Instance.PlayEffects(AudioManager.Effects.INFO_BTN_TC);
        reportBtn.interactable = true;
        gameHistoryloadingPanel.SetActive(true);
        // Local date at midnight minus 1970-01-01, in milliseconds. One day after the origin
        // yields 86400000, and the "####" format writes the whole number without separators or
        // decimals.
        DateTime origin = new DateTime(1970, 1, 1);
        DateTime baseTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);

        TimeSpan diff = baseTime - origin;
        string fromDate = diff.TotalMilliseconds.ToString("####");
        string toDate = diff.TotalMilliseconds.ToString("####");
        currentOffset = 0;
        currentpageNumber = 1;
        Debug.Log(fromDate + " " + toDate);
        string getGameHistoryURL;
        string getGameHistoryURL1 = "http://games.example/api/playerGamesNew.php?username=" + GameController.Instance.userName;
        string curDate = diff.TotalMilliseconds.ToString("####");
        // Only the TC1 and S2W queries send the time parameter. A game type not listed sends no
        // request, and its loading overlay stays on.
        switch (UIManager.Instance.gameType)
        {
            case GameType.TC1:
                gameHistoryloadingPanel.SetActive(true);
                getGameHistoryURL = getGameHistoryURL1 + "&game=TC1&fromDate=" + fromDate + "&toDate=" + toDate + "&time=" + curDate + "&offset=" + currentOffset;
                Debug.Log(getGameHistoryURL);
                WWW wwwData = new WWW(getGameHistoryURL);
                StartCoroutine(loadData(wwwData));
                historyBtn.GetComponent<Image>().sprite = pressedSprite;
                reportBtn.GetComponent<Image>().sprite = normalSprite; rulesBtn.GetComponent<Image>().sprite = normalSprite; resultBtn.GetComponent<Image>().sprite = normalSprite;
                gameObject.SetActive(true);
                TabsActivate(false, false, true, false, false);
                break;
            case GameType.GameS2W:
                historyBtn.GetComponent<Image>().sprite = pressedSprite;
                rulesBtn.GetComponent<Image>().sprite = normalSprite; resultBtn.GetComponent<Image>().sprite = normalSprite;
                reportBtn.GetComponent<Image>().sprite = normalSprite;
                gameObject.SetActive(true);
                TabsActivate(false, false, true, false, false);
                getGameHistoryURL = getGameHistoryURL1 + "&game=STW1&fromDate=" + fromDate + "&toDate=" + toDate + "&time=" + curDate + "&offset=" + currentOffset;
                wwwData = new WWW(getGameHistoryURL);
                StartCoroutine(loadData(wwwData));
                break;
            case GameType.DOUBLE_CHANCE:
                historyBtn.GetComponent<Image>().sprite = pressedSprite;
                rulesBtn.GetComponent<Image>().sprite = normalSprite; resultBtn.GetComponent<Image>().sprite = normalSprite;
                reportBtn.GetComponent<Image>().sprite = normalSprite;
                gameObject.SetActive(true);
                TabsActivate(false, false, true, false, false);
                getGameHistoryURL = getGameHistoryURL1 + "&game=DC1&fromDate=" + fromDate + "&toDate=" + toDate + "&offset=" + currentOffset;
                wwwData = new WWW(getGameHistoryURL);
                StartCoroutine(loadData(wwwData));
                break;
            case GameType.GameJJ1:
                historyBtn.GetComponent<Image>().sprite = pressedSprite;
                rulesBtn.GetComponent<Image>().sprite = normalSprite; resultBtn.GetComponent<Image>().sprite = normalSprite;
                reportBtn.GetComponent<Image>().sprite = normalSprite;
                gameObject.SetActive(true);
                TabsActivate(false, false, true, false, false);
                getGameHistoryURL = getGameHistoryURL1 + "&game=JJ1&fromDate=" + fromDate + "&toDate=" + toDate + "&offset=" + currentOffset;
                wwwData = new WWW(getGameHistoryURL);
                StartCoroutine(loadData(wwwData));
                break;
            case GameType.Game16C:
                historyBtn.GetComponent<Image>().sprite = pressedSprite;
                rulesBtn.GetComponent<Image>().sprite = normalSprite; resultBtn.GetComponent<Image>().sprite = normalSprite;
                reportBtn.GetComponent<Image>().sprite = normalSprite;
                gameObject.SetActive(true);
                TabsActivate(false, false, true, false, false);
                getGameHistoryURL = getGameHistoryURL1 + "&game=SC1&fromDate=" + fromDate + "&toDate=" + toDate + "&offset=" + currentOffset;
                wwwData = new WWW(getGameHistoryURL);
                StartCoroutine(loadData(wwwData));
                break;
            case GameType.Game52C:
                historyBtn.GetComponent<Image>().sprite = pressedSprite;
                rulesBtn.GetComponent<Image>().sprite = normalSprite; resultBtn.GetComponent<Image>().sprite = normalSprite;
                reportBtn.GetComponent<Image>().sprite = normalSprite;
                gameObject.SetActive(true);
                TabsActivate(false, false, true, false, false);
                getGameHistoryURL = getGameHistoryURL1 + "&game=FC1&fromDate=" + fromDate + "&toDate=" + toDate + "&offset=" + currentOffset;
                wwwData = new WWW(getGameHistoryURL);
                StartCoroutine(loadData(wwwData));
                break;
            case GameType.RT1:
                historyBtn.GetComponent<Image>().sprite = pressedSprite;
                rulesBtn.GetComponent<Image>().sprite = normalSprite; resultBtn.GetComponent<Image>().sprite = normalSprite;
                reportBtn.GetComponent<Image>().sprite = normalSprite;
                gameObject.SetActive(true);
                TabsActivate(false, false, true, false, false);
                getGameHistoryURL = getGameHistoryURL1 + "&game=RT1&fromDate=" + fromDate + "&toDate=" + toDate + "&offset=" + currentOffset;
                wwwData = new WWW(getGameHistoryURL);
                StartCoroutine(loadData(wwwData));
                break;
        }
    }

    /// <summary>
    /// true runs a history query over the two calendar dates. false runs a result query for the
    /// single date on resultCalendar. Both reuse the coroutines of the undated loads.
    /// </summary>
    public void viewResultPressed(bool history)
    {
        if (history)
        {
            gameHistoryloadingPanel.SetActive(true);
            historyViewButton.interactable = false;
            // Hides the calendar popups and reads their selected dates, which are sent unchanged
            // as fromDate and toDate.
            gameHistory0.transform.GetChild(0).gameObject.SetActive(false);
            gameHistory1.transform.GetChild(0).gameObject.SetActive(false);
            string date0 = gameHistory0.date;
            string date1 = gameHistory1.date;

            string getGameHistoryURL;
            DateTime origin = new DateTime(1970, 1, 1);
            DateTime baseTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
            string getGameHistoryURL1 = "http://games.example/api/playerGamesNew.php?username=" + GameController.Instance.userName;
            TimeSpan diff = baseTime - origin;
            string curDate = diff.TotalMilliseconds.ToString("####");
            // Any game type not listed, TC1 included, falls to the default TC1 code. currentOffset
            // is not reset here, so it keeps the offset of the current page.
            switch (UIManager.Instance.gameType)
            {
                default:
                    getGameHistoryURL = getGameHistoryURL1 + "&game=TC1&fromDate=" + date0 + "&toDate=" + date1 + "&time=" + curDate + "&offset=" + currentOffset;
                    break;
                case GameType.GameS2W:
                    getGameHistoryURL = getGameHistoryURL1 + "&game=STW1&fromDate=" + date0 + "&toDate=" + date1 + "&time=" + curDate + "&offset=" + currentOffset;
                    break;
                case GameType.DOUBLE_CHANCE:
                    getGameHistoryURL = getGameHistoryURL1 + "&game=DC1&fromDate=" + date0 + "&toDate=" + date1 + "&time=" + curDate + "&offset=" + currentOffset;
                    break;
                case GameType.GameJJ1:
                    getGameHistoryURL = getGameHistoryURL1 + "&game=JJ1&fromDate=" + date0 + "&toDate=" + date1 + "&time=" + curDate + "&offset=" + currentOffset;
                    break;
                case GameType.Game16C:
                    getGameHistoryURL = getGameHistoryURL1 + "&game=SC1&fromDate=" + date0 + "&toDate=" + date1 + "&time=" + curDate + "&offset=" + currentOffset;
                    break;
                case GameType.Game52C:
                    getGameHistoryURL = getGameHistoryURL1 + "&game=FC1&fromDate=" + date0 + "&toDate=" + date1 + "&time=" + curDate + "&offset=" + currentOffset;
                    break;
                case GameType.RT1:
                    getGameHistoryURL = getGameHistoryURL1 + "&game=RT1&fromDate=" + date0 + "&toDate=" + date1 + "&time=" + curDate + "&offset=" + currentOffset;
                    break;
            }
            WWW wwwData = new WWW(getGameHistoryURL);
            StartCoroutine(loadData(wwwData));
        }
        else
        {
            resultViewBtn.interactable = false;
            resultLoadingPanel.SetActive(true);
            // The single date is sent as both fromDate and toDate. The time parameter is the
            // current UTC time in invariant culture, for example "yyyy-MM-dd HH:mm:ss.fff".
            string date = resultCalendar.date;
            resultCalendar.transform.GetChild(0).gameObject.SetActive(false);
            string getGameHistoryURL = string.Empty;
            string serverTime = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
            string getGameHistoryURL1 = "http://games.example/api/";
            switch (UIManager.Instance.gameType)
            {
                case GameType.TC1:
                    getGameHistoryURL = getGameHistoryURL1 + "listTodayGames.php?username=" + GameController.Instance.userName + "&game=TC1" + "&fromDate=" + date + "&toDate=" + date + "&time=" + serverTime;
                    break;
                case GameType.GameS2W:
                    getGameHistoryURL = getGameHistoryURL1 + "listTodayGames.php?username=" + GameController.Instance.userName + "&game=STW1" + "&fromDate=" + date + "&toDate=" + date + "&time=" + serverTime;
                    break;
                case GameType.DOUBLE_CHANCE:
                    getGameHistoryURL = getGameHistoryURL1 + "listTodayGames.php?username=" + GameController.Instance.userName + "&game=DC1" + "&fromDate=" + date + "&toDate=" + date + "&time=" + serverTime;
                    break;
                case GameType.GameJJ1:
                    getGameHistoryURL = getGameHistoryURL1 + "listTodayGames.php?username=" + GameController.Instance.userName + "&game=JJ1" + "&fromDate=" + date + "&toDate=" + date + "&time=" + serverTime;
                    break;
                case GameType.Game16C:
                    getGameHistoryURL = getGameHistoryURL1 + "listTodayGames.php?username=" + GameController.Instance.userName + "&game=SC1" + "&fromDate=" + date + "&toDate=" + date + "&time=" + serverTime;
                    break;
                case GameType.Game52C:
                    getGameHistoryURL = getGameHistoryURL1 + "listTodayGames.php?username=" + GameController.Instance.userName + "&game=FC1" + "&fromDate=" + date + "&toDate=" + date + "&time=" + serverTime;
                    break;
                case GameType.RT1:
                    getGameHistoryURL = getGameHistoryURL1 + "listTodayGames.php?username=" + GameController.Instance.userName + "&game=RT1" + "&fromDate=" + date + "&toDate=" + date + "&time=" + serverTime;
                    break;
            }
            WWW wwwData = new WWW(getGameHistoryURL);
            StartCoroutine(loadResult(wwwData));
        }
    }

    /// <summary>
    /// Coroutine that finishes every result request. It waits for the download, parses either a
    /// bare JSON array or an object with a data array, turns each entry into a ResultHistory, and
    /// redraws the result rows.
    /// </summary>
    private IEnumerator loadResult(WWW url)
    {
        while (!url.isDone)
        {
            yield return null;
        }
        Debug.Log(url.url);
        // The previous results are cleared before the error check, so a failed request leaves an
        // empty list while the old rows stay on screen.
        resulthistory.Clear();
        data = jsonData(url);
        if (!string.IsNullOrEmpty(url.error))
        {
            resultLoadingPanel.SetActive(false);
            resultViewBtn.interactable = true;
            yield break;
        }
        var urlData = SFSLitJson.JsonMapper.ToObject(data);

        totalCurrentEntry = 0;

        SFSLitJson.JsonData resultdata = null;
        // Accepts two response shapes. An object is read through its data field, and an array is
        // used directly.
        if (!urlData.IsArray)
        {
            resultdata = urlData["data"];
        }
        else
        {
            resultdata = urlData;
        }

        // totalEntrys starts at 0 and is not read from the response, so the paging code below
        // leaves totalPages at 0 after any result load.
        int totalEntrys = 0;
        {
            totalPages = 0;
        }

        Debug.Log(totalEntrys + " total entrys");
        while (totalEntrys > 200)
        {
            totalPages++;
            totalEntrys -= 200;
        }
        if (totalEntrys > 0)
        {
            totalPages++;
        }
        for (int i = 0; i < resultdata.Count; i++)
        {
            string drawTime = (string)resultdata[i]["spinTime"];
            string LN = (string)resultdata[i]["luckyNo"];
            // The multiplier arrives as a string here, unlike the int used in loadData. "1"
            // becomes "1 X" and any other value, for example "3", becomes "3X".
            string PSV = (string)resultdata[i]["bonusSpinVal"];
            string val;
            if (PSV == "1")
            {
                val = "1 X";
            }
            else
            {
                val = PSV + "X";
            }
            ResultHistory RS = new ResultHistory(drawTime, LN, val);
            resulthistory.Add(RS);
        }
        // Redraws the rows and then re-enables the date view button. PopulateResultHistory hides
        // the loading overlay.
        PrepareResultHistory();
        resultViewBtn.interactable = true;
    }

    /// <summary>
    /// Opens the result tab with today's results: resets the calendar, clears old rows, shows the
    /// loading overlay, and requests results without dates, sending only the UTC time.
    /// </summary>
    public void OnResultPressed()
    {
        resultCalendar.Reset();
        ClearResultHistory(resultCont);
        AudioManager.Instance.PlayEffects(AudioManager.Effects.INFO_BTN_TC);
        reportBtn.interactable = true;
        resultLoadingPanel.SetActive(true);
        TabsActivate(false, false, false, true, false);
        string getGameHistoryURL = string.Empty;
        string serverTime = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
        string getGameHistoryURL1 = "http://games.example/api/";
        switch (UIManager.Instance.gameType)
        {
            // The default case covers TC1 and any game type not listed.
            default:
                getGameHistoryURL = getGameHistoryURL1 + "listTodayGames.php?username=" + GameController.Instance.userName + "&game=TC1" + "&time=" + serverTime;
                break;
            case GameType.GameS2W:
                getGameHistoryURL = getGameHistoryURL1 + "listTodayGames.php?username=" + GameController.Instance.userName + "&game=STW1" + "&time=" + serverTime;
                break;
            case GameType.DOUBLE_CHANCE:
                getGameHistoryURL = getGameHistoryURL1 + "listTodayGames.php?username=" + GameController.Instance.userName + "&game=DC1" + "&time=" + serverTime;
                break;
            case GameType.GameJJ1:
                getGameHistoryURL = getGameHistoryURL1 + "listTodayGames.php?username=" + GameController.Instance.userName + "&game=JJ1" + "&time=" + serverTime;
                break;
            case GameType.Game16C:
                getGameHistoryURL = getGameHistoryURL1 + "listTodayGames.php?username=" + GameController.Instance.userName + "&game=SC1" + "&time=" + serverTime;
                break;
            case GameType.Game52C:
                getGameHistoryURL = getGameHistoryURL1 + "listTodayGames.php?username=" + GameController.Instance.userName + "&game=FC1" + "&time=" + serverTime;
                break;
            case GameType.RT1:
                getGameHistoryURL = getGameHistoryURL1 + "listTodayGames.php?username=" + GameController.Instance.userName + "&game=RT1" + "&time=" + serverTime;
                break;
        }
        ClearResultHistory(resultCont);
        reportBtn.GetComponent<Image>().sprite = normalSprite;
        rulesBtn.GetComponent<Image>().sprite = normalSprite;
        historyBtn.GetComponent<Image>().sprite = normalSprite;
        resultBtn.GetComponent<Image>().sprite = pressedSprite;
        StartCoroutine(loadResult(new WWW(getGameHistoryURL)));
    }

    /// <summary>
    /// Claims one ticket. It looks up the selected id in the loaded history and checks three
    /// things: the ticket is not from the current spin, it won chips, and it is neither claimed nor
    /// cancelled. Any failed check produces a status message instead of a request.
    /// </summary>
    public void ClaimTicket()
    {
        if (selectedTicket != string.Empty && selectedTicket != null)
        {
            GameController controller = GameController.Instance;
            // Drops the trailing marker character. int.Parse on the rest throws if the id is not
            // numeric.
            string ticket = selectedTicket.Substring(0, selectedTicket.Length - 1);//remove last letter
            foreach (var GH in controller.gameHistory)
            {
                if (GH.ticketId == int.Parse(ticket))
                {
                    // Compares the display game id built in loadData with the controller's spinID.
                    // A ticket from the current spin gets the cannot-claim message.
                    if (GH.gameId != controller.spinID)
                    {
                        if (GH.winChips > 0 && GH.claimed == false && !GH.cancelled)
                        {
                            string ticketID = GH.ticketId.ToString();
                            SFSObject obj2 = new SFSObject();
                            obj2.PutUtfString("cmd", "claim_ticket");
                            obj2.PutLong("ticket_id", System.Convert.ToInt64(ticketID));
                            // Sends the claim as a long ticket id under the "claim_ticket"
                            // command. The panel is not updated here.
                            SFSConnect.Instance.SendExtensionRequest("PRINTER_CLAIM_TICKET", obj2);
                        }
                        else if (GH.luckyNo == string.Empty)
                        {
                            UIManager.Instance.UpdateStatusMsg(Constants.NO_RESULT);
                        }
                        else
                        {
                            UIManager.Instance.UpdateStatusMsg(Constants.INVALID_CLAIM);
                        }
                    }
                    else
                    {
                        UIManager.Instance.UpdateStatusMsg(Constants.LAST_SPIN_CANT_CLAIM);
                        //claim current spin wont work
                    }
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds controller.allClaimTickets from every loaded ticket that won, is unclaimed and not
    /// cancelled. It then asks the server to claim today's tickets, with from and to both set to
    /// today's local midnight in milliseconds since 1970.
    /// </summary>
    public void AllClaimTicket()
    {
        GameController controller = GameController.Instance;
        controller.allClaimTickets.Clear();
        foreach (var GH in controller.gameHistory)
        {
            if (GH.winChips > 0 && GH.claimed == false && !GH.cancelled)
            {
                controller.allClaimTickets.Add(GH.ticketId);
            }
        }
        Debug.Log(controller.allClaimTickets.Count + " all claim length");
        DateTime origin = new DateTime(1970, 1, 1);
        DateTime baseTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        TimeSpan diff = baseTime - origin;
        // The same midnight value as the history queries, cast to long instead of formatted as
        // text. One day after the origin gives 86400000.
        long fromDate = (long)diff.TotalMilliseconds;
        long toDate = (long)diff.TotalMilliseconds;
        SFSObject obj = new SFSObject();
        obj.PutUtfString("cmd", "claim_today_tickets");
        obj.PutLong("from_date", fromDate);
        obj.PutLong("to_date", toDate);
        SFSConnect.Instance.SendExtensionRequest("PRINTER_CLAIM_TODAY_TICKETS", obj);
    }

    /// <summary>
    /// Reprints the selected ticket through UIManager's print job when printing is enabled and
    /// history is loaded. Every loaded entry with a matching id is printed, each after a success
    /// message.
    /// </summary>
    public void PrintTicket()
    {
        if (selectedTicket != string.Empty && selectedTicket != null)
        {
            string ticket = selectedTicket.Substring(0, selectedTicket.Length - 1);//remove last letter
            if (UIManager.Instance.Print && GameController.Instance.gameHistory.Count > 0)
            {
                foreach (var GH in GameController.Instance.gameHistory)
                {
                    if (GH.ticketId == int.Parse(ticket))
                    {
                        UIManager.Instance.UpdateStatusMsg("Ticket Reprinted Successfully");
                        UIManager.Instance.printJob.CreateData(GH, PrintType.REPRINT, 0);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shows every loaded entry, including claimed, losing and cancelled ones, by redrawing with
    /// the filter off. No new request is made.
    /// </summary>
    public void AllHistory()
    {
        showAllHistory = true;
        PrepareGameHistory();
    }
    /// <summary>
    /// Maps current linearly so that min gives 0 and max gives 1. For example, 5 in the range 0 to
    /// 10 gives 0.5. When min equals max, the float division gives infinity or NaN rather than an
    /// exception.
    /// </summary>
    public static float Normalize(float current, float min, float max)
    {
        return (current - min) / (max - min);
    }

    /// <summary>
    /// Cancels the selected ticket only while its game id equals the current spinID, which is the
    /// opposite of the rule in ClaimTicket. Other tickets get the cancel-failed message.
    /// </summary>
    public void DeleteTicket()
    {
        if (selectedTicket != string.Empty && selectedTicket != null)
        {
            string ticket = selectedTicket.Substring(0, selectedTicket.Length - 1);//remove last letter
            Debug.Log(ticket);
            var obj = new SFSObject();
            GameController controller = GameController.Instance;
            foreach (var GH in GameController.Instance.gameHistory)
            {
                if (GH.ticketId == int.Parse(ticket))
                {
                    Debug.Log(GH.gameId + " " + GameController.Instance.spinID);
                    if (GH.gameId == GameController.Instance.spinID)
                    {
                        // Stores the id in the ticketID field before sending it under the "delete"
                        // command.
                        long.TryParse(GH.ticketId.ToString(), out ticketID);
                        obj.PutLong("ticket_id", ticketID);
                        obj.PutUtfString("cmd", "delete");
                        SFSConnect.Instance.SendExtensionRequest("PRINTER_DELETE", obj);
                    }
                    else
                    {
                        UIManager.Instance.UpdateStatusMsg(Constants.TICKET_CANCEL_FAILED);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Opens the history tab and loads today's tickets like OnHistoryPressed. It also turns off
    /// show-all, hides the bet details tab and disables the details button until
    /// PopulateGameHistory turns it back on for a non-empty list.
    /// </summary>
    public void OnInfoPressed()
    {
        showAllHistory = false;
        reportBtn.interactable = true;
        reportBtn.GetComponent<Image>().sprite = normalSprite; rulesBtn.GetComponent<Image>().sprite = normalSprite;
        historyBtn.GetComponent<Image>().sprite = pressedSprite; resultBtn.GetComponent<Image>().sprite = normalSprite;
        gameObject.SetActive(true);
        TabsActivate(false, false, true, false, false);
        betDetailsTab.SetActive(false);
        detailsBtn.interactable = false;
        reportBtn.interactable = true;
        gameHistoryloadingPanel.SetActive(true);
        DateTime origin = new DateTime(1970, 1, 1);
        DateTime baseTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        TimeSpan diff = baseTime - origin;
        string fromDate = diff.TotalMilliseconds.ToString("####");
        string toDate = diff.TotalMilliseconds.ToString("####");
        currentOffset = 0;
        currentpageNumber = 1;
        Debug.Log(fromDate + " " + toDate);
        string getGameHistoryURL;
        string getGameHistoryURL1 = "http://games.example/api/playerGamesNew.php?username=" + GameController.Instance.userName;
        string curDate = diff.TotalMilliseconds.ToString("####");
        switch (UIManager.Instance.gameType)
        {
            case GameType.TC1:
                gameHistoryloadingPanel.SetActive(true);
                getGameHistoryURL = getGameHistoryURL1 + "&game=TC1&fromDate=" + fromDate + "&toDate=" + toDate + "&time=" + curDate + "&offset=" + currentOffset;
                Debug.Log(getGameHistoryURL);
                WWW wwwData = new WWW(getGameHistoryURL);
                StartCoroutine(loadData(wwwData));
                historyBtn.GetComponent<Image>().sprite = pressedSprite;
                reportBtn.GetComponent<Image>().sprite = normalSprite; rulesBtn.GetComponent<Image>().sprite = normalSprite; resultBtn.GetComponent<Image>().sprite = normalSprite;
                gameObject.SetActive(true);
                TabsActivate(false, false, true, false, false);
                break;
            case GameType.GameS2W:
                historyBtn.GetComponent<Image>().sprite = pressedSprite;
                rulesBtn.GetComponent<Image>().sprite = normalSprite; resultBtn.GetComponent<Image>().sprite = normalSprite;
                reportBtn.GetComponent<Image>().sprite = normalSprite;
                gameObject.SetActive(true);
                TabsActivate(false, false, true, false, false);
                getGameHistoryURL = getGameHistoryURL1 + "&game=STW1&fromDate=" + fromDate + "&toDate=" + toDate + "&time=" + curDate + "&offset=" + currentOffset;
                wwwData = new WWW(getGameHistoryURL);
                StartCoroutine(loadData(wwwData));
                break;
            case GameType.DOUBLE_CHANCE:
                historyBtn.GetComponent<Image>().sprite = pressedSprite;
                rulesBtn.GetComponent<Image>().sprite = normalSprite; resultBtn.GetComponent<Image>().sprite = normalSprite;
                reportBtn.GetComponent<Image>().sprite = normalSprite;
                gameObject.SetActive(true);
                TabsActivate(false, false, true, false, false);
                getGameHistoryURL = getGameHistoryURL1 + "&game=DC1&fromDate=" + fromDate + "&toDate=" + toDate + "&offset=" + currentOffset;
                wwwData = new WWW(getGameHistoryURL);
                StartCoroutine(loadData(wwwData));
                break;
            case GameType.GameJJ1:
                historyBtn.GetComponent<Image>().sprite = pressedSprite;
                rulesBtn.GetComponent<Image>().sprite = normalSprite; resultBtn.GetComponent<Image>().sprite = normalSprite;
                reportBtn.GetComponent<Image>().sprite = normalSprite;
                gameObject.SetActive(true);
                TabsActivate(false, false, true, false, false);
                getGameHistoryURL = getGameHistoryURL1 + "&game=JJ1&fromDate=" + fromDate + "&toDate=" + toDate + "&offset=" + currentOffset;
                wwwData = new WWW(getGameHistoryURL);
                StartCoroutine(loadData(wwwData));
                break;
            case GameType.Game16C:
                historyBtn.GetComponent<Image>().sprite = pressedSprite;
                rulesBtn.GetComponent<Image>().sprite = normalSprite; resultBtn.GetComponent<Image>().sprite = normalSprite;
                reportBtn.GetComponent<Image>().sprite = normalSprite;
                gameObject.SetActive(true);
                TabsActivate(false, false, true, false, false);
                getGameHistoryURL = getGameHistoryURL1 + "&game=SC1&fromDate=" + fromDate + "&toDate=" + toDate + "&offset=" + currentOffset;
                wwwData = new WWW(getGameHistoryURL);
                StartCoroutine(loadData(wwwData));
                break;
            case GameType.Game52C:
                historyBtn.GetComponent<Image>().sprite = pressedSprite;
                rulesBtn.GetComponent<Image>().sprite = normalSprite; resultBtn.GetComponent<Image>().sprite = normalSprite;
                reportBtn.GetComponent<Image>().sprite = normalSprite;
                gameObject.SetActive(true);
                TabsActivate(false, false, true, false, false);
                getGameHistoryURL = getGameHistoryURL1 + "&game=FC1&fromDate=" + fromDate + "&toDate=" + toDate + "&offset=" + currentOffset;
                wwwData = new WWW(getGameHistoryURL);
                StartCoroutine(loadData(wwwData));
                break;
            case GameType.RT1:
                historyBtn.GetComponent<Image>().sprite = pressedSprite;
                rulesBtn.GetComponent<Image>().sprite = normalSprite; resultBtn.GetComponent<Image>().sprite = normalSprite;
                reportBtn.GetComponent<Image>().sprite = normalSprite;
                gameObject.SetActive(true);
                TabsActivate(false, false, true, false, false);
                getGameHistoryURL = getGameHistoryURL1 + "&game=RT1&fromDate=" + fromDate + "&toDate=" + toDate + "&offset=" + currentOffset;
                wwwData = new WWW(getGameHistoryURL);
                StartCoroutine(loadData(wwwData));
                break;
        }
    }

    public void OnCloseInfoDialog()
    {
        AudioManager.Instance.PlayEffects(AudioManager.Effects.INFO_BTN_TC);
        switch (UIManager.Instance.gameType)
        {
            case GameType.GameS2W:
                break;
            case GameType.GameJJ1:
                break;
            case GameType.Game16C:
            case GameType.Game52C:
                break;
        }
        // Hides the whole panel. The game type switch before it has no action in any case.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Fills the bet details tab for the selected ticket, with one row per single, double, triple
    /// and group bet. Rows stack downward in that order, and the content height is set to 40 per
    /// row.
    /// </summary>
    public void DetailsPressed()
    {
        if (!selectedTicket.IsNullOrEmpty())
        {
            betDetailsTab.SetActive(true);
            ClearGameHistory(betDetailsConstant);
            int i = 0;
            // Keeps the current content width. Only the height is replaced at the end.
            Vector2 a = new Vector2(betDetailsConstant.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta.x, 50f);
            List<GameObject> objectsTemp = new List<GameObject>();
            int sel = 0;
            int.TryParse(selectedTicket.Substring(0, selectedTicket.Length - 1), out sel);
            GameHistory gName = null;
            // No break, so when several loaded entries share the id the last one wins. A missing
            // ticket returns after the tab is shown and cleared, leaving it empty.
            foreach (GameHistory GH in GameController.Instance.gameHistory)
            {
                if (GH.ticketId == sel)
                {
                    gName = GH;
                }
            }
            Debug.Log(sel + " selected bet");
            if (gName == null) return;
            // Scrolls the content back to the top before rows are added.
            betDetailsConstant.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().localPosition = new Vector3(0f, 0f, 0f);
            foreach (Bets bet in gName.BetS)
            {
                GameObject go = Instantiate(BetDetailsItem);
                go.transform.SetParent(betDetailsConstant.transform.GetChild(0).GetChild(0), false);
                string namee = string.Empty;
                if (bet.seatNo.Length == 1)
                {
                    namee = "Single : ";
                }
                else if (bet.seatNo.Length == 2)
                {
                    namee = "Double : ";
                }
                else if (bet.seatNo.Length == 3)
                {
                    namee = "Triple :";
                }
                go.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = namee + bet.seatNo;
                go.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = bet.chips.ToString();
                go.transform.GetChild(2).GetComponent<Text>().text = bet.prize.ToString();
                go.name = bet.seatNo + "D";
                objectsTemp.Add(go);
                go.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                // Rows are placed by hand rather than by a layout group. With a 40-unit row, i =
                // 0, 1, 2 give y of -20, -70 and -120, and x is fixed at 322.
                go.transform.localPosition = new Vector3(322f, -(i * (go.GetComponent<RectTransform>().sizeDelta.y) + i * 10 + 20f), 0f);
                i++;
            }
            foreach (Bets bet in gName.BetD)
            {
                GameObject go = Instantiate(BetDetailsItem);
                go.transform.SetParent(betDetailsConstant.transform.GetChild(0).GetChild(0), false);
                string namee = string.Empty;
                if (bet.seatNo.Length == 1)
                {
                    namee = "Single : ";
                }
                else if (bet.seatNo.Length == 2)
                {
                    namee = "Double : ";
                }
                else if (bet.seatNo.Length == 3)
                {
                    namee = "Triple :";
                }
                go.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = namee + bet.seatNo;
                go.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = bet.chips.ToString();
                go.transform.GetChild(2).GetComponent<Text>().text = bet.prize.ToString();
                go.name = bet.seatNo + "D";
                objectsTemp.Add(go);
                go.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                go.transform.localPosition = new Vector3(322f, -(i * (go.GetComponent<RectTransform>().sizeDelta.y) + i * 10 + 20f), 0f);
                i++;
            }
            foreach (Bets bet in gName.BetT)
            {
                GameObject go = Instantiate(BetDetailsItem);
                go.transform.SetParent(betDetailsConstant.transform.GetChild(0).GetChild(0), false);
                string namee = string.Empty;
                if (bet.seatNo.Length == 1)
                {
                    namee = "Single : ";
                }
                else if (bet.seatNo.Length == 2)
                {
                    namee = "Double : ";
                }
                else if (bet.seatNo.Length == 3)
                {
                    namee = "Triple :";
                }
                go.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = namee + bet.seatNo;
                go.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = bet.chips.ToString();
                go.transform.GetChild(2).GetComponent<Text>().text = bet.prize.ToString();
                go.name = bet.seatNo + "D";
                objectsTemp.Add(go);
                go.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                go.transform.localPosition = new Vector3(322f, -(i * (go.GetComponent<RectTransform>().sizeDelta.y) + i * 10 + 20f), 0f);
                i++;
            }
            foreach (GroupBets btup in gName.groupBets)
            {
                GameObject go = Instantiate(BetDetailsItem);
                go.transform.SetParent(betDetailsConstant.transform.GetChild(0).GetChild(0), false);
                // The group label depends on the game type. RT1 names the group from scene
                // buttons, JJ1 and 16C use card text, and 52C uses suit-rank text. Other types
                // keep the prefab's label, and group rows never set a prize text.
                switch (UIManager.Instance.gameType)
                {
                    case GameType.RT1:
                        go.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = RTProcessTxt(btup.seatNo);
                        break;
                    case GameType.GameJJ1:
                        go.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = JJResultProcessTxt(btup.seatNo);
                        break;
                    case GameType.Game16C:
                        go.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = JJResultProcessTxt(btup.seatNo);
                        break;
                    case GameType.Game52C:
                        go.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = ResultProcess52CTxt(btup.seatNo);
                        break;
                }
                go.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = btup.chips.ToString();
                go.name = btup.seatNo + "D";
                objectsTemp.Add(go);
                go.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                go.transform.localPosition = new Vector3(322f, -(i * (go.GetComponent<RectTransform>().sizeDelta.y) + i * 10 + 20f), 0f);
                i++;
            }

            // The height uses 40 per row while rows are spaced by their own height plus 10, so row
            // height and spacing in the prefab decide how much of the last row fits.
            betDetailsConstant.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(a.x, (40f * (float)objectsTemp.Count));
        }
    }
    /// <summary>
    /// process and preapring a list to show in payslip
    /// </summary>
    private void PreparePayslip()
    {
        // Reads the seat-to-chips map kept by GameController, prices each seat by the unit price
        // for its seat length, and fills the single, double and triple strips in ascending seat
        // order.
        ClearPayslip(singlePaySlipCont);
        ClearPayslip(doublePaySlipCont);
        ClearPayslip(triplePaySlipCont);
        LinkedList<PayslipSlot> box1 = new LinkedList<PayslipSlot>();
        LinkedList<PayslipSlot> box2 = new LinkedList<PayslipSlot>();
        LinkedList<PayslipSlot> box3 = new LinkedList<PayslipSlot>();
        GameController gc = GameController.Instance;
        Dictionary<string, int> seatBetDict = gc.seatBetDict;
        foreach (string key in seatBetDict.Keys)
        {
            int chips = seatBetDict[key];
            // The price is looked up by key length. If betPriceMap held 10 for length 2, seat "12"
            // with 3 chips would show a prize of 30. A length missing from the map throws
            // KeyNotFoundException.
            int unitPrice = gc.betPriceMap[key.Length];
            PayslipSlot slot = new PayslipSlot(key, chips, chips * unitPrice);

            // Seats longer than three characters go into none of the boxes and are not shown.
            switch (key.Length)
            {
                case 1:
                    box1.AddLast(slot);
                    break;
                case 2:
                    box2.AddLast(slot);
                    break;
                case 3:
                    box3.AddLast(slot);
                    break;
            }
        }
        // Sort
        List<PayslipSlot> list1 = box1.OrderBy(t => Convert.ToInt32(t.seat)).ToList();
        List<PayslipSlot> list2 = box2.OrderBy(t => Convert.ToInt32(t.seat)).ToList();
        List<PayslipSlot> list3 = box3.OrderBy(t => Convert.ToInt32(t.seat)).ToList();

        PopulatePaySlip(list1, 1);
        PopulatePaySlip(list2, 2);
        PopulatePaySlip(list3, 3);
    }

    /// <summary>
    /// Sets each tab's active state from one flag. Unity's object-to-bool check skips any tab that
    /// is unassigned or destroyed.
    /// </summary>
    private void TabsActivate(bool rules, bool payCheck, bool history, bool result, bool report)
    {
        if (rulesTab)
        {
            rulesTab.SetActive(rules);
        }
        if (payCheckTab)
        {
            payCheckTab.SetActive(payCheck);
        }
        if (historyTab)
        {
            historyTab.SetActive(history);
        }
        if (resultTab)
        {
            resultTab.SetActive(result);
        }
        if (reportPanel)
        {
            reportPanel.SetActive(report);
        }
    }

    /// <summary>
    /// Only TC1 clears the pay slip strips. For other game types this does nothing, even if a
    /// container is assigned.
    /// </summary>
    private void ClearPayslip(GameObject payslipContainer)
    {
        switch (UIManager.Instance.gameType)
        {
            case GameType.TC1:
                if (payslipContainer)
                {
                    // Destroy is deferred to the end of the frame in Unity, so removing children
                    // while iterating them is allowed.
                    foreach (Transform t in payslipContainer.transform.GetChild(0).GetChild(0))
                    {
                        Destroy(t.gameObject);
                    }
                }
                break;
            default:
                break;
        }
    }

    private void PrepareResultHistory()
    {
        ClearResultHistory(resultCont);
        PopulateResultHistory(resulthistory);
    }

    /// <summary>
    /// Removes every result row. The removed rows stay in the hierarchy until the end of the frame.
    /// </summary>
    private void ClearResultHistory(GameObject resultConstant)
    {
        foreach (Transform t in resultConstant.transform.GetChild(0).GetChild(0))
        {
            Destroy(t.gameObject);
        }
    }

    /// <summary>
    /// Clears the history rows and redraws them from the shared GameController list. loadData and
    /// AllHistory use this path.
    /// </summary>
    private void PrepareGameHistory()
    {
        ClearGameHistory(gameHistoryCont);
        GameController gc = GameController.Instance;
        PopulateGameHistory(gc.gameHistory);
    }

    private void ClearGameHistory(GameObject gameHistoryContainer)
    {
        foreach (Transform t in gameHistoryContainer.transform.GetChild(0).GetChild(0))
        {
           Destroy(t.gameObject);
        }
    }
    /// <summary>
    /// prepare list in payslip
    /// </summary>
    /// <param name="payslipSlots"></param>
    /// <param name="section"></param>
    public void PopulatePaySlip(List<PayslipSlot> payslipSlots, int section)
    {
        // Sets the strip width to 89 per slot and the height to 69, then lays the slots left to
        // right. With 89-wide slots, the x positions run 20, 119, 218 and so on, at y -50.
        int i = 0;
        Vector2 DefaultSlotSize = new Vector2(89f, 69f);

        // A section number other than 1, 2 or 3 leaves paySlip null, and the lines after the inner
        // switch throw.
        switch (section)
        {
            case 1:
                singlePaySlipCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(DefaultSlotSize.x * payslipSlots.Count, DefaultSlotSize.y);
                break;
            case 2:
                doublePaySlipCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(DefaultSlotSize.x * payslipSlots.Count, DefaultSlotSize.y);
                break;
            case 3:
                triplePaySlipCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(DefaultSlotSize.x * payslipSlots.Count, DefaultSlotSize.y);
                break;

        }

        foreach (PayslipSlot paySlipSlot in payslipSlots)
        {
            GameObject paySlip = null;
            switch (section)
            {
                case 1:
                    paySlip = Instantiate(paySlipSlotPrefab);
                    paySlip.transform.SetParent(singlePaySlipCont.transform.GetChild(0).GetChild(0), false);
                    break;
                case 2:
                    paySlip = Instantiate(paySlipSlotPrefab);
                    paySlip.transform.SetParent(doublePaySlipCont.transform.GetChild(0).GetChild(0), false);
                    break;
                case 3:
                    paySlip = Instantiate(paySlipSlotPrefab);
                    paySlip.transform.SetParent(triplePaySlipCont.transform.GetChild(0).GetChild(0), false);
                    break;
            }
            paySlip.transform.Find("NumberTxt").GetComponent<Text>().text = paySlipSlot.seat;
            paySlip.transform.Find("BetTxt").GetComponent<Text>().text = paySlipSlot.chip.ToString();
            paySlip.transform.Find("PrizeTxt").GetComponent<Text>().text = paySlipSlot.winPrize.ToString();
            paySlip.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
            paySlip.transform.localPosition = new Vector3(20f + i * paySlip.GetComponent<RectTransform>().sizeDelta.x + i * 10, -50f, 0f);
            i++;
        }
    }

    /// <summary>
    /// Draws the history rows, filtering by showAllHistory and formatting results per game type. It
    /// also accumulates the played, won and balance totals and decides whether the all-claim button
    /// is enabled.
    /// </summary>
    private void PopulateGameHistory(List<GameHistory> gameHistoryList)
    {
        int i = 0;
        int b = 0;
        playTotal = 0; wonTotal = 0;
        endPTotal = 0; commTotal = 0;
        if (gameHistoryList.Count == 0)
        {
            allClaimButtonGH.interactable = false;
            claimButtonGH.interactable = false;
            detailsButtonGH.interactable = false;
            cancelButtonGH.interactable = false;
        }
        Vector2 DefaultSlotSize = new Vector2(gameHistoryCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta.x, 50f);
        Debug.Log("count: " + gameHistoryList.Count);
        // The content height is 60 per entry in the full list, counted before filtering, so a
        // filtered view can leave blank space below the last row.
        gameHistoryCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(DefaultSlotSize.x, DefaultSlotSize.y * gameHistoryList.Count + gameHistoryList.Count * 10);
        GameController gController = GameController.Instance;
        allClaimButtonGH.interactable = false; detailsButtonGH.interactable = false;
        if (gameHistoryList.Count > 0)
        {
            detailsButtonGH.interactable = true;
        }
        foreach (GameHistory gameHistoryListt in gameHistoryList)
        {
            // A row is shown when any of these holds: it is the current spin and not cancelled, it
            // won and is unclaimed and not cancelled, or show-all is on.
            if ((gameHistoryListt.gameId == GameController.Instance.spinID && !gameHistoryListt.cancelled) || (!gameHistoryListt.claimed && !gameHistoryListt.cancelled && gameHistoryListt.winChips != 0) || showAllHistory)
            {
                GameObject gameHistory = Instantiate(gameHistoryPrefab);
                gameHistory.transform.SetParent(gameHistoryCont.transform.GetChild(0).GetChild(0), false);
                gameHistory.transform.Find("TicketIDTxt").GetChild(0).GetComponent<Text>().text = gameHistoryListt.ticketId.ToString();
                gameHistory.transform.Find("BetTxt").GetChild(0).GetComponent<Text>().text = gameHistoryListt.playedChips.ToString();
                switch (UIManager.Instance.gameType)
                {
                    case GameType.TC1:
                        gameHistory.transform.Find("GameIdTxt").GetChild(0).GetComponent<Text>().text = gameHistoryListt.gameId;
                        // A current-spin row has no result yet, so its won, balance and result
                        // cells are blank. Its claim cell shows "no" only when the ticket was
                        // cancelled.
                        if (gameHistoryListt.gameId == gController.spinID)
                        {
                            gameHistory.transform.Find("WonTxt").GetChild(0).GetComponent<Text>().text = string.Empty;
                            gameHistory.transform.Find("BalTxt").GetComponent<Text>().text = string.Empty;
                            if (gameHistoryListt.cancelled)
                            {
                                gameHistory.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().text = "no";
                            }
                            else
                            {
                                gameHistory.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().text = string.Empty;
                            }
                            gameHistory.transform.Find("ResultTxt").GetChild(0).GetComponent<Text>().text = string.Empty;
                            gameHistory.transform.Find("DrawTimeTxt").GetChild(0).GetComponent<Text>().text = gameHistoryListt.drawT;
                        }
                        else
                        {
                            gameHistory.transform.Find("WonTxt").GetChild(0).GetComponent<Text>().text = gameHistoryListt.winChips.ToString();
                            if (!gameHistoryListt.cancelled)
                            {
                                playTotal += gameHistoryListt.playedChips;
                            }
                            if (gameHistoryListt.winChips > 0 && !gameHistoryListt.cancelled)
                            {
                                wonTotal += gameHistoryListt.winChips;
                            }
                            if (!gameHistoryListt.cancelled)
                            {
                                // The balance is played minus won, so 100 played with 250 won
                                // shows -150. It is added to endPTotal for tickets that were not
                                // cancelled.
                                b = gameHistoryListt.playedChips - gameHistoryListt.winChips;
                                endPTotal += b;
                                gameHistory.transform.Find("BalTxt").GetComponent<Text>().text = b.ToString();
                                if (gameHistoryListt.winChips == 0)
                                {
                                    gameHistory.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().text = "no";
                                }
                                else if (gameHistoryListt.claimed)
                                {
                                    gameHistory.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().text = "yes";
                                }
                                else
                                {
                                    gameHistory.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().text = "no";
                                    // An unclaimed winning row turns on the all-claim button. It
                                    // stays off when no shown row qualifies, because the button is
                                    // reset earlier in this method.
                                    allClaimButtonGH.interactable = true;
                                }
                            }
                            else
                            {
                                gameHistory.transform.Find("BalTxt").GetComponent<Text>().text = "0";
                                gameHistory.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().text = "no";
                            }
                            // A multiplier of 1 is written as "7 - 1X". Any other value is written
                            // with no space after the dash, for example "7 -3X".
                            if (gameHistoryListt.bonusSpinVal == 1)
                            {
                                gameHistory.transform.Find("ResultTxt").GetChild(0).GetComponent<Text>().text = gameHistoryListt.luckyNo + " - 1X";
                            }
                            else
                            {
                                gameHistory.transform.Find("ResultTxt").GetChild(0).GetComponent<Text>().text = gameHistoryListt.luckyNo + " -" + gameHistoryListt.bonusSpinVal + "X";
                            }

                            gameHistory.transform.Find("DrawTimeTxt").GetChild(0).GetComponent<Text>().text = gameHistoryListt.drawT;
                        }
                        break;
                    case GameType.DOUBLE_CHANCE:
                        gameHistory.transform.Find("GameIdTxt").GetChild(0).GetComponent<Text>().text = gameHistoryListt.gameId;
                        if (gameHistoryListt.gameId == gController.spinID)
                        {
                            gameHistory.transform.Find("WonTxt").GetChild(0).GetComponent<Text>().text = string.Empty;
                            gameHistory.transform.Find("BalTxt").GetComponent<Text>().text = string.Empty;
                            if (gameHistoryListt.cancelled)
                            {
                                gameHistory.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().text = "no";
                            }
                            else
                            {
                                gameHistory.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().text = string.Empty;
                            }
                            gameHistory.transform.Find("ResultTxt").GetChild(0).GetComponent<Text>().text = string.Empty;
                            gameHistory.transform.Find("DrawTimeTxt").GetChild(0).GetComponent<Text>().text = gameHistoryListt.drawT;
                        }
                        else
                        {
                            gameHistory.transform.Find("WonTxt").GetChild(0).GetComponent<Text>().text = gameHistoryListt.winChips.ToString();
                            if (!gameHistoryListt.cancelled)
                            {
                                playTotal += gameHistoryListt.playedChips;
                            }
                            if (gameHistoryListt.winChips > 0 && !gameHistoryListt.cancelled)
                            {
                                wonTotal += gameHistoryListt.winChips;
                            }
                            if (!gameHistoryListt.cancelled)
                            {
                                b = gameHistoryListt.playedChips - gameHistoryListt.winChips;
                                endPTotal += b;
                                Debug.Log(b + " " + endPTotal);
                                gameHistory.transform.Find("BalTxt").GetComponent<Text>().text = b.ToString();
                                if (gameHistoryListt.winChips == 0)
                                {
                                    gameHistory.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().text = "no";
                                }
                                else if (gameHistoryListt.claimed)
                                {
                                    gameHistory.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().text = "yes";
                                }
                                else
                                {
                                    gameHistory.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().text = "no";
                                    allClaimButtonGH.interactable = true;
                                }
                            }
                            else
                            {
                                gameHistory.transform.Find("BalTxt").GetComponent<Text>().text = "0";
                                gameHistory.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().text = "no";
                            }
                            if (gameHistoryListt.bonusSpinVal == 1)
                            {
                                gameHistory.transform.Find("ResultTxt").GetChild(0).GetComponent<Text>().text = gameHistoryListt.luckyNo + " - 1X";
                            }
                            else
                            {
                                gameHistory.transform.Find("ResultTxt").GetChild(0).GetComponent<Text>().text = gameHistoryListt.luckyNo + " -" + gameHistoryListt.bonusSpinVal + "X";
                            }
                            gameHistory.transform.Find("DrawTimeTxt").GetChild(0).GetComponent<Text>().text = gameHistoryListt.drawT;
                        }
                        break;
                    case GameType.GameS2W:
                        gameHistory.transform.Find("GameIdTxt").GetChild(0).GetComponent<Text>().text = gameHistoryListt.gameId;
                        if (gameHistoryListt.gameId == gController.spinID)
                        {
                            gameHistory.transform.Find("WonTxt").GetChild(0).GetComponent<Text>().text = string.Empty;
                            gameHistory.transform.Find("BalTxt").GetComponent<Text>().text = string.Empty;
                            if (gameHistoryListt.cancelled)
                            {
                                gameHistory.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().text = "no";
                            }
                            else
                            {
                                gameHistory.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().text = string.Empty;
                            }
                            gameHistory.transform.Find("ResultTxt").GetChild(0).GetComponent<Text>().text = string.Empty;
                            // Unlike the other game types, a current-spin row here also leaves the
                            // draw time blank.
                            gameHistory.transform.Find("DrawTimeTxt").GetChild(0).GetComponent<Text>().text = string.Empty;
                        }
                        else
                        {
                            gameHistory.transform.Find("WonTxt").GetChild(0).GetComponent<Text>().text = gameHistoryListt.winChips.ToString();
                            if (!gameHistoryListt.cancelled)
                            {
                                playTotal += gameHistoryListt.playedChips;
                            }
                            if (gameHistoryListt.winChips > 0 && !gameHistoryListt.cancelled)
                            {
                                wonTotal += gameHistoryListt.winChips;
                            }

                            // In this game type the balance is added to endPTotal before the
                            // cancelled check, so cancelled tickets count toward it.
                            b = gameHistoryListt.playedChips - gameHistoryListt.winChips;
                            endPTotal += b;
                            if (!gameHistoryListt.cancelled)
                            {
                                gameHistory.transform.Find("BalTxt").GetComponent<Text>().text = b.ToString();
                                if (gameHistoryListt.winChips == 0)
                                {
                                    gameHistory.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().text = "no";
                                }
                                else if (gameHistoryListt.claimed)
                                {
                                    gameHistory.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().text = "yes";
                                }
                                else
                                {
                                    gameHistory.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().text = "no";
                                    allClaimButtonGH.interactable = true;
                                }
                            }
                            else
                            {
                                gameHistory.transform.Find("BalTxt").GetComponent<Text>().text = "0";
                                gameHistory.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().text = "no";
                            }

                            if (gameHistoryListt.bonusSpinVal == 1)
                            {
                                gameHistory.transform.Find("ResultTxt").GetChild(0).GetComponent<Text>().text = gameHistoryListt.luckyNo + " - 1X";
                            }
                            else
                            {
                                gameHistory.transform.Find("ResultTxt").GetChild(0).GetComponent<Text>().text = gameHistoryListt.luckyNo + " -" + gameHistoryListt.bonusSpinVal + "X";
                            }
                            gameHistory.transform.Find("DrawTimeTxt").GetChild(0).GetComponent<Text>().text = gameHistoryListt.drawT;
                        }
                        break;
                    case GameType.GameJJ1:
                    case GameType.Game16C:
                        gameHistory.transform.Find("GameIdTxt").GetChild(0).GetComponent<Text>().text = gameHistoryListt.gameId;
                        if (gameHistoryListt.gameId == gController.spinID)
                        {
                            gameHistory.transform.Find("WonTxt").GetChild(0).GetComponent<Text>().text = string.Empty;
                            gameHistory.transform.Find("BalTxt").GetComponent<Text>().text = string.Empty;
                            if (gameHistoryListt.cancelled)
                            {
                                gameHistory.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().text = "no";
                            }
                            else
                            {
                                gameHistory.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().text = string.Empty;
                            }
                            // For these card games the result cell is hidden on current-spin rows
                            // and shown again on settled rows, because the prefab instance keeps
                            // whichever state was set last.
                            gameHistory.transform.Find("ResultTxt").GetChild(0).gameObject.SetActive(false);
                            gameHistory.transform.Find("ResultTxt").GetChild(0).GetComponent<Text>().text = string.Empty;
                            gameHistory.transform.Find("DrawTimeTxt").GetChild(0).GetComponent<Text>().text = gameHistoryListt.drawT;
                        }
                        else
                        {
                            gameHistory.transform.Find("WonTxt").GetChild(0).GetComponent<Text>().text = gameHistoryListt.winChips.ToString();
                            if (!gameHistoryListt.cancelled)
                            {
                                playTotal += gameHistoryListt.playedChips;
                            }
                            if (gameHistoryListt.winChips > 0 && !gameHistoryListt.cancelled)
                            {
                                wonTotal += gameHistoryListt.winChips;
                            }
                            if (!gameHistoryListt.cancelled)
                            {
                                b = gameHistoryListt.playedChips - gameHistoryListt.winChips;
                                endPTotal += b;
                                gameHistory.transform.Find("BalTxt").GetComponent<Text>().text = b.ToString();
                                if (gameHistoryListt.winChips == 0)
                                {
                                    gameHistory.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().text = "no";
                                }
                                else if (gameHistoryListt.claimed)
                                {
                                    gameHistory.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().text = "yes";
                                }
                                else
                                {
                                    gameHistory.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().text = "no";
                                    allClaimButtonGH.interactable = true;
                                }
                            }
                            else
                            {
                                gameHistory.transform.Find("BalTxt").GetComponent<Text>().text = "0";
                                gameHistory.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().text = "no";
                            }
                            gameHistory.transform.Find("ResultTxt").GetChild(0).gameObject.SetActive(true);
                            if (gameHistoryListt.bonusSpinVal == 1)
                            {
                                // The lucky number is turned into card text first, so "12" under
                                // JJ1 shows "QD - 1X".
                                gameHistory.transform.Find("ResultTxt").GetChild(0).GetComponent<Text>().text = JJResultProcessTxt(gameHistoryListt.luckyNo) + " - 1X";
                            }
                            else
                            {
                                gameHistory.transform.Find("ResultTxt").GetChild(0).GetComponent<Text>().text = JJResultProcessTxt(gameHistoryListt.luckyNo) + " - " + gameHistoryListt.bonusSpinVal + "X";
                            }
                            gameHistory.transform.Find("DrawTimeTxt").GetChild(0).GetComponent<Text>().text = gameHistoryListt.drawT;
                        }
                        break;
                    case GameType.Game52C:
                        gameHistory.transform.Find("GameIdTxt").GetChild(0).GetComponent<Text>().text = gameHistoryListt.gameId;
                        if (gameHistoryListt.gameId == gController.spinID)
                        {
                            gameHistory.transform.Find("WonTxt").GetChild(0).GetComponent<Text>().text = string.Empty;
                            gameHistory.transform.Find("BalTxt").GetComponent<Text>().text = string.Empty;
                            if (gameHistoryListt.cancelled)
                            {
                                gameHistory.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().text = "no";
                            }
                            else
                            {
                                gameHistory.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().text = string.Empty;
                            }
                            gameHistory.transform.Find("ResultTxt").GetChild(0).GetComponent<Text>().text = string.Empty;
                            gameHistory.transform.Find("DrawTimeTxt").GetChild(0).GetComponent<Text>().text = gameHistoryListt.drawT;
                        }
                        else
                        {
                            gameHistory.transform.Find("WonTxt").GetChild(0).GetComponent<Text>().text = gameHistoryListt.winChips.ToString();
                            if (!gameHistoryListt.cancelled)
                            {
                                playTotal += gameHistoryListt.playedChips;
                            }
                            if (gameHistoryListt.winChips > 0 && !gameHistoryListt.cancelled)
                            {
                                wonTotal += gameHistoryListt.winChips;
                            }
                            if (!gameHistoryListt.cancelled)
                            {
                                b = gameHistoryListt.playedChips - gameHistoryListt.winChips;
                                endPTotal = endPTotal + b;
                                gameHistory.transform.Find("BalTxt").GetComponent<Text>().text = b.ToString();
                                if (gameHistoryListt.winChips == 0)
                                {
                                    gameHistory.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().text = "no";
                                }
                                else if (gameHistoryListt.claimed)
                                {
                                    gameHistory.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().text = "yes";
                                }
                                else
                                {
                                    gameHistory.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().text = "no";
                                    allClaimButtonGH.interactable = true;
                                }
                            }
                            else
                            {
                                gameHistory.transform.Find("BalTxt").GetComponent<Text>().text = "0";
                                gameHistory.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().text = "no";
                            }
                            gameHistory.transform.Find("ResultTxt").GetChild(0).gameObject.SetActive(true);
                            if (gameHistoryListt.bonusSpinVal == 1)
                            {
                                // The lucky number is turned into suit-rank text, so "211" shows
                                // "DQ - 1X".
                                gameHistory.transform.Find("ResultTxt").GetChild(0).GetComponent<Text>().text = ResultProcess52CTxt(gameHistoryListt.luckyNo) + " - 1X";
                            }
                            else
                            {
                                gameHistory.transform.Find("ResultTxt").GetChild(0).GetComponent<Text>().text = ResultProcess52CTxt(gameHistoryListt.luckyNo) + " -" + gameHistoryListt.bonusSpinVal + "X";
                            }
                            gameHistory.transform.Find("DrawTimeTxt").GetChild(0).GetComponent<Text>().text = gameHistoryListt.drawT;
                        }

                        break;
                    case GameType.RT1:
                        gameHistory.transform.Find("GameIdTxt").GetChild(0).GetComponent<Text>().text = gameHistoryListt.gameId;
                        if (gameHistoryListt.gameId == gController.spinID)
                        {
                            gameHistory.transform.Find("WonTxt").GetChild(0).GetComponent<Text>().text = string.Empty;
                            gameHistory.transform.Find("BalTxt").GetComponent<Text>().text = string.Empty;
                            if (gameHistoryListt.cancelled)
                            {
                                gameHistory.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().text = "no";
                            }
                            else
                            {
                                gameHistory.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().text = string.Empty;
                            }
                            gameHistory.transform.Find("ResultTxt").GetChild(0).GetComponent<Text>().text = string.Empty;
                            gameHistory.transform.Find("DrawTimeTxt").GetChild(0).GetComponent<Text>().text = gameHistoryListt.drawT;
                        }
                        else
                        {
                            gameHistory.transform.Find("WonTxt").GetChild(0).GetComponent<Text>().text = gameHistoryListt.winChips.ToString();
                            if (!gameHistoryListt.cancelled)
                            {
                                playTotal += gameHistoryListt.playedChips;
                            }
                            if (gameHistoryListt.winChips > 0 && !gameHistoryListt.cancelled)
                            {
                                wonTotal += gameHistoryListt.winChips;
                            }
                            if (!gameHistoryListt.cancelled)
                            {
                                b = gameHistoryListt.playedChips - gameHistoryListt.winChips;
                                endPTotal = endPTotal + b;
                                gameHistory.transform.Find("BalTxt").GetComponent<Text>().text = b.ToString();
                                if (gameHistoryListt.winChips == 0)
                                {
                                    gameHistory.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().text = "no";
                                }
                                else if (gameHistoryListt.claimed)
                                {
                                    gameHistory.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().text = "yes";
                                }
                                else
                                {
                                    gameHistory.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().text = "no";
                                    allClaimButtonGH.interactable = true;
                                }
                            }
                            else
                            {
                                gameHistory.transform.Find("BalTxt").GetComponent<Text>().text = "0";
                                gameHistory.transform.Find("ClaimTxt").GetChild(0).GetComponent<Text>().text = "no";
                            }
                            if (gameHistoryListt.bonusSpinVal == 1)
                            {
                                // A lucky number of "37" is written as "00". Every other number is
                                // shown as received.
                                gameHistory.transform.Find("ResultTxt").GetChild(0).GetComponent<Text>().text = (gameHistoryListt.luckyNo == "37" ? "00" : gameHistoryListt.luckyNo) + " - 1X";
                            }
                            else
                            {
                                gameHistory.transform.Find("ResultTxt").GetChild(0).GetComponent<Text>().text = (gameHistoryListt.luckyNo == "37" ? "00" : gameHistoryListt.luckyNo) + " -" + gameHistoryListt.bonusSpinVal + "X";
                            }
                            gameHistory.transform.Find("DrawTimeTxt").GetChild(0).GetComponent<Text>().text = gameHistoryListt.drawT;
                        }
                        break;
                }

                gameHistory.transform.Find("TicketTimeTxt").GetChild(0).GetComponent<Text>().text = gameHistoryListt.tickTime;
                // The row is named with the ticket id plus "H", the same one-letter suffix that
                // the ticket actions strip from selectedTicket.
                gameHistory.name = gameHistoryListt.ticketId.ToString() + "H";
                gameHistory.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                // Only shown rows advance i, so rows stay contiguous. With a 50-unit row, y runs
                // 0, -60, -120 and so on.
                gameHistory.transform.localPosition = new Vector3(0f, -(i * (gameHistory.GetComponent<RectTransform>().sizeDelta.y) + i * 10), 0f);
                i++;
            }
        }
        // The history overlay is hidden only here, after the rows are built.
        gameHistoryloadingPanel.SetActive(false);
    }

    private void PopulateResultHistory(List<ResultHistory> resultHis)
    {
        int i = 0;
        // Sets the content height to 70 per result and scrolls back to the top. Rows are then
        // placed at their own height plus 10 apart.
        Vector2 DefaultSlotSize = new Vector2(resultCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta.x, 70f);
        resultCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(DefaultSlotSize.x, (DefaultSlotSize.y) * resultHis.Count);
        resultCont.transform.GetChild(0).GetChild(0).localPosition = new Vector3(0f, 0f, 0f);
        foreach (ResultHistory resultt in resultHis)
        {
            GameObject result = Instantiate(resultPrefab);
            result.transform.SetParent(resultCont.transform.GetChild(0).GetChild(0), false);
            result.transform.Find("time").GetChild(0).GetComponent<Text>().text = resultt.date.ToString();
            // The default case and RT1 append the multiplier label. JJ1 turns the result into card
            // text and adds the label. 16C and 52C show only the card text.
            switch (UIManager.Instance.gameType)
            {
                default:
                    result.transform.Find("result").GetChild(0).GetComponent<Text>().text = resultt.result + " - " + resultt.lucky;
                    break;
                case GameType.RT1:
                    result.transform.Find("result").GetChild(0).GetComponent<Text>().text = (resultt.result == "37" ? "00" : resultt.result) + " - " + resultt.lucky;
                    break;
                case GameType.GameJJ1:
                    result.transform.Find("result").GetChild(0).GetComponent<Text>().text = JJResultProcessTxt(resultt.result) + " - " + resultt.lucky;
                    break;
                case GameType.Game16C:
                    result.transform.Find("result").GetChild(0).GetComponent<Text>().text = JJResultProcessTxt(resultt.result);
                    break;
                case GameType.Game52C:
                    result.transform.Find("result").GetChild(0).GetComponent<Text>().text = ResultProcess52CTxt(resultt.result);
                    break;
            }
            result.name = i + "R";
            result.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
            result.transform.localPosition = new Vector3(0f, -(i * (result.GetComponent<RectTransform>().sizeDelta.y) + i * 10), 0f);
            i++;
        }
        resultLoadingPanel.SetActive(false);
    }
    /// <summary>
    /// Turns a comma-separated number list into a group label. It searches every ButtonConnecter in
    /// the scene for one whose ConnectButtons has the same count and contains every listed number.
    /// When nothing matches, the input is returned unchanged.
    /// </summary>
    private string RTProcessTxt(string data)
    {
        string dataString = string.Empty;
        ButtonConnecter[] btupList = FindObjectsOfType<ButtonConnecter>();
        string groupName = string.Empty;
        string[] numbers = data.Split(',');
        foreach (ButtonConnecter btup in btupList)
        {
            // Matching counts how many of the connecter's buttons appear in the list. For "1,2,3"
            // a three-button connecter whose buttons are 1, 2 and 3 reaches count 3 and matches.
            // The last match in search order wins.
            if (btup.ConnectButtons.Length == numbers.Length)
            {
                int count = 0;
                List<string> grp = new List<string>();
                foreach (string s in numbers)
                {
                    grp.Add(s);
                }
                foreach (string s in btup.ConnectButtons)
                {
                    if (grp.Contains(s))
                    {
                        count++;
                    }
                }
                if (count == numbers.Length)
                {
                    groupName = btup.name;
                }
            }
        }
        if (groupName != string.Empty)
        {
            // The match is looked up again by its name with GameObject.Find, so two objects with
            // the same name can resolve to the other one.
            ButtonConnecter btupNamed = GameObject.Find(groupName).GetComponent<ButtonConnecter>();
            // Twelve-button groups get one of six short codes. Eighteen-button groups get a range,
            // colour or parity label. Any other size is shown as its button count, so the
            // three-button example gives "3".
            if (btupNamed.ConnectButtons.Length == 12)
            {
                switch (btupNamed._groupBetTypes)
                {
                    case ButtonConnecter.GroupBetType.C1:
                        dataString = "C1";
                        break;
                    case ButtonConnecter.GroupBetType.C2:
                        dataString = "C2";
                        break;
                    case ButtonConnecter.GroupBetType.C3:
                        dataString = "C3";
                        break;
                    case ButtonConnecter.GroupBetType.R1:
                        dataString = "R1";
                        break;
                    case ButtonConnecter.GroupBetType.R2:
                        dataString = "R2";
                        break;
                    case ButtonConnecter.GroupBetType.R3:
                        dataString = "R3";
                        break;

                }
            }
            else if (btupNamed.ConnectButtons.Length == 18)
            {
                if (btupNamed._groupBetTypes == ButtonConnecter.GroupBetType.FH)
                {
                    dataString = "1-18";
                }
                else if (btupNamed._groupBetTypes == ButtonConnecter.GroupBetType.SH)
                {
                    dataString = "19-36";
                }
                else if (btupNamed._groupBetTypes == ButtonConnecter.GroupBetType.RED)
                {
                    dataString = "RED";
                }
                else if (btupNamed._groupBetTypes == ButtonConnecter.GroupBetType.BLACK)
                {
                    dataString = "BLACK";
                }
                else if (btupNamed._groupBetTypes == ButtonConnecter.GroupBetType.ODD)
                {
                    dataString = "ODD";
                }
                else if (btupNamed._groupBetTypes == ButtonConnecter.GroupBetType.EVEN)
                {
                    dataString = "EVEN";
                }
            }
            else
            {
                dataString = btupNamed.ConnectButtons.Length.ToString();
            }
        }
        else
        {
            dataString = data;
        }
        return dataString;
    }
    /// <summary>
    /// Builds two-letter card text from a two-character code. The first character picks the rank
    /// letter, with a table that differs between JJ1 and 16C. The second picks the suit letter. For
    /// example, "12" gives "QD" under JJ1, and "01" gives "AS" under 16C.
    /// </summary>
    private string JJResultProcessTxt(string data)
    {
        var resulstV = string.Empty;
        var resulstS = string.Empty;
        switch (UIManager.Instance.gameType)
        {
            case GameType.GameJJ1:
                // A code shorter than two characters makes Substring throw. An unlisted digit
                // leaves that part blank.
                switch (data.Substring(0, 1))
                {
                    case "0":
                        resulstV = "J";
                        break;
                    case "1":
                        resulstV = "Q";
                        break;
                    case "2":
                        resulstV = "K";
                        break;
                }
                break;
            case GameType.Game16C:
                switch (data.Substring(0, 1))
                {
                    case "0":
                        resulstV = "A";
                        break;
                    case "1":
                        resulstV = "J";
                        break;
                    case "2":
                        resulstV = "Q";
                        break;
                    case "3":
                        resulstV = "K";
                        break;
                }
                break;
        }
        switch (data.Substring(1, 1))
        {
            case "0":
                resulstS = "H";
                break;
            case "1":
                resulstS = "S";
                break;
            case "2":
                resulstS = "D";
                break;
            case "3":
                resulstS = "C";
                break;
        }
        return resulstV + resulstS;
    }
    /// <summary>
    /// Builds suit-then-rank text. The first character is the suit and the rest is the rank, which
    /// takes two digits when the code has three characters. For example, "09" gives "H10" and "211"
    /// gives "DQ".
    /// </summary>
    private string ResultProcess52CTxt(string data)
    {
        var resulstV = string.Empty;
        var resulstS = string.Empty;
        var suitCode = data.Substring(0, 1);
        var rankCode = data.Substring(1, 1);
        if (data.Length == 3)
        {
            rankCode = data.Substring(1, 2);
        }
        switch (suitCode)
        {
            case "0":
                resulstV = "H";
                break;
            case "1":
                resulstV = "S";
                break;
            case "2":
                resulstV = "D";
                break;
            case "3":
                resulstV = "C";
                break;
        }
        // Rank codes run from 0 to 12, giving A, 2 to 10, J, Q and K. Any other code leaves the
        // rank blank.
        switch (rankCode)
        {
            case "0":
                resulstS = "A";
                break;
            case "1":
                resulstS = "2";
                break;
            case "2":
                resulstS = "3";
                break;
            case "3":
                resulstS = "4";
                break;
            case "4":
                resulstS = "5";
                break;
            case "5":
                resulstS = "6";
                break;
            case "6":
                resulstS = "7";
                break;
            case "7":
                resulstS = "8";
                break;
            case "8":
                resulstS = "9";
                break;
            case "9":
                resulstS = "10";
                break;
            case "10":
                resulstS = "J";
                break;
            case "11":
                resulstS = "Q";
                break;
            case "12":
                resulstS = "K";
                break;
        }
        return resulstV + resulstS;
    }
    /// <summary>
    /// Same decoding as ResultProcess52CTxt, but it returns the resultImages sprite whose name
    /// equals the suit-rank text. The last sprite with that name wins, and null is returned when
    /// none matches.
    /// </summary>
    private Sprite ResultProcess52C(string data)
    {
        string resulstV = string.Empty;
        string resulstS = string.Empty;
        var suitCode = data.Substring(0, 1);
        var rankCode = data.Substring(1, 1);
        if (data.Length == 3)
        {
            rankCode = data.Substring(1, 2);
        }
        switch (suitCode)
        {
            case "0":
                resulstV = "H";
                break;
            case "1":
                resulstV = "S";
                break;
            case "2":
                resulstV = "D";
                break;
            case "3":
                resulstV = "C";
                break;
        }
        switch (rankCode)
        {
            case "0":
                resulstS = "A";
                break;
            case "1":
                resulstS = "2";
                break;
            case "2":
                resulstS = "3";
                break;
            case "3":
                resulstS = "4";
                break;
            case "4":
                resulstS = "5";
                break;
            case "5":
                resulstS = "6";
                break;
            case "6":
                resulstS = "7";
                break;
            case "7":
                resulstS = "8";
                break;
            case "8":
                resulstS = "9";
                break;
            case "9":
                resulstS = "10";
                break;
            case "10":
                resulstS = "J";
                break;
            case "11":
                resulstS = "Q";
                break;
            case "12":
                resulstS = "K";
                break;
        }
        Sprite textImage = null;
        foreach (Sprite spRes in resultImages)
        {
            if (spRes.name == (resulstV + resulstS))
            {
                textImage = spRes;
            }
        }
        return textImage;
    }
    /// <summary>
    /// On destruction it clears the pay slip strips for TC1 and the history rows. This relies on
    /// UIManager.Instance and the containers still existing at that point.
    /// </summary>
    private void OnDestroy()
    {
        switch (UIManager.Instance.gameType)
        {
            case GameType.TC1:
                ClearPayslip(singlePaySlipCont);
                ClearPayslip(doublePaySlipCont);
                ClearPayslip(triplePaySlipCont);
                break;

            default:
                break;
        }
        ClearGameHistory(gameHistoryCont);
    }
}
