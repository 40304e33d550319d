using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One Tiến Lên or Sâm turn message (reply 4).
/// </summary>
public class TienLenTurnModel
{
    public int action;
    public int currID;
    public int nextId;
    public string cards;
    public int nextNumbCard;
    public bool isGiveUp;
    public bool isNewRound;
    public List<TienLenToiListModel> toiList;
    public bool isFight;
    public int fighterID;
    public int beFightedId;
    public long money;
    public bool callSam;
    public bool samNonCall;
    public bool samAllNonCall;
    public bool samAlert;

    /// <summary>
    /// Keys, all optional: "1" action (1 = this player's whole hand again), "a" who acted, "b" who
    /// is next, "c" the cards played (or the hand for action 1), "d" the next player's card count,
    /// "e" passed, "f" new round, "g" finished players [{"3":uid,"r":rank}], "i" a chop with "j" the
    /// chopper, "k" the chopped and "6" the amount, Sâm's "l" declared, "m" cancelled, "n" everyone
    /// cancelled, "o" one card left. Flags are 0/1.
    /// </summary>
    public void PasterdataMatchTurn(IDictionary response)
    {
        action = Int(response, "1");
        currID = Int(response, "a");
        nextId = Int(response, "b");
        cards = response["c"] != null ? response["c"].ToString() : string.Empty;
        nextNumbCard = Int(response, "d");
        isGiveUp = Int(response, "e") == 1;
        isNewRound = Int(response, "f") == 1;
        toiList = new List<TienLenToiListModel>();
        if (response["g"] != null)
        {
            foreach (IDictionary item in (IList)response["g"])
            {
                TienLenToiListModel toi = new TienLenToiListModel();
                toi.uid = Int(item, "3");
                toi.rank = Int(item, "r");
                toiList.Add(toi);
            }
        }
        isFight = Int(response, "i") == 1;
        fighterID = Int(response, "j");
        beFightedId = Int(response, "k");
        money = response["6"] != null ? long.Parse(response["6"].ToString()) : 0;
        callSam = Int(response, "l") == 1;
        samNonCall = Int(response, "m") == 1;
        samAllNonCall = Int(response, "n") == 1;
        samAlert = Int(response, "o") == 1;
    }

    static int Int(IDictionary response, string key)
    {
        return response[key] != null ? int.Parse(response[key].ToString()) : 0;
    }
}
