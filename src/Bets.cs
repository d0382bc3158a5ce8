/// <summary>
/// One seat stake of a ticket: the seat, its chips and the prize it pays.
/// </summary>
public class Bets
{
    public string seatNo;
    public int chips;
    public double prize;

    public Bets(string seatNo, int chips, double prize)
    {
        this.seatNo = seatNo;
        this.chips = chips;
        this.prize = prize;
    }
}
