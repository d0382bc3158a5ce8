using Galnevio;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The lobby: a button for each game the player is assigned; choosing one asks the server to
/// join its room. The banner shows on the first lobby after a login or a teardown.
/// </summary>
public class LobbyCS : MonoBehaviour
{
    public bool showBanner;
    public GameObject banner;

    public void OnLobbyJoined()
    {
        UIManager.Instance.RestLoginAndLobby(false, true);
        UIManager.Instance.EnableHeader(true);
        UIManager.Instance.header.GetComponent<Header>().EnableCloseGameBtn(false);
        banner.SetActive(showBanner);
        showBanner = false;
        for (int i = 0; i < transform.childCount; i++)
        {
            GameObject child = transform.GetChild(i).gameObject;
            if (child != banner && !GameController.Instance.assginedGames.Contains(child.name))
            {
                Destroy(child);
            }
        }
        foreach (string room in GameController.Instance.assginedGames)
        {
            if (room != string.Empty && transform.Find(room) == null)
            {
                Button button = GameScenes.Btn(room, transform, () => SFSConnect.Instance.JoinRoom(room));
                button.transform.Find("Text").GetComponent<Text>().text = room;
            }
        }
    }
}
