/// <summary>
/// Plain fields for one end result: cash and money as longs, cards as text.
/// </summary>
public class EndResultModel
{
    public long uid;
    public bool outGame;
    public long cash;
    public long money;
    public string cards;
    public string note;
    public int rank;
}
