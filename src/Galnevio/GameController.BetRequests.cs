/*
 * Handles the player's betting on the table. It validates and places single, group and multi-seat
 * bets locally, keeps balance and inPlay in step with the amounts held in seatBetDict and
 * groupBetDict, and refreshes the balance, in-play and chip displays after each change.
 * SendAllBetRequest turns those dictionaries into one SmartFoxServer "PRINTER_BET" extension
 * request whose layout depends on UIManager.Instance.gameType. It also copies them into
 * previousBet and previousGroupBet for ValidateRebet. UIUpdate applies a server-reported seat bet
 * and balance, SendClearRequest resets the table, and Disconnect shuts the connection down; the
 * placing and clearing methods act only while playstatus is true.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Sfs2X;
using Sfs2X.Logging;
using Sfs2X.Core;
using Sfs2X.Requests;
using Sfs2X.Entities.Data;
using System.Linq;
namespace Galnevio
{
    public partial class GameController : MonoBehaviour
    {

        /// <summary>
        /// Checks whether the bets saved by the last SendAllBetRequest can be placed again. It sums
        /// every amount in previousBet and previousGroupBet and throws NotEnoughCoinsException when
        /// that total exceeds balance; otherwise it returns without changing anything. For example,
        /// previousBet {"05": 20, "12": 30} plus previousGroupBet {"G1": 50} gives 100, so a
        /// balance of 80 throws while a balance of exactly 100 passes. The method does not place
        /// the bets itself, and callers must catch the exception.
        /// </summary>
        public void ValidateRebet()
        {
            int clearBal = 0;

            foreach (KeyValuePair<string, int> _item in seatBetDict)
            {

                clearBal += _item.Value;
            }

            int newBal = 0;


            // newBal totals the saved bets; with both snapshots empty it stays 0, so the check
            // passes for any non-negative balance.
            foreach (KeyValuePair<string, int> _item in previousBet)
            {
                newBal += _item.Value;
            }
            foreach (KeyValuePair<string, int> _item in groupBetDict)
            {

                clearBal += _item.Value;
            }

            foreach (KeyValuePair<string, int> _item in previousGroupBet)
            {
                newBal += _item.Value;
            }

            // The comparison uses the current balance, which already has this round's placed bets
            // taken out of it by the placing methods.
            if (newBal > balance)
                throw new NotEnoughCoinsException();


        }

        /// <summary>
        /// Places the current chip as a bet on a seat
        /// </summary>
        /// <param name="seat">Seat to place bet on</param>
        /// <param name="onError">Callback to call if request fails</param>

        public void SendBetRequest(string seat, Action<Exception> onError)
        {
            // When playstatus is false the call does nothing: no state changes and onError is not
            // called.
            if (playstatus)
            {
                try
                {
                    // The chip value is read once, so validation, the balance change and the seat
                    // total all use the same amount.
                    int currentBet = curChip;
                    // Validation comes before any change, so when ValidateSingleBet throws,
                    // balance, inPlay and seatBetDict keep their values and the exception goes to
                    // onError. SendGroupBetRequest passes true for the last argument instead of
                    // false.
                    ValidateSingleBet(currentBet, seat, false);
                    inPlay += currentBet;
                    balance -= currentBet;

                    UIManager.Instance.UpdateBalance(balance);
                    UIManager.Instance.UpdateInPlayChips(inPlay.ToString());


                    // The seat total accumulates. A seat holding 20 with curChip 10 becomes 30,
                    // while balance drops by 10 and inPlay rises by 10. A seat not yet in the
                    // dictionary starts from 0.
                    int valueToAdd = 0;
                    if (seatBetDict.ContainsKey(seat))
                        valueToAdd = seatBetDict[seat];
                    valueToAdd = valueToAdd + currentBet;
                    seatBetDict[seat] = valueToAdd;
                    UpdateChipsOnSeat(seat, valueToAdd);
                }
                catch (Exception e)
                {
                    // Any exception from validation or the UI calls is logged and handed to
                    // onError; it is not rethrown.
                    Debug.Log(e.ToString());
                    onError(e);
                }
            }

        }
        /// <summary>
        /// Overload that sets a seat to an exact amount instead of adding the current chip. Any
        /// amount already on the seat is first returned to balance and taken out of inPlay, and
        /// then the new amount is charged, so the net effect is the difference. A seat at 30 set to
        /// 50 costs 20 more, and the same seat set to 10 gives 20 back.
        /// </summary>
        public void SendBetRequest(string seat, int currentBet, Action<Exception> onError)
        {
            if (playstatus)
            {
                try
                {
                    // Validation runs against the full new amount, before the old amount is
                    // refunded.
                    ValidateSingleBet(currentBet, seat, false);
                    if (seatBetDict.ContainsKey(seat))
                    {
                        inPlay -= seatBetDict[seat];
                        balance += seatBetDict[seat];
                    }
                    inPlay += currentBet;
                    balance -= currentBet;

                    UIManager.Instance.UpdateBalance(balance);
                    UIManager.Instance.UpdateInPlayChips(inPlay.ToString());


                    // The amount is overwritten rather than added, which matches the refund above.
                    // Passing 0 leaves the seat key present with a value of 0.
                    seatBetDict[seat] = currentBet;

                    UpdateChipsOnSeat(seat, currentBet);
                }
                catch (Exception e)
                {
                    Debug.Log(e.ToString());
                    onError(e);
                }
            }

        }

        /// <summary>
        /// Places the current chip on a group bet. The button sound plays on every call, even when
        /// playstatus is false and nothing else happens. The amount accumulates in groupBetDict
        /// under the seat key, while the chip display is updated on the object named GroupName, so
        /// the two names can differ. SendAllBetRequest later looks up each groupBetDict key with
        /// GameObject.Find, so seat must name a scene object that carries the group button
        /// component for the current game type.
        /// </summary>
        public void SendGroupBetRequest(string seat, string GroupName, Action<Exception> onError)
        {
            AudioManager.Instance.PlayMusic(AudioManager.Music.BUTTON_RT);
            if (playstatus)
            {
                try
                {
                    int currentBet = curChip;
                    // The true flag is the only difference from the seat-bet call to
                    // ValidateSingleBet, which passes false.
                    ValidateSingleBet(curChip, seat, true);
                    inPlay += currentBet;
                    balance -= currentBet;

                    UIManager.Instance.UpdateBalance(balance);
                    UIManager.Instance.UpdateInPlayChips(inPlay.ToString());


                    // Same accumulation as for seats: an existing group total of 40 plus curChip
                    // 10 becomes 50.
                    int valueToAdd = 0;
                    if (groupBetDict.ContainsKey(seat))
                        valueToAdd = groupBetDict[seat];


                    valueToAdd = valueToAdd + currentBet;
                    groupBetDict[seat] = valueToAdd;
                    UpdateChipsOnSeat(GroupName, valueToAdd);
                }
                catch (Exception e)
                {
                    Debug.Log(e.ToString());
                    onError(e);
                }
            }

        }

        /// <summary>
        /// Places curChip on a set of seats in one action, chosen by game type. TC1 and
        /// DOUBLE_CHANCE fill ten seats along a row or column of a two- or three-digit grid.
        /// GameS2W fills the five even or five odd single digits, and GameJJ1 and Game16C fill
        /// every button connected to the group object called name. Each seat's total in seatBetDict
        /// grows by curChip, and balance and inPlay move once after the loop by the summed amount;
        /// game types with no case do nothing.
        /// </summary>
        public void SendBetArrayRequest(int section, bool row, int tab, string name, Action<Exception> onError)
        {

            if (playstatus)
            {
                try
                {
                    int _currentBet = 0;
                    ISFSArray betArray = new SFSArray();

                    int currentBet = curChip;
                    string _seats = null;
                    switch (UIManager.Instance.gameType)
                    {
                        case UIManager.GameType.TC1:
                            // ValidateMultiBet runs before any seat is touched, so a rejected bet
                            // leaves all state unchanged.
                            ValidateMultiBet(section, row, tab, name);
                            for (int i = 0; i < 10; i++)
                            {
                                _seats = null;
                                // With row true, name is the tens digit and i the units digit, so
                                // section 2 with name "3" gives "30" through "39". With row false
                                // the roles swap, so name "3" gives "03", "13" and so on up to
                                // "93". ToString("D2") keeps the leading zero.
                                if (row)
                                {
                                    if (section == 2)
                                    {
                                        _seats = (((i + (Convert.ToInt32(name)) * 10))).ToString("D2");
                                    }
                                    else if (section == 3)
                                    {
                                        // Section 3 adds the tab as the hundreds digit. Tab 2, row
                                        // true and name "4" give "240" through "249". Tab 0 gives
                                        // "040" through "049" because of the D3 padding.
                                        int _addTab = tab == 0 ? 0 : tab * 100;
                                        _seats = (((_addTab) + ((i + (Convert.ToInt32(name)) * 10)))).ToString("D3");
                                    }
                                }
                                else
                                {
                                    if (section == 2)
                                    {
                                        _seats = (((i * 10) + Convert.ToInt32(name))).ToString("D2");
                                    }
                                    else if (section == 3)
                                    {
                                        int _addTab = tab == 0 ? 0 : tab * 100;
                                        _seats = (_addTab + (((i * 10) + Convert.ToInt32(name)))).ToString("D3");
                                    }
                                }

                                // Each seat adds curChip to whatever it already holds, while
                                // _currentBet counts only the new chips. A full row or column adds
                                // ten times curChip, so balance is charged only for this action.
                                currentBet = curChip;
                                if (seatBetDict.ContainsKey(_seats)) currentBet += seatBetDict[_seats];
                                UpdateChipsOnSeat(_seats, currentBet);
                                seatBetDict[_seats] = currentBet;
                                _currentBet += curChip;
                            }
                            // Balance and inPlay are adjusted once for all ten seats, after the
                            // loop.
                            balance -= _currentBet;
                            inPlay += _currentBet;

                            UIManager.Instance.UpdateBalance(balance);
                            UIManager.Instance.UpdateInPlayChips(inPlay.ToString());
                            GroupBtnScript.RefreshInfoUI();
                            break;
                        case UIManager.GameType.GameS2W:
                            ValidateOEBet(section, row, tab, name);
                            for (int i = 0; i < 10; i++)
                            {
                                _seats = null;
                                // name "E" selects i = 0, 2, 4, 6 and 8; any other value selects
                                // 1, 3, 5, 7 and 9. Seat keys here are single digits with no
                                // padding, and the total charged is five times curChip.
                                if (name == "E")
                                {
                                    if (i % 2 == 0)
                                    {
                                        _seats = "" + (i);
                                        currentBet = curChip;
                                        if (seatBetDict.ContainsKey(_seats)) currentBet += seatBetDict[_seats];
                                        UpdateChipsOnSeat(_seats, currentBet);
                                        seatBetDict[_seats] = currentBet;
                                        _currentBet += curChip;
                                    }
                                } else {
                                    if (i % 2 != 0)
                                    {
                                        _seats = "" + (i);
                                        currentBet = curChip;
                                        if (seatBetDict.ContainsKey(_seats)) currentBet += seatBetDict[_seats];
                                        UpdateChipsOnSeat(_seats, currentBet);
                                        seatBetDict[_seats] = currentBet;
                                        _currentBet += curChip;
                                    }
                                }
                            }
                            balance -= _currentBet;
                            inPlay += _currentBet;

                            UIManager.Instance.UpdateBalance(balance);
                            UIManager.Instance.UpdateInPlayChips(inPlay.ToString());
                            GroupBtnScript.RefreshInfoUI();
                            break;
                        // Uses the same ten-seat row and column mapping as TC1.
                        case UIManager.GameType.DOUBLE_CHANCE:
                            ValidateMultiBet(section, row, tab, name);
                            for (int i = 0; i < 10; i++)
                            {
                                _seats = null;
                                if (row)
                                {
                                    if (section == 2)
                                    {
                                        _seats = (((i + (Convert.ToInt32(name)) * 10))).ToString("D2");
                                    }
                                    else if (section == 3)
                                    {
                                        int _addTab = tab == 0 ? 0 : tab * 100;
                                        _seats = (((_addTab) + ((i + (Convert.ToInt32(name)) * 10)))).ToString("D3");
                                    }
                                }
                                else
                                {
                                    if (section == 2)
                                    {
                                        _seats = (((i * 10) + Convert.ToInt32(name))).ToString("D2");
                                    }
                                    else if (section == 3)
                                    {
                                        int _addTab = tab == 0 ? 0 : tab * 100;
                                        _seats = (_addTab + (((i * 10) + Convert.ToInt32(name)))).ToString("D3");
                                    }
                                }

                                currentBet = curChip;
                                if (seatBetDict.ContainsKey(_seats)) currentBet += seatBetDict[_seats];
                                UpdateChipsOnSeat(_seats, currentBet);
                                seatBetDict[_seats] = currentBet;
                                _currentBet += curChip;
                            }
                            balance -= _currentBet;
                            inPlay += _currentBet;

                            UIManager.Instance.UpdateBalance(balance);
                            UIManager.Instance.UpdateInPlayChips(inPlay.ToString());
                            GroupBtnScript.RefreshInfoUI();
                            break;
                        case UIManager.GameType.GameJJ1:
                            // name must be the name of a scene object with a GroupButtonJJ whose
                            // ConnectButtons list the seat objects that receive the chip. The
                            // group keeps a bet count and a history of chip values. Each connected
                            // ButtonJJ records the group name in parentName and stores row in
                            // lastbetGroup.
                            ValidateMultiBet(section, row, tab, name);

                            _seats = null;
                            // GameObject.Find returns null for a missing or inactive object;
                            // GetComponent on that null then throws, and the catch reports the
                            // exception to onError.
                            GroupButtonJJ _groupButton = GameObject.Find(name).GetComponent<GroupButtonJJ>();

                            _groupButton.GroupbetCount += 1;
                            _groupButton.chipValueHistory.Add(curChip);

                            foreach (var group in _groupButton.ConnectButtons)
                            {
                                ButtonJJ _button = GameObject.Find(group).GetComponent<ButtonJJ>();

                                _button.groupBetCount += 1;
                                _button.parentName.Add(name);

                                // lastbetGroup picks which digit of the button's name indexes the
                                // parent's childBetValue: the first character when row is true,
                                // the second when it is false. A button named "34" increments
                                // childBetValue[3] for a row bet and childBetValue[4] otherwise.
                                // Button names must start with two digits for int.Parse to
                                // succeed.
                                _button.lastbetGroup = row;
                                if (_button.lastbetGroup)
                                {
                                    // The last entry of parentName is the group just added above,
                                    // so this updates the same GroupButtonJJ as _groupButton,
                                    // found again by name.
                                    GameObject.Find(_button.parentName[_button.parentName.Count - 1]).GetComponent<GroupButtonJJ>().childBetValue[int.Parse(_button.name.Substring(0, 1))] += 1;

                                }
                                else
                                {
                                    GameObject.Find(_button.parentName[_button.parentName.Count - 1]).GetComponent<GroupButtonJJ>().childBetValue[int.Parse(_button.name.Substring(1, 1))] += 1;
                                }
                                // Seat totals are keyed by the connected button's name, so these
                                // amounts share seatBetDict entries with single bets on the same
                                // button.
                                currentBet = curChip;
                                if (seatBetDict.ContainsKey(group)) currentBet += seatBetDict[group];
                                UpdateChipsOnSeat(group, currentBet);
                                seatBetDict[group] = currentBet;
                                _currentBet += curChip;
                            }
                            balance -= _currentBet;
                            inPlay += _currentBet;

                            UIManager.Instance.UpdateBalance(balance);
                            UIManager.Instance.UpdateInPlayChips(inPlay.ToString());
                            // The joker game recomputes its group totals after the seats change.
                            UIManager.Instance.game.GetComponent<GameJoker>().UpdateTotalBalanceGroup();

                            break;
                        // Game16C follows the GameJJ1 steps, reuses the _groupButton variable, and
                        // refreshes through GameJoker16C instead.
                        case UIManager.GameType.Game16C:
                            ValidateMultiBet(section, row, tab, name);

                            _seats = null;
                            _groupButton = GameObject.Find(name).GetComponent<GroupButtonJJ>();

                            _groupButton.GroupbetCount += 1;
                            _groupButton.chipValueHistory.Add(curChip);

                            foreach (var group in _groupButton.ConnectButtons)
                            {
                                ButtonJJ _button = GameObject.Find(group).GetComponent<ButtonJJ>();

                                _button.groupBetCount += 1;
                                _button.parentName.Add(name);

                                _button.lastbetGroup = row;
                                if (_button.lastbetGroup)
                                {
                                    GameObject.Find(_button.parentName[_button.parentName.Count - 1]).GetComponent<GroupButtonJJ>().childBetValue[int.Parse(_button.name.Substring(0, 1))] += 1;

                                }
                                else
                                {
                                    GameObject.Find(_button.parentName[_button.parentName.Count - 1]).GetComponent<GroupButtonJJ>().childBetValue[int.Parse(_button.name.Substring(1, 1))] += 1;
                                }
                                currentBet = curChip;
                                if (seatBetDict.ContainsKey(group)) currentBet += seatBetDict[group];
                                UpdateChipsOnSeat(group, currentBet);
                                seatBetDict[group] = currentBet;
                                _currentBet += curChip;
                            }
                            balance -= _currentBet;
                            inPlay += _currentBet;

                            UIManager.Instance.UpdateBalance(balance);
                            UIManager.Instance.UpdateInPlayChips(inPlay.ToString());
                            UIManager.Instance.game.GetComponent<GameJoker16C>().UpdateTotalBalanceGroup();

                            break;
                        case UIManager.GameType.Game52C:
                            // Game52C only validates and refreshes the displays here. No seats are
                            // touched, so _currentBet is still 0 and balance and inPlay keep their
                            // values.
                            ValidateMultiBet(section, row, tab, name);

                            _seats = null;
                            balance -= _currentBet;
                            inPlay += _currentBet;

                            UIManager.Instance.UpdateBalance(balance);
                            UIManager.Instance.UpdateInPlayChips(inPlay.ToString());
                            break;
                    }

                }
                catch (Exception e)
                {
                    // Any failure, including a FormatException from Convert.ToInt32 on a
                    // non-numeric name, is logged and passed to onError.
                    Debug.Log(e.ToString());
                    onError(e);
                }
            }

        }

        /// <summary>
        /// Sends all bets on the table to the server as one "PRINTER_BET" extension request with
        /// cmd "bet" and a "bets" array. Before the request is built, the seat and group
        /// dictionaries are copied into previousBet and previousGroupBet, which ValidateRebet later
        /// checks against balance. The default layout sends plain seat and bet pairs. GameJJ1,
        /// Game16C, Game52C and RT1 wrap each bet in a group object with a group_id, a seats array
        /// and a bet. The dictionaries themselves are not cleared here.
        /// </summary>
        public void SendAllBetRequest()
        {

            // Clearing first means Add cannot hit a duplicate key, since each source dictionary
            // already has unique keys.
            previousBet.Clear();
            previousGroupBet.Clear();
            foreach (var item in seatBetDict)
            {
                previousBet.Add(item.Key, item.Value);
            }
            foreach (var item in groupBetDict)
            {
                previousGroupBet.Add(item.Key, item.Value);
            }

            // filterArray is shared by whichever case runs and becomes the "bets" value of the
            // request.
            ISFSArray filterArray = new SFSArray();
            Debug.Log(groupBetDict.Count + " g s " + seatBetDict.Count);
            Debug.Log(previousGroupBet.Count + " g s " + previousBet.Count);
            switch (UIManager.Instance.gameType)
            {
                // The default case covers every game type without its own case, such as TC1,
                // GameS2W and DOUBLE_CHANCE. Each entry is a seat and bet pair, for example seat
                // "07" with bet 30. The request goes out even when seatBetDict is empty, and group
                // bets are not included.
                default:
                    foreach (KeyValuePair<string, int> item in seatBetDict)
                    {
                        ISFSObject bet_array = new SFSObject();
                        bet_array.PutText("seat", item.Key);
                        bet_array.PutInt("bet", item.Value);
                        filterArray.AddSFSObject(bet_array);
                    }
                    ISFSObject _object = new SFSObject();
                    _object.PutSFSArray("bets", filterArray);
                    _object.PutUtfString("cmd", "bet");
                    SFSConnect.Instance.SendExtensionRequest("PRINTER_BET", _object);
                    break;
                // Every single seat bet becomes its own group object with group_id "GRP1" and a
                // one-entry seats array, so the server receives one shape for all bets.
                case UIManager.GameType.GameJJ1:
                    foreach (KeyValuePair<string, int> item in seatBetDict)
                    {
                        ISFSObject bet_array = new SFSObject();
                        ISFSObject _group_object = new SFSObject();
                        ISFSArray _seat_array = new SFSArray();

                        _group_object.PutText("group_id", "GRP1");
                        bet_array.PutText("seat", item.Key);
                        _seat_array.AddSFSObject(bet_array);
                        _group_object.PutSFSArray("seats", _seat_array);
                        _group_object.PutInt("bet", item.Value);
                        filterArray.AddSFSObject(_group_object);

                    }

                    // Each group bet is sent with the seat names of its connected buttons and
                    // group_id "GRP" plus their count, so a group with four connected buttons
                    // gives "GRP4". Each groupBetDict key must name a scene object with a
                    // GroupButtonJJ.
                    if (groupBetDict.Count > 0)
                    {
                        foreach (KeyValuePair<string, int> _item in groupBetDict)
                        {
                            GroupButtonJJ _groupButton = GameObject.Find(_item.Key).GetComponent<GroupButtonJJ>();
                            ISFSObject _group_object = new SFSObject();
                            ISFSArray _seat_array = new SFSArray();

                            _group_object.PutText("group_id", "GRP" + _groupButton.ConnectButtons.Length);
                            foreach (var group in _groupButton.ConnectButtons)
                            {

                                ISFSObject bet_array = new SFSObject();
                                bet_array.PutText("seat", group);

                                _seat_array.AddSFSObject(bet_array);
                            }

                            _group_object.PutSFSArray("seats", _seat_array);
                            _group_object.PutInt("bet", _item.Value);
                            filterArray.AddSFSObject(_group_object);
                        }
                    }

                    _object = new SFSObject();
                    _object.PutSFSArray("bets", filterArray);
                    _object.PutUtfString("cmd", "bet");
                    SFSConnect.Instance.SendExtensionRequest("PRINTER_BET", _object);
                    break;
                // Same as GameJJ1 with the "SC_GRP" prefix, so single seats use "SC_GRP1" and a
                // six-button group gives "SC_GRP6".
                case UIManager.GameType.Game16C:
                    foreach (KeyValuePair<string, int> item in seatBetDict)
                    {
                        ISFSObject bet_array = new SFSObject();
                        ISFSObject _group_object = new SFSObject();
                        ISFSArray _seat_array = new SFSArray();

                        _group_object.PutText("group_id", "SC_GRP1");
                        bet_array.PutText("seat", item.Key);
                        _seat_array.AddSFSObject(bet_array);
                        _group_object.PutSFSArray("seats", _seat_array);
                        _group_object.PutInt("bet", item.Value);
                        filterArray.AddSFSObject(_group_object);

                    }

                    if (groupBetDict.Count > 0)
                    {
                        foreach (KeyValuePair<string, int> _item in groupBetDict)
                        {
                            GroupButtonJJ _groupButton = GameObject.Find(_item.Key).GetComponent<GroupButtonJJ>();
                            ISFSObject _group_object = new SFSObject();
                            ISFSArray _seat_array = new SFSArray();

                            _group_object.PutText("group_id", "SC_GRP" + _groupButton.ConnectButtons.Length);
                            foreach (var group in _groupButton.ConnectButtons)
                            {

                                ISFSObject bet_array = new SFSObject();
                                bet_array.PutText("seat", group);

                                _seat_array.AddSFSObject(bet_array);
                            }

                            _group_object.PutSFSArray("seats", _seat_array);
                            _group_object.PutInt("bet", _item.Value);
                            filterArray.AddSFSObject(_group_object);
                        }
                    }

                    _object = new SFSObject();
                    _object.PutSFSArray("bets", filterArray);
                    _object.PutUtfString("cmd", "bet");
                    SFSConnect.Instance.SendExtensionRequest("PRINTER_BET", _object);
                    break;
                // Same again with the "FC_GRP" prefix; group keys are still resolved through
                // GroupButtonJJ.
                case UIManager.GameType.Game52C:
                    foreach (KeyValuePair<string, int> item in seatBetDict)
                    {
                        ISFSObject bet_array = new SFSObject();
                        ISFSObject _group_object = new SFSObject();
                        ISFSArray _seat_array = new SFSArray();

                        _group_object.PutText("group_id", "FC_GRP1");
                        bet_array.PutText("seat", item.Key);
                        _seat_array.AddSFSObject(bet_array);
                        _group_object.PutSFSArray("seats", _seat_array);
                        _group_object.PutInt("bet", item.Value);
                        filterArray.AddSFSObject(_group_object);

                    }

                    if (groupBetDict.Count > 0)
                    {
                        foreach (KeyValuePair<string, int> _item in groupBetDict)
                        {
                            GroupButtonJJ _groupButton = GameObject.Find(_item.Key).GetComponent<GroupButtonJJ>();
                            ISFSObject _group_object = new SFSObject();
                            ISFSArray _seat_array = new SFSArray();

                            _group_object.PutText("group_id", "FC_GRP" + _groupButton.ConnectButtons.Length);
                            foreach (var group in _groupButton.ConnectButtons)
                            {

                                ISFSObject bet_array = new SFSObject();
                                bet_array.PutText("seat", group);

                                _seat_array.AddSFSObject(bet_array);
                            }

                            _group_object.PutSFSArray("seats", _seat_array);
                            _group_object.PutInt("bet", _item.Value);
                            filterArray.AddSFSObject(_group_object);
                        }
                    }

                    _object = new SFSObject();
                    _object.PutSFSArray("bets", filterArray);
                    _object.PutUtfString("cmd", "bet");
                    SFSConnect.Instance.SendExtensionRequest("PRINTER_BET", _object);
                    break;
                // RT1 sends only when at least one seat or group bet exists, and logs "No Bets
                // Found" otherwise. Single seats use "R_GRP1". Group bets are resolved through
                // ButtonConnecter, whose connected-button count and _groupBetTypes choose the
                // group_id.
                case UIManager.GameType.RT1:
                    if (groupBetDict.Count > 0 || seatBetDict.Count > 0)
                    {
                        foreach (KeyValuePair<string, int> item in seatBetDict)
                        {
                            ISFSObject bet_array = new SFSObject();
                            ISFSObject _group_object = new SFSObject();
                            ISFSArray _seat_array = new SFSArray();
                            _group_object.PutText("group_id", "R_GRP1");
                            bet_array.PutText("seat", item.Key);
                            _seat_array.AddSFSObject(bet_array);
                            _group_object.PutSFSArray("seats", _seat_array);
                            _group_object.PutInt("bet", item.Value);
                            filterArray.AddSFSObject(_group_object);

                        }

                        if (groupBetDict.Count > 0)
                        {
                            foreach (KeyValuePair<string, int> _item in groupBetDict)
                            {
                                ButtonConnecter _groupButton = GameObject.Find(_item.Key).GetComponent<ButtonConnecter>();
                                ISFSObject _group_object = new SFSObject();
                                ISFSArray _seat_array = new SFSArray();

                                // With twelve connected buttons, C1 to C3 map to "R_GRPC12" and R1
                                // to R3 map to "R_GRPR12". A twelve-button group of any other type
                                // gets no group_id, but it is still added with its seats and bet.
                                if (_groupButton.ConnectButtons.Length == 12)
                                {
                                    if (_groupButton._groupBetTypes == ButtonConnecter.GroupBetType.C1 || _groupButton._groupBetTypes == ButtonConnecter.GroupBetType.C2 || _groupButton._groupBetTypes == ButtonConnecter.GroupBetType.C3)
                                        _group_object.PutText("group_id", "R_GRPC12");
                                    else if (_groupButton._groupBetTypes == ButtonConnecter.GroupBetType.R1 || _groupButton._groupBetTypes == ButtonConnecter.GroupBetType.R2 || _groupButton._groupBetTypes == ButtonConnecter.GroupBetType.R3)
                                        _group_object.PutText("group_id", "R_GRPR12");
                                }
                                else if (_groupButton.ConnectButtons.Length == 18)
                                {
                                    // With eighteen connected buttons, FH, SH, RED, BLACK, ODD and
                                    // EVEN each map to their own id. Any other type with eighteen
                                    // buttons also gets no group_id.
                                    if (_groupButton._groupBetTypes == ButtonConnecter.GroupBetType.FH)
                                        _group_object.PutText("group_id", "R_GRP1-18");
                                    else if (_groupButton._groupBetTypes == ButtonConnecter.GroupBetType.SH)
                                        _group_object.PutText("group_id", "R_GRP19-36");
                                    else if (_groupButton._groupBetTypes == ButtonConnecter.GroupBetType.RED)
                                        _group_object.PutText("group_id", "R_GRPR");
                                    else if (_groupButton._groupBetTypes == ButtonConnecter.GroupBetType.BLACK)
                                        _group_object.PutText("group_id", "R_GRPB");
                                    else if (_groupButton._groupBetTypes == ButtonConnecter.GroupBetType.ODD)
                                        _group_object.PutText("group_id", "R_GRPO");
                                    else if (_groupButton._groupBetTypes == ButtonConnecter.GroupBetType.EVEN)
                                        _group_object.PutText("group_id", "R_GRPE");
                                }
                                else
                                {
                                    // Any other count uses the count itself, so six connected
                                    // buttons give "R_GRP6".
                                    _group_object.PutText("group_id", "R_GRP" + _groupButton.ConnectButtons.Length);
                                }

                                // The seats array lists each connected button's name in
                                // ConnectButtons order.
                                foreach (var group in _groupButton.ConnectButtons)
                                {

                                    ISFSObject bet_array = new SFSObject();
                                    bet_array.PutText("seat", group);

                                    _seat_array.AddSFSObject(bet_array);
                                }

                                _group_object.PutSFSArray("seats", _seat_array);
                                _group_object.PutInt("bet", _item.Value);
                                filterArray.AddSFSObject(_group_object);
                            }
                        }

                        _object = new SFSObject();
                        _object.PutSFSArray("bets", filterArray);
                        _object.PutUtfString("cmd", "bet");
                        SFSConnect.Instance.SendExtensionRequest("PRINTER_BET", _object);
                        Debug.Log("bet sent");
                    }
                    else
                    {
                        Debug.Log("No Bets Found");
                    }
                    break;
            }
        }

        /// <summary>
        /// Replaces the previous random bets with the seats in betArray, after first undoing the
        /// seats in prevBetSeatList and their total prevRandBets. Each betArray entry is checked
        /// against the limit for its seat's length. Accepted entries set the seat to that bet, and
        /// only their sum is charged to balance and added to inPlay. If any entry was over its
        /// limit, the game shows the max-limit message and the UI blinks.
        /// </summary>
        public void SendRandomBetRequest(int section, ISFSArray betArray, int tripleBetTabIndex, int prevRandBets, List<string> prevBetSeatList, int reqChips, int prevBet)
        {
            if (playstatus)
            {
                // Previous random seats are cleared and refunded only when betArray has entries.
                if (betArray.Count > 0)
                {
                    foreach (var item in prevBetSeatList)
                    {
                        seatBetDict.Remove(item);
                        UpdateChipsOnSeat(item, 0);
                    }
                    // Balance and inPlay are restored by the prevRandBets figure passed in, not by
                    // summing the removed seats, so the caller has to pass the total that matches
                    // prevBetSeatList.
                    balance += prevRandBets;
                    inPlay -= prevRandBets;
                }

                ISFSObject _object = new SFSObject();
                _object.PutSFSArray("bets", betArray);
                _object.PutInt("section", section);
                _object.PutInt("tab_index", tripleBetTabIndex);
                _object.PutUtfString("cmd", "randomBet");

                int total_bet = 0;
                bool _limitmaxed = false;

                if (betArray != null && betArray.Count > 0)
                {
                    // The foreach casts each element to SFSObject, and each element must hold an
                    // int "bet" and a text "seat".
                    foreach (SFSObject item in betArray)
                    {

                        bool _iten_limit = false;
                        int _bet = item.GetInt("bet");
                        string _seat = item.GetText("seat");

                        // Seat length selects the limit: one character uses singleBetLimit, two
                        // use doubleBetLimit and three use tripleBetLimit. Seats of other lengths
                        // have no limit applied. A bet equal to the limit is accepted; only a
                        // larger one is rejected.
                        switch (_seat.Length)
                        {
                            case 1:
                                if (_bet > singleBetLimit) _iten_limit = true;
                                break;
                            case 2:
                                if (_bet > doubleBetLimit) _iten_limit = true;
                                break;
                            case 3:
                                if (_bet > tripleBetLimit) _iten_limit = true;
                                break;
                        }

                        // Accepted bets overwrite the seat rather than add to it. A rejected entry
                        // is skipped entirely: with doubleBetLimit 500, seat "45" with bet 600
                        // leaves seat 45 unchanged, is not charged, and sets _limitmaxed.
                        if (!_iten_limit)
                        {
                            seatBetDict[_seat] = _bet;
                            UpdateChipsOnSeat(_seat, _bet);
                            total_bet += _bet;
                        }
                        else
                        {
                            _limitmaxed = _iten_limit;
                        }

                    }

                }

                // Balance is charged only for accepted entries, so bets of 100 and 200 plus a
                // rejected 600 charge 300.
                balance -= total_bet;
                inPlay += total_bet;
                UIManager.Instance.UpdateBalance(balance);
                UIManager.Instance.UpdateInPlayChips(inPlay.ToString());

                GameObject _auto_refill_game = UIManager.Instance.game;
                // The warning needs both a current game object and at least one rejected entry,
                // and it is shown through that object's Game component.
                if (_auto_refill_game != null && _limitmaxed)
                {
                    _auto_refill_game.GetComponent<Game>().UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
                    UIManager.Instance.Blink();
                }
            }
        }

        /// <summary>
        /// Applies a server update for one seat. The bet on seatno is written into seatBetDict,
        /// balance is replaced by the server's figure, and the in-play display shows the server's
        /// inplay value, while the inPlay field itself is not set here. The seat's chips are then
        /// redrawn through its UISetup with valueUpdates(_bet, false).
        /// </summary>
        public void UIUpdate(ISFSObject dt)
        {

            int _bet = dt.GetInt("bet");
            int _section = dt.GetInt("section");
            string _seat = dt.GetText("seatno");
            // The server balance overwrites the local one, replacing whatever the local arithmetic
            // had produced since the last update.
            balance = dt.GetInt("balance");

            UIManager.Instance.UpdateBalance(balance);
            UIManager.Instance.UpdateInPlayChips(dt.GetInt("inplay").ToString());
            seatBetDict[_seat] = _bet;
            int len = _seat.Length;
            // Three-digit seats sit on tabbed panels, and the first digit picks the tab. Seat
            // "357" is looked up as "InnerFrame/357" under tab 3 of the RightPanel's
            // tripleNumberPanelSwitch. This path returns early.
            if (len == 3)
            {
                string _addTab = Convert.ToString(Math.Floor(Convert.ToInt32(_seat) / 100f) * 100);
                int _seatTab = Convert.ToInt32(_seat.Substring(0, 1));
                tripleNumberPanelSwitch tnps = GameObject.Find("RightPanel").GetComponent<tripleNumberPanelSwitch>();
                GameObject tb = tnps.GetTabById(_seatTab);
                UISetup u = tb.transform.Find("InnerFrame/" + _seat).GetComponent<UISetup>();
                u.valueUpdates(_bet, false);
                return;
            }
            // Shorter seats are found by name in the scene. The UISetup lookup is repeated for the
            // update, and the update is skipped when the object has no UISetup.
            if (GameObject.Find(_seat).GetComponent<UISetup>()) { 
                UISetup u = GameObject.Find(_seat).GetComponent<UISetup>();
                u.valueUpdates(_bet, false);
           }

        }

        /// <summary>
        /// Resets the table for the current game type while playstatus is true, then calls Clear.
        /// With betClr false, the chips in play go back to balance: balance 400 with inPlay 100
        /// becomes 500 with 0. With betClr true, inPlay is zeroed and balance is left as it is, so
        /// the chips are not returned. GameJJ1, Game16C and Game52C also reset their group button
        /// values before Clear. Game types without a case are left untouched.
        /// </summary>
        public void SendClearRequest(bool betClr = false)
        {
            switch (UIManager.Instance.gameType)
            {
                case UIManager.GameType.TC1:
                    if (playstatus)
                    {
                        ISFSObject _object = new SFSObject();
                        _object.PutUtfString("cmd", "clear");
                        if (betClr)
                        {
                            inPlay = 0;
                            UIManager.Instance.UpdateInPlayChips(inPlay.ToString());
                            UIManager.Instance.UpdateBalance(balance);
                        }
                        else
                        {
                            balance += inPlay;
                            inPlay = 0;
                            UIManager.Instance.UpdateInPlayChips(inPlay.ToString());
                            UIManager.Instance.UpdateBalance(balance);
                        }

                        Clear();
                    }
                    break;
                case UIManager.GameType.GameS2W:
                    if (playstatus)
                    {
                        ISFSObject _object = new SFSObject();
                        _object.PutUtfString("cmd", "clear");
                        if (betClr)
                        {
                            inPlay = 0;
                            UIManager.Instance.UpdateInPlayChips(inPlay.ToString());
                            UIManager.Instance.UpdateBalance(balance);
                        }
                        else
                        {
                            balance += inPlay;
                            inPlay = 0;
                            UIManager.Instance.UpdateInPlayChips(inPlay.ToString());
                            UIManager.Instance.UpdateBalance(balance);
                        }

                        Clear();
                    }
                    break;
                case UIManager.GameType.DOUBLE_CHANCE:
                    if (playstatus)
                    {
                        ISFSObject _object = new SFSObject();
                        _object.PutUtfString("cmd", "clear");
                        if (betClr)
                        {
                            inPlay = 0;
                            UIManager.Instance.UpdateInPlayChips(inPlay.ToString());
                            UIManager.Instance.UpdateBalance(balance);
                        }
                        else
                        {
                            balance += inPlay;
                            inPlay = 0;
                            UIManager.Instance.UpdateInPlayChips(inPlay.ToString());
                            UIManager.Instance.UpdateBalance(balance);
                        }

                        Clear();
                    }
                    break;
                case UIManager.GameType.GameJJ1:
                    if (playstatus)
                    {
                        ISFSObject _object = new SFSObject();
                        _object.PutUtfString("cmd", "clear");
                        if (betClr)
                        {
                            inPlay = 0;
                            UIManager.Instance.UpdateInPlayChips(inPlay.ToString());
                            UIManager.Instance.UpdateBalance(balance);
                        }
                        else
                        {
                            balance += inPlay;
                            inPlay = 0;
                            UIManager.Instance.UpdateInPlayChips(inPlay.ToString());
                            UIManager.Instance.UpdateBalance(balance);
                        }
                        // Group button values are reset before Clear, here through the joker
                        // game's GameJoker component.
                        UIManager.Instance.game.GetComponent<GameJoker>().ClearGroupButtonValue();
                        Clear();
                    }
                    break;
                case UIManager.GameType.Game16C:
                    if (playstatus)
                    {
                        ISFSObject _object = new SFSObject();
                        _object.PutUtfString("cmd", "clear");
                        if (betClr)
                        {
                            inPlay = 0;
                            UIManager.Instance.UpdateInPlayChips(inPlay.ToString());
                            UIManager.Instance.UpdateBalance(balance);
                        }
                        else
                        {
                            balance += inPlay;
                            inPlay = 0;
                            UIManager.Instance.UpdateInPlayChips(inPlay.ToString());
                            UIManager.Instance.UpdateBalance(balance);
                        }
                        UIManager.Instance.game.GetComponent<GameJoker16C>().ClearGroupButtonValue();
                        Clear();
                    }
                    break;
                case UIManager.GameType.Game52C:
                    if (playstatus)
                    {
                        ISFSObject _object = new SFSObject();
                        _object.PutUtfString("cmd", "clear");
                        if (betClr)
                        {
                            inPlay = 0;
                            UIManager.Instance.UpdateInPlayChips(inPlay.ToString());
                            UIManager.Instance.UpdateBalance(balance);
                        }
                        else
                        {
                            balance += inPlay;
                            inPlay = 0;
                            UIManager.Instance.UpdateInPlayChips(inPlay.ToString());
                            UIManager.Instance.UpdateBalance(balance);
                        }
                        UIManager.Instance.game.GetComponent<Game52C>().ClearGroupButtonValue();
                        Clear();
                    }
                    break;
                case UIManager.GameType.RT1:
                    if (playstatus)
                    {
                        ISFSObject _object = new SFSObject();
                        _object.PutUtfString("cmd", "clear");
                        if (betClr)
                        {
                            inPlay = 0;
                            UIManager.Instance.UpdateInPlayChips(inPlay.ToString());
                            UIManager.Instance.UpdateBalance(balance);
                        }
                        else
                        {
                            balance += inPlay;
                            inPlay = 0;
                            UIManager.Instance.UpdateInPlayChips(inPlay.ToString());
                            UIManager.Instance.UpdateBalance(balance);
                        }
                        Clear();
                    }
                    break;
            }
        }

        /// <summary>
        /// Room-leave event handler; it only writes a log line.
        /// </summary>
        private void OnUserLeaveRoom(BaseEvent evt)
        {

            Debug.Log("OnUserLeaveRoom");
        }



        /// <summary>
        /// Removes this controller's listeners first, then shuts the connection down through
        /// SFSConnect.OnApplicationQuit.
        /// </summary>
        public void Disconnect()
        {
            Debug.Log("player ------------ Disconnect");
            RemoveListener();
            SFSConnect.Instance.OnApplicationQuit();

        }

        /// <summary>
        /// Unity sends this message when the application quits. It forwards to SFSConnect as
        /// Disconnect does, but without removing listeners first.
        /// </summary>
        private void OnApplicationQuit()
        {
            SFSConnect.Instance.OnApplicationQuit();
        }

    }
}
