using System;
using UnityEngine;

/// <summary>
/// The Xì Tố dialog that offers the two dealt cards to open. Each choice is named after its card, so
/// PlayXiToViewController.SelectCardAction (its button's click) sends the clicked card.
/// </summary>
public class XitoSelectCardController : MonoBehaviour
{
    public GameObject Card1;
    public GameObject Card2;

    /// <summary>"5#44" gives the choices "5" and "44", each showing its card face up.</summary>
    public void SetSelectCard(string cards)
    {
        string[] _cards = cards.Split(new[] { "#" }, StringSplitOptions.RemoveEmptyEntries);
        GameObject[] _choices = { Card1, Card2 };
        for (int i = 0; i < _choices.Length && i < _cards.Length; i++)
        {
            _choices[i].GetComponent<CardController>().OpenCard(_cards[i]);
            _choices[i].name = _cards[i];
        }
    }
}
