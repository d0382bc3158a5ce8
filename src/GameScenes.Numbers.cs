/*
 * Builds the object trees of the three number games in code, each under the scene's "Canvas". Each
 * Build method calls NumberView for the parts all three share, then adds its own reels, wheel,
 * highlight and seat boards. NumberSection makes a board object, fills it with one seat per key
 * through NumberSeats and adds the board's Random, row and column buttons through NumberButtons.
 * Seat keys come from the GameController instance's section slot lists, and BuildTC1 also fills
 * that controller's notResBtns, so those lists must be filled before a Build method runs.
 */
using System.Collections.Generic;
using Galnevio;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes of the three number games: TC1 (singles, doubles and ten tabs of triples on
/// RightPanel), STW1 (seats "0" to "9" in BetContainer) and DC1 (singles and doubles). Seats are
/// named by their keys, so their names are used for nothing else.
/// </summary>
public static partial class GameScenes
{
    /// <summary>
    /// NumberView makes one Chip button per entry, so the chip row has seven buttons, named Chip2
    /// to Chip500.
    /// </summary>
    static readonly int[] NumberChips = { 2, 5, 10, 20, 50, 100, 500 };

    static GameObject BuildTC1()
    {
        GameController controller = GameController.Instance;
        // The second argument is the history slot count, so TC1 gets labels H0 to H29, against 10
        // for STW1 and 12 for DC1.
        Game view = NumberView<Game>("TC1", 30);
        Transform root = view.transform;
        view.spinScriptCS = Make<SpinWheelnew>("Reel1", root);
        view.spinWheelCtrl = view.spinScriptCS.gameObject;
        view.spinScriptCS2 = Make<SpinWheelnew>("Reel2", root);
        view.spinWheelCtrl2 = view.spinScriptCS2.gameObject;
        view.spinScriptCS3 = Make<SpinWheelnew>("Reel3", root);
        view.spinWheelCtrl3 = view.spinScriptCS3.gameObject;
        view.wheel = NumberWheel<Wheel>(root).gameObject;
        view.highlight = NumberHighlight(root);
        view.frameSparkle = Make<Animator>("FrameSparkle", root);
        view.highSparkle = Make<Animator>("HighSparkle", root);
        view.winSingleBetSlotInfoUI = NumberWinInfo("WinSingle", root);
        view.winDoubleBetSlotInfoUI = NumberWinInfo("WinDouble", root);
        view.winTripleBetSlotInfoRUI = NumberWinInfo("WinTriple", root);
        NumberSection(view, "Singles", 1, controller.section1Slots);
        // Only the Doubles board is kept, because its seat for key "50" is looked up by name
        // further down.
        Transform doubles = NumberSection(view, "Doubles", 2, controller.section2Slots);

        tripleNumberPanelSwitch panel = Make<tripleNumberPanelSwitch>("RightPanel", root);
        view.rightPanel = panel.gameObject;
        panel.tabs = new GameObject[10];
        // Each of the ten pages gets a hundred consecutive keys of section3Slots in its
        // InnerFrame: page 3 takes indexes 300 to 399. GetRange throws unless the list holds at
        // least 1000 keys.
        for (int tab = 0; tab < 10; tab++)
        {
            // A copy made on each pass, so each tab button switches to its own page; a lambda that
            // captured the for variable itself would see 10 once the loop ends.
            int shown = tab;
            Btn("Tab" + tab, panel.transform, () => panel.Switch(shown));
            panel.tabs[tab] = Make("Page" + tab, panel.transform);
            NumberSeats(Make("InnerFrame", panel.tabs[tab].transform).transform, controller.section3Slots.GetRange(tab * 100, 100));
        }
        // The triples' Random, row and column buttons are children of the panel itself rather than
        // of any page.
        NumberButtons(view, panel.transform, 3);
        panel.Switch(0);

        // The seats of keys "50", "100" ... "900", in the order revertUISelectionSystem maps them.
        controller.notResBtns = new GameObject[10];
        // Index 0 comes from the Doubles board, since key "50" is not on a triples page; Find
        // returns null if no seat has that name, and reading gameObject from null then throws.
        controller.notResBtns[0] = doubles.Find("50").gameObject;
        for (int i = 1; i < 10; i++)
        {
            // Looks up the paths InnerFrame/100 on page 1 up to InnerFrame/900 on page 9, so each
            // page's hundred keys must include that name.
            controller.notResBtns[i] = panel.tabs[i].transform.Find("InnerFrame/" + i + "00").gameObject;
        }
        return view.gameObject;
    }

    static GameObject BuildSTW1()
    {
        // STW1 has ten history slots and a single reel, kept in the Reel3 fields.
        GameSpin view = NumberView<GameSpin>("STW1", 10);
        Transform root = view.transform;
        view.spinScriptCS3 = Make<SpinWheelnew>("Reel3", root);
        view.spinWheelCtrl3 = view.spinScriptCS3.gameObject;
        WheelSTW wheel = NumberWheel<WheelSTW>(root);
        wheel.powerSpinImg = Make<Image>("PowerSpin", wheel.transform);
        view.wheel = wheel.gameObject;

        HighlightSTW highlight = Make<HighlightSTW>("Highlight", root);
        highlight.HighLightBG = Label("HighLightBG", highlight.transform).gameObject;
        highlight.HighLightBG.SetActive(false);
        view.highlight = highlight.gameObject;

        view.betContainer = Make("BetContainer", root);
        NumberSeats(view.betContainer.transform, GameController.Instance.section1Slots);
        NumberButtons(view, root, 1);
        // Odd and Even reuse GroupPressed with section 1, false for the row flag and the letters
        // "O" and "E" where a digit would go.
        view.oddBtn = Btn("Odd", root, () => view.GroupPressed(1, false, "O"));
        view.evenBtn = Btn("Even", root, () => view.GroupPressed(1, false, "E"));
        return view.gameObject;
    }

    static GameObject BuildDC1()
    {
        GameController controller = GameController.Instance;
        // DC1 keeps twelve history slots and two reels, with Singles and Doubles boards but no
        // triples panel and no sparkle animators.
        GameDC view = NumberView<GameDC>("DC1", 12);
        Transform root = view.transform;
        view.spinScriptCS2 = Make<SpinWheelnew>("Reel2", root);
        view.spinWheelCtrl2 = view.spinScriptCS2.gameObject;
        view.spinScriptCS3 = Make<SpinWheelnew>("Reel3", root);
        view.spinWheelCtrl3 = view.spinScriptCS3.gameObject;
        view.wheel = NumberWheel<WheelDC>(root).gameObject;
        view.highlight = NumberHighlight(root);
        view.winSingleBetSlotInfoUI = NumberWinInfo("WinSingle", root);
        view.winDoubleBetSlotInfoUI = NumberWinInfo("WinDouble", root);
        NumberSection(view, "Singles", 1, controller.section1Slots);
        NumberSection(view, "Doubles", 2, controller.section2Slots);
        return view.gameObject;
    }

    /// <summary>
    /// The view root under "Canvas" with what the three games share: the labels, the chips, the
    /// slip's buttons (all but Info start disabled until chips are in play) and the history slots
    /// H0, H1 ...
    /// </summary>
    static T NumberView<T>(string name, int historySlots) where T : Game
    {
        T view = Make<T>(name, GameObject.Find("Canvas").transform);
        Transform root = view.transform;
        view.userNameTxt = Label("User", root);
        view.txtRoomID = Label("RoomID", root);
        view.txtDrawTime = Label("DrawTime", root);
        view.leftTxt = Label("Timer", root);
        view.balanceTxt = Label("Balance", root);
        view.txtInPlay = Label("InPlay", root);
        view.txtMsg = Label("Status", root);
        view.Result = Label("Result", root);
        view.winText = Label("Win", root);
        view.blocker = Make("Blocker", root);
        view.blocker.SetActive(false);

        // The chip label starts with the controller's current chip; it is also the object that
        // GameDC.EnableChipHighlight shows and hides.
        view.chipHighlight = Label("Chip", root, GameController.Instance.curChip.ToString()).gameObject;
        Transform chips = Make("Chips", root).transform;
        foreach (int chip in NumberChips)
        {
            int value = chip;
            // Each button passes its own value, so pressing Chip20 calls ChipPressed(20).
            Btn("Chip" + chip, chips, () => view.ChipPressed(value));
        }

        view.betBtn = Btn("Bet", root, view.BetBtnPressed);
        view.clearBtn = Btn("Clear", root, view.ClearBtnPressed);
        view.repeatBtn = Btn("Repeat", root, view.RepeatBtnPressed);
        view.doubleBtn = Btn("Double", root, view.DoubleBtnPressed);
        view.removeBtn = Btn("Remove", root, view.RemoveBtnPressed);
        view.infoBtn = Btn("Info", root, view.InfoBtnPressed);
        foreach (Button button in new[] { view.betBtn, view.clearBtn, view.repeatBtn, view.doubleBtn, view.removeBtn })
        {
            button.interactable = false;
        }

        Transform history = Make("History", root).transform;
        // The array length and the label count both come from historySlots, so labels and array
        // slots match one to one.
        view.gamePlayHis = new Text[historySlots];
        for (int i = 0; i < historySlots; i++)
        {
            view.gamePlayHis[i] = Label("H" + i, history);
        }
        return view;
    }

    /// <summary>
    /// Returns the board so that a caller can find seats by key name, as BuildTC1 does for "50".
    /// </summary>
    static Transform NumberSection(Game view, string name, int section, List<string> keys)
    {
        Transform board = Make(name, view.transform).transform;
        NumberSeats(board, keys);
        NumberButtons(view, board, section);
        return board;
    }

    static void NumberSeats(Transform parent, List<string> keys)
    {
        foreach (string key in keys)
        {
            // Each seat is named by its key, and pressing it runs the OnClick of the UISetup added
            // here; GameManager.clrAction later clears every UISetup it finds.
            Button seat = Btn(key, parent);
            seat.onClick.AddListener(seat.gameObject.AddComponent<UISetup>().OnClick);
        }
    }

    /// <summary>
    /// Random for a section; rows Row0..Row9 and columns Col0..Col9 for doubles and triples.
    /// </summary>
    static void NumberButtons(Game view, Transform parent, int section)
    {
        Btn("Random", parent, () => view.RandomPressed(section));
        // Section 1 boards hold single digits, so they get Random only, with no rows or columns.
        if (section == 1)
        {
            return;
        }
        for (int i = 0; i < 10; i++)
        {
            // A copy made on each pass, so Row3 passes "3"; a lambda that captured i directly
            // would see 10 when any button is pressed.
            string digit = i.ToString();
            // Rows pass true and columns false as the second argument of GroupPressed, with the
            // same digit.
            Btn("Row" + i, parent, () => view.GroupPressed(section, true, digit));
            Btn("Col" + i, parent, () => view.GroupPressed(section, false, digit));
        }
    }

    static T NumberWheel<T>(Transform parent) where T : Wheel
    {
        T wheel = Make<T>("Wheel", parent);
        wheel.coins = Make("Coins", wheel.transform);
        wheel.coins.SetActive(false);
        return wheel;
    }

    /// <summary>
    /// The drawn number's digits Outer, Mid and Inner (each with a Text child) and its Frame,
    /// all hidden until the result.
    /// </summary>
    static GameObject NumberHighlight(Transform parent)
    {
        Highlight highlight = Make<Highlight>("Highlight", parent);
        // Makes a named child of the highlight with a Text label, for the Outer, Mid and Inner
        // digits.
        GameObject Digit(string name)
        {
            GameObject digit = Make(name, highlight.transform);
            Label("Text", digit.transform);
            return digit;
        }
        highlight.outerHighlight = Digit("Outer");
        highlight.midHighlight = Digit("Mid");
        highlight.innerHighlight = Digit("Inner");
        highlight.frame = Make("Frame", highlight.transform);
        highlight.StopHighlightAnim();
        return highlight.gameObject;
    }

    static GameObject NumberWinInfo(string name, Transform parent)
    {
        // The win label starts hidden; GameDC.HighLightWonNumber passes these objects to ShowWin
        // with the single and double win amounts.
        GameObject info = Label(name, parent).gameObject;
        info.SetActive(false);
        return info;
    }
}
