/// <summary>
/// The JJ1 screen: jack, queen and king in four suits, twelve cards.
/// </summary>
public class GameJoker : GameCards
{
}
