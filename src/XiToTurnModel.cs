using System;
using System.Collections;

public class XiToTurnModel
{
    public int action;
    public int CurID;
    public int NextID;
    public long MinBet;
    public long MaxBet;
    public long TotalBet;
    public long CurBet;
    public long Cash;
    public bool IsFold;
    public int BetType;
    public string cards;

    public void PasterData(IDictionary response)
    {
        throw new NotImplementedException();
    }
}
