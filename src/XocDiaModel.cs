/*
 * Parses pot bet state from response dictionaries. PotModel holds one pot's id, total bet and
 * player bet, and XocDiaComponent keeps the pots in ListPot keyed by pot id. pasterDataMatch reads
 * the dealer id, match status and pot list. pasterDataSyncBetMoney replaces only the pot list.
 * Initcommon fills pots 1 to 6 with zero bets.
 */
using System.Collections.Generic;

[System.Serializable]
public class PotModel
{

    [UnityEngine.SerializeField]
    public int PotID = 0;

    [UnityEngine.SerializeField]
    public long PotTotalBet = 0;

    [UnityEngine.SerializeField]
    public long PotPlayerBet = 0;
    
    public PotModel()
    {
    }
}

public class XocDiaComponent
{

    [UnityEngine.SerializeField]
    public int DealerId;

    [UnityEngine.SerializeField]
    public int LastdealerID;

    [UnityEngine.SerializeField]
    public int MatchStatus = 0;

    [UnityEngine.SerializeField]
    public Dictionary<int, PotModel> ListPot = new Dictionary<int ,PotModel>();

    [UnityEngine.SerializeField]
    public int PotBuy = 0;

    public XocDiaComponent()
    {
        
    }

    public void pasterDataMatch(System.Collections.IDictionary respone)
    {

        // int.Parse throws if the value is not a whole number, and a null entry fails at ToString.
        this.DealerId = int.Parse(respone["m"].ToString());
        this.MatchStatus = int.Parse(respone["n"].ToString());
        System.Collections.IList listPotBetInfo = (System.Collections.IList)respone["o"];

        // Clearing first removes pots that are missing from the new list. If two entries share an
        // id, the later one wins.
        this.ListPot.Clear();

        for (int i = 0; i < listPotBetInfo.Count; i++)
        {
            System.Collections.IDictionary infoPotBetInfo = (System.Collections.IDictionary)listPotBetInfo[i];
            PotModel info = new PotModel();
            // Inside each pot entry, key "7" is the id, "6" the total bet and "5" the player's
            // bet.
            info.PotID = int.Parse(infoPotBetInfo["7"].ToString());
            info.PotTotalBet = long.Parse(infoPotBetInfo["6"].ToString());
            info.PotPlayerBet = long.Parse(infoPotBetInfo["5"].ToString());
            ListPot[info.PotID] = info;
        }
    }

	public void pasterDataSyncBetMoney(System.Collections.IDictionary respone) {

		// Reads the list from "b" instead of "o" and leaves DealerId and MatchStatus as they were.
		System.Collections.IList listPotBetInfo = (System.Collections.IList)respone ["b"];

        this.ListPot.Clear();

        for (int i = 0; i < listPotBetInfo.Count; i++)
		{
			System.Collections.IDictionary infoPotBetInfo = (System.Collections.IDictionary)listPotBetInfo[i];
            PotModel info = new PotModel();
            info.PotID = int.Parse(infoPotBetInfo["7"].ToString());
            info.PotTotalBet = long.Parse(infoPotBetInfo["6"].ToString());
            info.PotPlayerBet = long.Parse(infoPotBetInfo["5"].ToString());
            ListPot[info.PotID] = info;
		}
	}

	/// <summary>
	/// Does not clear ListPot. It overwrites ids 1 to 6 with fresh zeroed pots and keeps any other
	/// ids, then sets the dealer to 0 and the status to 1.
	/// </summary>
	public void Initcommon() {
		this.DealerId = 0;
		this.MatchStatus = 1;

		for (int i = 1; i <= 6; i++) {
			PotModel info = new PotModel ();
			info.PotID = i;
			info.PotTotalBet = 0;
			info.PotPlayerBet = 0;
            ListPot[info.PotID] = info;
		}
	}
}
