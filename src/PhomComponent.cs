/*
 * Holds Phom match fields parsed from the join dictionary that MatchManager.PasterDataPhomJoin
 * passes in.
 */
using System;
using System.Collections;
using UnityEngine;

public class PhomComponent
{
	[SerializeField]
	public int phomStatus;

	[SerializeField]
	public int RemainCard;

	[SerializeField]
	public String onHandPhom;

	[SerializeField]
	public int lastPlayerTurn;

	[SerializeField]
	public String lastCard;

	[SerializeField]
	public String sendCard;


	public void pasterDataMatch(IDictionary respone)
	{
		phomStatus = Int16.Parse(respone["i"].ToString());
		RemainCard = Int16.Parse(respone["o"].ToString());
		onHandPhom = respone["p"].ToString();
        // Keys x, y and u are optional, and when absent the earlier lastPlayerTurn, lastCard and
        // sendCard stay unchanged; keys i, o and p must be present.
        if (respone["x"] != null)
            lastPlayerTurn = int.Parse(respone["x"].ToString());

        if (respone["y"] != null)
            lastCard = respone["y"].ToString();
        if (respone["u"] != null)
            sendCard = respone["u"].ToString();
    }

}
