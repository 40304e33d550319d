using System;
using System.Collections;

/// <summary>
/// A table the server created for this player (reply 58); the play scene seats this player there.
/// </summary>
public class NewGameModel
{
    public string MatchID;
    public long MinBet;
    public int Capacity;
    public int GameID;

    /// <summary>
    /// Reads "8" match id, "c" stake, "d" capacity and "f" game id, which also becomes
    /// appConfig.gameID so the scene of that game is loaded.
    /// </summary>
    public void pasterData(IDictionary response)
    {
        MatchID = response["8"].ToString();
        MinBet = long.Parse(response["c"].ToString());
        Capacity = int.Parse(response["d"].ToString());
        GameID = int.Parse(response["f"].ToString());
        BaseGameController.appConfig.gameID = GameID;
    }
}
