/*
 * Handles extension responses from the SmartFoxServer connection. OnExtensionResponse switches on
 * the command name, reads fields from the ISFSObject payload into GameController fields such as
 * balance, spinID, powerSpinMode, gameTime and seatBetDict, and passes the results to the
 * UIManager singleton. An "init" message seeds the bet limits, balance, prize chips and draw id,
 * then starts the countdown coroutine. Each "reset" opens the next round, either at once when
 * gameTime is zero or later by holding the message in resetData, and "lucky" records the spin
 * result and starts the game-over coroutine. Bet acknowledgements keep seatBetDict, balance and
 * the in-play total in step with the server, while ticket commands update balance and status text
 * and can print slips.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using UnityEngine.UI;
using UnityEngine.Sprites;

namespace Galnevio
{
    /// <summary>
    /// This Class has an implementation that takes care of Sending , Receiving
    /// Extension request/response from Sunfox server and uses UIManager Class for UI implementations
    /// </summary>
    public partial class GameController : MonoBehaviour
    {
        /// <summary>
        /// Entry point for server extension messages: cmd selects the handler and dt carries its
        /// payload. Any exception thrown while a case runs lands in the catch at the bottom. Steps
        /// that case already took stay done, and its later steps are skipped, so partial updates
        /// are possible, for example a balance shown without the matching in-play total.
        /// </summary>
        void OnExtensionResponse(String cmd, ISFSObject dt)
        {
            try
            {
                // The log comes before the null check, and concatenating a null cmd just yields
                // the prefix, so a null command still leaves a log line.
                Debug.Log("OnExtensionResponse :cmd - " + cmd);

                // A null cmd skips the switch entirely. A name that matches no case passes through
                // the switch and changes nothing.
                if (cmd != null)
                {
                    switch (cmd)
                    {
                        /// player info
                        case "init":
                            // init starts a fresh session. timeDiff goes back to zero and
                            // resetResponse is cleared; resetResponse is the flag the reset case
                            // sets when it holds a message back.
                            timeDiff = 0;
                            resetResponse = false;
                            Debug.Log("OnExtensionResponse : init");
                            // The player is set up from the same payload before any of the other
                            // fields below are read.
                            HandleInstantiatePlayer(dt);
                            // The balance is kept in a local here and is only copied into the
                            // balance field further down, after the power spin UI has been
                            // updated.
                            int bal = dt.GetInt("balance");

                            // rules and the three bet limits are plain copies of the payload.
                            // Every handled reset branch reads them again, so these values only
                            // last until the first applied reset.
                            rules = dt.GetText("rules");

                            singleBetLimit = dt.GetInt("single_bet_limit");
                            doubleBetLimit = dt.GetInt("double_bet_limit");
                            tripleBetLimit = dt.GetInt("triple_bet_limit");
                            powerSpinMode = dt.GetBool("power_spin_mode");
                            UIManager.Instance.AutoClaim = dt.GetBool("auto_claim");
                            nextSpin = dt.GetText("next_spin");
                            Debug.Log("next spin " + nextSpin);
                            // When AutoClaim is false, the header check box is unticked to match.
                            // A true value leaves the check box in whatever state it already had.
                            if (!UIManager.Instance.AutoClaim)
                            {
                                UIManager.Instance.header.GetComponent<Header>().autoClaimCheckBox.isOn = false;
                            }
                            // game_id is optional in init. Without it, spinID keeps its previous
                            // value, UpdateRoomID is not called and the untagged or stale value is
                            // logged.
                            if (dt.ContainsKey("game_id"))
                            {
                                // The room id shown uses the plain numeric id. The tag for the
                                // game type is inserted only afterwards.
                                spinID = dt.GetLong("game_id").ToString();
                                UIManager.Instance.UpdateRoomID(spinID);
                                // The id is split at half its length, rounded down, and a
                                // two-letter tag for the current game type goes in the middle. For
                                // 123456 under TC1, len is 3, t1 is "123" and t2 is "456", giving
                                // 123TC456. For an odd length such as 12345, len is 2, so t1 "12"
                                // and t2 "345" give 12TC345.
                                int len = spinID.Length / 2;
                                string t1 = spinID.Substring(0, len);
                                string t2 = spinID.Substring(len, spinID.Length - len);
                                // A game type with no case here leaves spinID as the plain digits.
                                // The same tag mapping is repeated in the reset and bet_saved
                                // cases, so a new game type needs an entry in all three switches.
                                switch (UIManager.Instance.gameType)
                                {
                                    case UIManager.GameType.TC1:
                                        spinID = t1 + "TC" + t2;
                                        break;
                                    case UIManager.GameType.GameS2W:
                                        spinID = t1 + "SW" + t2;
                                        break;
                                    case UIManager.GameType.DOUBLE_CHANCE:
                                        spinID = t1 + "DC" + t2;
                                        break;
                                    case UIManager.GameType.GameJJ1:
                                        spinID = t1 + "JJ" + t2;
                                        break;
                                    case UIManager.GameType.Game16C:
                                        spinID = t1 + "SC" + t2;
                                        break;
                                    case UIManager.GameType.Game52C:
                                        spinID = t1 + "FC" + t2;
                                        break;
                                    case UIManager.GameType.RT1:
                                        spinID = t1 + "RT" + t2;
                                        break;
                                }
                            }
                            Debug.Log(spinID + " :spinID");
                            // nextSpin is sent to the draw-time display as the raw text received.
                            UIManager.Instance.UpdateDrawTime(nextSpin);
                            // When power spin mode is off, powerSpinValue is forced to 1. When it
                            // is on, the server's value is used as sent, with no range check.
                            if (powerSpinMode)
                            {
                                powerSpinValue = dt.GetInt("power_spin_value");
                            }
                            else
                            {
                                powerSpinValue = 1;
                            }
                            Debug.Log("powerSpinMode: " + powerSpinMode);
                            Debug.Log("powerSpinValue: " + powerSpinValue);
                            // The power spin UI is updated before the balance, using the pair of
                            // values just settled above.
                            UIManager.Instance.UpdatePowerModeBeforeSpin(powerSpinMode, powerSpinValue);

                            balance = bal;
                            UIManager.Instance.UpdateBalance(bal);
                            //Parse ISFSObject
                            ISFSArray prizeChips = dt.GetSFSArray("prize_chips");
                            // prize_chips maps each section to its prize. betPriceMap only gains
                            // sections it does not already hold. If a section repeats in the
                            // array, the first prize wins, and a section stored by an earlier init
                            // keeps its old prize. A null or empty array leaves the map untouched.
                            if (prizeChips != null && prizeChips.Count > 0)
                            {

                                // The foreach casts every element to SFSObject. An element of
                                // another ISFSObject type would throw here and end the init
                                // handling through the catch below.
                                foreach (SFSObject obj in prizeChips)
                                {
                                    //Access the Bet type details
                                    int prz = obj.GetInt("prize");
                                    int section = obj.GetInt("section");
                                    if (!betPriceMap.ContainsKey(section))
                                    {
                                        betPriceMap.Add(section, prz);
                                    }
                                }
                            }
                            // gameStarted comes straight from the payload's started flag. Every
                            // handled reset branch later sets it to true.
                            gameStarted = dt.GetBool("started");
                            // A zero or negative balance disables the password button. A positive
                            // balance does not re-enable it here.
                            if (bal <= 0)
                            {
                                UIManager.Instance.EnablePasswordButton(false);
                            }

                            // The coroutine is kept in countdownTimerCo so that the reset case can
                            // stop it and replace it with a fresh one.
                            countdownTimerCo = StartCountdown();
                            StartCoroutine(countdownTimerCo);
                            break;
                        case "timer":
                            //Game Countdown started in init extension Response.
                            break;
                        case "lucky":
                            // psv sets powerSpinValue, and the mode flag follows from it: a value
                            // above 1 turns the mode on, and 1 or less turns it off. psv 3 gives
                            // mode on with value 3, and psv 1 gives mode off with value 1. psv 0
                            // gives mode off with value 0, unlike init, which forces 1 when the
                            // mode is off.
                            powerSpinValue = dt.GetInt("psv");
                            Debug.Log(powerSpinValue + " psv");
                            if (powerSpinValue > 1)
                            {
                                powerSpinMode = true;
                            }
                            else
                            {
                                powerSpinMode = false;
                            }
                            // Spin history is updated from this payload first. The auto-claim
                            // print and the game-over coroutine below both come after it.
                            UpdateSpinHistory(dt);
                            // Auto claim: the server has paid the round's wins; their slips print.
                            if (UIManager.Instance.AutoClaim)
                            {
                                // gameID is copied from the tagged spinID of the current round,
                                // for example 123TC456, just before loadHistory is asked for
                                // auto-claim printing.
                                gameID = spinID;
                                loadHistory(PrinterJob.PrintType.AUTO_CLAIM);
                            }
                            // Only one game-over coroutine runs at a time. One still waiting from
                            // an earlier lucky message is stopped before the new one starts.
                            if (waitForGame != null)
                            {
                                StopCoroutine(waitForGame);
                            }
                            // Clearing resetData drops any reset message the reset case held back.
                            // WaitForGameOver then receives this round's payload.
                            resetData = null;
                            waitForGame = WaitForGameOver(dt);
                            StartCoroutine(waitForGame);
                            break;
                        case "betting":
                            // Method body represents User Betting Ack from Server
                            UIUpdate(dt);
                            balance = dt.GetInt("balance");
                            UIManager.Instance.UpdateBalance(balance);
                            UIManager.Instance.UpdateInPlayChips(dt.GetInt("inplay").ToString());
                            break;

                        case "double":
                            // Method body represents Response from Server for Double type Command
                            ISFSArray sarr = dt.GetSFSArray("seats");
                            if (sarr != null && sarr.Count > 0)
                            {
                                foreach (SFSObject obj in sarr)
                                {
                                    string[] seats = obj.GetKeys();
                                    string seat = seats[0];
                                    int bet = obj.GetInt(seat);
                                    UpdateChipsOnSeat(seat, bet);
                                    // Remove followed by Add writes the seat's bet whether or not
                                    // the seat was present. Remove on a missing key returns false,
                                    // while Add alone would throw for a seat that already has a
                                    // bet. reBet, betarr, randomBet and clrsb use the same
                                    // pattern.
                                    seatBetDict.Remove(seat);
                                    seatBetDict.Add(seat, bet);
                                }
                            }
                            // Balance and in-play total both come from the server ack, not from
                            // the sum of the seats above.
                            balance = dt.GetInt("balance"); ;
                            UIManager.Instance.UpdateBalance(balance);
                            UIManager.Instance.UpdateInPlayChips(dt.GetInt("inplay").ToString());
                            break;
                        case "clear":
                            // Method body represents response from Server on Clear Request
                            UIManager.Instance.UpdateInPlayChips(dt.GetInt("inplay").ToString());
                            balance = dt.GetInt("balance");
                            UIManager.Instance.UpdateBalance(balance);
                            Clear(false);
                            break;

                        case "stop":
                            // Method body represents response at END

                            Debug.Log("Game Stopped");
                            // Teardown order: listeners are removed and history and board cleared
                            // first, then StopGame runs. StopAllCoroutines then ends every
                            // coroutine started on this behaviour, including the countdown and any
                            // game-over wait, before Reset runs.
                            RemoveListener();
                            ClearHistory();
                            Clear(false);

                            StopGame();

                            StopAllCoroutines();

                            Reset();

                            // CancelInvoke with no arguments cancels all pending Invoke calls on
                            // the SFSConnect behaviour. Invokes scheduled on this controller, such
                            // as UpdateNextSpin from reset, belong to a different behaviour and
                            // are not covered by this call.
                            SFSConnect.Instance.CancelInvoke();
                            // The UI returns to the login and lobby state with the lobby banner
                            // on, the header hidden and the front panel shown.
                            UIManager.Instance.lobby.GetComponent<LobbyCS>().showBanner = true;
                            UIManager.Instance.EnableHeader(false);
                            UIManager.Instance.RestLoginAndLobby(true, false);
                            UIManager.Instance.frontPanel.SetActive(true);

                            // The retry panel and an alert with its button enabled are both shown,
                            // so a stop from the server reaches the player as a failure to
                            // connect.
                            UIManager.Instance.retryConPanel.SetActive(true);


                            UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText("Unable to connect server...");
                            UIManager.Instance.alertDialog.GetComponent<AlertDialog>().ButtonEnable(true);
                            UIManager.Instance.alertDialog.SetActive(true);
                            break;

                        // bonus, like max further down, is matched only so that it has no effect.
                        case "bonus":
                            break;
                        case "bet_not_saved":
                            // A bet the server did not save is reported only as a slow connection.
                            // Balance and seat state are not touched in this case.
                            UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText("Slow Network Connection");
                            UIManager.Instance.alertDialog.GetComponent<AlertDialog>().ButtonEnable(true);
                            UIManager.Instance.alertDialog.SetActive(true);
                            break;
                        case "reset":
                            // A reset is applied at once only when gameTime is zero. Otherwise the
                            // message goes to resetData with resetResponse set and lagProcessed
                            // cleared, and nothing else changes yet. For example, a reset arriving
                            // while gameTime is still 5 is held instead of applied.
                            if (gameTime == 0)
                            {
                                // The running countdown is stopped and betCounter is zeroed before
                                // the new round is set up.
                                if (countdownTimerCo != null)
                                {
                                    StopCoroutine(countdownTimerCo);
                                }
                                betCounter = 0;
                                // Calling the iterator method does not run its body.
                                // StartCountdown's code first executes when StartCoroutine runs at
                                // the end of this branch, after gameTime and the other round
                                // fields have been read.
                                countdownTimerCo = StartCountdown();

                                GameObject game = UIManager.Instance.game;
                                // sa is read once here. The JJ1, 16C, 52C and RT1 branches read
                                // prize_chips again into the same variable.
                                ISFSArray sa = dt.GetSFSArray("prize_chips");
                                // Unlike init, game_id is read here without a ContainsKey check.
                                // The id is then tagged the same way: 987654 under RT1 becomes
                                // 987RT654.
                                spinID = dt.GetLong("game_id").ToString();
                                UIManager.Instance.UpdateRoomID(spinID);
                                int len = spinID.Length / 2;
                                string t1 = spinID.Substring(0, len);
                                string t2 = spinID.Substring(len, spinID.Length - len);
                                switch (UIManager.Instance.gameType)
                                {
                                    case UIManager.GameType.TC1:
                                        spinID = t1 + "TC" + t2;
                                        break;
                                    case UIManager.GameType.DOUBLE_CHANCE:
                                        spinID = t1 + "DC" + t2;
                                        break;
                                    case UIManager.GameType.GameS2W:
                                        spinID = t1 + "SW" + t2;
                                        break;
                                    case UIManager.GameType.GameJJ1:
                                        spinID = t1 + "JJ" + t2;
                                        break;
                                    case UIManager.GameType.Game16C:
                                        spinID = t1 + "SC" + t2;
                                        break;
                                    case UIManager.GameType.Game52C:
                                        spinID = t1 + "FC" + t2;
                                        break;
                                    case UIManager.GameType.RT1:
                                        spinID = t1 + "RT" + t2;
                                        break;
                                }
                                Debug.Log(spinID + " new Spin id");
                                // The balance shown is the stored field; this payload carries no
                                // balance for reset.
                                UIManager.Instance.UpdateBalance(balance);

                                // The close button is enabled and playstatus is set to true for
                                // every game type. Each branch below sets playstatus to true
                                // again.
                                UIManager.Instance.header.GetComponent<Header>().EnableCloseGameBtn(true);
                                playstatus = true;
                                UIManager.Instance.UpdateMsg(playstatus);
                                // Each game type resets its own UI. Every branch below puts inPlay
                                // back to 0 and rereads nextSpin, rules and the three bet limits.
                                // Every branch also refreshes the power mode UI, shows spin_no,
                                // sets gameStarted, reads gameTime from sec, clears lagProcessed,
                                // empties seatBetDict and closes the win dialog. A type with no
                                // branch gets only the steps before and after this switch, with
                                // gameTime still at 0.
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
                                        // TC1 reads neither power spin field from this payload, so
                                        // the UI gets the values left by the last init or lucky
                                        // message.
                                        UIManager.Instance.UpdatePowerModeOnRest(powerSpinMode, powerSpinValue);
                                        // Both sparkle animators are sent back to their idle
                                        // states by state name. TC1 and DOUBLE_CHANCE pass true as
                                        // the first argument to clrAction; the other branches pass
                                        // false.
                                        UIManager.Instance.game.GetComponent<Game>().frameSparkle.Play("IdleFrameSparkle");
                                        UIManager.Instance.game.GetComponent<Game>().highSparkle.Play("HighSparkleIdle");
                                        gameMan.clrAction(true, false);
                                        // When the game object exists, the single, double and
                                        // triple win info panels are hidden, the triple panel is
                                        // reset, and the left text returns to opaque white (255,
                                        // 255, 255, 255).
                                        if (game != null)
                                        {
                                            game.GetComponent<Game>().winSingleBetSlotInfoUI.SetActive(false);
                                            game.GetComponent<Game>().winDoubleBetSlotInfoUI.SetActive(false);
                                            game.GetComponent<Game>().winTripleBetSlotInfoRUI.SetActive(false);
                                            game.GetComponent<Game>().rightPanel.GetComponent<tripleNumberPanelSwitch>().Reset();
                                            UIManager.Instance.UpdateTxtColor(game.GetComponent<Game>().leftTxt, new Color32(255, 255, 255, 255));
                                        }
                                        if (sa != null && sa.Count > 0)
                                        {
                                            foreach (SFSObject obj in sa)
                                            {
                                                //Access the Bet type details
                                                int prz = obj.GetInt("prize");
                                                int section = obj.GetInt("section");
                                            }
                                        }
                                        // UpdateRoomID is called a second time, now with spin_no
                                        // instead of the tagged game_id used above.
                                        string sid = dt.GetInt("spin_no").ToString();
                                        UIManager.Instance.UpdateRoomID(sid);
                                        gameStarted = true;

                                        // Once sec sets gameTime above zero, another reset
                                        // arriving before gameTime is back at zero is held in
                                        // resetData instead of being applied.
                                        gameTime = dt.GetInt("sec");
                                        UIManager.Instance.UpdateDrawTime(nextSpin);

                                        UIManager.Instance.UpdateTimer(gameTime);
                                        lagProcessed = false;
                                        UIManager.Instance.EnableInfoAnimation(true);
                                        UIManager.Instance.highlight.GetComponent<Highlight>().StopHighlightAnim();
                                        seatBetDict.Clear();
                                        UIManager.Instance.CloseWinDialog();
                                        UIManager.Instance.UpdateInPlayChips(inPlay.ToString());
                                        break;
                                    // S2W re-enables the evens and odds buttons. It reads
                                    // power_spin_mode but keeps the previous powerSpinValue, and
                                    // it schedules UpdateNextSpin instead of calling
                                    // UpdateDrawTime.
                                    case UIManager.GameType.GameS2W:
                                        inPlay = 0;
                                        nextSpin = dt.GetText("next_spin");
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
                                        gameMan.clrAction(false, false);
                                        if (sa != null && sa.Count > 0)
                                        {
                                            foreach (SFSObject obj in sa)
                                            {
                                                //Access the Bet type details
                                                int prz = obj.GetInt("prize");
                                                int section = obj.GetInt("section");
                                            }
                                        }
                                        sid = dt.GetInt("spin_no").ToString();
                                        UIManager.Instance.UpdateRoomID(sid);
                                        gameStarted = true;

                                        gameTime = dt.GetInt("sec");
                                        // Invoke calls UpdateNextSpin by name on this behaviour
                                        // after 15 seconds of scaled game time. The string has to
                                        // match a method of this class.
                                        Invoke("UpdateNextSpin", 15f);

                                        UIManager.Instance.UpdateTimer(gameTime);
                                        lagProcessed = false;
                                        UIManager.Instance.highlight.GetComponent<HighlightSTW>().StopHighlightAnim();
                                        seatBetDict.Clear();
                                        UIManager.Instance.CloseWinDialog();
                                        UIManager.Instance.UpdateInPlayChips(inPlay.ToString());
                                        // The S2W reset ends with a clear request to the server.
                                        // JJ1, 16C, 52C and RT1 also send one; TC1 and
                                        // DOUBLE_CHANCE do not.
                                        SendClearRequest(false);
                                        break;
                                    // DOUBLE_CHANCE reads no power spin fields, so the logged
                                    // values and the power mode UI show what the last init or
                                    // lucky message left.
                                    case UIManager.GameType.DOUBLE_CHANCE:
                                        inPlay = 0;
                                        nextSpin = dt.GetText("next_spin");
                                        // The chip highlight on the double-chance game component
                                        // is switched on as the round opens.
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
                                        gameMan.clrAction(true, false);
                                        // Only the single and double win info panels exist for
                                        // this game type; the left text goes back to opaque white,
                                        // as in TC1.
                                        if (game != null)
                                        {
                                            game.GetComponent<GameDC>().winSingleBetSlotInfoUI.SetActive(false);
                                            game.GetComponent<GameDC>().winDoubleBetSlotInfoUI.SetActive(false);
                                            UIManager.Instance.UpdateTxtColor(game.GetComponent<GameDC>().leftTxt, new Color32(255, 255, 255, 255));
                                        }
                                        if (sa != null && sa.Count > 0)
                                        {
                                            foreach (SFSObject obj in sa)
                                            {
                                                //Access the Bet type details
                                                int prz = obj.GetInt("prize");
                                                int section = obj.GetInt("section");
                                            }
                                        }
                                        sid = dt.GetInt("spin_no").ToString();
                                        UIManager.Instance.UpdateRoomID(sid);
                                        gameStarted = true;

                                        gameTime = dt.GetInt("sec");
                                        // Like S2W, this branch schedules UpdateNextSpin after 15
                                        // seconds instead of calling UpdateDrawTime.
                                        Invoke("UpdateNextSpin", 15f);

                                        UIManager.Instance.UpdateTimer(gameTime);
                                        lagProcessed = false;
                                        UIManager.Instance.EnableInfoAnimation(true);
                                        UIManager.Instance.highlight.GetComponent<Highlight>().StopHighlightAnim();
                                        seatBetDict.Clear();
                                        UIManager.Instance.CloseWinDialog();
                                        UIManager.Instance.UpdateInPlayChips(inPlay.ToString());
                                        break;
                                    case UIManager.GameType.GameJJ1:
                                        // The inner braces only scope the block. FirstGame on the
                                        // game component is cleared by any reset that finds it
                                        // set, and it stays false after that.
                                        inPlay = 0;
                                        {
                                            nextSpin = dt.GetText("next_spin");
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
                                            gameMan.clrAction(false, false);
                                            // prize_chips is read again into sa, replacing the
                                            // array read before the switch.
                                            sa = dt.GetSFSArray("prize_chips");
                                            if (sa != null && sa.Count > 0)
                                            {
                                                foreach (SFSObject obj in sa)
                                                {
                                                    //Access the Bet type details
                                                    int prz = obj.GetInt("prize");
                                                    int section = obj.GetInt("section");
                                                }
                                            }
                                            sid = dt.GetInt("spin_no").ToString();
                                            UIManager.Instance.UpdateRoomID(sid);
                                            gameStarted = true;

                                            gameTime = dt.GetInt("sec");
                                            UIManager.Instance.UpdateDrawTime(nextSpin);

                                            UIManager.Instance.UpdateTimer(gameTime);
                                            lagProcessed = false;
                                            seatBetDict.Clear();
                                            UIManager.Instance.CloseWinDialog();
                                            UIManager.Instance.UpdateInPlayChips(inPlay.ToString());
                                            SendClearRequest(false);
                                        }
                                        break;
                                    case UIManager.GameType.Game16C:
                                        inPlay = 0;
                                        {
                                            nextSpin = dt.GetText("next_spin");
                                            // 16C follows the same steps as JJ1, with the
                                            // FirstGame flag on its own game component.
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
                                            gameMan.clrAction(false, false);

                                            sa = dt.GetSFSArray("prize_chips");
                                            if (sa != null && sa.Count > 0)
                                            {
                                                foreach (SFSObject obj in sa)
                                                {
                                                    //Access the Bet type details
                                                    int prz = obj.GetInt("prize");
                                                    int section = obj.GetInt("section");
                                                }
                                            }
                                            sid = dt.GetInt("spin_no").ToString();
                                            UIManager.Instance.UpdateRoomID(sid);
                                            gameStarted = true;

                                            gameTime = dt.GetInt("sec");
                                            UIManager.Instance.UpdateDrawTime(nextSpin);

                                            UIManager.Instance.UpdateTimer(gameTime);

                                            lagProcessed = false;
                                            seatBetDict.Clear();
                                            UIManager.Instance.CloseWinDialog();
                                            UIManager.Instance.UpdateInPlayChips(inPlay.ToString());
                                            SendClearRequest(false);
                                        }

                                        break;
                                    case UIManager.GameType.Game52C:
                                        inPlay = 0;
                                        {
                                            nextSpin = dt.GetText("next_spin");
                                            // 52C follows the same steps as JJ1, with the
                                            // FirstGame flag on its own game component.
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
                                            gameMan.clrAction(false, false);
                                            sa = dt.GetSFSArray("prize_chips");
                                            if (sa != null && sa.Count > 0)
                                            {
                                                foreach (SFSObject obj in sa)
                                                {
                                                    //Access the Bet type details
                                                    int prz = obj.GetInt("prize");
                                                    int section = obj.GetInt("section");
                                                }
                                            }
                                            sid = dt.GetInt("spin_no").ToString();
                                            UIManager.Instance.UpdateRoomID(sid);
                                            gameStarted = true;

                                            gameTime = dt.GetInt("sec");
                                            UIManager.Instance.UpdateDrawTime(nextSpin);
                                            UIManager.Instance.UpdateTimer(gameTime);

                                            lagProcessed = false;
                                            seatBetDict.Clear();
                                            UIManager.Instance.CloseWinDialog();
                                            UIManager.Instance.UpdateInPlayChips(inPlay.ToString());
                                            SendClearRequest(false);
                                        }

                                        break;
                                    case UIManager.GameType.RT1:
                                        // RT1 sets startG, clears the board with Clear(false)
                                        // early, and is the only branch that reads both the power
                                        // spin mode and the power spin value from the reset
                                        // payload.
                                        inPlay = 0;
                                        nextSpin = dt.GetText("next_spin");
                                        playstatus = true;
                                        UIManager.Instance.startG = true;
                                        Clear(false);
                                        UIManager.Instance.UpdateMsg(playstatus);

                                        rules = dt.GetText("rules");

                                        singleBetLimit = dt.GetInt("single_bet_limit");
                                        doubleBetLimit = dt.GetInt("double_bet_limit");
                                        tripleBetLimit = dt.GetInt("triple_bet_limit");
                                        // RT1 and GameS2W take power spin mode
                                        // from the reset message itself. If the mode is off,
                                        // powerSpinValue keeps its previous value.
                                        powerSpinMode = dt.GetBool("power_spin_mode");
                                        if (powerSpinMode)
                                        {
                                            powerSpinValue = dt.GetInt("power_spin_value");
                                        }
                                        Debug.Log("reset powerSpinMode: " + powerSpinMode);
                                        Debug.Log("reset powerSpinValue: " + powerSpinValue);
                                        UIManager.Instance.UpdatePowerModeOnRest(powerSpinMode, powerSpinValue);
                                        gameMan.clrAction(false, false);
                                        sa = dt.GetSFSArray("prize_chips");
                                        if (sa != null && sa.Count > 0)
                                        {
                                            foreach (SFSObject obj in sa)
                                            {
                                                //Access the Bet type details
                                                int prz = obj.GetInt("prize");
                                                int section = obj.GetInt("section");
                                            }
                                        }
                                        sid = dt.GetInt("spin_no").ToString();
                                        UIManager.Instance.UpdateRoomID(sid);
                                        gameStarted = true;

                                        gameTime = dt.GetInt("sec");
                                        Debug.Log(gameTime);
                                        UIManager.Instance.UpdateDrawTime(nextSpin);

                                        lagProcessed = false;

                                        // The close button is enabled a second time here. It was
                                        // already enabled before the switch for every game type.
                                        UIManager.Instance.header.GetComponent<Header>().EnableCloseGameBtn(true);

                                        UIManager.Instance.EnableInfoAnimation(true);
                                        seatBetDict.Clear();
                                        // Only the RT1 branch empties groupBetDict along with
                                        // seatBetDict.
                                        groupBetDict.Clear();
                                        UIManager.Instance.CloseWinDialog();
                                        UIManager.Instance.UpdateInPlayChips(inPlay.ToString());

                                        UIManager.Instance.UpdateTimer(gameTime);
                                        SendClearRequest(false);
                                        break;
                                }
                                // The countdown created at the top of this branch is started only
                                // now, after the branch has set gameTime from sec.
                                StopCoroutine(countdownTimerCo);
                                StartCoroutine(countdownTimerCo);

                                // The repeat button is enabled when either previous single-seat
                                // bets or previous group bets exist. Otherwise its state is left
                                // as it was.
                                if (previousBet.Count > 0 || previousGroupBet.Count>0)
                                {
                                    UIManager.Instance.EnablePlayButton(UIManager.ButtonType.REPEAT, true);
                                }
                            }
                            else
                            {
                                // resetData keeps the whole payload so it can be applied later.
                                // lagProcessed is cleared along with it.
                                resetResponse = true;
                                resetData = dt;
                                lagProcessed = false;
                            }


                            break;

                        case "history":
                            // Method body represents Response from Server for History request
                            HandleHistory(dt);
                            break;

                        case "max":
                            break;
                        case "bet_saved":
                            // Confirms a saved ticket. The repeat button is enabled if earlier
                            // bets exist and the bet sound plays, then a GameHistory record is
                            // built from bet_data for optional printing.
                            if (previousBet.Count > 0 || previousGroupBet.Count > 0)
                            {
                                UIManager.Instance.EnablePlayButton(UIManager.ButtonType.REPEAT, true);
                                Debug.Log("enable repeat");
                            }
                            AudioManager.Instance.PlayEffects(AudioManager.Effects.BET_PLACED_TC);
                            // The cast fails if bet_data is another ISFSObject type. Inside
                            // bet_data, game_id is read as an int, whereas init and reset read
                            // game_id as a long.
                            SFSObject betData = (SFSObject)dt.GetSFSObject("bet_data");
                            string spinId = betData.GetInt("game_id").ToString();
                            // The split and tag match init but go into the local spinId, so the
                            // spinID field is unchanged. For example, 4821 under JJ1 becomes
                            // 48JJ21.
                            int betlen = spinId.Length / 2;
                            string betstr1 = spinId.Substring(0, betlen);
                            string betstr2 = spinId.Substring(betlen, spinId.Length - betlen);
                            switch (UIManager.Instance.gameType)
                            {
                                case UIManager.GameType.TC1:
                                    spinId = betstr1 + "TC" + betstr2;
                                    break;
                                case UIManager.GameType.DOUBLE_CHANCE:
                                    spinId = betstr1 + "DC" + betstr2;
                                    break;
                                case UIManager.GameType.GameS2W:
                                    spinId = betstr1 + "SW" + betstr2;
                                    break;
                                case UIManager.GameType.GameJJ1:
                                    spinId = betstr1 + "JJ" + betstr2;
                                    break;
                                case UIManager.GameType.Game16C:
                                    spinId = betstr1 + "SC" + betstr2;
                                    break;
                                case UIManager.GameType.Game52C:
                                    spinId = betstr1 + "FC" + betstr2;
                                    break;
                                case UIManager.GameType.RT1:
                                    spinId = betstr1 + "RT" + betstr2;
                                    break;
                            }
                            long ticket = betData.GetLong("ticket_id");
                            string nextSpinH = betData.GetText("next_spin");
                            string ticketTime = betData.GetText("ticket_time");
                            Debug.Log(ticketTime + "  ticket time");

                            // betCounter counts saved-bet acks. In this file only the immediate
                            // reset path sets it back to zero.
                            betCounter++;
                            int totalam = 0;

                            SFSArray bets = (SFSArray)betData.GetSFSArray("seats");
                            List<Bets> allBets = new List<Bets>();
                            List<Bets> doubleBets = new List<Bets>();
                            List<Bets> tripleBets = new List<Bets>();

                            List<GroupBets> groupBets = new List<GroupBets>();
                            // Each seat entry adds its chips to totalam. Chips arrive as a float
                            // and the int cast truncates toward zero, so 2.9 counts as 2 and -1.5
                            // as -1.
                            foreach (SFSObject obj in bets)
                            {
                                string no = obj.GetText("seat");
                                int amount = (int)obj.GetFloat("chips");
                                string groupId = obj.GetText("groupId");
                                totalam += amount;

                                // The group-bet games JJ1, 16C, RT1 and 52C record every entry as
                                // a GroupBets with its groupId. The other types sort by seat name
                                // length: one character goes to allBets, two to doubleBets, three
                                // to tripleBets. A seat such as "1234" still counts toward totalam
                                // but appears in no list.
                                switch (UIManager.Instance.gameType)
                                {
                                    case UIManager.GameType.GameJJ1:
                                    case UIManager.GameType.Game16C:
                                    case UIManager.GameType.RT1:
                                    case UIManager.GameType.Game52C:
                                        GroupBets bet = new GroupBets(groupId, no, amount, 0);
                                        groupBets.Add(bet);
                                        break;
                                    default:
                                        Bets bet1 = new Bets(no, amount, 0);
                                        switch (no.Length)
                                        {
                                            case 1:
                                                allBets.Add(bet1);
                                                break;
                                            case 2:
                                                doubleBets.Add(bet1);
                                                break;
                                            case 3:
                                                tripleBets.Add(bet1);
                                                break;
                                        }
                                        break;
                                }


                            }
                            // The record is built with empty strings and zeros for the fields this
                            // ack does not carry. It is used only by the print call below.
                            GameHistory data = new GameHistory(string.Empty, string.Empty, spinId, totalam, 0, false, (int)ticket, allBets, doubleBets, tripleBets, string.Empty, 0, nextSpinH, ticketTime, false, 0, groupBets);

                            // ticketID and nextSpinHis come from the top level of dt, not from
                            // bet_data, whereas the printed record uses bet_data's ticket_id.
                            ticketID = dt.GetLong("ticket_id").ToString();
                            Debug.Log(ticketID + " bet saved");
                            nextSpinHis = dt.GetText("next_spin");

                            // A top-level ticket_id of 0 means the save failed: the failure status
                            // is shown and nothing prints. The string comparison with "0" matches
                            // only the value zero.
                            if (dt.GetLong("ticket_id").ToString() == "0")
                            {
                                UIManager.Instance.UpdateStatusMsg(Constants.TICKET_SAVED_FAILED);
                            }
                            else
                            {
                                // Only RT1 turns the message text green before the saved-ticket
                                // status is shown.
                                switch (UIManager.Instance.gameType)
                                {
                                    case UIManager.GameType.RT1:
                                        UIManager.Instance.game.GetComponent<GameR>().txtMsg.color = Color.green;
                                        break;
                                }
                                UIManager.Instance.UpdateStatusMsg(Constants.BET_SAVED_ID + ticketID);
                                // A bet slip prints only when UIManager.Print is set.
                                if (UIManager.Instance.Print)
                                {
                                    UIManager.Instance.printJob.CreateData(data, PrinterJob.PrintType.BETSAVED, 0);
                                }
                            }
                            // The blink and the balance update happen whether the save succeeded
                            // or failed.
                            UIManager.Instance.Blink();

                            // Here the balance arrives as a long and is cast to int, unlike the
                            // bet acks above, which read it as an int.
                            balance = (int)dt.GetLong("balance");
                            UIManager.Instance.UpdateBalance(balance);
                            break;
                        case "claim_ticket":
                            ticketID = dt.GetLong("ticket_id").ToString();
                            // A ticket_id of 0 means the ticket was already claimed. Blink,
                            // balance and printing happen only for a nonzero id.
                            if (dt.GetLong("ticket_id").ToString() == "0")
                            {
                                UIManager.Instance.UpdateStatusMsg(Constants.ALREADY_CLAIMED);
                            }
                            else
                            {
                                UIManager.Instance.Blink();
                                balance = (int)dt.GetLong("balance");
                                UIManager.Instance.UpdateBalance(balance);
                                UIManager.Instance.UpdateStatusMsg(Constants.WIN_ADDED);
                                if (UIManager.Instance.Print)
                                {
                                    // Every history entry whose ticketId matches prints a claim
                                    // slip, so duplicate entries print more than once and no match
                                    // prints nothing.
                                    foreach (GameHistory ghis in gameHistory)
                                    {
                                        if (ghis.ticketId.ToString() == ticketID)
                                        {
                                            UIManager.Instance.printJob.CreateData(ghis, PrinterJob.PrintType.CLAIM, 0);
                                        }
                                    }
                                }
                            }
                            // The open history panel is refreshed after both outcomes so it shows
                            // the claim state.
                            if (UIManager.Instance.infoPanel.activeSelf)
                            {
                                UIManager.Instance.OnHistoryPressed(true);
                            }


                            break;
                        case "auto_claim":
                            // The server echoes the auto-claim setting. The check box becomes
                            // interactable again, but its isOn state is not changed here.
                            UIManager.Instance.AutoClaim = dt.GetBool("auto_claim");
                            Debug.Log("res AutoClaim: " + UIManager.Instance.AutoClaim);
                            UIManager.Instance.header.GetComponent<Header>().autoClaimCheckBox.interactable = true;
                            UIManager.Instance.Blink();
                            Debug.Log(dt.GetBool("auto_claim") + " auto claim");
                            break;
                        case "claim_today_tickets":
                            // Unlike claim_ticket, this case has no zero check: the balance, the
                            // all-claim print when printing is on, and the WIN_ADDED status follow
                            // every message.
                            balance = (int)dt.GetLong("balance");
                            UIManager.Instance.UpdateBalance(balance);
                            if (UIManager.Instance.Print)
                            {
                                loadHistory(PrinterJob.PrintType.ALL_CLAIM);
                            }
                            UIManager.Instance.UpdateStatusMsg(Constants.WIN_ADDED);
                            if (UIManager.Instance.infoPanel.activeSelf)
                            {
                                UIManager.Instance.OnHistoryPressed(true);
                            }
                            break;
                        case "delete":
                            // The balance is updated before the ticket check, so it changes even
                            // when the cancel failed.
                            balance = (int)dt.GetLong("balance");
                            UIManager.Instance.UpdateBalance(balance);

                            if (dt.GetLong("ticket_id").ToString() == "0")
                            {
                                UIManager.Instance.UpdateStatusMsg(Constants.TICKET_CANCEL_FAILED);
                            }
                            else
                            {
                                UIManager.Instance.UpdateStatusMsg(Constants.TICKET_CANCELED);
                                if (UIManager.Instance.infoPanel.activeSelf)
                                {
                                    UIManager.Instance.OnHistoryPressed(true);
                                }
                                if (UIManager.Instance.Print)
                                {
                                    // Cancel slips print for every history entry whose ticketId
                                    // matches the cancelled id.
                                    foreach (GameHistory ghis in gameHistory)
                                    {
                                        if (ghis.ticketId.ToString() == dt.GetLong("ticket_id").ToString())
                                        {
                                            UIManager.Instance.printJob.CreateData(ghis, PrinterJob.PrintType.CANCEL, 0);
                                        }
                                    }
                                }

                            }

                            UIManager.Instance.Blink();
                            Debug.Log(balance);
                            Debug.Log(dt.GetLong("ticket_id").ToString() + " delete ticket");
                            // The MultiBet is looked up by ticket id. The loop keeps the last
                            // match, and only that entry is removed from multiBetHistory. This
                            // lookup also runs on a failed cancel, with the id "0".
                            string tktNo = dt.GetLong("ticket_id").ToString();
                            MultiBet multiBet = null;
                            foreach (MultiBet mbet in multiBetHistory)
                            {
                                if (mbet.ticketID == tktNo)
                                {
                                    multiBet = mbet;
                                }
                            }
                            multiBetHistory.Remove(multiBet);
                            break;
                        case "reBet":
                            // Unlike double, each reBet entry names its seat and bet under fixed
                            // keys.
                            ISFSArray arr = dt.GetSFSArray("seats");
                            if (arr != null && arr.Count > 0)
                            {
                                foreach (SFSObject obj in arr)
                                {
                                    string seat = obj.GetText("seat");
                                    int bet = obj.GetInt("bet");
                                    UpdateChipsOnSeat(seat, bet);
                                    seatBetDict.Remove(seat);
                                    seatBetDict.Add(seat, bet);
                                }
                            }
                            balance = dt.GetInt("balance"); ;
                            UIManager.Instance.UpdateBalance(balance);
                            UIManager.Instance.UpdateInPlayChips(dt.GetInt("inplay").ToString());
                            break;
                        case "clrsb":
                            // Clears or lowers a single seat. A bet of zero or less reverts the
                            // seat's selection and drops it from seatBetDict. A positive bet
                            // stores the new amount and passes it to OnUndo. For seat "7" with bet
                            // 0, the seat is reverted and removed; with bet 20, seatBetDict["7"]
                            // becomes 20.
                            balance = dt.GetInt("balance");
                            string seatNo = dt.GetText("seatno");
                            int chip = dt.GetInt("bet");
                            if (chip <= 0)
                            {
                                revertUISelectionSystem(seatNo);
                            }
                            UIManager.Instance.UpdateBalance(balance);
                            UIManager.Instance.UpdateInPlayChips(dt.GetInt("inplay").ToString());

                            if (seatBetDict.ContainsKey(seatNo) && chip <= 0)
                            {
                                seatBetDict.Remove(seatNo);
                            }
                            if (chip > 0)
                            {
                                seatBetDict.Remove(seatNo);
                                seatBetDict.Add(seatNo, chip);

                                OnUndo(seatNo, chip);
                            }
                            break;
                        case "betarr":
                            // Each entry's bet is written to the seat and to seatBetDict. The
                            // group info UI is refreshed after the balance and in-play total.
                            ISFSArray bets1 = dt.GetSFSArray("bets");
                            if (bets1 != null && bets1.Count > 0)
                            {
                                foreach (SFSObject obj in bets1)
                                {
                                    int bet1 = obj.GetInt("bet");
                                    string seat1 = obj.GetText("seat");
                                    UpdateChipsOnSeat(seat1, bet1);
                                    seatBetDict.Remove(seat1);
                                    seatBetDict.Add(seat1, bet1);
                                }
                            }
                            balance = dt.GetInt("balance"); ;
                            UIManager.Instance.UpdateBalance(balance);
                            UIManager.Instance.UpdateInPlayChips(dt.GetInt("inplay").ToString());
                            GroupBtnScript.RefreshInfoUI();
                            break;
                        case "clrmb":
                            // Seats whose new bet is zero or less are removed and not added back,
                            // so only seats with chips stay in seatBetDict. The chips on each seat
                            // are still redrawn with the new value.
                            ISFSArray bets2 = dt.GetSFSArray("bets");
                            if (bets2 != null && bets2.Count > 0)
                            {
                                foreach (SFSObject obj in bets2)
                                {
                                    int bet1 = obj.GetInt("bet");
                                    string seat1 = obj.GetText("seat");
                                    UpdateChipsOnSeat(seat1, bet1);

                                    seatBetDict.Remove(seat1);
                                    if (bet1 > 0)
                                    {
                                        seatBetDict.Add(seat1, bet1);
                                    }
                                }
                            }
                            balance = dt.GetInt("balance"); ;
                            UnityEngine.Debug.Log("OnExtensionResponse : clrmb Ack..... " + dt.GetInt("inplay"));

                            UIManager.Instance.UpdateBalance(balance);
                            UIManager.Instance.UpdateInPlayChips(dt.GetInt("inplay").ToString());
                            GroupBtnScript.RefreshInfoUI();

                            // Once gameController.seatBetDict holds no seats, the clear and double
                            // buttons are disabled.
                            if (gameController.seatBetDict.Count <= 0)
                            {
                                UIManager.Instance.EnablePlayButton(UIManager.ButtonType.CLEAR, false);
                                UIManager.Instance.EnablePlayButton(UIManager.ButtonType.DOUBLE, false);
                            }

                            break;
                        case "randomBet":
                            // Random bets are applied like betarr, but without refreshing the
                            // group info UI.
                            ISFSArray bets3 = dt.GetSFSArray("bets");
                            if (bets3 != null && bets3.Count > 0)
                            {
                                foreach (SFSObject obj in bets3)
                                {
                                    int bet1 = obj.GetInt("bet");
                                    string seat1 = obj.GetText("seat");
                                    UpdateChipsOnSeat(seat1, bet1);
                                    seatBetDict.Remove(seat1);
                                    seatBetDict.Add(seat1, bet1);
                                }
                            }
                            balance = dt.GetInt("balance"); ;
                            UIManager.Instance.UpdateBalance(balance);
                            UIManager.Instance.UpdateInPlayChips(dt.GetInt("inplay").ToString());
                            break;
                        case "paySlip":
                            // The three pay slip arrays fill tiers 1, 2 and 3 in that order.
                            ISFSArray sb = dt.GetSFSArray("sb_pay_slip");
                            ISFSArray db = dt.GetSFSArray("db_pay_slip");
                            ISFSArray tb = dt.GetSFSArray("tb_pay_slip");
                            UIManager.Instance.PopulatePaySlip(sb, 1);
                            UIManager.Instance.PopulatePaySlip(db, 2);
                            UIManager.Instance.PopulatePaySlip(tb, 3);
                            break;
                        case "bet":
                            // The bet ack is only logged. Balance and in-play values are not
                            // applied here.
                            UnityEngine.Debug.Log("balkance: " + dt.GetInt("balance"));
                            UnityEngine.Debug.Log("inplay: " + dt.GetInt("inplay"));
                            break;
                        case "stop_betting":
                            // Betting controls are turned off through DisableUI(false) when the
                            // server closes betting.
                            DisableUI(false);

                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Message and stack trace are logged and the exception is not rethrown, so the
                // caller sees a normal return.
                Debug.Log("Exception handling response: " + ex.Message + " >>> " + ex.StackTrace);
            }
        }
    }
}
