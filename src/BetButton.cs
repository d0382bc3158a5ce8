using Galnevio;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A number cell of the RT1 table (one of GameR.BetButtons), named by its number, "37" for 00:
/// GameController finds it by that name, which is also its seat key. A click stakes the current
/// chip on it through GameController. The stake on the cell shows in its first child's text,
/// blank when there is none.
/// </summary>
public class BetButton : MonoBehaviour
{
    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(() => GameController.Instance.SendBetRequest(name, e => { }));
    }

    /// <summary>
    /// Shows the cell's new total. A stake on the table is what the Clear, Double and Bet buttons
    /// wait for, so they are enabled here. Every caller passes false for both flags.
    /// </summary>
    public void valueUpdates(int total, bool flagA, bool flagB)
    {
        ShowStake(total);
        if (total > 0)
        {
            UIManager.Instance.EnablePlayButton(UIManager.ButtonType.CLEAR, true);
            UIManager.Instance.EnablePlayButton(UIManager.ButtonType.DOUBLE, true);
            UIManager.Instance.EnablePlayButton(UIManager.ButtonType.BET, true);
        }
    }

    public void OnUndo(int remaining)
    {
        ShowStake(remaining);
    }

    public void clear()
    {
        ShowStake(0);
    }

    void ShowStake(int chips)
    {
        transform.GetChild(0).GetComponent<Text>().text = chips > 0 ? chips.ToString() : string.Empty;
    }
}
