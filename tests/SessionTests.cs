/*
 * Drives the client through whole player sessions and judges each step only by which scene objects
 * are active and what their texts say. Each test opens a Client in a using block, acts through Do
 * clicks and typing, and advances frames with Run or RunUntil before asserting through Shown.
 * Restart stands for a fresh launch inside the same process, so remembered settings such as
 * Remember Me and the server state carry across it. The engine collection keeps these tests from
 * running in parallel with other tests that share the engine.
 */
using System.Diagnostics;
using Galnevio;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The session's jobs as a player runs them: start, login, lobby, a game, leaving, lost
/// connections, mute and remember me.
/// </summary>
[Collection("engine")]
public class SessionTests
{
    [Fact]
    public void StartWithTheServerDownRetriesOnceThenTheNetworkErrorAlertQuits()
    {
        using (Client c = new Client())
        {
            // The server goes down before Restart, so the fresh start's first connection fails;
            // the retry panel must appear within 10 and then give way to the alert within 15.
            c.Server.Stop();
            Restart();
            Assert.True(c.RunUntil(() => Shown("RetryPanel"), 10));
            Assert.True(c.RunUntil(() => Shown("NetworkErrorPanel/Alert"), 15));
            Assert.False(Shown("RetryPanel"));
            Assert.Equal("Unable to connect server...", c.Text("NetworkErrorPanel/Alert/Text"));
            c.Do("click NetworkErrorPanel/Alert/Close");
            // The test counts it as quitting when Run(3) comes back in under one second instead of
            // running its three seconds.
            Stopwatch clock = Stopwatch.StartNew();
            c.Run(3);
            Assert.True(clock.Elapsed.TotalSeconds < 1, "the program did not quit");
        }
    }

    [Fact]
    public void LoginShowsTheLobbyWithThePlayersGamesNameAndBalance()
    {
        using (Client c = new Client())
        {
            // The default login lands in a lobby with DC1, while bob's lobby has TC1 and RT1 but
            // not DC1, his name in capitals and balance 50.
            c.Login();
            Assert.True(Shown("Lobby/DC1"));
            c.Do("click Header/Logout");
            Assert.True(c.RunUntil(() => Shown("Login/NameInput")));
            c.Login("bob", "bob123");
            Assert.True(Shown("Lobby/TC1") && Shown("Lobby/RT1"));
            Assert.False(Shown("Lobby/DC1"));
            Assert.False(Shown("Login"));
            Assert.Equal("BOB", c.Text("Header/UserName"));
            Assert.Equal("50", c.Text("Header/Balance"));
        }
    }

    [Fact]
    public void LoginErrorsShowTheirMessagesAndAnOldVersionOpensTheUpdateDialog()
    {
        using (Client c = new Client())
        {
            // Each attempt returns the error text once it has left "Loading...", so messages from
            // separate attempts cannot mix.
            Assert.Equal("Incorrect pasword", TryLogin(c, "alice", "wrong"));
            Assert.Equal("Invalid Username", TryLogin(c, "nobody", "alice123"));
            Assert.Equal("Empty username or password..", TryLogin(c, "alice", ""));
            Assert.Equal("Contact Admin", TryLogin(c, "carol", "carol123"));
            Assert.False(Shown("UpdateDialog"));
            // A server version above the client's turns an otherwise good login into the update
            // dialog, with the login form left in place.
            c.Server.Settings.GameVersion = "2.0";
            TryLogin(c, "alice", "alice123");
            Assert.True(Shown("UpdateDialog"));
            Assert.True(Shown("Login/NameInput"));
        }
    }

    [Fact]
    public void AGameOpensWithItsRoundClosesToTheLobbyAndLogoutReturnsToLogin()
    {
        using (Client c = new Client())
        {
            c.Enter("TC1");
            Assert.False(Shown("Lobby"));

            // Close is clicked only once it becomes interactable; a click before that would not
            // leave the game.
            Assert.True(c.RunUntil(() => Client.Interactable("Header/Close")));
            c.Do("click Header/Close");
            Assert.True(c.RunUntil(() => Shown("Lobby/TC1") && !Shown("TC1/Timer")));
            c.Do("click Header/Logout");
            Assert.True(c.RunUntil(() => Shown("Login/NameInput") && !Shown("Header")));
        }
    }

    [Fact]
    public void ALostConnectionTearsDownToLoginWithTheRetryPanelAndLoginWorksOnceTheServerIsBack()
    {
        using (Client c = new Client())
        {
            c.Enter("TC1");
            // The settings are kept so the new server comes up with the same configuration as the
            // one killed under the open game.
            GameServer.Settings settings = c.Server.Settings;
            c.Server.Stop(killed: true);
            c.Server = new GameServer.Server(settings);
            c.Server.Start();
            // The dropped connection first clears the header and shows login with the retry panel,
            // and the retry then succeeds within 15 once the new server is up.
            Assert.True(c.RunUntil(() => Shown("RetryPanel") && Shown("Login/NameInput") && !Shown("Header")));
            Assert.True(c.RunUntil(() => Client.Interactable("Login/LoginButton") && !Shown("RetryPanel"), 15));
            c.Login();
        }
    }

    [Fact]
    public void MuteSilencesTheGamesSoundWhichComesBackInTheNextGameAndRememberMeKeepsTheName()
    {
        using (Client c = new Client(120))
        {
            // The sound object is found before login and kept, so the same AudioSource is checked
            // in every game entered below.
            AudioSource placeBets = GameObject.Find("PLACE_BETS_TCSound").GetComponent<AudioSource>();
            c.Do("click Login/RememberMe");
            c.Enter("TC1");
            Assert.True(placeBets.isPlaying);
            c.Do("click Header/Close");
            // Stopping the sound on each leave makes isPlaying in the next game reflect only that
            // game's own start.
            placeBets.Stop();
            c.Enter("STW1");
            Assert.True(placeBets.isPlaying && !placeBets.mute);

            c.Do("click Header/Mute");
            Assert.Equal("Sound Off", c.Text("Header/Mute/Text"));
            c.Do("click Header/Close");
            placeBets.Stop();
            c.Enter("TC1");
            // The mute set in STW1 carries into TC1: the sound stays silent, the source stays
            // muted and the button still reads Sound Off.
            Assert.False(placeBets.isPlaying);
            Assert.True(placeBets.mute);
            Assert.Equal("Sound Off", c.Text("Header/Mute/Text"));

            // After the restart the name field is filled with alice because Remember Me was
            // clicked before the first login.
            Restart();
            Assert.True(c.RunUntil(() => SFSConnect.IsConnected && Client.Interactable("Login/LoginButton")));
            Assert.Equal("alice", GameObject.Find("Login/NameInput").GetComponent<InputField>().text);
        }
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void TheServersStopAndALagOver5sBringThePlayerBackToLoginWithTheAlert(bool lag)
    {
        using (Client c = new Client())
        {
            c.Enter("TC1");
            if (lag)
            {
                // A ping of 5001, just past the 5 s limit the test name gives, must bring the same
                // teardown and alert as a stopped server.
                SFSConnect.Instance.onPingPong(5001);
            }
            else
            {
                c.Server.Stop();
            }
            Assert.True(c.RunUntil(() => Shown("AlertDialog") && Shown("Login/NameInput") && !Shown("Header")));
            Assert.Equal("Unable to connect server...", c.Text("AlertDialog/Text"));
        }
    }

    /// <summary>
    /// The next start of the program on this machine, its SmartFox client closed first.
    /// </summary>
    static void Restart()
    {
        // Quit comes first so the old connection is closed before the engine is reset and the
        // scene is built again.
        SFSConnect.Instance.OnApplicationQuit();
        Engine.Reset();
        MainScene.Build();
    }

    static string TryLogin(Client c, string user, string pass)
    {
        c.Do("type Login/NameInput " + user);
        c.Do("type Login/PassInput " + pass);
        c.Do("click Login/LoginButton");
        // The RunUntil result is ignored, so on a timeout the returned text is still "Loading..."
        // and the caller's assertion fails on it.
        c.RunUntil(() => c.Text("Login/ErrorTxt") != "Loading...");
        return c.Text("Login/ErrorTxt");
    }

    static bool Shown(string path)
    {
        // GameObject.Find returns only active objects, so a hidden panel counts as not shown.
        return GameObject.Find(path) != null;
    }
}
