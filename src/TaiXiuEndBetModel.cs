using System;
using System.Collections;

public class TaiXiuEndBetModel
{
    public double MoneyReject;
    public double MoneyBet;
    public long Cash;
    public int NumbTaiBet;
    public int NumbXiuBet;
    public double TotalTaiBet;
    public double TotalXiuBet;

    public void PasterData(IDictionary response)
    {
        throw new NotImplementedException();
    }
}
