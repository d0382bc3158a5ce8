using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Screen controller of the spin-the-wheel table (STW1): ten seats "0" to "9" in BetContainer,
/// one reel, odd and even bets.
/// </summary>
public class GameSpin : Game
{
    public GameObject betContainer;

    /// <summary>
    /// Lights the seat the reel stands on (number repeats the drawn number once per reel
    /// position); GameController switches its Animator and Outline off after the hold.
    /// </summary>
    public override void HighLightWonNumber(string number, int totalWin, int s, int d, int t)
    {
        string drawn = spinScriptCS3.temp.ToString();
        HighlightSTW highlightSTW = highlight.GetComponent<HighlightSTW>();
        highlightSTW.HighLightBG.SetActive(true);
        highlightSTW.HighLightBG.GetComponent<Text>().text = drawn;
        highlightSTW.GetComponent<Animator>().Play("HighlightAnim");
        Transform seat = betContainer.transform.Find(drawn);
        seat.GetComponent<Animator>().enabled = true;
        seat.GetComponent<Outline>().enabled = true;
    }

    /// <summary>
    /// The wheel's power-spin image shows while the round (init, reset) is a power spin; the result
    /// hides it. A reset held back to the result is read before that, so after the spin it is set again.
    /// </summary>
    public override void ShowPowerModeBeforeSpin(bool powerSpinMode, int powerSpinValue)
    {
        wheel.GetComponent<WheelSTW>().powerSpinImg.gameObject.SetActive(powerSpinMode);
    }

    public override void ShowPowerModeOnReset(bool powerSpinMode, int powerSpinValue) => ShowPowerModeBeforeSpin(powerSpinMode, powerSpinValue);

    public override void ShowPowerModeAfterSpin(bool powerSpinMode, int powerSpinValue) => ShowPowerModeBeforeSpin(powerSpinMode, powerSpinValue);

    public override void ResetHighlight()
    {
        highlight.GetComponent<HighlightSTW>().StopHighlightAnim();
    }
}
