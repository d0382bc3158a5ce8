/// <summary>
/// The double chance centre wheel; it behaves as the triple chance one.
/// </summary>
public class WheelDC : Wheel
{
}
