using Galnevio;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Has one static hook with an empty body.
/// </summary>
public class GroupBtn : MonoBehaviour
{
    public static void RefreshInfoUI()
    {
    }
}
