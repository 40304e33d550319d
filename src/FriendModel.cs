using System.Collections;

/// <summary>
/// A player in the friends list or in the search results.
/// </summary>
public class FriendModel
{
    public int Uid;
    public string UserName;
    public string Avatar;
    public int Level;
    public long Money;

    /// <summary>
    /// Reads one entry of replies 54 and 55: "3" uid, "4" user name, "5" balance, "a" avatar, "b" level.
    /// </summary>
    public void PasterDataInGame(IDictionary response)
    {
        Uid = int.Parse(response["3"].ToString());
        UserName = response["4"].ToString();
        Money = long.Parse(response["5"].ToString());
        Avatar = response["a"].ToString();
        Level = int.Parse(response["b"].ToString());
    }
}
