/// <summary>
/// The centre wheel of JJ1 and SC1; it behaves as the triple chance one ("2xAnim" on a player
/// bonus, "idle" otherwise).
/// </summary>
public class WheelJJ : Wheel
{
}
