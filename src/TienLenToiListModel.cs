/// <summary>
/// One entry of a turn's "g" list, filled by TienLenTurnModel with a uid and a rank.
/// </summary>
public class TienLenToiListModel
{
    public int uid;
    public int rank;
}
