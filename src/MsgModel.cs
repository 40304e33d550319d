using System.Collections;

/// <summary>
/// One message of the player's inbox.
/// </summary>
public class MsgModel
{
    public int Id;
    public string Avatar;
    public bool Read;
    public string Sender;
    public string Msg;
    public string Date;

    /// <summary>
    /// Reads one entry of reply 53: "7" id, "4" sender, "2" text, "a" sender's avatar, "b" date,
    /// "c" 1 once read.
    /// </summary>
    public void PasterDataInGame(IDictionary response)
    {
        Id = int.Parse(response["7"].ToString());
        Sender = response["4"].ToString();
        Msg = response["2"].ToString();
        Avatar = response["a"].ToString();
        Date = response["b"].ToString();
        Read = int.Parse(response["c"].ToString()) == 1;
    }
}
