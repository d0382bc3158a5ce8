using UnityEngine;

/// <summary>
/// On the "Canvas": clears the chips off the current game's board and locks the card boards when
/// betting closes.
/// </summary>
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Every seat of the board shows no chips afterwards, whatever the flags.
    /// </summary>
    public void clrAction(bool timeOver = false, bool flag = false)
    {
        foreach (UISetup seat in FindObjectsOfType<UISetup>())
        {
            seat.clear(false);
        }
        foreach (ButtonJJ seat in FindObjectsOfType<ButtonJJ>())
        {
            seat.valueUpdates(0);
        }
        foreach (GroupButtonJJ group in FindObjectsOfType<GroupButtonJJ>())
        {
            group.valueUpdates(0);
        }
        foreach (Button52C seat in FindObjectsOfType<Button52C>())
        {
            seat.valueUpdates(0);
        }
    }

    public void DisablePlay(bool disable)
    {
        UIManager.Instance.EnableBlocker(disable);
    }
}
