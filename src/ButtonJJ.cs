using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A card seat of JJ1 and SC1, named by its card key (rank digit, suit digit). It shows the
/// stake on the card and keeps the group bets that reached it: how many, from which groups, and
/// whether the last one was a suit row.
/// </summary>
public class ButtonJJ : MonoBehaviour
{
    public int groupBetCount;
    public List<string> parentName = new List<string>();
    public bool lastbetGroup;
    public Text value;

    public void valueUpdates(int chip)
    {
        value.text = chip > 0 ? chip.ToString() : string.Empty;
    }

    /// <summary>
    /// chip is what is left on the card after chips were taken off.
    /// </summary>
    public void OnUndo(int chip)
    {
        valueUpdates(chip);
    }
}
