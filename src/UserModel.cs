using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A player: the logged-in user (BaseGameController.myPlayer) or a seat at a table
/// (MatchManager.ListPlayer, drawn on PlayerUI).
/// </summary>
public class UserModel
{
    public int Uid;
    public string UserName;
    public string Avatar;
    public int Level;
    public long Money;
    public long MoneyBet;
    public bool Owner;
    public bool Ready;
    public bool IsObserve;
    public bool IsOutGame;
    public bool IsFold;
    public int Seat;
    public string Cards;
    public int CardType;
    public string ForcusCard;
    public bool isHuySam;
    public bool SamAlert;
    public int UnreadMsg;
    public int MatchReJoined;
    public int channel;
    public GameObject PlayerUI;

    /// <summary>
    /// Reads the log-in reply: "3" uid, "4" user name, "5" balance, "a" avatar, "b" level,
    /// "c" unread messages, "8" the match left unfinished (0 for none) and "v" its game.
    /// </summary>
    public void PasterDataLogin(IDictionary response)
    {
        Uid = int.Parse(response["3"].ToString());
        UserName = response["4"].ToString();
        Money = long.Parse(response["5"].ToString());
        Avatar = response["a"].ToString();
        Level = int.Parse(response["b"].ToString());
        UnreadMsg = int.Parse(response["c"].ToString());
        MatchReJoined = int.Parse(response["8"].ToString());
        channel = int.Parse(response["v"].ToString());
    }

    /// <summary>
    /// Reads a player at a table: "3" uid, "4" user name, "5" balance, and optional "a" avatar,
    /// "b" ready, "c" watching (joined during a hand), "6" bet, "e" folded, "h" cards.
    /// </summary>
    public void PasterDataInGame(IDictionary response)
    {
        Uid = int.Parse(response["3"].ToString());
        UserName = response["4"].ToString();
        Money = long.Parse(response["5"].ToString());
        Avatar = response["a"] != null ? response["a"].ToString() : string.Empty;
        Ready = response["b"] != null && int.Parse(response["b"].ToString()) == 1;
        IsObserve = response["c"] != null && int.Parse(response["c"].ToString()) == 1;
        MoneyBet = response["6"] != null ? long.Parse(response["6"].ToString()) : 0;
        IsFold = response["e"] != null && int.Parse(response["e"].ToString()) == 1;
        Cards = response["h"] != null ? response["h"].ToString() : string.Empty;
    }

    public void PasterDataInGamePoker(IDictionary response)
    {
        throw new NotImplementedException();
    }

    public void PasterDataInGamePhom(IDictionary response)
    {
        throw new NotImplementedException();
    }
}
