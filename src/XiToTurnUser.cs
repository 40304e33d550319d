using System;
using System.Collections;

/// <summary>
/// One player in a Xì Tố new street or at the end of a Xì Tố or Liêng hand.
/// </summary>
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

    /// <summary>
    /// Keys: "3" uid, "5" balance, "b" the new card, "c" the type of his open cards, "f" the cards
    /// that make it ("" for none).
    /// </summary>
    public void PasterData(IDictionary response)
    {
        Uid = int.Parse(response["3"].ToString());
        Cash = long.Parse(response["5"].ToString());
        cards = response["b"].ToString();
        CardType = int.Parse(response["c"].ToString());
        ForcusCards = response["f"].ToString();
    }

    /// <summary>
    /// Keys as in PasterData ("b" his whole hand, "c" its type or Liêng points, -1 for none), plus
    /// "6" money won (less than 0 lost), "i" folded (0/1), "o" left the table (0/1).
    /// </summary>
    public void PasterDataMatchEnd(IDictionary response)
    {
        PasterData(response);
        WinMoney = long.Parse(response["6"].ToString());
        IsFold = int.Parse(response["i"].ToString()) == 1;
        OutGame = int.Parse(response["o"].ToString()) == 1;
    }
}
