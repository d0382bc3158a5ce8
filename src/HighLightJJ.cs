using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Marks the drawn card of JJ1, SC1 and FC1: highlight 0 shows its rank (the first reel),
/// highlight 1 its suit (the second reel); child 0 of each holds the Text. The marks, frame and
/// HighLightBG sit beside this object, which SC1 and FC1 hide while their marks show.
/// </summary>
public class HighLightJJ : MonoBehaviour
{
    public GameCards game;
    public GameObject[] highlights;
    public GameObject frame, HighLightBG;

    public void ShowHighlight(int index, string number)
    {
        highlights[index].SetActive(true);
        highlights[index].transform.GetChild(0).GetComponent<Text>().text =
            index == 0 ? game.ranks[game.RankOf(number)] : GameCards.Suits[game.SuitOf(number)];
    }

    public void PlayHighlightAnim()
    {
        GetComponent<Animator>().Play("HighlightAnim");
    }
}
