using System;
using System.Collections;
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

    public void OnReportPressed()
    {
        string today = (DateTime.Today - new DateTime(1970, 1, 1)).TotalMilliseconds.ToString("####");
        WWW www = new WWW("http://games.example/api/playerGamesNew.php?username=" + GameController.Instance.userName
            + "&game=" + SFSConnect.Instance.GetLastJoinedRoomName() + "&fromDate=" + today + "&toDate=" + today + "&offset=0");
        StartCoroutine(LoadReport(www));
    }

    IEnumerator LoadReport(WWW www)
    {
        while (!www.isDone)
        {
            yield return null;
        }
        JsonData tickets = JsonMapper.ToObject(www.text)["data"]["printer"];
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
