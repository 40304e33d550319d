using System;
using System.Collections;

public class BacayEndModel
{
    public int Uid;
    public long WinMoney;
    public long Cash;
    public bool OutGame;
    public string Point;
    public string cards;

    /// <summary>
    /// One player's result in the end of a Ba Cây hand (reply 5, list "l"): "3" uid, "6" money won
    /// (negative when lost), "5" new balance, "a" 1 when leaving after the hand, "b" the three cards,
    /// "c" the points text ("7 điểm").
    /// </summary>
    public void PasterDataMatchEnd(IDictionary response)
    {
        Uid = int.Parse(response["3"].ToString());
        WinMoney = long.Parse(response["6"].ToString());
        Cash = long.Parse(response["5"].ToString());
        OutGame = int.Parse(response["a"].ToString()) == 1;
        cards = response["b"].ToString();
        Point = response["c"].ToString();
    }
}
