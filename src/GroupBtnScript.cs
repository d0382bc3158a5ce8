/*
 * Provides a static RefreshInfoUI method whose empty body makes calls do nothing.
 */
using Galnevio;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GroupBtnScript : MonoBehaviour
{
    public static void RefreshInfoUI()
    {
    }
}
