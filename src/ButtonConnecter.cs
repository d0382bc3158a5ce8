using Galnevio;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A group cell of the RT1 table: a stake on all the numbers in ConnectButtons (number cell names,
/// "37" for 00) at once. Its name is its key in GameController's group stakes (seat), so it is
/// found by name. The group id sent with a stake comes from the count of its numbers, and for 12
/// and 18 numbers from _groupBetTypes. A click stakes the current chip on the group through
/// GameController. The stake shows in its first child's text, blank when there is none.
/// </summary>
public class ButtonConnecter : MonoBehaviour
{
    /// <summary>
    /// C1-C3: the dozens 1-12, 13-24, 25-36. R1-R3: the table's rows from the top, 3 to 36, 2 to
    /// 35, 1 to 34. FH and SH: 1-18 and 19-36.
    /// </summary>
    public enum GroupBetType
    {
        C1, C2, C3, R1, R2, R3, FH, SH, RED, BLACK, ODD, EVEN
    }

    public string[] ConnectButtons;
    public GroupBetType _groupBetTypes;

    public string seat
    {
        get { return name; }
    }

    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(() => GameController.Instance.SendGroupBetRequest(seat, name, e => { }));
    }

    /// <summary>
    /// Shows the group's new total and, as on a number cell, enables Clear, Double and Bet once a
    /// stake is on it. Every caller passes false for both flags.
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
