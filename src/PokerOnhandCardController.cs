using System;
using UnityEngine;

public class PokerOnhandCardController : OnhandCardController
{
    public void DrawBaCayBlindCard(GameObject centerCard, int numberCards, float scale)
    {
        throw new NotImplementedException();
    }

    public void DrawCardBacayDealer(GameObject centerCard, string cards, float delay, bool isMyCard, float delayStart)
    {
        throw new NotImplementedException();
    }

    public void OpenCardEndGameScale(string cards, float scale)
    {
        throw new NotImplementedException();
    }

    public void OpenCardBacayEndGame(string cards, float scale)
    {
        throw new NotImplementedException();
    }
}
