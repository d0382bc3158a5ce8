using Galnevio;

/// <summary>
/// The FC1 screen: the 52 cards. A group chip is one stake on the group (its ticket line is
/// FC_GRP and the group's card count), kept in GameController's group bets.
/// </summary>
public class Game52C : GameCards
{
    protected override void BetGroup(GroupButtonJJ group, bool row, int tab)
    {
        GameController.Instance.SendGroupBetRequest(group.name, group.name, OnError);
    }

    protected override void TakeBackGroup(GroupButtonJJ group, int chip)
    {
        GameController.Instance.SendClearSingleBetRequest(chip, group.name, true);
    }
}
