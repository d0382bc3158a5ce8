/*
 * Wraps a single SmartFox client kept in a static field and passes its server events to the rest
 * of the game through public Action callbacks. Awake makes the first instance a persistent
 * singleton and builds the connection config. InitSmartFox creates a fresh client and wires its
 * events, and Connect starts an attempt. With ThreadSafeMode on, events queue until FixedUpdate
 * calls ProcessEvents, so callbacks run on Unity's main thread. Update drives timed automatic
 * reconnects, and requests go through SendExtensionRequest against the last joined room.
 */
using System;
using System.Collections.Generic;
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

namespace Galnevio
{
  /// <summary>
  ///
  /// Helper class for thr SFS NetServer
  ///
  /// </summary>
  public class SFSConnect : MonoBehaviour
  {
    /// <summary>
    /// Both fields are static, so the client and the singleton survive scene loads. InitSmartFox
    /// replaces the client.
    /// </summary>
    private static SFSConnect mInstance;
    private static SmartFox sfs;
    /// <summary>
    /// Each callback is null-checked before it is invoked, so an event with no subscriber is simply
    /// dropped.
    /// </summary>
    public Action<string> onError;
    public Action<string, string> onLoginError;
    public Action<string> onRoomJoined;
    public Action onLoginSuccess;
    public Action onLogout;
    public Action<string, string, string> onLobbyDataRecieved;
    public Action onUDPInitSuccess;
    public Action<string> onUDPInitFailure;
    public Action<bool> onConnection;
    public Action<string> onConnectionLost;
    public Action<string> onConStatusUpdate;
    public Action<string, ISFSObject> onExtensionResponse;
    public Action<int> onPingPong;
    public Action onUserLeaveRoom;

    private ConfigData cfg;

    /// <summary>
    /// With MAX_RETRY_ATTEMPTS at 2, only the first failure since the last success schedules an
    /// automatic retry. RECONNECT_WAIT_TIME counts one-second ticks of timeLeft, so that retry
    /// starts about 3 seconds later.
    /// </summary>
    private static int MAX_RETRY_ATTEMPTS = 2;
    private static int RECONNECT_WAIT_TIME = 3;

    private int noOfRetryAttempts = 0;
    private int reconnectCounter = 0;
    private bool canAttempt = false;
    private double conAttemptStartTime;
    private double conAttemptEndTime;

    private bool slowInternetConnectivity = false;

    /// <summary>
    /// The host comes from the GAME_SERVER_HOST environment variable when it is set and falls back
    /// to this default otherwise.
    /// </summary>
    private string defaultHost = "203.0.113.10";
    private string defaultZone = "LuckyCasinoPHP";
    private int defaultTcpPort = 9946;

    /// <summary>
    /// One-second countdown that Update drains with Time.deltaTime while a reconnect is pending.
    /// </summary>
    private float timeLeft = 1f;

    /// <summary>
    /// A later duplicate destroys itself and returns before the config is built, so only the kept
    /// instance configures. The config uses a fixed port and zone with debug and BlueBox off.
    /// Custom texts for login error codes 200 to 207 are registered with the client library.
    /// </summary>
    private void Awake()
    {
      if (mInstance == null)
      {
        mInstance = this;
        DontDestroyOnLoad(gameObject);
      }
      else if (mInstance != this)
      {
        Destroy(gameObject);
        return;
      }

      cfg = new ConfigData();
      cfg.Host = Environment.GetEnvironmentVariable("GAME_SERVER_HOST") ?? defaultHost;
      cfg.Port = defaultTcpPort;
      cfg.Zone = defaultZone;

      cfg.Debug = false;
      cfg.UseBlueBox = false;

      //Assign error strings
      SFSErrorCodes.SetErrorMessage(200, "Empty username or password..");
      SFSErrorCodes.SetErrorMessage(201, "Incorrect pasword");
      SFSErrorCodes.SetErrorMessage(202, "Invalid Username");
      SFSErrorCodes.SetErrorMessage(203, "User already logged In");
      SFSErrorCodes.SetErrorMessage(204, "Please upgrade to the latest version to continue playing Triple Chance.");
      SFSErrorCodes.SetErrorMessage(206, "Please Contact Office");
      SFSErrorCodes.SetErrorMessage(207, "Network Error");
    }

    /// <summary>
    /// Returns null until the first Awake has run.
    /// </summary>
    public static SFSConnect Instance
    {
      get { return mInstance; }
    }

    /// <summary>
    /// The old client's listeners are removed before it is dropped so its pending events cannot
    /// reach these handlers. The old client is not disconnected here.
    /// </summary>
    public void InitSmartFox()
    {
      if (sfs != null)
      {
        sfs.RemoveAllEventListeners();
        sfs = null;
      }

      sfs = new SmartFox();
      sfs.ThreadSafeMode = true;

      sfs.AddEventListener(SFSEvent.CONNECTION, OnConnection);
      sfs.AddEventListener(SFSEvent.PING_PONG, OnPingPong);
      sfs.AddEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);
      sfs.AddEventListener(SFSEvent.LOGIN, OnLogin);
      sfs.AddEventListener(SFSEvent.LOGIN_ERROR, OnLoginError);
      sfs.AddEventListener(SFSEvent.ROOM_JOIN, OnRoomJoin);
      sfs.AddEventListener(SFSEvent.LOGOUT, OnLogout);
      sfs.AddEventListener(SFSEvent.ROOM_JOIN_ERROR, OnRoomJoinError);
      sfs.AddEventListener(SFSEvent.USER_VARIABLES_UPDATE, OnUserVarUpdate);
      sfs.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
      sfs.AddEventListener(SFSEvent.USER_EXIT_ROOM, OnUserLeaveRoom);

      sfs.AddEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);
    }

    /// <summary>
    /// The lag value comes from the lag monitor that OnLogin enables with a 10-second interval.
    /// </summary>
    public void OnPingPong(BaseEvent evt)
    {
      if (onPingPong != null)
      {
        onPingPong((int) evt.Params["lagValue"]);
      }
    }

    /// <summary>
    /// InitSmartFox must have run first, because a null sfs makes this throw.
    /// </summary>
    public void Connect()
    {
      // Stored as seconds since the start. Example: start 55 and end 64 give 9, which is at least
      // 8, so the connection is flagged slow.
      conAttemptStartTime = Time.time;
      sfs.Connect(cfg);
    }

    /// <summary>
    /// Worked case: a failure sets canAttempt, and each frame subtracts deltaTime from timeLeft.
    /// Every time timeLeft drops below zero it resets to 1 and reconnectCounter rises. On the third
    /// tick, about 3 s in, the client is rebuilt and reconnected. canAttempt is cleared, so each
    /// failure leads to one attempt.
    /// </summary>
    void Update()
    {
      if (!IsInitialized) return;

      if (!sfs.IsConnected && !sfs.IsConnecting && canAttempt)
      {
        timeLeft -= Time.deltaTime;

        if (timeLeft < 0.0f)
        {
          timeLeft = 1f;
          reconnectCounter++;

          if (reconnectCounter == RECONNECT_WAIT_TIME)
          {
            reconnectCounter = 0;
            canAttempt = false;
            InitSmartFox();
            Connect();
          }
        }
      }
    }

    /// <summary>
    /// Queued events are delivered at the fixed timestep rather than once per rendered frame.
    /// </summary>
    void FixedUpdate()
    {
      if (sfs != null)
        sfs.ProcessEvents();
    }

    private void OnRoomJoinError(BaseEvent evt)
    {
      if (onError != null)
      {
        onError("Room join failed: " + (string) evt.Params["errorMessage"]);
      }
    }

    /// <summary>
    /// The keep-alive repeats every 120 s, with the first send after 120 s. Cancelling first keeps
    /// repeated joins from stacking timers. A game room raises onRoomJoined with its name, and any
    /// other room raises onUDPInitSuccess whatever UdpInited reports.
    /// </summary>
    private void OnRoomJoin(BaseEvent evt)
    {
      CancelInvoke("SendNeverExpireSessionRequest");
      InvokeRepeating("SendNeverExpireSessionRequest", 2 * 60, 2 * 60);
      UnityEngine.Debug.Log("OnRoomJoin Success");

      Room room = (Room) evt.Params["room"];
      if (room.IsGame)
      {
        if (onRoomJoined != null)
        {
          onRoomJoined(room.Name);
        }
      }
      else
      {
        if (!sfs.UdpInited)
        {
          if (onUDPInitSuccess != null)
          {
            onUDPInitSuccess();
          }
        }
        else
        {
          if (onUDPInitSuccess != null)
          {
            onUDPInitSuccess();
          }
        }
      }
    }

    /// <summary>
    /// Listeners hear about the login before the lag monitor starts sending pings every 10 seconds.
    /// </summary>
    private void OnLogin(BaseEvent evt)
    {
      Debug.Log("OnLogin Success");
      if (onLoginSuccess != null)
      {
        onLoginSuccess();
      }

      sfs.EnableLagMonitor(true, 10);
    }

    private void OnLogout(BaseEvent evt)
    {
      if (onLogout != null)
      {
        onLogout();
      }
    }

    /// <summary>
    /// Reads the name, rooms and balance variables from the updated user. A missing variable stays
    /// an empty string. All three values are forwarded on every user-variable update, not just the
    /// first.
    /// </summary>
    private void OnUserVarUpdate(BaseEvent evt)
    {
      string username = string.Empty;
      string balance = string.Empty;
      string rooms = string.Empty;
      SFSUser user = (SFSUser) evt.Params["user"];
      List<UserVariable> updateVars = user.GetVariables();
      foreach (UserVariable var in updateVars)
      {
        if (var.Name == "name")
        {
          username = var.GetStringValue();
        }

        if (var.Name == "rooms")
        {
          rooms = var.GetStringValue();
        }

        if (var.Name == "balance")
        {
          balance = var.GetStringValue();
        }
      }

      if (onLobbyDataRecieved != null)
      {
        onLobbyDataRecieved(username, balance, rooms);
      }
    }

    /// <summary>
    /// The error code is turned into text with ToString, and LoginController parses it back to an
    /// int.
    /// </summary>
    private void OnLoginError(BaseEvent evt)
    {
      if (onLoginError != null)
      {
        string errorCode = evt.Params["errorCode"].ToString();
        onLoginError((string) evt.Params["errorMessage"], errorCode);
      }
    }

    /// <summary>
    /// Each loss increments the retry count and allows a reconnect only while the count is below
    /// the maximum. timeLeft is reset so the countdown starts fresh. The server's reason is passed
    /// on with a fixed prefix.
    /// </summary>
    private void OnConnectionLost(BaseEvent evt)
    {
      Debug.Log("OnConnectionLost");
      noOfRetryAttempts++;
      if (noOfRetryAttempts < MAX_RETRY_ATTEMPTS)
      {
        canAttempt = true;
      }

      timeLeft = 1f;
      string reason = (string) evt.Params["reason"];

      if (onConnectionLost != null)
      {
        onConnectionLost("Connection was lost; reason is: " + reason);
      }
    }

    /// <summary>
    /// On success, the counters reset and an attempt lasting 8 s or more sets
    /// slowInternetConnectivity, which stays true afterwards. Worked failure case: the first
    /// failure makes the count 1, shows the retry panel and schedules a retry. If that retry fails,
    /// the count becomes 2 and onConnection(false) is raised instead.
    /// </summary>
    void OnConnection(BaseEvent evt)
    {
      conAttemptEndTime = Time.time;
      if ((bool) evt.Params["success"])
      {
        noOfRetryAttempts = 0;
        canAttempt = false;

        if (conAttemptEndTime - conAttemptStartTime >= 8)
        {
          slowInternetConnectivity = true;
        }

        if (onConnection != null)
        {
          onConnection(true);
        }
      }
      else
      {
        timeLeft = 1f;
        noOfRetryAttempts++;
        if (noOfRetryAttempts < MAX_RETRY_ATTEMPTS)
        {
          UIManager.Instance.retryConPanel.SetActive(true);
          canAttempt = true;
        }
        else
        {
          if (onConnection != null)
          {
            onConnection(false);
          }
        }
      }
    }

    /// <summary>
    /// Forwards the command name and payload object unchanged to onExtensionResponse.
    /// </summary>
    private void OnExtensionResponse(BaseEvent evt)
    {
      string cmd = (string) evt.Params["cmd"];
      ISFSObject dataObj = (SFSObject) evt.Params["params"];
      if (onExtensionResponse != null)
        onExtensionResponse(cmd, dataObj);
    }

    /// <summary>
    /// Fires only when the local user leaves a game room. Other users leaving and exits from
    /// non-game rooms are ignored.
    /// </summary>
    private void OnUserLeaveRoom(BaseEvent evt)
    {
      Room room = (Room) evt.Params["room"];
      User user = (User) evt.Params["user"];
      if (room.IsGame && user.IsItMe)
      {
        if (onUserLeaveRoom != null)
        {
          onUserLeaveRoom();
        }
      }
    }


    public static bool IsInitialized
    {
      get { return sfs != null; }
    }

    public static bool IsConnected
    {
      get { return sfs != null && sfs.IsConnected; }
    }

    /// <summary>
    /// The login parameters carry a fixed room name "TC1", the app version,
    /// SystemInfo.deviceUniqueIdentifier under the key "mac_address" and device type "P". The
    /// request targets the client's current zone.
    /// </summary>
    public void SendLoginRequest(string username, string password)
    {
      var loginObj = new SFSObject();
      loginObj.PutText("room_name", "TC1");
      loginObj.PutText("game_version", Application.version);

      loginObj.PutText("mac_address", SystemInfo.deviceUniqueIdentifier);

      loginObj.PutText("device_type", "P");


      sfs.Send(new LoginRequest(username, password, sfs.CurrentZone, loginObj));
    }

    /// <summary>
    /// Picks the interface with the highest reported speed among those whose physical address text
    /// has at least 12 characters. It returns an empty string when none qualifies.
    /// </summary>
    String GetMacAddress()
    {
      String macAddress = string.Empty;
      long maxSpeed = -1;

      foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
      {
        Debug.Log("Found MAC Address: " + nic.GetPhysicalAddress() + " Type: " + nic.NetworkInterfaceType);
        string tempMac = nic.GetPhysicalAddress().ToString();
        if (nic.Speed > maxSpeed && !string.IsNullOrEmpty(tempMac) && tempMac.Length >= 12)
        {
          Debug.Log("New Max Speed = " + nic.Speed + ", MAC: " + tempMac);
          maxSpeed = nic.Speed;
          macAddress = tempMac;
        }
      }

      return macAddress;
    }

    public void SendLogoutRequest()
    {
      sfs.Send(new LogoutRequest());
    }

    /// <summary>
    /// Sends a "dummy" extension request only while connected and while the last joined room is a
    /// game room. Lobby sessions send nothing.
    /// </summary>
    private void SendNeverExpireSessionRequest()
    {
      if (!sfs.IsConnected)
      {
        return;
      }

      Room joinRoomObj = sfs.LastJoinedRoom;
      if (joinRoomObj != null && joinRoomObj.IsGame)
      {
        SendExtensionRequest("dummy", new SFSObject());
      }
    }

    /// <summary>
    /// Joining is requested through the "join_room" extension command, sent against whatever room
    /// was last joined, rather than with a join-room request.
    /// </summary>
    public void JoinRoom(string roomName)
    {
      Debug.Log("roomName: " + roomName);
      var joinRoomObj = new SFSObject();
      joinRoomObj.PutText("room_name", roomName);
      joinRoomObj.PutText("game_version", Application.version);
      joinRoomObj.PutText("game_type", "P");
      Instance.SendExtensionRequest("join_room", joinRoomObj);
    }

    /// <summary>
    /// Leaves the last joined room. When the resulting user-exit event names the local user in a
    /// game room, OnUserLeaveRoom raises onUserLeaveRoom.
    /// </summary>
    public void LeaveRoom()
    {
      Room room = sfs.LastJoinedRoom;
      sfs.Send(new LeaveRoomRequest(room));
    }

    /// <summary>
    /// Every extension request targets LastJoinedRoom. When no room has been joined that is null,
    /// which makes the request zone-level.
    /// </summary>
    public void SendExtensionRequest(string cmd, ISFSObject requestData)
    {
      var room = sfs.LastJoinedRoom;
      ExtensionRequest requestObj = new ExtensionRequest(cmd, requestData, room);
      sfs.Send(requestObj);
    }

    public User MySelf()
    {
      return sfs.MySelf;
    }

    public User GetUserById(int userId)
    {
      return sfs.UserManager.GetUserById(userId);
    }

    /// <summary>
    /// Throws when no room has been joined, because LastJoinedRoom is then null.
    /// </summary>
    public string GetLastJoinedRoomName()
    {
      return sfs.LastJoinedRoom.Name;
    }

    public bool IsSlowInternetConnectivity
    {
      get { return slowInternetConnectivity; }
    }

    /// <summary>
    /// Listeners are removed before Disconnect, so quitting does not run the connection-lost
    /// teardown and UI changes.
    /// </summary>
    public void OnApplicationQuit()
    {
      if (sfs != null && sfs.IsConnected)
      {
        sfs.RemoveAllEventListeners();
        sfs.Disconnect();
      }
    }
  }
}
