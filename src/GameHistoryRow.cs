using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A row of the info panel's ticket list (its gameHistoryPrefab). Pressing the row selects its
/// ticket: InfoPanel reads the row's name, the ticket id and "H".
/// </summary>
public class GameHistoryRow : MonoBehaviour
{
    public InfoPanel infoPanel;

    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(() => infoPanel.selectedTicket = name);
    }
}
