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
        /// Applies the server's spawn payload. It resets the bet counter, corrects the round timer
        /// for request delay, and rebuilds spin history for the active game type. It also snaps the
        /// wheels to the newest result and decides whether betting is open. Result entry 0 is
        /// treated as the newest result, because only it drives the wheels.
        /// </summary>
        private void HandleInstantiatePlayer(ISFSObject dt)
        {
            ISFSObject objA = dt.GetSFSObject("init");
            int userId = dt.GetInt("id");
            int num2 = dt.GetInt("balance");
            int num3 = dt.GetInt("inPlay");
            this.betCounter = 0;
            this.gameTime = dt.GetInt("sec");
            this.responceTime = DateTime.Now;
            // The delay is measured from requesTime, which SendSpawnRequest stamps, so that call
            // must come before this payload is handled.
            TimeSpan span = this.responceTime.Subtract(this.requesTime);
            if (this.gameTime > 0)
            {
                // Seconds is the 0 to 59 seconds part of the span, not TotalSeconds. For example,
                // a 2.4 s round trip takes 2 off, so "sec" 30 becomes 28. A zero or negative "sec"
                // is left as sent.
                this.gameTime -= span.Seconds;
            }
            Debug.Log(this.gameTime + " game Timer init");
            this.nextSpin = dt.GetText("next_spin");
            Debug.Log("next spin " + this.nextSpin);
            UIManager.Instance.UpdateDrawTime(this.nextSpin);
            // The spin number is what the UI shows as the room ID.
            string str = dt.GetInt("spin_no").ToString();
            ISFSArray array = new SFSArray();
            string str2 = string.Empty;
            string str3 = string.Empty;
            int num4;
            int num5 = 0;
            switch (UIManager.Instance.gameType)
            {
                case UIManager.GameType.TC1:
                    array = dt.GetSFSArray("result");
                    // History is keyed by position 0, 1, 2 in server order. It is cleared first
                    // because Dictionary.Add throws on a key that already exists.
                    this.spinHistoryDict.Clear();
                    num5 = 0;
                    UIManager.Instance.UpdateInPlayChips(num3.ToString());
                    foreach (SFSObject obj3 in array)
                    {
                        str2 = obj3.GetText("lucky_no");
                        this.spinHistoryDict.Add(num5, obj3);
                        if (num5 == 0)
                        {
                            SpinWheelnew new2 = UIManager.Instance.game.GetComponent<Game>().spinScriptCS;
                            SpinWheelnew new3 = UIManager.Instance.game.GetComponent<Game>().spinScriptCS2;
                            SpinWheelnew new4 = UIManager.Instance.game.GetComponent<Game>().spinScriptCS3;
                            // TC1 reads lucky_no as three single digits, one per wheel, e.g. "472"
                            // gives 4, 7 and 2 on wheels 1, 2 and 3. The value needs at least
                            // three characters, all digits, or Substring or Convert throws.
                            int num6 = Convert.ToInt32(str2.Substring(0, 1));
                            int num7 = Convert.ToInt32(str2.Substring(1, 1));
                            int num8 = Convert.ToInt32(str2.Substring(2, 1));
                            new2.temp = num6;
                            new3.temp = num7;
                            new4.temp = num8;
                            new2.startRotationImmediate(str2.Substring(0, 1), 1);
                            new3.startRotationImmediate(str2.Substring(1, 1), 2);
                            new4.startRotationImmediate(str2.Substring(2, 1), 3);
                        }
                        num5++;
                    }
                    this.ShowSpinHistory();
                    break;

                case UIManager.GameType.GameS2W:
                    this.spinHistoryDict.Clear();
                    // S2W blanks the in-play display instead of showing the "inPlay" value.
                    UIManager.Instance.UpdateInPlayChips(string.Empty);
                    array = dt.GetSFSArray("result");
                    num5 = 0;
                    foreach (SFSObject obj4 in array)
                    {
                        str2 = obj4.GetText("lucky_no");
                        num4 = obj4.GetInt("bonus");
                        this.spinHistoryDict.Add(num5, obj4);
                        if (num5 == 0)
                        {
                            SpinWheelnew new5 = UIManager.Instance.game.GetComponent<GameSpin>().spinScriptCS3;
                            // S2W puts the whole lucky_no on wheel 3 as one number, so it must
                            // parse as an integer.
                            int temp = Convert.ToInt32(str2);
                            new5.temp = temp;
                            new5.startRotationImmediate(str2, 3);
                        }
                        num5++;
                    }
                    this.ShowSpinHistory();
                    break;

                case UIManager.GameType.DOUBLE_CHANCE:
                    this.spinHistoryDict.Clear();
                    num5 = 0;
                    array = dt.GetSFSArray("result");
                    UIManager.Instance.UpdateInPlayChips(num3.ToString());
                    foreach (SFSObject obj5 in array)
                    {
                        str2 = obj5.GetText("lucky_no");
                        this.spinHistoryDict.Add(num5, obj5);
                        if (num5 == 0)
                        {
                            SpinWheelnew new6 = UIManager.Instance.game.GetComponent<GameDC>().spinScriptCS2;
                            SpinWheelnew new7 = UIManager.Instance.game.GetComponent<GameDC>().spinScriptCS3;
                            // DOUBLE_CHANCE puts the first two digits on wheels 2 and 3, e.g. "38"
                            // gives 3 and 8. Wheel 1 is not set here.
                            int num9 = Convert.ToInt32(str2.Substring(0, 1));
                            int num10 = Convert.ToInt32(str2.Substring(1, 1));
                            new6.temp = num9;
                            new7.temp = num10;
                            new6.startRotationImmediate(str2.Substring(0, 1), 2);
                            new7.startRotationImmediate(str2.Substring(1, 1), 3);
                        }
                        num5++;
                    }
                    this.ShowSpinHistory();
                    break;

                case UIManager.GameType.GameJJ1:
                    this.spinHistoryDict.Clear();
                    num5 = 0;
                    array = dt.GetSFSArray("result");
                    UIManager.Instance.UpdateInPlayChips(num3.ToString());
                    foreach (SFSObject obj6 in array)
                    {
                        str2 = obj6.GetText("lucky_no");
                        num4 = obj6.GetInt("bonus");
                        this.spinHistoryDict.Add(num5, obj6);
                        if (num5 == 0)
                        {
                            SpinWheelnew new12 = UIManager.Instance.game.GetComponent<GameJoker>().spinScriptCS0;
                            SpinWheelnew new13 = UIManager.Instance.game.GetComponent<GameJoker>().spinScriptCS1;
                            Debug.Log(str2 + " lucky");
                            // JJ1 puts the first two digits on wheels 1 and 2, e.g. "52" gives 5
                            // and 2.
                            int num12 = Convert.ToInt32(str2.Substring(0, 1));
                            int num13 = Convert.ToInt32(str2.Substring(1, 1));
                            int num14 = Convert.ToInt32(str2.Substring(0, 1));
                            new12.temp = num12;
                            new13.temp = num13;
                            new12.startRotationImmediate(str2.Substring(0, 1), 1);
                            new13.startRotationImmediate(str2.Substring(1, 1), 2);
                        }
                        num5++;
                    }
                    this.ShowSpinHistory();
                    break;

                case UIManager.GameType.Game16C:
                    this.spinHistoryDict.Clear();
                    num5 = 0;
                    array = dt.GetSFSArray("result");
                    UIManager.Instance.UpdateInPlayChips(num3.ToString());
                    foreach (SFSObject obj7 in array)
                    {
                        str2 = obj7.GetText("lucky_no");
                        num4 = obj7.GetInt("bonus");
                        this.spinHistoryDict.Add(num5, obj7);
                        if (num5 == 0)
                        {
                            SpinWheelnew new8 = UIManager.Instance.game.GetComponent<GameJoker16C>().spinScriptCS0;
                            SpinWheelnew new9 = UIManager.Instance.game.GetComponent<GameJoker16C>().spinScriptCS1;
                            Debug.Log(str2 + " lucky");
                            // Game16C uses the same two-digit split as JJ1, first digit on wheel 1
                            // and second on wheel 2.
                            int num17 = Convert.ToInt32(str2.Substring(0, 1));
                            int num18 = Convert.ToInt32(str2.Substring(1, 1));
                            int num19 = Convert.ToInt32(str2.Substring(0, 1));
                            Debug.Log(num17 + " " + num18 + " " + num19);
                            new8.temp = num17;
                            new9.temp = num18;
                            new8.startRotationImmediate(str2.Substring(0, 1), 1);
                            new9.startRotationImmediate(str2.Substring(1, 1), 2);
                        }
                        num5++;
                    }
                    this.ShowSpinHistory();
                    break;

                case UIManager.GameType.Game52C:
                    this.spinHistoryDict.Clear();
                    num5 = 0;
                    array = dt.GetSFSArray("result");
                    UIManager.Instance.UpdateInPlayChips(num3.ToString());
                    foreach (SFSObject obj8 in array)
                    {
                        str2 = obj8.GetText("lucky_no");
                        num4 = obj8.GetInt("bonus");
                        this.spinHistoryDict.Add(num5, obj8);
                        if (num5 == 0)
                        {
                            SpinWheelnew new10 = UIManager.Instance.game.GetComponent<Game52C>().spinScriptCS0;
                            SpinWheelnew new11 = UIManager.Instance.game.GetComponent<Game52C>().spinScriptCS1;
                            Debug.Log(str2 + " lucky");
                            // Game52C reverses the order: wheel 1 gets the tail and wheel 2 the
                            // first digit. For a three-character value the tail is two digits,
                            // e.g. "412" gives 12 on wheel 1 and 4 on wheel 2, while "47" gives 7
                            // and 4.
                            int num15 = Convert.ToInt32(str2.Substring(1, 1));
                            int num16 = Convert.ToInt32(str2.Substring(0, 1));
                            if (str2.Length == 3)
                            {
                                num15 = Convert.ToInt32(str2.Substring(1, 2));
                            }
                            Debug.Log(num15 + " " + num16);
                            new10.temp = num15;
                            new11.temp = num16;
                            // The wheel gets the parsed value as text, so a leading zero in the
                            // tail is dropped, e.g. "405" sends "5".
                            new10.startRotationImmediate(num15.ToString(), 1);
                            new11.startRotationImmediate(num16.ToString(), 2);
                        }
                        num5++;
                    }
                    this.ShowSpinHistory();
                    break;

                case UIManager.GameType.RT1:
                    // RT1 also wipes current and previous seat and group bets, so a rebet right
                    // after a respawn has nothing to restore.
                    this.seatBetDict.Clear();
                    this.groupBetDict.Clear();
                    this.spinHistoryDict.Clear();
                    UIManager.Instance.UpdateInPlayChips(string.Empty);
                    this.previousBet.Clear();
                    this.previousGroupBet.Clear();
                    num5 = 0;
                    array = dt.GetSFSArray("result");
                    foreach (SFSObject obj9 in array)
                    {
                        str2 = obj9.GetText("lucky_no");
                        if (num5 == 0)
                        {
                            // RT1 shows the newest result as text and positions the wheel from it,
                            // instead of spinning individual digit wheels.
                            UIManager.Instance.GetResultTxt().text = str2;
                            UIManager.Instance.game.GetComponent<GameR>().SetWheelPos(str2);
                        }
                        this.spinHistoryDict.Add(num5, obj9);
                        num5++;
                    }
                    this.ShowSpinHistory();
                    break;
            }
            // Name is read right away, so the user in the payload must be known to the connection.
            User user = SFSConnect.Instance.GetUserById(userId);
            string name = user.Name;
            // With 5 seconds or less left, betting stays closed, including when the delay
            // correction pushed the timer below zero. The player sees no bet prompt in that case.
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
            // Name, balance, room and timer are only shown when the payload is for the local user.
            // playstatus is set either way.
            if (userId == SFSConnect.Instance.MySelf().Id)
            {
                UIManager.Instance.UpdateUserName(string.Empty + name.ToUpper());
                UIManager.Instance.UpdateBalance(num2);
                UIManager.Instance.UpdateRoomID(str);
                UIManager.Instance.UpdateTimer(this.gameTime);
                UIManager.Instance.UpdateMsg(this.playstatus);
            }
        }

        /// <summary>
        /// Rebuilds the history from "lucky_nos" keyed 0, 1, 2 in server order but draws nothing,
        /// so ShowSpinHistory must run afterwards to refresh the UI. For a game type not listed
        /// here the history is left empty.
        /// </summary>
        private void UpdateSpinHistory(ISFSObject dt)
        {
            this.spinHistoryDict.Clear();
            ISFSArray array = new SFSArray();
            int num = 0;
            int num2 = 1;
            switch (UIManager.Instance.gameType)
            {
                case UIManager.GameType.TC1:
                    num = 0;
                    array = dt.GetSFSArray("lucky_nos");
                    foreach (SFSObject obj2 in array)
                    {
                        string str = obj2.GetText("lucky_no");
                        this.spinHistoryDict.Add(num, obj2);
                        num++;
                    }
                    break;

                case UIManager.GameType.GameS2W:
                    array = dt.GetSFSArray("lucky_nos");
                    foreach (SFSObject obj3 in array)
                    {
                        string str2 = obj3.GetText("lucky_no");
                        num2 = obj3.GetInt("bonus");
                        this.spinHistoryDict.Add(num, obj3);
                        num++;
                    }
                    break;

                case UIManager.GameType.DOUBLE_CHANCE:
                    array = dt.GetSFSArray("lucky_nos");
                    num = 0;
                    foreach (SFSObject obj4 in array)
                    {
                        string str3 = obj4.GetText("lucky_no");
                        this.spinHistoryDict.Add(num, obj4);
                        num++;
                    }
                    break;

                case UIManager.GameType.GameJJ1:
                    array = dt.GetSFSArray("lucky_nos");
                    foreach (SFSObject obj5 in array)
                    {
                        string str4 = obj5.GetText("lucky_no");
                        num2 = obj5.GetInt("bonus");
                        this.spinHistoryDict.Add(num, obj5);
                        num++;
                    }
                    break;

                case UIManager.GameType.Game16C:
                case UIManager.GameType.Game52C:
                    array = dt.GetSFSArray("lucky_nos");
                    foreach (SFSObject obj6 in array)
                    {
                        string str5 = obj6.GetText("lucky_no");
                        num2 = obj6.GetInt("bonus");
                        this.spinHistoryDict.Add(num, obj6);
                        num++;
                    }
                    break;

                case UIManager.GameType.RT1:
                    this.spinHistoryDict.Clear();
                    num = 0;
                    array = dt.GetSFSArray("lucky_nos");
                    foreach (SFSObject obj7 in array)
                    {
                        this.spinHistoryDict.Add(num, obj7);
                        num++;
                    }
                    break;
            }
        }

        /// <summary>
        /// Pushes each history entry into UI slots chosen by its key. Every game type reads "bonus"
        /// and "time", so each entry must carry them.
        /// </summary>
        public void ShowSpinHistory()
        {
            string str = string.Empty;
            switch (UIManager.Instance.gameType)
            {
                case UIManager.GameType.TC1:
                    foreach (KeyValuePair<int, ISFSObject> pair in this.spinHistoryDict)
                    {
                        str = pair.Value.GetText("lucky_no");
                        // TC1 fills three rows per result: the full number at key, its last two
                        // digits at key+10 and its last digit at key+20. For example, key 2 with
                        // "472" fills slot 2 "472", slot 12 "72" and slot 22 "2". Keys of 10 or
                        // more would land in the next row's slots.
                        string str2 = str.Substring(1, 2);
                        string str3 = str.Substring(2, 1);
                        int bonus = pair.Value.GetInt("bonus");
                        string time = pair.Value.GetText("time");
                        UIManager.Instance.UpdateGamePlayHistory(pair.Key, str, bonus, time);
                        UIManager.Instance.UpdateGamePlayHistory(pair.Key + 10, str2, bonus, time);
                        UIManager.Instance.UpdateGamePlayHistory(pair.Key + 20, str3, bonus, time);
                    }
                    break;

                case UIManager.GameType.GameS2W:
                    foreach (KeyValuePair<int, ISFSObject> pair2 in this.spinHistoryDict)
                    {
                        str = pair2.Value.GetText("lucky_no");
                        int num4 = pair2.Value.GetInt("bonus");
                        string str5 = pair2.Value.GetText("time");
                        UIManager.Instance.UpdateGamePlayHistory(pair2.Key, str, num4, str5);
                    }
                    break;

                case UIManager.GameType.DOUBLE_CHANCE:
                    foreach (KeyValuePair<int, ISFSObject> pair3 in this.spinHistoryDict)
                    {
                        str = pair3.Value.GetText("lucky_no");
                        // DOUBLE_CHANCE shows the two-digit number at key and its second digit at
                        // key+6. For example, key 1 with "38" fills slot 1 "38" and slot 7 "8".
                        // Keys of 6 or more would overlap the second row.
                        string str6 = str.Substring(0, 2);
                        string str7 = str.Substring(1, 1);
                        int num5 = pair3.Value.GetInt("bonus");
                        string str8 = pair3.Value.GetText("time");
                        UIManager.Instance.UpdateGamePlayHistory(pair3.Key, str6, num5, str8);
                        UIManager.Instance.UpdateGamePlayHistory(pair3.Key + 6, str7, num5, str8);
                    }
                    break;

                case UIManager.GameType.GameJJ1:
                    foreach (KeyValuePair<int, ISFSObject> pair4 in this.spinHistoryDict)
                    {
                        str = pair4.Value.GetText("lucky_no");
                        int num6 = pair4.Value.GetInt("bonus");
                        string str9 = pair4.Value.GetText("time");
                        UIManager.Instance.UpdateGamePlayHistory(pair4.Key, str, num6, str9);
                    }
                    break;

                case UIManager.GameType.Game16C:
                case UIManager.GameType.Game52C:
                    foreach (KeyValuePair<int, ISFSObject> pair5 in this.spinHistoryDict)
                    {
                        str = pair5.Value.GetText("lucky_no");
                        int num7 = pair5.Value.GetInt("bonus");
                        string str10 = pair5.Value.GetText("time");
                        UIManager.Instance.UpdateGamePlayHistory(pair5.Key, str, num7, str10);
                    }
                    break;

                case UIManager.GameType.RT1:
                    foreach (KeyValuePair<int, ISFSObject> pair6 in this.spinHistoryDict)
                    {
                        int num8 = pair6.Value.GetInt("bonus");
                        str = pair6.Value.GetText("lucky_no");
                        string str11 = pair6.Value.GetText("time");
                        UIManager.Instance.UpdateGamePlayHistory(pair6.Key, str, num8, str11);
                    }
                    break;
            }
        }

        /// <summary>
        /// Replaces the current bets with the previous round's bets, locally only and only while
        /// betting is open. Current stakes are first refunded into balance, then the previous total
        /// is charged. For example, with balance 500, 100 currently staked and 150 previously
        /// staked, the balance goes to 600 and then to 450, and in-play rises by a net 50. Any
        /// exception goes to onError and leaves the Repeat button enabled.
        /// </summary>
        public void SendRebetRequest(Action<Exception> onError)
        {
            if (this.playstatus)
            {
                try
                {
                    this.ValidateRebet();
                    int num = 0;
                    int num2 = 0;
                    List<string> list = new List<string>();
                    List<string> list2 = new List<string>();
                    switch (UIManager.Instance.gameType)
                    {
                        case UIManager.GameType.TC1:
                            // Keys are copied to a list first because writing through the indexer
                            // while enumerating the same dictionary invalidates the enumerator.
                            foreach (KeyValuePair<string, int> pair in this.seatBetDict)
                            {
                                num += pair.Value;
                                list.Add(pair.Key);
                            }
                            foreach (string str in list)
                            {
                                this.seatBetDict[str] = 0;
                                // Zeroing each seat through UpdateChipsOnSeat removes its chips
                                // from view before the dictionary is cleared.
                                this.UpdateChipsOnSeat(str, 0);
                            }
                            this.balance += num;
                            this.inPlay -= num;
                            this.seatBetDict.Clear();
                            foreach (KeyValuePair<string, int> pair2 in this.previousBet)
                            {
                                int chip = pair2.Value;
                                string str2 = pair2.Key;
                                this.UpdateChipsOnSeat(str2, chip);
                                this.seatBetDict[str2] = chip;
                                num2 += chip;
                            }
                            this.balance -= num2;
                            this.inPlay += num2;
                            UIManager.Instance.UpdateBalance(this.balance);
                            UIManager.Instance.UpdateInPlayChips(this.inPlay.ToString());
                            break;

                        case UIManager.GameType.GameS2W:
                            this.ValidateRebet();
                            foreach (KeyValuePair<string, int> pair3 in this.seatBetDict)
                            {
                                num += pair3.Value;
                                list.Add(pair3.Key);
                            }
                            foreach (string str3 in list)
                            {
                                this.seatBetDict[str3] = 0;
                                this.UpdateChipsOnSeat(str3, 0);
                            }
                            this.balance += num;
                            this.inPlay -= num;
                            this.seatBetDict.Clear();
                            foreach (KeyValuePair<string, int> pair4 in this.previousBet)
                            {
                                int num3 = pair4.Value;
                                string str4 = pair4.Key;
                                this.UpdateChipsOnSeat(str4, num3);
                                this.seatBetDict[str4] = num3;
                                num2 += num3;
                            }
                            this.balance -= num2;
                            this.inPlay += num2;
                            UIManager.Instance.UpdateBalance(this.balance);
                            UIManager.Instance.UpdateInPlayChips(this.inPlay.ToString());
                            break;

                        case UIManager.GameType.DOUBLE_CHANCE:
                            foreach (KeyValuePair<string, int> pair5 in this.seatBetDict)
                            {
                                num += pair5.Value;
                                list.Add(pair5.Key);
                            }
                            foreach (string str5 in list)
                            {
                                this.seatBetDict[str5] = 0;
                                this.UpdateChipsOnSeat(str5, 0);
                            }
                            this.balance += num;
                            this.inPlay -= num;
                            this.seatBetDict.Clear();
                            foreach (KeyValuePair<string, int> pair6 in this.previousBet)
                            {
                                int num4 = pair6.Value;
                                string str6 = pair6.Key;
                                this.UpdateChipsOnSeat(str6, num4);
                                this.seatBetDict[str6] = num4;
                                num2 += num4;
                            }
                            this.balance -= num2;
                            this.inPlay += num2;
                            UIManager.Instance.UpdateBalance(this.balance);
                            UIManager.Instance.UpdateInPlayChips(this.inPlay.ToString());
                            break;

                        case UIManager.GameType.GameJJ1:
                            this.ValidateRebet();
                            foreach (KeyValuePair<string, int> pair7 in this.seatBetDict)
                            {
                                num += pair7.Value;
                                list.Add(pair7.Key);
                            }
                            foreach (string str7 in list)
                            {
                                this.seatBetDict[str7] = 0;
                                this.UpdateChipsOnSeat(str7, 0);
                            }
                            // These types also hold group bets. They are refunded with the seat
                            // bets, but groupBetDict is not cleared. Its entries stay at 0 until
                            // the previous group bets overwrite them.
                            list2 = new List<string>();
                            foreach (KeyValuePair<string, int> pair8 in this.groupBetDict)
                            {
                                num += pair8.Value;
                                list2.Add(pair8.Key);
                            }
                            foreach (string str8 in list2)
                            {
                                this.groupBetDict[str8] = 0;
                                this.UpdateChipsOnSeat(str8, 0);
                            }
                            this.balance += num;
                            this.inPlay -= num;
                            this.seatBetDict.Clear();
                            foreach (KeyValuePair<string, int> pair9 in this.previousBet)
                            {
                                int num5 = pair9.Value;
                                string str9 = pair9.Key;
                                this.UpdateChipsOnSeat(str9, num5);
                                this.seatBetDict[str9] = num5;
                                num2 += num5;
                            }
                            foreach (KeyValuePair<string, int> pair10 in this.previousGroupBet)
                            {
                                int num6 = pair10.Value;
                                string str10 = pair10.Key;
                                this.UpdateChipsOnSeat(str10, num6);
                                this.groupBetDict[str10] = num6;
                                num2 += num6;
                            }
                            this.balance -= num2;
                            this.inPlay += num2;
                            UIManager.Instance.UpdateBalance(this.balance);
                            UIManager.Instance.UpdateInPlayChips(this.inPlay.ToString());
                            break;

                        case UIManager.GameType.Game16C:
                        case UIManager.GameType.Game52C:
                            this.ValidateRebet();
                            foreach (KeyValuePair<string, int> pair11 in this.seatBetDict)
                            {
                                num += pair11.Value;
                                list.Add(pair11.Key);
                            }
                            foreach (string str11 in list)
                            {
                                this.seatBetDict[str11] = 0;
                                this.UpdateChipsOnSeat(str11, 0);
                            }
                            list2 = new List<string>();
                            foreach (KeyValuePair<string, int> pair12 in this.groupBetDict)
                            {
                                num += pair12.Value;
                                list2.Add(pair12.Key);
                            }
                            foreach (string str12 in list2)
                            {
                                this.groupBetDict[str12] = 0;
                                this.UpdateChipsOnSeat(str12, 0);
                            }
                            this.balance += num;
                            this.inPlay -= num;
                            this.seatBetDict.Clear();
                            foreach (KeyValuePair<string, int> pair13 in this.previousBet)
                            {
                                int num7 = pair13.Value;
                                string str13 = pair13.Key;
                                this.UpdateChipsOnSeat(str13, num7);
                                this.seatBetDict[str13] = num7;
                                num2 += num7;
                            }
                            foreach (KeyValuePair<string, int> pair14 in this.previousGroupBet)
                            {
                                int num8 = pair14.Value;
                                string str14 = pair14.Key;
                                this.UpdateChipsOnSeat(str14, num8);
                                this.groupBetDict[str14] = num8;
                                num2 += num8;
                            }
                            this.balance -= num2;
                            this.inPlay += num2;
                            UIManager.Instance.UpdateBalance(this.balance);
                            UIManager.Instance.UpdateInPlayChips(this.inPlay.ToString());
                            break;

                        case UIManager.GameType.RT1:
                            this.ValidateRebet();
                            // RT1 clears current stakes through SendClearRequest(false) instead of
                            // the local refund loops, so only the previous-bet total is charged
                            // below.
                            this.SendClearRequest(false);
                            foreach (KeyValuePair<string, int> pair15 in this.previousBet)
                            {
                                int num9 = pair15.Value;
                                string str15 = pair15.Key;
                                this.UpdateChipsOnSeat(str15, num9);
                                this.seatBetDict[str15] = num9;
                                num2 += num9;
                            }
                            foreach (KeyValuePair<string, int> pair16 in this.previousGroupBet)
                            {
                                int num10 = pair16.Value;
                                string str16 = pair16.Key;
                                this.UpdateChipsOnSeat(str16, num10);
                                this.groupBetDict[str16] = num10;
                                num2 += num10;
                            }
                            this.balance -= num2;
                            this.inPlay += num2;
                            UIManager.Instance.UpdateBalance(this.balance);
                            UIManager.Instance.UpdateInPlayChips(this.inPlay.ToString());
                            break;
                    }
                    // Reached only when no exception was thrown, so Repeat is disabled only after
                    // a completed rebet.
                    UIManager.Instance.EnablePlayButton(UIManager.ButtonType.REPEAT, false);
                }
                catch (Exception exception)
                {
                    onError(exception);
                }
            }
        }

        /// <summary>
        /// Stamps requesTime before sending so that HandleInstantiatePlayer can subtract the
        /// round-trip time from the server's remaining seconds.
        /// </summary>
        public void SendSpawnRequest()
        {
            this.requesTime = DateTime.Now;
            Debug.Log(this.requesTime + " : reques time");
            SFSObject obj2 = new SFSObject();
            obj2.PutUtfString("cmd", "spawnMe");
            SFSConnect.Instance.SendExtensionRequest("PRINTER_SPAWN_ME", obj2);
        }

        /// <summary>
        /// Throws NotEnoughCoinsException when the new chip alone exceeds balance. The stake
        /// already on the seat is not counted against balance. It then checks the seat's combined
        /// stake against a cap. For example, seat "07" holding 900 plus a bet of 200 makes 1100,
        /// which fails a doubleBetLimit of 1000. seat must not be null, because the dictionary
        /// lookup rejects a null key.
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
            switch (UIManager.Instance.gameType)
            {
                case UIManager.GameType.GameJJ1:
                    // JJ1, Game16C and Game52C cap each seat's combined stake at 10000. They
                    // return here, so the length-based limits below never apply to them.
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
                    // RT1 caps each seat's combined stake at 5000 and also skips the length-based
                    // limits.
                    if (amount > 0x1388)
                    {
                        throw new MaxLimitReachedException();
                    }
                    return;
            }
            // For the other types, the seat key's length selects the limit: 1 for single, 2 for
            // double, 3 for triple. Keys of any other length pass without a cap.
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
            int curChip = this.curChip * 5;
            if (curChip > this.balance)
            {
                throw new NotEnoughCoinsException();
            }
            List<string> list = new List<string>();
            list.Clear();
            for (int i = 0; i < 10; i++)
            {
                string item = null;
                if (name == "E")
                {
                    item = i.ToString();
                    if (i % 2 == 0) list.Add(item);
                }
                else
                {
                    item = i.ToString();
                    if (i % 2 != 0) list.Add(item);
                }
            }
            foreach (string str2 in list)
            {
                int chip = this.curChip;
                try
                {
                    this.ValidateSingleBet(chip, str2, false);
                }
                catch (Exception exception)
                {
                    Debug.Log(exception.ToString());
                    throw exception;
                }
            }
        }
        
        /// <summary>
        /// Checks a whole-line bet before it is placed. Each seat is validated with one current
        /// chip, and the first failure is logged and rethrown.
        /// </summary>
        public void ValidateMultiBet(int section, bool row, int tab, string name)
        {
            int curChip = this.curChip * 10;
            string seat = null;
            switch (UIManager.Instance.gameType)
            {
                case UIManager.GameType.GameJJ1:
                    if (!row)
                    {
                        // JJ1 columns cover four seats built as tab then index, e.g. tab 2 gives
                        // "20" to "23", and need four chips' worth of balance.
                        for (int i = 0; i < 4; i++)
                        {
                            curChip = this.curChip * 4;
                            if (curChip > this.balance)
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
                        // JJ1 rows cover three seats built as index then tab, e.g. tab 2 gives
                        // "02", "12" and "22", and need three chips' worth of balance.
                        for (int j = 0; j < 3; j++)
                        {
                            curChip = this.curChip * 3;
                            if (curChip > this.balance)
                            {
                                throw new NotEnoughCoinsException();
                            }
                            seat = j + string.Empty + tab;
                            try
                            {
                                this.ValidateSingleBet(this.curChip, seat, false);
                            }
                            catch (Exception exception2)
                            {
                                Debug.Log(exception2.ToString());
                                throw exception2;
                            }
                        }
                    }
                    return;

                case UIManager.GameType.Game16C:
                    if (!row)
                    {
                        // Game16C uses the same four-seat column and three-seat row layout as JJ1.
                        for (int k = 0; k < 4; k++)
                        {
                            curChip = this.curChip * 4;
                            if (curChip > this.balance)
                            {
                                throw new NotEnoughCoinsException();
                            }
                            seat = tab + string.Empty + k;
                            try
                            {
                                this.ValidateSingleBet(this.curChip, seat, false);
                            }
                            catch (Exception exception3)
                            {
                                Debug.Log(exception3.ToString());
                                throw exception3;
                            }
                        }
                    }
                    else
                    {
                        for (int m = 0; m < 3; m++)
                        {
                            curChip = this.curChip * 3;
                            if (curChip > this.balance)
                            {
                                throw new NotEnoughCoinsException();
                            }
                            seat = m + string.Empty + tab;
                            try
                            {
                                this.ValidateSingleBet(this.curChip, seat, false);
                            }
                            catch (Exception exception4)
                            {
                                Debug.Log(exception4.ToString());
                                throw exception4;
                            }
                        }
                    }
                    return;
            }
            // The other types cover ten seats, so ten chips' worth of balance is required. On this
            // path section must be 2 or 3, otherwise seat stays null and the lookup throws. name
            // must parse as an integer.
            if (curChip > this.balance)
            {
                throw new NotEnoughCoinsException();
            }
            for (int n = 0; n < 10; n++)
            {
                int chip = this.curChip;
                seat = null;
                if (row)
                {
                    if (section == 2)
                    {
                        // A row in section 2 is name as the tens digit, e.g. "3" gives "30" to
                        // "39". D2 keeps the leading zero for name "0".
                        seat = (n + (Convert.ToInt32(name) * 10)).ToString("D2");
                    }
                    else if (section == 3)
                    {
                        // Section 3 adds tab as the hundreds digit, e.g. tab 4 with row "3" gives
                        // "430" to "439".
                        int num5 = (tab == 0) ? 0 : (tab * 100);
                        seat = (num5 + (n + (Convert.ToInt32(name) * 10))).ToString("D3");
                    }
                }
                else if (section == 2)
                {
                    // A column in section 2 fixes the units digit, e.g. "3" gives "03", "13" and
                    // so on up to "93".
                    seat = ((n * 10) + Convert.ToInt32(name)).ToString("D2");
                }
                else if (section == 3)
                {
                    int num6 = (tab == 0) ? 0 : (tab * 100);
                    seat = (num6 + ((n * 10) + Convert.ToInt32(name))).ToString("D3");
                }
                try
                {
                    this.ValidateSingleBet(chip, seat, false);
                }
                catch (Exception exception5)
                {
                    Debug.Log(exception5.ToString());
                    throw exception5;
                }
            }
        }
        
        /// <summary>
        /// Checks that a random spread of randBetChip chips can start. It passes when at least the
        /// first chip fits within balance plus what is already staked in the section. section must
        /// be 1 to 6, otherwise sectionList stays null and the loop below throws. The chosen seats
        /// are not kept or returned.
        /// </summary>
        public void ValidateRandBet(int section, int randBetChip)
        {
            List<string> sectionList = null;
            List<string> randomBetArray = new List<string>();
            int num = 0;
            int num2 = 0;
            if (section == 1)
            {
                num = 0;
                num2 = this.section1Slots.Count;
                // The slot lists are copied so that removing picked seats below leaves the fields
                // untouched.
                sectionList = new List<string>(this.section1Slots);
            }
            else if (section == 2)
            {
                num = 0;
                num2 = this.section2Slots.Count;
                sectionList = new List<string>(this.section2Slots);
            }
            else if (section == 3)
            {
                // Section 3 takes only the current tab's 100 slots, e.g. tab 2 uses section3Slots
                // indexes 200 to 299.
                num = this.tripleBetTabIndex * 100;
                num2 = (this.tripleBetTabIndex + 1) * 100;
                sectionList = new List<string>();
                for (int i = num; i < num2; i++)
                {
                    sectionList.Add(this.section3Slots[i].ToString());
                }
            }
            else if (section == 4)
            {
                num = 0;
                num2 = this.section4Slots.Count;
                sectionList = new List<string>(this.section4Slots);
            }
            else if (section == 5)
            {
                num = 0;
                num2 = this.section5Slots.Count;
                sectionList = new List<string>(this.section5Slots);
            }
            else if (section == 6)
            {
                num = 0;
                num2 = this.section6Slots.Count;
                sectionList = new List<string>(this.section6Slots);
            }
            int num3 = 0;
            foreach (string str in sectionList)
            {
                if (this.seatBetDict.ContainsKey(str))
                {
                    num3 += this.seatBetDict[str];
                }
            }
            for (int j = 0; j < randBetChip; j++)
            {
                // Picks are distinct because each chosen seat is removed. randBetChip must not
                // exceed the section size: once the list is empty, Range(0, 0) returns 0 and
                // indexing throws.
                int index = UnityEngine.Random.Range(0, sectionList.Count);
                string item = sectionList[index];
                randomBetArray.Add(item);
                sectionList.Remove(item);
            }
            int num7 = 0;
            int num8 = 0;
            ISFSArray array = new SFSArray();
            foreach (string str3 in randomBetArray)
            {
                num7 += this.curChip;
                // The running cost is compared against balance plus stakes already in the section.
                // For example, with balance 30, 20 already staked and a chip of 10, five picks
                // cost 10 to 50 and all five fit within 50.
                if (num7 <= (this.balance + num3))
                {
                    num8++;
                }
            }
            if (num8 <= 0)
            {
                throw new NotEnoughCoinsException();
            }
        }
        
        /// <summary>
        /// Checks that doubling can proceed. Seat and then group stakes are added up in order, and
        /// each key counts while the running total is within balance. It throws only when none fit:
        /// when there are no bets at all, or when the first stake alone exceeds balance. For
        /// example, with balance 100 and stakes 60 and 50, the first fits and the check passes.
        /// </summary>
        public void ValidateDoubleBet()
        {
            int num = 0;
            List<string> list = new List<string>();
            foreach (KeyValuePair<string, int> pair in this.seatBetDict)
            {
                num += pair.Value;
                if (num <= this.balance)
                {
                    list.Add(pair.Key);
                }
            }
            foreach (KeyValuePair<string, int> pair2 in this.groupBetDict)
            {
                num += pair2.Value;
                if (num <= this.balance)
                {
                    list.Add(pair2.Key);
                }
            }
            if (list.Count <= 0)
            {
                throw new NotEnoughCoinsException();
            }
        }
    }
}
