using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One card. Values are rank + 13 * suit (rank 1 = ace ... 13 = king; suit 0..3, 3 = hearts);
/// -1 is a face-down card. A card of this player's hand is selected or deselected by clicking it.
/// </summary>
public class CardController : MonoBehaviour
{
    public int _cardValue;
    public Vector3 _onHandPos;
    public bool IsSelect;
    internal OnhandCardController hand;

    const float SelectRise = 20f;

    /// <summary>Shows the face of the card: sprite "Card/VALUE", and the value as its label.</summary>
    public void OpenCard(string card)
    {
        _cardValue = int.Parse(card);
        gameObject.name = "Card" + _cardValue;
        GetComponent<Image>().sprite = Resources.Load<Sprite>("Card/" + _cardValue);
        GetComponentInChildren<Text>().text = _cardValue.ToString();
    }

    /// <summary>Greys out a card that an earlier play on the table has covered.</summary>
    public void FadeCard()
    {
        GetComponent<Image>().color = new Color(0.6f, 0.6f, 0.6f, 1f);
    }

    internal void Select(bool select)
    {
        IsSelect = select;
        transform.localPosition = _onHandPos + new Vector3(0f, select ? SelectRise : 0f, 0f);
    }

    void OnMouseDown()
    {
        if (hand != null && hand.interactive)
        {
            Select(!IsSelect);
        }
    }
}
