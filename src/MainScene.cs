/*
 * Makes the program's object tree and then hands control to the engine loop. SFSConnect, the audio
 * sources, GameController on "Main Camera" and PrinterJob sit at the root; everything else hangs
 * under "Canvas", which itself carries GameManager and UIManager. Each screen is made, its
 * component's fields are filled straight away, and then most screens are deactivated, leaving the
 * login under the front panel showing. Components whose activation hook needs a field are added to
 * objects that are already inactive, so the field is set first.
 */
using System;
using System.Linq;
using Galnevio;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The program's start, standing for its main scene: it makes the objects that the code finds or
/// reads, named so that a player can type commands to them, then runs the engine's loop.
/// </summary>
public static partial class MainScene
{
    public static void Main()
    {
        Build();
        // Runs only after Build, so every object the loop reaches already exists.
        Engine.Run();
    }

    /// <summary>
    /// SFSConnect comes first: GameController's Awake subscribes to it.
    /// </summary>
    public static void Build()
    {
        GameScenes.Make<SFSConnect>("SFSConnect", null);
        BuildAudio();
        GameScenes.Make<GameController>("Main Camera", null);

        Transform canvas = GameScenes.Make("Canvas", null).transform;
        // GameManager and UIManager sit on the canvas object itself, so a lookup of "Canvas"
        // reaches both.
        canvas.gameObject.AddComponent<GameManager>();
        UIManager ui = canvas.gameObject.AddComponent<UIManager>();
        ui.printJob = GameScenes.Make<PrinterJob>("PrinterJob", null);

        ui.frontPanel = GameScenes.Make("FrontPanel", canvas);
        Login login = GameScenes.Make<Login>("Login", ui.frontPanel.transform);
        ui.login = login.gameObject;
        login.loader = GameScenes.Make("Loader", login.transform);
        // Hidden until Login.PlayLoaderAnim shows it.
        login.loader.SetActive(false);
        LoginController loginController = GameScenes.Make<LoginController>("LoginController", canvas);
        loginController.nameInput = GameScenes.Make<InputField>("NameInput", login.transform);
        loginController.passInput = GameScenes.Make<InputField>("PassInput", login.transform);
        loginController.loginButton = GameScenes.Btn("LoginButton", login.transform, loginController.OnLoginButtonClick, "Login");
        loginController.loginErrorTxt = GameScenes.Label("ErrorTxt", login.transform);
        // The toggle's reference is not stored anywhere.
        GameScenes.Make<Toggle>("RememberMe", login.transform);

        LobbyCS lobby = GameScenes.Make<LobbyCS>("Lobby", ui.frontPanel.transform);
        ui.lobby = lobby.gameObject;
        lobby.banner = GameScenes.Label("Banner", lobby.transform, "Welcome").gameObject;
        ui.lobby.SetActive(false);

        Header header = GameScenes.Make<Header>("Header", canvas);
        ui.header = header.gameObject;
        header.userNameTxt = GameScenes.Label("UserName", header.transform);
        header.balanceTxt = GameScenes.Label("Balance", header.transform);
        header.gameIdTxt = GameScenes.Label("GameID", header.transform);
        header.closeBtn = GameScenes.Btn("Close", header.transform, header.CloseTripleChance, "Close");
        GameScenes.Btn("Logout", header.transform, header.Logout, "Logout");
        // muteTxt is the Mute button's own caption, so Header.Mute rewrites the button text;
        // "Sound On" matches muted starting false.
        header.muteTxt = GameScenes.Btn("Mute", header.transform, header.Mute, "Sound On").transform.Find("Text").GetComponent<Text>();
        header.autoClaimCheckBox = GameScenes.Make<Toggle>("AutoClaim", header.transform);
        // isOn is set before the listener is added, so the build itself sends no auto_claim
        // request.
        header.autoClaimCheckBox.isOn = true;
        header.autoClaimCheckBox.onValueChanged.AddListener(header.OnAutoClaimChanged);
        // Hidden until LobbyCS.OnLobbyJoined turns the header on.
        ui.header.SetActive(false);

        ui.infoPanel = BuildInfoPanel(canvas);
        // The shared alert starts with empty text and hidden.
        ui.alertDialog = BuildAlert("AlertDialog", canvas, string.Empty).gameObject;
        ui.alertDialog.SetActive(false);

        ui.retryConPanel = GameScenes.Make("RetryPanel", canvas);
        GameScenes.Label("Text", ui.retryConPanel.transform, "Connection failed, trying again...");
        ui.retryConPanel.SetActive(false);

        // Made inactive before its component is added: its OnEnable needs the alert.
        ui.networkErrorPanel = GameScenes.Make("NetworkErrorPanel", canvas);
        ui.networkErrorPanel.SetActive(false);
        NetworkErrorPanel networkErrorPanel = ui.networkErrorPanel.AddComponent<NetworkErrorPanel>();
        // The alert is assigned while the panel is still inactive, so it is in place before
        // OnEnable can run.
        networkErrorPanel.alertDialog = BuildAlert("Alert", ui.networkErrorPanel.transform, "Unable to connect server...");

        UpdateDialog updateDialog = GameScenes.Make<UpdateDialog>("UpdateDialog", canvas);
        ui.updateDialog = updateDialog.gameObject;
        updateDialog.msgTxt = GameScenes.Label("Text", updateDialog.transform);
        // Close only hides the dialog.
        GameScenes.Btn("Close", updateDialog.transform, () => ui.updateDialog.SetActive(false), "Close");
        ui.updateDialog.SetActive(false);

        loginController.msgBox = GameScenes.Make("MsgBox", canvas);
        loginController.errorText = GameScenes.Label("Text", loginController.msgBox.transform);
        GameScenes.Btn("Close", loginController.msgBox.transform, () => loginController.msgBox.SetActive(false), "Close");
        loginController.msgBox.SetActive(false);
    }

    /// <summary>
    /// The sources are named "...Sound" so that no seat lookup by name finds one.
    /// </summary>
    static void BuildAudio()
    {
        AudioManager audio = GameScenes.Make<AudioManager>("AudioManager", null);
        audio.wheelSpinSound = GameScenes.Make<AudioSource>("WheelSpinSound", audio.transform);
        // One source per effect name and one per music name, each named with "Sound" appended.
        audio.effects = Sources(audio.transform, Enum.GetNames(typeof(AudioManager.Effects)));
        audio.music = Sources(audio.transform, Enum.GetNames(typeof(AudioManager.Music)));
        // 38 number sources, Number0Sound through Number37Sound, in index order.
        audio.numberSounds = Sources(audio.transform, Enumerable.Range(0, 38).Select(n => "Number" + n).ToArray());
    }

    static AudioSource[] Sources(Transform parent, string[] names)
    {
        return names.Select(n => GameScenes.Make<AudioSource>(n + "Sound", parent)).ToArray();
    }

    static AlertDialog BuildAlert(string name, Transform parent, string text)
    {
        AlertDialog alert = GameScenes.Make<AlertDialog>(name, parent);
        alert.msgTxt = GameScenes.Label("Text", alert.transform, text);
        // The alert's Close button is wired to its own Close method.
        alert.closeBtn = GameScenes.Btn("Close", alert.transform, alert.Close, "Close");
        return alert;
    }
}
