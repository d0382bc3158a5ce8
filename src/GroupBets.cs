/// <summary>
/// One group stake of a ticket: the group code (e.g. R_GRPC12), its seats and its chips.
/// </summary>
public class GroupBets
{
    public string groupID;
    public string seatNo;
    public int chips;

    public GroupBets(string groupID, string seatNo, int chips, double prize)
    {
        this.groupID = groupID;
        this.seatNo = seatNo;
        this.chips = chips;
    }
}
