using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A stake holder of FC1: a card seat named by its card key (suit digit, rank), or a group
/// button, and it shows the stake on it.
/// </summary>
public class Button52C : MonoBehaviour
{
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
