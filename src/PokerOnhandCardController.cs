using UnityEngine;

/// <summary>
/// The three-card hand of Ba Cây, on the same hand object as OnhandCardController: dealt from the
/// dealer's deck, face up for this player and blind for the others, opened at the end of a hand.
/// </summary>
public class PokerOnhandCardController : OnhandCardController
{
    /// <summary>The dealer choice: one blind card each, at the given scale.</summary>
    public void DrawBaCayBlindCard(GameObject centerCard, int numberCards, float scale)
    {
        DrawBlindCard(centerCard, numberCards);
        Scale(scale);
    }

    /// <summary>
    /// Deals the hand from the centre, face up for this player, else blind ("-1"); the cards land
    /// one after another, delay seconds apart. They belong to the hand at once, so delayStart (the
    /// pause of other seats' deal) holds nothing back.
    /// </summary>
    public void DrawCardBacayDealer(GameObject centerCard, string cards, float delay, bool isMyCard, float delayStart)
    {
        if (isMyCard)
        {
            DrawCard(centerCard, cards);
        }
        else
        {
            DrawBlindCard(centerCard, ParseCards(cards).Length);
        }
        setIsInteractive(false);
        for (int i = 1; i < ListCard.Count; i++)
        {
            TweenPosition.Begin(ListCard[i], 0.3f + i * delay, ListCard[i].GetComponent<CardController>()._onHandPos);
        }
    }

    /// <summary>Another player's hand opened at the end, at the given scale.</summary>
    public void OpenCardEndGameScale(string cards, float scale)
    {
        DrawCardEndGame(cards, null);
        Scale(scale);
    }

    /// <summary>This player's hand opened at the end, at the given scale.</summary>
    public void OpenCardBacayEndGame(string cards, float scale)
    {
        OpenCardEndGameScale(cards, scale);
    }

    void Scale(float scale)
    {
        foreach (GameObject card in ListCard)
        {
            card.transform.localScale = new Vector3(scale, scale, 1f);
        }
    }
}
