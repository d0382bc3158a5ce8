using UnityEngine;

/// <summary>
/// The roulette win dialog (GameR.winDialog). GameR only hides it, at Init and from DisableWinD.
/// </summary>
public class WindialogR : MonoBehaviour
{
}
