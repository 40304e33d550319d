/*
 * Lays out a played set of cards. setCardPlaying splits a "#"-separated string and clones the Card
 * template once per entry under this object. Each clone is opened with its value and some are
 * tilted. Every clone is kept in ListCard so FadeCard can fade them all later.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TienLenCardPlaying : MonoBehaviour
{
    [SerializeField]
    private GameObject Card;

    [SerializeField]
    private List<GameObject> ListCard = new List<GameObject>();

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void setCardPlaying(string cardsValue)
    {
        // Empty pieces are dropped, so a trailing or doubled "#" does not create a blank card.
        string[] arrCards = cardsValue.Split(new string[] { "#" }, System.StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < arrCards.Length; i++)
        {
            GameObject TmpCard = (GameObject)Instantiate(Card, Card.transform.position, Quaternion.identity);
            TmpCard.transform.SetParent(gameObject.transform);
            TmpCard.SetActive(true);
            TmpCard.GetComponent<CardController>().OpenCard(arrCards[i]);
            TmpCard.transform.localScale = new Vector3(1f, 1f, 1f);
            // Nothing in this class clears ListCard, so repeated calls keep adding to it, and
            // FadeCard fades every clone made so far.
            ListCard.Add(TmpCard);
            // Tilts the first card +10° and each later even-indexed card −10°, leaving odd indices
            // straight. Five cards end up at 10, 0, −10, 0, −10 degrees.
            if (i == 0)
            {
                TweenRotation r = TweenRotation.Begin(TmpCard, 0.2f, Quaternion.Euler(new Vector3(0f, 0f, 10f)));
                r.onFinished.Clear();
            }
            else if (i > 0 && i %2 ==0)
            {
                TweenRotation r = TweenRotation.Begin(TmpCard, 0.2f, Quaternion.Euler(new Vector3(0f, 0f, -10f)));
                r.onFinished.Clear();
            }
            
        }
    }

    public void FadeCard()
    {
        for (int i = 0; i < ListCard.Count; i++)
        {
            GameObject aCard = ListCard[i];
            aCard.GetComponent<CardController>().FadeCard();
        }
    }
}
