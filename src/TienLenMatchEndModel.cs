using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The end of a Tiến Lên or Sâm hand (reply 5).
/// </summary>
public class TienLenMatchEndModel
{
    public long uidWin;
    public int uidTurn;
    public string lastCards;
    public int perfectType;
    public List<EndResultModel> ListPlayerResult;

    /// <summary>
    /// Keys: "a" winner, "b" who made the last play if not the winner (0), "c" the last cards,
    /// "d" the instant-win type (-1 a normal finish), "e" one result per player: "3" uid, "f" leaves
    /// the table, "5" balance, "6" money won or lost, "h" cards left, "2" note, "r" rank.
    /// </summary>
    public void PasterdataMatchEnd(IDictionary response)
    {
        uidWin = long.Parse(response["a"].ToString());
        uidTurn = response["b"] != null ? int.Parse(response["b"].ToString()) : 0;
        lastCards = response["c"] != null ? response["c"].ToString() : string.Empty;
        perfectType = response["d"] != null ? int.Parse(response["d"].ToString()) : -1;
        ListPlayerResult = new List<EndResultModel>();
        foreach (IDictionary item in (IList)response["e"])
        {
            EndResultModel result = new EndResultModel();
            result.uid = long.Parse(item["3"].ToString());
            result.outGame = item["f"] != null && int.Parse(item["f"].ToString()) == 1;
            result.cash = long.Parse(item["5"].ToString());
            result.money = long.Parse(item["6"].ToString());
            result.cards = item["h"] != null ? item["h"].ToString() : string.Empty;
            result.note = item["2"] != null ? item["2"].ToString() : string.Empty;
            result.rank = item["r"] != null ? int.Parse(item["r"].ToString()) : 0;
            ListPlayerResult.Add(result);
        }
    }
}
