using System;
using System.Collections.Generic;
using Galnevio;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The screen the three card games share (GameJoker JJ1, GameJoker16C SC1, Game52C FC1): a rank
/// reel and a suit reel, the centre wheel, the highlight, the card seats and the rank and suit
/// group buttons. It implements GameCentre, and its buttons call GameController's betting methods
/// as GameR's handlers do.
/// </summary>
public class GameCards : MonoBehaviour, GameCentre
{

    public static readonly string[] Suits = { "H", "S", "D", "C" };

    public GameObject spinWheelCtrl0, spinWheelCtrl1;
    public SpinWheelnew spinScriptCS0, spinScriptCS1;
    public GameObject wheel, highlight, blocker;
    public Text Result, txtRoomID, TimerTxt, txtDrawTime, txtMsg, balanceTxt, txtInPlay, winText, playWinTxt, chipTxt;
    public Text[] gamePlayHis;
    public Button clearBtn, repeatBtn, doubleBtn, infoBtn, betBtn;
    public GameObject[] seats;
    public GroupButtonJJ[] groups;

    /// <summary>
    /// Rank names by rank digit. FC1 keys put the suit digit first ("312" is the king of clubs);
    /// JJ1 and SC1 keys put the rank first ("12" is the queen of diamonds).
    /// </summary>
    public string[] ranks;
    public bool suitFirst;

    /// <summary>
    /// The board's section in GameController's slot lists: 4 JJ1, 5 SC1, 6 FC1.
    /// </summary>
    public int section;

    // The chips placed since the board was last cleared, newest last: Take gives back the last.
    readonly List<KeyValuePair<string, int>> placed = new List<KeyValuePair<string, int>>();

    public bool startG { get; set; }

    /// <summary>
    /// True until the first round reset arrives.
    /// </summary>
    public bool FirstGame { get; set; } = true;

    public int RankOf(string card)
    {
        return int.Parse(suitFirst ? card.Substring(1) : card.Substring(0, 1));
    }

    public int SuitOf(string card)
    {
        return int.Parse(suitFirst ? card.Substring(0, 1) : card.Substring(1, 1));
    }

    /// <summary>
    /// The card's name as tickets print it: "QD" in JJ1 and SC1, suit first in FC1 ("CK").
    /// </summary>
    public string CardName(string card)
    {
        string rank = ranks[RankOf(card)];
        string suit = Suits[SuitOf(card)];
        return suitFirst ? suit + rank : rank + suit;
    }

    #region Buttons

    public void SelectChip(int chip)
    {
        GameController.Instance.curChip = chip;
        chipTxt.text = chip.ToString();
    }

    public void PlaceSeat(string seat)
    {
        int inPlay = GameController.Instance.inPlay;
        int chip = GameController.Instance.curChip;
        GameController.Instance.SendBetRequest(seat, OnError);
        Placed(seat, chip, inPlay);
    }

    /// <summary>
    /// A rank group is a column of the board (tab = rank digit), a suit group a row (tab = suit
    /// digit).
    /// </summary>
    public void PlaceGroup(GroupButtonJJ group, bool row, int tab)
    {
        int inPlay = GameController.Instance.inPlay;
        int chip = GameController.Instance.curChip;
        BetGroup(group, row, tab);
        Placed(group.name, chip, inPlay);
    }

    /// <summary>
    /// JJ1 and SC1 put the chip on each card of the group.
    /// </summary>
    protected virtual void BetGroup(GroupButtonJJ group, bool row, int tab)
    {
        GameController.Instance.SendBetArrayRequest(section, row, tab, group.name, OnError);
    }

    // A bet that was refused or came after betting closed leaves in-play as it was.
    void Placed(string key, int chip, int inPlayBefore)
    {
        if (GameController.Instance.inPlay != inPlayBefore)
        {
            placed.Add(new KeyValuePair<string, int>(key, chip));
            EnablePlayButton(UIManager.ButtonType.CLEAR, true);
            EnablePlayButton(UIManager.ButtonType.DOUBLE, true);
        }
    }

    /// <summary>
    /// Takes the last chip placed back off the board.
    /// </summary>
    public void TakePressed()
    {
        if (blocker.activeSelf || placed.Count == 0 || GameController.Instance.inPlay <= 0)
        {
            return;
        }
        KeyValuePair<string, int> last = placed[placed.Count - 1];
        placed.RemoveAt(placed.Count - 1);
        GroupButtonJJ group = GameObject.Find(last.Key).GetComponent<GroupButtonJJ>();
        if (group == null)
        {
            GameController.Instance.SendClearSingleBetRequest(last.Value, last.Key);
            UpdateTotalBalanceGroup();
        }
        else
        {
            TakeBackGroup(group, last.Value);
        }
    }

    /// <summary>
    /// Takes the chip off each card of the group and undoes the group's counts.
    /// </summary>
    protected virtual void TakeBackGroup(GroupButtonJJ group, int chip)
    {
        ISFSArray bets = new SFSArray();
        // A rank group's cards share the rank digit, and its counts are kept by suit digit.
        bool rankGroup = group.ConnectButtons[0][0] == group.ConnectButtons[1][0];
        foreach (string seat in group.ConnectButtons)
        {
            ISFSObject bet = new SFSObject();
            bet.PutText("seat", seat);
            bet.PutInt("bet", chip);
            bets.AddSFSObject(bet);

            ButtonJJ button = GameObject.Find(seat).GetComponent<ButtonJJ>();
            button.groupBetCount -= 1;
            button.parentName.RemoveAt(button.parentName.LastIndexOf(group.name));
            group.childBetValue[int.Parse(seat.Substring(rankGroup ? 1 : 0, 1))] -= 1;
        }
        group.GroupbetCount -= 1;
        group.chipValueHistory.RemoveAt(group.chipValueHistory.Count - 1);
        GameController.Instance.SendUndoGroupBetRequest(bets);
    }

    public void BetPressed()
    {
        GameController controller = GameController.Instance;
        // Bets are sent only when something is in play; the clear request with true follows the
        // send, as in GameR.
        if (!blocker.activeSelf && controller.inPlay > 0)
        {
            controller.SendAllBetRequest();
            controller.SendClearRequest(true);
        }
    }

    public void ClearPressed()
    {
        GameController.Instance.SendClearRequest(false);
        EnablePlayButton(UIManager.ButtonType.CLEAR, false);
        UpdateStatusMsg(Constants.PLEASE_MAKE_BET);
    }

    public void DoublePressed()
    {
        GameController.Instance.SendDoubleRequest(OnError);
    }

    public void RepeatPressed()
    {
        GameController.Instance.SendRebetRequest(OnError);
        // A completed rebet disables Repeat; the board then holds the last slip's stakes in place
        // of the chips placed before.
        if (!repeatBtn.interactable)
        {
            ClearGroupButtonValue();
            UpdateTotalBalanceGroup();
            EnablePlayButton(UIManager.ButtonType.CLEAR, true);
            EnablePlayButton(UIManager.ButtonType.DOUBLE, true);
        }
    }

    public void InfoPressed()
    {
        UIManager.Instance.OnHistoryPressed(false);
    }

    protected void OnError(Exception e)
    {
        if (e is MaxLimitReachedException)
        {
            UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
            Blink();
        }
        else if (e is NotEnoughCoinsException)
        {
            UpdateStatusMsg(Constants.NOT_ENOUGH_COINS);
            Blink();
        }
    }

    #endregion

    #region Board

    /// <summary>
    /// Each group shows the total staked on its cards.
    /// </summary>
    public virtual void UpdateTotalBalanceGroup()
    {
        Dictionary<string, int> stakes = GameController.Instance.seatBetDict;
        foreach (GroupButtonJJ group in groups)
        {
            int total = 0;
            foreach (string seat in group.ConnectButtons)
            {
                if (stakes.ContainsKey(seat))
                {
                    total += stakes[seat];
                }
            }
            group.valueUpdates(total);
        }
    }

    /// <summary>
    /// Resets the group bets' counts on the groups and their cards before the board is cleared,
    /// and forgets the chips Take could give back.
    /// </summary>
    public void ClearGroupButtonValue()
    {
        foreach (GroupButtonJJ group in groups)
        {
            group.GroupbetCount = 0;
            group.chipValueHistory.Clear();
            Array.Clear(group.childBetValue, 0, group.childBetValue.Length);
        }
        foreach (GameObject seat in seats)
        {
            ButtonJJ button = seat.GetComponent<ButtonJJ>();
            if (button)
            {
                button.groupBetCount = 0;
                button.parentName.Clear();
            }
        }
        placed.Clear();
    }

    public void EnableScoreAnim()
    {
        winText.GetComponent<Animator>().Play("ScoreAnim");
    }

    #endregion

    #region GameCentre

    public Transform GetResult()
    {
        return Result.transform;
    }

    public void UpdateUsername()
    {
    }

    public void UpdateDrawTime(string data)
    {
        txtDrawTime.text = data;
    }

    public void UpdateResult(string data)
    {
        Result.text = data == string.Empty ? data : CardName(data);
    }

    public void EnablePlayButton(UIManager.ButtonType buttonType, bool enable)
    {
        switch (buttonType)
        {
            case UIManager.ButtonType.CLEAR:
                clearBtn.interactable = enable;
                break;
            case UIManager.ButtonType.DOUBLE:
                doubleBtn.interactable = enable;
                break;
            case UIManager.ButtonType.REPEAT:
                repeatBtn.interactable = enable;
                break;
            case UIManager.ButtonType.INFO:
                infoBtn.interactable = enable;
                break;
            case UIManager.ButtonType.BET:
                betBtn.interactable = enable;
                break;
        }
    }

    public void HighLightWonNumber(string number, int totalWin, int s, int d, int t)
    {
        winText.text = totalWin.ToString();
        UpdateStatusMsg(Constants.PLACE_YOUR_BETS);
    }

    /// <summary>
    /// Slot 0 is the newest card; a blank entry clears the slot.
    /// </summary>
    public void UpdateGamePlayHistory(int index, string data, int bonus, string dTime)
    {
        if (index < gamePlayHis.Length)
        {
            gamePlayHis[index].text = data == string.Empty ? data : CardName(data);
        }
    }

    public void UpdateBalance(string balance)
    {
        balanceTxt.text = balance;
    }

    public void EnableWinLabel(bool enable)
    {
        winText.enabled = enable;
    }

    public void CloseWinDialog()
    {
    }

    public void CancelTweens()
    {
    }

    public void ShowPowerModeAfterSpin(bool powerSpinMode, int powerSpinValue)
    {
    }

    public void ShowPowerModeOnReset(bool powerSpinMode, int powerSpinValue)
    {
    }

    public void ShowPowerModeBeforeSpin(bool powerSpinMode, int powerSpinValue)
    {
    }

    public void ScalePowerModeOnSpin(bool powerSpinMode, int powerSpinValue)
    {
    }

    public void UpdatePlayForChips(string chips)
    {
        txtInPlay.text = chips;
    }

    public void UpdateWonChips(string chips)
    {
        winText.text = chips;
    }

    public void UpdateStatusMsg(string data)
    {
        txtMsg.text = data;
    }

    public void UpdateRoomID(string roomid)
    {
        txtRoomID.text = roomid;
    }

    public void UpdateTimer(int sec)
    {
        TimerTxt.text = sec.ToString("D");
    }

    public void UpdateMsg(bool flag)
    {
        // The blocker covers the board once betting closes; a new round opens it and the info
        // button again.
        EnableBlocker(!flag);
        EnablePlayButton(UIManager.ButtonType.INFO, flag);
        UpdateStatusMsg(flag ? Constants.PLACE_YOUR_BETS : Constants.NO_MORE_BETS);
    }

    public void EnableBlocker(bool enabled)
    {
        blocker.SetActive(enabled);
    }

    public void EnableInfoAnimation(bool enable)
    {
        infoBtn.GetComponent<Animator>().enabled = enable;
    }

    /// <summary>
    /// The in-play label reads WIN after a winning spin and PLAY once bets change.
    /// </summary>
    public void SwitchSpritePlayWin(bool win)
    {
        playWinTxt.text = win ? "WIN" : "PLAY";
    }

    public void EnablePasswordButton(bool enable)
    {
    }

    public void Blink()
    {
        txtMsg.GetComponent<Animator>().Play("Blink");
    }

    /// <summary>
    /// Hides the last result's highlight and card before the reels turn again.
    /// </summary>
    public void ResetHighlight()
    {
        HighLightJJ marks = highlight.GetComponent<HighLightJJ>();
        highlight.SetActive(false);
        foreach (GameObject mark in marks.highlights)
        {
            mark.SetActive(false);
        }
        marks.frame.SetActive(false);
        marks.HighLightBG.SetActive(false);
        Result.gameObject.SetActive(false);
    }

    #endregion
}
