/*
 * Handles the server's spawn reply for the table, keeps and displays the spin-result history,
 * replays the previous round's stakes, and checks proposed bets against the balance and stake caps
 * before they are placed. SendSpawnRequest stamps requesTime and sends the spawn command.
 * HandleInstantiatePlayer uses that stamp to shorten the betting countdown, fills spinHistoryDict,
 * positions the wheels from the first result and sets playstatus, which SendRebetRequest needs to
 * be true before it acts. UpdateSpinHistory and ShowSpinHistory share spinHistoryDict, whose keys
 * run 0, 1, 2 in the order of the server's array. The validators read balance, curChip,
 * seatBetDict and groupBetDict, and refuse a bet only by throwing NotEnoughCoinsException or
 * MaxLimitReachedException.
 */
namespace Galnevio
{
    using Sfs2X;
    using Sfs2X.Entities;
    using Sfs2X.Entities.Data;
    using Sfs2X.Logging;
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.SceneManagement;
    using UnityEngine.UI;

    public partial class GameController : MonoBehaviour
    {
        /// <summary>
        /// Applies the server's spawn payload: the countdown, the next draw time, the result
        /// history, the wheel positions and the betting status, plus name, balance, spin number and
        /// timer for the local user only. It depends on SendSpawnRequest having set requesTime
        /// earlier, because the countdown is corrected by the time between the two stamps. Every
        /// game-type branch clears spinHistoryDict before refilling it, so the keys 0, 1, 2 added
        /// by its loop never meet an older key and Add cannot throw for a duplicate.
        /// </summary>
        private void HandleInstantiatePlayer(ISFSObject dt)
        {
            ISFSObject initData = dt.GetSFSObject("init");
            int userId = dt.GetInt("id");
            int userBalance = dt.GetInt("balance");
            int userInPlay = dt.GetInt("inPlay");
            // A joining player starts the round with betCounter at zero, whatever it held before.
            this.betCounter = 0;
            this.gameTime = dt.GetInt("sec");
            this.responceTime = DateTime.Now;
            // The server's remaining seconds are reduced by the delay since SendSpawnRequest,
            // using the Seconds component of the span. A countdown of zero or below is left as
            // sent. Example: sec 40 and a reply 3 seconds after the request gives gameTime 37.
            TimeSpan span = this.responceTime.Subtract(this.requesTime);
            if (this.gameTime > 0)
            {
                this.gameTime -= span.Seconds;
            }
            Debug.Log(this.gameTime + " game Timer init");
            // next_spin is passed to the UI as the text received; it is not parsed here.
            this.nextSpin = dt.GetText("next_spin");
            Debug.Log("next spin " + this.nextSpin);
            UIManager.Instance.UpdateDrawTime(this.nextSpin);
            // spin_no is turned into a string now but is shown, as the room ID, only when the
            // payload belongs to the local user.
            string spinNo = dt.GetInt("spin_no").ToString();
            ISFSArray results = new SFSArray();
            string luckyNo = string.Empty;
            int bonus;
            int index = 0;
            // Each branch rebuilds the history from the result array and uses only the entry at
            // index 0 to set the wheels through startRotationImmediate, then calls
            // ShowSpinHistory. A game type with no case leaves the history and wheels untouched.
            switch (UIManager.Instance.gameType)
            {
                case UIManager.GameType.TC1:
                    results = dt.GetSFSArray("result");
                    this.spinHistoryDict.Clear();
                    index = 0;
                    // TC1 shows the in-play total sent by the server, as do DOUBLE_CHANCE,
                    // GameJJ1, Game16C and Game52C; GameS2W and RT1 blank it with an empty string.
                    UIManager.Instance.UpdateInPlayChips(userInPlay.ToString());
                    foreach (SFSObject entry in results)
                    {
                        luckyNo = entry.GetText("lucky_no");
                        this.spinHistoryDict.Add(index, entry);
                        if (index == 0)
                        {
                            SpinWheelnew wheel1 = UIManager.Instance.game.GetComponent<Game>().spinScriptCS;
                            SpinWheelnew wheel2 = UIManager.Instance.game.GetComponent<Game>().spinScriptCS2;
                            SpinWheelnew wheel3 = UIManager.Instance.game.GetComponent<Game>().spinScriptCS3;
                            // lucky_no must hold at least three digit characters here, or
                            // Substring or Convert.ToInt32 throws and the rest of the spawn
                            // handling is skipped. Example: "472" puts 4 on wheel 1, 7 on wheel 2
                            // and 2 on wheel 3.
                            int firstDigit = Convert.ToInt32(luckyNo.Substring(0, 1));
                            int secondDigit = Convert.ToInt32(luckyNo.Substring(1, 1));
                            int thirdDigit = Convert.ToInt32(luckyNo.Substring(2, 1));
                            // Each wheel's temp is set first, then startRotationImmediate receives
                            // the same digit as a one-character string along with the wheel's
                            // number.
                            wheel1.temp = firstDigit;
                            wheel2.temp = secondDigit;
                            wheel3.temp = thirdDigit;
                            wheel1.startRotationImmediate(luckyNo.Substring(0, 1), 1);
                            wheel2.startRotationImmediate(luckyNo.Substring(1, 1), 2);
                            wheel3.startRotationImmediate(luckyNo.Substring(2, 1), 3);
                        }
                        index++;
                    }
                    this.ShowSpinHistory();
                    break;

                case UIManager.GameType.GameS2W:
                    this.spinHistoryDict.Clear();
                    // GameS2W clears the in-play display rather than showing the payload's inPlay
                    // value.
                    UIManager.Instance.UpdateInPlayChips(string.Empty);
                    results = dt.GetSFSArray("result");
                    index = 0;
                    foreach (SFSObject entry in results)
                    {
                        luckyNo = entry.GetText("lucky_no");
                        bonus = entry.GetInt("bonus");
                        this.spinHistoryDict.Add(index, entry);
                        if (index == 0)
                        {
                            SpinWheelnew wheel3 = UIManager.Instance.game.GetComponent<GameSpin>().spinScriptCS3;
                            // GameS2W treats the whole lucky_no as one number on a single wheel,
                            // numbered 3; "17" sets temp to 17 and passes "17" to the wheel.
                            int temp = Convert.ToInt32(luckyNo);
                            wheel3.temp = temp;
                            wheel3.startRotationImmediate(luckyNo, 3);
                        }
                        index++;
                    }
                    this.ShowSpinHistory();
                    break;

                case UIManager.GameType.DOUBLE_CHANCE:
                    this.spinHistoryDict.Clear();
                    index = 0;
                    results = dt.GetSFSArray("result");
                    UIManager.Instance.UpdateInPlayChips(userInPlay.ToString());
                    foreach (SFSObject entry in results)
                    {
                        luckyNo = entry.GetText("lucky_no");
                        this.spinHistoryDict.Add(index, entry);
                        if (index == 0)
                        {
                            SpinWheelnew wheel2 = UIManager.Instance.game.GetComponent<GameDC>().spinScriptCS2;
                            SpinWheelnew wheel3 = UIManager.Instance.game.GetComponent<GameDC>().spinScriptCS3;
                            // DOUBLE_CHANCE drives wheels 2 and 3 from the first two characters,
                            // so "58" gives 5 to wheel 2 and 8 to wheel 3; no wheel 1 is touched
                            // in this branch.
                            int firstDigit = Convert.ToInt32(luckyNo.Substring(0, 1));
                            int secondDigit = Convert.ToInt32(luckyNo.Substring(1, 1));
                            wheel2.temp = firstDigit;
                            wheel3.temp = secondDigit;
                            wheel2.startRotationImmediate(luckyNo.Substring(0, 1), 2);
                            wheel3.startRotationImmediate(luckyNo.Substring(1, 1), 3);
                        }
                        index++;
                    }
                    this.ShowSpinHistory();
                    break;

                case UIManager.GameType.GameJJ1:
                    this.spinHistoryDict.Clear();
                    index = 0;
                    results = dt.GetSFSArray("result");
                    UIManager.Instance.UpdateInPlayChips(userInPlay.ToString());
                    foreach (SFSObject entry in results)
                    {
                        luckyNo = entry.GetText("lucky_no");
                        bonus = entry.GetInt("bonus");
                        this.spinHistoryDict.Add(index, entry);
                        if (index == 0)
                        {
                            SpinWheelnew wheel1 = UIManager.Instance.game.GetComponent<GameJoker>().spinScriptCS0;
                            SpinWheelnew wheel2 = UIManager.Instance.game.GetComponent<GameJoker>().spinScriptCS1;
                            Debug.Log(luckyNo + " lucky");
                            // GameJJ1 splits the first two characters over the two GameJoker
                            // wheels numbered 1 and 2; "30" gives 3 and 0.
                            int firstDigit = Convert.ToInt32(luckyNo.Substring(0, 1));
                            int secondDigit = Convert.ToInt32(luckyNo.Substring(1, 1));
                            wheel1.temp = firstDigit;
                            wheel2.temp = secondDigit;
                            wheel1.startRotationImmediate(luckyNo.Substring(0, 1), 1);
                            wheel2.startRotationImmediate(luckyNo.Substring(1, 1), 2);
                        }
                        index++;
                    }
                    this.ShowSpinHistory();
                    break;

                case UIManager.GameType.Game16C:
                    this.spinHistoryDict.Clear();
                    index = 0;
                    results = dt.GetSFSArray("result");
                    UIManager.Instance.UpdateInPlayChips(userInPlay.ToString());
                    foreach (SFSObject entry in results)
                    {
                        luckyNo = entry.GetText("lucky_no");
                        bonus = entry.GetInt("bonus");
                        this.spinHistoryDict.Add(index, entry);
                        if (index == 0)
                        {
                            SpinWheelnew wheel1 = UIManager.Instance.game.GetComponent<GameJoker16C>().spinScriptCS0;
                            SpinWheelnew wheel2 = UIManager.Instance.game.GetComponent<GameJoker16C>().spinScriptCS1;
                            Debug.Log(luckyNo + " lucky");
                            // Game16C uses the same two-digit split as GameJJ1 on the GameJoker16C
                            // wheels; num19 is parsed from the same first character as firstDigit
                            // and appears only in the log line.
                            int firstDigit = Convert.ToInt32(luckyNo.Substring(0, 1));
                            int secondDigit = Convert.ToInt32(luckyNo.Substring(1, 1));
                            int num19 = Convert.ToInt32(luckyNo.Substring(0, 1));
                            Debug.Log(firstDigit + " " + secondDigit + " " + num19);
                            wheel1.temp = firstDigit;
                            wheel2.temp = secondDigit;
                            wheel1.startRotationImmediate(luckyNo.Substring(0, 1), 1);
                            wheel2.startRotationImmediate(luckyNo.Substring(1, 1), 2);
                        }
                        index++;
                    }
                    this.ShowSpinHistory();
                    break;

                case UIManager.GameType.Game52C:
                    this.spinHistoryDict.Clear();
                    index = 0;
                    results = dt.GetSFSArray("result");
                    UIManager.Instance.UpdateInPlayChips(userInPlay.ToString());
                    foreach (SFSObject entry in results)
                    {
                        luckyNo = entry.GetText("lucky_no");
                        bonus = entry.GetInt("bonus");
                        this.spinHistoryDict.Add(index, entry);
                        if (index == 0)
                        {
                            SpinWheelnew wheel1 = UIManager.Instance.game.GetComponent<Game52C>().spinScriptCS0;
                            SpinWheelnew wheel2 = UIManager.Instance.game.GetComponent<Game52C>().spinScriptCS1;
                            Debug.Log(luckyNo + " lucky");
                            // Game52C reads lucky_no as a lead digit plus a tail: two characters
                            // give a one-digit tail, three give a two-digit tail. Example: "47"
                            // sends 7 to wheel 1 and 4 to wheel 2; "412" sends 12 to wheel 1 and 4
                            // to wheel 2. Wheel strings come from the parsed ints, so "407" passes
                            // "7", not "07".
                            int tail = Convert.ToInt32(luckyNo.Substring(1, 1));
                            int firstDigit = Convert.ToInt32(luckyNo.Substring(0, 1));
                            if (luckyNo.Length == 3)
                            {
                                tail = Convert.ToInt32(luckyNo.Substring(1, 2));
                            }
                            Debug.Log(tail + " " + firstDigit);
                            wheel1.temp = tail;
                            wheel2.temp = firstDigit;
                            wheel1.startRotationImmediate(tail.ToString(), 1);
                            wheel2.startRotationImmediate(firstDigit.ToString(), 2);
                        }
                        index++;
                    }
                    this.ShowSpinHistory();
                    break;

                case UIManager.GameType.RT1:
                    // RT1 discards both current and previous seat and group bets on spawn, so a
                    // SendRebetRequest after this point has no stored previous bets to replay.
                    this.seatBetDict.Clear();
                    this.groupBetDict.Clear();
                    this.spinHistoryDict.Clear();
                    UIManager.Instance.UpdateInPlayChips(string.Empty);
                    this.previousBet.Clear();
                    this.previousGroupBet.Clear();
                    index = 0;
                    results = dt.GetSFSArray("result");
                    foreach (SFSObject entry in results)
                    {
                        luckyNo = entry.GetText("lucky_no");
                        if (index == 0)
                        {
                            // Only the first result is written to the result text and passed to
                            // GameR.SetWheelPos; every result still goes into the history.
                            UIManager.Instance.GetResultTxt().text = luckyNo;
                            UIManager.Instance.game.GetComponent<GameR>().SetWheelPos(luckyNo);
                        }
                        this.spinHistoryDict.Add(index, entry);
                        index++;
                    }
                    this.ShowSpinHistory();
                    break;
            }
            // The user is looked up by the payload's id; the name is used only in the local user's
            // display below.
            User user = SFSConnect.Instance.GetUserById(userId);
            string name = user.Name;
            // Five seconds or less left closes betting: playstatus false makes SendRebetRequest do
            // nothing and DisableUI(true) is applied. Example: gameTime 5 closes, 6 opens. This
            // choice runs for any user id in the payload, not only the local one.
            if (this.gameTime <= 5)
            {
                this.playstatus = false;
                this.DisableUI(true);
            }
            else
            {
                UIManager.Instance.EnableInfoAnimation(true);
                this.playstatus = true;
                AudioManager.Instance.PlayEffects(AudioManager.Effects.PLACE_BETS_TC);
                UIManager.Instance.UpdateStatusMsg(Constants.PLACE_YOUR_BETS);
            }
            // Only the local user's payload updates the header: name in upper case, balance, spin
            // number in the room ID slot, the countdown and the open or closed message from
            // playstatus.
            if (userId == SFSConnect.Instance.MySelf().Id)
            {
                UIManager.Instance.UpdateUserName(string.Empty + name.ToUpper());
                UIManager.Instance.UpdateBalance(userBalance);
                UIManager.Instance.UpdateRoomID(spinNo);
                UIManager.Instance.UpdateTimer(this.gameTime);
                UIManager.Instance.UpdateMsg(this.playstatus);
            }
        }

        /// <summary>
        /// Rebuilds spinHistoryDict from the payload's lucky_nos array, keyed 0 onward in array
        /// order. It redraws nothing, unlike HandleInstantiatePlayer, so ShowSpinHistory has to be
        /// called afterwards for the UI to show the new entries. A game type without a case leaves
        /// the dictionary empty, because Clear runs before the switch.
        /// </summary>
        private void UpdateSpinHistory(ISFSObject dt)
        {
            this.spinHistoryDict.Clear();
            ISFSArray results = new SFSArray();
            // index starts at 0 once for the whole method and only one branch runs, so keys
            // restart at 0 on every call and never collide in the cleared dictionary.
            int index = 0;
            int bonus = 1;
            switch (UIManager.Instance.gameType)
            {
                case UIManager.GameType.TC1:
                    index = 0;
                    results = dt.GetSFSArray("lucky_nos");
                    foreach (SFSObject entry in results)
                    {
                        // The whole entry is stored; ShowSpinHistory reads lucky_no, bonus and
                        // time from it again when drawing.
                        string luckyNo = entry.GetText("lucky_no");
                        this.spinHistoryDict.Add(index, entry);
                        index++;
                    }
                    break;

                case UIManager.GameType.GameS2W:
                    results = dt.GetSFSArray("lucky_nos");
                    foreach (SFSObject entry in results)
                    {
                        string luckyNo = entry.GetText("lucky_no");
                        bonus = entry.GetInt("bonus");
                        this.spinHistoryDict.Add(index, entry);
                        index++;
                    }
                    break;

                case UIManager.GameType.DOUBLE_CHANCE:
                    results = dt.GetSFSArray("lucky_nos");
                    index = 0;
                    foreach (SFSObject entry in results)
                    {
                        string luckyNo = entry.GetText("lucky_no");
                        this.spinHistoryDict.Add(index, entry);
                        index++;
                    }
                    break;

                case UIManager.GameType.GameJJ1:
                    results = dt.GetSFSArray("lucky_nos");
                    foreach (SFSObject entry in results)
                    {
                        string luckyNo = entry.GetText("lucky_no");
                        bonus = entry.GetInt("bonus");
                        this.spinHistoryDict.Add(index, entry);
                        index++;
                    }
                    break;

                case UIManager.GameType.Game16C:
                case UIManager.GameType.Game52C:
                    results = dt.GetSFSArray("lucky_nos");
                    foreach (SFSObject entry in results)
                    {
                        string luckyNo = entry.GetText("lucky_no");
                        bonus = entry.GetInt("bonus");
                        this.spinHistoryDict.Add(index, entry);
                        index++;
                    }
                    break;

                case UIManager.GameType.RT1:
                    this.spinHistoryDict.Clear();
                    index = 0;
                    results = dt.GetSFSArray("lucky_nos");
                    foreach (SFSObject entry in results)
                    {
                        this.spinHistoryDict.Add(index, entry);
                        index++;
                    }
                    break;
            }
        }

        /// <summary>
        /// Pushes every stored history entry to UIManager.UpdateGamePlayHistory, using the
        /// dictionary key as the slot number. Each entry must carry lucky_no, bonus and time, and
        /// each game type decides how many slots one entry fills. Nothing is cleared first, so
        /// slots beyond the current entries keep whatever the UI already held.
        /// </summary>
        public void ShowSpinHistory()
        {
            string luckyNo = string.Empty;
            switch (UIManager.Instance.gameType)
            {
                case UIManager.GameType.TC1:
                    foreach (KeyValuePair<int, ISFSObject> pair in this.spinHistoryDict)
                    {
                        luckyNo = pair.Value.GetText("lucky_no");
                        // TC1 fills three bands per entry: the full number at key, its last two
                        // characters at key+10 and its last character at key+20. Example: entry 0
                        // holding "472" writes "472" to slot 0, "72" to slot 10 and "2" to slot
                        // 20. lucky_no needs at least three characters.
                        string lastTwoDigits = luckyNo.Substring(1, 2);
                        string lastDigit = luckyNo.Substring(2, 1);
                        int bonus = pair.Value.GetInt("bonus");
                        string time = pair.Value.GetText("time");
                        UIManager.Instance.UpdateGamePlayHistory(pair.Key, luckyNo, bonus, time);
                        UIManager.Instance.UpdateGamePlayHistory(pair.Key + 10, lastTwoDigits, bonus, time);
                        UIManager.Instance.UpdateGamePlayHistory(pair.Key + 20, lastDigit, bonus, time);
                    }
                    break;

                // GameS2W, like GameJJ1, Game16C, Game52C and RT1, writes one slot per entry
                // holding lucky_no unchanged.
                case UIManager.GameType.GameS2W:
                    foreach (KeyValuePair<int, ISFSObject> pair in this.spinHistoryDict)
                    {
                        luckyNo = pair.Value.GetText("lucky_no");
                        int bonus = pair.Value.GetInt("bonus");
                        string time = pair.Value.GetText("time");
                        UIManager.Instance.UpdateGamePlayHistory(pair.Key, luckyNo, bonus, time);
                    }
                    break;

                case UIManager.GameType.DOUBLE_CHANCE:
                    foreach (KeyValuePair<int, ISFSObject> pair in this.spinHistoryDict)
                    {
                        luckyNo = pair.Value.GetText("lucky_no");
                        // DOUBLE_CHANCE writes the first two characters at key and the second
                        // character at key+6. Example: entry 2 holding "58" writes "58" to slot 2
                        // and "8" to slot 8.
                        string firstTwoDigits = luckyNo.Substring(0, 2);
                        string secondDigit = luckyNo.Substring(1, 1);
                        int bonus = pair.Value.GetInt("bonus");
                        string time = pair.Value.GetText("time");
                        UIManager.Instance.UpdateGamePlayHistory(pair.Key, firstTwoDigits, bonus, time);
                        UIManager.Instance.UpdateGamePlayHistory(pair.Key + 6, secondDigit, bonus, time);
                    }
                    break;

                case UIManager.GameType.GameJJ1:
                    foreach (KeyValuePair<int, ISFSObject> pair in this.spinHistoryDict)
                    {
                        luckyNo = pair.Value.GetText("lucky_no");
                        int bonus = pair.Value.GetInt("bonus");
                        string time = pair.Value.GetText("time");
                        UIManager.Instance.UpdateGamePlayHistory(pair.Key, luckyNo, bonus, time);
                    }
                    break;

                case UIManager.GameType.Game16C:
                case UIManager.GameType.Game52C:
                    foreach (KeyValuePair<int, ISFSObject> pair in this.spinHistoryDict)
                    {
                        luckyNo = pair.Value.GetText("lucky_no");
                        int bonus = pair.Value.GetInt("bonus");
                        string time = pair.Value.GetText("time");
                        UIManager.Instance.UpdateGamePlayHistory(pair.Key, luckyNo, bonus, time);
                    }
                    break;

                case UIManager.GameType.RT1:
                    foreach (KeyValuePair<int, ISFSObject> pair in this.spinHistoryDict)
                    {
                        int bonus = pair.Value.GetInt("bonus");
                        luckyNo = pair.Value.GetText("lucky_no");
                        string time = pair.Value.GetText("time");
                        UIManager.Instance.UpdateGamePlayHistory(pair.Key, luckyNo, bonus, time);
                    }
                    break;
            }
        }

        /// <summary>
        /// Replaces the current round's stakes with those saved in previousBet, and in
        /// previousGroupBet for game types with group bets, adjusting balance and inPlay locally.
        /// While playstatus is false it does nothing and does not call onError. Any exception from
        /// ValidateRebet or the later steps is handed to onError instead of propagating, and stakes
        /// already moved before the throw stay moved.
        /// </summary>
        public void SendRebetRequest(Action<Exception> onError)
        {
            if (this.playstatus)
            {
                try
                {
                    this.ValidateRebet();
                    // currentTotal gathers the stakes being removed and previousTotal those being
                    // replayed. Keys are first copied into seats because writing to seatBetDict
                    // while enumerating it would throw.
                    int currentTotal = 0;
                    int previousTotal = 0;
                    List<string> seats = new List<string>();
                    List<string> groups = new List<string>();
                    switch (UIManager.Instance.gameType)
                    {
                        case UIManager.GameType.TC1:
                            foreach (KeyValuePair<string, int> pair in this.seatBetDict)
                            {
                                currentTotal += pair.Value;
                                seats.Add(pair.Key);
                            }
                            foreach (string seat in seats)
                            {
                                this.seatBetDict[seat] = 0;
                                this.UpdateChipsOnSeat(seat, 0);
                            }
                            // The refund step runs before the replay step. Example: current stakes
                            // 30, previous stakes 50, balance 100 and inPlay 30 become 130 and 0
                            // after the refund, then 80 and 50 after the replay.
                            this.balance += currentTotal;
                            this.inPlay -= currentTotal;
                            this.seatBetDict.Clear();
                            // Each previous stake is drawn on its seat and written into the now
                            // empty seatBetDict, so the board shows exactly the previous round's
                            // seats.
                            foreach (KeyValuePair<string, int> pair in this.previousBet)
                            {
                                int chip = pair.Value;
                                string seat = pair.Key;
                                this.UpdateChipsOnSeat(seat, chip);
                                this.seatBetDict[seat] = chip;
                                previousTotal += chip;
                            }
                            this.balance -= previousTotal;
                            this.inPlay += previousTotal;
                            UIManager.Instance.UpdateBalance(this.balance);
                            UIManager.Instance.UpdateInPlayChips(this.inPlay.ToString());
                            break;

                        case UIManager.GameType.GameS2W:
                            this.ValidateRebet();
                            foreach (KeyValuePair<string, int> pair in this.seatBetDict)
                            {
                                currentTotal += pair.Value;
                                seats.Add(pair.Key);
                            }
                            foreach (string seat in seats)
                            {
                                this.seatBetDict[seat] = 0;
                                this.UpdateChipsOnSeat(seat, 0);
                            }
                            this.balance += currentTotal;
                            this.inPlay -= currentTotal;
                            this.seatBetDict.Clear();
                            foreach (KeyValuePair<string, int> pair in this.previousBet)
                            {
                                int chip = pair.Value;
                                string seat = pair.Key;
                                this.UpdateChipsOnSeat(seat, chip);
                                this.seatBetDict[seat] = chip;
                                previousTotal += chip;
                            }
                            this.balance -= previousTotal;
                            this.inPlay += previousTotal;
                            UIManager.Instance.UpdateBalance(this.balance);
                            UIManager.Instance.UpdateInPlayChips(this.inPlay.ToString());
                            break;

                        case UIManager.GameType.DOUBLE_CHANCE:
                            foreach (KeyValuePair<string, int> pair in this.seatBetDict)
                            {
                                currentTotal += pair.Value;
                                seats.Add(pair.Key);
                            }
                            foreach (string seat in seats)
                            {
                                this.seatBetDict[seat] = 0;
                                this.UpdateChipsOnSeat(seat, 0);
                            }
                            this.balance += currentTotal;
                            this.inPlay -= currentTotal;
                            this.seatBetDict.Clear();
                            foreach (KeyValuePair<string, int> pair in this.previousBet)
                            {
                                int chip = pair.Value;
                                string seat = pair.Key;
                                this.UpdateChipsOnSeat(seat, chip);
                                this.seatBetDict[seat] = chip;
                                previousTotal += chip;
                            }
                            this.balance -= previousTotal;
                            this.inPlay += previousTotal;
                            UIManager.Instance.UpdateBalance(this.balance);
                            UIManager.Instance.UpdateInPlayChips(this.inPlay.ToString());
                            break;

                        case UIManager.GameType.GameJJ1:
                            this.ValidateRebet();
                            foreach (KeyValuePair<string, int> pair in this.seatBetDict)
                            {
                                currentTotal += pair.Value;
                                seats.Add(pair.Key);
                            }
                            foreach (string seat in seats)
                            {
                                this.seatBetDict[seat] = 0;
                                this.UpdateChipsOnSeat(seat, 0);
                            }
                            // Group stakes are refunded as well, but groupBetDict is only zeroed,
                            // not cleared; a group missing from previousGroupBet stays in it with
                            // 0 after the replay.
                            groups = new List<string>();
                            foreach (KeyValuePair<string, int> pair in this.groupBetDict)
                            {
                                currentTotal += pair.Value;
                                groups.Add(pair.Key);
                            }
                            foreach (string group in groups)
                            {
                                this.groupBetDict[group] = 0;
                                this.UpdateChipsOnSeat(group, 0);
                            }
                            this.balance += currentTotal;
                            this.inPlay -= currentTotal;
                            this.seatBetDict.Clear();
                            foreach (KeyValuePair<string, int> pair in this.previousBet)
                            {
                                int chip = pair.Value;
                                string seat = pair.Key;
                                this.UpdateChipsOnSeat(seat, chip);
                                this.seatBetDict[seat] = chip;
                                previousTotal += chip;
                            }
                            foreach (KeyValuePair<string, int> pair in this.previousGroupBet)
                            {
                                int chip = pair.Value;
                                string group = pair.Key;
                                this.UpdateChipsOnSeat(group, chip);
                                this.groupBetDict[group] = chip;
                                previousTotal += chip;
                            }
                            this.balance -= previousTotal;
                            this.inPlay += previousTotal;
                            UIManager.Instance.UpdateBalance(this.balance);
                            UIManager.Instance.UpdateInPlayChips(this.inPlay.ToString());
                            break;

                        case UIManager.GameType.Game16C:
                        case UIManager.GameType.Game52C:
                            this.ValidateRebet();
                            foreach (KeyValuePair<string, int> pair in this.seatBetDict)
                            {
                                currentTotal += pair.Value;
                                seats.Add(pair.Key);
                            }
                            foreach (string seat in seats)
                            {
                                this.seatBetDict[seat] = 0;
                                this.UpdateChipsOnSeat(seat, 0);
                            }
                            groups = new List<string>();
                            foreach (KeyValuePair<string, int> pair in this.groupBetDict)
                            {
                                currentTotal += pair.Value;
                                groups.Add(pair.Key);
                            }
                            foreach (string group in groups)
                            {
                                this.groupBetDict[group] = 0;
                                this.UpdateChipsOnSeat(group, 0);
                            }
                            this.balance += currentTotal;
                            this.inPlay -= currentTotal;
                            this.seatBetDict.Clear();
                            foreach (KeyValuePair<string, int> pair in this.previousBet)
                            {
                                int chip = pair.Value;
                                string seat = pair.Key;
                                this.UpdateChipsOnSeat(seat, chip);
                                this.seatBetDict[seat] = chip;
                                previousTotal += chip;
                            }
                            foreach (KeyValuePair<string, int> pair in this.previousGroupBet)
                            {
                                int chip = pair.Value;
                                string group = pair.Key;
                                this.UpdateChipsOnSeat(group, chip);
                                this.groupBetDict[group] = chip;
                                previousTotal += chip;
                            }
                            this.balance -= previousTotal;
                            this.inPlay += previousTotal;
                            UIManager.Instance.UpdateBalance(this.balance);
                            UIManager.Instance.UpdateInPlayChips(this.inPlay.ToString());
                            break;

                        // RT1 leaves removal of the current stakes to SendClearRequest(false)
                        // instead of the local refund loop, so the balance change in this branch
                        // covers only the replayed stakes.
                        case UIManager.GameType.RT1:
                            this.ValidateRebet();
                            this.SendClearRequest(false);
                            foreach (KeyValuePair<string, int> pair in this.previousBet)
                            {
                                int chip = pair.Value;
                                string seat = pair.Key;
                                this.UpdateChipsOnSeat(seat, chip);
                                this.seatBetDict[seat] = chip;
                                previousTotal += chip;
                            }
                            foreach (KeyValuePair<string, int> pair in this.previousGroupBet)
                            {
                                int chip = pair.Value;
                                string group = pair.Key;
                                this.UpdateChipsOnSeat(group, chip);
                                this.groupBetDict[group] = chip;
                                previousTotal += chip;
                            }
                            this.balance -= previousTotal;
                            this.inPlay += previousTotal;
                            UIManager.Instance.UpdateBalance(this.balance);
                            UIManager.Instance.UpdateInPlayChips(this.inPlay.ToString());
                            break;
                    }
                    // Reached only when no step above threw, so REPEAT stays enabled after a
                    // failed rebet.
                    UIManager.Instance.EnablePlayButton(UIManager.ButtonType.REPEAT, false);
                }
                catch (Exception exception)
                {
                    onError(exception);
                }
            }
        }

        /// <summary>
        /// Starts the spawn round trip. requesTime is stored before sending so
        /// HandleInstantiatePlayer can subtract the delay from the server's countdown; the request
        /// goes out as extension PRINTER_SPAWN_ME with cmd spawnMe.
        /// </summary>
        public void SendSpawnRequest()
        {
            this.requesTime = DateTime.Now;
            Debug.Log(this.requesTime + " : reques time");
            SFSObject request = new SFSObject();
            request.PutUtfString("cmd", "spawnMe");
            SFSConnect.Instance.SendExtensionRequest("PRINTER_SPAWN_ME", request);
        }

        /// <summary>
        /// Refuses a bet of bet chips on seat by throwing NotEnoughCoinsException or
        /// MaxLimitReachedException; a normal return means accepted. Balance is tested against the
        /// new chip alone, while caps are tested against the seat's total including what is already
        /// staked there. Example: under GameJJ1 with 9,500 staked on a seat, a bet of 600 passes
        /// the balance test if balance is at least 600, but the total 10,100 exceeds the cap.
        /// </summary>
        public void ValidateSingleBet(int bet, string seat, bool groupB = false)
        {
            int amount = bet;
            if (amount > this.balance)
            {
                throw new NotEnoughCoinsException();
            }
            if (this.seatBetDict.ContainsKey(seat))
            {
                amount += this.seatBetDict[seat];
            }
            // GameJJ1, Game16C and Game52C cap every seat at 0x2710 (10,000) and RT1 at 0x1388
            // (5,000), whatever the seat name's length; these branches return before the
            // length-based limits.
            switch (UIManager.Instance.gameType)
            {
                case UIManager.GameType.GameJJ1:
                    if (amount > 0x2710)
                    {
                        throw new MaxLimitReachedException();
                    }
                    return;

                case UIManager.GameType.Game16C:
                case UIManager.GameType.Game52C:
                    if (amount > 0x2710)
                    {
                        throw new MaxLimitReachedException();
                    }
                    return;

                case UIManager.GameType.RT1:
                    if (amount > 0x1388)
                    {
                        throw new MaxLimitReachedException();
                    }
                    return;
            }
            // Other game types pick the cap from the seat name's length: "7" uses singleBetLimit,
            // "07" doubleBetLimit and "007" tripleBetLimit. Names of any other length get no cap
            // check.
            switch (seat.Length)
            {
                case 1:
                    if (amount > this.singleBetLimit)
                    {
                        throw new MaxLimitReachedException();
                    }
                    break;

                case 2:
                    if (amount > this.doubleBetLimit)
                    {
                        throw new MaxLimitReachedException();
                    }
                    break;

                case 3:
                    if (amount > this.tripleBetLimit)
                    {
                        throw new MaxLimitReachedException();
                    }
                    break;
            }
        }

        /// <summary>
        /// Needs five chips' worth of balance, then checks the current chip on each even ("E") or
        /// odd single-digit seat. The first failing seat's exception is logged and rethrown to the
        /// caller.
        /// </summary>
        private void ValidateOEBet(int section, bool row, int tab, string name)
        {
            int cost = this.curChip * 5;
            if (cost > this.balance)
            {
                throw new NotEnoughCoinsException();
            }
            List<string> seats = new List<string>();
            seats.Clear();
            // Seats are the single digits 0 to 9 split by parity: "E" gives 0, 2, 4, 6, 8 and any
            // other name gives 1, 3, 5, 7, 9, five seats either way.
            for (int i = 0; i < 10; i++)
            {
                string item = null;
                if (name == "E")
                {
                    item = i.ToString();
                    if (i % 2 == 0) seats.Add(item);
                }
                else
                {
                    item = i.ToString();
                    if (i % 2 != 0) seats.Add(item);
                }
            }
            // Each check is independent, so the balance test inside ValidateSingleBet compares one
            // curChip, not the five-chip total, with balance; the total was tested above.
            foreach (string seat in seats)
            {
                int chip = this.curChip;
                try
                {
                    this.ValidateSingleBet(chip, seat, false);
                }
                catch (Exception exception)
                {
                    Debug.Log(exception.ToString());
                    throw exception;
                }
            }
        }
        
        /// <summary>
        /// Checks a bet of one curChip on every seat of one row or column and rethrows the first
        /// refusal after logging it. cost starts at ten chips for the general grid; GameJJ1 and
        /// Game16C use their own smaller grid and return early. Game52C has no case here and uses
        /// the ten-seat grid below, where name must parse as an integer.
        /// </summary>
        public void ValidateMultiBet(int section, bool row, int tab, string name)
        {
            int cost = this.curChip * 10;
            string seat = null;
            switch (UIManager.Instance.gameType)
            {
                case UIManager.GameType.GameJJ1:
                    // GameJJ1 grid: when row is false the seats are tab followed by 0 to 3,
                    // needing four chips; when row is true they are 0 to 2 followed by tab,
                    // needing three. Example: tab 5 gives "50" to "53", or "05", "15" and "25".
                    // The balance test repeats each pass with the same value.
                    if (!row)
                    {
                        for (int i = 0; i < 4; i++)
                        {
                            cost = this.curChip * 4;
                            if (cost > this.balance)
                            {
                                throw new NotEnoughCoinsException();
                            }
                            seat = tab + string.Empty + i;
                            try
                            {
                                this.ValidateSingleBet(this.curChip, seat, false);
                            }
                            catch (Exception exception)
                            {
                                Debug.Log(exception.ToString());
                                throw exception;
                            }
                        }
                    }
                    else
                    {
                        for (int j = 0; j < 3; j++)
                        {
                            cost = this.curChip * 3;
                            if (cost > this.balance)
                            {
                                throw new NotEnoughCoinsException();
                            }
                            seat = j + string.Empty + tab;
                            try
                            {
                                this.ValidateSingleBet(this.curChip, seat, false);
                            }
                            catch (Exception exception)
                            {
                                Debug.Log(exception.ToString());
                                throw exception;
                            }
                        }
                    }
                    return;

                // Game16C uses the same seat pattern and chip counts as GameJJ1.
                case UIManager.GameType.Game16C:
                    if (!row)
                    {
                        for (int k = 0; k < 4; k++)
                        {
                            cost = this.curChip * 4;
                            if (cost > this.balance)
                            {
                                throw new NotEnoughCoinsException();
                            }
                            seat = tab + string.Empty + k;
                            try
                            {
                                this.ValidateSingleBet(this.curChip, seat, false);
                            }
                            catch (Exception exception)
                            {
                                Debug.Log(exception.ToString());
                                throw exception;
                            }
                        }
                    }
                    else
                    {
                        for (int m = 0; m < 3; m++)
                        {
                            cost = this.curChip * 3;
                            if (cost > this.balance)
                            {
                                throw new NotEnoughCoinsException();
                            }
                            seat = m + string.Empty + tab;
                            try
                            {
                                this.ValidateSingleBet(this.curChip, seat, false);
                            }
                            catch (Exception exception)
                            {
                                Debug.Log(exception.ToString());
                                throw exception;
                            }
                        }
                    }
                    return;
            }
            // Every other game type needs ten chips of balance, one for each seat of the row or
            // column.
            if (cost > this.balance)
            {
                throw new NotEnoughCoinsException();
            }
            // Section 2 builds two-digit seats and section 3 three-digit seats, zero-padded by D2
            // and D3. With row true, name sets the tens digit: section 2, name "3" gives "30" to
            // "39". With row false it sets the units digit: "03", "13" up to "93". Section 3 adds
            // tab times 100 first: tab 2, row true, name "4" gives "240" to "249".
            for (int n = 0; n < 10; n++)
            {
                int chip = this.curChip;
                seat = null;
                if (row)
                {
                    if (section == 2)
                    {
                        seat = (n + (Convert.ToInt32(name) * 10)).ToString("D2");
                    }
                    else if (section == 3)
                    {
                        int hundreds = (tab == 0) ? 0 : (tab * 100);
                        seat = (hundreds + (n + (Convert.ToInt32(name) * 10))).ToString("D3");
                    }
                }
                else if (section == 2)
                {
                    seat = ((n * 10) + Convert.ToInt32(name)).ToString("D2");
                }
                else if (section == 3)
                {
                    int hundreds = (tab == 0) ? 0 : (tab * 100);
                    seat = (hundreds + ((n * 10) + Convert.ToInt32(name))).ToString("D3");
                }
                try
                {
                    this.ValidateSingleBet(chip, seat, false);
                }
                catch (Exception exception)
                {
                    Debug.Log(exception.ToString());
                    throw exception;
                }
            }
        }
        
        /// <summary>
        /// Checks whether a random bet on randBetChip distinct seats of one section could be
        /// afforded, counting stakes already on that section as available money. It throws
        /// NotEnoughCoinsException only when not even the first pick fits. The picked seats are
        /// neither returned nor stored.
        /// </summary>
        public void ValidateRandBet(int section, int randBetChip)
        {
            List<string> sectionList = null;
            List<string> randomBetArray = new List<string>();
            int start = 0;
            int end = 0;
            if (section == 1)
            {
                start = 0;
                end = this.section1Slots.Count;
                sectionList = new List<string>(this.section1Slots);
            }
            else if (section == 2)
            {
                start = 0;
                end = this.section2Slots.Count;
                sectionList = new List<string>(this.section2Slots);
            }
            else if (section == 3)
            {
                // Section 3 takes the hundred slots of the current triple-bet tab:
                // tripleBetTabIndex 2 copies section3Slots[200] to section3Slots[299]. Every
                // section works on a copy, so the removals below never change the slot fields.
                start = this.tripleBetTabIndex * 100;
                end = (this.tripleBetTabIndex + 1) * 100;
                sectionList = new List<string>();
                for (int i = start; i < end; i++)
                {
                    sectionList.Add(this.section3Slots[i].ToString());
                }
            }
            else if (section == 4)
            {
                start = 0;
                end = this.section4Slots.Count;
                sectionList = new List<string>(this.section4Slots);
            }
            else if (section == 5)
            {
                start = 0;
                end = this.section5Slots.Count;
                sectionList = new List<string>(this.section5Slots);
            }
            else if (section == 6)
            {
                start = 0;
                end = this.section6Slots.Count;
                sectionList = new List<string>(this.section6Slots);
            }
            int staked = 0;
            // staked is what the player already has on this section's seats; it is added to
            // balance in the affordability test below.
            foreach (string seat in sectionList)
            {
                if (this.seatBetDict.ContainsKey(seat))
                {
                    staked += this.seatBetDict[seat];
                }
            }
            // Each pick removes its seat from the copy, so no seat is chosen twice; randBetChip
            // must not exceed the number of seats in the section.
            for (int j = 0; j < randBetChip; j++)
            {
                int index = UnityEngine.Random.Range(0, sectionList.Count);
                string item = sectionList[index];
                randomBetArray.Add(item);
                sectionList.Remove(item);
            }
            // Counts how many picks fit within balance plus staked at one curChip each. Example:
            // curChip 10, balance 25, staked 0 and four picks give running costs 10, 20, 30, 40
            // and affordable 2, which passes; balance 5 gives 0 and throws.
            int runningCost = 0;
            int affordable = 0;
            foreach (string seat in randomBetArray)
            {
                runningCost += this.curChip;
                if (runningCost <= (this.balance + staked))
                {
                    affordable++;
                }
            }
            if (affordable <= 0)
            {
                throw new NotEnoughCoinsException();
            }
        }
        
        /// <summary>
        /// Checks that the current seat and group stakes can be paid again at least in part from
        /// balance. It adds seat stakes, then group stakes, to a running total and counts keys
        /// while that total stays within balance. It throws NotEnoughCoinsException when no key is
        /// counted, including when both dictionaries are empty.
        /// </summary>
        public void ValidateDoubleBet()
        {
            int runningTotal = 0;
            List<string> affordableKeys = new List<string>();
            foreach (KeyValuePair<string, int> pair in this.seatBetDict)
            {
                runningTotal += pair.Value;
                if (runningTotal <= this.balance)
                {
                    affordableKeys.Add(pair.Key);
                }
            }
            // The running total carries over from the seat loop, so group stakes are counted only
            // while the seat stakes and the groups so far together fit. Example: balance 50 with
            // stakes 20 and 40 counts the first key at 20 and not the second at 60, and passes;
            // balance 10 counts none and throws.
            foreach (KeyValuePair<string, int> pair in this.groupBetDict)
            {
                runningTotal += pair.Value;
                if (runningTotal <= this.balance)
                {
                    affordableKeys.Add(pair.Key);
                }
            }
            if (affordableKeys.Count <= 0)
            {
                throw new NotEnoughCoinsException();
            }
        }
    }
}
