/*
 * Starts a new round from a server reset payload and loads and prints the player's ticket history.
 * PopulateResetData reads resetData, prepares a fresh countdown, builds a display spin id by
 * inserting a two-letter game-type tag into the middle of the numeric game id, and then runs a
 * per-game-type block that resets bet state, limits and UI. WaitForGameOver waits until gameTime
 * is no longer positive, records the win and balance, runs PopulateResetData when resetData is
 * set, and only then starts the wheel. loadHistory sends a history request for the current game
 * type, and loadData polls it and turns the printer and normal entries into GameHistory records.
 * When printing is on, loadData passes the matching records to the print job according to the
 * PrintType.
 */
using static PrinterJob;
using SFSLitJson;
using Sfs2X.Entities.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Galnevio
{
    public partial class GameController : MonoBehaviour
    {
        /// <summary>
        /// Applies the reset payload held in resetData; dt is dereferenced straight away, so
        /// resetData must be non-null here. WaitForGameOver checks this before calling. The
        /// countdown coroutine is created near the start but only started at the end, once gameTime
        /// has its final value.
        /// </summary>
        private void PopulateResetData()
        {
            resetResponse = false;

            ISFSObject dt = resetData;
            // A countdown left over from the previous round is stopped before a new enumerator
            // replaces it, so two countdowns never run on the same field.
            if (countdownTimerCo != null)
            {
                StopCoroutine(countdownTimerCo);
            }
            betCounter = 0;
            // StartCountdown is only called here to create the enumerator; it does not run until
            // the StartCoroutine call at the end of this method.
            countdownTimerCo = StartCountdown();

            GameObject g = UIManager.Instance.game;

            ISFSArray wonSlots = dt.GetSFSArray("prize_chips");
            spinID = dt.GetLong("game_id").ToString();
            UIManager.Instance.UpdateRoomID(spinID);

            // The numeric id is split in half and a game-type tag goes between the halves. For
            // example, 12345678 gives start "1234" and end "5678", so TC1 shows "1234TC5678". For
            // an odd length such as 1234567, start is "123" and end is "4567". Game types that are
            // not listed keep the plain digits.
            int epochLength = spinID.Length / 2;

            string start = spinID.Substring(0, epochLength);
            string end = spinID.Substring(epochLength, spinID.Length - epochLength);

            switch (UIManager.Instance.gameType)
            {
                case UIManager.GameType.TC1:
                    spinID = start + "TC" + end;
                    break;
                case UIManager.GameType.DOUBLE_CHANCE:
                    spinID = start + "DC" + end;
                    break;
                case UIManager.GameType.GameS2W:
                    spinID = start + "SW" + end;
                    break;
                case UIManager.GameType.GameJJ1:
                    spinID = start + "JJ" + end;
                    break;
                case UIManager.GameType.Game16C:
                    spinID = start + "SC" + end;
                    break;
                case UIManager.GameType.Game52C:
                    spinID = start + "FC" + end;
                    break;

                case UIManager.GameType.RT1:
                    spinID = start + "RT" + end;
                    break;
            }
            Debug.Log(spinID + " new Spin id");

            // Shows the balance already stored on the controller, not a value taken from the reset
            // payload.
            UIManager.Instance.UpdateBalance(balance);
            UIManager.Instance.header.GetComponent<Header>().EnableCloseGameBtn(true);

            playstatus = true;
            UIManager.Instance.UpdateMsg(playstatus);

            // Every case resets inPlay to 0 and reads next_spin, rules, the three bet limits,
            // spin_no and sec. Each case also sets gameStarted, clears lagProcessed and
            // seatBetDict, and closes the win dialog. The cases differ in which clrAction overload
            // they use, whether the draw time is shown at once or later, and whether they send a
            // clear request.
            switch (UIManager.Instance.gameType)
            {
                case UIManager.GameType.TC1:
                    inPlay = 0;
                    nextSpin = dt.GetText("next_spin");
                    playstatus = true;
                    UIManager.Instance.UpdateMsg(playstatus);
                    rules = dt.GetText("rules");

                    singleBetLimit = dt.GetInt("single_bet_limit");
                    doubleBetLimit = dt.GetInt("double_bet_limit");
                    tripleBetLimit = dt.GetInt("triple_bet_limit");

                    // This uses the powerSpinMode and powerSpinValue already stored. Only RT1
                    // reads them, and GameS2W the mode, from the reset data.
                    UIManager.Instance.UpdatePowerModeOnRest(powerSpinMode, powerSpinValue);
                    // Animator state names are passed as strings, so they must match the states
                    // defined on those animators.
                    UIManager.Instance.game.GetComponent<Game>().frameSparkle.Play("IdleFrameSparkle");
                    UIManager.Instance.game.GetComponent<Game>().highSparkle.Play("HighSparkleIdle");

                    // TC1 and DOUBLE_CHANCE pass true to clrAction here; the other game types call
                    // it with no argument.
                    gameMan.clrAction(true);

                    // g can be null when no game object is loaded, so the TC1 UI resets are
                    // guarded. The bet fields and dictionaries are reset either way.
                    if (g != null)
                    {
                        g.GetComponent<Game>().winSingleBetSlotInfoUI.SetActive(false);
                        g.GetComponent<Game>().winDoubleBetSlotInfoUI.SetActive(false);
                        g.GetComponent<Game>().winTripleBetSlotInfoRUI.SetActive(false);
                        // Returns the triple-number panel to its reset state and sets the left
                        // text back to opaque white for the new round.
                        g.GetComponent<Game>().rightPanel.GetComponent<tripleNumberPanelSwitch>().Reset();
                        UIManager.Instance.UpdateTxtColor(g.GetComponent<Game>().leftTxt, new Color32(255, 255, 255, 255));
                    }

                    if ((wonSlots != null) && (wonSlots.Count > 0))
                    {
                        foreach (ISFSObject obj in wonSlots)
                        {
                            int prize = obj.GetInt("prize");
                            int slot = obj.GetInt("section");
                        }
                    }

                    // The spin_no value is passed to a second UpdateRoomID call, after the tagged
                    // game id was passed near the top of the method.
                    string next = (dt.GetInt("spin_no")).ToString();
                    UIManager.Instance.UpdateRoomID(next);

                    gameStarted = true;
                    gameTime = dt.GetInt("sec");
                    // TC1 shows the next draw time at once; GameS2W and DOUBLE_CHANCE defer it
                    // through UpdateNextSpin instead.
                    UIManager.Instance.UpdateDrawTime(nextSpin);
                    lagProcessed = false;

                    UIManager.Instance.EnableInfoAnimation(true);
                    UIManager.Instance.highlight.GetComponent<Highlight>().StopHighlightAnim();

                    seatBetDict.Clear();
                    UIManager.Instance.CloseWinDialog();

                    UIManager.Instance.UpdateInPlayChips(inPlay.ToString());

                    break;

                case UIManager.GameType.GameS2W:

                    inPlay = 0;
                    nextSpin = dt.GetText("next_spin");
                    // Only the GameS2W case enables the EVENS and ODDS play buttons on reset.
                    UIManager.Instance.EnablePlayButton(UIManager.ButtonType.EVENS, true);
                    UIManager.Instance.EnablePlayButton(UIManager.ButtonType.ODDS, true);

                    playstatus = true;
                    UIManager.Instance.UpdateMsg(playstatus);
                    rules = dt.GetText("rules");

                    singleBetLimit = dt.GetInt("single_bet_limit");
                    doubleBetLimit = dt.GetInt("double_bet_limit");
                    tripleBetLimit = dt.GetInt("triple_bet_limit");

                    powerSpinMode = dt.GetBool("power_spin_mode");
                    UIManager.Instance.UpdatePowerModeOnRest(powerSpinMode, powerSpinValue);

                    gameMan.clrAction();

                    if ((wonSlots != null) && (wonSlots.Count > 0))
                    {
                        foreach (ISFSObject obj in wonSlots)
                        {
                            int prize = obj.GetInt("prize");
                            int slot = obj.GetInt("section");
                        }
                    }

                    // next is declared in the TC1 section. A switch block shares one scope, so the
                    // later sections reuse that variable and assign it before they read it.
                    next = (dt.GetInt("spin_no")).ToString();
                    UIManager.Instance.UpdateRoomID(next);

                    gameStarted = true;
                    gameTime = dt.GetInt("sec");
                    // Invoke finds the method by its name string after 15 seconds, so renaming
                    // UpdateNextSpin would silently stop the draw time from updating.
                    Invoke("UpdateNextSpin", 15);
                    lagProcessed = false;

                    UIManager.Instance.highlight.GetComponent<HighlightSTW>().StopHighlightAnim();

                    seatBetDict.Clear();
                    UIManager.Instance.CloseWinDialog();

                    UIManager.Instance.UpdateInPlayChips(inPlay.ToString());

                    // The clear request is sent only after the local bet state and UI have been
                    // reset. GameS2W, GameJJ1, Game16C, Game52C and RT1 send it; TC1 and
                    // DOUBLE_CHANCE do not.
                    SendClearRequest(false);
                    break;

                case UIManager.GameType.DOUBLE_CHANCE:

                    inPlay = 0;
                    nextSpin = dt.GetText("next_spin");
                    // DOUBLE_CHANCE turns its chip highlight back on at the start of each round.
                    UIManager.Instance.game.GetComponent<GameDC>().EnableChipHighlight(true);

                    playstatus = true;
                    UIManager.Instance.UpdateMsg(playstatus);
                    rules = dt.GetText("rules");

                    singleBetLimit = dt.GetInt("single_bet_limit");
                    doubleBetLimit = dt.GetInt("double_bet_limit");
                    tripleBetLimit = dt.GetInt("triple_bet_limit");

                    Debug.Log("reset powerSpinMode: " + powerSpinMode);
                    Debug.Log("reset powerSpinValue: " + powerSpinValue);
                    UIManager.Instance.UpdatePowerModeOnRest(powerSpinMode, powerSpinValue);

                    gameMan.clrAction(true);

                    // Same null guard as TC1, but here on the GameDC component, which has no
                    // triple-bet panel to hide.
                    if (g != null)
                    {
                        g.GetComponent<GameDC>().winSingleBetSlotInfoUI.SetActive(false);
                        g.GetComponent<GameDC>().winDoubleBetSlotInfoUI.SetActive(false);
                        UIManager.Instance.UpdateTxtColor(g.GetComponent<GameDC>().leftTxt, new Color32(255, 255, 255, 255));
                    }

                    if ((wonSlots != null) && (wonSlots.Count > 0))
                    {
                        foreach (ISFSObject obj in wonSlots)
                        {
                            int prize = obj.GetInt("prize");
                            int slot = obj.GetInt("section");
                        }
                    }

                    next = (dt.GetInt("spin_no")).ToString();
                    UIManager.Instance.UpdateRoomID(next);

                    gameStarted = true;
                    gameTime = dt.GetInt("sec");

                    Invoke("UpdateNextSpin", 15);
                    lagProcessed = false;

                    UIManager.Instance.EnableInfoAnimation(true);
                    UIManager.Instance.highlight.GetComponent<Highlight>().StopHighlightAnim();

                    seatBetDict.Clear();
                    UIManager.Instance.CloseWinDialog();

                    UIManager.Instance.UpdateInPlayChips(inPlay.ToString());

                    break;
                case UIManager.GameType.GameJJ1:
                    inPlay = 0;
                    nextSpin = dt.GetText("next_spin");
                    // FirstGame ends up false after any reset, whatever its value was before.
                    if (UIManager.Instance.game.GetComponent<GameJoker>().FirstGame)
                    {
                        UIManager.Instance.game.GetComponent<GameJoker>().FirstGame = false;
                    }

                    playstatus = true;
                    UIManager.Instance.UpdateMsg(playstatus);
                    rules = dt.GetText("rules");

                    singleBetLimit = dt.GetInt("single_bet_limit");
                    doubleBetLimit = dt.GetInt("double_bet_limit");
                    tripleBetLimit = dt.GetInt("triple_bet_limit");

                    UIManager.Instance.UpdatePowerModeOnRest(powerSpinMode, powerSpinValue);

                    gameMan.clrAction();

                    wonSlots = dt.GetSFSArray("prize_chips");
                    if ((wonSlots != null) && (wonSlots.Count > 0))
                    {
                        foreach (ISFSObject obj in wonSlots)
                        {
                            int prize = obj.GetInt("prize");
                            int slot = obj.GetInt("section");
                        }
                    }

                    next = (dt.GetInt("spin_no")).ToString();
                    UIManager.Instance.UpdateRoomID(next);

                    gameStarted = true;
                    gameTime = dt.GetInt("sec");
                    UIManager.Instance.UpdateDrawTime(nextSpin);
                    lagProcessed = false;

                    seatBetDict.Clear();
                    UIManager.Instance.CloseWinDialog();

                    UIManager.Instance.UpdateInPlayChips(inPlay.ToString());

                    SendClearRequest(false);
                    break;
                case UIManager.GameType.Game16C:
                    inPlay = 0;
                    nextSpin = dt.GetText("next_spin");
                    if (UIManager.Instance.game.GetComponent<GameJoker16C>().FirstGame)
                    {
                        UIManager.Instance.game.GetComponent<GameJoker16C>().FirstGame = false;
                    }

                    playstatus = true;
                    UIManager.Instance.UpdateMsg(playstatus);
                    rules = dt.GetText("rules");

                    singleBetLimit = dt.GetInt("single_bet_limit");
                    doubleBetLimit = dt.GetInt("double_bet_limit");
                    tripleBetLimit = dt.GetInt("triple_bet_limit");

                    UIManager.Instance.UpdatePowerModeOnRest(powerSpinMode, powerSpinValue);

                    gameMan.clrAction();

                    wonSlots = dt.GetSFSArray("prize_chips");
                    if ((wonSlots != null) && (wonSlots.Count > 0))
                    {
                        foreach (ISFSObject obj in wonSlots)
                        {
                            int prize = obj.GetInt("prize");
                            int slot = obj.GetInt("section");
                        }
                    }

                    next = (dt.GetInt("spin_no")).ToString();
                    UIManager.Instance.UpdateRoomID(next);

                    gameStarted = true;
                    gameTime = dt.GetInt("sec");
                    UIManager.Instance.UpdateDrawTime(nextSpin);
                    lagProcessed = false;

                    seatBetDict.Clear();
                    UIManager.Instance.CloseWinDialog();

                    UIManager.Instance.UpdateInPlayChips(inPlay.ToString());

                    SendClearRequest(false);
                    break;

                case UIManager.GameType.Game52C:
                    inPlay = 0;
                    nextSpin = dt.GetText("next_spin");
                    if (UIManager.Instance.game.GetComponent<Game52C>().FirstGame)
                    {
                        UIManager.Instance.game.GetComponent<Game52C>().FirstGame = false;
                    }

                    playstatus = true;
                    UIManager.Instance.UpdateMsg(playstatus);
                    rules = dt.GetText("rules");

                    singleBetLimit = dt.GetInt("single_bet_limit");
                    doubleBetLimit = dt.GetInt("double_bet_limit");
                    tripleBetLimit = dt.GetInt("triple_bet_limit");

                    UIManager.Instance.UpdatePowerModeOnRest(powerSpinMode, powerSpinValue);

                    gameMan.clrAction();

                    wonSlots = dt.GetSFSArray("prize_chips");
                    if ((wonSlots != null) && (wonSlots.Count > 0))
                    {
                        foreach (ISFSObject obj in wonSlots)
                        {
                            int prize = obj.GetInt("prize");
                            int slot = obj.GetInt("section");
                        }
                    }

                    next = (dt.GetInt("spin_no")).ToString();
                    UIManager.Instance.UpdateRoomID(next);

                    gameStarted = true;
                    gameTime = dt.GetInt("sec");
                    UIManager.Instance.UpdateDrawTime(nextSpin);
                    lagProcessed = false;

                    seatBetDict.Clear();
                    UIManager.Instance.CloseWinDialog();

                    UIManager.Instance.UpdateInPlayChips(inPlay.ToString());

                    SendClearRequest(false);
                    break;

                case UIManager.GameType.RT1:
                    inPlay = 0;
                    nextSpin = dt.GetText("next_spin");

                    playstatus = true;
                    // RT1 runs the full Clear path first. For RT1 that clears every bet button and
                    // button connector, and it clears both bet dictionaries before the new limits
                    // are read.
                    UIManager.Instance.startG = true;
                    Clear();
                    UIManager.Instance.UpdateMsg(playstatus);
                    rules = dt.GetText("rules");

                    singleBetLimit = dt.GetInt("single_bet_limit");
                    doubleBetLimit = dt.GetInt("double_bet_limit");
                    tripleBetLimit = dt.GetInt("triple_bet_limit");
                    powerSpinMode = dt.GetBool("power_spin_mode");
                    // power_spin_value is read only when power spin mode is on. When it is off,
                    // powerSpinValue keeps its previous value, and that value is still passed to
                    // UpdatePowerModeOnRest.
                    if (powerSpinMode)
                    {
                        powerSpinValue = dt.GetInt("power_spin_value");
                    }

                    Debug.Log("reset powerSpinMode: " + powerSpinMode);
                    Debug.Log("reset powerSpinValue: " + powerSpinValue);
                    UIManager.Instance.UpdatePowerModeOnRest(powerSpinMode, powerSpinValue);

                    gameMan.clrAction();

                    wonSlots = dt.GetSFSArray("prize_chips");
                    if ((wonSlots != null) && (wonSlots.Count > 0))
                    {
                        foreach (ISFSObject obj in wonSlots)
                        {
                            int prize = obj.GetInt("prize");
                            int section = obj.GetInt("section");
                        }
                    }

                    next = (dt.GetInt("spin_no")).ToString();
                    UIManager.Instance.UpdateRoomID(next);

                    gameStarted = true;
                    gameTime = dt.GetInt("sec");

                    UIManager.Instance.UpdateDrawTime(nextSpin);

                    lagProcessed = false;

                    UIManager.Instance.header.GetComponent<Header>().EnableCloseGameBtn(true);
                    UIManager.Instance.EnableInfoAnimation(true);
                    seatBetDict.Clear();
                    // Among the reset cases, only RT1 clears groupBetDict here; for the other game
                    // types, group bets are cleared through Clear.
                    groupBetDict.Clear();
                    UIManager.Instance.CloseWinDialog();

                    UIManager.Instance.UpdateInPlayChips(inPlay.ToString());

                    SendClearRequest(false);
                    break;
            }

            // A positive timeDiff is taken off the new round time and then zeroed so it is applied
            // only once. For example, sec 60 with timeDiff 3 leaves gameTime at 57. Zero or
            // negative values are ignored.
            if (timeDiff > 0)
            {
                Debug.Log("<color=blue> Timer Diff : " + timeDiff + "</color>");
                gameTime -= timeDiff;
                timeDiff = 0;
            }

            UIManager.Instance.UpdateTimer(gameTime);

            // The enumerator built at the top is started only now, after gameTime has been set and
            // adjusted.
            StopCoroutine(countdownTimerCo);
            StartCoroutine(countdownTimerCo);
            // The repeat button is enabled when either previous-bet collection has entries. This
            // method never disables it.
            if (previousBet.Count > 0 || previousGroupBet.Count > 0)
            {
                UIManager.Instance.EnablePlayButton(UIManager.ButtonType.REPEAT, true);
            }
            Debug.Log(previousBet.Count);
            Debug.Log(previousGroupBet.Count);
        }

        /// <summary>
        /// Called by name through Invoke after a delay, so it must keep this exact name and take no
        /// parameters.
        /// </summary>
        void UpdateNextSpin()
        {
            UIManager.Instance.UpdateDrawTime(nextSpin);
        }

        /// <summary>
        /// Requests the player's game history for the current game type and hands the pending
        /// request to loadData together with the print mode that decides what is printed
        /// afterwards.
        /// </summary>
        public void loadHistory(PrintType printType)
        {
            DateTime epochStart = new DateTime(1970, 1, 1);
            // todaysdate is built from the local date at midnight. The difference from 1970-01-01
            // is therefore a whole number of days in milliseconds, without any UTC adjustment. For
            // example, 19000 days gives 1641600000000.
            DateTime todaysdate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);

            TimeSpan timeInProgress = todaysdate - epochStart;
            // The "####" custom format writes the value with no decimals and no group separators.
            // Because the value is a whole number of milliseconds, the result is exact. fromDate
            // and toDate both receive this same value.
            string daysInMSformat = timeInProgress.TotalMilliseconds.ToString("####");

            string getGameHistoryURL = string.Empty;
            // The invariant culture keeps the timestamp digits and separators the same whatever
            // locale the device uses.
            String strDateTime = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
            switch (UIManager.Instance.gameType)
            {
                // The default branch covers TC1 and any other game type not listed. Only the game
                // code in the query string differs between branches.
                default:
                    getGameHistoryURL = "http://games.example/api/playerGamesNew.php?username=" + userName + "&game=TC1&fromDate=" + daysInMSformat + "&toDate=" + daysInMSformat + "&time="+strDateTime;
                    break;
                case UIManager.GameType.GameS2W:
                    getGameHistoryURL = "http://games.example/api/playerGamesNew.php?username=" + userName + "&game=STW1&fromDate=" + daysInMSformat + "&toDate=" + daysInMSformat + "&time=" + strDateTime;
                    break;
                case UIManager.GameType.DOUBLE_CHANCE:
                    getGameHistoryURL = "http://games.example/api/playerGamesNew.php?username=" + userName + "&game=DC1&fromDate=" + daysInMSformat + "&toDate=" + daysInMSformat + "&time=" + strDateTime;
                    break;
                case UIManager.GameType.GameJJ1:
                    getGameHistoryURL = "http://games.example/api/playerGamesNew.php?username=" + userName + "&game=JJ1&fromDate=" + daysInMSformat + "&toDate=" + daysInMSformat + "&time=" + strDateTime;
                    break;
                case UIManager.GameType.Game16C:
                    getGameHistoryURL = "http://games.example/api/playerGamesNew.php?username=" + userName + "&game=SC1&fromDate=" + daysInMSformat + "&toDate=" + daysInMSformat + "&time=" + strDateTime;
                    break;
                case UIManager.GameType.Game52C:
                    getGameHistoryURL = "http://games.example/api/playerGamesNew.php?username=" + userName + "&game=FC1&fromDate=" + daysInMSformat + "&toDate=" + daysInMSformat + "&time=" + strDateTime;
                    break;

                case UIManager.GameType.RT1:
                    getGameHistoryURL = "http://games.example/api/playerGamesNew.php?username=" + userName + "&game=RT1&fromDate=" + daysInMSformat + "&toDate=" + daysInMSformat + "&time=" + strDateTime;
                    break;

            }
            // The legacy WWW request starts when it is constructed; loadData then polls it until
            // it completes.
            WWW wwwData = new WWW(getGameHistoryURL);
            Debug.Log(getGameHistoryURL);
            StartCoroutine(loadData(wwwData, printType));
        }

        /// <summary>
        /// Returns the response text once the request is done, and otherwise the literal "not
        /// loaded". loadData calls it only after isDone is true.
        /// </summary>
        String jsonData(WWW url)
        {
            if (url.isDone)
            {
                return url.text;
            }
            return "not loaded";
        }

        /// <summary>
        /// Polls the request once per frame and then parses the JSON. It rebuilds
        /// Instance.gameHistory from the printer entries first and the normal entries second, then
        /// prints if printing is enabled. Each explicit cast expects the JSON field to hold exactly
        /// that type.
        /// </summary>
        IEnumerator loadData(WWW url, PrintType printType)
        {
            Debug.Log(url.url);
            while (!url.isDone)
                yield return null;

            string data = jsonData(url);

            JsonData urlData = JsonMapper.ToObject(data);
            string gameID = string.Empty;
            // The history list is emptied before new records are added, so each load replaces the
            // previous results rather than adding to them.
            Instance.gameHistory.Clear();
            Debug.Log(data);

            JsonData printerBets = urlData["data"]["printer"];
            JsonData normalBets = urlData["data"]["normal"];

            // Counts pages of 200 entries, rounding up. For 450, the loop takes 450 to 250 and
            // then to 50 (2 pages), and the remaining 50 adds a third. For 400, the loop stops at
            // 200 and the remainder adds a second page. For 0, the count is 0.
            int totalEntrys = (int)urlData["totalCount"];
            int totalPages = 0;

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

            for (int i = 0; i < printerBets.Count; i++)
            {
                int ticketId = (int)printerBets[i]["ticketId"];
                int playedChips = (int)printerBets[i]["playedChips"];
                int winChips = (int)printerBets[i]["winChips"];
                bool claimed = (bool)printerBets[i]["claimed"];
                int gameId = (int)printerBets[i]["gameId"];

                double comm = (double)printerBets[i]["stokezPoints"];
                string luckyno = (string)printerBets[i]["luckyNo"];

                int PSV = (int)printerBets[i]["bonusSpinVal"];

                string drawTime = (string)printerBets[i]["spinTime"];
                string ticketTime = (string)printerBets[i]["ticketTime"];

                bool canceled = (bool)printerBets[i]["cancelled"];

                string gameName = string.Empty;

                List<Bets> singleBets = new List<Bets>();
                List<Bets> doubleBets = new List<Bets>();
                List<Bets> tripleBets = new List<Bets>();

                // Each entry's game id is tagged the same way as the spin id in PopulateResetData.
                // For example, game type RT1 turns 987654 into "987RT654".
                gameID = gameId.ToString();
                int epochLength = gameID.Length / 2;

                string start = gameID.Substring(0, epochLength);
                string end = gameID.Substring(epochLength, gameID.Length - epochLength);

                switch (UIManager.Instance.gameType)
                {
                    case UIManager.GameType.TC1:
                        gameID = start + "TC" + end;
                        break;
                    case UIManager.GameType.DOUBLE_CHANCE:
                        gameID = start + "DC" + end;
                        break;
                    case UIManager.GameType.GameS2W:
                        gameID = start + "SW" + end;
                        break;
                    case UIManager.GameType.GameJJ1:
                        gameID = start + "JJ" + end;
                        break;
                    case UIManager.GameType.Game16C:
                        gameID = start + "SC" + end;
                        break;
                    case UIManager.GameType.Game52C:
                        gameID = start + "FC" + end;
                        break;

                    case UIManager.GameType.RT1:
                        gameID = start + "RT" + end;
                        break;
                }

                int totalPayout = playedChips - winChips;

                // Bets are sorted into buckets by the length of seatNo. One character such as "7"
                // is a single bet, "12" is a double and "123" is a triple. Seat strings of any
                // other length are not placed in any list.
                for (int m = 0; m < printerBets[i]["bets"].Count; m++)
                {

                    string seat = (string)printerBets[i]["bets"][m]["seatNo"];
                    int chips = (int)printerBets[i]["bets"][m]["chips"];
                    // The prize is read as an int and then widened to double for the Bets
                    // constructor.
                    double prize = (int)printerBets[i]["bets"][m]["prize"];
                    Bets singleBet = new Bets(seat, chips, prize);
                    if (seat.Length == 1)
                    {
                        singleBets.Add(singleBet);
                    }
                    else if (seat.Length == 2)
                    {
                        doubleBets.Add(singleBet);
                    }
                    else if (seat.Length == 3)
                    {
                        tripleBets.Add(singleBet);
                    }
                }

                // Each bucket is reordered in place by numeric seat value before it is stored in
                // the history record.
                sort(singleBets);
                sort(doubleBets);
                sort(tripleBets);

                List<GroupBets> groupBets = new List<GroupBets>();

                for (int n = 0; n < printerBets[i]["groupBets"].Count; n++)
                {
                    string group = (string)printerBets[i]["groupBets"][n]["group"];
                    string seat = (string)printerBets[i]["groupBets"][n]["seatNo"];
                    int chips = (int)printerBets[i]["groupBets"][n]["chips"];
                    double prize = (int)printerBets[i]["groupBets"][n]["prize"];

                    GroupBets bets = new GroupBets(@group, seat, chips, prize);
                    groupBets.Add(bets);
                }

                // Printer entries use the full constructor with type "P", the ticket id, the claim
                // and cancel flags, both times and the points value. gameName stays empty.
                GameHistory gH = new GameHistory(gameName, "P", gameID, playedChips, winChips, claimed, ticketId, singleBets, doubleBets,
                                                 tripleBets, luckyno, PSV, drawTime, ticketTime, canceled, comm, groupBets);

                Instance.gameHistory.Add(gH);
            }

            for (int items = 0; items < normalBets.Count; items++)
            {
                int playedChips = (int)normalBets[items]["playedChips"];
                int winChips = (int)normalBets[items]["winChips"];
                int gameId = (int)normalBets[items]["gameId"];

                int PSV = (int)normalBets[items]["bonusSpinVal"];
                string luckyno = (string)normalBets[items]["luckyNo"];

                // Normal entries carry no ticket data, so they get ticketId 0 and empty ticket and
                // draw times. They are built with the shorter GameHistory constructor.
                string ticketTime = string.Empty;
                string drawTime = string.Empty;
                int ticketId = 0;

                Debug.Log(ticketId);

                List<Bets> singleBets = new List<Bets>();
                List<Bets> doubleBets = new List<Bets>();
                List<Bets> tripleBets = new List<Bets>();

                gameID = gameId.ToString();
                int epochLength = gameID.Length / 2;

                string start = gameID.Substring(0, epochLength);
                string end = gameID.Substring(epochLength, gameID.Length - epochLength);

                switch (UIManager.Instance.gameType)
                {
                    case UIManager.GameType.TC1:
                        gameID = start + "TC" + end;
                        break;
                    case UIManager.GameType.DOUBLE_CHANCE:
                        gameID = start + "DC" + end;
                        break;
                    case UIManager.GameType.GameS2W:
                        gameID = start + "SW" + end;
                        break;
                    case UIManager.GameType.GameJJ1:
                        gameID = start + "JJ" + end;
                        break;
                    case UIManager.GameType.Game16C:
                        gameID = start + "SC" + end;
                        break;
                    case UIManager.GameType.Game52C:
                        gameID = start + "FC" + end;
                        break;

                    case UIManager.GameType.RT1:
                        gameID = start + "RT" + end;
                        break;
                }

                int totalPayout = playedChips - winChips;

                for (int m = 0; m < normalBets[items]["bets"].Count; m++)
                {

                    string seat = (string)normalBets[items]["bets"][m]["seatNo"];
                    int chips = (int)normalBets[items]["bets"][m]["chips"];
                    double prize = (int)normalBets[items]["bets"][m]["prize"];
                    Bets singleBet = new Bets(seat, chips, prize);
                    if (seat.Length == 1)
                    {
                        singleBets.Add(singleBet);
                    }
                    else if (seat.Length == 2)
                    {
                        doubleBets.Add(singleBet);
                    }
                    else if (seat.Length == 3)
                    {
                        tripleBets.Add(singleBet);
                    }
                }

                sort(singleBets);
                sort(doubleBets);
                sort(tripleBets);

                List<GroupBets> groupBets = new List<GroupBets>();

                for (int n = 0; n < normalBets[items]["groupBets"].Count; n++)
                {
                    string group = (string)normalBets[items]["groupBets"][n]["group"];
                    string seat = (string)normalBets[items]["groupBets"][n]["seatNo"];
                    int chips = (int)normalBets[items]["groupBets"][n]["chips"];
                    double prize = (int)normalBets[items]["groupBets"][n]["prize"];

                    GroupBets bets = new GroupBets(@group, seat, chips, prize);
                    groupBets.Add(bets);
                }

                GameHistory gH = new GameHistory(playedChips, winChips, gameID, PSV, luckyno, singleBets, doubleBets, tripleBets, groupBets, ticketId, ticketTime, drawTime);
                Instance.gameHistory.Add(gH);
            }

            // Printing happens only when the UI print flag is set. Otherwise the load just
            // refreshes the history list.
            if (UIManager.Instance.Print)
            {
                switch (printType)
                {
                    case PrintType.BETSAVED:
                        // BETSAVED prints every record whose ticket id, written as a string,
                        // equals ticketID. Each match is printed with index 0.
                        foreach (GameHistory gH in gameHistory)
                        {
                            if (gH.ticketId.ToString() == ticketID)
                            {
                                UIManager.Instance.printJob.CreateData(gH, printType, 0);

                            }
                        }
                        break;

                    case PrintType.AUTO_CLAIM:
                        // AUTO_CLAIM prints the paid tickets of the round stored in the member
                        // gameID.
                        PrintTickets(printType);
                        break;

                    case PrintType.ALL_CLAIM:
                        PrintAllTickets(printType);
                        break;


                }
            }
        }

        /// <summary>
        /// Prints the paid tickets (won, not cancelled) of the round in the member gameID, numbering
        /// them in the order they occur. The local gameID inside loadData is a different variable.
        /// </summary>
        void PrintTickets(PrintType printType)
        {
            // index counts only the printed tickets, so the numbering has no gaps for records that
            // were skipped.
            int index = 0;
            foreach (GameHistory gH in gameHistory)
            {
                if (gH.gameId == gameID && gH.winChips > 0 && !gH.cancelled)
                {
                    UIManager.Instance.printJob.CreateData(gH, printType, index);
                    index++;
                }
            }
        }

        #region tickets

        /// <summary>
        /// Prints the history record for each id in allClaimTickets, using the id's position in
        /// that list as the index. An id with no matching record still uses up its index. For
        /// example, for ids [5, 9, 7] where 9 is missing, 5 prints at 0 and 7 prints at 2.
        /// </summary>
        void PrintAllTickets(PrintType printType)
        {
            for (int i = 0; i < allClaimTickets.Count; i++)
            {
                foreach (GameHistory gH in gameHistory)
                {
                    if (gH.ticketId == allClaimTickets[i])
                    {
                        UIManager.Instance.printJob.CreateData(gH, printType, i);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// int.TryParse sets the out value to 0 when parsing fails, so null or non-numeric seat
        /// strings count as seat 0.
        /// </summary>
        int parseStrin(String data)
        {
            int number;
            int.TryParse(data, out number);
            return number;
        }

        /// <summary>
        /// Bubble-sorts the list in place into ascending numeric seat order and returns the same
        /// list. Items are swapped only on a strict greater-than, so equal seats keep their order.
        /// Seats "12", "3", "07" parse to 12, 3, 7 and end up as "3", "07", "12". An empty list is
        /// returned unchanged.
        /// </summary>
        public List<Bets> sort(List<Bets> a)
        {
            for (int i = 1; i <= a.Count; i++)
            {
                for (int j = 0; j < (a.Count - i); j++)
                {
                    if (parseStrin(a[j].seatNo) > parseStrin(a[j + 1].seatNo))
                    {
                        Bets temp = a[j];
                        a[j] = a[j + 1];
                        a[j + 1] = temp;
                    }
                }
            }
            return a;
        }

        /// <summary>
        /// Clears the bet dictionaries and the game manager's actions for the active game type.
        /// timeOver is passed to clrAction for every type except RT1, which uses the no-argument
        /// overload.
        /// </summary>
        public void Clear(bool timeOver = false)
        {
            GameObject g = UIManager.Instance.game;
            switch (UIManager.Instance.gameType)
            {
                case UIManager.GameType.TC1:
                    if (g != null)
                    {
                        // TC1 also resets the triple-number panel's tabs and switches it back to
                        // the first tab, but only when a game object is loaded.
                        g.GetComponent<Game>().rightPanel.GetComponent<tripleNumberPanelSwitch>().ResetTabs();
                        g.GetComponent<Game>().rightPanel.GetComponent<tripleNumberPanelSwitch>().Switch(0);
                    }
                    seatBetDict.Clear();
                    gameMan.clrAction(timeOver);
                    break;
                case UIManager.GameType.DOUBLE_CHANCE:
                    seatBetDict.Clear();
                    gameMan.clrAction(timeOver);
                    break;
                case UIManager.GameType.GameS2W:
                    seatBetDict.Clear();
                    gameMan.clrAction(timeOver);
                    break;
                case UIManager.GameType.GameJJ1:

                    seatBetDict.Clear();
                    groupBetDict.Clear();
                    gameMan.clrAction(timeOver);

                    break;
                // Game16C and Game52C share one branch, which is the same as the GameJJ1 branch.
                case UIManager.GameType.Game16C:
                case UIManager.GameType.Game52C:

                    seatBetDict.Clear();
                    groupBetDict.Clear();
                    gameMan.clrAction(timeOver);

                    break;
                case UIManager.GameType.RT1:

                    gameMan.clrAction();

                    if (g != null)
                    {
                        // RT1 clears every bet button on the loaded game object. It then clears
                        // every ButtonConnecter that FindObjectsOfType returns, which covers
                        // active objects in the loaded scenes.
                        for (int i = 0; i < g.GetComponent<GameR>().BetButtons.Length; i++)
                        {
                            g.GetComponent<GameR>().BetButtons[i].GetComponent<BetButton>().clear();
                        }

                        ButtonConnecter[] bCS = FindObjectsOfType<ButtonConnecter>();

                        for (int i = 0; i < bCS.Length; i++)
                        {
                            bCS[i].clear();
                        }
                    }

                    seatBetDict.Clear();
                    groupBetDict.Clear();
                    break;

            }
        }

        /// <summary>
        /// Yields once per frame until gameTime is no longer positive, then applies the round
        /// result. It stores the win, balance and in-play values, applies any pending reset, and
        /// only then starts the wheel. As a result, the wheel starts with the next round's state
        /// already in place.
        /// </summary>
        private IEnumerator WaitForGameOver(ISFSObject dt)
        {
            while (gameTime > 0)
            {
                yield return null;
            }

            string luckyNo = dt.GetText("tc");
            int win = 0;

            int singleW = 0;
            int doubleW = 0;
            int tripleW = 0;

            // The bonus flag is stored whether or not the payload contains a win.
            playerBonus = dt.GetBool("psa");

            // The per-bet win counts are read only when "win" is present. Otherwise they stay 0
            // and the win text shows "0".
            if (dt.ContainsKey("win"))
            {
                win = dt.GetInt("win");
                Debug.Log(win + " won");

                singleW = dt.GetInt("single_bet_won");
                doubleW = dt.GetInt("double_bet_won");
                tripleW = dt.GetInt("triple_bet_won");

                switch (UIManager.Instance.gameType)
                {
                    case UIManager.GameType.TC1:
                        UIManager.Instance.winTxt.text = win.ToString();
                        break;
                    case UIManager.GameType.GameS2W:
                        // GameS2W shows the win after a delay through updateWin. The other game
                        // types show it at once, either in winTxt or through UpdateWonChips.
                        StartCoroutine(updateWin(win));

                        break;
                    case UIManager.GameType.DOUBLE_CHANCE:
                        UIManager.Instance.UpdateWonChips(win.ToString());
                        break;
                    case UIManager.GameType.GameJJ1:
                        UIManager.Instance.UpdateWonChips(win.ToString());
                        break;
                    case UIManager.GameType.Game16C:
                    case UIManager.GameType.Game52C:
                        UIManager.Instance.UpdateWonChips(win.ToString());
                        break;
                    case UIManager.GameType.RT1:
                        win = dt.GetInt("win");
                        Debug.Log(win);
                        UIManager.Instance.winTxt.text = win.ToString();

                        break;

                }
            }
            else
            {
                UIManager.Instance.winTxt.text = "0";
            }



            // The balance is replaced only when the payload includes it; otherwise the stored
            // balance is kept.
            if (dt.ContainsKey("balance"))
            {
                balance = dt.GetInt("balance");
            }

            // The balance and in-play values are stored before PopulateResetData runs, so they
            // reflect the finished round.
            afterluckybal = balance;
            afterluckyInPlay = dt.GetInt("inplay");
            UIManager.Instance.ResetHighlight();

            // The reset is applied before StartWheelRotation, so the wheel starts after the next
            // round's state and timer are already set up.
            if (resetData != null)
            {
                Debug.Log("Reset Data Populated");
                PopulateResetData();
            }
            StartWheelRotation(luckyNo, win, singleW, doubleW, tripleW);
        }

        /// <summary>
        /// Blanks the win text, waits 11 seconds of scaled game time, and then writes the win.
        /// </summary>
        private IEnumerator updateWin(int win)
        {
            Debug.Log(win + " win");
            UIManager.Instance.winTxt.text = string.Empty;
            yield return new WaitForSeconds(11);
            UIManager.Instance.winTxt.text = win.ToString();
        }
    }
}
