using System;
using System.Collections;

/// <summary>
/// One turn of a Xì Tố or Liêng hand: who acted and how, the pot, whose turn is next and the bet
/// range it may use; or (action 1) this player's own cards sent again.
/// </summary>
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

    /// <summary>
    /// Keys: "1" action (optional; 1 = own cards in "b"), "3" uid who acted (0 = none), "a" bet type
    /// (-1 fold, 0 check, 1 call, 2 raise, 3 all-in), "6" his bet, "5" his balance, "q" pot, "d" next uid,
    /// "e"/"f" the next player's least and greatest bet.
    /// </summary>
    public void PasterData(IDictionary response)
    {
        if (response["1"] != null)
        {
            action = int.Parse(response["1"].ToString());
        }
        if (action == 1)
        {
            cards = response["b"].ToString();
            return;
        }
        CurID = int.Parse(response["3"].ToString());
        BetType = int.Parse(response["a"].ToString());
        IsFold = BetType == -1;
        CurBet = long.Parse(response["6"].ToString());
        Cash = long.Parse(response["5"].ToString());
        TotalBet = long.Parse(response["q"].ToString());
        NextID = int.Parse(response["d"].ToString());
        MinBet = long.Parse(response["e"].ToString());
        MaxBet = long.Parse(response["f"].ToString());
    }
}
