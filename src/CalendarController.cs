using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A date picker of the info panel. Child 0 is its popup, where the day is stepped back and
/// forth. date is the chosen day's local midnight in milliseconds since 1970, the form the
/// history API takes for fromDate and toDate.
/// </summary>
public class CalendarController : MonoBehaviour
{
    public Text dateTxt;
    public string date;
    DateTime day;

    void Awake()
    {
        Reset();
    }

    /// <summary>
    /// Back to today.
    /// </summary>
    public void Reset()
    {
        ShowDay(DateTime.Today);
    }

    public void ChangeDay(int days)
    {
        ShowDay(day.AddDays(days));
    }

    void ShowDay(DateTime newDay)
    {
        day = newDay;
        date = (day - new DateTime(1970, 1, 1)).TotalMilliseconds.ToString("####");
        dateTxt.text = day.ToString("yyyy-MM-dd");
    }
}
