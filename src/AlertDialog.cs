using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A message with a close button; closing hides it and raises onClose.
/// </summary>
public class AlertDialog : MonoBehaviour
{
    public Text msgTxt;
    public Button closeBtn;
    public Action onClose;

    public void SetText(string msg)
    {
        msgTxt.text = msg;
    }

    public void ButtonEnable(bool enable)
    {
        closeBtn.interactable = enable;
    }

    public void Close()
    {
        gameObject.SetActive(false);
        if (onClose != null)
        {
            onClose();
        }
    }
}
