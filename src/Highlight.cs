using UnityEngine;

/// <summary>
/// Marks the drawn number of TC1 and DC1: outer, mid and inner show one digit each (child 0
/// holds the Text), frame surrounds the whole number.
/// </summary>
public class Highlight : MonoBehaviour
{
    public GameObject outerHighlight, midHighlight, innerHighlight, frame;

    public void PlayHighlightAnim()
    {
        GetComponent<Animator>().Play("HighlightAnim");
    }

    /// <summary>
    /// Hides the digits and the frame, so the next result shows them one by one again.
    /// </summary>
    public void StopHighlightAnim()
    {
        GetComponent<Animator>().Play("Idle");
        outerHighlight.SetActive(false);
        midHighlight.SetActive(false);
        innerHighlight.SetActive(false);
        frame.SetActive(false);
    }
}
