/*
 * Holds poker table data: dealer and blind ids, bet limits, pot total and the shared cards as a
 * #-separated string. reset clears that string, and addCard extends it.
 */
using System.Collections;
using UnityEngine;

public class PokerComponent
{
	[SerializeField]
	public long DealerId;
	[SerializeField]
	public long SBId;
	[SerializeField]
	public long BBId;

	[SerializeField]
	public long MinOnBet;

	[SerializeField]
	public long MaxOnBet;

	[SerializeField]
	public long TotalBet;

	[SerializeField]
	public string GeneralCard;

	public void pasterDataMatch(IDictionary respone)
	{
		DealerId = long.Parse(respone["z"].ToString());
		SBId = long.Parse(respone["y"].ToString());
		BBId = long.Parse(respone["x"].ToString());

		MinOnBet = long.Parse(respone["k"].ToString());
		MaxOnBet = long.Parse(respone["l"].ToString());
		TotalBet = long.Parse(respone["q"].ToString());

		GeneralCard = respone["w"].ToString();
	}

	public void reset() {
		DealerId = 0;
		SBId = 0;
		BBId = 0;

		MinOnBet = 0;
		MaxOnBet = 0;
		TotalBet = 0;

		GeneralCard = string.Empty;
	}

	/// <summary>
	/// Prefixes # to strings shorter than four characters, appends the result to GeneralCard and
	/// returns the whole string. For example, GeneralCard "#3#16" with card "29" becomes
	/// "#3#16#29".
	/// </summary>
	public string addCard(string card) {
		if (card.Length < 4)
			card = "#" + card;
		return GeneralCard += card;
	}
}
