using System;
using System.Collections;

/// <summary>
/// Reply 90, betting closed, as it concerns this player.
/// </summary>
public class TaiXiuEndBetModel
{
    public double MoneyReject;
    public long MoneyBet;
    public long Cash;
    public int NumbTaiBet;
    public int NumbXiuBet;
    public double TotalTaiBet;
    public double TotalXiuBet;

    /// <summary>
    /// Keys: "6" the stake handed back to balance the sides, "a" the signed stake left (positive
    /// Tài, negative Xỉu), "5" the balance, "b" / "c" Tài / Xỉu as "players#total".
    /// </summary>
    public void PasterData(IDictionary response)
    {
        MoneyReject = double.Parse(response["6"].ToString());
        MoneyBet = long.Parse(response["a"].ToString());
        Cash = long.Parse(response["5"].ToString());
        string[] tai = response["b"].ToString().Split('#');
        string[] xiu = response["c"].ToString().Split('#');
        NumbTaiBet = int.Parse(tai[0]);
        TotalTaiBet = double.Parse(tai[1]);
        NumbXiuBet = int.Parse(xiu[0]);
        TotalXiuBet = double.Parse(xiu[1]);
    }
}
