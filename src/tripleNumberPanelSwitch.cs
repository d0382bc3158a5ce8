using Galnevio;
using UnityEngine;

/// <summary>
/// The triple-number board on "RightPanel": ten tabs of 100 seats, tab n holding "n00" to "n99"
/// under its "InnerFrame". One tab shows at a time; it is the tab random and line bets use.
/// </summary>
public class tripleNumberPanelSwitch : MonoBehaviour
{
    public GameObject[] tabs;

    public GameObject GetTabById(int tabId)
    {
        return tabs[tabId];
    }

    public void Switch(int tab)
    {
        for (int i = 0; i < tabs.Length; i++)
        {
            tabs[i].SetActive(i == tab);
        }
        GameController.Instance.tripleBetTabIndex = tab;
    }

    /// <summary>
    /// Clears the seats of every tab, the hidden ones included.
    /// </summary>
    public void ResetTabs()
    {
        foreach (GameObject tab in tabs)
        {
            foreach (Transform seat in tab.transform.Find("InnerFrame"))
            {
                seat.GetComponent<UISetup>().clear(false);
            }
        }
    }

    /// <summary>
    /// A new round: empty seats and the first tab.
    /// </summary>
    public void Reset()
    {
        ResetTabs();
        Switch(0);
    }
}
