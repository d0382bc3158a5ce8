using Galnevio;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A chip of the RT1 view (one of GameR.selectedChip), worth chips. A click makes it the selected
/// chip: the others are put back as GameR.Init leaves them, this one shows its two highlight
/// children with the ring turning, and GameController.curChip takes its value, so the next stake
/// placed on the table is this chip.
/// </summary>
public class HoverButton : MonoBehaviour
{
    public int chips;
    public bool selected;

    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(Select);
    }

    void Select()
    {
        GameR view = UIManager.Instance.game.GetComponent<GameR>();
        foreach (GameObject g in view.selectedChip)
        {
            g.GetComponent<HoverButton>().selected = false;
            LeanTween.cancel(g.transform.GetChild(0).gameObject);
            g.transform.GetChild(0).gameObject.SetActive(false);
            g.transform.GetChild(1).gameObject.SetActive(false);
        }
        selected = true;
        transform.GetChild(0).gameObject.SetActive(true);
        transform.GetChild(1).gameObject.SetActive(true);
        LeanTween.rotateAround(transform.GetChild(0).gameObject, Vector3.back, 360, 4).setLoopClamp();
        view.SetChipHighLightPos(transform);
        GameController.Instance.curChip = chips;
    }
}
