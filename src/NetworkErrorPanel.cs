/*
 * Panel that shows an alert dialog whenever it is enabled and quits the application once that
 * dialog closes.
 */
using UnityEngine;

public class NetworkErrorPanel : MonoBehaviour
{
  public AlertDialog alertDialog;

  private void Start()
  {
  }

  private void OnEnable()
  {
    alertDialog.gameObject.SetActive(true);
    alertDialog.onClose += OnClose;
  }

  private void OnDisable()
  {
    alertDialog.onClose -= OnClose;
  }

  public void OnClose()
  {
    Application.Quit();
  }
}
