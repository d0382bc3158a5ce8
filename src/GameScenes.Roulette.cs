using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The roulette scene (RT1). Under the view root: the labels, the slip's buttons (Clear, Repeat,
/// Double, Bet, Info, Refresh, Mute), the chips under Chips, the history slots H0..H9 (Number,
/// Power, Time) under History, the Wheel, and the Table: the number cells "0" to "36" and "37"
/// for 00, the inside groups named by their numbers ("1,2", "0,00,1,2,3"), the dozens C1-C3, the
/// rows R1-R3, and 1-18, 19-36, RED, BLACK, ODD and EVEN. Each cell shows its stake in Value.
/// </summary>
public static partial class GameScenes
{
    static readonly int[] RouletteChips = { 2, 5, 10, 50, 100, 500, 1000, 5000 };

    /// <summary>
    /// The pockets in wheel order, as SpinWheelRoulette lists them; 37 is 00.
    /// </summary>
    static readonly int[] RouletteWheelOrder = { 17, 5, 22, 34, 15, 3, 24, 36, 13, 1, 37, 27, 10, 25, 29, 12, 8, 19, 31, 18, 6, 21, 33, 16, 4, 23, 35, 14, 2, 0, 28, 9, 26, 30, 11, 7, 20, 32 };

    static GameObject BuildRT1()
    {
        GameR view = Make<GameR>("RT1", GameObject.Find("Canvas").transform);
        Transform root = view.transform;
        view.userNameTxt = Label("UserName", root);
        view.balanceTxt = Label("Balance", root);
        view.txtRoomID = Label("RoomID", root);
        view.TimerTxt = Label("Timer", root);
        view.TimerImage = Make<Image>("TimerFill", root);
        view.txtInPlay = Label("InPlay", root);
        view.txtMsg = Label("Status", root);
        view.winText = Label("Win", root);
        view.version = Label("Version", root);
        view.Result = Label("Result", Make("ResultPanel", root).transform);
        view.winNumberI = Make<Image>("WinNumber", view.Result.transform.parent);
        view.winImages = new Sprite[38];
        view.powerspinImage = Make<Image>("PowerSpin", root);
        view.powerSpinImages = new Sprite[10];
        view.ButtonBlocker = Make<Image>("Blocker", root);
        view.starAnimPanel = Make("StarAnim", root);
        view.winDialog = Make<WindialogR>("WinDialog", root);
        view.winMarker = Make("WinMarker", root);
        view.infoPanel = UIManager.Instance.infoPanel;

        view.clearBtn = RoulettePlayButton("Clear", root);
        view.repeatBtn = RoulettePlayButton("Repeat", root);
        view.doubleBtn = RoulettePlayButton("Double", root);
        view.betBtn = RoulettePlayButton("Bet", root);
        view.infoBtn = RoulettePlayButton("Info", root);
        view.refreshBtn = Btn("Refresh", root);
        view.muteBtn = Btn("Mute", root, null, "Sound On");

        Transform history = Make("History", root).transform;
        view.gamePlayHis = new Transform[10];
        for (int i = 0; i < view.gamePlayHis.Length; i++)
        {
            Transform slot = Make("H" + i, history).transform;
            Label("Number", slot);
            Make<Image>("Power", slot);
            Label("Time", slot);
            view.gamePlayHis[i] = slot;
        }

        Transform chips = Make("Chips", root).transform;
        view.chipHightLight = Make("ChipHighlight", chips).transform;
        view.selectedChip = new GameObject[RouletteChips.Length];
        for (int i = 0; i < RouletteChips.Length; i++)
        {
            HoverButton chip = Make<Button>("Chip" + RouletteChips[i], chips).gameObject.AddComponent<HoverButton>();
            chip.chips = RouletteChips[i];
            Make("Ring", chip.transform);
            Make("Glow", chip.transform);
            Label("Text", chip.transform, chip.chips.ToString());
            view.selectedChip[i] = chip.gameObject;
        }

        BuildRouletteWheel(view);

        view.buttonContainer = Make("Table", root).transform;
        view.BetButtons = new Button[38];
        for (int n = 0; n < view.BetButtons.Length; n++)
        {
            view.BetButtons[n] = Make<Button>(n.ToString(), view.buttonContainer);
            // Twelve columns of three from 1 at the bottom left; 0 and 00 left of them.
            view.BetButtons[n].transform.localPosition = n == 0 || n == 37 ? new Vector3(-40f, n == 0 ? 20f : 60f, 0f) : new Vector3((n - 1) / 3 * 40f, (n - 1) % 3 * 40f, 0f);
            Label("Value", view.BetButtons[n].transform);
            view.BetButtons[n].gameObject.AddComponent<BetButton>();
        }
        foreach (int[] numbers in RouletteInsideGroups())
        {
            string[] seats = Array.ConvertAll(numbers, n => n.ToString());
            RouletteGroup(view.buttonContainer, string.Join(",", Array.ConvertAll(seats, s => s == "37" ? "00" : s)), seats, ButtonConnecter.GroupBetType.C1);
        }
        for (int i = 0; i < 3; i++)
        {
            RouletteGroup(view.buttonContainer, "C" + (i + 1), RouletteNumbers(12 * i + 1, 12, 1), ButtonConnecter.GroupBetType.C1 + i);
            RouletteGroup(view.buttonContainer, "R" + (i + 1), RouletteNumbers(3 - i, 12, 3), ButtonConnecter.GroupBetType.R1 + i);
        }
        RouletteGroup(view.buttonContainer, "1-18", RouletteNumbers(1, 18, 1), ButtonConnecter.GroupBetType.FH);
        RouletteGroup(view.buttonContainer, "19-36", RouletteNumbers(19, 18, 1), ButtonConnecter.GroupBetType.SH);
        RouletteGroup(view.buttonContainer, "RED", view.redButtonID, ButtonConnecter.GroupBetType.RED);
        RouletteGroup(view.buttonContainer, "BLACK", view.blackButtonID, ButtonConnecter.GroupBetType.BLACK);
        RouletteGroup(view.buttonContainer, "ODD", RouletteNumbers(1, 18, 2), ButtonConnecter.GroupBetType.ODD);
        RouletteGroup(view.buttonContainer, "EVEN", RouletteNumbers(2, 18, 2), ButtonConnecter.GroupBetType.EVEN);
        return view.gameObject;
    }

    static Button RoulettePlayButton(string name, Transform parent)
    {
        Button button = Btn(name, parent);
        button.gameObject.AddComponent<HandCursorButton>();
        return button;
    }

    /// <summary>
    /// The Wheel (WheelR1) holds the turning Spinner (SpinWheelRoulette), whose pockets lie in
    /// wheel order on a ring of radius 100, clockwise from the top, so that turning the spinner by
    /// a pocket's index brings it to the top; the ball starts on a ring of 140.
    /// </summary>
    static void BuildRouletteWheel(GameR view)
    {
        WheelR1 wheel = Make<WheelR1>("Wheel", view.transform);
        SpinWheelRoulette spin = Make<SpinWheelRoulette>("Spinner", wheel.transform);
        spin.prize = new List<int>(RouletteWheelOrder);
        spin.placeHolders = new Transform[RouletteWheelOrder.Length];
        spin.gameItemNumber = new int[RouletteWheelOrder.Length];
        for (int i = 0; i < RouletteWheelOrder.Length; i++)
        {
            double angle = Math.PI / 2 - i * 2 * Math.PI / RouletteWheelOrder.Length;
            spin.placeHolders[i] = Make("Pocket" + RouletteWheelOrder[i], spin.transform).transform;
            spin.placeHolders[i].localPosition = new Vector3((float)(100 * Math.Cos(angle)), (float)(100 * Math.Sin(angle)), 0f);
            spin.gameItemNumber[RouletteWheelOrder[i]] = i;
        }
        spin.randomTime = 3;
        spin.ballStartPos = Make("BallStart", wheel.transform).transform;
        spin.ballStartPos.localPosition = new Vector3(0f, 140f, 0f);
        spin.ball = Make<BallR>("Ball", spin.transform);
        wheel.ball = spin.ball;
        wheel.spinWheel = spin;
        view.wheel = wheel.gameObject;
        view.spinWheelCtrl = spin.gameObject;
    }

    /// <summary>
    /// The inside bets of the table by the count of their numbers: the splits (with those of the
    /// zeros), the streets (with the trios of the zeros), the corners, the five 0, 00, 1, 2, 3 and
    /// the six-lines. The table's rows are 1, 4 .. 34 at the bottom to 3, 6 .. 36 at the top.
    /// </summary>
    static List<int[]> RouletteInsideGroups()
    {
        List<int[]> groups = new List<int[]> { new[] { 0, 37 }, new[] { 0, 1 }, new[] { 0, 2 }, new[] { 37, 2 }, new[] { 37, 3 } };
        for (int n = 1; n <= 36; n++)
        {
            if (n % 3 != 0)
            {
                groups.Add(new[] { n, n + 1 });
            }
            if (n <= 33)
            {
                groups.Add(new[] { n, n + 3 });
            }
        }
        groups.Add(new[] { 0, 1, 2 });
        groups.Add(new[] { 0, 37, 2 });
        groups.Add(new[] { 37, 2, 3 });
        for (int n = 1; n <= 34; n += 3)
        {
            groups.Add(new[] { n, n + 1, n + 2 });
        }
        for (int n = 1; n <= 32; n++)
        {
            if (n % 3 != 0)
            {
                groups.Add(new[] { n, n + 1, n + 3, n + 4 });
            }
        }
        groups.Add(new[] { 0, 37, 1, 2, 3 });
        for (int n = 1; n <= 31; n += 3)
        {
            groups.Add(new[] { n, n + 1, n + 2, n + 3, n + 4, n + 5 });
        }
        return groups;
    }

    static string[] RouletteNumbers(int first, int count, int step)
    {
        string[] numbers = new string[count];
        for (int i = 0; i < count; i++)
        {
            numbers[i] = (first + i * step).ToString();
        }
        return numbers;
    }

    static void RouletteGroup(Transform table, string name, string[] numbers, ButtonConnecter.GroupBetType type)
    {
        Button cell = Make<Button>(name, table);
        Label("Value", cell.transform);
        ButtonConnecter group = cell.gameObject.AddComponent<ButtonConnecter>();
        group.ConnectButtons = numbers;
        group._groupBetTypes = type;
    }
}
