using Galnevio;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The bar over the lobby and the games: the player's name, balance and game id, and the close
/// game, logout, mute and auto-claim controls.
/// </summary>
public class Header : MonoBehaviour
{
    public Text userNameTxt, balanceTxt, gameIdTxt, muteTxt;
    public Button closeBtn;
    public Toggle autoClaimCheckBox;

    /// <summary>
    /// The player's sound choice; each game takes it when it opens.
    /// </summary>
    public bool muted;

    public void UpdateUsername(string userName)
    {
        userNameTxt.text = userName;
    }

    public void UpdateBalChip(int balance)
    {
        balanceTxt.text = balance.ToString();
    }

    public void UpdateGameID(string gameID)
    {
        gameIdTxt.text = gameID;
    }

    public void EnableCloseGameBtn(bool enable)
    {
        closeBtn.interactable = enable;
    }

    /// <summary>
    /// Leaves the game room; the server's exit brings the player back to the lobby.
    /// </summary>
    public void CloseTripleChance()
    {
        SFSConnect.Instance.LeaveRoom();
    }

    public void Logout()
    {
        SFSConnect.Instance.SendLogoutRequest();
    }

    public void Mute()
    {
        muted = !muted;
        AudioManager.Instance.Mute(muted);
        muteTxt.text = muted ? "Sound Off" : "Sound On";
    }

    /// <summary>
    /// The checkbox stays locked until the server's auto_claim answer unlocks it.
    /// </summary>
    public void OnAutoClaimChanged(bool autoClaim)
    {
        autoClaimCheckBox.interactable = false;
        SFSObject request = new SFSObject();
        request.PutUtfString("cmd", "auto_claim");
        request.PutBool("auto_claim", autoClaim);
        SFSConnect.Instance.SendExtensionRequest("PRINTER_AUTO_CLAIM", request);
    }
}
