using Galnevio;

/// <summary>
/// The FC1 screen: the 52 cards. A group chip is one stake on the whole group, kept in
/// GameController's group bets and sent as FC_GRP with the group's card count.
/// </summary>
public class Game52C : GameCards
{
    protected override void BetGroup(GroupButtonJJ group, bool row, int tab)
    {
        GameController.Instance.SendGroupBetRequest(group.name, group.name, OnError);
    }

    /// <summary>
    /// Each group shows its own stake.
    /// </summary>
    public override void UpdateTotalBalanceGroup()
    {
        foreach (GroupButtonJJ group in groups)
        {
            int stake;
            GameController.Instance.groupBetDict.TryGetValue(group.name, out stake);
            group.valueUpdates(stake);
        }
    }

    protected override void TakeBackGroup(GroupButtonJJ group, int chip)
    {
        GameController.Instance.SendClearSingleBetRequest(chip, group.name, true);
    }
}
