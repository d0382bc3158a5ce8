/// <summary>
/// The centre wheel of FC1; it behaves as the triple chance one.
/// </summary>
public class Wheel52C : Wheel
{
}
