using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shown when the server refuses this client's version.
/// </summary>
public class UpdateDialog : MonoBehaviour
{
    public Text msgTxt;

    public void Upgrade()
    {
        msgTxt.text = "Version " + Application.version + " is out of date. Please upgrade to the latest version.";
    }
}
