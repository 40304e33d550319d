/// <summary>
/// Plain data: a uid, an out-game flag and cash as a double.
/// </summary>
public class EndPlayerModel
{
    public long uid;
    public bool outGame;
    public double cash;
}
