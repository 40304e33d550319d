using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The Bầu Cua table: its round status and its six pots (bầu, cua, tôm, cá, gà, nai).
/// </summary>
public class BauCuaComponentData
{
    public int MatchStatus;
    public Dictionary<int, PotModel> ListPot = new Dictionary<int, PotModel>();

    /// <summary>
    /// Keys as Xóc Đĩa's: "n" the round status, "o" the pots, each {"7" pot id, "6" total bet,
    /// "5" this player's bet}.
    /// </summary>
    public void pasterDataMatch(IDictionary response)
    {
        MatchStatus = int.Parse(response["n"].ToString());
        IList pots = (IList)response["o"];
        ListPot.Clear();
        for (int i = 0; i < pots.Count; i++)
        {
            IDictionary pot = (IDictionary)pots[i];
            PotModel info = new PotModel();
            info.PotID = int.Parse(pot["7"].ToString());
            info.PotTotalBet = long.Parse(pot["6"].ToString());
            info.PotPlayerBet = long.Parse(pot["5"].ToString());
            ListPot[info.PotID] = info;
        }
    }
}
