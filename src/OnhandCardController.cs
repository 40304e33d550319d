using System;
using System.Collections.Generic;
using UnityEngine;

public class OnhandCardController : MonoBehaviour
{
    public static bool IsChiaBai;
    public List<GameObject> ListCard;
    public List<GameObject> listCardEat;
    public int SortCardType;

    public void setIsInteractive(bool interactive)
    {
        throw new NotImplementedException();
    }

    public void CheckSwapCard(GameObject card)
    {
        throw new NotImplementedException();
    }

    public void SortListCardByIndex()
    {
        throw new NotImplementedException();
    }

    public void DrawCard(GameObject centerCard, string cards)
    {
        throw new NotImplementedException();
    }

    public void DrawBlindCard(GameObject centerCard, int numberCards)
    {
        throw new NotImplementedException();
    }

    public void DrawCardEndGame(string cards, GameObject centerCard)
    {
        throw new NotImplementedException();
    }

    public void DrawLiengCard(GameObject centerCard, string cards)
    {
        throw new NotImplementedException();
    }

    public void DrawLiengBlindCard(GameObject centerCard, int numberCards)
    {
        throw new NotImplementedException();
    }

    public void DrawXitoCard(GameObject centerCard, string cards)
    {
        throw new NotImplementedException();
    }

    public void DrawXitoBlindCard(GameObject centerCard, int numberCards)
    {
        throw new NotImplementedException();
    }

    public void XitoRejoindDrawCard(string cards)
    {
        throw new NotImplementedException();
    }

    public void XiToAddNewCard(GameObject centerCard, string cards)
    {
        throw new NotImplementedException();
    }

    public void OpenCard(string card)
    {
        throw new NotImplementedException();
    }

    public void OpenBlind(int index, string card)
    {
        throw new NotImplementedException();
    }

    public void OpenCardEndGame(string cards)
    {
        throw new NotImplementedException();
    }

    public void OpenCardXitoEndGame(GameObject centerCard, string cards)
    {
        throw new NotImplementedException();
    }

    public void UpdateXiToTypeCard(int cardType)
    {
        throw new NotImplementedException();
    }

    public void ShowForcusCard(string cards)
    {
        throw new NotImplementedException();
    }

    public void OffOnCard()
    {
        throw new NotImplementedException();
    }

    public string GetListCardSelect()
    {
        throw new NotImplementedException();
    }

    public List<GameObject> GetListCardPlay(string cards)
    {
        throw new NotImplementedException();
    }

    public void DeSelectListCardSelect()
    {
        throw new NotImplementedException();
    }

    public void ResortListCardPlayer()
    {
        throw new NotImplementedException();
    }

    public void ClearOnHandCard()
    {
        throw new NotImplementedException();
    }

    public void CheckTlmnCard(string[] cards)
    {
        throw new NotImplementedException();
    }

    public void RemoveCardOtherPlayer(string cards)
    {
        throw new NotImplementedException();
    }
}
