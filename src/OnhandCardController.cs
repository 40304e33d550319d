using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A hand of cards beside a seat, drawn from '#'-separated card values, face up or blind. The
/// local player's hand is interactive: its cards are selected by clicking them.
/// </summary>
public class OnhandCardController : MonoBehaviour
{
    /// <summary>True while a deal is being animated.</summary>
    public static bool IsChiaBai;
    public List<GameObject> ListCard = new List<GameObject>();
    public List<GameObject> listCardEat = new List<GameObject>();
    public int SortCardType;
    internal bool interactive;
    [SerializeField]
    Text TxtCardType;

    const float CardSpace = 30f;
    const float DealTime = 0.3f;
    const float FocusRise = 20f;

    public static int[] ParseCards(string cards)
    {
        return cards.Split(new string[] { "#" }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
    }

    /// <summary>Tiến Lên order: 3 lowest ... king, ace, 2 highest; spades, clubs, diamonds, hearts.</summary>
    public static int TlmnStrength(int card)
    {
        int rank = (card - 1) % 13 + 1;
        int order = rank == 1 ? 12 : rank == 2 ? 13 : rank - 2;
        return order * 4 + (card - 1) / 13;
    }

    public void setIsInteractive(bool interactive)
    {
        this.interactive = interactive;
    }

    GameObject AddCard(int value, GameObject centerCard)
    {
        GameObject card = (GameObject)Instantiate(Resources.Load("Prefabs/Card"));
        card.transform.SetParent(transform);
        CardController controller = card.GetComponent<CardController>();
        controller.hand = this;
        if (value >= 0)
        {
            controller.OpenCard(value.ToString());
        }
        else
        {
            card.name = "CardBlind";
            controller._cardValue = -1;
        }
        if (centerCard != null)
        {
            card.transform.position = centerCard.transform.position;
        }
        ListCard.Add(card);
        return card;
    }

    /// <summary>Lays the hand out left to right; cards move there over the given time.</summary>
    void Layout(float time)
    {
        for (int i = 0; i < ListCard.Count; i++)
        {
            CardController card = ListCard[i].GetComponent<CardController>();
            card.IsSelect = false;
            card._onHandPos = new Vector3(i * CardSpace, 0f, 0f);
            TweenPosition.Begin(ListCard[i], time, card._onHandPos);
        }
    }

    void Draw(GameObject centerCard, int[] values, bool isMine, bool deal)
    {
        ClearOnHandCard();
        interactive = isMine;
        foreach (int value in values)
        {
            AddCard(value, centerCard);
        }
        Layout(deal ? DealTime : 0f);
        if (deal && gameObject.activeInHierarchy)
        {
            IsChiaBai = true;
            StartCoroutine(EndDeal());
        }
    }

    IEnumerator EndDeal()
    {
        yield return new WaitForSeconds(DealTime);
        IsChiaBai = false;
    }

    /// <summary>Deals this player's own hand face up, replacing what was held.</summary>
    public void DrawCard(GameObject centerCard, string cards)
    {
        Draw(centerCard, ParseCards(cards), true, true);
    }

    public void DrawBlindCard(GameObject centerCard, int numberCards)
    {
        Draw(centerCard, Enumerable.Repeat(-1, numberCards).ToArray(), false, true);
    }

    /// <summary>Shows another player's cards face up at the end of a hand.</summary>
    public void DrawCardEndGame(string cards, GameObject centerCard)
    {
        Draw(centerCard, ParseCards(cards), false, false);
    }

    /// <summary>Deals this player's own Liêng cards face up, replacing what was held.</summary>
    public void DrawLiengCard(GameObject centerCard, string cards)
    {
        Draw(centerCard, ParseCards(cards), false, true);
    }

    public void DrawLiengBlindCard(GameObject centerCard, int numberCards)
    {
        DrawBlindCard(centerCard, numberCards);
    }

    /// <summary>Deals a Xì Tố hand face up (-1 face down), replacing what was held.</summary>
    public void DrawXitoCard(GameObject centerCard, string cards)
    {
        Draw(centerCard, ParseCards(cards), false, true);
    }

    /// <summary>Adds face-down cards: the deal of another player (whose hand was cleared) or a card only its owner sees.</summary>
    public void DrawXitoBlindCard(GameObject centerCard, int numberCards)
    {
        for (int i = 0; i < numberCards; i++)
        {
            AddCard(-1, centerCard);
        }
        Layout(DealTime);
    }

    /// <summary>Back at a table: the cards this player has open to the table (-1 for the hidden one) are marked open.</summary>
    public void XitoRejoindDrawCard(string cards)
    {
        foreach (int value in ParseCards(cards).Where(v => v >= 0))
        {
            OpenCard(value.ToString());
        }
    }

    /// <summary>A new street: the card is dealt face up at the end of the hand.</summary>
    public void XiToAddNewCard(GameObject centerCard, string cards)
    {
        foreach (int value in ParseCards(cards))
        {
            AddCard(value, centerCard);
        }
        Layout(DealTime);
    }

    /// <summary>This player opens a card to the table: it shows face up and, if dealt first, moves second, where the others see it (the first is the hidden one).</summary>
    public void OpenCard(string card)
    {
        GameObject opened = ListCard.FirstOrDefault(c => c.GetComponent<CardController>()._cardValue == int.Parse(card));
        if (opened == null)
        {
            return;
        }
        opened.GetComponent<CardController>().OpenCard(card);
        if (ListCard.IndexOf(opened) == 0 && ListCard.Count > 1)
        {
            ListCard.Remove(opened);
            ListCard.Insert(1, opened);
            Layout(0.2f);
        }
    }

    /// <summary>Another player's face-down card at index turns face up.</summary>
    public void OpenBlind(int index, string card)
    {
        if (index < ListCard.Count)
        {
            ListCard[index].GetComponent<CardController>().OpenCard(card);
        }
    }

    /// <summary>The end of a Liêng hand: another player's cards face up.</summary>
    public void OpenCardEndGame(string cards)
    {
        Draw(null, ParseCards(cards), false, false);
    }

    /// <summary>The end of a Xì Tố hand: the whole hand face up.</summary>
    public void OpenCardXitoEndGame(GameObject centerCard, string cards)
    {
        Draw(centerCard, ParseCards(cards), false, false);
    }

    /// <summary>The name of the hand's type, 0 high card ... 8 straight flush.</summary>
    public void UpdateXiToTypeCard(int cardType)
    {
        string[] types = { "Mậu Thầu", "Đôi", "Thú", "Sám Cô", "Sảnh", "Thùng", "Cù Lũ", "Tứ Quý", "Thùng Phá Sảnh" };
        TxtCardType.text = cardType >= 0 && cardType < types.Length ? types[cardType] : string.Empty;
    }

    /// <summary>Raises the cards that make the hand's type.</summary>
    public void ShowForcusCard(string cards)
    {
        int[] values = ParseCards(cards);
        foreach (GameObject card in ListCard)
        {
            CardController controller = card.GetComponent<CardController>();
            TweenPosition.Begin(card, 0.2f, controller._onHandPos + new Vector3(0f, values.Contains(controller._cardValue) ? FocusRise : 0f, 0f));
        }
    }

    /// <summary>Greys the hand of a player who folded.</summary>
    public void OffOnCard()
    {
        foreach (GameObject card in ListCard)
        {
            card.GetComponent<CardController>().FadeCard();
        }
    }

    /// <summary>
    /// Phỏm drag: a dragged card that passes halfway to a neighbour's slot trades places with it;
    /// the neighbour slides into the slot the card left.
    /// </summary>
    public void CheckSwapCard(GameObject card)
    {
        int i = ListCard.IndexOf(card);
        if (i < 0)
        {
            return;
        }
        CardController dragged = card.GetComponent<CardController>();
        float x = card.transform.localPosition.x;
        int to = i;
        if (i > 0 && x < dragged._onHandPos.x - CardSpace / 2)
        {
            to = i - 1;
        }
        else if (i < ListCard.Count - 1 && x > dragged._onHandPos.x + CardSpace / 2)
        {
            to = i + 1;
        }
        if (to == i)
        {
            return;
        }
        GameObject other = ListCard[to];
        CardController moved = other.GetComponent<CardController>();
        ListCard[to] = card;
        ListCard[i] = other;
        Vector3 slot = dragged._onHandPos;
        dragged._onHandPos = moved._onHandPos;
        moved._onHandPos = slot;
        TweenPosition.Begin(other, 0.1f, slot);
    }

    /// <summary>After a drag: the hand laid out again in its new order, later cards on top.</summary>
    public void SortListCardByIndex()
    {
        Layout(0.1f);
        foreach (GameObject card in ListCard)
        {
            card.transform.SetAsLastSibling();
        }
    }

    /// <summary>The selected cards, '#'-separated in hand order; empty when none is selected.</summary>
    public string GetListCardSelect()
    {
        return string.Join("#", ListCard.Select(c => c.GetComponent<CardController>()).Where(c => c.IsSelect).Select(c => c._cardValue));
    }

    /// <summary>Takes the played cards out of the hand and returns them, so they can move to the table.</summary>
    public List<GameObject> GetListCardPlay(string cards)
    {
        List<GameObject> played = new List<GameObject>();
        foreach (int value in ParseCards(cards))
        {
            GameObject card = ListCard.FirstOrDefault(c => c.GetComponent<CardController>()._cardValue == value);
            if (card != null)
            {
                ListCard.Remove(card);
                card.GetComponent<CardController>().hand = null;
                played.Add(card);
            }
        }
        Layout(0.2f);
        return played;
    }

    public void DeSelectListCardSelect()
    {
        foreach (GameObject card in ListCard)
        {
            card.GetComponent<CardController>().Select(false);
        }
    }

    /// <summary>Sorts the hand by rank, or by suit on every second press.</summary>
    public void ResortListCardPlayer()
    {
        Func<GameObject, int> value = c => c.GetComponent<CardController>()._cardValue;
        ListCard = SortCardType == 0 ? ListCard.OrderBy(c => TlmnStrength(value(c))).ToList()
            : ListCard.OrderBy(c => (value(c) - 1) / 13).ThenBy(c => TlmnStrength(value(c))).ToList();
        SortCardType = 1 - SortCardType;
        Layout(0.2f);
    }

    public void ClearOnHandCard()
    {
        foreach (GameObject card in ListCard)
        {
            Destroy(card);
        }
        ListCard.Clear();
        TxtCardType.text = string.Empty;
    }

    /// <summary>Keeps only the cards the server says are still in the hand.</summary>
    public void CheckTlmnCard(string[] cards)
    {
        RemoveCards(ListCard.Where(c => Array.IndexOf(cards, c.GetComponent<CardController>()._cardValue.ToString()) < 0).ToList());
    }

    /// <summary>Removes another player's played cards from the view of their whole hand.</summary>
    public void RemoveCardOtherPlayer(string cards)
    {
        int[] values = ParseCards(cards);
        RemoveCards(ListCard.Where(c => values.Contains(c.GetComponent<CardController>()._cardValue)).ToList());
    }

    void RemoveCards(List<GameObject> cards)
    {
        foreach (GameObject card in cards)
        {
            ListCard.Remove(card);
            Destroy(card);
        }
        Layout(0.2f);
    }
}
