using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The cards played on the middle of the table: each play lies on top of the earlier ones, which
/// are greyed out.
/// </summary>
public class CenterCardPlaying : MonoBehaviour
{
    readonly List<List<GameObject>> plays = new List<List<GameObject>>();

    const float CardSpace = 30f;
    const float PlayShift = 10f;

    /// <summary>
    /// Lays the played cards in the middle. Cards taken from the player's hand move there from
    /// where they are; the others are made and fly in from startPos.
    /// </summary>
    public void SetPlayingCard(string cards, List<GameObject> listCardPlaying, Vector3 startPos)
    {
        foreach (List<GameObject> play in plays)
        {
            foreach (GameObject card in play)
            {
                card.GetComponent<CardController>().FadeCard();
            }
        }
        int[] values = OnhandCardController.ParseCards(cards);
        List<GameObject> set = new List<GameObject>();
        for (int i = 0; i < values.Length; i++)
        {
            GameObject card;
            if (listCardPlaying != null && i < listCardPlaying.Count)
            {
                card = listCardPlaying[i];
            }
            else
            {
                card = (GameObject)Instantiate(Resources.Load("Prefabs/Card"));
                card.GetComponent<CardController>().OpenCard(values[i].ToString());
                card.transform.position = startPos;
            }
            card.transform.SetParent(transform);
            card.GetComponent<CardController>().IsSelect = false;
            TweenPosition.Begin(card, 0.2f, new Vector3((i - (values.Length - 1) / 2f) * CardSpace, plays.Count * PlayShift, 0f));
            set.Add(card);
        }
        plays.Add(set);
    }

    /// <summary>Clears the earlier plays and keeps the last one.</summary>
    public void RemoveCardTLMN()
    {
        while (plays.Count > 1)
        {
            Clear(plays[0]);
            plays.RemoveAt(0);
        }
    }

    public void ResetCardPlay()
    {
        foreach (List<GameObject> play in plays)
        {
            Clear(play);
        }
        plays.Clear();
    }

    static void Clear(List<GameObject> play)
    {
        foreach (GameObject card in play)
        {
            Destroy(card);
        }
    }
}
