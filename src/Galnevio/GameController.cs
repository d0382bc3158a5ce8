/*
 * Keeps the client-side state for a timed betting round: bet slot label lists for six sections,
 * bet dictionaries, the balance and in-play amounts, and a countdown in gameTime. Start fills the
 * slot lists once. Awake subscribes OnPingPong to the shared SFSConnect instance, and
 * AddListener/RemoveListener attach or detach OnExtensionResponse. OnPingPong and the
 * StartCountdown coroutine both lower gameTime through UpdateGameTimer under one lock. The
 * countdown switches phases at 10, 8 and 5 seconds and stops when time reaches zero or gameStarted
 * is cleared, while DisableUI locks the controls of whichever game type is current.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Sfs2X;
using UnityEngine.UI;
using Sfs2X.Core;
using Sfs2X.Requests;
using Sfs2X.Entities;
using System;
using OnBarcode.Barcode;
using System.Drawing.Imaging;
using Sfs2X.Entities.Data;
using Sfs2X.Util;

namespace Galnevio
{
    public partial class GameController : MonoBehaviour
    {
        /// <summary>
        /// Filled by InitSec1BetSlots with the ten labels "0" to "9"; the other section lists are
        /// filled by their matching Init method in Start.
        /// </summary>
        public List<string> section1Slots = new List<string>();
        public List<string> section2Slots = new List<string>();
        public List<string> section3Slots = new List<string>();
        public List<string> section4Slots = new List<string>();
        public List<string> section5Slots = new List<string>();
        public List<string> section6Slots = new List<string>();
        public Dictionary<int, int> betPriceMap = new Dictionary<int, int>();
        /// <summary>
        /// Cleared when the countdown hits exactly 5 seconds, at the same moment the in-play amount
        /// goes back into balance.
        /// </summary>
        public Dictionary<string, int> seatBetDict = new Dictionary<string, int>();
        public Dictionary<string, int> groupBetDict = new Dictionary<string, int>();

        [HideInInspector]
        public int curChip = 2;
        public int balance { get; set; }
        public string userName { get; set; }
        public int inPlay { get; set; }

        private Dictionary<int, ISFSObject> spinHistoryDict = new Dictionary<int, ISFSObject>();
        public List<GameHistory> gameHistory = new List<GameHistory>();
        public Dictionary<string, int> previousBet = new Dictionary<string, int>();
        public Dictionary<string, int> previousGroupBet = new Dictionary<string, int>();
        public LinkedList<MultiBet> multiBetHistory = new LinkedList<MultiBet>();
        public int tripleBetTabIndex { get; set; }

        public List<string> assginedGames = new List<string>();
        /// <summary>
        /// Cache behind Instance; stays null until the first lookup finds a GameController in the
        /// scene.
        /// </summary>
        private static GameController gameController;
        public bool gameActive;
        /// <summary>
        /// Cleared at 10 seconds for RT1, on every tick at 5 seconds or less, and in DisableUI.
        /// </summary>
        private bool playstatus;
        private GameManager gameMan;
        public GameObject[] notResBtns;
        public Text HandIDTxt;
        private int afterluckybal, afterluckyInPlay;
        private string rules;

        public int singleBetLimit;
        public int doubleBetLimit;
        public int tripleBetLimit;
        public int powerSpinValue;
        public bool powerSpinMode { get; set; }

        public GameObject alertBox;
        public Text alertMsgTxt;

        // Timer
        private int gameTime;
        /// <summary>
        /// Lets OnPingPong apply a lag correction at most once while it is false; both branches of
        /// OnPingPong set it to true.
        /// </summary>
        private bool lagProcessed;
        private bool gameStarted;
        public bool playerBonus;
        private bool wheelAnimToggle = false;

        /// <summary>
        /// Guards the read-modify-write of gameTime, which OnPingPong and the countdown both
        /// change.
        /// </summary>
        private readonly object lock_ = new object();

        [HideInInspector]
        public string nextSpin, nextSpinHis, ticketID;
        public string gameID, spinID;
        public int betCounter = 0;

        public const string baseURL = "http://games.example/homer/api/";

        private bool resetResponse;
        private ISFSObject resetData = new SFSObject();
        private static Dictionary<string, int> ff;
        public List<int> allClaimTickets = new List<int>();

        /// <summary>
        /// Lazy lookup: if no GameController exists in the scene, this returns null and searches
        /// again on the next access.
        /// </summary>
        public static GameController Instance
        {
            get
            {
                if (gameController == null)
                {
                    gameController = FindObjectOfType<GameController>();
                }
                return gameController;
            }
        }

        void Awake()
        {
            SFSConnect.Instance.onPingPong += OnPingPong;
        }


        void Start()
        {
            // Needs a scene object named "Canvas" with a GameManager; otherwise Find returns null
            // and GetComponent throws.
            gameMan = GameObject.Find("Canvas").GetComponent<GameManager>();
            AudioManager.Instance.wheelSpinSound.Stop();

            // Each Init method appends, so running them a second time would duplicate every label.
            InitSec1BetSlots();
            InitSec2BetSlots();
            InitSec3BetSlots();
            InitSec4BetSlots();
            InitSec5BetSlots();
            InitSec6BetSlots();
        }

        void InitSec1BetSlots()
        {
            for (int j = 0; j < 10; j++)
            {
                section1Slots.Add(j.ToString());
            }
        }

        void InitSec2BetSlots()
        {
            for (int j = 0; j < 100; j++)
            {
                // "D2" pads to two digits, so 7 becomes "07"; the list holds the 100 labels "00"
                // to "99".
                section2Slots.Add(j.ToString("D2"));
            }
        }

        void InitSec3BetSlots()
        {
            for (int j = 0; j < 1000; j++)
            {
                // "D3" pads to three digits, so 42 becomes "042"; the list holds 1000 labels.
                section3Slots.Add(j.ToString("D3"));
            }
        }

        /// <summary>
        /// Builds 12 two-digit labels, 00–03, 10–13 and 20–23: the first digit runs 0–2 and the
        /// second 0–3.
        /// </summary>
        void InitSec4BetSlots()
        {
            for (int j = 0; j < 4; j++)
            {
                section4Slots.Add(j.ToString("D2"));
            }
            for (int j = 10; j < 14; j++)
            {
                section4Slots.Add(j.ToString("D2"));
            }
            for (int j = 20; j < 24; j++)
            {
                section4Slots.Add(j.ToString("D2"));
            }
        }

        /// <summary>
        /// Builds 16 two-digit labels, 00–03 through 30–33, so both digits run 0–3.
        /// </summary>
        void InitSec5BetSlots()
        {
            for (int j = 0; j < 4; j++)
            {
                section5Slots.Add(j.ToString("D2"));
            }
            for (int j = 10; j < 14; j++)
            {
                section5Slots.Add(j.ToString("D2"));
            }
            for (int j = 20; j < 24; j++)
            {
                section5Slots.Add(j.ToString("D2"));
            }
            for (int j = 30; j < 34; j++)
            {
                section5Slots.Add(j.ToString("D2"));
            }
        }

        /// <summary>
        /// Builds 52 labels by prefixing "0" to "3" to an unpadded 0–12, so lengths vary: j=5 gives
        /// "05" but j=12 gives "012".
        /// </summary>
        void InitSec6BetSlots()
        {
            for (int j = 0; j < 13; j++)
            {
                section6Slots.Add("0" + j);
            }
            for (int j = 0; j < 13; j++)
            {
                section6Slots.Add("1" + j);
            }
            for (int j = 0; j < 13; j++)
            {
                section6Slots.Add("2" + j);
            }
            for (int j = 0; j < 13; j++)
            {
                section6Slots.Add("3" + j);
            }
        }

        /// <summary>
        /// Event subscription adds a delegate each time, so calling this twice without
        /// RemoveListener makes OnExtensionResponse run twice per event.
        /// </summary>
        public void AddListener()
        {
            SFSConnect.Instance.onExtensionResponse += OnExtensionResponse;
        }

        public void RemoveListener()
        {
            SFSConnect.Instance.onExtensionResponse -= OnExtensionResponse;
        }

        /// <summary>
        /// lagValue is in milliseconds. It only counts while a countdown is running (gameTime &gt;
        /// 0) and no correction has been applied yet; e.g. 2300 ms gives 2.3 s, rounded up to 3, so
        /// gameTime drops by 3.
        /// </summary>
        public void OnPingPong(int lagValue)
        {
            if (gameTime > 0 && !lagProcessed)
            {
                float lagSeconds = lagValue / 1000f;
                // More than five seconds of lag tears the session down and returns the player to
                // the login/lobby screen with a retry alert.
                if (lagSeconds > 5)
                {
                    Debug.Log("Lag greater than 5 secs");
                    // Detaching first keeps extension responses from arriving while the game state
                    // is being cleared.
                    RemoveListener();
                    ClearHistory();
                    Clear(false);
                    StopGame();
                    StopAllCoroutines();
                    Reset();
                    SFSConnect.Instance.CancelInvoke();
                    UIManager.Instance.lobby.GetComponent<LobbyCS>().showBanner = true;
                    UIManager.Instance.EnableHeader(false);
                    UIManager.Instance.RestLoginAndLobby(true, false);
                    UIManager.Instance.frontPanel.SetActive(true);
                    UIManager.Instance.retryConPanel.SetActive(true);
                    UIManager.Instance.alertDialog.GetComponent<AlertDialog>().SetText("Unable to connect server...");
                    UIManager.Instance.alertDialog.GetComponent<AlertDialog>().ButtonEnable(true);
                    UIManager.Instance.alertDialog.SetActive(true);
                }
                else
                {
                    UpdateGameTimer(Mathf.CeilToInt(lagSeconds));
                }
                lagProcessed = true;
            }
        }

        IEnumerator countdownTimerCo;
        /// <summary>
        /// Grows by one each countdown tick while resetResponse is true.
        /// </summary>
        int timeDiff; //Time delay in second between game server response responce to spin_result & game_status


        /// <summary>
        /// Waits one second before each decrement, so a round starting at 30 takes about 30 ticks.
        /// Clearing gameStarted ends the loop only after the current wait finishes.
        /// </summary>
        public IEnumerator StartCountdown()
        {
            while (gameTime > 0 && gameStarted)
            {
                yield return new WaitForSeconds(1f);
                UpdateGameTimer(1);
                UIManager.Instance.UpdateTimer(gameTime);

                if (resetResponse)
                {
                    timeDiff++;
                }

                // Same as gameTime == 10, so it fires on a single tick; a lag deduction that jumps
                // from above 10 to below it skips this block.
                if (gameTime <= 10 && gameTime == 10)
                {
                    switch (UIManager.Instance.gameType)
                    {
                        case UIManager.GameType.RT1:
                            {
                                playstatus = false;
                                UIManager.Instance.game.GetComponent<GameR>().HidePowerImg();
                                UIManager.Instance.winMarker.SetActive(false);
                            }
                            break;
                        default:
                            {
                                // With no bets placed yet, non-RT1 games show a prompt to bet
                                // before betting closes.
                                if (betCounter == 0)
                                {
                                    UIManager.Instance.UpdateStatusMsg(Constants.BET_ATLEAST_TWO);
                                }
                            }
                            break;
                    }
                }

                // Runs on every tick from 5 seconds down, keeping play disabled through the final
                // seconds.
                if (gameTime <= 5)
                {
                    playstatus = false;

                    // On the tick that lands exactly on 5, in-play chips go back to the balance:
                    // balance 100 and inPlay 20 become 120 and 0, and the seat bets are cleared.
                    if (gameTime == 5)
                    {
                        balance += inPlay;
                        seatBetDict.Clear();
                        inPlay = 0;
                        UIManager.Instance.UpdateInPlayChips(inPlay.ToString());
                        UIManager.Instance.UpdateBalance(balance);
                        Clear(true);
                    }
                }

                // Equivalent to gameTime == 8; plays the no-more-bets and countdown effects once,
                // as betting closes.
                if (gameTime <= 8 && gameTime == 8)
                {
                    AudioManager.Instance.PlayEffects(AudioManager.Effects.NO_MORE_BET_TC);
                    UIManager.Instance.UpdateStatusMsg(Constants.NO_MORE_BETS);
                    AudioManager.Instance.PlayEffects(AudioManager.Effects.COUNTDOWN_TC);
                }

                // Ends the loop once time reaches zero; UpdateGameTimer never lets gameTime go
                // below zero.
                if (gameTime <= 0)
                {
                    gameStarted = false;
                }
            }
        }

        /// <summary>
        /// Subtracts and clamps at zero: gameTime 3 minus 5 gives -2, which is stored as 0, so the
        /// countdown's &lt;= 0 checks still end the round.
        /// </summary>
        public void UpdateGameTimer(int seconds)
        {
            lock (lock_)
            {
                gameTime -= seconds;
                if (gameTime < 0)
                {
                    gameTime = 0;
                }
            }
        }

        /// <summary>
        /// With notification true the player sees a status message; with false a blocker covers the
        /// UI instead. Game types not listed in the switch get only these common steps.
        /// </summary>
        void DisableUI(bool notification = true)
        {
            playstatus = false;
            GameObject currentGame = UIManager.Instance.game;

            // With no active game object only playstatus is cleared, so the per-type controls are
            // left untouched.
            if (currentGame != null)
            {
                if (notification)
                {
                    UIManager.Instance.UpdateMsg(playstatus);
                }
                else
                {
                    UIManager.Instance.EnableBlocker(true);
                }

                UIManager.Instance.header.GetComponent<Header>().EnableCloseGameBtn(false);
                UIManager.Instance.OnCloseInfoDialog();

                switch (UIManager.Instance.gameType)
                {
                    case UIManager.GameType.TC1:
                        // Turns the remaining-time text red to show that betting is closed.
                        UIManager.Instance.UpdateTxtColor(currentGame.GetComponent<Game>().leftTxt, new Color32(255, 0, 0, 255));
                        UIManager.Instance.EnablePlayButton(UIManager.ButtonType.CLEAR, false);
                        UIManager.Instance.EnablePlayButton(UIManager.ButtonType.DOUBLE, false);
                        UIManager.Instance.EnablePlayButton(UIManager.ButtonType.INFO, false);
                        UIManager.Instance.EnablePlayButton(UIManager.ButtonType.REPEAT, false);
                        UIManager.Instance.EnableInfoAnimation(false);
                        break;

                    case UIManager.GameType.GameS2W:
                        UIManager.Instance.EnablePlayButton(UIManager.ButtonType.CLEAR, false);
                        UIManager.Instance.EnablePlayButton(UIManager.ButtonType.DOUBLE, false);
                        UIManager.Instance.EnablePlayButton(UIManager.ButtonType.INFO, false);
                        UIManager.Instance.EnablePlayButton(UIManager.ButtonType.REPEAT, false);
                        UIManager.Instance.EnablePlayButton(UIManager.ButtonType.ODDS, false);
                        UIManager.Instance.EnablePlayButton(UIManager.ButtonType.EVENS, false);
                        break;

                    case UIManager.GameType.DOUBLE_CHANCE:
                        UIManager.Instance.UpdateTxtColor(currentGame.GetComponent<GameDC>().leftTxt, new Color32(255, 0, 0, 255));
                        UIManager.Instance.EnablePlayButton(UIManager.ButtonType.CLEAR, false);
                        UIManager.Instance.EnablePlayButton(UIManager.ButtonType.DOUBLE, false);
                        UIManager.Instance.EnablePlayButton(UIManager.ButtonType.INFO, false);
                        UIManager.Instance.EnablePlayButton(UIManager.ButtonType.REPEAT, false);
                        UIManager.Instance.EnableInfoAnimation(false);
                        break;

                    case UIManager.GameType.GameJJ1:
                        UIManager.Instance.EnablePlayButton(UIManager.ButtonType.CLEAR, false);
                        UIManager.Instance.EnablePlayButton(UIManager.ButtonType.DOUBLE, false);
                        UIManager.Instance.EnablePlayButton(UIManager.ButtonType.INFO, false);
                        UIManager.Instance.EnablePlayButton(UIManager.ButtonType.REPEAT, false);
                        gameMan.DisablePlay(true);
                        UIManager.Instance.EnableWinLabel(false);
                        UIManager.Instance.SwitchSpritePlayWin(false);
                        break;

                    // Game16C and Game52C share the same handling as GameJJ1: play disabled, win
                    // label hidden and the play/win sprite switched back.
                    case UIManager.GameType.Game16C:
                    case UIManager.GameType.Game52C:
                        UIManager.Instance.EnablePlayButton(UIManager.ButtonType.CLEAR, false);
                        UIManager.Instance.EnablePlayButton(UIManager.ButtonType.DOUBLE, false);
                        UIManager.Instance.EnablePlayButton(UIManager.ButtonType.INFO, false);
                        UIManager.Instance.EnablePlayButton(UIManager.ButtonType.REPEAT, false);
                        gameMan.DisablePlay(true);
                        UIManager.Instance.EnableWinLabel(false);
                        UIManager.Instance.SwitchSpritePlayWin(false);
                        break;

                    // RT1 resets its wheel and, unlike the other types, leaves the INFO button
                    // enabled.
                    case UIManager.GameType.RT1:
                        UIManager.Instance.wheel.GetComponent<WheelR1>().ResetWheel();
                        UIManager.Instance.EnableWinLabel(false);
                        UIManager.Instance.EnablePlayButton(UIManager.ButtonType.CLEAR, false);
                        UIManager.Instance.EnablePlayButton(UIManager.ButtonType.DOUBLE, false);
                        UIManager.Instance.EnablePlayButton(UIManager.ButtonType.REPEAT, false);
                        break;
                }
            }
        }

        IEnumerator waitForGame;

        System.DateTime requesTime;
        System.DateTime responceTime;

    }
}
