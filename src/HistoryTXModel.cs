/*
 * Holds one history row parsed from a reply dictionary. PasterDataRespone leaves MatchID unset,
 * and HistoryTXController fills it in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class HistoryTXModel
{

    [SerializeField]
    public string Result;

    [SerializeField]
    public string Time;

    [SerializeField]
    public double WinMoney;

    [SerializeField]
    public double MoneyBet;

    [SerializeField]
    public int Pot;

    [SerializeField]
    public int MatchNum;

    [SerializeField]
    public string MatchID;

    [SerializeField]
    public double ReturnMoney;


    public HistoryTXModel()
    {


    }

    public void PasterDataRespone(IDictionary resopne)
    {
        this.Result = resopne["d"].ToString();
        this.Time = resopne["e"].ToString();
        this.WinMoney = Convert.ToDouble(resopne["b"].ToString());
        this.MoneyBet = Convert.ToDouble(resopne["a"].ToString());
        // Convert.ToInt16 throws OverflowException outside -32768..32767, even though Pot itself
        // is an int.
        this.Pot = Convert.ToInt16(resopne["g"].ToString());
        this.MatchNum = Convert.ToInt32(resopne["c"].ToString());
        this.ReturnMoney = Convert.ToDouble(resopne["h"].ToString());
    }


}
