using UnityEngine;

/// <summary>
/// Screen controller of the double chance table (DC1): singles and doubles, two reels.
/// </summary>
public class GameDC : Game
{
    /// <summary>
    /// The marker on the chosen chip; it is hidden while the result spins.
    /// </summary>
    public void EnableChipHighlight(bool enable)
    {
        chipHighlight.SetActive(enable);
    }

    public override void HighLightWonNumber(string number, int totalWin, int s, int d, int t)
    {
        ShowWin(winSingleBetSlotInfoUI, s);
        ShowWin(winDoubleBetSlotInfoUI, d);
    }
}
