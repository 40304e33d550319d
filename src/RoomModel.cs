/// <summary>
/// Plain fields with no code; nothing here fills or checks them.
/// </summary>
public class RoomModel
{
    public int MatchID;
    public long MinBet;
    public int Capacity;
    public int NumberPlayer;
    public bool IsPlaying;
}
