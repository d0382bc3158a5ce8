/*
 * Drives the roulette table's controls and read-outs as a GameCentre behaviour, passing player
 * input to the GameController and showing its results. Init resets the shared GameController
 * state, attaches click listeners, selects the first chip and disables every play button except
 * info. The clear, bet, repeat, double and info handlers act only while their
 * HandCursorButton.btnEnbled flag is set, and reach the controller through the "Main Camera"
 * object. Results arrive through SetWheelPos, HighLightWonNumber, UpdateGamePlayHistory and the
 * timer methods, which colour numbers from the red, black and green ID lists.
 */
using Newtonsoft.Json.Linq;
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Timers;
using Galnevio;
using UnityEngine.Events;
using Random = UnityEngine.Random;

public class GameR : MonoBehaviour, GameCentre
{
    #region Variables

    #region Public Variables

    /// <summary>
    /// powerSpinImages is indexed by bonus minus one, so it must hold at least as many sprites as
    /// the largest bonus received.
    /// </summary>
    public Sprite[] powerSpinImages, winImages, selectChipsSprites;
    public Image powerspinImage, winNumberI;
    public Text version;
    public Button[] BetButtons;
    public GameObject[] selectedChip;
    public GameObject betChipPrefab;
    public Text txtRoomID, TimerTxt, txtMsg, txtInPlay, Result, splitIndicator;

    [Header("Bet Button Container")]
    public Transform buttonContainer, leftButtonContainer, midButtonContainer, rightButtonContainer;



    [Space]
    public Button clearBtn, repeatBtn, betButton, doubleBtn, infoBtn, refreshBtn, exitBtn, muteBtn, takeBtn, betBtn;
    public Sprite muteEnabled, muteDisabled;
    /// <summary>
    /// The ID lists are compared as strings; result 37 is turned into "00" before lookup, so only
    /// "00" appears here.
    /// </summary>
    public string[] redButtonID = { "1", "3", "5", "7", "9", "12", "14", "16", "18", "19", "21", "23", "25", "27", "30", "32", "34", "36" };
    public string[] blackButtonID = { "2", "4", "6", "8", "10", "11", "13", "15", "17", "20", "22", "24", "26", "28", "29", "31", "33", "35" };
    public string[] greenButtonID = { "0", "00" };
    public Transform chipHightLight;
    public bool MuteB = false;

    public Transform[] gamePlayHis;
    public float SpinTime = 15;
    public string websiteUrl = string.Empty;
    public Image TimerImage, TimerAnimImage;
    public GameObject wheel, infoPanel;

    public GameObject winMarker = null;
    public GameObject instructionPanel;
    public Image ButtonBlocker;
    public Text winNameText, winText;
    public float GameTimer;
    public GameObject spinWheelCtrl;
    [HideInInspector]
    public SpinWheelRoulette spinScriptCS;
    public WindialogR winDialog;
    public Text userNameTxt, balanceTxt;
    public GameObject starAnimPanel;

    #endregion

    #region Private Variables

    #endregion

    #endregion


    /// <summary>
    /// Returns null when Result is unassigned or destroyed, which Unity's bool conversion reports
    /// as false.
    /// </summary>
    public Transform GetResult()
    {
        Transform tr = null;
        if (Result)
        {
            tr = Result.transform;
        }
        return tr;
    }

    public bool startG { get; set; }
    /// <summary>
    /// GameController.Instance must already exist, because its play amount and bet dictionaries are
    /// cleared first.
    /// </summary>
    public void Init()
    {
        powerspinImage.gameObject.SetActive(false);
        DisableStartAnimPanel();
        GameController.Instance.inPlay = 0;
        GameController.Instance.seatBetDict.Clear();
        GameController.Instance.groupBetDict.Clear();
        winMarker.SetActive(false);

        version.text = "V " + Application.version;
        clearBtn.onClick.AddListener(ClearBtnPressed);
        repeatBtn.onClick.AddListener(RepeatBtnpressed);
        doubleBtn.onClick.AddListener(DoubleBtnPressed);
        infoBtn.onClick.AddListener(InfoBtnPressed);
        refreshBtn.onClick.AddListener(RefreshBtnPressed);
        muteBtn.onClick.AddListener(MutebtnPressed);
        // BUTTON_RT plays on every click, even when BetBtnPressed finds the button disabled.
        betBtn.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlayMusic(AudioManager.Music.BUTTON_RT);
            BetBtnPressed();
        });
        ///RESET
        foreach (GameObject g in selectedChip)
        {
            g.transform.localScale = new Vector3(1f, 1f, 1f);
            g.GetComponent<HoverButton>().selected = false;
            LeanTween.cancel(g.transform.GetChild(0).gameObject);
            g.transform.GetChild(0).gameObject.SetActive(false);
            g.transform.GetChild(0).rotation = new Quaternion(0f, 0f, 0f, 0f);
            g.transform.GetChild(1).gameObject.SetActive(false);
        }
        // The first chip becomes the current stake, and its first child turns a full circle every
        // 4 seconds until the next Init cancels the tween.
        GameController.Instance.curChip = selectedChip[0].GetComponent<HoverButton>().chips;

        selectedChip[0].GetComponent<HoverButton>().selected = true;
        selectedChip[0].transform.localScale = new Vector3(1f, 1f, 1f);
        selectedChip[0].transform.GetChild(0).gameObject.SetActive(true);
        selectedChip[0].transform.GetChild(1).gameObject.SetActive(true);
        LeanTween.rotateAround(selectedChip[0].transform.GetChild(0).gameObject, Vector3.back, 360, 4).setLoopClamp();
        SetChipHighLightPos(selectedChip[0].transform);
        // EnablePlayButton sets only the HandCursorButton flag, not Button.interactable, so each
        // handler checks the flag itself.
        EnablePlayButton(UIManager.ButtonType.BET, false);
        EnablePlayButton(UIManager.ButtonType.REPEAT, false);
        EnablePlayButton(UIManager.ButtonType.DOUBLE, false);
        EnablePlayButton(UIManager.ButtonType.CLEAR, false);
        EnablePlayButton(UIManager.ButtonType.REPEAT, false);
        EnablePlayButton(UIManager.ButtonType.INFO, true);
        // The first mute press flips this to false and shows the muteDisabled sprite with "Sound
        // Off".
        MuteB = true;

        spinScriptCS = spinWheelCtrl.GetComponent<SpinWheelRoulette>();

        EnableWinLabel(false);
        infoPanel.SetActive(false);
        wheel.GetComponent<WheelR1>().ball.gameObject.SetActive(false);
        wheel.GetComponent<WheelR1>().StartWheelSpin(8);
        UpdateStatusMsg(Constants.MIN_BET);

        winDialog.gameObject.SetActive(false);

        UpdateUsername();
    }

    /// <summary>
    /// Shows the badge only for a bonus above 1, using sprite bonus - 1 (bonus 3 shows
    /// powerSpinImages[2]); bonus 0 or 1 leaves the badge as it was.
    /// </summary>
    internal void UpdatePowerSpinImg(int powerBonus)
    {
        if (powerBonus > 1)
        {
            powerspinImage.gameObject.SetActive(true);
            powerspinImage.sprite = powerSpinImages[powerBonus == 0 ? 0 : powerBonus - 1];
        }
    }

    public void HidePowerImg()
    {
        powerspinImage.gameObject.SetActive(false);
    }

    #region Public Methods

    /// <summary>
    /// This method is used for opening the browser on click of a url
    /// </summary>
    public void OpenUrl()
    {
        Application.OpenURL(websiteUrl);
    }
    public void UpdateUsername()
    {
        userNameTxt.text = GameController.Instance.userName;
    }

    /// <summary>
    /// This method is used to update the draw time
    /// </summary>
    /// <param name="data">Draw time</param>
    public void UpdateDrawTime(string data)
    {
        if (data != string.Empty)
        {
            string[] text = data.Split(' '); //split a string into pieces based on spaces, store in array of strings.
            string[] text1 = data.Split(':'); //split a string into pieces based on colons, store in array of strings.
        }
    }
    /// <summary>
    /// The PLEASE_MAKE_BET prompt is set on every click, whether or not a clear request was sent.
    /// </summary>
    public void ClearBtnPressed()
    {
        if (clearBtn.GetComponent<HandCursorButton>().btnEnbled)
        {
            AudioManager.Instance.PlayEffects(AudioManager.Effects.GAME_BTN_RT);
            // GameObject.Find returns null when no active object is named "Main Camera", and
            // GetComponent would then throw; repeat, double and bet use the same lookup.
            GameController controller = GameObject.Find("Main Camera").GetComponent<GameController>();
            controller.SendClearRequest(false);
            EnablePlayButton(UIManager.ButtonType.CLEAR, false);
            
        }
        UpdateStatusMsg(Constants.PLEASE_MAKE_BET);
        
    }
    public void RefreshBtnPressed()
    {
    }
    public void SplitIndicatorTxtUpdate(string data)
    {
        splitIndicator.text = data;
    }
    public void InfoBtnPressed()
    {
        if (infoBtn.GetComponent<HandCursorButton>().btnEnbled)
        {
            AudioManager.Instance.PlayEffects(AudioManager.Effects.GAME_BTN_RT);
            infoPanel.GetComponent<InfoPanel>().OnHistoryPressed(false);
        }
    }
    /// <summary>
    /// Bets are sent only while the controller has a positive amount in play; SendAllBetRequest
    /// runs before SendClearRequest(true).
    /// </summary>
    public void BetBtnPressed()
    {
        if (betBtn.GetComponent<HandCursorButton>().btnEnbled)
        {
            AudioManager.Instance.PlayEffects(AudioManager.Effects.GAME_BTN_RT);
            GameController controller = GameObject.Find("Main Camera").GetComponent<GameController>();
           if(controller.inPlay>0)
            {
                controller.SendAllBetRequest();
            controller.SendClearRequest(true);
            }
        }
    }

    /// <summary>
    /// Invoke finds DisableTimerBlink by name after 25 seconds, so renaming that method stops the
    /// hide without a compile error.
    /// </summary>
    public void EnableTimerBlink()
    {
        TimerAnimImage.gameObject.SetActive(true);
        Invoke("DisableTimerBlink", 25f);
    }

    public void DisableTimerBlink()
    {
        TimerAnimImage.gameObject.SetActive(false);
    }

    public void RepeatBtnpressed()
    {
        if (repeatBtn.GetComponent<HandCursorButton>().btnEnbled)
        {
            AudioManager.Instance.PlayEffects(AudioManager.Effects.GAME_BTN_RT);
            GameController controller = GameObject.Find("Main Camera").GetComponent<GameController>();
            // Failures passed to OnError become status text.
            controller.SendRebetRequest(OnError);
        }
    }
    public void DoubleBtnPressed()
    {
        if (doubleBtn.GetComponent<HandCursorButton>().btnEnbled)
        {
            AudioManager.Instance.PlayEffects(AudioManager.Effects.GAME_BTN_RT);
            GameController controller = GameObject.Find("Main Camera").GetComponent<GameController>();
            controller.SendDoubleRequest(OnError);
        }
    }

    /// <summary>
    /// Header.Mute runs before MuteB flips; the sprite and label then follow the new value, true
    /// meaning "Sound On".
    /// </summary>
    public void MutebtnPressed()
    {
        UIManager.Instance.header.GetComponent<Header>().Mute();
        MuteB = !MuteB;
        if (MuteB)
        {
            muteBtn.GetComponent<Image>().sprite = muteEnabled;
            muteBtn.transform.GetChild(0).GetComponent<Text>().text = "Sound On";
        }
        else
        {
            muteBtn.GetComponent<Image>().sprite = muteDisabled;
            muteBtn.transform.GetChild(0).GetComponent<Text>().text = "Sound Off";
        }
    }
    /// <summary>
    /// This method is used to update the date shown on the panal
    /// </summary>
    /// <param name="data">Data to be shown on the panal</param>
    public void UpdateResult(string data)
    {
        Result.text = data;
    }


    /// <summary>
    /// ButtonType values other than these five leave every button unchanged.
    /// </summary>
    public void EnablePlayButton(UIManager.ButtonType buttonType, bool enable)
    {
        switch (buttonType)
        {
            case UIManager.ButtonType.CLEAR:
                clearBtn.GetComponent<HandCursorButton>().btnEnbled = enable;
                break;
            case UIManager.ButtonType.DOUBLE:
                doubleBtn.GetComponent<HandCursorButton>().btnEnbled = enable;
                break;
            case UIManager.ButtonType.REPEAT:
                repeatBtn.GetComponent<HandCursorButton>().btnEnbled = enable;
                break;
            case UIManager.ButtonType.INFO:
                infoBtn.GetComponent<HandCursorButton>().btnEnbled = enable;
                break;

            case UIManager.ButtonType.BET:
                betBtn.GetComponent<HandCursorButton>().btnEnbled = enable;
                break;
        }
    }


    #endregion

    #region Local Methods
    /// <summary>
    /// Exceptions other than these two produce no message.
    /// </summary>
    private void OnError(Exception e)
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

    public int singleBetWinChips { get; set; }
    public int doubleBetWinChips { get; set; }
    public int tripleBetWinChips { get; set; }
    public int totalBetWinChips { get; set; }
    /// <summary>
    /// This method shows the win prize received for the winning number
    /// </summary>
    /// <param name="number">Wining number</param>
    /// <param name="totalWin">Total win</param>
    public void HighLightWonNumber(string number, int totalWin, int s, int d, int t)
    {
        totalBetWinChips = 0;
        GameObject winningNumber = GameObject.Find((number)).gameObject;
        totalBetWinChips = totalWin;
        EnableWinLabel(true);
        AudioManager.Instance.wheelSpinSound.Stop();
        if (totalBetWinChips > 0)
        {
            AudioManager.Instance.wheelSpinSound.Stop();
            AudioManager.Instance.PlayEffects(AudioManager.Effects.WIN_RT);
            winText.text = totalBetWinChips.ToString();
            ShowStartAnimPanel();
        }
        else
        {
            AudioManager.Instance.PlayEffects(AudioManager.Effects.NO_WIN_RT);
            winText.text = "0";
        }
        
        UpdateStatusMsg(Constants.PLACE_YOUR_BETS);
    }

    /// <summary>
    /// The Animator needs a state named "StartPanelAnim"; name-based Invoke hides the panel after 5
    /// seconds.
    /// </summary>
    private void ShowStartAnimPanel()
    {
        starAnimPanel.SetActive(true);
        starAnimPanel.GetComponent<Animator>().Play("StartPanelAnim");
        Invoke("DisableStartAnimPanel", 5f);
    }

    private void DisableStartAnimPanel()
    {
        starAnimPanel.SetActive(false);
    }

    /// <summary>
    /// This method provide the win prize based on the lenght of the group
    /// </summary>
    private int winPrizes(int length)
    {
        int TBetValue = 0;
        switch (length)
        {
            case 1:
                TBetValue = 35;
                break;
            case 2:
                TBetValue = 17;
                break;
            case 3:
                TBetValue = 11;
                break;
            case 4:
                TBetValue = 8;
                break;
            case 5:
                TBetValue = 6;
                break;
            case 6:
                TBetValue = 5;
                break;
            case 12:
                TBetValue = 2;
                break;
            case 18:
                TBetValue = 1;
                break;
        }
        return TBetValue;
    }

    /// <summary>
    /// Fills history slot index, which must lie in gamePlayHis: 37 shows as "00", child 0 holds the
    /// coloured number, child 1 the power-spin sprite and child 2 dTime.
    /// </summary>
    public void UpdateGamePlayHistory(int index, string data, int bonus, string dTime)
    {
        if (data == "37")
        {
            data = "00";
        }

        // A value in none of the lists keeps the colour of the slot's previous result.
        foreach (string item in blackButtonID)
        {
            if (data == item)
            {
                gamePlayHis[index].GetChild(0).GetComponent<Text>().color = Color.black;
            }
        }

        foreach (string item in redButtonID)
        {
            if (data == item)
            {
                gamePlayHis[index].GetChild(0).GetComponent<Text>().color = Color.red;
            }
        }

        if (data == "0" || data == "00")
        {
            gamePlayHis[index].GetChild(0).GetComponent<Text>().color = Color.green;

        }
        gamePlayHis[index].GetChild(2).GetComponent<Text>().text = dTime;

        // Bonus 0 and 1 both map to sprite 0; bonus 4 shows powerSpinImages[3].
        gamePlayHis[index].GetChild(1).GetComponent<Image>().sprite = powerSpinImages[(bonus) == 0 ? 0 : bonus - 1];

        if (index < gamePlayHis.Length)
        {
            gamePlayHis[index].GetChild(0).GetComponent<Text>().text = data;
        }
    }

    /// <summary>
    /// This method quits the game when the escape key is pressed
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Quit();
        }
    }

    public void UpdateBalance(string balance) => balanceTxt.text = balance;

    public void EnableWinLabel(bool enable)
    {
        winText.enabled = enable;
    }

    /// <summary>
    /// fillAmount is (119 - progress) / 119: progress 119 gives an empty ring, 60 gives about 0.5,
    /// 0 a full ring.
    /// </summary>
    public void TimerProgress(int progress)
    {
        float elapsed = 119f - progress;
        TimerImage.fillAmount = elapsed / 119f;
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

    /// <summary>
    /// With power mode off this passes 1, which UpdatePowerSpinImg ignores, so the badge keeps its
    /// previous state.
    /// </summary>
    public void ShowPowerModeOnReset(bool powerSpinMode, int powerSpinValue)
    {
        UpdatePowerSpinImg(powerSpinMode ? powerSpinValue : 1);
    }

    /// <summary>
    /// The powerSpinMode flag is not consulted; only the value decides whether the badge shows.
    /// </summary>
    public void ShowPowerModeBeforeSpin(bool powerSpinMode, int powerSpinValue)
    {
        UpdatePowerSpinImg(powerSpinValue);
    }

    public void ScalePowerModeOnSpin(bool powerSpinMode, int powerSpinValue)
    {
    }

    public void UpdatePlayForChips(string chips) => txtInPlay.text = chips;
    public void UpdateWonChips(string chips) => winText.text = chips;

    /// <summary>
    /// Only BET_SAVED sets a colour, and no other message resets it, so later messages keep the
    /// last colour set.
    /// </summary>
    public void UpdateStatusMsg(string data)
    {
        txtMsg.text = data;
        Debug.Log(data);
        infoPanel.GetComponent<InfoPanel>().infoMsg.text = data;
        if (data == Constants.BET_SAVED)
        {
            txtMsg.color = Color.green;
        }
    }

    private void HideMsg()
    {
        txtMsg.text = string.Empty;
    }

    /// <summary>
    /// Invoke locates hideIns by name after 3 seconds.
    /// </summary>
    private void ShowInstructionPanel()
    {
        instructionPanel.SetActive(true);
        Invoke("hideIns", 3f);
    }

    private void hideIns()
    {
        instructionPanel.SetActive(false);
    }

    private void Quit()
    {
        UIManager.Instance.header.GetComponent<Header>().CloseTripleChance();
    }

    public void ShowWindialog(string win)
    {

    }
    private void DisableWinD()
    {
        winDialog.gameObject.SetActive(false);
    }
    /// <summary>
    /// The local position is set after reparenting, placing the highlight 4.3 units below the
    /// chip's centre in the shared parent's space.
    /// </summary>
    public void SetChipHighLightPos(Transform chip)
    {
        chipHightLight.SetParent(chip.parent);
        chipHightLight.localPosition = new Vector3(chip.localPosition.x, chip.localPosition.y - 4.3f, 0);
    }
    /// <summary>
    /// WheelR1 receives the raw number, possibly "37", before it becomes "00" for colouring and
    /// display; SpinWheelRoulette converts "00" back to 37 and snaps the wheel without the ball
    /// run.
    /// </summary>
    internal void SetWheelPos(string number)
    {
        wheel.GetComponent<WheelR1>().SetBallPos(number);
        if (number == "37")
        {
            number = "00";
        }
        foreach (string item in blackButtonID)
        {
            if (number == item)
            {
                Result.color = Color.black;
            }
        }
        foreach (string item in redButtonID)
        {
            if (number == item)
            {
                Result.color = Color.red;
            }
        }
        if (number == "0" || number == "00")
        {
            Result.color = Color.green;

        }

        Result.transform.parent.gameObject.SetActive(true);
        Result.text = number;
        spinWheelCtrl.GetComponent<SpinWheelRoulette>().startWheelRotationImmediate(number, 0, true);
    }

    /// <summary>
    /// Inserts "RT" at the middle: "12345" has mid 2, giving "12RT345", with an odd length's extra
    /// character in the second half. IDs shorter than 2 get "RT" appended, so "7" becomes "7RT".
    /// </summary>
    public void UpdateRoomID(string roomid)
    {
        if (roomid.Length >= 2)
        {
            int mid = roomid.Length / 2;
            string firstHalf = roomid.Substring(0, mid);
            string secondHalf = roomid.Substring(mid, roomid.Length - mid);
            roomid = firstHalf + "RT" + secondHalf;
        }
        else
        {
            roomid = roomid + "RT";
        }

        txtRoomID.text = roomid;
        UIManager.Instance.header.GetComponent<Header>().UpdateGameID(roomid);
    }

    /// <summary>
    /// Six seconds or fewer show red, 7 to 180 dark green, and above 180 the colour is left
    /// unchanged.
    /// </summary>
    public void UpdateTimer(int sec)
    {
        if (sec <= 6)
        {
            TimerTxt.color = Color.red;
        }
        else if (sec >= 6 && sec <= 180)
        {
            TimerTxt.color = new Color32(0, 143, 0, 255);
        }

        TimerTxt.text = sec.ToString("D");

        TimerProgress(sec);

    }

    /// <summary>
    /// false closes betting: the blocker covers the buttons and NO_MORE_BETS shows; true clears the
    /// message and removes the blocker.
    /// </summary>
    public void UpdateMsg(bool flag)
    {
        if (!flag)
        {
            ButtonBlocker.gameObject.SetActive(true);
            UpdateStatusMsg(Constants.NO_MORE_BETS);
        }
        else
        {
            UpdateStatusMsg(string.Empty);
            ButtonBlocker.gameObject.SetActive(false);
        }
    }

    public void EnableBlocker(bool enabled)
    {
        if (enabled)
        {
            ButtonBlocker.gameObject.SetActive(true);
        }
        else
        {
            ButtonBlocker.gameObject.SetActive(false);
        }
    }

    public void EnableInfoAnimation(bool enable)
    {
    }

    public void SwitchSpritePlayWin(bool win)
    {
    }

    public void EnablePasswordButton(bool enable)
    {
    }

    public void Blink()
    {
    }

    public void ResetHighlight()
    {
    }

    #endregion
}
