/// <summary>
/// The SC1 screen: ace, jack, queen and king in four suits, sixteen cards.
/// </summary>
public class GameJoker16C : GameCards
{
}
