/// <summary>
/// One round of the results list: its draw time, its result and the power-spin text.
/// </summary>
public class ResultHistory
{
    public string date;
    public string result;
    public string lucky;

    public ResultHistory(string date, string result, string lucky)
    {
        this.date = date;
        this.result = result;
        this.lucky = lucky;
    }
}
