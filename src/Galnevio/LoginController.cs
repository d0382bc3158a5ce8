/*
 * Drives the login screen and reacts to server events. Start attaches its handlers to the
 * SFSConnect callbacks and then connects. From there the flow runs through enabling the login
 * fields, sending credentials, receiving lobby data, and switching to a game when a game room is
 * joined. Logout, leaving a game room and losing the connection each tear down the GameController
 * the same way before returning the UI to login or lobby. The handlers expect the UIManager,
 * GameController and SFSConnect singletons to exist already.
 */
using System;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Logging;
using Sfs2X.Requests;
using Sfs2X.Util;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;

namespace Galnevio
{
  /// <summary>
  ///
  /// Login UI elements Handler
  /// </summary>
  public class LoginController : MonoBehaviour
  {
    public InputField nameInput;
    public InputField passInput;
    public Button loginButton;


    public Text errorText;
    public Text loginErrorTxt;
    public GameObject msgBox;


    public Image signalBG;
    public Text signalStatusMsg;

    public Text LobbyUserNameTxt;
    public Text LobbyBalanceTxt;

    public Sprite offlineSprite;
    public Sprite onlineSprite;



    // Use this for initialization
    void Start()
    {
      // The front panel and login view are shown before any connection exists. runInBackground
      // keeps the client processing server traffic while the window lacks focus.
      UIManager.Instance.frontPanel.SetActive(true);
      UIManager.Instance.RestLoginAndLobby(true, false);
      Application.runInBackground = true;

      // Handlers are attached before Reconnect starts a connection, so every connection result
      // reaches them.
      SFSConnect.Instance.onConnection += OnConnection;
      SFSConnect.Instance.onConnectionLost += OnConnectionLost;
      SFSConnect.Instance.onLogout += OnLogout;
      SFSConnect.Instance.onUDPInitSuccess += OnUDPInitSuccess;
      SFSConnect.Instance.onUDPInitFailure += OnUDPInitFailure;
      SFSConnect.Instance.onError += ShowErrorAndMsg;
      SFSConnect.Instance.onLoginError += OnLoginError;
      SFSConnect.Instance.onLoginSuccess += OnLoginSuccess;
      SFSConnect.Instance.onLobbyDataRecieved += OnLobbyDataRecieved;
      SFSConnect.Instance.onRoomJoined += OnRoomJoined;
      SFSConnect.Instance.onConStatusUpdate += OnUpdateConnectionStatus;
      SFSConnect.Instance.onUserLeaveRoom += OnUserLeaveRoom;
      errorText.text = "";
      Reconnect();
    }

    /// <summary>
    /// Keeps the login fields locked until a connection is confirmed. There are three cases. With
    /// no client, it creates one and connects. With a connected client, it calls OnConnection(true)
    /// at once. With an existing client that is not connected, it replaces the client and connects
    /// again.
    /// </summary>
    public void Reconnect()
    {
      EnableLoginUI(false);

      if (!SFSConnect.IsInitialized)
      {
        SFSConnect.Instance.InitSmartFox();
        SFSConnect.Instance.Connect();
      }

      else if (SFSConnect.IsConnected)
      {
        OnConnection(true);
      }
      else
      {
        SFSConnect.Instance.InitSmartFox();
        SFSConnect.Instance.Connect();
      }
    }

    /// <summary>
    /// Shows "Loading..." and starts the loader before sending the credentials. The answer arrives
    /// later through OnLoginSuccess or OnLoginError, and both stop the loader.
    /// </summary>
    public void OnLoginButtonClick()
    {
      loginErrorTxt.text = "Loading...";
      UIManager.Instance.login.GetComponent<Login>().PlayLoaderAnim();
      SFSConnect.Instance.SendLoginRequest(nameInput.text, passInput.text);
      AudioManager.Instance.PlayEffects(AudioManager.Effects.LOGIN_SOUND);
    }

    /// <summary>
    /// Sets all three controls to the same state and always focuses the name field, even when the
    /// fields are being disabled.
    /// </summary>
    void EnableLoginUI(bool enable)
    {
      nameInput.interactable = enable;
      passInput.interactable = enable;
      loginButton.interactable = enable;

      nameInput.Select();
      nameInput.ActivateInputField();
    }

    public void ShowErrorAndMsg(string msg)
    {
      msgBox.SetActive(true);
      errorText.text = msg;
    }



    /// <summary>
    /// Maps server room names to game types with case-sensitive comparisons. For example, "STW1"
    /// gives GameS2W, "SC1" gives Game16C and "FC1" gives Game52C. An unlisted name switches
    /// nothing, and the chosen type then steers the per-game branches in GameController.
    /// </summary>
    void OnRoomJoined(string roomName)
    {
      Debug.Log("roomName: " + roomName);
      if (roomName.Equals("TC1"))
      {
        UIManager.Instance.SwitchGame(UIManager.GameType.TC1);
      }
      else if (roomName.Equals("STW1"))
      {
        UIManager.Instance.SwitchGame(UIManager.GameType.GameS2W);
      }
      else if (roomName.Equals("DC1"))
      {
        UIManager.Instance.SwitchGame(UIManager.GameType.DOUBLE_CHANCE);
      }
      else if (roomName.Equals("JJ1"))
      {
        UIManager.Instance.SwitchGame(UIManager.GameType.GameJJ1);
      }
      else if (roomName.Equals("SC1"))
      {
        UIManager.Instance.SwitchGame(UIManager.GameType.Game16C);
      }
      else if (roomName.Equals("FC1"))
      {
        UIManager.Instance.SwitchGame(UIManager.GameType.Game52C);
      }
      else if (roomName.Equals("RT1"))
      {
        UIManager.Instance.SwitchGame(UIManager.GameType.RT1);
      }
    }


    void OnLobbyDataRecieved(string username, string balance, string rooms)
    {
      // Rooms arrive comma-separated and replace the previous login's assginedGames.
      var rmArray = rooms.Split(',');
      // Split always yields at least one entry. "TC1,RT1" gives two games, while an empty rooms
      // string gives a single empty entry.
      GameController.Instance.assginedGames.Clear();
      foreach (var room in rmArray)
      {
        GameController.Instance.assginedGames.Add(room);
      }

      // Only the header shows the upper-cased name; GameController keeps the original case. The
      // balance is parsed twice. If the balance variable was missing, its empty string makes
      // int.Parse throw before GameController.balance is set.
      UIManager.Instance.header.GetComponent<Header>().UpdateUsername(username.ToUpper());
      GameController.Instance.userName = username;
      UIManager.Instance.header.GetComponent<Header>().UpdateBalChip(int.Parse(balance));
      GameController.Instance.balance = Convert.ToInt32(balance);
    }

    /// <summary>
    /// The server message is shown and the loader stopped for every code. The code is then parsed
    /// as an int to choose extra actions: 204 opens the update dialog and starts Upgrade, 206
    /// replaces the text with "Contact Admin", and 207 also shows a pop-up. Any other code only
    /// keeps the message, and a non-numeric code makes Convert.ToInt32 throw.
    /// </summary>
    void OnLoginError(string msg, string errorCode)
    {
      loginErrorTxt.text = msg;
      UIManager.Instance.login.GetComponent<Login>().StopLoaderAnim();
      switch (Convert.ToInt32(errorCode))
      {
        case 204:
          {
            UIManager.Instance.ShowUpdateDialog();
            UIManager.Instance.updateDialog.GetComponent<UpdateDialog>().Upgrade();

            break;
          }
        case 206:
          loginErrorTxt.text = "Contact Admin";
          break;
        case 207:
          UIManager.Instance.ShowMsgPopUp(msg);
          break;
      }
    }

    /// <summary>
    /// The user is saved before the fields are cleared, and the fields are cleared only when
    /// rememberMe is off. showBanner makes the lobby show its banner.
    /// </summary>
    void OnLoginSuccess()
    {
      UnityEngine.Debug.Log("OnLogin Success");
      UIManager.Instance.SaveUser();
      if (!UIManager.Instance.rememberMe)
      {
        nameInput.text = "";
        passInput.text = "";
      }

      loginErrorTxt.text = string.Empty;
      UIManager.Instance.lobby.GetComponent<LobbyCS>().showBanner = true;
      UIManager.Instance.login.GetComponent<Login>().StopLoaderAnim();
    }

    /// <summary>
    /// Finds the controller through the object named "Main Camera" and runs the full teardown.
    /// CancelInvoke stops the repeating keep-alive that SFSConnect starts on room join. The UI goes
    /// back to login with the header hidden, and the game scene is unloaded by name, or by an empty
    /// name when no game is loaded.
    /// </summary>
    void OnLogout()
    {
      var gameController = GameObject.Find("Main Camera").GetComponent<GameController>();
      gameController.RemoveListener();
      gameController.StopGame();
      gameController.ClearHistory();
      gameController.Clear(false);
      gameController.StopAllCoroutines();
      gameController.Reset();
      SFSConnect.Instance.CancelInvoke();

      UIManager.Instance.lobby.GetComponent<LobbyCS>().showBanner = true;
      UIManager.Instance.EnableHeader(false);
      UIManager.Instance.frontPanel.SetActive(true);
      UIManager.Instance.RestLoginAndLobby(true, false);
      UIManager.Instance.UnloadGameScene(UIManager.Instance.game != null ? UIManager.Instance.game.name : string.Empty);
    }

    /// <summary>
    /// Runs the same teardown as logout but returns to the lobby instead of login. It re-runs
    /// OnLobbyJoined and leaves the header visible. SFSConnect raises this only when the local user
    /// leaves a game room.
    /// </summary>
    void OnUserLeaveRoom()
    {
      var gameController = GameObject.Find("Main Camera").GetComponent<GameController>();
      gameController.RemoveListener();
      gameController.ClearHistory();
      gameController.Clear(false);
      gameController.StopGame();
      gameController.StopAllCoroutines();
      gameController.Reset();
      SFSConnect.Instance.CancelInvoke();
      UIManager.Instance.frontPanel.SetActive(true);
      UIManager.Instance.RestLoginAndLobby(false, true);
      UIManager.Instance.lobby.GetComponent<LobbyCS>().OnLobbyJoined();
      UIManager.Instance.UnloadGameScene(UIManager.Instance.game != null ? UIManager.Instance.game.name : string.Empty);
    }

    /// <summary>
    /// SFSConnect raises this whenever a non-game room is joined, so entering the lobby room
    /// refreshes the lobby.
    /// </summary>
    void OnUDPInitSuccess()
    {
      UIManager.Instance.lobby.GetComponent<LobbyCS>().OnLobbyJoined();
    }

    void OnUDPInitFailure(string message)
    {
      ShowErrorAndMsg(message);
    }

    /// <summary>
    /// Runs the same teardown as logout and also shows the retry panel. Unlike logout, it leaves
    /// the game scene loaded.
    /// </summary>
    void OnConnectionLost(string message)
    {
      var gameController = GameObject.Find("Main Camera").GetComponent<GameController>();
      gameController.RemoveListener();
      gameController.ClearHistory();
      gameController.Clear(false);
      gameController.StopGame();
      gameController.StopAllCoroutines();
      gameController.Reset();
      SFSConnect.Instance.CancelInvoke();
      UIManager.Instance.lobby.GetComponent<LobbyCS>().showBanner = true;
      UIManager.Instance.EnableHeader(false);
      UIManager.Instance.RestLoginAndLobby(true, false);
      UIManager.Instance.frontPanel.SetActive(true);
      UIManager.Instance.retryConPanel.SetActive(true);
    }

    public void OnUpdateConnectionStatus(string message)
    {
    }

    /// <summary>
    /// Both branches hide the retry panel. Success unlocks the login fields. Failure is reported
    /// only after SFSConnect runs out of retries, and it shows the network error panel.
    /// </summary>
    void OnConnection(bool connected)
    {
      if (connected)
      {
        UIManager.Instance.retryConPanel.SetActive(false);

        EnableLoginUI(true);
      }
      else
      {
        UIManager.Instance.retryConPanel.SetActive(false);
        UIManager.Instance.networkErrorPanel.SetActive(true);
      }
    }
  }
}
