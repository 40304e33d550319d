using System.Collections;

/// <summary>
/// One row of the leaderboard.
/// </summary>
public class TopUserModel
{
    public int Id;
    public int Rank;
    public int Type;
    public string Avatar;
    public string UserName;
    public int Level;
    public long Money;

    /// <summary>
    /// Reads one entry of reply 52: "3" uid, "4" user name, "5" balance, "a" avatar, "b" level,
    /// "c" rank; type is the TopType the list is shown for.
    /// </summary>
    public void PasterDataInGame(IDictionary response, int type)
    {
        Id = int.Parse(response["3"].ToString());
        UserName = response["4"].ToString();
        Money = long.Parse(response["5"].ToString());
        Avatar = response["a"].ToString();
        Level = int.Parse(response["b"].ToString());
        Rank = int.Parse(response["c"].ToString());
        Type = type;
    }
}
