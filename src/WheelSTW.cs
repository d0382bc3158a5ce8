using UnityEngine.UI;

/// <summary>
/// The spin-the-wheel centre wheel; it also holds the power-spin image hidden at each result.
/// </summary>
public class WheelSTW : Wheel
{
    public Image powerSpinImg;
}
