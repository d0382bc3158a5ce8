using System;
using System.Collections.Generic;
using Galnevio;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Screen controller of the triple chance table (TC1), and the base of the spin-the-wheel
/// (GameSpin) and double chance (GameDC) views, so that GetComponent&lt;Game&gt;() finds any of
/// the three. It implements GameCentre for UIManager and hands the board's buttons on to
/// GameController the way GameR does.
/// </summary>
public class Game : MonoBehaviour, GameCentre
{
    /// <summary>
    /// Seats a random pick covers in one section.
    /// </summary>
    const int randomPicks = 5;

    public GameObject spinWheelCtrl, spinWheelCtrl2, spinWheelCtrl3;
    public SpinWheelnew spinScriptCS, spinScriptCS2, spinScriptCS3;
    public Animator frameSparkle, highSparkle;
    public Text leftTxt, txtRoomID, txtDrawTime, balanceTxt, txtInPlay, txtMsg, Result, winText, userNameTxt;
    public Text[] gamePlayHis;
    public GameObject rightPanel, wheel, highlight, blocker, chipHighlight;
    public GameObject winSingleBetSlotInfoUI, winDoubleBetSlotInfoUI, winTripleBetSlotInfoRUI;
    public Button clearBtn, repeatBtn, doubleBtn, infoBtn, betBtn, removeBtn, oddBtn, evenBtn;
    /// <summary>
    /// While set, a seat or line click takes the current chip back instead of placing it.
    /// </summary>
    public bool removeMode;

    public bool startG { get; set; }

    public Transform GetResult()
    {
        return Result.transform;
    }

    public void UpdateUsername()
    {
        userNameTxt.text = GameController.Instance.userName;
    }

    public void UpdateDrawTime(string data)
    {
        txtDrawTime.text = data;
    }

    public void UpdateResult(string data)
    {
        Result.text = data;
    }

    public void ChipPressed(int chip)
    {
        GameController.Instance.curChip = chip;
        chipHighlight.GetComponent<Text>().text = chip.ToString();
    }

    public void BetBtnPressed()
    {
        GameController controller = GameController.Instance;
        // Bets are sent only when something is in play, and the clear request with true follows
        // the send, as on the roulette table.
        if (controller.inPlay > 0)
        {
            controller.SendAllBetRequest();
            controller.SendClearRequest(true);
        }
    }

    public void ClearBtnPressed()
    {
        GameController.Instance.SendClearRequest(false);
        EnablePlayButton(UIManager.ButtonType.CLEAR, false);
        UpdateStatusMsg(Constants.PLEASE_MAKE_BET);
    }

    public void RepeatBtnPressed()
    {
        GameController.Instance.SendRebetRequest(OnError);
    }

    public void DoubleBtnPressed()
    {
        GameController.Instance.SendDoubleRequest(OnError);
    }

    /// <summary>
    /// Opens the info panel on today's tickets; OnInfoPressed shows the panel before it loads.
    /// </summary>
    public void InfoBtnPressed()
    {
        UIManager.Instance.infoPanel.GetComponent<InfoPanel>().OnInfoPressed();
    }

    public void RemoveBtnPressed()
    {
        SetRemoveMode(!removeMode);
    }

    public void RandomPressed(int section)
    {
        GameController.Instance.GenRandomBet(section, randomPicks, OnError);
    }

    /// <summary>
    /// A row or column of a section (name is its digit; section 3 takes the shown tab), or odd
    /// or even singles (section 1, name "O" or "E").
    /// </summary>
    public void GroupPressed(int section, bool row, string name)
    {
        GameController controller = GameController.Instance;
        int tab = section == 3 ? controller.tripleBetTabIndex : 0;
        if (!removeMode)
        {
            controller.SendBetArrayRequest(section, row, tab, name, OnError);
            return;
        }
        ISFSArray bets = new SFSArray();
        foreach (string seat in GroupSeats(section, row, tab, name))
        {
            int stake;
            if (controller.seatBetDict.TryGetValue(seat, out stake) && stake > 0)
            {
                ISFSObject bet = new SFSObject();
                bet.PutText("seat", seat);
                bet.PutInt("bet", Math.Min(controller.curChip, stake));
                bets.AddSFSObject(bet);
            }
        }
        controller.SendUndoGroupBetRequest(bets);
    }

    /// <summary>
    /// The seats a line bet covers, as GameController.SendBetArrayRequest counts them.
    /// </summary>
    List<string> GroupSeats(int section, bool row, int tab, string name)
    {
        List<string> seats = new List<string>();
        for (int i = 0; i < 10; i++)
        {
            if (section == 1)
            {
                if ((i % 2 == 0) == (name == "E"))
                {
                    seats.Add(i.ToString());
                }
                continue;
            }
            int number = row ? Convert.ToInt32(name) * 10 + i : i * 10 + Convert.ToInt32(name);
            seats.Add(section == 2 ? number.ToString("D2") : (tab * 100 + number).ToString("D3"));
        }
        return seats;
    }

    void SetRemoveMode(bool on)
    {
        if (removeMode != on)
        {
            removeMode = on;
            removeBtn.transform.GetChild(0).GetComponent<Text>().text = on ? "REMOVE ON" : "REMOVE OFF";
        }
    }

    public void OnError(Exception e)
    {
        if (e is MaxLimitReachedException)
        {
            UpdateStatusMsg(Constants.MAX_LIMIT_REACHED);
        }
        else if (e is NotEnoughCoinsException)
        {
            UpdateStatusMsg(Constants.NOT_ENOUGH_COINS);
        }
    }

    public void EnablePlayButton(UIManager.ButtonType buttonType, bool enable)
    {
        Button button = null;
        switch (buttonType)
        {
            case UIManager.ButtonType.CLEAR:
                button = clearBtn;
                break;
            case UIManager.ButtonType.DOUBLE:
                button = doubleBtn;
                break;
            case UIManager.ButtonType.REPEAT:
                button = repeatBtn;
                break;
            case UIManager.ButtonType.INFO:
                button = infoBtn;
                break;
            case UIManager.ButtonType.BET:
                button = betBtn;
                break;
            case UIManager.ButtonType.ODDS:
                button = oddBtn;
                break;
            case UIManager.ButtonType.EVENS:
                button = evenBtn;
                break;
            case UIManager.ButtonType.REMOVE:
                button = removeBtn;
                if (!enable)
                {
                    SetRemoveMode(false);
                }
                break;
        }
        // Only STW1 has odd and even buttons.
        if (button != null)
        {
            button.interactable = enable;
        }
    }

    /// <summary>
    /// Shows what each section won; the total is shown by the win label.
    /// </summary>
    public virtual void HighLightWonNumber(string number, int totalWin, int s, int d, int t)
    {
        ShowWin(winSingleBetSlotInfoUI, s);
        ShowWin(winDoubleBetSlotInfoUI, d);
        ShowWin(winTripleBetSlotInfoRUI, t);
    }

    protected void ShowWin(GameObject slotInfo, int won)
    {
        slotInfo.SetActive(won > 0);
        slotInfo.GetComponent<Text>().text = won.ToString();
    }

    public void UpdateGamePlayHistory(int index, string data, int bonus, string dTime)
    {
        if (index < gamePlayHis.Length)
        {
            gamePlayHis[index].text = data;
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

    public virtual void ShowPowerModeAfterSpin(bool powerSpinMode, int powerSpinValue)
    {
    }

    public virtual void ShowPowerModeOnReset(bool powerSpinMode, int powerSpinValue)
    {
    }

    public virtual void ShowPowerModeBeforeSpin(bool powerSpinMode, int powerSpinValue)
    {
    }

    public void ScalePowerModeOnSpin(bool powerSpinMode, int powerSpinValue)
    {
    }

    /// <summary>
    /// Bet, clear, double and remove are usable only while chips are in play.
    /// </summary>
    public void UpdatePlayForChips(string chips)
    {
        txtInPlay.text = chips;
        int inPlay;
        bool any = int.TryParse(chips, out inPlay) && inPlay > 0;
        EnablePlayButton(UIManager.ButtonType.BET, any);
        EnablePlayButton(UIManager.ButtonType.CLEAR, any);
        EnablePlayButton(UIManager.ButtonType.DOUBLE, any);
        EnablePlayButton(UIManager.ButtonType.REMOVE, any);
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
        leftTxt.text = sec.ToString();
    }

    public void UpdateMsg(bool flag)
    {
        EnableBlocker(!flag);
        EnablePlayButton(UIManager.ButtonType.INFO, flag);
        UpdateStatusMsg(flag ? Constants.PLACE_YOUR_BETS : Constants.NO_MORE_BETS);
    }

    public void EnableBlocker(bool enabled)
    {
        blocker.SetActive(enabled);
        if (enabled)
        {
            EnablePlayButton(UIManager.ButtonType.BET, false);
        }
    }

    public void EnableInfoAnimation(bool enable)
    {
        infoBtn.GetComponent<Animator>().enabled = enable;
    }

    public void SwitchSpritePlayWin(bool win)
    {
    }

    public void EnablePasswordButton(bool enable)
    {
    }

    public void Blink()
    {
        balanceTxt.GetComponent<Animator>().Play("Blink");
    }

    public virtual void ResetHighlight()
    {
        highlight.GetComponent<Highlight>().StopHighlightAnim();
    }
}
