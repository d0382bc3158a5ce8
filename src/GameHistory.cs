using System.Collections.Generic;

/// <summary>
/// One ticket or round of the player's history, as the history API, the saved bet or the
/// claim and cancel slips need it.
/// </summary>
public class GameHistory
{
    public string gameId;
    public int playedChips;
    public int winChips;
    public bool claimed;
    public int ticketId;
    public List<Bets> BetS, BetD, BetT;
    public List<GroupBets> groupBets;
    public string luckyNo;
    public int bonusSpinVal;
    public string drawT;
    public string tickTime;
    public bool cancelled;

    /// <summary>
    /// A printer ticket ("P"), with its claim and cancel state and its times.
    /// </summary>
    public GameHistory(string gameName, string type, string gameId, int playedChips, int winChips, bool claimed, int ticketId,
                       List<Bets> BetS, List<Bets> BetD, List<Bets> BetT, string luckyNo, int bonusSpinVal, string drawT,
                       string tickTime, bool cancelled, double comm, List<GroupBets> groupBets)
    {
        this.gameId = gameId;
        this.playedChips = playedChips;
        this.winChips = winChips;
        this.claimed = claimed;
        this.ticketId = ticketId;
        this.BetS = BetS;
        this.BetD = BetD;
        this.BetT = BetT;
        this.luckyNo = luckyNo;
        this.bonusSpinVal = bonusSpinVal;
        this.drawT = drawT;
        this.tickTime = tickTime;
        this.cancelled = cancelled;
        this.groupBets = groupBets;
    }

    /// <summary>
    /// A round played without a printed ticket; the ticket time comes before the draw time here.
    /// </summary>
    public GameHistory(int playedChips, int winChips, string gameId, int bonusSpinVal, string luckyNo, List<Bets> BetS,
                       List<Bets> BetD, List<Bets> BetT, List<GroupBets> groupBets, int ticketId, string tickTime, string drawT)
        : this(string.Empty, string.Empty, gameId, playedChips, winChips, false, ticketId, BetS, BetD, BetT, luckyNo,
               bonusSpinVal, drawT, tickTime, false, 0, groupBets)
    {
    }
}
