/*
 * Declares every call that a game screen's view answers: label updates for the user, balance,
 * room, timer, draw time, status and results, the enabling of buttons, blocker and win label, the
 * win highlight and its reset, and the power-mode display at four points of a spin.
 */
using UnityEngine;

/// <summary>
/// The view contract of a game screen. UIManager passes its calls on to the current game's view
/// through it; GameR shows the shape.
/// </summary>
public interface GameCentre
{
    bool startG { get; set; }
    Transform GetResult();
    void UpdateUsername();
    void UpdateDrawTime(string data);
    void UpdateResult(string data);
    void EnablePlayButton(UIManager.ButtonType buttonType, bool enable);
    /// <summary>
    /// The s, d and t arguments carry separate win amounts; GameDC's override passes s and d to its
    /// single and double win labels and ignores number, totalWin and t.
    /// </summary>
    void HighLightWonNumber(string number, int totalWin, int s, int d, int t);
    void UpdateGamePlayHistory(int index, string data, int bonus, string dTime);
    void UpdateBalance(string balance);
    void EnableWinLabel(bool enable);
    void CloseWinDialog();
    void CancelTweens();
    void ShowPowerModeAfterSpin(bool powerSpinMode, int powerSpinValue);
    void ShowPowerModeOnReset(bool powerSpinMode, int powerSpinValue);
    void ShowPowerModeBeforeSpin(bool powerSpinMode, int powerSpinValue);
    void ScalePowerModeOnSpin(bool powerSpinMode, int powerSpinValue);
    void UpdatePlayForChips(string chips);
    void UpdateWonChips(string chips);
    void UpdateStatusMsg(string data);
    void UpdateRoomID(string roomid);
    void UpdateTimer(int sec);
    void UpdateMsg(bool flag);
    void EnableBlocker(bool enabled);
    void EnableInfoAnimation(bool enable);
    void SwitchSpritePlayWin(bool win);
    void EnablePasswordButton(bool enable);
    void Blink();
    void ResetHighlight();
}
