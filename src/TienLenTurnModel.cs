using System;
using System.Collections;
using System.Collections.Generic;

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

    public void PasterdataMatchTurn(IDictionary response)
    {
        throw new NotImplementedException();
    }
}
