using System.Collections.Generic;
using Galnevio;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes of the three card games: JJ1 (J, Q, K), SC1 (A, J, Q, K) and FC1 (52 cards). Card
/// seats are named by their keys in Board, the rank and suit groups (AK, AQ, AJ, AA, AH, AS, AD,
/// AC) in Groups; the chips, the slip's buttons, the labels, the reels, Wheel and Highlight sit
/// under the view root.
/// </summary>
public static partial class GameScenes
{
    static readonly int[] CardChips = { 2, 5, 10, 50, 100, 500, 1000, 5000 };
    static readonly string[] GroupRanks = { "A", "J", "Q", "K" };

    static GameObject BuildJJ1()
    {
        GameJoker view = CardView<GameJoker, WheelJJ>("JJ1", 4);
        view.ranks = new[] { "J", "Q", "K" };
        return CardBoard(view, GameController.Instance.section4Slots);
    }

    static GameObject BuildSC1()
    {
        GameJoker16C view = CardView<GameJoker16C, WheelJJ>("SC1", 5);
        view.ranks = new[] { "A", "J", "Q", "K" };
        return CardBoard(view, GameController.Instance.section5Slots);
    }

    static GameObject BuildFC1()
    {
        Game52C view = CardView<Game52C, Wheel52C>("FC1", 6);
        view.ranks = new[] { "A", "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K" };
        view.suitFirst = true;
        return CardBoard(view, GameController.Instance.section6Slots);
    }

    /// <summary>
    /// The view root under "Canvas" with the labels, the history slots H0..H9, the reels Reel0
    /// (rank) and Reel1 (suit), Wheel, Highlight and its marks, the chips and the slip's buttons
    /// (Clear, Double and Repeat start disabled).
    /// </summary>
    static T CardView<T, W>(string name, int section) where T : GameCards where W : Wheel
    {
        T view = Make<T>(name, GameObject.Find("Canvas").transform);
        Transform root = view.transform;
        view.section = section;
        view.txtRoomID = Label("RoomID", root);
        view.txtDrawTime = Label("DrawTime", root);
        view.TimerTxt = Label("Timer", root);
        view.balanceTxt = Label("Balance", root);
        view.txtInPlay = Label("InPlay", root);
        view.playWinTxt = Label("PlayWin", root, "PLAY");
        view.txtMsg = Label("Status", root);
        view.winText = Label("Win", root);
        view.Result = Label("Result", root);
        view.blocker = Make("Blocker", root);
        view.blocker.SetActive(false);

        Transform history = Make("History", root).transform;
        view.gamePlayHis = new Text[10];
        for (int i = 0; i < view.gamePlayHis.Length; i++)
        {
            view.gamePlayHis[i] = Label("H" + i, history);
        }

        view.spinScriptCS0 = Make<SpinWheelnew>("Reel0", root);
        view.spinWheelCtrl0 = view.spinScriptCS0.gameObject;
        view.spinScriptCS1 = Make<SpinWheelnew>("Reel1", root);
        view.spinWheelCtrl1 = view.spinScriptCS1.gameObject;

        W wheel = Make<W>("Wheel", root);
        wheel.coins = Make("Coins", wheel.transform);
        wheel.coins.SetActive(false);
        view.wheel = wheel.gameObject;

        HighLightJJ highlight = Make<HighLightJJ>("Highlight", root);
        highlight.game = view;
        highlight.highlights = new[] { Make("RankMark", root), Make("SuitMark", root) };
        foreach (GameObject mark in highlight.highlights)
        {
            Label("Text", mark.transform);
        }
        highlight.frame = Make("Frame", root);
        highlight.HighLightBG = Make("HighLightBG", root);
        view.highlight = highlight.gameObject;
        view.ResetHighlight();

        view.chipTxt = Label("Chip", root);
        foreach (int chip in CardChips)
        {
            int value = chip;
            Btn("Chip" + chip, root, () => view.SelectChip(value), chip.ToString());
        }
        view.SelectChip(CardChips[0]);

        view.betBtn = Btn("Bet", root, view.BetPressed, "Bet");
        view.clearBtn = Btn("Clear", root, view.ClearPressed, "Clear");
        view.doubleBtn = Btn("Double", root, view.DoublePressed, "Double");
        view.repeatBtn = Btn("Repeat", root, view.RepeatPressed, "Repeat");
        view.infoBtn = Btn("Info", root, view.InfoPressed, "Info");
        Btn("Take", root, view.TakePressed, "Take");
        view.clearBtn.interactable = false;
        view.doubleBtn.interactable = false;
        view.repeatBtn.interactable = false;
        return view;
    }

    /// <summary>
    /// A seat per card key (its Text the card, Value its stake), and a group per rank of A, J, Q,
    /// K and per suit over that rank's or suit's cards, in slot order.
    /// </summary>
    static GameObject CardBoard(GameCards view, List<string> keys)
    {
        Transform board = Make("Board", view.transform).transform;
        List<string> groupNames = new List<string>();
        Dictionary<string, List<string>> groupSeats = new Dictionary<string, List<string>>();
        view.seats = new GameObject[keys.Count];
        for (int i = 0; i < keys.Count; i++)
        {
            string key = keys[i];
            Button seat = Btn(key, board, () => view.PlaceSeat(key), view.CardName(key));
            Text value = Label("Value", seat.transform);
            if (view.suitFirst)
            {
                seat.gameObject.AddComponent<Button52C>().value = value;
            }
            else
            {
                seat.gameObject.AddComponent<ButtonJJ>().value = value;
            }
            view.seats[i] = seat.gameObject;

            string rank = view.ranks[view.RankOf(key)];
            List<string> names = new List<string> { "A" + GameCards.Suits[view.SuitOf(key)] };
            if (System.Array.IndexOf(GroupRanks, rank) >= 0)
            {
                names.Add("A" + rank);
            }
            foreach (string name in names)
            {
                if (!groupSeats.ContainsKey(name))
                {
                    groupNames.Add(name);
                    groupSeats[name] = new List<string>();
                }
                groupSeats[name].Add(key);
            }
        }

        Transform groups = Make("Groups", view.transform).transform;
        view.groups = new GroupButtonJJ[groupNames.Count];
        for (int i = 0; i < groupNames.Count; i++)
        {
            string first = groupSeats[groupNames[i]][0];
            // A suit group is a row of the board and a rank group a column; tab is the digit.
            bool row = groupNames[i] == "A" + GameCards.Suits[view.SuitOf(first)];
            int tab = row ? view.SuitOf(first) : view.RankOf(first);
            Button button = Btn(groupNames[i], groups, null, groupNames[i]);
            GroupButtonJJ group = button.gameObject.AddComponent<GroupButtonJJ>();
            group.ConnectButtons = groupSeats[groupNames[i]].ToArray();
            group.value = Label("Value", button.transform);
            if (view.suitFirst)
            {
                button.gameObject.AddComponent<Button52C>().value = group.value;
            }
            button.onClick.AddListener(() => view.PlaceGroup(group, row, tab));
            view.groups[i] = group;
        }
        return view.gameObject;
    }
}
