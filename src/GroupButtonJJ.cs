using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A rank or suit group of the card games (AK, AQ, AJ, AA, AH, AD, AC, AS). ConnectButtons names
/// its card seats. It keeps how many group bets it took, their chips, and per card (by the card's
/// other digit) how many of them reached it, and it shows a value.
/// </summary>
public class GroupButtonJJ : MonoBehaviour
{
    public int GroupbetCount;
    public List<int> chipValueHistory = new List<int>();
    public string[] ConnectButtons;
    public int[] childBetValue = new int[10];
    public Text value;

    public void valueUpdates(int chip)
    {
        value.text = chip > 0 ? chip.ToString() : string.Empty;
    }

    /// <summary>
    /// chip is what is left after chips were taken off.
    /// </summary>
    public void OnUndo(int chip)
    {
        valueUpdates(chip);
    }
}
