using UnityEngine;

/// <summary>
/// Sits on each of GameR's play buttons. GameR.EnablePlayButton sets the flag and the button's
/// handler reads it before it does anything, so it is what lets a click through.
/// </summary>
public class HandCursorButton : MonoBehaviour
{
    public bool btnEnbled;
}
