using UnityEngine;

/// <summary>
/// The login screen; its loader shows while a login request is on its way.
/// </summary>
public class Login : MonoBehaviour
{
    public GameObject loader;

    public void PlayLoaderAnim()
    {
        loader.SetActive(true);
    }

    public void StopLoaderAnim()
    {
        loader.SetActive(false);
    }
}
