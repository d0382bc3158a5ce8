/*
 * Client-side handling of random bets, undo, clear, double and pay-slip actions across several
 * game types, keeping the balance, the in-play total and the per-seat dictionaries seatBetDict and
 * groupBetDict in step with the seat widgets on screen. GenRandomBet picks distinct slots in one
 * section and prices them against the balance plus the bets already on that section.
 * SendDoubleRequest doubles existing bets as far as the balance and the per-game limits allow.
 * Undo paths reduce a dictionary entry first and pass the remaining total to OnUndo, while
 * doubling passes the new total to UpdateChipsOnSeat; both pick the widget component by
 * UIManager.Instance.gameType and seat name. Every balance change here moves inPlay by the same
 * amount in the opposite direction, followed by the UI label updates.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using Sfs2X.Util;
using Sfs2X;
using Sfs2X.Core;

namespace Galnevio
{
    public partial class GameController : MonoBehaviour
    {
        /// <summary>
        /// Picks chip distinct random slots from one section, builds one entry per affordable pick
        /// at the current chip value, hands them to SendRandomBetRequest, and reports FULL, PARTIAL
        /// or NONE. Any exception raised inside the try, including one from ValidateRandBet, goes
        /// to onError and yields NONE.
        /// </summary>
        public RandomBet GenRandomBet(int section, int chip, Action<Exception> onError)
        {
            // Declared outside the try so the result checks after it can read what the loops left
            // behind; when an exception occurs the catch returns first and these values are never
            // read.
            var chipsRequired = 0;
            var tempBetInfo = new SFSArray();
            int netWorth = 0;
            try
            {
                ValidateRandBet(section, chip);
                List<string> tempSlotIdList = null;
                var finalSlotIdList = new List<string>();

                var _slotId = 0;
                var slotLen = 0;

                // The fixed sections copy their whole slot list into a new list, so removing
                // picked ids below never alters section1Slots and the others. A section outside 1
                // to 6 leaves tempSlotIdList null, and the first foreach then throws into the
                // catch.
                if (section == 1)
                {
                    _slotId = 0;
                    slotLen = section1Slots.Count;
                    tempSlotIdList = new List<string>(section1Slots);
                }
                else if (section == 2)
                {
                    _slotId = 0;
                    slotLen = section2Slots.Count;
                    tempSlotIdList = new List<string>(section2Slots);
                }
                else if (section == 3) // triple target case, one tab of 100 slots
                {
                    // Section 3 takes only the 100 entries of the current triple tab: with
                    // tripleBetTabIndex 2 the loop runs over indexes 200 to 299 of section3Slots,
                    // turning each into a string.
                    _slotId = tripleBetTabIndex * 100;
                    slotLen = (tripleBetTabIndex + 1) * 100;
                    tempSlotIdList = new List<string>();

                    for (int i = _slotId; i < slotLen; i++)
                    {
                        tempSlotIdList.Add(section3Slots[i].ToString());
                    }
                }
                else if (section == 4)
                {
                    _slotId = 0;
                    slotLen = section4Slots.Count;
                    tempSlotIdList = new List<string>(section4Slots);
                }
                else if (section == 5)
                {
                    _slotId = 0;
                    slotLen = section5Slots.Count;
                    tempSlotIdList = new List<string>(section5Slots);
                }
                else if (section == 6)
                {
                    _slotId = 0;
                    slotLen = section6Slots.Count;
                    tempSlotIdList = new List<string>(section6Slots);
                }

                // netWorth sums the player's existing bets on slots of this section and
                // netWorthDict lists those slots; the affordability check below counts this sum as
                // available alongside balance.
                var netWorthDict = new List<string>();

                foreach (var bid in tempSlotIdList)
                {
                    if (seatBetDict.ContainsKey(bid))
                    {
                        netWorth += seatBetDict[bid];
                        netWorthDict.Add(bid);
                    }
                }

                for (var i = 0; i < chip; i++)                                          // pick random slot
                {
                    // Random.Range with int arguments excludes the upper bound, so every remaining
                    // index can come up. If chip exceeds the number of slots the list runs empty,
                    // the indexing throws, and the call ends in the catch with NONE.
                    var rand = UnityEngine.Random.Range(0, tempSlotIdList.Count);
                    var _bid = tempSlotIdList[rand];
                    finalSlotIdList.Add(_bid);

                    tempSlotIdList.Remove(_bid);                                   // keep picked slot ids unique
                }

                // Each entry uses curChip, the currently selected chip value; the chip parameter
                // only sets how many slots are picked.
                foreach (var bid in finalSlotIdList)
                {
                    // chipsRequired grows by curChip for every pick, affordable or not, while an
                    // entry is added only while the running total fits in balance + netWorth.
                    // Example: balance 50, netWorth 20, curChip 30 and three picks: 30 and 60 fit,
                    // 90 does not, so two entries are built and chipsRequired ends at 90, giving
                    // PARTIAL.
                    chipsRequired += curChip;

                    if (chipsRequired <= (balance + netWorth))
                    {
                        var _tempBetInfo = new SFSObject();

                        _tempBetInfo.PutText("seat", bid);
                        _tempBetInfo.PutInt("bet", curChip);
                        tempBetInfo.AddSFSObject(_tempBetInfo);
                    }
                }
                SendRandomBetRequest(section, tempBetInfo, tripleBetTabIndex, netWorth, netWorthDict, chipsRequired, netWorth);
            }
            catch (Exception e)
            {
                onError(e);
                // An exception from any step, SendRandomBetRequest included, ends here, and the
                // totals built so far are discarded.
                return RandomBet.NONE;
            }
            
            // The result reads chipsRequired and tempBetInfo as they stand when the try block
            // ends.
            if (chipsRequired <= (balance + netWorth))
            {
                // With chip 0 no slot is picked, chipsRequired stays 0 and the result is FULL
                // whenever balance + netWorth is not negative.
                return RandomBet.FULL;
            }
            
            if (tempBetInfo.Count > 0)
            {
                return RandomBet.PARTIAL;
            }
            
            return RandomBet.NONE;
        }

        /// <summary>
        /// Clears a seat's selection with clear(false). An object named by the seat that carries a
        /// UISetup is cleared directly; otherwise the seat string maps to an index into notResBtns,
        /// where "50" gives 0 and "100" to "900" give 1 to 9, so "300" clears notResBtns[3].
        /// </summary>
        void revertUISelectionSystem(string seatNo)
        {
            if (GameObject.Find(seatNo).GetComponent<UISetup>())
            {
                UISetup uiSetup = GameObject.Find(seatNo).GetComponent<UISetup>();
                uiSetup.clear(false);
            }
            else
            {
                // Any seat string not matched below keeps val at 0 and clears notResBtns[0].
                int val = 0;
                if (seatNo == "50")
                {
                    val = 0;
                }
                else if (seatNo == "100")
                {
                    val = 1;
                }
                else if (seatNo == "200")
                {
                    val = 2;
                }
                else if (seatNo == "300")
                {
                    val = 3;
                }
                else if (seatNo == "400")
                {
                    val = 4;
                }
                else if (seatNo == "500")
                {
                    val = 5;
                }
                else if (seatNo == "600")
                {
                    val = 6;
                }
                else if (seatNo == "700")
                {
                    val = 7;
                }
                else if (seatNo == "800")
                {
                    val = 8;
                }
                else if (seatNo == "900")
                {
                    val = 9;
                }

                UISetup uiSetup = notResBtns[val].GetComponent<UISetup>();
                uiSetup.clear(false);
            }
        }

        /// <summary>
        /// Refreshes a seat widget after chips are removed from it; chip is the seat's remaining
        /// total, because every caller in this class subtracts from the dictionary before calling.
        /// Game types without a case here leave the screen unchanged.
        /// </summary>
        void OnUndo(string seatNo, int chip)
        {
            switch (UIManager.Instance.gameType)
            {
                case UIManager.GameType.TC1:
                    {
                        int chars = seatNo.Length;

                        // A three-character seat is a triple-number seat: its first character is
                        // the tab id and the widget sits under that tab's InnerFrame. Example:
                        // "347" gives tab 3 and the path InnerFrame/347. Transform.Find also
                        // reaches inactive children, which GameObject.Find does not, so a seat on
                        // a tab that is not shown is still found.
                        if (chars == 3)
                        {
                            string seatNoShort = Convert.ToString((Math.Floor(Convert.ToInt32(seatNo) / 100f) * 100));
                            int tabID = Convert.ToInt32(seatNo.Substring(0, 1));
                            tripleNumberPanelSwitch tnps = GameObject.Find("RightPanel").GetComponent<tripleNumberPanelSwitch>();
                            GameObject tabObject = tnps.GetTabById(tabID);
                            UISetup uiSetup2 = (tabObject.transform.Find("InnerFrame/" + seatNo)).GetComponent<UISetup>();
                            uiSetup2.OnUndo(chip);
                        }
                        else
                        {
                            // Shorter seats are found by a scene-wide name search; an object
                            // without UISetup is left alone.
                            if (GameObject.Find(seatNo).GetComponent<UISetup>())
                            {
                                UISetup uiSetup = GameObject.Find(seatNo).GetComponent<UISetup>();
                                uiSetup.OnUndo(chip);
                            }
                        }

                        break;
                    }
                case UIManager.GameType.GameS2W:
                    {
                        // Seats of this game live under BetContainer, so the search path carries
                        // that prefix.
                        if (GameObject.Find("BetContainer/" + seatNo).GetComponent<UISetup>())
                        {
                            UISetup uiSetup = GameObject.Find("BetContainer/" + seatNo).GetComponent<UISetup>();
                            uiSetup.OnUndo(chip);
                        }

                        break;
                    }
                // Same lookup rules as TC1, including the tab path for three-character seats.
                case UIManager.GameType.DOUBLE_CHANCE:
                    {
                        int chars = seatNo.Length;

                        if (chars == 3)
                        {
                            string seatNoShort = Convert.ToString((Math.Floor(Convert.ToInt32(seatNo) / 100f) * 100));
                            int tabID = Convert.ToInt32(seatNo.Substring(0, 1));
                            tripleNumberPanelSwitch tnps = GameObject.Find("RightPanel").GetComponent<tripleNumberPanelSwitch>();
                            GameObject tabObject = tnps.GetTabById(tabID);
                            UISetup uiSetup2 = (tabObject.transform.Find("InnerFrame/" + seatNo)).GetComponent<UISetup>();
                            uiSetup2.OnUndo(chip);
                        }
                        else
                        {
                            if (GameObject.Find(seatNo).GetComponent<UISetup>())
                            {
                                UISetup uiSetup = GameObject.Find(seatNo).GetComponent<UISetup>();
                                uiSetup.OnUndo(chip);
                            }
                        }

                        break;
                    }
                case UIManager.GameType.GameJJ1:
                    {
                        // A seat carries either a ButtonJJ or a GroupButtonJJ; ButtonJJ is checked
                        // first, so an object with both gets only its ButtonJJ updated.
                        if (GameObject.Find(seatNo).GetComponent<ButtonJJ>())
                        {
                            var uiSetup = GameObject.Find(seatNo).GetComponent<ButtonJJ>();
                            uiSetup.OnUndo(chip);
                        }
                        else if (GameObject.Find(seatNo).GetComponent<GroupButtonJJ>())
                        {
                            var uiSetup = GameObject.Find(seatNo).GetComponent<GroupButtonJJ>();
                            uiSetup.OnUndo(chip);
                        }

                        break;
                    }
                // Same component order as JJ1: ButtonJJ before GroupButtonJJ.
                case UIManager.GameType.Game16C:
                    {
                        if (GameObject.Find(seatNo).GetComponent<ButtonJJ>())
                        {
                            var uiSetup = GameObject.Find(seatNo).GetComponent<ButtonJJ>();
                            uiSetup.OnUndo(chip);
                        }
                        else if (GameObject.Find(seatNo).GetComponent<GroupButtonJJ>())
                        {
                            var uiSetup = GameObject.Find(seatNo).GetComponent<GroupButtonJJ>();
                            uiSetup.OnUndo(chip);
                        }

                        break;
                    }
                case UIManager.GameType.Game52C:
                {
                    var uiSetup = GameObject.Find(seatNo).GetComponent<Button52C>();
                    uiSetup.OnUndo(chip);
                    break;
                }
                case UIManager.GameType.RT1:
                    {
                        // BetButton is tried before ButtonConnecter, so only one of the two
                        // receives the undo for a given seat.
                        if (GameObject.Find(seatNo).GetComponent<BetButton>())
                        {
                            BetButton uiSetup = GameObject.Find(seatNo).GetComponent<BetButton>();
                            Debug.Log($"{uiSetup.name} undoButton");
                            
                            uiSetup.OnUndo(chip);
                        }
                        else if (GameObject.Find(seatNo).GetComponent<ButtonConnecter>())
                        {
                            ButtonConnecter buttonConnecter =
                                GameObject.Find(seatNo).GetComponent<ButtonConnecter>();
                            Debug.Log($"{buttonConnecter.seat} undoButton group {chip}");
                            buttonConnecter.OnUndo(chip);
                        }

                        break;
                    }
            }
        }

        /// <summary>
        /// Shows a new chip total on a seat after doubling; chip is the full new amount, not the
        /// increment. The win label is hidden first, and some games also hide their win visuals
        /// before the seat changes.
        /// </summary>
        void UpdateChipsOnSeat(string seatNo, int chip)
        {
            var uiSetup = new UISetup();
            UIManager.Instance.EnableWinLabel(false);
            switch (UIManager.Instance.gameType)
            {
                case UIManager.GameType.TC1:
                    {
                        int chars = seatNo.Length;

                        // Triple seats use the same tab lookup as OnUndo, so seats on hidden tabs
                        // are covered.
                        if (chars == 3)
                        {
                            string seatNoShort = Convert.ToString((Math.Floor(Convert.ToInt32(seatNo) / 100f) * 100));
                            int tabID = Convert.ToInt32(seatNo.Substring(0, 1));
                            tripleNumberPanelSwitch tnps = GameObject.Find("RightPanel").GetComponent<tripleNumberPanelSwitch>();
                            GameObject tabObject = tnps.GetTabById(tabID);
                            UISetup uiSetup2 = (tabObject.transform.Find("InnerFrame/" + seatNo)).GetComponent<UISetup>();
                            uiSetup2.valueUpdates(chip);
                        }
                        else
                        {
                            if (GameObject.Find(seatNo).GetComponent<UISetup>())
                            {
                                uiSetup = GameObject.Find(seatNo).GetComponent<UISetup>();
                                uiSetup.valueUpdates(chip);
                            }
                        }

                        break;
                    }
                case UIManager.GameType.GameS2W:
                    {
                        // The component is fetched first and tested afterwards; a seat without
                        // UISetup keeps its old display.
                        uiSetup = GameObject.Find("BetContainer/" + seatNo).GetComponent<UISetup>();

                        if (uiSetup)
                        {
                            uiSetup.valueUpdates(chip);
                        }

                        break;
                    }
                case UIManager.GameType.DOUBLE_CHANCE:
                    {
                        // Unlike TC1 and unlike OnUndo, this game has no tab branch here, so every
                        // seat, three characters or not, is found by a scene-wide name search.
                        if (GameObject.Find(seatNo).GetComponent<UISetup>())
                        {
                            uiSetup = GameObject.Find(seatNo).GetComponent<UISetup>();
                            uiSetup.valueUpdates(chip);
                        }

                        break;
                    }
                case UIManager.GameType.GameJJ1:
                    {
                        // The play/win sprite is switched off before the value changes and the
                        // group total is refreshed after it, so the shown total includes the new
                        // amount.
                        UIManager.Instance.SwitchSpritePlayWin(false);

                        if (GameObject.Find(seatNo).GetComponent<ButtonJJ>())
                        {
                            var btn = GameObject.Find(seatNo).GetComponent<ButtonJJ>();
                            btn.valueUpdates(chip);
                        }
                        else if (GameObject.Find(seatNo).GetComponent<GroupButtonJJ>())
                        {
                            var btn = GameObject.Find(seatNo).GetComponent<GroupButtonJJ>();
                            btn.valueUpdates(chip);
                        }

                        UIManager.Instance.game.GetComponent<GameJoker>().UpdateTotalBalanceGroup();
                        break;
                    }
                case UIManager.GameType.Game16C:
                    {
                        // Mirrors JJ1 but refreshes totals through the GameJoker16C component.
                        UIManager.Instance.SwitchSpritePlayWin(false);

                        if (GameObject.Find(seatNo).GetComponent<ButtonJJ>())
                        {
                            var btn = GameObject.Find(seatNo).GetComponent<ButtonJJ>();
                            btn.valueUpdates(chip);
                        }
                        else if (GameObject.Find(seatNo).GetComponent<GroupButtonJJ>())
                        {
                            var btn = GameObject.Find(seatNo).GetComponent<GroupButtonJJ>();
                            btn.valueUpdates(chip);
                        }

                        UIManager.Instance.game.GetComponent<GameJoker16C>().UpdateTotalBalanceGroup();
                        break;
                    }
                case UIManager.GameType.Game52C:
                {
                    UIManager.Instance.SwitchSpritePlayWin(false);
                    UIManager.Instance.EnableWinLabel(false);
                    var btn = GameObject.Find(seatNo).GetComponent<Button52C>();
                    btn.valueUpdates(chip);
                    break;
                }
                case UIManager.GameType.RT1:
                    {
                        // The win marker is hidden before the seat shows its new amount.
                        UIManager.Instance.game.GetComponent<GameR>().winMarker.SetActive(false);
                        if (GameObject.Find(seatNo).GetComponent<BetButton>())
                        {
                            BetButton btn = GameObject.Find(seatNo).GetComponent<BetButton>();
                            btn.valueUpdates(chip, false, false);
                        }
                        else if (GameObject.Find(seatNo).GetComponent<ButtonConnecter>())
                        {
                            ButtonConnecter btn = GameObject.Find(seatNo).GetComponent<ButtonConnecter>();
                            btn.valueUpdates(chip, false, false);
                        }
                        break;
                    }
            }
        }

        void HandleHistory(ISFSObject dt)
        {
        }

        /// <summary>
        /// Returns lastBet chips from one seat to the balance. The balance and in-play update runs
        /// before the lastBet &gt; 0 check and regardless of it; only the dictionary entry and the
        /// widget depend on that check.
        /// </summary>
        public void SendClearSingleBetRequest(int lastBet, string seat, bool Group = false)
        {
            ISFSObject dataObj = new SFSObject();

            dataObj.PutText("seatno", seat);
            dataObj.PutInt("lastbet", lastBet);
            dataObj.PutUtfString("cmd", "clrsb");

            balance = balance + lastBet;
            inPlay = inPlay - lastBet;

            UIManager.Instance.UpdateBalance(balance);
            UIManager.Instance.UpdateInPlayChips(inPlay.ToString());

            if (lastBet > 0)
            {
                // Group chooses groupBetDict instead of seatBetDict. The entry is reduced, not
                // removed, so a seat cleared to 0 stays in the dictionary holding 0. Example:
                // seatBetDict["12"] is 50 and lastBet 20, so the entry becomes 30 and OnUndo
                // receives 30.
                if (Group)
                {
                    int chip = groupBetDict[seat];
                    Debug.Log(chip + " netCHip" + seat + " " + groupBetDict[seat]);
                    chip = chip - lastBet;
                    groupBetDict[seat] = chip;

                    OnUndo(seat, chip);
                }
                else
                {
                    int chip = seatBetDict[seat];
                    chip = chip - lastBet;
                    seatBetDict[seat] = chip;

                    OnUndo(seat, chip);
                }
            }
        }

        /// <summary>
        /// Undoes several bets at once: each object in betArray carries a "bet" amount and a "seat"
        /// text. Each amount is taken off that seat in seatBetDict and the widget receives the
        /// remainder through OnUndo; the sum then goes back to balance and out of inPlay. Only the
        /// listed game types are handled; for RT1 and any other type the switch does nothing, so
        /// neither balance nor dictionaries change.
        /// </summary>
        public void SendUndoGroupBetRequest(ISFSArray betArray)
        {
            var data = new SFSObject();

            switch (UIManager.Instance.gameType)
            {
                case UIManager.GameType.TC1:
                    {
                        data.PutSFSArray("undobets", betArray);
                        data.PutUtfString("cmd", "clrmb");

                        int balanceToUpdate = 0;
                        int tmpChip = 0;

                        // A null or empty betArray skips the loop, leaving balance and inPlay as
                        // they were, but the refresh calls below still run.
                        if (betArray != null && betArray.Count > 0)
                        {
                            foreach (SFSObject obj in betArray)
                            {
                                int chip = obj.GetInt("bet");
                                string seat = obj.GetText("seat");

                                // The same seat may appear more than once and each entry subtracts
                                // in turn. Example: seatBetDict["5"] is 50 with entries of 10 and
                                // 20: OnUndo receives 40 and then 20, and balance rises by 30.
                                balanceToUpdate = balanceToUpdate + chip;
                                tmpChip = seatBetDict[seat];
                                tmpChip = tmpChip - chip;
                                seatBetDict[seat] = tmpChip;
                                OnUndo(seat, tmpChip);
                            }
                        }

                        balance = balance + balanceToUpdate;
                        inPlay = inPlay - balanceToUpdate;

                        UIManager.Instance.UpdateBalance(balance);
                        UIManager.Instance.UpdateInPlayChips(inPlay.ToString());

                        GroupBtnScript.RefreshInfoUI();

                        // The loop rewrites values and removes no keys, so these buttons switch
                        // off here only when gameController.seatBetDict has no entries at all.
                        if (gameController.seatBetDict.Count <= 0)
                        {
                            UIManager.Instance.EnablePlayButton(UIManager.ButtonType.CLEAR, false);
                            UIManager.Instance.EnablePlayButton(UIManager.ButtonType.DOUBLE, false);
                        }

                        break;
                    }
                case UIManager.GameType.GameS2W:
                    {
                        data.PutSFSArray("undobets", betArray);
                        data.PutUtfString("cmd", "clrmb");

                        int balanceToUpdate = 0;
                        int tmpChip = 0;

                        if (betArray != null && betArray.Count > 0)
                        {
                            foreach (SFSObject obj in betArray)
                            {
                                int chip = obj.GetInt("bet");
                                string seat = obj.GetText("seat");

                                balanceToUpdate = balanceToUpdate + chip;
                                tmpChip = seatBetDict[seat];
                                tmpChip = tmpChip - chip;
                                seatBetDict[seat] = tmpChip;

                                OnUndo(seat, tmpChip);
                            }
                        }

                        balance = balance + balanceToUpdate;
                        inPlay = inPlay - balanceToUpdate;

                        UIManager.Instance.UpdateBalance(balance);
                        UIManager.Instance.UpdateInPlayChips(inPlay.ToString());

                        GroupBtnScript.RefreshInfoUI();

                        if (gameController.seatBetDict.Count <= 0)
                        {
                            UIManager.Instance.EnablePlayButton(UIManager.ButtonType.CLEAR, false);
                            UIManager.Instance.EnablePlayButton(UIManager.ButtonType.DOUBLE, false);
                            UIManager.Instance.EnablePlayButton(UIManager.ButtonType.REMOVE, false);
                        }

                        Debug.Log(seatBetDict.Count + " seatbet");

                        break;
                    }
                case UIManager.GameType.DOUBLE_CHANCE:
                    {
                        data.PutSFSArray("undobets", betArray);
                        data.PutUtfString("cmd", "clrmb");

                        int balanceToUpdate = 0;
                        int tmpChip = 0;

                        if (betArray != null && betArray.Count > 0)
                        {
                            foreach (SFSObject obj in betArray)
                            {
                                int chip = obj.GetInt("bet");
                                string seat = obj.GetText("seat");

                                balanceToUpdate = balanceToUpdate + chip;
                                tmpChip = seatBetDict[seat];
                                tmpChip = tmpChip - chip;
                                seatBetDict[seat] = tmpChip;
                                OnUndo(seat, tmpChip);
                            }
                        }

                        balance = balance + balanceToUpdate;
                        inPlay = inPlay - balanceToUpdate;

                        UIManager.Instance.UpdateBalance(balance);
                        UIManager.Instance.UpdateInPlayChips(inPlay.ToString());

                        GroupBtnScript.RefreshInfoUI();

                        if (gameController.seatBetDict.Count <= 0)
                        {
                            UIManager.Instance.EnablePlayButton(UIManager.ButtonType.CLEAR, false);
                            UIManager.Instance.EnablePlayButton(UIManager.ButtonType.DOUBLE, false);
                        }

                        break;
                    }
                case UIManager.GameType.GameJJ1:
                    {
                        data.PutSFSArray("undobets", betArray);
                        data.PutUtfString("cmd", "clrmb");

                        int balanceToUpdate = 0;

                        if (betArray != null && betArray.Count > 0)
                        {
                            foreach (SFSObject obj in betArray)
                            {
                                int chip = obj.GetInt("bet");
                                string seat = obj.GetText("seat");

                                balanceToUpdate = balanceToUpdate + chip;
                                // This method reduces seatBetDict entries only; groupBetDict is
                                // never touched here.
                                int tmpChip = seatBetDict[seat];
                                tmpChip = tmpChip - chip;
                                seatBetDict[seat] = tmpChip;

                                OnUndo(seat, tmpChip);
                            }
                        }

                        balance = balance + balanceToUpdate;
                        inPlay = inPlay - balanceToUpdate;

                        UIManager.Instance.UpdateBalance(balance);
                        UIManager.Instance.UpdateInPlayChips(inPlay.ToString());

                        // The group totals are refreshed once after all entries have been applied,
                        // not after each seat.
                        UIManager.Instance.game.GetComponent<GameJoker>().UpdateTotalBalanceGroup();

                        if (gameController.seatBetDict.Count <= 0)
                        {
                            UIManager.Instance.EnablePlayButton(UIManager.ButtonType.CLEAR, false);
                            UIManager.Instance.EnablePlayButton(UIManager.ButtonType.DOUBLE, false);
                        }
                        break;
                    }
                case UIManager.GameType.Game16C:
                    {
                        data.PutSFSArray("undobets", betArray);
                        data.PutUtfString("cmd", "clrmb");

                        int balanceToUpdate = 0;

                        if (betArray != null && betArray.Count > 0)
                        {
                            foreach (SFSObject obj in betArray)
                            {
                                int chip = obj.GetInt("bet");
                                string seat = obj.GetText("seat");

                                balanceToUpdate = balanceToUpdate + chip;
                                int tmpChip = seatBetDict[seat];
                                tmpChip = tmpChip - chip;
                                seatBetDict[seat] = tmpChip;

                                OnUndo(seat, tmpChip);
                            }
                        }

                        balance = balance + balanceToUpdate;
                        inPlay = inPlay - balanceToUpdate;

                        UIManager.Instance.UpdateBalance(balance);
                        UIManager.Instance.UpdateInPlayChips(inPlay.ToString());

                        UIManager.Instance.game.GetComponent<GameJoker16C>().UpdateTotalBalanceGroup();

                        if (gameController.seatBetDict.Count <= 0)
                        {
                            UIManager.Instance.EnablePlayButton(UIManager.ButtonType.CLEAR, false);
                            UIManager.Instance.EnablePlayButton(UIManager.ButtonType.DOUBLE, false);
                        }
                        break;
                    }
                case UIManager.GameType.Game52C:
                {
                    data.PutSFSArray("undobets", betArray);
                    data.PutUtfString("cmd", "clrmb");

                    int balanceToUpdate = 0;

                    if (betArray != null && betArray.Count > 0)
                    {
                        foreach (SFSObject obj in betArray)
                        {
                            int chip = obj.GetInt("bet");
                            string seat = obj.GetText("seat");

                            balanceToUpdate = balanceToUpdate + chip;
                            int tmpChip = seatBetDict[seat];
                            tmpChip = tmpChip - chip;
                            seatBetDict[seat] = tmpChip;

                            OnUndo(seat, tmpChip);
                        }
                    }

                    balance = balance + balanceToUpdate;
                    inPlay = inPlay - balanceToUpdate;

                    UIManager.Instance.UpdateBalance(balance);
                    UIManager.Instance.UpdateInPlayChips(inPlay.ToString());
                    UIManager.Instance.game.GetComponent<Game52C>().UpdateTotalBalanceGroup();

                    if (gameController.seatBetDict.Count <= 0)
                    {
                        UIManager.Instance.EnablePlayButton(UIManager.ButtonType.CLEAR, false);
                        UIManager.Instance.EnablePlayButton(UIManager.ButtonType.DOUBLE, false);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Doubles the player's current bets as far as balance and bet limits allow. Nothing
        /// happens while playstatus is false, and onError is not called then. ValidateDoubleBet
        /// runs before any state changes, so if it throws, no bet or balance is altered.
        /// </summary>
        public void SendDoubleRequest(Action<Exception> onError)
        {
            if (playstatus)
            {
                try
                {
                    ValidateDoubleBet();

                    ISFSObject dataObj = new SFSObject();
                    dataObj.PutUtfString("cmd", "double");

                    int chipsReqbefore = 0;
                    var seatList = new List<string>();
                    
                    // Doubling a seat costs its current bet, so a running total of bets,
                    // seatBetDict first and then groupBetDict in enumeration order, decides which
                    // seats are affordable. Example: balance 100 and bets 40, 50, 30: totals 40
                    // and 90 fit, 120 does not, so only the first two seats are doubled. With
                    // non-negative bets, once the total passes balance every later seat is left
                    // out.
                    foreach (var item in seatBetDict)
                    {
                        chipsReqbefore = chipsReqbefore + item.Value;
                        if (chipsReqbefore <= balance) seatList.Add(item.Key);
                    }

                    foreach (var item in groupBetDict)
                    {
                        chipsReqbefore = chipsReqbefore + item.Value;
                        if (chipsReqbefore <= balance) seatList.Add(item.Key);
                    }

                    Debug.Log("chipsRequired after: " + chipsReqbefore);

                    // chipsExceedsLimit records that a seat was over its limit; only the JJ1 and
                    // 16C cases after the loop act on it.
                    int balanceToUpdate = 0;
                    bool chipsExceedsLimit = false;

                    foreach (var seat in seatList)
                    {
                        bool seatChipsExceedsLimit = false;

                        int chipsVal = 0;

                        // A key found in seatBetDict is read from there; otherwise it comes from
                        // groupBetDict, since seatList holds only keys taken from the two.
                        if (seatBetDict.ContainsKey(seat))
                        {
                            chipsVal = seatBetDict[seat];
                        }
                        else
                        {
                            chipsVal = groupBetDict[seat];
                        }

                        // doubledChips is the seat's new total, so a bet of 40 becomes 80 while
                        // the amount charged is the original 40.
                        int doubledChips = chipsVal * 2;
                        Debug.Log($"doubledChips: {doubledChips},tripleBetLimit: {tripleBetLimit}");
                        // The limit applies to the doubled amount. JJ1 and 16C cap at 10000 and
                        // RT1 at 5000; other games use singleBetLimit, doubleBetLimit or
                        // tripleBetLimit for seat keys of length 1, 2 or 3, and keys of any other
                        // length have no limit.
                        switch (UIManager.Instance.gameType)
                        {
                            // In these two games a seat over 10000 ends the doubling there, and
                            // once the seats before it are charged MaxLimitReachedException
                            // reaches onError.
                            case UIManager.GameType.GameJJ1:
                                if (doubledChips > 10000)
                                    seatChipsExceedsLimit = true;
                                break;
                            case UIManager.GameType.Game16C:
                                if (doubledChips > 10000)
                                    seatChipsExceedsLimit = true;
                                break;
                            case UIManager.GameType.RT1:
                                if (doubledChips > 5000)
                                    seatChipsExceedsLimit = true;
                                break;
                            default:
                                switch (seat.Length)
                                {
                                    case 1:
                                        if (doubledChips > singleBetLimit)
                                            seatChipsExceedsLimit = true;
                                        break;
                                    case 2:
                                        if (doubledChips > doubleBetLimit)
                                            seatChipsExceedsLimit = true;
                                        break;
                                    case 3:
                                        if (doubledChips > tripleBetLimit)
                                            seatChipsExceedsLimit = true;
                                        break;
                                }
                                break;
                        }

                        if (!seatChipsExceedsLimit)
                        {
                            // Within the limit, the widget shows the doubled total, isGroupKey
                            // decides which dictionary receives it, and balanceToUpdate grows by
                            // the original bet, the extra stake.
                            UpdateChipsOnSeat(seat, doubledChips);

                            if (isGroupKey(seat))
                            {
                                groupBetDict[seat] = doubledChips;
                            }
                            else
                            {
                                seatBetDict[seat] = doubledChips;
                            }
                            balanceToUpdate = balanceToUpdate + chipsVal;
                        }
                        else
                        {
                            // In RT1 and the games under default the over-limit seat is skipped
                            // and the loop goes on to the next one; the flag is set, but no
                            // exception follows for these games.
                            chipsExceedsLimit = seatChipsExceedsLimit;
                            if (UIManager.Instance.gameType == UIManager.GameType.GameJJ1 ||
                                UIManager.Instance.gameType == UIManager.GameType.Game16C)
                                break;
                        }
                    }

                    GameObject game = UIManager.Instance.game;
                    if (game != null)
                    {
                        Debug.Log($"chipsRequired: {chipsReqbefore}, balance: {balance}");
                    }

                    // Balance is charged only for seats actually doubled. Example: seats of 40 and
                    // 50 doubled from a balance of 100 leave balance 10 and add 90 to inPlay.
                    balance = balance - balanceToUpdate;
                    inPlay = inPlay + balanceToUpdate;

                    UIManager.Instance.UpdateBalance(balance);
                    UIManager.Instance.UpdateInPlayChips(inPlay.ToString());

                    // Group totals are refreshed before the throw, so the screen already matches
                    // the charged balance when onError runs.
                    switch (UIManager.Instance.gameType)
                    {
                        case UIManager.GameType.GameJJ1:
                        {
                            UIManager.Instance.game.GetComponent<GameJoker>().UpdateTotalBalanceGroup();
                            if (chipsExceedsLimit) throw new MaxLimitReachedException();
                            break;
                        }

                        case UIManager.GameType.Game16C:
                        {
                            UIManager.Instance.game.GetComponent<GameJoker16C>().UpdateTotalBalanceGroup();
                            if (chipsExceedsLimit) throw new MaxLimitReachedException();
                            break;
                        }
                    }
                }
                catch (Exception e)
                {
                    onError(e);
                }
            }
        }

        /// <summary>
        /// Tells whether a bet key belongs in groupBetDict rather than seatBetDict for the current
        /// game. JJ1 counts the seven keys AK, AQ, AJ, AH, AD, AC and AS, while 16C and 52C add AA.
        /// RT1 works the other way round: the strings 0 to 37 are plain seats and every other key
        /// is a group key. All other game types return false, so their doubled bets are written to
        /// seatBetDict.
        /// </summary>
        bool isGroupKey(string key)
        {
            var b = false;

            switch (UIManager.Instance.gameType)
            {
                case UIManager.GameType.GameJJ1:
                {
                    if (key == "AK" || key == "AQ" || key == "AJ" || key == "AH" || key == "AD" || key == "AC" ||
                        key == "AS")
                        b = true;
                    else b = false;
                    break;
                }
                case UIManager.GameType.Game16C:
                {
                    if (key == "AK" || key == "AQ" || key == "AJ" || key == "AH" || key == "AD" || key == "AC" ||
                        key == "AS" || key == "AA")
                        b = true;
                    else b = false;
                    break;
                }
                case UIManager.GameType.Game52C:
                {
                    if (key == "AK" || key == "AQ" || key == "AJ" || key == "AH" || key == "AD" || key == "AC" ||
                        key == "AS" || key == "AA")
                        b = true;
                    else b = false;
                    break;
                }
                case UIManager.GameType.RT1:
                {
                    if (key == "0" ||
                        key == "37" ||
                        key == "1" ||
                        key == "2" ||
                        key == "3" ||
                        key == "4" ||
                        key == "5" ||
                        key == "6" ||
                        key == "7" ||
                        key == "8" ||
                        key == "9" ||
                        key == "10" ||
                        key == "11" ||
                        key == "12" ||
                        key == "13" ||
                        key == "14" ||
                        key == "15" ||
                        key == "16" ||
                        key == "17" ||
                        key == "18" ||
                        key == "19" ||
                        key == "20" ||
                        key == "21" ||
                        key == "22" ||
                        key == "23" ||
                        key == "24" ||
                        key == "25" ||
                        key == "26" ||
                        key == "27" ||
                        key == "28" ||
                        key == "29" ||
                        key == "30" ||
                        key == "31" ||
                        key == "32" ||
                        key == "33" ||
                        key == "34" ||
                        key == "35" ||
                        key == "36")

                        b = false;
                    else b = true;
                    break;
                }
                default:
                {
                    b = false;
                    break;
                }
            }

            return b;
        }

        public void SendHistoryRequest()
        {
            HandleHistory(null);
        }

        /// <summary>
        /// Sends a paySlip extension request carrying cmd paySlip, only while playstatus is true;
        /// otherwise the call does nothing.
        /// </summary>
        public void SendPaySlipRequest()
        {
            if (playstatus)
            {
                ISFSObject dataObj = new SFSObject();
                dataObj.PutUtfString("cmd", "paySlip");

                SFSConnect.Instance.SendExtensionRequest("paySlip", dataObj);
            }
        }
    }
}
