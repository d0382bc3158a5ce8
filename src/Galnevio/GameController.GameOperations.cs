/*
 * Runs the end-of-round and cleanup steps of the game controller. A coroutine waits, resets the
 * table for the active game type and reveals the result. Further helpers blank the history rows,
 * stop play and restore the current chip. The switch on UIManager.Instance.gameType picks the
 * per-game work. The result-text pop-in and balance refresh after it run for every game type,
 * including ones without a case. LoginController calls ClearHistory, StopGame and Reset, together
 * with Clear and StopAllCoroutines, when the player logs out, leaves a game room or loses the
 * connection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Galnevio
{
  /// <summary>
  ///
  /// Handles generic game operations
  /// </summary>
  public partial class GameController : MonoBehaviour
  {
    public enum RandomBet
    {
      FULL,
      PARTIAL,
      NONE
    };


    /// <summary>
    /// Coroutine that receives the round outcome as text in number and the amount won in totalWin.
    /// WaitForSecondsRealtime ignores Time.timeScale, so the result stays on screen for 8 real
    /// seconds before any reset. Every listed branch calls SendClearRequest(false) and rewrites the
    /// in-play chip display. RT1 is the exception: it clears only when nothing was won.
    /// </summary>
    IEnumerator Res(string number, int totalWin)
    {
      yield return new WaitForSecondsRealtime(8);
      switch (UIManager.Instance.gameType)
      {
        case UIManager.GameType.TC1:
          {
            SendClearRequest(false);
            UIManager.Instance.UpdateInPlayChips("0");
            break;
          }
        case UIManager.GameType.GameS2W:
          {
            SendClearRequest(false);
            UIManager.Instance.game.GetComponent<GameSpin>().EnablePlayButton(UIManager.ButtonType.REPEAT, false);
            UIManager.Instance.UpdateInPlayChips(string.Empty);
            break;
          }
        case UIManager.GameType.DOUBLE_CHANCE:
          {
            SendClearRequest(false);
            UIManager.Instance.UpdateInPlayChips(string.Empty);
            break;
          }

        case UIManager.GameType.GameJJ1:
        case UIManager.GameType.Game16C:
        case UIManager.GameType.Game52C:
          {
            SendClearRequest(false);
            UIManager.Instance.EnablePlayButton(UIManager.ButtonType.REPEAT, false);
            // Unlike TC1, which shows "0", and the blank used by S2W and double chance, these
            // three types show the current inPlay total.
            UIManager.Instance.UpdateInPlayChips(inPlay.ToString());
            break;
          }
        // The extra one-second wait uses scaled time. Bets are cleared only when totalWin is 0 or
        // less, so a winning round keeps its bets on the table.
        case UIManager.GameType.RT1:
          {
            yield return new WaitForSeconds(1);
            if (totalWin <= 0)
            {
              SendClearRequest(false);
            }

            // "00" is remapped so int.Parse and the button index can tell it apart from zero. For
            // example, "00" becomes "37", giving PlayNumberSounds(37) and BetButtons[37], whereas
            // int.Parse("00") would give 0.
            if (number == "00")
            {
              number = "37";
            }

            AudioManager.Instance.PlayNumberSounds(int.Parse(number));
            UIManager.Instance.game.GetComponent<GameR>().winMarker.SetActive(true);
            UIManager.Instance.game.GetComponent<GameR>().Result.transform.parent.gameObject.SetActive(true);

            if (number == "00")
            {
              number = "37";
            }

            // Setting transform.parent keeps the world position. The marker is first made a child
            // of the winning button and snapped to it with a zero local position. It is then moved
            // under the container's parent, so it stays at that spot without belonging to the
            // button.
            UIManager.Instance.winMarker.transform.parent =
              UIManager.Instance.game.GetComponent<GameR>().BetButtons[int.Parse(number)].transform;
            UIManager.Instance.winMarker.transform.localPosition = new Vector3(0, 0, 0);
            UIManager.Instance.winMarker.transform.parent =
              UIManager.Instance.game.GetComponent<GameR>().buttonContainer.parent;
            yield return new WaitForSeconds(1);

            // The colour sound is picked by string comparison against the black and red ID arrays.
            // Because "00" is already "37", the green check below covers both zero outcomes.
            for (int i = 0; i < UIManager.Instance.game.GetComponent<GameR>().blackButtonID.Length; i++)
            {
              if (number == UIManager.Instance.game.GetComponent<GameR>().blackButtonID[i])
              {
                AudioManager.Instance.PlayEffects(AudioManager.Effects.BLACK);
              }
            }

            for (int i = 0; i < UIManager.Instance.game.GetComponent<GameR>().redButtonID.Length; i++)
            {
              if (number == UIManager.Instance.game.GetComponent<GameR>().redButtonID[i])
              {
                AudioManager.Instance.PlayEffects(AudioManager.Effects.RED);
              }
            }

            if (number == "0" || number == "37")
            {
              AudioManager.Instance.PlayEffects(AudioManager.Effects.GREEN);
            }

            UIManager.Instance.UpdateInPlayChips(inPlay.ToString());
            // powerSpinValue is reset to 1 only outside power spin mode, so while powerSpinMode is
            // set the value carries over to the next round.
            if (!gameController.powerSpinMode)
            {
              gameController.powerSpinValue = 1;
            }

            break;
          }
      }

      // Running tweens on the result text are cancelled first so they do not fight the new one. An
      // instant scale to zero, then activation and a 0.3 s grow to full size, make the text pop
      // in.
      LeanTween.cancel(UIManager.Instance.GetResultTxt().gameObject);
      LeanTween.scale(UIManager.Instance.GetResultTxt().gameObject, new Vector3(0, 0, 0), 0).setOnComplete(() =>
      {
        UIManager.Instance.GetResultTxt().gameObject.SetActive(true);
        LeanTween.scale(UIManager.Instance.GetResultTxt().gameObject, new Vector3(1, 1, 1), 0.3f);
      });

      // The balance display is refreshed last, after any game-specific reset.
      UIManager.Instance.UpdateBalance(balance);
    }

    /// <summary>
    /// Blanks each history row by writing empty text and 0. The row count depends on the game: 15
    /// for TC1, 12 for double chance and 10 for the other listed types. A game type with no case
    /// blanks no rows, yet spinHistoryDict is still cleared.
    /// </summary>
    public void ClearHistory()
    {
      switch (UIManager.Instance.gameType)
      {
        case UIManager.GameType.TC1:
          {
            for (int i = 0; i < 15; i++)
            {
              UIManager.Instance.UpdateGamePlayHistory(i, string.Empty, 0, string.Empty);
            }

            break;
          }
        case UIManager.GameType.GameS2W:
          {
            for (int i = 0; i < 10; i++)
            {
              UIManager.Instance.UpdateGamePlayHistory(i, string.Empty, 0, string.Empty);
            }

            break;
          }
        case UIManager.GameType.DOUBLE_CHANCE:
          {
            for (int i = 0; i < 12; i++)
            {
              UIManager.Instance.UpdateGamePlayHistory(i, string.Empty, 0, string.Empty);
            }

            break;
          }
        case UIManager.GameType.GameJJ1:
          {
            for (int i = 0; i < 10; i++)
            {
              UIManager.Instance.UpdateGamePlayHistory(i, string.Empty, 0, string.Empty);
            }

            break;
          }

        case UIManager.GameType.Game16C:
          {
            for (int i = 0; i < 10; i++)
            {
              UIManager.Instance.UpdateGamePlayHistory(i, string.Empty, 0, string.Empty);
            }

            break;
          }

        case UIManager.GameType.Game52C:
          {
            for (int i = 0; i < 10; i++)
            {
              UIManager.Instance.UpdateGamePlayHistory(i, string.Empty, 0, string.Empty);
            }

            break;
          }
      }

      spinHistoryDict.Clear();
    }

    /// <summary>
    /// Mutes audio and marks the game as not started. Running coroutines are not touched here,
    /// which is why the teardown paths in LoginController also call StopAllCoroutines.
    /// </summary>
    public void StopGame()
    {
      AudioManager.Instance.Mute(true);
      gameStarted = false;
    }

    /// <summary>
    /// Restores curChip from the first selected chip's HoverButton. When selectedChip is null,
    /// curChip keeps whatever value it had.
    /// </summary>
    public void Reset()
    {
      if (UIManager.Instance.selectedChip != null)
        curChip = UIManager.Instance.selectedChip[0].GetComponent<HoverButton>().chips;
    }
  }
}

/// <summary>
/// Serializable record of one ticket: its ID, its game ID, its time text and a map from string keys
/// to int values. The constructor stores the caller's dictionary reference in place of the empty
/// default, so later changes the caller makes to that dictionary show through here.
/// </summary>
[Serializable]
public class MultiBet
{
  public string ticketID;
  public string gameID;
  public string ticketTime;


  public Dictionary<string, int> multibetDict = new Dictionary<string, int>();

  public MultiBet(string gId, string tickID, Dictionary<string, int> dict, string tickTime)
  {
    gameID = gId;
    ticketID = tickID;
    multibetDict = dict;
    ticketTime = tickTime;
  }
}
