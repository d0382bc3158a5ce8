using System;
using Galnevio;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A seat of the number games, named by its key ("7", "07", "347"); its Text shows the stake on
/// it. A click places the current chip, or in the view's remove mode takes it back.
/// </summary>
public class UISetup : MonoBehaviour
{
    public void OnClick()
    {
        GameController controller = GameController.Instance;
        Game game = UIManager.Instance.game.GetComponent<Game>();
        if (!game.removeMode)
        {
            controller.SendBetRequest(name, game.OnError);
            return;
        }
        int stake;
        if (controller.seatBetDict.TryGetValue(name, out stake) && stake > 0)
        {
            controller.SendClearSingleBetRequest(Math.Min(controller.curChip, stake), name);
        }
    }

    /// <summary>
    /// Shows the seat's new total; animate is false where the server, not the player, set it.
    /// </summary>
    public void valueUpdates(int total, bool animate = true)
    {
        transform.GetChild(0).GetComponent<Text>().text = total > 0 ? total.ToString() : string.Empty;
        if (animate && total > 0)
        {
            GetComponent<Animator>().Play("ChipPlaced");
        }
    }

    public void OnUndo(int remaining)
    {
        valueUpdates(remaining, false);
    }

    public void clear(bool animate)
    {
        valueUpdates(0, animate);
    }
}
