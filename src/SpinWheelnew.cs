using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One digit reel of the number games. temp holds the digit the reel turns to; the reel's Text
/// shows that digit once the reel stands. Reels 1, 2 and 3 stop at 5, 6 and 7.6 seconds, when
/// GameController reveals the outer, mid and inner digits.
/// </summary>
public class SpinWheelnew : MonoBehaviour
{
    public int temp;
    const int randomTime = 3;
    const float anglePerItem = 36f;
    static readonly float[] spinTimes = { 5f, 6f, 7.6f };

    public void startRotation(string value, int wheelIndex)
    {
        StopAllCoroutines();
        // The digit is blank while the reel turns.
        GetComponent<Text>().text = string.Empty;
        StartCoroutine(SpinTheWheel(spinTimes[wheelIndex - 1], value));
    }

    public void startRotationImmediate(string value, int wheelIndex)
    {
        StopAllCoroutines();
        transform.eulerAngles = new Vector3(0f, 0f, temp * anglePerItem);
        GetComponent<Text>().text = value;
    }

    /// <summary>
    /// Turns randomTime full turns plus the target digit's offset, slowing towards the end.
    /// </summary>
    IEnumerator SpinTheWheel(float time, string value)
    {
        float timer = 0f;
        float maxAngle = 360 * randomTime + temp * anglePerItem;
        while (timer < time)
        {
            float t = timer / time;
            transform.eulerAngles = new Vector3(0f, 0f, maxAngle * (1f - (1f - t) * (1f - t)));
            timer += Time.deltaTime;
            yield return null;
        }
        transform.eulerAngles = new Vector3(0f, 0f, temp * anglePerItem);
        GetComponent<Text>().text = value;
    }
}
