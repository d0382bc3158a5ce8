/// <summary>
/// One seat of the pay slip: the seat, the chips on it and what it pays on a win.
/// </summary>
public class PayslipSlot
{
    public string seat;
    public int chip;
    public int winPrize;

    public PayslipSlot(string seat, int chip, int winPrize)
    {
        this.seat = seat;
        this.chip = chip;
        this.winPrize = winPrize;
    }
}
