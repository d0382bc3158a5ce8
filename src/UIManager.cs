/*
 * Keeps one UIManager reachable through Instance, set in Awake. SwitchGame destroys any loaded
 * game object, loads the new one through GameScenes, and copies that game's wheel (and, for RT1,
 * its win marker and chip array), its "Win" text and its optional "Highlight" child into fields
 * here. Only then does it hook up GameController and send the spawn request. Most round display
 * calls pass through View to the loaded game's GameCentre and do nothing while game is null. The
 * remember-me flag and user name are read from PlayerPrefs in Start and written back only by
 * SaveUser.
 */
using System.Collections.Generic;
using Galnevio;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The screen's single entry point: it holds the main scene's panels, opens and closes the game
/// scenes, and passes the round's display calls on to the current game's view (its GameCentre).
/// </summary>
public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Passed to GameScenes.Load, and in SwitchGame it picks which game component the wheel is read
    /// from.
    /// </summary>
    public enum GameType
    {
        TC1,
        GameS2W,
        DOUBLE_CHANCE,
        GameJJ1,
        Game16C,
        Game52C,
        RT1
    }

    public enum ButtonType
    {
        CLEAR,
        DOUBLE,
        REPEAT,
        INFO,
        BET,
        ODDS,
        EVENS,
        REMOVE
    }

    /// <summary>
    /// Each Awake overwrites it, so the most recently awoken UIManager wins; it is null before any
    /// Awake has run.
    /// </summary>
    public static UIManager Instance { get; private set; }

    /// <summary>
    /// game is the loaded game object; wheel, highlight, winMarker and selectedChip are copied from
    /// it by SwitchGame and set to null by UnloadGameScene.
    /// </summary>
    public GameObject frontPanel, login, lobby, header, game, wheel, highlight, winMarker;
    public GameObject infoPanel, alertDialog, retryConPanel, networkErrorPanel, updateDialog;
    public GameObject[] selectedChip;
    public Text winTxt;
    public PrinterJob printJob;
    public GameType gameType;
    public bool rememberMe;

    /// <summary>
    /// Tickets print unless this is turned off.
    /// </summary>
    public bool Print = true;

    /// <summary>
    /// Set from the server's init and auto_claim answers.
    /// </summary>
    public bool AutoClaim { get; set; }

    /// <summary>
    /// Write-only, and with no null check, unlike the forwards below: setting it needs a loaded
    /// game.
    /// </summary>
    public bool startG
    {
        set { View.startG = value; }
    }

    /// <summary>
    /// Looked up on every call rather than stored, so it always follows the current game and gives
    /// null once game is null.
    /// </summary>
    private GameCentre View
    {
        get { return game != null ? game.GetComponent<GameCentre>() : null; }
    }

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// A remembered name is put back in the login field.
    /// </summary>
    private void Start()
    {
        // Needs children named "RememberMe" and "NameInput" under login, or Find returns null and
        // this line throws.
        Toggle remember = login.transform.Find("RememberMe").GetComponent<Toggle>();
        // A missing key reads as 0, so remember-me is off on a first run.
        rememberMe = PlayerPrefs.GetInt("RememberMe", 0) == 1;
        remember.isOn = rememberMe;
        // Only the field changes here; PlayerPrefs is not touched until SaveUser.
        remember.onValueChanged.AddListener(on => rememberMe = on);
        if (rememberMe)
        {
            login.transform.Find("NameInput").GetComponent<InputField>().text = PlayerPrefs.GetString("UserName", string.Empty);
        }
    }

    /// <summary>
    /// Opens the game scene for the joined room and asks the server for the player's place in it.
    /// </summary>
    public void SwitchGame(GameType type)
    {
        // Passing the current game's own name means any loaded game is always destroyed; with no
        // game, the empty name matches nothing.
        UnloadGameScene(game != null ? game.name : string.Empty);
        game = GameScenes.Load(type);
        gameType = type;
        // All seven GameType values have a case. Only RT1 also refills winMarker and selectedChip
        // and runs Init; for other games those fields stay null after the unload above.
        switch (type)
        {
            case GameType.TC1:
                wheel = game.GetComponent<Game>().wheel;
                break;
            case GameType.GameS2W:
                wheel = game.GetComponent<GameSpin>().wheel;
                break;
            case GameType.DOUBLE_CHANCE:
                wheel = game.GetComponent<GameDC>().wheel;
                break;
            case GameType.GameJJ1:
                wheel = game.GetComponent<GameJoker>().wheel;
                break;
            case GameType.Game16C:
                wheel = game.GetComponent<GameJoker16C>().wheel;
                break;
            case GameType.Game52C:
                wheel = game.GetComponent<Game52C>().wheel;
                break;
            case GameType.RT1:
                GameR gameR = game.GetComponent<GameR>();
                wheel = gameR.wheel;
                winMarker = gameR.winMarker;
                selectedChip = gameR.selectedChip;
                gameR.Init();
                break;
        }
        // Every game object must have a "Win" child with a Text component, while "Highlight" is
        // optional and may leave highlight null.
        winTxt = game.transform.Find("Win").GetComponent<Text>();
        Transform found = game.transform.Find("Highlight");
        highlight = found != null ? found.gameObject : null;
        frontPanel.SetActive(false);
        header.GetComponent<Header>().EnableCloseGameBtn(true);
        // Applies the header's current mute state to the newly loaded game.
        AudioManager.Instance.Mute(header.GetComponent<Header>().muted);
        // These GameController calls come last, after game, wheel and winTxt already point at the
        // new game.
        GameController.Instance.AddListener();
        GameController.Instance.SendSpawnRequest();
    }

    /// <summary>
    /// Does nothing unless sceneName matches the loaded game's name. Destroy takes effect at the
    /// end of the frame, but game is set to null at once, so View and the forwards stop working
    /// right away.
    /// </summary>
    public void UnloadGameScene(string sceneName)
    {
        if (game != null && game.name == sceneName)
        {
            Destroy(game);
            game = null;
            wheel = null;
            highlight = null;
            winMarker = null;
            selectedChip = null;
        }
    }

    public void RestLoginAndLobby(bool showLogin, bool showLobby)
    {
        login.SetActive(showLogin);
        lobby.SetActive(showLobby);
    }

    public void EnableHeader(bool enable)
    {
        header.SetActive(enable);
    }

    public void SaveUser()
    {
        PlayerPrefs.SetInt("RememberMe", rememberMe ? 1 : 0);
        // With remember-me off, an empty name is stored, which wipes any name saved earlier; Save
        // writes the values to disk immediately.
        PlayerPrefs.SetString("UserName", rememberMe ? login.transform.Find("NameInput").GetComponent<InputField>().text : string.Empty);
        PlayerPrefs.Save();
    }

    public void ShowUpdateDialog()
    {
        updateDialog.SetActive(true);
    }

    public void ShowMsgPopUp(string msg)
    {
        alertDialog.GetComponent<AlertDialog>().SetText(msg);
        // The dialog is reused, so its button is re-enabled on every call in case an earlier use
        // turned it off.
        alertDialog.GetComponent<AlertDialog>().ButtonEnable(true);
        alertDialog.SetActive(true);
    }

    public void OnHistoryPressed(bool useDate)
    {
        infoPanel.GetComponent<InfoPanel>().OnHistoryPressed(useDate);
    }

    public void OnCloseInfoDialog()
    {
        infoPanel.GetComponent<InfoPanel>().OnCloseInfoDialog();
    }

    /// <summary>
    /// Section 1, 2 or 3 is the single, double or triple bet table.
    /// </summary>
    public void PopulatePaySlip(ISFSArray slots, int section)
    {
        // Each slot supplies its "seat", "chip" and "winPrize" values; an empty array passes an
        // empty list on.
        List<PayslipSlot> payslipSlots = new List<PayslipSlot>();
        foreach (SFSObject slot in slots)
        {
            payslipSlots.Add(new PayslipSlot(slot.GetText("seat"), slot.GetInt("chip"), slot.GetInt("winPrize")));
        }
        infoPanel.GetComponent<InfoPanel>().PopulatePaySlip(payslipSlots, section);
    }

    public void UpdateTxtColor(Text txt, Color32 color)
    {
        txt.color = color;
    }

    public void UpdateBalance(int balance)
    {
        // The header always gets the number, but the game view gets it as a string only while a
        // game is loaded.
        header.GetComponent<Header>().UpdateBalChip(balance);
        View?.UpdateBalance(balance.ToString());
    }

    public void UpdateUserName(string userName)
    {
        header.GetComponent<Header>().UpdateUsername(userName);
        View?.UpdateUsername();
    }

    /// <summary>
    /// One-line forwards to the loaded GameCentre; each is a no-op when no game is loaded.
    /// </summary>
    public void UpdateTimer(int sec) => View?.UpdateTimer(sec);
    public void UpdateStatusMsg(string msg) => View?.UpdateStatusMsg(msg);
    public void UpdateInPlayChips(string chips) => View?.UpdatePlayForChips(chips);
    public void UpdateRoomID(string roomID) => View?.UpdateRoomID(roomID);
    public void UpdateDrawTime(string drawTime) => View?.UpdateDrawTime(drawTime);
    public void UpdateMsg(bool playstatus) => View?.UpdateMsg(playstatus);
    public void EnableBlocker(bool enable) => View?.EnableBlocker(enable);
    public void EnablePlayButton(ButtonType buttonType, bool enable) => View?.EnablePlayButton(buttonType, enable);
    public void EnableInfoAnimation(bool enable) => View?.EnableInfoAnimation(enable);
    public void EnableWinLabel(bool enable) => View?.EnableWinLabel(enable);
    public void SwitchSpritePlayWin(bool win) => View?.SwitchSpritePlayWin(win);
    public void UpdatePowerModeBeforeSpin(bool mode, int value) => View?.ShowPowerModeBeforeSpin(mode, value);
    public void UpdatePowerModeOnRest(bool mode, int value) => View?.ShowPowerModeOnReset(mode, value);
    /// <summary>
    /// Takes (value, mode) but calls ScalePowerModeOnSpin with (mode, value), so the order differs
    /// from the sibling power-mode methods.
    /// </summary>
    public void UpdatePowerModeOnSpin(int value, bool mode) => View?.ScalePowerModeOnSpin(mode, value);
    public void UpdatePowerModeAfterSpin(bool mode, int value) => View?.ShowPowerModeAfterSpin(mode, value);
    public void EnablePasswordButton(bool enable) => View?.EnablePasswordButton(enable);
    public void CloseWinDialog() => View?.CloseWinDialog();
    public void Blink() => View?.Blink();
    public void ResetHighlight() => View?.ResetHighlight();
    public void UpdateWonChips(string chips) => View?.UpdateWonChips(chips);
    public void CancelTweens() => View?.CancelTweens();
    public void UpdateResult(string result) => View?.UpdateResult(result);
    public void HighlightWonNumber(string number, int totalWon, int single, int doubleW, int triple) => View?.HighLightWonNumber(number, totalWon, single, doubleW, triple);
    public void UpdateGamePlayHistory(int slot, string text, int bonus, string time) => View?.UpdateGamePlayHistory(slot, text, bonus, time);

    /// <summary>
    /// Has no null check: it needs a loaded game whose GetResult object carries a Text component.
    /// </summary>
    public Text GetResultTxt()
    {
        return View.GetResult().GetComponent<Text>();
    }
}
