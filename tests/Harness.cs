/*
 * Runs the client end to end against an in-process game server. Each Client resets the static
 * engine and captures its output in a string. It then starts the server on a loopback address
 * where port 9946 can be bound, points the client at it through environment variables and the
 * default web proxy, and builds the main scene. Tests drive the UI with typed commands through Do,
 * advance time with Run and RunUntil, and read labels back with Text. Dispose closes the
 * connection, resets the engine and stops the server, so one Client must be finished before the
 * next is made.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Galnevio;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The engine is static, so the test classes run one at a time.
/// </summary>
[CollectionDefinition("engine", DisableParallelization = true)]
public class EngineCollection
{
}

/// <summary>
/// The program as a player runs it: the server stand-in on a free loopback address, and the
/// client started through its own MainScene, driven by typed commands.
/// </summary>
public sealed class Client : IDisposable
{
    /// <summary>
    /// Spreads the first host tried across processes, from 2 to 101; e.g. process id 4321 starts at
    /// 127.0.0.23.
    /// </summary>
    static int nextHost = 2 + Process.GetCurrentProcess().Id % 100;

    /// <summary>
    /// Exposed so tests can read a room's upcoming result and countdown straight from the server.
    /// </summary>
    public GameServer.Server Server;
    /// <summary>
    /// Everything the engine writes goes here, so a failed Expect can show its tail.
    /// </summary>
    public StringWriter Screen;

    static Client()
    {
        // Runs once per process, before the first Client, and gives UNITY_PLAYERPREFS a file name
        // in the temp folder unique to this run.
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.Combine(Path.GetTempPath(), "client-tests-" + Guid.NewGuid() + ".txt"));
    }

    public Client(int roundSeconds = 20, int seed = 1, int powerSpin = 0)
    {
        // The engine is static, so it is reset before its output is redirected and the scene is
        // built.
        Engine.Reset();
        Screen = new StringWriter();
        Engine.Output = Screen;
        string host = FreeHost();
        string players = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "players.txt");
        // HttpPort is 0 here; the proxy address below reads the port from Server.Settings only
        // after Start.
        Server = new GameServer.Server(new Settings { Host = host, SfsPort = 9946, HttpPort = 0, RoundSeconds = roundSeconds, Seed = seed, PowerSpin = powerSpin, PlayersFile = players });
        Server.Start();
        string proxy = "http://" + host + ":" + Server.Settings.HttpPort;
        // The client finds the server through GAME_SERVER_HOST, and its web requests go through
        // the server's HTTP port, both via the environment and the process-wide default proxy.
        Environment.SetEnvironmentVariable("GAME_SERVER_HOST", host);
        Environment.SetEnvironmentVariable("http_proxy", proxy);
        WebRequest.DefaultWebProxy = new WebProxy(proxy);
        // If the login screen never opens, server and engine are torn down before the exception
        // goes on, because the caller's using block never receives an object to dispose.
        try
        {
            MainScene.Build();
            Expect(RunUntil(() => SFSConnect.IsConnected && Interactable("Login/LoginButton")), "the login fields did not open");
        }
        catch (Exception)
        {
            Dispose();
            throw;
        }
    }

    /// <summary>
    /// Returns whether cond was met before the time ran out.
    /// </summary>
    public bool RunUntil(Func<bool> cond, double seconds = 30)
    {
        return Engine.RunUntil(cond, seconds);
    }

    public void Run(double seconds)
    {
        // The condition never holds, so this always runs the full time.
        Engine.RunUntil(() => false, seconds);
    }

    public void Do(string command)
    {
        Engine.Command(command);
    }

    public string Text(string path)
    {
        // Throws if nothing is found at path, so use it only on labels that are shown.
        return GameObject.Find(path).GetComponent<Text>().text;
    }

    public void Login(string user = "alice", string pass = "alice123")
    {
        Do("type Login/NameInput " + user);
        Do("type Login/PassInput " + pass);
        Do("click Login/LoginButton");
        Expect(RunUntil(LobbyShown), "the lobby did not open for " + user);
    }

    public void Enter(string room)
    {
        // Logs in with the default user only when the lobby is not already up, so a test can log
        // in as someone else first.
        if (!LobbyShown())
        {
            Login();
        }
        Do("click Lobby/" + room);
        // Waits until the open game is the requested room and its countdown is running, so the
        // test starts inside a live round.
        Expect(RunUntil(() => UIManager.Instance.game != null && UIManager.Instance.game.name == room && TimerRunning()), room + " did not start");
    }

    public void Dispose()
    {
        // Quits the connection only if one was set up, since the constructor's failure path also
        // lands here.
        if (SFSConnect.Instance != null && SFSConnect.IsInitialized)
        {
            SFSConnect.Instance.OnApplicationQuit();
        }
        Engine.Reset();
        Server.Stop();
    }

    static bool LobbyShown()
    {
        GameObject lobby = GameObject.Find("Lobby");
        // The lobby counts as shown once it has more than one child.
        return lobby != null && lobby.transform.childCount > 1;
    }

    public static bool Interactable(string path)
    {
        GameObject button = GameObject.Find(path);
        return button != null && button.GetComponent<Button>().interactable;
    }

    static bool TimerRunning()
    {
        // gameStarted and gameTime are private to GameController, so they are read by reflection;
        // if a field is missing, GetField returns null and the call after it throws.
        const BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
        GameController controller = GameController.Instance;
        return (bool)typeof(GameController).GetField("gameStarted", flags).GetValue(controller)
            && (int)typeof(GameController).GetField("gameTime", flags).GetValue(controller) > 0;
    }

    void Expect(bool ok, string what)
    {
        if (!ok)
        {
            string screen = Screen.ToString();
            // Keeps only the last 3000 characters of the screen; e.g. 5000 characters of output
            // give the tail from index 2000.
            throw new TimeoutException(what + "; the screen ends:\n" + screen.Substring(Math.Max(0, screen.Length - 3000)));
        }
    }

    /// <summary>
    /// A loopback address whose port 9946 is free, so the client's fixed port works.
    /// </summary>
    static string FreeHost()
    {
        // Tries up to 250 hosts; starting and stopping a listener on port 9946 shows the address
        // is free at that moment.
        for (int tries = 0; tries < 250; tries++)
        {
            string host = "127.0.0." + nextHost;
            // Cycles through 2 to 251: 249 becomes 251, 250 becomes 2 and 251 becomes 3.
            nextHost = nextHost % 250 + 2;
            try
            {
                TcpListener probe = new TcpListener(IPAddress.Parse(host), 9946);
                probe.Start();
                probe.Stop();
                return host;
            }
            catch (SocketException)
            {
            }
        }
        throw new InvalidOperationException("no free loopback address for port 9946");
    }

    /// <summary>
    /// The PDFs that cups-pdf printed to ~/PDF since then and that hold the text, the program
    /// running while the printer makes that many.
    /// </summary>
    public List<string> Printed(DateTime since, string text, int count = 1, double seconds = 30)
    {
        string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");
        Directory.CreateDirectory(folder);
        Stopwatch clock = Stopwatch.StartNew();
        while (true)
        {
            Run(0.3);
            // Each pass runs the program for 0.3 s and then lists the PDFs written since the given
            // time that contain the text. The result can hold fewer than count files if time runs
            // out, so callers check how many came back.
            List<string> found = Directory.GetFiles(folder, "*.pdf").Where(f => File.GetLastWriteTime(f) >= since && PdfText(f).Contains(text)).ToList();
            if (found.Count >= count || clock.Elapsed.TotalSeconds > seconds)
            {
                return found;
            }
        }
    }

    public static string PdfText(string pdf)
    {
        // -layout keeps each line's columns together; the trailing - sends the text to standard
        // output.
        return Run("pdftotext", "-layout \"" + pdf + "\" -");
    }

    public static string Run(string program, string args)
    {
        ProcessStartInfo start = new ProcessStartInfo(program, args) { RedirectStandardOutput = true, UseShellExecute = false };
        using (Process p = Process.Start(start))
        {
            // Output is read to the end before waiting, so a full pipe cannot stall the child
            // process.
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return output;
        }
    }
}
