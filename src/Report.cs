using System;
using Galnevio;
using SFSLitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The info panel's report tab: the day's play of the current game, from today's tickets, shown
/// on reportObject and printed on request.
/// </summary>
public class Report : MonoBehaviour
{
    public GameObject reportObject;
    public Text reportTxt;

    WWW www;

    /// <summary>
    /// Asks for today's tickets; the tab is shown right after, and Update fills it when they come.
    /// </summary>
    public void OnReportPressed()
    {
        string today = (DateTime.Today - new DateTime(1970, 1, 1)).TotalMilliseconds.ToString("####");
        www = new WWW("http://games.example/api/playerGamesNew.php?username=" + GameController.Instance.userName
            + "&game=" + SFSConnect.Instance.GetLastJoinedRoomName() + "&fromDate=" + today + "&toDate=" + today + "&offset=0");
    }

    void Update()
    {
        if (www == null || !www.isDone)
        {
            return;
        }
        JsonData tickets = JsonMapper.ToObject(www.text)["data"]["printer"];
        www = null;
        int count = 0, played = 0, won = 0;
        for (int i = 0; i < tickets.Count; i++)
        {
            if (!(bool)tickets[i]["cancelled"])
            {
                count++;
                played += (int)tickets[i]["playedChips"];
                won += (int)tickets[i]["winChips"];
            }
        }
        reportTxt.text = "For Amusement Only" + "\n" + "      Lucky Casino" + "\n" + "      REPORT" + "\n"
            + "Agent : " + GameController.Instance.userName + "\n" + "Game : " + SFSConnect.Instance.GetLastJoinedRoomName() + "\n"
            + "Date : " + DateTime.Today.ToString("yyyy-MM-dd") + "\n" + "Tickets : " + count + "\n"
            + "Play Points : " + played + "\n" + "Win Points : " + won + "\n" + "End Points : " + (played - won) + "\n";
        reportObject.SetActive(true);
    }

    public void PrintReport()
    {
        if (UIManager.Instance.Print)
        {
            UIManager.Instance.printJob.CreateReportData(reportTxt.text + "Print Time : " + DateTime.Now.ToString("g") + "\n");
        }
    }
}
