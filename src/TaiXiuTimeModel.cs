/// <summary>
/// Two int fields, GameTime and EndTime, with nothing here filling them.
/// </summary>
public class TaiXiuTimeModel
{
    public int GameTime;
    public int EndTime;
}
