using UnityEngine;

/// <summary>
/// The centre wheel of the triple chance board. It turns while the round's bonus plays, shows the
/// named animator state and throws coins on a power-spin win.
/// </summary>
public class Wheel : MonoBehaviour
{
    public GameObject coins;

    public void CancelTweens()
    {
        LeanTween.cancel(gameObject);
    }

    public void StartCenterWheelRotation(string state)
    {
        GetComponent<Animator>().Play(state);
        LeanTween.cancel(gameObject);
        // One full turn every 2 seconds, until StopCenterWheelRotation or CancelTweens.
        LeanTween.rotateAround(gameObject, Vector3.back, 360, 2).setLoopClamp();
    }

    public void StopCenterWheelRotation(string state)
    {
        LeanTween.cancel(gameObject);
        GetComponent<Animator>().Play(state);
    }

    public void ThrowCoins()
    {
        coins.SetActive(true);
        coins.GetComponent<Animator>().Play("ThrowCoins");
        Invoke("HideCoins", 3f);
    }

    void HideCoins()
    {
        coins.SetActive(false);
    }
}
