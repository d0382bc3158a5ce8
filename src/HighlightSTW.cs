using UnityEngine;

/// <summary>
/// Marks the drawn number of STW1: HighLightBG shows behind the winning seat.
/// </summary>
public class HighlightSTW : MonoBehaviour
{
    public GameObject HighLightBG;

    public void StopHighlightAnim()
    {
        GetComponent<Animator>().Play("Idle");
        HighLightBG.SetActive(false);
    }
}
