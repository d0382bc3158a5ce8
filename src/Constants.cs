/// <summary>
/// The status texts that the games show.
/// </summary>
public static class Constants
{
    public const string ALREADY_CLAIMED = "Ticket Already Claimed";
    public const string BET_ATLEAST_TWO = "Bet At Least 2 Chips";
    public const string BET_SAVED = "Bet Saved";
    /// <summary>
    /// This is a prefix, and the ticket id is appended after the colon and space.
    /// </summary>
    public const string BET_SAVED_ID = "Bet Saved, Ticket ID: ";
    public const string FOR_AMUSE_NO_CASH = "For Amusement Only, No Cash Value";
    public const string INVALID_CLAIM = "Invalid Claim";
    public const string LAST_SPIN_CANT_CLAIM = "Last Spin Can't Be Claimed";
    /// <summary>
    /// OnError shows this for a MaxLimitReachedException and NOT_ENOUGH_COINS for a
    /// NotEnoughCoinsException.
    /// </summary>
    public const string MAX_LIMIT_REACHED = "Max Limit Reached";
    public const string MIN_BET = "Minimum Bet";
    public const string NO_MORE_BETS = "No More Bets";
    public const string NOT_ENOUGH_COINS = "Not enough coins";
    public const string NO_RESULT = "No Result";
    /// <summary>
    /// UpdateMsg shows this when betting opens and NO_MORE_BETS when it closes. GameCards also
    /// shows it after a win is highlighted.
    /// </summary>
    public const string PLACE_YOUR_BETS = "Place Your Bets";
    /// <summary>
    /// This is shown after the Clear button empties the board.
    /// </summary>
    public const string PLEASE_MAKE_BET = "Please Make A Bet";
    public const string TICKET_CANCELED = "Ticket Canceled";
    public const string TICKET_CANCEL_FAILED = "Ticket Cancel Failed";
    public const string TICKET_SAVED_FAILED = "Ticket Save Failed";
    public const string WIN_ADDED = "Win Added";
}
