using UnityEngine;

/// <summary>
/// The RT1 wheel (GameR.wheel, UIManager.wheel): its turning face, a SpinWheelRoulette that also
/// runs the result spin, and the ball. The face turns slowly while bets are taken, and the ball
/// lies in the last result's pocket until betting closes.
/// </summary>
public class WheelR1 : MonoBehaviour
{
    public BallR ball;
    public SpinWheelRoulette spinWheel;

    /// <summary>
    /// Turns the face once every speed seconds, looping, in place of the turn before.
    /// </summary>
    public void StartWheelSpin(int speed)
    {
        LeanTween.cancel(spinWheel.gameObject);
        spinWheel.StartWheelSpin(speed);
    }

    /// <summary>
    /// The wheel's part of the result spin: the idle turn stops, since SpinWheelRoulette then
    /// turns the face fast and runs the ball to luckyNo.
    /// </summary>
    public void SpinWheelSeq1(string luckyNo, int totalWon, int powerSpinValue)
    {
        LeanTween.cancel(spinWheel.gameObject);
    }

    /// <summary>
    /// Lays the ball, at rest, in the pocket of number ("37" or "00" for double zero).
    /// </summary>
    public void SetBallPos(string number)
    {
        Transform pocket = spinWheel.transform.Find("Pocket" + (number == "00" ? "37" : number));
        ball.enabled = false;
        ball.transform.SetParent(pocket);
        ball.transform.localPosition = Vector3.zero;
        ball.gameObject.SetActive(true);
    }

    /// <summary>
    /// Betting is closed: the ball is taken out and the face turns idly, as GameR.Init leaves the
    /// wheel, until the result spin.
    /// </summary>
    public void ResetWheel()
    {
        ball.gameObject.SetActive(false);
        StartWheelSpin(8);
    }
}
