/*
 * Builds the info panel under the canvas and hands each tab, list, button and row template to the
 * InfoPanel component through its fields, which are all set here before the panel is first shown.
 * Each tab button calls an InfoPanel handler. ScrollList and DatePicker make the two shapes the
 * panel reaches by child index, so their child order is part of the contract. The row templates
 * sit under an inactive holder, so the templates never show and only their copies appear in the
 * lists.
 */
using Galnevio;
using UnityEngine;
using UnityEngine.UI;

public static partial class MainScene
{
    /// <summary>
    /// The info panel of the main scene: its tab buttons (Rules, PaySlip, History, Results,
    /// Report, Close), the tabs, the calendars, and inactive row templates that InfoPanel copies.
    /// It starts hidden; a game's info button opens it.
    /// </summary>
    static GameObject BuildInfoPanel(Transform canvas)
    {
        GameObject root = GameScenes.Make("InfoPanel", canvas);
        // Deactivated before InfoPanel is added, so the component's Awake and OnEnable wait until
        // the panel is first shown, by which time every field below has been set.
        root.SetActive(false);
        InfoPanel panel = root.AddComponent<InfoPanel>();
        Transform p = root.transform;

        panel.rulesBtn = GameScenes.Btn("Rules", p, panel.OnRulesPressed, "Rules");
        // The Pay Slip tab is switched to first and only then requested from the server, so the
        // reply lands on a tab that is already open.
        GameScenes.Btn("PaySlip", p, () =>
        {
            panel.OnPayCheckPressed();
            GameController.Instance.SendPaySlipRequest();
        }, "Pay Slip");
        panel.historyBtn = GameScenes.Btn("History", p, panel.OnInfoPressed, "History");
        panel.resultBtn = GameScenes.Btn("Results", p, panel.OnResultPressed, "Results");
        panel.reportBtn = GameScenes.Btn("Report", p, panel.OnReportPressed, "Report");
        GameScenes.Btn("Close", p, panel.OnCloseInfoDialog, "Close");
        // An empty object; the panel receives only its reference.
        panel.blocker = GameScenes.Make("Blocker", p);

        // Rules art is not shipped: a blank page.
        panel.rulesTab = GameScenes.Make<Image>("RulesTab", p).gameObject;

        panel.payCheckTab = GameScenes.Make("PaySlipTab", p);
        // One list per bet kind (single, double, triple), all inside the pay slip tab.
        panel.singlePaySlipCont = ScrollList("Single", panel.payCheckTab.transform);
        panel.doublePaySlipCont = ScrollList("Double", panel.payCheckTab.transform);
        panel.triplePaySlipCont = ScrollList("Triple", panel.payCheckTab.transform);

        panel.historyTab = GameScenes.Make("HistoryTab", p);
        Transform h = panel.historyTab.transform;
        panel.gameHistoryCont = ScrollList("Tickets", h);
        panel.gameHistoryloadingPanel = GameScenes.Label("Loading", h, "Loading...").gameObject;
        panel.infoMsg = GameScenes.Label("Message", h);
        panel.claimButtonGH = GameScenes.Btn("Claim", h, panel.ClaimTicket, "Claim");
        panel.allClaimButtonGH = GameScenes.Btn("ClaimAll", h, panel.AllClaimTicket, "Claim All");
        panel.cancelButtonGH = GameScenes.Btn("Cancel", h, panel.DeleteTicket, "Cancel");
        panel.detailsButtonGH = GameScenes.Btn("Details", h, panel.DetailsPressed, "Details");
        // Both fields hold the same Button, so anything done through one also happens to the
        // other.
        panel.detailsBtn = panel.detailsButtonGH;
        GameScenes.Btn("Reprint", h, panel.PrintTicket, "Reprint");
        GameScenes.Btn("All", h, panel.AllHistory, "All");
        // Prev and Next are built without a listener; only their references go to the panel.
        panel.decreaseBtn = GameScenes.Btn("Prev", h, null, "Prev");
        panel.increaseBtn = GameScenes.Btn("Next", h, null, "Next");
        panel.pageNumberTxt = GameScenes.Label("Page", h);
        panel.gameHistory0 = DatePicker("From", h);
        panel.gameHistory1 = DatePicker("To", h);
        // The history tab and the results tab share viewResultPressed; true here means history,
        // false on the results tab's View.
        panel.historyViewButton = GameScenes.Btn("View", h, () => panel.viewResultPressed(true), "View");

        panel.betDetailsTab = GameScenes.Make("BetDetails", p);
        panel.betDetailsConstant = ScrollList("Bets", panel.betDetailsTab.transform);
        // This Close only hides the bet details overlay and leaves the history tab open; the
        // overlay starts hidden and the panel shows it.
        GameScenes.Btn("Close", panel.betDetailsTab.transform, () => panel.betDetailsTab.SetActive(false), "Close");
        panel.betDetailsTab.SetActive(false);

        panel.resultTab = GameScenes.Make("ResultTab", p);
        Transform r = panel.resultTab.transform;
        panel.resultCalendar = DatePicker("Calendar", r);
        panel.resultViewBtn = GameScenes.Btn("View", r, () => panel.viewResultPressed(false), "View");
        panel.resultCont = ScrollList("Results", r);
        panel.resultLoadingPanel = GameScenes.Label("Loading", r, "Loading...").gameObject;

        Report report = GameScenes.Make<Report>("ReportPanel", p);
        panel.reportPanel = report.gameObject;
        report.reportObject = GameScenes.Make("Sheet", report.transform);
        report.reportTxt = GameScenes.Label("Text", report.reportObject.transform);
        GameScenes.Btn("Print", report.reportObject.transform, report.PrintReport, "Print");
        // The sheet stays hidden until Report.Update receives today's tickets, writes reportTxt
        // and shows it; Print sits on the sheet, so it can only be pressed once a report has been
        // filled.
        report.reportObject.SetActive(false);

        // Row templates: active themselves under an inactive holder, so their copies are active.
        Transform prefabs = GameScenes.Make("Prefabs", p).transform;
        prefabs.gameObject.SetActive(false);
        GameObject row = GameScenes.Make<Button>("TicketRow", prefabs).gameObject;
        // Each ticket row carries a reference to this panel.
        row.AddComponent<GameHistoryRow>().infoPanel = panel;
        // Each cell is a holder named after its field with a child label "Text", so it is found as
        // cell/Text; BalTxt is the one label placed directly on the row.
        foreach (string cell in new[] { "TicketIDTxt", "GameIdTxt", "BetTxt", "WonTxt", "ClaimTxt", "ResultTxt", "DrawTimeTxt", "TicketTimeTxt" })
        {
            GameScenes.Label("Text", GameScenes.Make(cell, row.transform).transform);
        }
        GameScenes.Label("BalTxt", row.transform);
        panel.gameHistoryPrefab = row;

        GameObject bet = GameScenes.Make("BetRow", prefabs);
        GameScenes.Label("Text", GameScenes.Make("Seat", bet.transform).transform);
        GameScenes.Label("Text", GameScenes.Make("Chips", bet.transform).transform);
        GameScenes.Label("Prize", bet.transform);
        panel.BetDetailsItem = bet;

        GameObject result = GameScenes.Make("ResultRow", prefabs);
        GameScenes.Label("Text", GameScenes.Make("time", result.transform).transform);
        GameScenes.Label("Text", GameScenes.Make("result", result.transform).transform);
        panel.resultPrefab = result;

        GameObject slot = GameScenes.Make("PaySlipRow", prefabs);
        GameScenes.Label("NumberTxt", slot.transform);
        GameScenes.Label("BetTxt", slot.transform);
        GameScenes.Label("PrizeTxt", slot.transform);
        panel.paySlipSlotPrefab = slot;
        return root;
    }

    /// <summary>
    /// A scrolling list as InfoPanel reaches it: the rows go in child 0's child 0.
    /// </summary>
    static GameObject ScrollList(string name, Transform parent)
    {
        GameObject list = GameScenes.Make(name, parent);
        // Gives list/Viewport/Content, so the list's child 0's child 0 is Content, where the rows
        // go.
        GameScenes.Make("Content", GameScenes.Make("Viewport", list.transform).transform);
        return list;
    }

    /// <summary>
    /// A calendar: child 0 is its popup with the day buttons, opened by its Open button.
    /// </summary>
    static CalendarController DatePicker(string name, Transform parent)
    {
        CalendarController calendar = GameScenes.Make<CalendarController>(name, parent);
        // Made first so that it is child 0; after it come Open (child 1) and Date (child 2), and
        // adding anything above it would move the popup off index 0.
        Transform popup = GameScenes.Make("Popup", calendar.transform).transform;
        // Steps the calendar's day back or forward by one.
        GameScenes.Btn("Prev", popup, () => calendar.ChangeDay(-1), "Prev");
        GameScenes.Btn("Next", popup, () => calendar.ChangeDay(1), "Next");
        // Starts hidden; Open shows it.
        popup.gameObject.SetActive(false);
        GameScenes.Btn("Open", calendar.transform, () => popup.gameObject.SetActive(true), "Open");
        calendar.dateTxt = GameScenes.Label("Date", calendar.transform);
        return calendar;
    }
}
