using System;
using System.Collections;

public class XiToTurnUser
{
    public int Uid;
    public long Cash;
    public long WinMoney;
    public bool IsFold;
    public bool OutGame;
    public string cards;
    public int CardType;
    public string ForcusCards;

    public void PasterData(IDictionary response)
    {
        throw new NotImplementedException();
    }

    public void PasterDataMatchEnd(IDictionary response)
    {
        throw new NotImplementedException();
    }
}
